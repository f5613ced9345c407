/*
 * Checks the header block of a Word document against formatting rules and appends one ErrorInfo
 * for each deviation it finds. The header block covers the national title, the motto, the document
 * number, the place-and-date line and the issuing body. CheckHeaderTable first sends documents
 * that IsDangDocument accepts to a separate check, and it skips documents whose opening paragraphs
 * look like an appendix. Otherwise it inspects the first table: column widths against page
 * orientation, the right cell for title and motto, the date paragraph via CheckDateParagraph, the
 * left cell via CheckCoQuanHeader, and the number line. The number and date paragraphs then go to
 * CheckSoNgayAlignment. If the table did not yield title, motto and number, every document
 * paragraph is scanned before absences are reported; Word failures in each step are swallowed so
 * later steps still run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    public partial class CheckerEngine
    {
        /// <summary>
        /// Results are returned only by appending to errors. In the code shown, checkRuler is only
        /// forwarded to CheckHeaderTable_Dang, and the rest of this method never reads it.
        /// </summary>
        private static void CheckHeaderTable(Document doc, List<ErrorInfo> errors, bool checkRuler)
        {
            if (IsDangDocument(doc))
            {
                // The return that follows keeps the two rule sets from both running on the same
                // document.
                CheckHeaderTable_Dang(doc, errors, checkRuler);
                return;
            }

            try
            {
                // 0. CHECK EXCEPTION: PHU LUC DOCUMENTS
                // Many Phụ lục attached to the end of documents contain tables that look like Quốc hiệu (e.g. Bảng dữ liệu)
                for (int p = 1; p <= Math.Min(doc.Paragraphs.Count, 5); p++)
                {
                    // Word collections are 1-based, so p runs from 1 to min(Count, 5). A document
                    // with three paragraphs therefore has only those three tested.
                    string textP = NormalizeVietnamese(doc.Paragraphs[p].Range.Text).Trim();
                    // A match returns before any check runs, so a document that looks like an
                    // appendix gets no header errors at all, not even the absence reports at the
                    // end.
                    if (textP.StartsWith("Phụ lục", StringComparison.OrdinalIgnoreCase) || 
                        textP.StartsWith("PHỤ LỤC", StringComparison.OrdinalIgnoreCase) ||
                        textP.Contains("Kèm theo Quyết định") ||
                        textP.Contains("Kèm theo Nghị quyết") ||
                        textP.Contains("Kèm theo Văn bản") ||
                        textP.Contains("Kèm theo Thông báo") ||
                        textP.Contains("Kèm theo Báo cáo"))
                    {
                        return; // Skip header check entirely for Phụ lục files!
                    }
                }

                // These flags record whether the table pass found the title, the motto and the
                // number. They decide whether the fallback paragraph scan runs and which absence
                // errors are added at the end.
                bool isQuoc = false, isTieu = false, isSo = false;

                // Identify Header Table
                if (doc.Tables.Count >= 1)
                {
                    // Only the first table in document order is treated as the header table. With
                    // a single column, the later Cell(1, 2) lookups throw, and their catch blocks
                    // silently skip those checks.
                    Table tbl0 = doc.Tables[1];
                    if (tbl0.Columns.Count >= 2)
                    {
                        // 1. Check Table Column Widths & Document Orientation (Width Analysis Secondary)
                        try
                        {
                            // Orientation and margins are read from the table's own section,
                            // because a document can mix portrait and landscape sections.
                            Section sec = tbl0.Range.Sections[1];
                            // A page counts as landscape either by its orientation flag or when
                            // its width exceeds its height, which covers pages sized wide while
                            // the flag still says portrait.
                            bool isLandscape = (sec.PageSetup.Orientation == WdOrientation.wdOrientLandscape) || (sec.PageSetup.PageWidth > sec.PageSetup.PageHeight);
                            // contentWidth appears only in the expected-value text of the
                            // messages. Below 300pt it is replaced by a fixed width, for example
                            // 453.54pt, which divided by 28.35 is shown as 16.0cm.
                            float contentWidth = sec.PageSetup.PageWidth - sec.PageSetup.LeftMargin - sec.PageSetup.RightMargin;
                            if (contentWidth < 300) contentWidth = isLandscape ? 700.16f : 453.54f; // 24.7cm or 16cm

                            float w1 = tbl0.Cell(1, 1).Width;
                            float w2 = tbl0.Cell(1, 2).Width;
                            // Only the first two cells of row 1 are summed, so any third column is
                            // ignored in the width test.
                            float tableWidth = w1 + w2;

                            // Landscape fails when the total is under 550pt or column 2 is more
                            // than 30pt off 388.35pt. For example, w2 = 360 gives a gap of 28.35
                            // and passes, while w2 = 350 gives 38.35 and fails.
                            if (isLandscape)
                            {
                                // Tiêu đề ngang khổ A4 (297x210): Tổng độ rộng bảng phải là 24.7cm (~700.16pt) và Ô 2 rộng 13.7cm (~388.35pt)
                                if (tableWidth < 550 || Math.Abs(w2 - 388.34705f) > 30f)
                                {
                                    // Widths are converted from points to centimetres by dividing
                                    // by 28.35, which is about the number of points in one
                                    // centimetre.
                                    errors.Add(new ErrorInfo(
                                        "TABLE", "1", "QH09_WIDTH",
                                        "Bảng Quốc hiệu chưa chuẩn kích thước khổ ngang (đang ở khổ dọc, Quốc hiệu bị co vào trong chưa sát lề phải)",
                                        $"Rộng {contentWidth / 28.35f:F1}cm (Cột 2: 13.7cm)",
                                        $"Rộng {tableWidth / 28.35f:F1}cm (Cột 2: {w2 / 28.35f:F1}cm)",
                                        "Bảng 1 (Tiêu đề)"
                                    ));
                                }
                            }
                            else
                            {
                                // Khổ dọc (A4 dọc): vùng soạn thảo ≈ 16cm
                                // Vượt quá 550pt trong khổ dọc thường do Paste từ khổ ngang mà chưa resize bảng
                                if (tableWidth > 550)
                                {
                                    // In portrait only an over-wide table is flagged. Anything
                                    // wider than 550pt, about 19.4cm, is reported, and narrow
                                    // tables are never reported here.
                                    errors.Add(new ErrorInfo(
                                        "TABLE", "1", "QH09_WIDTH",
                                        "Bảng Quốc hiệu vượt khổ dọc (đang ở kích thước khổ ngang)",
                                        $"Rộng {contentWidth / 28.35f:F1}cm (chuẩn A4 dọc)",
                                        $"Rộng {tableWidth / 28.35f:F1}cm",
                                        "Bảng 1 (Tiêu đề)"
                                    ));
                                }
                            }
                        }
                        catch { }
                    }

                    // Check Quốc hiệu & Tiêu ngữ inside Cell(1,2) paragraph-by-paragraph
                    try
                    {
                        // The title and motto are expected as separate paragraphs in the
                        // right-hand cell of the first row.
                        Cell rightCell = tbl0.Cell(1, 2);
                        foreach (Paragraph p in rightCell.Range.Paragraphs)
                        {
                            string pTxt = NormalizeVietnamese(p.Range.Text);
                            if (string.IsNullOrEmpty(pTxt)) continue;
                            // pUp is used for case-insensitive detection, while pTxt keeps the
                            // original casing for the exact-case checks below.
                            string pUp = pTxt.ToUpper();

                            // The 'HOÀ' spelling is accepted here so that the paragraph is still
                            // recognised and the spelling error below can be raised for it.
                            bool containsQuocHieu = pUp.Contains("XÃ HỘI CHỦ NGHĨA VIỆT NAM") || pUp.Contains("CỘNG HÒA") || pUp.Contains("CỘNG HOÀ");

                            if (containsQuocHieu)
                            {
                                isQuoc = true;
                                // Only this error passes the paragraph's start and end positions,
                                // which lets the caller locate the misspelt text in the document.
                                if (pUp.Contains("CỘNG HOÀ") || pUp.Contains(" HOÀ "))
                                {
                                    errors.Add(new ErrorInfo("HEADER", "CỘNG HOÀ", "CT01_QH", "Quốc hiệu sai chính tả (phải dùng 'HÒA' thay vì 'HOÀ' theo chuẩn Nhà nước)", "CỘNG HÒA", pTxt, "Ô (1,2) Quốc hiệu", p.Range.Start, p.Range.End));
                                }
                                // This test is case-sensitive on pTxt, so a mixed-case title such
                                // as one written in sentence case fails it and is reported as not
                                // fully uppercase.
                                if (!pTxt.Contains("CỘNG HÒA XÃ HỘI CHỦ NGHĨA VIỆT NAM") && !pTxt.Contains("CỘNG HOÀ XÃ HỘI CHỦ NGHĨA VIỆT NAM"))
                                {
                                    errors.Add(new ErrorInfo("HEADER", pTxt, "QH01", "Quốc hiệu phải viết in hoa toàn bộ", "CỘNG HÒA XÃ HỘI CHỦ NGHĨA VIỆT NAM", pTxt, ""));
                                }
                                // GetEffectiveFontSize is given 13 as its fallback. The range 11.5
                                // to 13.5 accepts 12pt and 13pt with half a point of tolerance.
                                float pFont = GetEffectiveFontSize(p.Range, 13f);
                                if (pFont < 11.5f || pFont > 13.5f)
                                {
                                    errors.Add(new ErrorInfo("HEADER", "CỘNG HÒA XÃ HỘI CHỦ NGHĨA VIỆT NAM", "QH02", "Cỡ chữ Quốc hiệu chưa chuẩn (phải 12-13pt)", "12 - 13pt", $"{pFont:0.#}pt", ""));
                                }
                                // Word reports partly bold text with a value that is not 0, so
                                // only a paragraph with no bold at all is flagged.
                                if (p.Range.Font.Bold == 0)
                                {
                                    errors.Add(new ErrorInfo("HEADER", "CỘNG HÒA XÃ HỘI CHỦ NGHĨA VIỆT NAM", "QH03", "Quốc hiệu phải in đậm", "In đậm, đứng", "Không in đậm", ""));
                                }
                            }
                            // Detection needs both words to be present. A paragraph holding both
                            // the title and the motto therefore runs both blocks and sets both
                            // flags.
                            if (pUp.Contains("ĐỘC LẬP") && pUp.Contains("HẠNH PHÚC"))
                            {
                                isTieu = true;
                                // QH04 looks for hyphens touching a word or surrounded by double
                                // spaces. Such text also fails the exact QH08 comparison below, so
                                // one malformed motto can yield two errors.
                                if (pTxt.Contains("Độc lập-") || pTxt.Contains("-Tự do") || pTxt.Contains("Tự do-") || pTxt.Contains("-Hạnh phúc") || pTxt.Contains("-  ") || pTxt.Contains("  -"))
                                {
                                    errors.Add(new ErrorInfo("HEADER", pTxt, "QH04", "Tiêu ngữ thiếu khoảng trắng quanh dấu gạch nối (phải là 'Độc lập - Tự do - Hạnh phúc')", "Độc lập - Tự do - Hạnh phúc", pTxt, ""));
                                }
                                if (!pTxt.Contains("Độc lập - Tự do - Hạnh phúc"))
                                {
                                    errors.Add(new ErrorInfo("HEADER", "Độc lập - Tự do - Hạnh phúc", "QH08", "Tiêu ngữ sai quy cách chữ hoa/thường hoặc dấu nối", "Độc lập - Tự do - Hạnh phúc", pTxt, ""));
                                }
                                // The range 12.5 to 14.5 accepts 13pt and 14pt with half a point
                                // of tolerance.
                                float pFont = GetEffectiveFontSize(p.Range, 13f);
                                if (pFont < 12.5f || pFont > 14.5f)
                                {
                                    errors.Add(new ErrorInfo("HEADER", "Độc lập - Tự do - Hạnh phúc", "TN02", "Cỡ chữ Tiêu ngữ chưa chuẩn (phải 13-14pt)", "13 - 14pt", $"{pFont:0.#}pt", ""));
                                }
                                if (p.Range.Font.Bold == 0)
                                {
                                    errors.Add(new ErrorInfo("HEADER", "Độc lập - Tự do - Hạnh phúc", "TN03", "Tiêu ngữ phải in đậm", "In đậm, đứng", "Không in đậm", ""));
                                }
                            }
                        }
                    }
                    catch { }

                    // Check Ngày tháng (dòng chứa "ngày")
                    Paragraph pNgayPhatHanhCheck = null;
                    try
                    {
                        // With two or more rows, the date is searched in row 2, column 2 first and
                        // then in row 1, column 2. CheckDateParagraph adds errors only when it
                        // finds a date paragraph, so the first failed search adds nothing.
                        if (tbl0.Rows.Count >= 2)
                        {
                            pNgayPhatHanhCheck = CheckDateParagraph(tbl0.Cell(2, 2).Range, errors);
                            if (pNgayPhatHanhCheck == null)
                            {
                                pNgayPhatHanhCheck = CheckDateParagraph(tbl0.Cell(1, 2).Range, errors);
                            }
                        }
                        else
                        {
                            pNgayPhatHanhCheck = CheckDateParagraph(tbl0.Cell(1, 2).Range, errors);
                        }
                    }
                    catch { }

                    // Check cơ quan header
                    try
                    {
                        Cell leftCell = tbl0.Cell(1, 1);
                        // The issuing-body checks for the left cell of row 1 are delegated to
                        // CheckCoQuanHeader.
                        CheckCoQuanHeader(leftCell.Range, errors);
                    }
                    catch { }

                    // Check Số ký hiệu văn bản block inside Table
                    Paragraph pSoCheck = null;
                    try
                    {
                        // Only column 1 of the first two rows is searched. The break further down
                        // stops at the first row whose text contains 'Số:'.
                        for (int rIdx = 1; rIdx <= Math.Min(tbl0.Rows.Count, 2); rIdx++)
                        {
                            string cellTxt = NormalizeVietnamese(tbl0.Cell(rIdx, 1).Range.Text);
                            if (cellTxt.IndexOf("Số:", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                cellTxt.IndexOf("SỐ:", StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                isSo = true;
                                foreach (Paragraph p in tbl0.Cell(rIdx, 1).Range.Paragraphs)
                                {
                                    string pTxt = NormalizeVietnamese(p.Range.Text).Trim();
                                    // Every paragraph in that cell beginning with 'Số' is checked,
                                    // and each one overwrites pSoCheck, so the last such paragraph
                                    // is the one used for the alignment check.
                                    if (pTxt.StartsWith("Số", StringComparison.OrdinalIgnoreCase) ||
                                        pTxt.StartsWith("SỐ", StringComparison.OrdinalIgnoreCase))
                                    {
                                        pSoCheck = p;
                                        // Check Lỗi SK01: Thiếu dấu hai chấm
                                        if (!pTxt.StartsWith("Số:", StringComparison.OrdinalIgnoreCase) &&
                                            !pTxt.StartsWith("SỐ:", StringComparison.OrdinalIgnoreCase))
                                        {
                                            // 'Số :' is reported as an extra space, and text such
                                            // as 'Số 12/...' is reported as a missing colon. Other
                                            // forms, such as 'Số' followed directly by a digit,
                                            // raise nothing here.
                                            if (pTxt.StartsWith("Số :", StringComparison.OrdinalIgnoreCase) ||
                                                pTxt.StartsWith("SỐ :", StringComparison.OrdinalIgnoreCase))
                                            {
                                                errors.Add(new ErrorInfo("HEADER", pTxt, "SK01b", "Thừa khoảng trắng trước dấu hai chấm trong 'Số : ' (phải là 'Số: ')", "Số: ...", pTxt, ""));
                                            }
                                            else if (Regex.IsMatch(pTxt, @"^S[ốỐ]\s+\d+", RegexOptions.IgnoreCase))
                                            {
                                                errors.Add(new ErrorInfo("HEADER", pTxt, "SK01b", "Chữ 'Số' thiếu dấu hai chấm (:) theo quy định Nghị định 30 (phải là 'Số: .../...')", "Số: ...", pTxt, ""));
                                            }
                                        }

                                        // Check khoảng trắng thừa quanh dấu gạch chéo: Số/ký tự, Số / ký tự, hoặc Số /ký tự
                                        Match spMatch = Regex.Match(pTxt, @" (\d+)\s+/\s*([A-Za-zÀ-ỹ]+)|( \d+)\s*/\s+([A-Za-zÀ-ỹ]+)");
                                        // The pattern needs a space before the number and letters
                                        // after the slash, so 'Số: 12 /QĐ' matches. The
                                        // replacement then collapses the spaces around the slash,
                                        // suggesting ' 12/QĐ'.
                                        if (spMatch.Success)
                                        {
                                            string choose = Regex.Replace(spMatch.Value, @"\s*/\s*", "/");
                                            errors.Add(new ErrorInfo("HEADER", spMatch.Value, "SK01c", "Thừa khoảng trắng quanh dấu gạch chéo '/' trong Số và ký hiệu văn bản", choose, spMatch.Value, ""));
                                        }

                                        // Check Lỗi SK01d: Thiếu số 0 khi số nhỏ hơn 10
                                        Match n0Match = Regex.Match(pTxt, @"Số:\s*([1-9])\s*/", RegexOptions.IgnoreCase);
                                        // This matches a single digit from 1 to 9 right after
                                        // 'Số:' and before the slash. 'Số: 5/...' suggests 'Số:
                                        // 05/', while 'Số: 15/' does not match, because the slash
                                        // must follow the first digit.
                                        if (n0Match.Success)
                                        {
                                            string chosen0 = "Số: 0" + n0Match.Groups[1].Value + "/";
                                            errors.Add(new ErrorInfo("HEADER", n0Match.Value, "SK01d", "Số văn bản nhỏ hơn 10 thiếu số không (0) phía trước (phải là '" + chosen0 + "')", chosen0, n0Match.Value, ""));
                                        }

                                        // Check Lỗi SK06: Số và ký hiệu văn bản phải in Thường, Đứng, Nhỏ (13pt)
                                        float targetSoSize = UserConfig.FontSize_ND30_Code > 0 ? UserConfig.FontSize_ND30_Code : 13f;
                                        float pSoSize = GetEffectiveFontSize(p.Range, targetSoSize);
                                        // The tolerance is 0.4pt. With a 13pt target, 13.3pt
                                        // passes and 13.5pt is flagged.
                                        if (Math.Abs(pSoSize - targetSoSize) > 0.4f)
                                        {
                                            errors.Add(new ErrorInfo("HEADER", pTxt, "SK06", $"Cỡ chữ Số và ký hiệu văn bản sai (phải {targetSoSize:0.#}pt)", $"{targetSoSize:0.#}pt", $"{pSoSize:0.#}pt", ""));
                                        }
                                        // Any non-zero value counts, including Word's mixed value,
                                        // so text that is only partly italic or partly bold is
                                        // flagged.
                                        if (p.Range.Font.Italic != 0 || p.Range.Font.Bold != 0)
                                        {
                                            errors.Add(new ErrorInfo("HEADER", pTxt, "SK06b", "Số và ký hiệu văn bản phải in thường, đứng (không in nghiêng, không in đậm)", "In thường, đứng", "In đậm/nghiêng", ""));
                                        }
                                    }
                                }
                                // Only the first row containing 'Số:' is processed, and a row-2
                                // cell is never checked once row 1 qualifies.
                                break;
                            }
                        }
                    }
                    catch { }

                    // Check căn bắt hàng ngang Số/ký hiệu và Ngày tháng
                    if (pSoCheck != null && pNgayPhatHanhCheck != null)
                    {
                        // Alignment is checked here only when the table pass found both the number
                        // and the date paragraph.
                        CheckSoNgayAlignment(pSoCheck, pNgayPhatHanhCheck, errors);
                    }
                }

                // If tables did not detect the complete header block (common in bare/simple documents or when table has 1 column),
                // we fallback to scanning all paragraphs in the Document for Quốc hiệu, Tiêu ngữ, Số, and Ngày tháng.
                if (!isQuoc || !isTieu || !isSo)
                {
                    // The fallback runs when any of the three items is missing. It scans the whole
                    // document, body included, so matching text anywhere can satisfy a missing
                    // flag.
                    Paragraph pSoFound = null;
                    Paragraph pNgayFound = null;

                    foreach (Paragraph p in doc.Paragraphs)
                    {
                        // The text is uppercased, so 'Số:' written in any case matches the
                        // uppercase patterns below.
                        string pTxt = NormalizeVietnamese(p.Range.Text).ToUpper();
                        if (!isQuoc)
                        {
                            if (pTxt.Contains("CỘNG HÒA XÃ HỘI CHỦ NGHĨA VIỆT NAM") || pTxt.Contains("CỘNG HOÀ XÃ HỘI CHỦ NGHĨA VIỆT NAM") || pTxt.Contains("XÃ HỘI CHỦ NGHĨA VIỆT NAM"))
                            {
                                isQuoc = true;
                            }
                        }
                        if (!isTieu && pTxt.Contains("ĐỘC LẬP") && pTxt.Contains("HẠNH PHÚC"))
                        {
                            isTieu = true;
                        }
                        if (!isSo)
                        {
                            // Once isSo is set, later paragraphs are skipped, so pSoFound is the
                            // first matching paragraph. If the table pass had already set isSo,
                            // pSoFound stays null.
                            if (pTxt.StartsWith("SỐ:") || pTxt.Contains("SỐ :") || pTxt.Contains("SỐ:"))
                            {
                                isSo = true;
                                pSoFound = p;
                            }
                        }
                        // This takes the first paragraph whose raw, lowercased text contains all
                        // three words. It is found only to feed the alignment check and raises no
                        // date-format errors.
                        if (pNgayFound == null && p.Range.Text.ToLower().Contains("ngày") && p.Range.Text.ToLower().Contains("tháng") && p.Range.Text.ToLower().Contains("năm"))
                        {
                            pNgayFound = p;
                        }
                    }

                    // When the number was found in the table, pSoFound is null and no alignment
                    // check runs on this path.
                    if (pSoFound != null && pNgayFound != null)
                    {
                        CheckSoNgayAlignment(pSoFound, pNgayFound, errors);
                    }
                }

                // Report overall absence if none detected
                if (!isQuoc)
                {
                    // Absence errors use the "SKIP" category and carry no position. Each one is
                    // added at most once per call.
                    errors.Add(new ErrorInfo("SKIP", "", "QH00", "Thiếu Quốc hiệu", "CỘNG HÒA XÃ HỘI CHỦ NGHĨA VIỆT NAM", "Không tìm thấy", ""));
                }
                if (!isTieu)
                {
                    errors.Add(new ErrorInfo("SKIP", "", "TN00", "Thiếu Tiêu ngữ", "Độc lập - Tự do - Hạnh phúc", "Không tìm thấy", ""));
                }
                if (!isSo)
                {
                    errors.Add(new ErrorInfo("SKIP", "", "SK01", "Thiếu Số ký hiệu văn bản ('Số: .../...')", "Có dòng 'Số: .../...'", "Không tìm thấy 'Số:'", ""));
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns the first paragraph in rng whose lowercased text contains 'ngày', 'tháng' and
        /// 'năm', after adding its format errors to errors. It returns null when rng is null, when
        /// no paragraph qualifies, or when Word throws.
        /// </summary>
        private static Paragraph CheckDateParagraph(Range rng, List<ErrorInfo> errors)
        {
            if (rng == null) return null;
            try
            {
                foreach (Paragraph p in rng.Paragraphs)
                {
                    string pTxt = NormalizeVietnamese(p.Range.Text);
                    if (string.IsNullOrEmpty(pTxt)) continue;

                    // Kiểm tra xem dòng chứa ngày tháng năm nhiều khả năng là dòng Ngày, Tháng, Năm
                    if (pTxt.ToLower().Contains("ngày") && pTxt.ToLower().Contains("tháng") && pTxt.ToLower().Contains("năm"))
                    {
                        // Kiểm tra thiếu số 0: ngày < 10
                        Match mD = Regex.Match(pTxt, @"ngày\s+(\d)\s+tháng", RegexOptions.IgnoreCase);
                        // The pattern needs exactly one digit between 'ngày' and 'tháng'. 'ngày 5
                        // tháng' suggests 'ngày 05', while 'ngày 15 tháng' does not match.
                        if (mD.Success)
                        {
                            errors.Add(new ErrorInfo("HEADER", mD.Value, "SK02", "Ngày < 10 thiếu số 0 đứng trước (phải là 'ngày 0" + mD.Groups[1].Value + "')", "ngày 0" + mD.Groups[1].Value, mD.Value, ""));
                        }

                        // Kiểm tra thiếu số 0: tháng 1, 2
                        Match mT = Regex.Match(pTxt, @"tháng\s+([12])\s+năm", RegexOptions.IgnoreCase);
                        // Only months 1 and 2 are checked. 'tháng 2 năm' suggests 'tháng 02', but
                        // 'tháng 12 năm' fails to match, because whitespace must follow the single
                        // digit.
                        if (mT.Success)
                        {
                            errors.Add(new ErrorInfo("HEADER", mT.Value, "SK03", "Tháng 1, 2 thiếu số 0 đứng trước (phải là 'tháng 0" + mT.Groups[1].Value + "')", "tháng 0" + mT.Groups[1].Value, mT.Value, ""));
                        }

                        // Check in nghiêng
                        if (p.Range.Font.Italic == 0)
                        {
                            errors.Add(new ErrorInfo("HEADER", pTxt, "SK05", "Địa danh, ngày tháng phải in nghiêng toàn bộ", "In nghiêng", "Không in nghiêng", ""));
                        }

                        // Check thiếu dấu phẩy sau địa danh (ví dụ: "Hà Nội ngày 10 tháng..." hoặc "Thành phố Hồ Chí Minh ngày...")
                        if (!pTxt.Contains(",") && Regex.IsMatch(pTxt, @"^[\p{L}\s]+\s+ngày\s+\d+", RegexOptions.IgnoreCase))
                        {
                            errors.Add(new ErrorInfo("HEADER", pTxt, "SK05b", "Thiếu dấu phẩy (,) giữa địa danh và ngày tháng (Ví dụ: 'Hà Nội, ngày ...')", "Có dấu phẩy sau địa danh", pTxt, ""));
                        }

                        // Check lỗi viết hoa sai của ngày tháng năm (Ngày, Tháng, Năm in hoa)
                        Match mCap = Regex.Match(pTxt, @" (Ngày|Tháng|Năm) ");
                        // The pattern is case-sensitive and needs a space on both sides, so ',
                        // Ngày 10' matches. Only the first capitalised word is reported, with its
                        // lowercase form as the suggestion.
                        if (mCap.Success)
                        {
                            errors.Add(new ErrorInfo("HEADER", mCap.Value, "SK05c", "Từ '" + mCap.Value + "' trong dòng ngày tháng phải viết in thường (chuẩn: 'ngày', 'tháng', 'năm')", mCap.Value.ToLower(), mCap.Value, ""));
                        }

                        // Check kích cỡ font 13-14pt
                        float pFont = GetEffectiveFontSize(p.Range, 13f);
                        // The range 12.5 to 14.5 accepts 13pt and 14pt with half a point of
                        // tolerance.
                        if (pFont < 12.5f || pFont > 14.5f)
                        {
                            errors.Add(new ErrorInfo("HEADER", pTxt, "G05", "Cỡ chữ ngày tháng chưa chuẩn (phải 13-14pt)", "13 - 14pt", $"{pFont:0.#}pt", ""));
                        }

                        // Check căn lề phải cho dòng ngày tháng năm
                        if (p.Alignment != WdParagraphAlignment.wdAlignParagraphRight && p.Alignment != WdParagraphAlignment.wdAlignParagraphCenter)
                        {
                            errors.Add(new ErrorInfo("HEADER", pTxt, "SK07", "Địa danh, ngày tháng chưa căn lề phải (hoặc căn giữa)", "Căn lề phải", "Chưa căn phải", ""));
                        }

                        // Returning here stops the search at the first date-like paragraph, so any
                        // later candidates in the same range are never checked.
                        return p;
                    }
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Compares two paragraphs that are both expected to be in one horizontal line. Table row
        /// indexes are compared first, and page positions second.
        /// </summary>
        private static void CheckSoNgayAlignment(Paragraph pSo, Paragraph pNgay, List<ErrorInfo> errors)
        {
            if (pSo == null || pNgay == null) return;

            // SKIP if the active document is a Đảng document
            try
            {
                // If IsDangDocument throws, the exception is swallowed and the alignment checks
                // still run.
                if (IsDangDocument(pSo.Range.Document)) return;
            }
            catch { }

            try
            {
                // 1. If inside table, check row index
                if (pSo.Range.Tables.Count > 0 && pNgay.Range.Tables.Count > 0)
                {
                    try
                    {
                        Cell cellSo = pSo.Range.Cells[1];
                        Cell cellNgay = pNgay.Range.Cells[1];
                        if (cellSo.RowIndex != cellNgay.RowIndex)
                        {
                            errors.Add(new ErrorInfo(
                                "HEADER", pSo.Range.Text.Trim(), "SK08",
                                $"Dòng Số ký hiệu (Hàng {cellSo.RowIndex}) và Địa danh, ngày tháng (Hàng {cellNgay.RowIndex}) không cùng hàng ngang trong bảng tiêu đề",
                                "Cùng hàng ngang đối xứng nhau (Khoản 2 & 4 Điều 8 NĐ 30 / HD 05)",
                                $"Lệch hàng: Số ở hàng {cellSo.RowIndex}, Ngày ở hàng {cellNgay.RowIndex}"
                            ));
                            // Returning after a row mismatch keeps the position check from adding
                            // a second SK08 for the same pair.
                            return;
                        }
                    }
                    catch { }
                }

                // 2. If NOT in a table (or same row), check vertical alignment using the position on the page
                float vSo = 0f;
                float vNgay = 0f;
                bool hasMeasure = false;

                try
                {
                    // The first character marks each line's top. Word's page-relative vertical
                    // position is in points and grows downward from the top of the page.
                    Range rSo = pSo.Range.Characters.Count > 0 ? pSo.Range.Characters[1] : pSo.Range;
                    Range rNgay = pNgay.Range.Characters.Count > 0 ? pNgay.Range.Characters[1] : pNgay.Range;

                    vSo = (float)(rSo.get_Information(WdInformation.wdVerticalPositionRelativeToPage));
                    vNgay = (float)(rNgay.get_Information(WdInformation.wdVerticalPositionRelativeToPage));
                    // Positions of zero or below are treated as not measured, and then no position
                    // error is raised.
                    hasMeasure = (vSo > 0f && vNgay > 0f);
                }
                catch { }

                if (hasMeasure)
                {
                    // 10pt vertical difference threshold.
                    // A mismatch of 10 points is a perfectly legible visual error
                    // which avoids flagging harmless 1-2pt kerning or font-metric rounding variations.
                    float diffPts = Math.Abs(vSo - vNgay);
                    // One point is about 0.352778mm, so the 10pt threshold is about 3.5mm.
                    float diffMm = diffPts * 0.352778f;
                    if (diffPts >= 10f)
                    {
                        // Example: vSo = 100 and vNgay = 112 give a 12pt (4.2mm) gap. Since vSo is
                        // smaller, the date line is reported as the lower one.
                        string vLoc = vSo < vNgay ? "Ngày tháng bị tụt thấp hơn dòng Số" : "Số ký hiệu bị tụt thấp hơn dòng Ngày tháng";
                        errors.Add(new ErrorInfo(
                            "HEADER", pSo.Range.Text.Trim(), "SK08",
                            $"Dòng Số ký hiệu và Địa danh, ngày tháng năm không cùng hàng ngang ({vLoc}, lệch {diffMm:F1}mm)",
                            "Cùng hàng ngang đối xứng nhau (Khoản 2 & 4 Điều 8 NĐ 30 / HD 05)",
                            $"Lệch {diffMm:F1}mm ({diffPts:F1}pt)"
                        ));
                    }
                }
            }
            catch { }
        }
    }
}
