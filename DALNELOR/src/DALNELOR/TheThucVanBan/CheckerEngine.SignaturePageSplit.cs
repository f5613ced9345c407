/*
 * Finds the signature block of a Word document and appends layout and formatting problems with it
 * to the shared errors list. It searches tables from the end for the first one with two or more
 * columns whose text holds a signer keyword. It then gathers the paragraphs of that table's last
 * column in row order and sorts them into signer titles and one signer name. From these it checks
 * page breaks through the block (KY06), the page of a preceding closing mark (KY08), title casing,
 * bold, italic and size under either the Party standard or the default one, name formatting, and
 * the blank lines between title and name. It reads and clears the static
 * FormatFixer.HasAttemptedKy08Fix flag, and an exception from Word ends the check quietly, keeping
 * the errors already added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    public partial class CheckerEngine
    {
        /// <summary>
        /// Receives the open document, the list to append ErrorInfo entries to, and the document's
        /// full text, which drives the closing-mark and decision-type tests; it returns nothing and
        /// reports only through the list.
        /// </summary>
        private static void CheckSignatureAndPageSplit(Document doc, List<ErrorInfo> errors, string docAllText)
        {
            // The Word calls below can throw; this catch ends the whole check silently, so errors
            // appended before the failure stay in the list and the later checks are skipped.
            try
            {
                // ND 01 Đảng: Bảng chữ ký phải nằm trong 1 trang
                bool isDang = UserConfig.IsDangStandard || IsDangDocument(doc);
                // Stays null when no table matches, and then none of the checks below run.
                Table signatureTable = null;
                // Word tables are 1-based; walking from the last one down and breaking on the
                // first match picks the matching table nearest the end of the document.
                for (int i = doc.Tables.Count; i >= 1; i--)
                {
                    // Tables accepted by IsSummaryTable are skipped before any keyword test.
                    Table t = doc.Tables[i];
                    if (IsSummaryTable(t)) continue;
                    try
                    {
                        // One-column tables are ignored, and a table whose column count or text
                        // throws is skipped by the inner catch.
                        if (t.Columns.Count >= 2)
                        {
                            // Normalizing and uppercasing first makes the keyword tests below
                            // case-insensitive; a recipients table holding "NƠI NHẬN", or any
                            // table containing an abbreviation such as "KT.", also qualifies.
                            string t0 = NormalizeVietnamese(t.Range.Text).ToUpper();
                            if (t0.Contains("GIÁM ĐỐC") || t0.Contains("TRƯỞNG PHÒNG") || t0.Contains("CHỦ TỊCH") ||
                                t0.Contains("TRƯỞNG BAN") || t0.Contains("ĐỘI TRƯỞNG") || t0.Contains("NƠI NHẬN") ||
                                t0.Contains("BÍ THƯ") || t0.Contains("T/M") || t0.Contains("K/T") ||
                                t0.Contains("T/L") || t0.Contains("KT.") ||
                                t0.Contains("TL.") || t0.Contains("TM."))
                            {
                                signatureTable = t;
                                break;
                            }
                        }
                    }
                    catch { }
                }

                if (signatureTable != null)
                {
                    int rtStart = signatureTable.Range.Start;
                    // End lies one past the table, so End - 1 keeps the position inside the last
                    // cell; Math.Max keeps it from falling before Start, e.g. Start 5000 and End
                    // 5000 give 5000.
                    int rtEnd = System.Math.Max(rtStart, signatureTable.Range.End - 1);
                    // Document.Range takes its bounds as ref object through COM, so the positions
                    // are boxed; equal start and end give collapsed ranges.
                    object startFrom = rtStart;
                    object startTo = rtStart;
                    object endFrom = rtEnd;
                    object endTo = rtEnd;
                    // Page of each collapsed end; when the two are equal the whole table sits on
                    // one page, which lets later code skip per-paragraph page lookups.
                    int pageStart = (int)doc.Range(ref startFrom, ref startTo).get_Information(WdInformation.wdActiveEndPageNumber);
                    int pageEnd = (int)doc.Range(ref endFrom, ref endTo).get_Information(WdInformation.wdActiveEndPageNumber);

                    List<Paragraph> allTableParas = new List<Paragraph>();
                    for (int r = 1; r <= signatureTable.Rows.Count; r++)
                    {
                        try
                        {
                            // Only the last column of each row is read, since titles and the name
                            // are looked for there. A row whose last cell can't be addressed, such
                            // as after merging, throws and is skipped, so its paragraphs are left
                            // out.
                            Cell c = signatureTable.Cell(r, signatureTable.Columns.Count);
                            if (c != null)
                            {
                                // Paragraphs are appended in order, so a cell with several lines
                                // contributes several entries.
                                foreach (Paragraph p in c.Range.Paragraphs) allTableParas.Add(p);
                            }
                        }
                        catch { }
                    }

                    // Scan state: the two title lists stay index-aligned, the first title and the
                    // name keep their text and page, and the blank counter measures the gap
                    // between a title and the name.
                    List<Paragraph> signerTitlesPars = new List<Paragraph>();
                    List<string> signerTitlesTexts = new List<string>();
                    Paragraph firstTitle = null;
                    string firstTitleText = "";
                    int firstTitlePage = 0;
                    Paragraph namePara = null;
                    string nameText = "";
                    int namePage = 0;
                    int emptyLinesAfterTitle = 0;
                    bool foundTitleContext = false;
                    if (allTableParas.Count > 0)
                    {
                        // One forward pass: each title is recorded and resets the blank counter.
                        // After a title and until the name is found, empty paragraphs add to the
                        // counter and the first other text of two or more characters that is not a
                        // parenthetical hint becomes the name. A title seen after the name still
                        // resets the counter, and one-character lines neither count as blank nor
                        // become the name.
                        foreach (Paragraph p in allTableParas)
                        {
                            // Removes the paragraph mark, the cell-end mark and line feeds so
                            // blank cell lines compare as empty.
                            string text = NormalizeVietnamese(p.Range.Text).Replace("\r", "").Replace("\a", "").Replace("\n", "").Trim();
                            // When the table is on one page every paragraph gets that page without
                            // asking Word.
                            int page = pageStart == pageEnd ? pageStart : (int)p.Range.get_Information(WdInformation.wdActiveEndPageNumber);
                            if (IsSignatureTitle(text))
                            {
                                signerTitlesPars.Add(p);
                                signerTitlesTexts.Add(text);
                                if (firstTitle == null)
                                {
                                    firstTitle = p;
                                    firstTitleText = text;
                                    firstTitlePage = page;
                                }
                                foundTitleContext = true;
                                emptyLinesAfterTitle = 0;
                            }
                            else if (foundTitleContext && namePara == null)
                            {
                                if (string.IsNullOrEmpty(text))
                                {
                                    emptyLinesAfterTitle++;
                                }
                                else if (text.Length >= 2 && !IsSignatureTitle(text))
                                {
                                    // A hint such as "(Ký, ghi rõ họ tên)" is passed over without
                                    // counting as a blank line; the word tests are case-sensitive
                                    // apart from the two spellings of "ký".
                                    bool isParenthesis = text.StartsWith("(") && (text.Contains("ký") || text.Contains("Ký") || text.Contains("họ tên") || text.Contains("đóng dấu"));
                                    if (!isParenthesis)
                                    {
                                        namePara = p;
                                        nameText = text;
                                        namePage = page;
                                    }
                                }
                            }
                        }
                    }

                    // Fallback when no title was found or no name followed one: scanning backward,
                    // the last qualifying paragraph of the column becomes the name. Here any text
                    // wrapped in parentheses is excluded as well, and the blank counter keeps the
                    // value the forward pass left.
                    if (namePara == null && allTableParas.Count > 0)
                    {
                        for (int idx = allTableParas.Count - 1; idx >= 0; idx--)
                        {
                            Paragraph p = allTableParas[idx];
                            string text = NormalizeVietnamese(p.Range.Text).Replace("\r", "").Replace("\a", "").Replace("\n", "").Trim();
                            bool isParenthesisOnly = (text.StartsWith("(") && text.EndsWith(")")) ||
                                                     (text.StartsWith("(") && (text.Contains("ký") || text.Contains("Ký") || text.Contains("họ tên") || text.Contains("đóng dấu")));
                            if (!string.IsNullOrEmpty(text) && !isParenthesisOnly && !IsSignatureTitle(text) && text.Length >= 2)
                            {
                                namePara = p;
                                nameText = text;
                                namePage = (pageStart == pageEnd) ? pageStart : (int)p.Range.get_Information(WdInformation.wdActiveEndPageNumber);
                                break;
                            }
                        }
                    }

                    bool crossPageSplit = false;
                    // When the table is on one page, title and name both get pageStart, so the
                    // second test can only hold when the table already spans pages; it serves to
                    // choose the wording below.
                    if ((pageStart != pageEnd) ||
                        (firstTitlePage > 0 && namePage > 0 && firstTitlePage != namePage))
                    {
                        crossPageSplit = true;
                    }

                    if (crossPageSplit)
                    {
                        string desc = "";
                        // Example: a table on pages 3 to 4 with the title on 3 and the name on 4
                        // gives the title/name message; with title and name both on 3 and the
                        // table ending on 4, the generic page-to-page message is used.
                        if (firstTitlePage > 0 && namePage > 0 && firstTitlePage != namePage)
                        {
                            desc = string.Format("Chức vụ ký ở trang {0}, họ tên người ký ('{1}') ở trang {2}", firstTitlePage, string.IsNullOrEmpty(nameText) ? "Người ký" : nameText, namePage);
                        }
                        else
                        {
                            desc = string.Format("Bảng chữ ký bị ngắt từ trang {0} sang trang {1}", pageStart, pageEnd);
                        }
                        // The reported text prefers the name, then the first title, then the fixed
                        // "GIÁM ĐỐC".
                        string ky08RefLabel = !string.IsNullOrEmpty(nameText) ? nameText : (!string.IsNullOrEmpty(firstTitleText) ? firstTitleText : "GIÁM ĐỐC");

                        // KY06 is reported with -1 for both positions, while the title checks
                        // below pass the paragraph's range.
                        errors.Add(new ErrorInfo(
                            "TEXT",
                            ky08RefLabel,
                            "KY06",
                            "Bảng chữ ký bị ngắt sang 2 trang (phải nằm trọn vẹn trong cùng một trang)",
                            "Toàn bộ bảng ký nằm trong 1 trang duy nhất",
                            desc,
                            "",
                            -1, -1));
                    }

                    // The paragraphs are scanned only if the whole text holds "./" or ". / .".
                    // The scan stops at the table start, so the last matching paragraph before
                    // the table becomes the mark.
                    Paragraph tranTrong = null;
                    if (!string.IsNullOrEmpty(docAllText))
                    {
                        if (docAllText.IndexOf("./") >= 0 || docAllText.IndexOf(". / .") >= 0)
                        {
                            foreach (Paragraph p in doc.Paragraphs)
                            {
                                // Paragraphs come in document order, so the break ends the scan at
                                // the first paragraph starting at or after the table.
                                if (p.Range.Start >= rtStart) break;
                                string pt = NormalizeVietnamese(p.Range.Text).Replace("\r", "").Replace("\a", "").Replace("\n", "").Trim();
                                // A paragraph counts as the mark when it is exactly "./." or "./",
                                // ends with either, or contains "Trân trọng./." anywhere.
                                if (pt == "./." || pt == "./" || pt.EndsWith("./.") || pt.EndsWith("./") || pt.Contains("Trân trọng./."))
                                {
                                    tranTrong = p;
                                }
                            }
                        }
                    }

                    // The search is case-insensitive over the whole text; a match on any of the
                    // three phrases turns off the KY08 check below.
                    bool isQuyetDinh = (docAllText.IndexOf("QUYẾT ĐỊNH", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                        docAllText.IndexOf("Điều 1.", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                        docAllText.IndexOf("Điều 1:", StringComparison.OrdinalIgnoreCase) >= 0);

                    // The closing mark is checked only when its end lies fewer than 300 characters
                    // before the table start. For example, a mark ending at 4800 with the table at
                    // 5050 gives 250, so it is checked. The mark's page is compared with the
                    // table's first page, not its last.
                    if (tranTrong != null && !isQuyetDinh && signatureTable.Range.Start - tranTrong.Range.End < 300)
                    {
                        // Only the page of the mark's end is used, so a mark paragraph that itself
                        // crosses a page break is placed on its last page.
                        int tranTrangStart = (int)tranTrong.Range.get_Information(WdInformation.wdActiveEndPageNumber);
                        if (pageStart != tranTrangStart)
                        {
                            string ky08Desc;
                            // A static flag set elsewhere; when it is set, the message says the
                            // line spacing was already widened without effect.
                            if (FormatFixer.HasAttemptedKy08Fix)
                            {
                                ky08Desc = string.Format("Đã thử giãn khoảng cách dòng từ 1.0 đến 1.5 nhưng './.' (trang {0}) và bảng chữ ký (trang {1}) vẫn khác trang. Đề nghị chỉnh sửa nội dung để './.' và bảng chữ ký phải cùng nằm trên một trang.", tranTrangStart, pageStart);
                            }
                            else
                            {
                                ky08Desc = string.Format("'./.' ở trang {0}, bảng chữ ký ở trang {1}. './.' và bảng chữ ký phải cùng nằm trên một trang.", tranTrangStart, pageStart);
                            }

                            errors.Add(new ErrorInfo(
                                "TEXT",
                                "./.",
                                "KY08",
                                "Dấu './.' và bảng chữ ký không cùng nằm trên một trang",
                                "'./.' và bảng chữ ký phải cùng nằm trên một trang",
                                ky08Desc,
                                "",
                                -1, -1));
                        }
                        else
                        {
                            // Cleared only when the pages match; when they differ the flag is left
                            // as it was, so later runs keep the same wording.
                            FormatFixer.HasAttemptedKy08Fix = false;
                        }
                    }

                    // Checks each title from the forward pass, taking its normalized, trimmed text
                    // from the aligned list at the same index.
                    for (int idx = 0; idx < signerTitlesPars.Count; idx++)
                    {
                        Paragraph p = signerTitlesPars[idx];
                        string txt = signerTitlesTexts[idx];
                        if (string.IsNullOrEmpty(txt)) continue;

                        // ND 30 kiểm tra viết hoa, in đậm
                        bool isUpper = (txt == txt.ToUpper());

                        // Party standard: the rules depend on whether any title is an authority
                        // line and whether this line is "kiêm"; under the default standard a
                        // single KY01 rule applies.
                        if (isDang)
                        {
                            // Word reports Font.Bold and Font.Italic as 0 for off, -1 for on, and
                            // wdUndefined (9999999) for a mixed range. So a test for "== 0" flags
                            // only a line with no bold at all, while "!= 0" also flags a partly
                            // bold or partly italic line. A "kiêm" line is always checked by the
                            // "kiêm" branch, even when an authority line exists.
                            bool docHasAuthority = signerTitlesTexts.Exists(t => IsAuthorityLine(t));
                            // isAuth also exempts the line from the D_KY03 test further down.
                            bool isAuth = IsAuthorityLine(txt);
                            bool isKiem = txt.Trim().Equals("kiêm", StringComparison.OrdinalIgnoreCase);

                            // With an authority line present, that line must be bold, upright and
                            // uppercase, while other titles must be uppercase and upright but not
                            // bold.
                            if (docHasAuthority && !isKiem)
                            {
                                if (isAuth)
                                {
                                    // Đây là dòng Quyền hạn người ký -> Phải in đậm, đứng, 14pt
                                    if (p.Range.Font.Bold == 0)
                                    {
                                        errors.Add(new ErrorInfo("TEXT", txt, "D_KY01",
                                            string.Format("Quyền hạn người ký ('{0}') chưa in đậm (chuẩn Đảng HD 05 quy định: Quyền hạn in hoa, ĐỨNG, ĐẬM, 14pt)", txt),
                                            "Chữ in hoa, ĐỨNG, ĐẬM, cỡ 14pt",
                                            txt + " (Không in đậm)",
                                            "Bảng chữ ký (ô ký tên)", p.Range.Start, p.Range.End));
                                    }
                                    if (p.Range.Font.Italic != 0)
                                    {
                                        errors.Add(new ErrorInfo("TEXT", txt, "D_KY01",
                                            string.Format("Quyền hạn người ký ('{0}') không được in nghiêng (chuẩn Đảng quy định: In đứng)", txt),
                                            "Chữ in đứng",
                                            txt + " (In nghiêng)",
                                            "Bảng chữ ký (ô ký tên)", p.Range.Start, p.Range.End));
                                    }
                                    // isUpper compares the text with its ToUpper form, which uses
                                    // the current culture, so a line with no letters passes.
                                    if (!isUpper)
                                    {
                                        errors.Add(new ErrorInfo("TEXT", txt, "D_KY01",
                                            string.Format("Quyền hạn người ký ('{0}') phải viết in hoa toàn bộ", txt),
                                            txt.ToUpper(), txt,
                                            "Bảng chữ ký (ô ký tên)", p.Range.Start, p.Range.End));
                                    }
                                }
                                else
                                {
                                    // Chức vụ người ký khi đã có quyền hạn ký: In hoa, đứng, không đậm
                                    if (p.Range.Font.Bold != 0)
                                    {
                                        // Because Bold != 0 also catches mixed ranges, a title
                                        // with only one bold word is reported here.
                                        errors.Add(new ErrorInfo("TEXT", txt, "D_KY01",
                                            string.Format("Chức vụ người ký ('{0}') không được in đậm khi đã có quyền hạn ký (chuẩn Đảng HD 05 quy định: Quyền hạn in đậm, chức vụ người ký IN HOA, ĐỨNG, KHÔNG ĐẬM, 14pt)", txt),
                                            "Chữ in hoa, ĐỨNG, KHÔNG ĐẬM, cỡ 14pt", txt + " (Đang in đậm)",
                                            "Bảng chữ ký (ô ký tên)", p.Range.Start, p.Range.End));
                                    }
                                    if (p.Range.Font.Italic != 0)
                                    {
                                        errors.Add(new ErrorInfo("TEXT", txt, "D_KY01",
                                            string.Format("Chức vụ người ký ('{0}') không được in nghiêng (chuẩn Đảng quy định: In đứng)", txt),
                                            "Chữ in đứng",
                                            txt + " (In nghiêng)",
                                            "Bảng chữ ký (ô ký tên)", p.Range.Start, p.Range.End));
                                    }
                                    if (!isUpper)
                                    {
                                        errors.Add(new ErrorInfo("TEXT", txt, "D_KY01",
                                            string.Format("Chức vụ người ký ('{0}') phải viết in hoa toàn bộ", txt),
                                            txt.ToUpper(), txt,
                                            "Bảng chữ ký (ô ký tên)", p.Range.Start, p.Range.End));
                                    }
                                }
                            }
                            else if (isKiem)
                            {
                                // Từ "kiêm" phải viết chữ thường, đứng, không đậm
                                if (txt.Trim() != "kiêm")
                                {
                                    // isKiem was matched ignoring case, so this fires only for
                                    // other casings such as "Kiêm" or "KIÊM"; lowercase "kiêm"
                                    // passes.
                                    errors.Add(new ErrorInfo("TEXT", txt, "D_KY01",
                                        "Từ 'kiêm' trong chức vụ người ký phải viết chữ thường (chuẩn Đảng quy định: chữ thường, đứng, không đậm)",
                                        "kiêm", txt,
                                        "Bảng chữ ký (ô ký tên)", p.Range.Start, p.Range.End));
                                }
                                if (p.Range.Font.Bold != 0)
                                {
                                    errors.Add(new ErrorInfo("TEXT", txt, "D_KY01",
                                        "Từ 'kiêm' không được in đậm (chuẩn Đảng quy định: chữ thường, đứng, không đậm)",
                                        "kiêm (không in đậm)",
                                        txt,
                                        "Bảng chữ ký (ô ký tên)", p.Range.Start, p.Range.End));
                                }
                                if (p.Range.Font.Italic != 0)
                                {
                                    errors.Add(new ErrorInfo("TEXT", txt, "D_KY01",
                                        "Từ 'kiêm' không được in nghiêng (chuẩn Đảng quy định: chữ thường, đứng, không đậm)",
                                        "kiêm (in đứng)",
                                        txt,
                                        "Bảng chữ ký (ô ký tên)", p.Range.Start, p.Range.End));
                                }
                            }
                            else
                            {
                                // Không có quyền hạn ký (ký trực tiếp) -> In hoa, ĐỨNG, ĐẬM, 14pt
                                if (p.Range.Font.Bold == 0)
                                {
                                    // Without any authority line each title is treated as a direct
                                    // signer title and must be bold, upright and uppercase.
                                    errors.Add(new ErrorInfo("TEXT", txt, "D_KY01",
                                        string.Format("Chức vụ người ký ('{0}') chưa in đậm (chuẩn Đảng quy định ký trực tiếp chức vụ: In hoa, ĐỨNG, ĐẬM, 14pt)", txt),
                                        "Chữ in hoa, ĐỨNG, ĐẬM, cỡ 14pt", txt + " (Không in đậm)",
                                        "Bảng chữ ký (ô ký tên)", p.Range.Start, p.Range.End));
                                }
                                if (p.Range.Font.Italic != 0)
                                {
                                    errors.Add(new ErrorInfo("TEXT", txt, "D_KY01",
                                        string.Format("Chức vụ người ký ('{0}') không được in nghiêng (chuẩn Đảng quy định: In đứng)", txt),
                                        "Chữ in đứng",
                                        txt + " (In nghiêng)",
                                        "Bảng chữ ký (ô ký tên)", p.Range.Start, p.Range.End));
                                }
                                if (!isUpper)
                                {
                                    errors.Add(new ErrorInfo("TEXT", txt, "D_KY01",
                                        string.Format("Chức vụ người ký ('{0}') phải viết in hoa toàn bộ", txt),
                                        txt.ToUpper(), txt,
                                        "Bảng chữ ký (ô ký tên)", p.Range.Start, p.Range.End));
                                }
                            }

                            // Inside this branch isDang is true, so the Party title size from
                            // UserConfig is the one compared.
                            float expectedSizeParty = isDang ? UserConfig.FontSize_HD05_SignerTitle : UserConfig.FontSize_ND30_SignerTitle;
                            // The analysis returns whether the range matches plus display strings;
                            // when it gives no description, the fallback message formats the size
                            // with "0.#", so 14 shows as "14" and 13.5 as "13.5".
                            var sizeAnalysisParty = AnalyzeRangeFontSize(
                                p.Range,
                                expectedSizeParty,
                                "chức vụ người ký",
                                isDang ? "Cấu hình cá nhân (Đảng)" : "Cấu hình cá nhân");
                            if (!sizeAnalysisParty.MatchesExpected)
                            {
                                errors.Add(new ErrorInfo(
                                    "TEXT", txt, "D_KY04",
                                    sizeAnalysisParty.ErrorDescription
                                        ?? string.Format("Cỡ chữ chức vụ người ký ('{0}') chưa đúng Cấu hình cá nhân ({1:0.#}pt)", txt, expectedSizeParty),
                                    sizeAnalysisParty.ExpectedDisplay,
                                    sizeAnalysisParty.ActualDisplay,
                                    "Bảng chữ ký (ô ký tên)", p.Range.Start, p.Range.End));
                            }

                            // KÝ09: cấm thêm tên cơ quan đảng bên cạnh PHÓ BÍ THƯ (chỉ giữ 'PHÓ BÍ THƯ')
                            string ky09Txt = txt.ToUpper();
                            // Authority lines are exempt; any other title naming a party
                            // committee, e.g. "PHÓ BÍ THƯ TỈNH UỶ", yields D_KY03. Only these
                            // exact spellings, as left by normalization, match.
                            if (!isAuth && (ky09Txt.Contains("TỈNH UỶ") || ky09Txt.Contains("THÀNH UỶ") ||
                                ky09Txt.Contains("HUYỆN UỶ") || ky09Txt.Contains("ĐẢNG UỶ") || ky09Txt.Contains("TRUNG ƯƠNG")))
                            {
                                errors.Add(new ErrorInfo(
                                    "TEXT", txt, "D_KY03",
                                    "Chức vụ người ký không ghi kèm tên cơ quan đảng (chuẩn Đảng chỉ ghi chức vụ: ví dụ 'PHÓ BÍ THƯ')",
                                    "PHÓ BÍ THƯ",
                                    txt,
                                    "", -1, -1));
                            }
                        }
                        else
                        {
                            // Default standard: Bold != 0 lets a partly bold line pass; failing
                            // the casing or the bold test gives one KY01 error, and italics are
                            // not checked here.
                            bool isBold = (p.Range.Font.Bold != 0);
                            if (!isUpper || !isBold)
                            {
                                errors.Add(new ErrorInfo("TEXT", txt, "KY01",
                                    string.Format("Chức vụ/quyền hạn ký ('{0}') phải viết in hoa và in đậm", txt),
                                    "Chữ in hoa, đứng, in đậm", txt, "", -1, -1));
                            }

                            // The default standard compares against the ND30 title size, and
                            // KY01_SIZE carries the paragraph's range.
                            float expectedSize = UserConfig.FontSize_ND30_SignerTitle;
                            var sizeAnalysis = AnalyzeRangeFontSize(p.Range, expectedSize, "chức vụ/quyền hạn ký", "Cấu hình cá nhân");
                            if (!sizeAnalysis.MatchesExpected)
                            {
                                errors.Add(new ErrorInfo("TEXT", txt, "KY01_SIZE",
                                    sizeAnalysis.ErrorDescription ?? string.Format("Cỡ chữ chức vụ/quyền hạn ký ('{0}') chưa đúng Cấu hình cá nhân ({1:0.#}pt)", txt, expectedSize),
                                    sizeAnalysis.ExpectedDisplay, sizeAnalysis.ActualDisplay,
                                    "Bảng chữ ký (ô ký tên)", p.Range.Start, p.Range.End));
                            }
                        }
                    }

                    // The name checks run under both standards once a name was found by either
                    // pass.
                    if (namePara != null && !string.IsNullOrEmpty(nameText))
                    {
                        // Names of three characters or fewer are never flagged, so "AN" passes
                        // while "NGUYỄN VĂN AN" is reported as all caps.
                        bool isUpperName = (nameText == nameText.ToUpper() && nameText.Length > 3);
                        if (isUpperName)
                        {
                            errors.Add(new ErrorInfo("TEXT", nameText, "KY02", "Họ tên người ký không được in hoa toàn bộ (phải viết hoa chữ cái đầu)",
                                "Viết hoa chữ cái đầu (Title Case), in đậm, đứng", nameText + " (In hoa toàn bộ)", "", -1, -1));
                        }

                        // As with titles, a partly bold name passes the bold test, while a partly
                        // italic name fails the italic test.
                        bool isBold = (namePara.Range.Font.Bold != 0);
                        bool isItalic = (namePara.Range.Font.Italic != 0);
                        if (!isBold)
                        {
                            errors.Add(new ErrorInfo("TEXT", nameText, "KY03", "Họ tên người ký phải in đậm",
                                "In đậm, đứng (cỡ 13-14 hoặc 14pt)", nameText + " (Không in đậm)", "", -1, -1));
                        }
                        if (isItalic)
                        {
                            errors.Add(new ErrorInfo("TEXT", nameText, "KY03", "Họ tên người ký phải in đứng (không in nghiêng)",
                                "In đậm, đứng (cỡ 13-14 hoặc 14pt)", nameText + " (In nghiêng)", "", -1, -1));
                        }

                        // Size and source label come from the Party or default settings, and the
                        // error code switches between D_KY04 and KY03_SIZE to match.
                        float expectedNameSize = isDang ? UserConfig.FontSize_HD05_SignerName : UserConfig.FontSize_ND30_SignerName;
                        string nameSizeSource = isDang ? "Cấu hình cá nhân (Đảng)" : "Cấu hình cá nhân";
                        var nameSizeAnalysis = AnalyzeRangeFontSize(namePara.Range, expectedNameSize, "họ tên người ký", nameSizeSource);
                        if (!nameSizeAnalysis.MatchesExpected)
                        {
                            errors.Add(new ErrorInfo(
                                "TEXT", nameText, isDang ? "D_KY04" : "KY03_SIZE",
                                nameSizeAnalysis.ErrorDescription ?? string.Format("Cỡ chữ họ tên người ký ('{0}') chưa đúng {1} ({2:0.#}pt)", nameText, nameSizeSource, expectedNameSize),
                                nameSizeAnalysis.ExpectedDisplay, nameSizeAnalysis.ActualDisplay,
                                "Bảng chữ ký (ô ký tên)", namePara.Range.Start, namePara.Range.End));
                        }
                    }

                    // Kiểm tra số dòng trống
                    if (firstTitle != null && namePara != null && pageStart == pageEnd)
                    {
                        // Runs only when a title and a name were found and the table is on one
                        // page; 6 or 7 blank lines pass, and 5 gives KY04 with "Chỉ có 5". The
                        // counter stops at a name found by the forward pass; a name from the
                        // fallback leaves the count of all blanks after the last title.
                        if (emptyLinesAfterTitle < 6)
                        {
                            errors.Add(new ErrorInfo("TEXT", firstTitleText, "KY04",
                                "Khoảng cách chữ ký chưa đủ 7 dòng cách (thiếu không gian cho con dấu tròn cơ quan 36mm và chữ ký)",
                                "Khoảng cách đủ 7 dòng trống (chuẩn 6 - 7 dòng)",
                                string.Format("Chỉ có {0} dòng trống (chuẩn là 7 dòng trống)", emptyLinesAfterTitle),
                                "", -1, -1));
                        }
                        else if (emptyLinesAfterTitle > 7)
                        {
                            // Example: 9 blank lines between title and name exceed 7 and give
                            // KY05, which also names the first title as its text.
                            errors.Add(new ErrorInfo("TEXT", firstTitleText, "KY05",
                                "Khoảng cách chữ ký quá dài (dễ gây tràn trang hoặc ngắt đôi bảng ký)",
                                "Khoảng cách đủ 7 dòng trống (chuẩn 6 - 7 dòng)",
                                string.Format("Có {0} dòng trống (quá rộng, chuẩn là 7 dòng trống)", emptyLinesAfterTitle),
                                "", -1, -1));
                        }
                    }
                }
            }
            catch { }
        }
    }
}
