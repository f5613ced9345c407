using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    public partial class FormatFixer
    {
        /// <summary>
        /// Sửa các lỗi đã chọn theo nhóm trong options. Với selectedErrors null, văn bản được soát
        /// lại trước và mọi lỗi tìm được đều coi là đã chọn. Mỗi bước sửa chỉ chạy khi nhóm của nó
        /// được chọn và trong danh sách có mã lỗi thuộc nhóm đó. Trả về số lỗi trong danh sách không
        /// còn xuất hiện ở lần soát lại sau khi sửa.
        /// </summary>
        public static int FixSelectedErrors(Document doc, List<ErrorInfo> selectedErrors, FixOptions options)
        {
            if (doc == null) return 0;
            bool checkRuler = UserConfig.KiemTraDuongKe;
            int rulerTolerance = UserConfig.DuongKeSaiSoPercent;

            List<ErrorInfo> errors = selectedErrors ?? CheckerEngine.CheckDocument(doc, checkRuler, rulerTolerance);
            if (errors.Count == 0) return 0;

            HashSet<string> codes = new HashSet<string>();
            foreach (ErrorInfo e in errors) if (!string.IsNullOrEmpty(e.Code)) codes.Add(e.Code);
            Func<FixOptions, bool> chon = o => (options & o) != 0;
            Func<string[], bool> coMa = prefixes => codes.Any(c => prefixes.Any(p => c.StartsWith(p, StringComparison.Ordinal)));
            bool isDang = UserConfig.IsDangStandard || CheckerEngine.IsDangDocument(doc);

            // 1. Khổ giấy A4 và lề trang (P03 còn dùng cho bảng tràn lề, nên chỉ tính khi lỗi gắn với lề trang).
            if (chon(FixOptions.PageSetup) && (coMa(new[] { "P01", "P02", "P04", "P05", "D_P03" }) || errors.Any(e => e.Code == "P03" && e.Location == "Lề trang")))
            {
                try
                {
                    // Same margins as CheckPageSetup: the Party standard is fixed at 20/20/30/15 mm.
                    float mt = (isDang ? 20f : UserConfig.TopMarginMm) * MM_TO_PT;
                    float mb = (isDang ? 20f : UserConfig.BottomMarginMm) * MM_TO_PT;
                    float ml = (isDang ? 30f : UserConfig.LeftMarginMm) * MM_TO_PT;
                    float mr = (isDang ? 15f : UserConfig.RightMarginMm) * MM_TO_PT;
                    foreach (Section sec in doc.Sections)
                    {
                        PageSetup ps = sec.PageSetup;
                        bool isLandscape = ps.Orientation == WdOrientation.wdOrientLandscape || ps.PageWidth > ps.PageHeight;
                        // A4 is 210 x 297 mm, turned for landscape sections.
                        ps.PageWidth = (isLandscape ? 297f : 210f) * MM_TO_PT;
                        ps.PageHeight = (isLandscape ? 210f : 297f) * MM_TO_PT;
                        ps.TopMargin = mt; ps.BottomMargin = mb; ps.LeftMargin = ml; ps.RightMargin = mr;
                    }
                }
                catch { }
            }

            // 2. Trang trắng thừa cuối văn bản: xóa các đoạn trống ở cuối.
            if (chon(FixOptions.XoaTrangTrang) && codes.Contains("TR01"))
            {
                try
                {
                    for (int i = doc.Paragraphs.Count; i >= 2; i--)
                    {
                        Paragraph p = doc.Paragraphs[i];
                        Paragraph prev = doc.Paragraphs[i - 1];
                        if (p.Range.Tables.Count > 0 || prev.Range.Tables.Count > 0) break;
                        string t = (p.Range.Text ?? "").Replace("\r", "").Replace("\a", "").Replace("\n", "").Replace("\t", "").Replace("\f", "").Trim();
                        if (!string.IsNullOrEmpty(t)) break;
                        // The mark before the empty paragraph goes with it, since a document's last
                        // mark cannot be deleted.
                        doc.Range(p.Range.Start - 1, p.Range.End - 1).Delete();
                    }
                }
                catch { }
            }

            // 3. Bảng Quốc hiệu, Tên cơ quan, Số - ngày tháng, trích yếu công văn và các đường kẻ:
            // dựng lại bảng tiêu đề 2 hàng rồi định dạng từng ô.
            if ((chon(FixOptions.QuocHieuTieuNgu) || chon(FixOptions.TenCoQuan) || chon(FixOptions.SoNgayThang) || chon(FixOptions.TrichYeu) || chon(FixOptions.DuongKe))
                && coMa(new[] { "QH", "TN", "CQ", "SK", "G0", "VV", "CT01", "D_QH", "D_CQ", "D_SK", "D_DD", "D_CV" }))
            {
                try { EnsureHeaderTableTwoRows(doc); } catch { }
            }

            // 4. Khối Kính gửi và nội dung căn đều 2 bên.
            if (chon(FixOptions.CanDeuJustify))
            {
                try { FixKinhGui(doc, codes, selectedErrors, options); } catch { }

                int summaryStart = CheckerEngine.GetSummaryTableStart(doc);
                foreach (ErrorInfo e in errors)
                {
                    if (e.Code != "N03" && e.Code != "N04" && e.Code != "F01") continue;
                    Paragraph p = FindErrorParagraph(doc, e, summaryStart);
                    if (p == null) continue;
                    try
                    {
                        // Thụt đầu dòng 1.27cm, căn đều 2 bên, font Times New Roman.
                        if (e.Code == "N03") p.Format.FirstLineIndent = 1.27f * 28.3465f;
                        else if (e.Code == "N04") p.Alignment = WdParagraphAlignment.wdAlignParagraphJustify;
                        else p.Range.Font.Name = "Times New Roman";
                    }
                    catch { }
                }
            }

            // 5. Khoảng trắng thừa: dòng trống thừa và dấu cách trước dấu câu.
            if (chon(FixOptions.KhoangTrangThua))
            {
                if (coMa(new[] { "KC02", "KC03" })) { try { FixExcessiveLineBreaks(doc); } catch { } }
                if (codes.Contains("N05a"))
                {
                    foreach (string punct in new[] { ",", ";", ":", "!", "?", "." })
                        ClearSpacesBeforePunctuation(doc, punct);
                }
            }

            // 6. Căn cứ ban hành: một dòng trống giữa dòng thẩm quyền và dòng căn cứ đầu tiên.
            if (chon(FixOptions.CanCu) && coMa(new[] { "CC", "D_CC", "CV_CC" }))
            {
                try { EnsureBlankLineBetweenAuthAndCanCu(doc); } catch { }
            }

            // 7. Dấu kết thúc ./. cùng trang với bảng chữ ký.
            if ((chon(FixOptions.DauKetThuc) || chon(FixOptions.ChuKyBangKy)) && codes.Contains("KY08"))
            {
                try { AlignDotSlashAndSignatureTable(doc, doc.Application); } catch { }
            }

            // 8. Bảng Nơi nhận - chữ ký và các bảng tràn lề.
            if ((chon(FixOptions.NoiNhan) || chon(FixOptions.ChuKyBangKy) || chon(FixOptions.BangTranLe))
                && (coMa(new[] { "NN", "D_NN", "KY", "D_KY" }) || errors.Any(e => e.Code == "P03" && e.Location != "Lề trang")))
            {
                try { ChuanHoaDoRongTatCaBang(doc); } catch { }
            }

            // 9. Chính tả thương hiệu và từ khóa nghiêng/đậm tùy chỉnh.
            if (chon(FixOptions.ChinhTa))
            {
                try { FixEVNBrandUnitsFormat(doc); } catch { }
                if (UserConfig.AllowCustomKeywordsInContent) { try { ApplyCustomKeywordsFormat(doc); } catch { } }
            }

            // A selected error counts as fixed when the same code and target are gone at the next
            // check.
            List<ErrorInfo> after = CheckerEngine.CheckDocument(doc, checkRuler, rulerTolerance);
            HashSet<string> remaining = new HashSet<string>(after.Select(e => e.Code + "|" + e.Target));
            return errors.Count(e => !remaining.Contains(e.Code + "|" + e.Target));
        }

        /// <summary>
        /// Đoạn văn mà một lỗi trỏ tới: theo vị trí lưu trong lỗi nếu có, không thì đoạn đầu tiên
        /// trước bảng tổng hợp, ngoài bảng, có nội dung bắt đầu bằng Target.
        /// </summary>
        private static Paragraph FindErrorParagraph(Document doc, ErrorInfo e, int summaryStart)
        {
            try
            {
                if (e.RangeStart >= 0 && e.RangeStart < doc.Content.End)
                    return doc.Range(e.RangeStart, e.RangeStart).Paragraphs[1];
                if (string.IsNullOrEmpty(e.Target)) return null;
                foreach (Paragraph p in doc.Paragraphs)
                {
                    if (p.Range.Start >= summaryStart - 10) break;
                    if (p.Range.Tables.Count > 0) continue;
                    if (CheckerEngine.NormalizeVietnamese(p.Range.Text).StartsWith(e.Target, StringComparison.Ordinal)) return p;
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Vẽ lại các đường kẻ của bảng tiêu đề: xóa đường kẻ cũ neo trong bảng, rồi kẻ dưới tên cơ
        /// quan ban hành (dài 1/3 - 1/2 dòng chữ, căn giữa ô (1,1)) và dưới Tiêu ngữ (dài bằng dòng
        /// chữ). Văn bản Đảng chỉ có đường kẻ dưới tiêu đề "ĐẢNG CỘNG SẢN VIỆT NAM".
        /// </summary>
        public static void FixHeaderTableLines(Document doc, Table tbl)
        {
            if (doc == null || tbl == null) return;
            try
            {
                if (tbl.Columns.Count < 2) return;
                int tStart = tbl.Range.Start, tEnd = tbl.Range.End;
                List<Shape> oldLines = new List<Shape>();
                foreach (Shape sh in doc.Shapes)
                {
                    if (!CheckerEngine.IsRulerLineShape(sh)) continue;
                    int a = -1;
                    try { a = sh.Anchor.Start; } catch { }
                    if (a >= tStart && a < tEnd) oldLines.Add(sh);
                }
                foreach (Shape sh in oldLines) { try { sh.Delete(); } catch { } }
                try { doc.Repaginate(); } catch { }

                Cell c11 = tbl.Cell(1, 1);
                Cell c12 = tbl.Cell(1, 2);
                bool isDang = UserConfig.IsDangStandard || CheckerEngine.IsDangDocument(doc);

                if (isDang)
                {
                    Paragraph pTitle = null;
                    foreach (Paragraph p in c12.Range.Paragraphs)
                    {
                        if (CheckerEngine.NormalizeVietnamese(p.Range.Text).ToUpper().Contains("ĐẢNG CỘNG SẢN")) { pTitle = p; break; }
                    }
                    if (pTitle == null) return;
                    // Same length rule as InsertHeaderTable_Dang: 205pt unless the title measures
                    // between 150 and 250pt.
                    float dashLen = 205f;
                    float l0, r0, w0;
                    if (CheckerEngine.TryMeasureTieuNguBounds(pTitle, out l0, out r0, out w0) && w0 > 150f && w0 < 250f) dashLen = w0;
                    float cellW = c12.Width - c12.LeftPadding - c12.RightPadding;
                    float left = Math.Max(0f, (cellW - dashLen) / 2f);
                    float top = ComputeHeaderRulerTopInMargin(tbl, c12, pTitle, UserConfig.FontSize_HD05_TieuDeDang + 5.5f, 0f);
                    CreateHeaderRulerLine(doc, pTitle.Range.Characters[1], dashLen, 1.0f, left, top);
                    return;
                }

                // Dòng chữ cuối của tên cơ quan: bỏ dòng trống, dòng gạch, dừng ở dòng Số / V/v.
                List<Paragraph> coQuan = new List<Paragraph>();
                foreach (Paragraph p in c11.Range.Paragraphs)
                {
                    string pt = CheckerEngine.NormalizeVietnamese(p.Range.Text).Trim();
                    if (string.IsNullOrEmpty(pt) || pt.Length < 3 || CheckerEngine.IsPureTextDividerString(pt)) continue;
                    if (pt.StartsWith("Số:", StringComparison.OrdinalIgnoreCase) || pt.StartsWith("SỐ:", StringComparison.OrdinalIgnoreCase) || pt.ToLower().StartsWith("v/v") || pt.ToUpper().Contains("TRÍCH YẾU")) break;
                    coQuan.Add(p);
                }
                if (coQuan.Count > 0)
                {
                    Paragraph pLast = coQuan[coQuan.Count - 1];
                    string lastText = CheckerEngine.NormalizeVietnamese(pLast.Range.Text).Trim();
                    float fontSz = CheckerEngine.GetEffectiveFontSize(pLast.Range, 12f);
                    float l1, r1, textW;
                    if (!CheckerEngine.TryMeasureTieuNguBounds(pLast, out l1, out r1, out textW))
                        textW = lastText.Length * (fontSz >= 12.5f ? 7.0f : 6.4f);
                    // The window CheckRulerLines accepts: 0.3 - 0.52 of the line, 18 - 85pt; the
                    // rule takes 0.4 of the line inside it.
                    float lMin = Math.Max(18f, textW * 0.3f), lMax = Math.Min(85f, textW * 0.52f);
                    if (lMin > lMax * 0.85f) lMin = lMax * 0.65f;
                    float rulerW = Math.Max(lMin, Math.Min(lMax, textW * 0.4f));
                    float cellInner = c11.Width - c11.LeftPadding - c11.RightPadding;
                    int lineIdx = 0;
                    for (int j = 1; j <= c11.Range.Paragraphs.Count; j++)
                    {
                        if (c11.Range.Paragraphs[j].Range.Start == pLast.Range.Start) { lineIdx = j; break; }
                    }
                    float top = ComputeHeaderRulerTopInMargin(tbl, c11, pLast, UserConfig.FontSize_ND30_AgencyName + 5.5f, Math.Max(0, lineIdx - 1) * 13.8f);
                    CreateHeaderRulerLine(doc, pLast.Range.Characters[1], rulerW, 0.75f, (cellInner - rulerW) / 2f, top);
                }

                Paragraph pTieu = null;
                foreach (Paragraph p in c12.Range.Paragraphs)
                {
                    string pt = CheckerEngine.NormalizeVietnamese(p.Range.Text).Trim();
                    if (pt.Contains("Độc lập") || pt.Contains("Hạnh phúc")) { pTieu = p; break; }
                }
                if (pTieu != null)
                {
                    // Same length rule as InsertHeaderTable: 158.5pt unless the motto measures
                    // between 120 and 200pt.
                    float rulerWR = 158.5f;
                    float l2, r2, w2;
                    if (CheckerEngine.TryMeasureTieuNguBounds(pTieu, out l2, out r2, out w2) && w2 > 120f && w2 < 200f) rulerWR = w2;
                    float rightInner = c12.Width - c12.LeftPadding - c12.RightPadding;
                    float left = Math.Max(0f, (rightInner - rulerWR) / 2f);
                    float top = ComputeHeaderRulerTopInMargin(tbl, c12, pTieu, UserConfig.FontSize_ND30_TieuNgu + 5.5f, 13.8f);
                    CreateHeaderRulerLine(doc, pTieu.Range.Characters[1], rulerWR, 1.0f, left, top);
                }
            }
            catch { }
        }

        /// <summary>
        /// Bảng tiêu đề Đảng một hàng: ô (1,1) gồm cấp trên (đứng, thường), tên cấp ủy ban hành (in
        /// hoa, đậm), dấu "*", dòng Số và trích yếu (nghiêng); ô (1,2) gồm tiêu đề "ĐẢNG CỘNG SẢN
        /// VIỆT NAM" (đậm) có đường kẻ dưới và dòng địa danh, ngày tháng (nghiêng). Mọi dòng căn
        /// giữa, Times New Roman, dòng đơn.
        /// </summary>
        private static void FormatHeaderTableDangOneRow(Table tbl)
        {
            try
            {
                if (tbl == null || tbl.Rows.Count < 1 || tbl.Columns.Count < 2) return;
                Cell left = tbl.Cell(1, 1);
                Cell right = tbl.Cell(1, 2);

                List<Paragraph> agency = new List<Paragraph>();
                bool afterStar = false;
                foreach (Paragraph p in left.Range.Paragraphs)
                {
                    string t = (p.Range.Text ?? "").Replace("\r", "").Replace("\a", "").Trim();
                    if (string.IsNullOrEmpty(t)) continue;
                    FormatDangHeaderLine(p);
                    if (t == "*")
                    {
                        afterStar = true;
                        p.Range.Font.Bold = 0; TemplateInserter.ClearRunBold(p.Range); p.Range.Font.Size = 14f; p.Range.Font.Italic = 0;
                    }
                    else if (System.Text.RegularExpressions.Regex.IsMatch(t, @"^S[ốỐ][\s:\d-]"))
                    {
                        afterStar = true;
                        p.Range.Font.Bold = 0; TemplateInserter.ClearRunBold(p.Range); p.Range.Font.Size = UserConfig.FontSize_HD05_Code; p.Range.Font.Italic = 0;
                        p.Range.ParagraphFormat.SpaceBefore = 3f;
                    }
                    else if (afterStar)
                    {
                        // Lines after the number are the subject, italic at the subject size.
                        p.Range.Font.Bold = 0; TemplateInserter.ClearRunBold(p.Range); p.Range.Font.Size = UserConfig.FontSize_HD05_Subject; p.Range.Font.Italic = -1;
                    }
                    else agency.Add(p);
                }

                // Lines before the first agency line are the parent party committee.
                int firstAgencyIdx = CheckerEngine.DetermineFirstAgencyIndex(agency, true);
                for (int i = 0; i < agency.Count; i++)
                {
                    Paragraph p = agency[i];
                    string t = (p.Range.Text ?? "").Replace("\r", "").Replace("\a", "").Trim();
                    if (t != t.ToUpper())
                    {
                        try { p.Range.Document.Range(p.Range.Start, Math.Max(p.Range.Start, p.Range.End - 1)).Case = WdCharacterCase.wdUpperCase; } catch { }
                    }
                    if (i < firstAgencyIdx)
                    {
                        p.Range.Font.Bold = 0; TemplateInserter.ClearRunBold(p.Range); p.Range.Font.Size = UserConfig.FontSize_HD05_ParentParty;
                    }
                    else
                    {
                        p.Range.Font.Bold = 1; p.Range.Font.Size = UserConfig.FontSize_HD05_PartyAgency;
                    }
                    p.Range.Font.Italic = 0;
                }

                foreach (Paragraph p in right.Range.Paragraphs)
                {
                    string t = (p.Range.Text ?? "").Replace("\r", "").Replace("\a", "").Trim();
                    if (string.IsNullOrEmpty(t)) continue;
                    FormatDangHeaderLine(p);
                    if (t.IndexOf("ngày", StringComparison.OrdinalIgnoreCase) >= 0 && t.IndexOf("tháng", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        p.Range.Font.Bold = 0; TemplateInserter.ClearRunBold(p.Range); p.Range.Font.Size = UserConfig.FontSize_HD05_LocationDate; p.Range.Font.Italic = -1;
                        p.Range.ParagraphFormat.SpaceBefore = 3f;
                    }
                    else
                    {
                        p.Range.Font.Bold = 1; p.Range.Font.Size = UserConfig.FontSize_HD05_TieuDeDang; p.Range.Font.Italic = 0;
                        p.Range.Font.Underline = WdUnderline.wdUnderlineNone;
                        p.Range.ParagraphFormat.SpaceAfter = 6f;
                    }
                }

                try { tbl.Borders.Enable = 0; } catch { }
                try { FixHeaderTableLines(tbl.Range.Document, tbl); } catch { }
            }
            catch { }
        }

        /// <summary>Căn giữa, Times New Roman, dòng đơn, không thụt lề cho một dòng của bảng tiêu đề.</summary>
        private static void FormatDangHeaderLine(Paragraph p)
        {
            p.Range.Font.Name = "Times New Roman";
            p.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
            p.Range.ParagraphFormat.LeftIndent = 0f;
            p.Range.ParagraphFormat.RightIndent = 0f;
            p.Range.ParagraphFormat.FirstLineIndent = 0f;
            p.Range.ParagraphFormat.SpaceBefore = 0f;
            p.Range.ParagraphFormat.SpaceAfter = 0f;
            p.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
        }
    }
}
