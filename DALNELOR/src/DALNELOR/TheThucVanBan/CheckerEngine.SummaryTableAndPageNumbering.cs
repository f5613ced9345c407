using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    public partial class CheckerEngine
    {
        /// <summary>
        /// Tên bookmark mà InsertErrorSummaryTable_Legacy đặt trên toàn bộ khối bảng tổng hợp lỗi
        /// (từ ngắt trang trước tiêu đề đến cuối văn bản).
        /// </summary>
        private const string SUMMARY_BOOKMARK = "DALNELOR_BANG_LOI";

        /// <summary>
        /// Vị trí bắt đầu của khối bảng tổng hợp lỗi, để các bước kiểm tra và sửa lỗi dừng trước nó.
        /// Ưu tiên bookmark của khối; nếu bookmark đã mất thì lấy bảng tổng hợp đầu tiên. Không có
        /// bảng tổng hợp thì trả về cuối văn bản.
        /// </summary>
        public static int GetSummaryTableStart(Document doc)
        {
            if (doc == null) return 0;
            int docEnd = 0;
            try { docEnd = doc.Content.End; } catch { }
            try
            {
                if (doc.Bookmarks.Exists(SUMMARY_BOOKMARK))
                {
                    // The bookmark starts before the page break, so the break itself is also
                    // left out of the body.
                    return doc.Bookmarks[SUMMARY_BOOKMARK].Range.Start;
                }
                for (int i = 1; i <= doc.Tables.Count; i++)
                {
                    Table tbl = doc.Tables[i];
                    if (IsSummaryTable(tbl)) return tbl.Range.Start;
                }
            }
            catch { }
            return docEnd;
        }

        /// <summary>
        /// Xóa khối bảng tổng hợp lỗi cũ (tiêu đề, dòng quy chuẩn, bảng và chú thích màu) theo
        /// bookmark mà InsertErrorSummaryTable_Legacy đã đặt, rồi xóa luôn bookmark. Văn bản không
        /// có bookmark thì giữ nguyên.
        /// </summary>
        public static void ClearOldSummaryTable(Document doc)
        {
            if (doc == null) return;
            try
            {
                if (!doc.Bookmarks.Exists(SUMMARY_BOOKMARK)) return;
                Range bmRange = doc.Bookmarks[SUMMARY_BOOKMARK].Range;
                doc.Bookmarks[SUMMARY_BOOKMARK].Delete();
                bmRange.Delete();
            }
            catch { }
        }

        /// <summary>
        /// Đánh số trang: văn bản từ 2 trang trở lên phải đánh số trang bằng chữ số Ả Rập, đặt canh
        /// giữa trong phần đầu trang (header), cỡ chữ theo Cấu hình cá nhân (13 - 14pt), kiểu chữ
        /// đứng, và không hiển thị số trang ở trang thứ nhất. Chỉ xét Section đầu tiên.
        /// </summary>
        private static void CheckPageNumbering(Document doc, List<ErrorInfo> errors)
        {
            try
            {
                int totalPages = 0;
                try
                {
                    totalPages = doc.ComputeStatistics(WdStatistic.wdStatisticPages);
                    // Pages of the error summary block are not part of the document.
                    int summaryStart = GetSummaryTableStart(doc);
                    if (summaryStart < doc.Content.End)
                    {
                        int bodyEnd = Math.Max(0, summaryStart - 1);
                        totalPages = (int)doc.Range(bodyEnd, bodyEnd).get_Information(WdInformation.wdActiveEndPageNumber);
                    }
                }
                catch { }
                // Văn bản một trang không cần số trang.
                if (totalPages <= 1) return;

                bool isDang = UserConfig.IsDangStandard || IsDangDocument(doc);
                string stdSource = isDang ? "HD 05 Đảng" : "Nghị định 30";
                float expectedSize = UserConfig.PageNumberFontSize > 0f ? UserConfig.PageNumberFontSize : 13f;

                // The first PAGE field in a header or footer story, or null.
                Func<HeaderFooter, Field> findPageField = hf =>
                {
                    try
                    {
                        if (hf == null || !hf.Exists) return null;
                        foreach (Field f in hf.Range.Fields)
                        {
                            if (f.Type == WdFieldType.wdFieldPage) return f;
                        }
                    }
                    catch { }
                    return null;
                };

                Section sec = doc.Sections[1];
                Field headerField = findPageField(sec.Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary]);
                Field footerField = findPageField(sec.Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary]);

                if (headerField == null && footerField == null)
                {
                    errors.Add(new ErrorInfo("SKIP", "", "ST01", $"Văn bản có {totalPages} trang nhưng chưa đánh số trang (theo {stdSource})", "Số trang bằng chữ số Ả Rập, canh giữa phần đầu trang, từ trang thứ 2", "Chưa đánh số trang", "Số trang", -1, -1));
                    return;
                }
                if (headerField == null)
                {
                    errors.Add(new ErrorInfo("SKIP", "", "ST02", $"Số trang phải đặt canh giữa trong phần lề trên (đầu trang) của văn bản theo {stdSource}", "Phần đầu trang (Header)", "Đặt ở chân trang (Footer)", "Số trang", -1, -1));
                }

                Field pageField = headerField ?? footerField;
                Range numRange = pageField.Result;
                if (numRange.Paragraphs[1].Alignment != WdParagraphAlignment.wdAlignParagraphCenter)
                {
                    errors.Add(new ErrorInfo("SKIP", "", "ST03", "Số trang chưa canh giữa theo chiều ngang", "Canh giữa (Center)", GetAlignmentName(numRange.Paragraphs[1].Alignment), "Số trang", -1, -1));
                }

                // Cỡ chữ số trang lấy theo Cấu hình cá nhân, cho phép lệch 0.5pt như các cỡ chữ khác.
                float size = GetEffectiveFontSize(numRange, expectedSize);
                if (Math.Abs(size - expectedSize) > 0.5f)
                {
                    errors.Add(new ErrorInfo("SKIP", "", "ST04", $"Cỡ chữ số trang chưa chuẩn (phải 13 - 14pt theo {stdSource})", $"{expectedSize:0.#}pt (theo Cấu hình cá nhân)", $"{size:0.#}pt", "Số trang", -1, -1));
                }
                if (numRange.Font.Italic != 0)
                {
                    errors.Add(new ErrorInfo("SKIP", "", "ST04", "Số trang phải trình bày kiểu chữ đứng", "Chữ đứng", "In nghiêng", "Số trang", -1, -1));
                }

                // Trang thứ nhất không hiện số trang: cần "Different First Page", và đầu trang riêng
                // của trang thứ nhất không được chứa số trang.
                bool firstPageShows = sec.PageSetup.DifferentFirstPageHeaderFooter == 0
                    ? true
                    : findPageField(sec.Headers[WdHeaderFooterIndex.wdHeaderFooterFirstPage]) != null || findPageField(sec.Footers[WdHeaderFooterIndex.wdHeaderFooterFirstPage]) != null;
                if (firstPageShows)
                {
                    errors.Add(new ErrorInfo("SKIP", "", "ST05", "Không hiển thị số trang ở trang thứ nhất", "Trang 1 không có số trang (Different First Page)", "Trang 1 đang hiện số trang", "Số trang", -1, -1));
                }
            }
            catch { }
        }

        /// <summary>
        /// Trích yếu của văn bản có tên loại (Quyết định, Tờ trình, Báo cáo...): đặt ngay dưới tên
        /// loại, căn giữa, in thường, đứng, đậm, 13 - 14pt (Đảng 14 - 15pt); bên dưới có đường kẻ
        /// ngang nét liền dài 1/3 - 1/2 dòng chữ trích yếu. headingIdx là chỉ số của dòng tên loại
        /// trong topParagraphs.
        /// </summary>
        private static void CheckTrichYeuVaDuongKe(Document doc, List<ErrorInfo> errors, string docAllText, List<Paragraph> topParagraphs, int headingIdx, string currentDocType)
        {
            try
            {
                bool isDang = UserConfig.IsDangStandard || IsDangDocument(doc);

                // The subject is the first non-empty paragraph after the heading. A divider or a
                // line that already starts the body means the subject is missing.
                Paragraph pTY = null;
                int tyIdx = -1;
                for (int k = headingIdx + 1; k < topParagraphs.Count; k++)
                {
                    Paragraph p = topParagraphs[k];
                    string t = NormalizeVietnamese(p.Range.Text).Trim();
                    if (string.IsNullOrEmpty(t)) continue;
                    if (IsPureTextDividerString(t) || IsLikelyBodyStartAfterTrichYeu(t, p.FirstLineIndent, p.LeftIndent)) break;
                    pTY = p;
                    tyIdx = k;
                    break;
                }

                if (pTY == null)
                {
                    // Giấy giới thiệu và giấy nghỉ phép không có trích yếu.
                    if (currentDocType != "GIẤY GIỚI THIỆU" && currentDocType != "GIẤY NGHỈ PHÉP")
                    {
                        errors.Add(new ErrorInfo("TEXT", currentDocType, "TL04", "Thiếu trích yếu nội dung ngay dưới tên loại văn bản", "Có trích yếu dưới tên loại (in thường, đậm, căn giữa)", "Không tìm thấy trích yếu", "", -1, -1));
                    }
                    return;
                }

                string ptY = NormalizeVietnamese(pTY.Range.Text).Trim();
                string ctx = ptY.Length > 25 ? ptY.Substring(0, 25) : ptY;

                if (pTY.Alignment != WdParagraphAlignment.wdAlignParagraphCenter)
                {
                    errors.Add(new ErrorInfo("TEXT", ctx, "TL04", "Trích yếu văn bản có tên loại phải căn giữa dưới tên loại", "Căn giữa (Center)", GetAlignmentName(pTY.Alignment), "", -1, -1));
                }
                if (pTY.Range.Font.Bold == 0)
                {
                    errors.Add(new ErrorInfo("TEXT", ctx, isDang ? "D_TY01" : "TL05", "Trích yếu văn bản có tên loại phải in đậm", "In đậm (Bold)", "Không in đậm", "", -1, -1));
                }
                if (pTY.Range.Font.Italic != 0)
                {
                    errors.Add(new ErrorInfo("TEXT", ctx, "TL06", "Trích yếu văn bản có tên loại phải in đứng (không in nghiêng)", "In đứng", "In nghiêng", "", -1, -1));
                }
                // Half a point of slack, as for the type heading: 13 - 14pt pass under Decree 30,
                // 14 - 15pt under the Party standard.
                float sz = GetEffectiveFontSize(pTY.Range, 14f);
                float szMin = isDang ? 14f : 13f, szMax = isDang ? 15f : 14f;
                if (sz < szMin - 0.5f || sz > szMax + 0.5f)
                {
                    errors.Add(new ErrorInfo("TEXT", ctx, isDang ? "D_TY01" : "TL07", string.Format("Cỡ chữ trích yếu văn bản có tên loại chưa chuẩn (phải {0:0}-{1:0}pt)", szMin, szMax), string.Format("{0:0} - {1:0}pt", szMin, szMax), sz.ToString("0.#") + "pt", "", -1, -1));
                }

                // Đường kẻ dưới trích yếu chỉ kiểm tra khi người dùng bật kiểm tra đường kẻ.
                if (!UserConfig.KiemTraDuongKe) return;

                // The rule belongs to the subject when it is anchored in the subject or in the
                // paragraph right after it.
                int zoneStart = pTY.Range.Start;
                int zoneEnd = pTY.Range.End;
                Paragraph pNext = tyIdx + 1 < topParagraphs.Count ? topParagraphs[tyIdx + 1] : null;
                if (pNext != null) zoneEnd = pNext.Range.End;

                Shape rule = null;
                foreach (Shape sh in doc.Shapes)
                {
                    if (!IsRulerLineShape(sh)) continue;
                    int a = -1;
                    try { a = sh.Anchor.Start; } catch { }
                    if (a >= zoneStart && a < zoneEnd) { rule = sh; break; }
                }

                bool hasBorderOrUnderline = false;
                try
                {
                    hasBorderOrUnderline = pTY.Range.Borders[WdBorderType.wdBorderBottom].LineStyle != WdLineStyle.wdLineStyleNone
                        || pTY.Range.Font.Underline != WdUnderline.wdUnderlineNone;
                }
                catch { }

                // Độ dài dòng chữ trích yếu: đo được thì dùng độ rộng thật, không thì ước tính theo
                // số ký tự như dòng tên cơ quan.
                float lTY, rTY, wTY;
                bool measured = TryMeasureTieuNguBounds(pTY, out lTY, out rTY, out wTY);
                if (!measured) wTY = ptY.Length * (sz >= 12.5f ? 7.0f : 6.4f);
                float tol = UserConfig.DuongKeSaiSoPercent / 100f;
                float lMin = wTY / 3f * (1 - tol), lMax = wTY / 2f * (1 + tol);
                string rule13 = string.Format("Đường kẻ nét liền dài 1/3 - 1/2 dòng trích yếu (~{0:F0}-{1:F0}pt)", wTY / 3f, wTY / 2f);

                if (rule != null)
                {
                    if (rule.Width < lMin || rule.Width > lMax)
                    {
                        errors.Add(new ErrorInfo("SKIP", ctx, "TL08", "Đường kẻ dưới trích yếu sai độ dài", rule13,
                            string.Format("Dài {0:F0}pt ({1})", rule.Width, rule.Width > lMax ? "> 1/2 trích yếu" : "< 1/3 trích yếu"), "Dưới trích yếu", pTY.Range.Start, pTY.Range.End));
                    }
                    return;
                }
                if (hasBorderOrUnderline) return;

                if (pNext != null && IsPureTextDividerPara(pNext))
                {
                    // Văn bản Đảng trình bày dấu gạch dưới trích yếu bằng ký tự gạch nên được chấp nhận.
                    if (isDang) return;
                    string dv = NormalizeVietnamese(pNext.Range.Text).Trim();
                    errors.Add(new ErrorInfo("SKIP", dv, "TL08", "Đường kẻ dưới trích yếu chưa đúng chuẩn đồ họa", rule13,
                        string.Format("Đang dùng dòng ký tự '{0}' thay vì đường kẻ nét liền", dv), "Dưới trích yếu", pNext.Range.Start, pNext.Range.End));
                    return;
                }

                errors.Add(new ErrorInfo("SKIP", ctx, "TL08", "Thiếu đường kẻ dưới trích yếu", rule13, "Chưa có đường kẻ dưới trích yếu", "Dưới trích yếu", pTY.Range.Start, pTY.Range.End));
            }
            catch { }
        }
    }
}
