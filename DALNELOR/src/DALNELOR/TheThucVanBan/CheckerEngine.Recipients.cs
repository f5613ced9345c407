/*
 * Checks the formatting of a Word document's recipient block, the "Nơi nhận" list, and of EVN
 * brand unit names, and adds one ErrorInfo per finding to a list the caller passes in.
 * CheckNoiNhan looks for the block first in a table. If no table holds it, the method walks the
 * document's paragraphs instead. Recipient lines found by either path go into one list, whose
 * dashes and end punctuation are then checked together. Font, size and indent rules depend on
 * whether the Dang standard applies, taken from UserConfig.IsDangStandard or IsDangDocument.
 * IsSignatureTitle tells the paragraph path where the list ends, and Word interop errors are
 * caught and dropped without being reported.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using Microsoft.Office.Interop.Word;
using Microsoft.Win32;
using System.Drawing;
using Word = Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    public partial class CheckerEngine
    {
        /// <summary>
        /// For each entry of EVN_BRAND_UNITS that occurs in paragraph p, finds each case-sensitive
        /// match inside the paragraph. The first three characters of a match must be upright and
        /// the rest italic. The code treats those first three characters as the "EVN" part of the
        /// unit. At most one CQ06 error is added per unit per paragraph, and any exception ends the
        /// check for the paragraph silently, keeping errors already added.
        /// </summary>
        private static void CheckEVNBrandUnitsItalic(Microsoft.Office.Interop.Word.Paragraph p, List<ErrorInfo> errors)
        {
            try
            {
                string paraText = p.Range.Text ?? "";
                // A plain ordinal string test runs first, so paragraphs without "EVN" never reach
                // the more costly Word Find calls.
                if (paraText.IndexOf("EVN", StringComparison.Ordinal) < 0) return;

                foreach (string unit in EVN_BRAND_UNITS)
                {
                    // The text test only decides whether a search is worth running, and the Word
                    // Find below locates each occurrence.
                    if (paraText.IndexOf(unit, StringComparison.Ordinal) >= 0)
                    {
                        // The search runs on a duplicate because each successful Find.Execute
                        // moves the range onto the match, which must not change p.Range itself.
                        Microsoft.Office.Interop.Word.Range searchRange = p.Range.Duplicate;
                        searchRange.Find.ClearFormatting();
                        searchRange.Find.Text = unit;
                        searchRange.Find.MatchCase = true;
                        searchRange.Find.Forward = true;
                        // wdFindStop keeps Word from wrapping back to the document start and
                        // finding the same text again without end.
                        searchRange.Find.Wrap = Microsoft.Office.Interop.Word.WdFindWrap.wdFindStop;

                        // Once the range is collapsed after a match, the next search can run past
                        // the paragraph. This guard stops the loop when a match starts at or
                        // beyond the paragraph's end.
                        while (searchRange.Find.Execute() && searchRange.Start < p.Range.End)
                        {
                            // The match is split at offset 3. For a six-character unit found at
                            // position 100, evnRange covers 100–103 and unitRange covers 103–106.
                            Word.Range evnRange = p.Range.Document.Range(searchRange.Start, searchRange.Start + 3);
                            Word.Range unitRange = p.Range.Document.Range(searchRange.Start + 3, searchRange.End);

                            // Word reports Italic as 0 for upright text, so any non-zero value,
                            // including the mixed-formatting value, counts as not upright for the
                            // EVN part.
                            bool evnIsUpright = evnRange.Font.Italic == 0;
                            int unitItalicType = unitRange.Font.Italic;
                            // 9999999 is Word's wdUndefined, returned when the range mixes italic
                            // and upright text. Such a suffix is treated as not italic.
                            bool unitIsItalic = (unitItalicType != 0 && unitItalicType != 9999999);

                            if (!evnIsUpright || !unitIsItalic)
                            {
                                // Builds up to four characters of context on each side, clamped to
                                // the paragraph. End is kept one short of the paragraph end so the
                                // paragraph mark is left out. A match at 100–106 in a paragraph
                                // spanning 90–200 gives the context range 96–110.
                                int start = Math.Max(p.Range.Start, searchRange.Start - 4);
                                int end = Math.Min(p.Range.End - 1, searchRange.End + 4);
                                string msgContext = p.Range.Document.Range(start, end).Text ?? unit;
                                msgContext = msgContext.Replace("\r", "").Replace("\u0007", "").Trim();
                                if (string.IsNullOrEmpty(msgContext)) msgContext = unit;

                                // unitSuffix is the part after the first three characters, named
                                // in the message as the part that must be italic.
                                string unitSuffix = unit.Substring(3);
                                errors.Add(new ErrorInfo(
                                    "TEXT",
                                    msgContext,
                                    "CQ06",
                                    $"{unit}: chữ '{unitSuffix}' phải in nghiêng ({unit})",
                                    $"EVN in đứng, {unitSuffix} in nghiêng",
                                    !unitIsItalic ? $"'{unitSuffix}' không in nghiêng" : "'EVN' bị in nghiêng",
                                    ""
                                ));
                                // After one error for this unit, the loop stops looking at later
                                // matches of the same unit in this paragraph and moves on to the
                                // next unit.
                                break;
                            }

                            // Collapsing to the end of the match makes the next Execute start just
                            // after it, so the same match is not found twice.
                            searchRange.Collapse(Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseEnd);
                        }
                    }
                }
            }
            catch { /* Ignore search exceptions */ }
        }

        // Gọi lại symbol cũ để tương thích
        private static void CheckEVNNPCItalic(Microsoft.Office.Interop.Word.Paragraph p, List<ErrorInfo> errors)
        {
            // Forwards to CheckEVNBrandUnitsItalic without change, so callers of this name get the
            // same CQ06 results.
            CheckEVNBrandUnitsItalic(p, errors);
        }

        /* ==================================================================== */
        /* NQ03: KIỂM TRA NƠI NHẬN VÀ CHỮ KÝ NGANG HÀNG                        */
        /* ==================================================================== */
        private static void CheckNoiNhan(Microsoft.Office.Interop.Word.Document doc, List<ErrorInfo> errors, string docAllText = null)
        {
            // Finds the recipient block and appends errors for its layout, fonts, indents and
            // punctuation. docAllText can be passed in to avoid reading the whole document again.
            // Any exception from Word interop ends the method without an error, keeping the
            // entries already added.
            try
            {
                if (docAllText == null)
                {
                    // If reading the content fails, docAllText stays null, the IndexOf below
                    // throws, and the outer catch ends the check with no findings.
                    try { docAllText = doc.Content.Text ?? ""; } catch { }
                }

                // Documents without "Nơi nhận" anywhere, in any letter case, are skipped before
                // any table or paragraph is looked at.
                if (docAllText.IndexOf("Nơi nhận", StringComparison.OrdinalIgnoreCase) < 0) return;

                // hasNoiNhanTable decides later whether the paragraph path runs. noiNhanRecipients
                // collects recipient lines from whichever path found them, for the punctuation
                // checks at the end.
                bool hasNoiNhanTable = false;
                List<string> noiNhanRecipients = new List<string>();

                if (doc.Tables != null && doc.Tables.Count > 0)
                {
                    // Word collections are 1-based, so t runs from 1 to Count. The same t is shown
                    // to the user as the table number.
                    for (int t = 1; t <= doc.Tables.Count; t++)
                    {
                        Microsoft.Office.Interop.Word.Table table = doc.Tables[t];
                        // Tables that IsSummaryTable accepts are never searched for the recipient
                        // block.
                        if (IsSummaryTable(table)) continue;
                        
                        // contains starts as true, so a table whose text cannot be read is still
                        // searched cell by cell rather than skipped.
                        bool contains = true;
                        try { contains = (table.Range.Text.IndexOf("Nơi nhận", StringComparison.OrdinalIgnoreCase) >= 0); } catch { }
                        if (!contains) continue;

                        // Tìm ô chứa nội dung "Nơi nhận"
                        Microsoft.Office.Interop.Word.Cell noiNhanCell = null;
                        try
                        {
                            // Cell (1,1) is tried first because the block is usually in the
                            // top-left cell. The full scan below runs only when this fails or
                            // throws.
                            Microsoft.Office.Interop.Word.Cell c11 = table.Cell(1, 1);
                            if (c11.Range.Text != null && c11.Range.Text.IndexOf("Nơi nhận", StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                noiNhanCell = c11;
                            }
                        }
                        catch { }

                        if (noiNhanCell == null)
                        {
                            // Quét thủ công trong bảng nếu ô (1,1) không có
                            try
                            {
                                // Scans row by row, stopping at the first cell that mentions "Nơi
                                // nhận". Cell access can throw in tables with merged cells, so
                                // each lookup has its own guard and a failed cell is skipped.
                                for (int r = 1; r <= table.Rows.Count; r++)
                                {
                                    for (int c = 1; c <= table.Columns.Count; c++)
                                    {
                                        try
                                        {
                                            Microsoft.Office.Interop.Word.Cell cell = table.Cell(r, c);
                                            if (cell.Range.Text != null && cell.Range.Text.IndexOf("Nơi nhận", StringComparison.OrdinalIgnoreCase) >= 0)
                                            {
                                                noiNhanCell = cell;
                                                break;
                                            }
                                        }
                                        catch { }
                                    }
                                    // Ends the row loop as soon as the inner loop has found the
                                    // cell.
                                    if (noiNhanCell != null) break;
                                }
                            }
                            catch { }
                        }

                        if (noiNhanCell != null)
                        {
                            // Setting this flag means the paragraph path is skipped even if this
                            // table's checks throw part way.
                            hasNoiNhanTable = true;

                            // A. Kiểm tra kích thước Bảng
                            if (table.Columns.Count >= 2)
                            {
                                try
                                {
                                    // Page setup is read from the section that holds the table, so
                                    // a landscape section in an otherwise portrait document is
                                    // judged as landscape.
                                    Microsoft.Office.Interop.Word.Section sect = table.Range.Sections[1];
                                    // Landscape is decided either by the orientation setting or by
                                    // page width exceeding height, so either sign is enough.
                                    bool isLandscape = (sect.PageSetup.Orientation == Microsoft.Office.Interop.Word.WdOrientation.wdOrientLandscape || sect.PageSetup.PageWidth > sect.PageSetup.PageHeight);
                                    // The text area width is only used in the expected-value text
                                    // of the messages. A value under 300pt is replaced by a fixed
                                    // width for the orientation. For a 595.3pt page with 85.05pt
                                    // and 56.7pt margins, it is 453.55pt, shown as 16.0cm after
                                    // dividing by 28.35 points per cm.
                                    float expectedContentWidth = sect.PageSetup.PageWidth - sect.PageSetup.LeftMargin - sect.PageSetup.RightMargin;
                                    if (expectedContentWidth < 300) expectedContentWidth = isLandscape ? 700.16f : 453.54f;

                                    // Table width is taken as the sum of the first two cells of
                                    // row 1. Any further columns are not counted.
                                    float col1W = table.Cell(1, 1).Width;
                                    float col2W = table.Cell(1, 2).Width;
                                    float tableW = col1W + col2W;

                                    // One 550pt limit works both ways: landscape tables must be at
                                    // least 550pt wide and portrait tables at most 550pt. For
                                    // example, first-row cells of 200pt and 380pt in portrait give
                                    // 580pt, which is over the limit and reported as "Rộng
                                    // 20.5cm".
                                    if (isLandscape)
                                    {
                                        // In Khổ NGANG (Landscape): Bảng không bị bó khung dọc, chữ ký nằm sát lề phải
                                        if (tableW < 550f)
                                        {
                                            errors.Add(new ErrorInfo(
                                                "TABLE",
                                                t.ToString(),
                                                "NN09_WIDTH",
                                                "Bảng Nơi nhận & Chữ ký chưa chuẩn kích thước khổ ngang (bị co cụm khổ dọc, Chữ ký chưa sát lề phải)",
                                                $"Rộng {(expectedContentWidth / 28.35f):F1}cm (chia đều 2 cột)",
                                                $"Rộng {(tableW / 28.35f):F1}cm",
                                                $"Bảng {t}"
                                            ));
                                        }
                                    }
                                    else
                                    {
                                        // In Khổ DỌC (Portrait): Bảng không bị tràn lề
                                        if (tableW > 550f)
                                        {
                                            errors.Add(new ErrorInfo(
                                                "TABLE",
                                                t.ToString(),
                                                "NN09_WIDTH",
                                                "Bảng Nơi nhận & Chữ ký vượt khổ dọc (đang ở kích thước khổ ngang)",
                                                $"Rộng {(expectedContentWidth / 28.35f):F1}cm (chuẩn A4 dọc)",
                                                $"Rộng {(tableW / 28.35f):F1}cm",
                                                $"Bảng {t}"
                                            ));
                                        }
                                    }
                                }
                                catch { }
                            }

                            // B. Kiểm tra thụt lề của chữ "Nơi nhận:"
                            float cellPad = noiNhanCell.LeftPadding;
                            // Three sources of left offset are checked: the cell's left padding,
                            // the table row indent and the first paragraph's left indent. Any of
                            // them above 1pt gives NN00.
                            float tableIndent = 0;
                            try { tableIndent = table.Rows.LeftIndent; } catch { }
                            // Only the first paragraph of the cell is checked for indent here.
                            // Indents of the recipient lines are checked one by one below.
                            Word.Paragraph firstP = (noiNhanCell.Range.Paragraphs.Count > 0) ? noiNhanCell.Range.Paragraphs[1] : null;
                            float paraIndent = (firstP != null) ? firstP.LeftIndent : 0;

                            // The message shows the sum of all three offsets converted with
                            // MM_TO_PT. The test itself looks at each offset separately, so
                            // negative values are never reported here.
                            float totalLeftIndent = cellPad + tableIndent + paraIndent;
                            if (cellPad > 1.0f || tableIndent > 1.0f || paraIndent > 1.0f)
                            {
                                errors.Add(new ErrorInfo(
                                    "TEXT",
                                    "Nơi nhận:",
                                    "NN00",
                                    "Từ 'Nơi nhận:' bị thụt lề (phải sát lề trái, thẳng hàng với mép bảng và văn bản bên trên)",
                                    "Sát lề trái, thẳng hàng (0mm)",
                                    $"Bị thụt lề {(totalLeftIndent / MM_TO_PT):F1}mm",
                                    $"Bảng {t}"
                                ));
                            }

                            // C. Kiểm tra phông chữ nội dung
                            bool isDang = UserConfig.IsDangStandard || IsDangDocument(doc);
                            // Paragraphs before the "Nơi nhận:" line are ignored. Every non-empty
                            // paragraph after it, to the end of the cell, is treated as a
                            // recipient.
                            bool isReadingRecipients = false;

                            foreach (Word.Paragraph pCell in noiNhanCell.Range.Paragraphs)
                            {
                                // The text is normalized and trimmed before the prefix tests. Raw
                                // text is read separately below where leading whitespace matters.
                                string cellParaText = NormalizeVietnamese(pCell.Range.Text).Trim();

                                // The heading line gets heading rules and is never added to the
                                // recipient list.
                                if (cellParaText.StartsWith("Nơi nhận:", StringComparison.OrdinalIgnoreCase))
                                {
                                    isReadingRecipients = true;
                                    if (isDang)
                                    {
                                        // Italic != 0 also catches mixed italic, so a heading that
                                        // is only partly italic is reported too.
                                        if (pCell.Range.Font.Italic != 0)
                                        {
                                            errors.Add(new ErrorInfo(
                                                "TEXT",
                                                "Nơi nhận:",
                                                "D_NN02",
                                                "Từ 'Nơi nhận:' trong văn bản Đảng phải in đứng (không in nghiêng)",
                                                "In đứng, cỡ 14",
                                                "In nghiêng",
                                                ""
                                            ));
                                        }

                                        // The size must be 14pt within ±0.5pt, with 14 passed as
                                        // GetEffectiveFontSize's second argument. A result of
                                        // 13.6pt passes and 13.4pt fails.
                                        float fsNoiNhan = GetEffectiveFontSize(pCell.Range, 14f);
                                        if (fsNoiNhan < 13.5f || fsNoiNhan > 14.5f)
                                        {
                                            errors.Add(new ErrorInfo(
                                                "TEXT",
                                                "Nơi nhận:",
                                                "D_NN02",
                                                "Từ 'Nơi nhận:' trong văn bản Đảng phải cỡ chữ 14pt",
                                                "14pt",
                                                $"{fsNoiNhan:0.#}pt",
                                                ""
                                            ));
                                        }

                                        // Only a heading with no underline at all is reported.
                                        // Mixed or other underline styles pass this test.
                                        if (pCell.Range.Font.Underline == Microsoft.Office.Interop.Word.WdUnderline.wdUnderlineNone)
                                        {
                                            errors.Add(new ErrorInfo(
                                                "TEXT",
                                                "Nơi nhận:",
                                                "D_NN01",
                                                "Từ 'Nơi nhận:' trong văn bản Đảng phải có gạch chân bên dưới ('Nơi nhận:')",
                                                "Có gạch chân",
                                                "Không gạch chân",
                                                ""
                                            ));
                                        }
                                    }
                                    else
                                    {
                                        // Outside the Dang rules, the heading must be both bold
                                        // and italic. A value of 0 for either fails, while mixed
                                        // formatting is not 0 and so passes.
                                        if (pCell.Range.Font.Italic == 0 || pCell.Range.Font.Bold == 0)
                                        {
                                            errors.Add(new ErrorInfo(
                                                "TEXT",
                                                "Nơi nhận:",
                                                "NN01",
                                                "Từ 'Nơi nhận:' phải in đậm và in nghiêng",
                                                "In đậm, in nghiêng (cỡ 12)",
                                                "Chưa đúng định dạng",
                                                ""
                                            ));
                                        }
                                    }
                                    // Skips the recipient checks for the heading line itself.
                                    continue;
                                }

                                // Blank paragraphs in the cell are neither collected nor checked,
                                // and they do not end the list.
                                if (isReadingRecipients && !string.IsNullOrEmpty(cellParaText))
                                {
                                    noiNhanRecipients.Add(cellParaText);

                                    // Font size, indents and raw text are read once here and
                                    // shared by both rule sets.
                                    float fSize = GetEffectiveFontSize(pCell.Range, 12f);
                                    float leftInd = pCell.LeftIndent;
                                    float firstInd = pCell.FirstLineIndent;
                                    // The raw, untrimmed text is kept so that leading spaces, tabs
                                    // or non-breaking spaces can be found, since cellParaText has
                                    // already lost them.
                                    string rawParaText = pCell.Range.Text ?? "";
                                    // Messages show at most the first 25 characters of the line.
                                    string shortDisp = cellParaText.Length > 25 ? cellParaText.Substring(0, 25) : cellParaText;

                                    if (isDang)
                                    {
                                        // Theo Hướng dẫn 05/HD-VPTW
                                        if (fSize < 11.5f || fSize > 12.5f)
                                        {
                                            errors.Add(new ErrorInfo(
                                                "TEXT",
                                                shortDisp,
                                                "D_NN03",
                                                "Danh sách nơi nhận văn bản Đảng phải cỡ chữ 12pt",
                                                "12pt",
                                                $"{fSize:0.#}pt",
                                                ""
                                            ));
                                        }

                                        // A line fails alignment if its left or first-line indent
                                        // exceeds 0.5pt, if it hangs left by more than 0.5pt, or
                                        // if its raw text starts with a space, tab or non-breaking
                                        // space.
                                        if (leftInd > 0.5f || firstInd > 0.5f || leftInd < -0.5f || rawParaText.StartsWith(" ") || rawParaText.StartsWith("\t") || rawParaText.StartsWith("\u00A0"))
                                        {
                                            float maxInd = Math.Max(leftInd, firstInd);
                                            // The reported figure is the larger indent converted
                                            // with MM_TO_PT. When the failure came only from
                                            // leading whitespace or a negative indent, a fixed 0.5
                                            // is shown instead.
                                            float leftCm = (maxInd > 0.5f) ? (maxInd / MM_TO_PT) : 0.5f;
                                            errors.Add(new ErrorInfo(
                                                "TEXT",
                                                shortDisp,
                                                "D_NN04",
                                                "Dấu gạch đầu dòng (-) nơi nhận không thẳng mép trái với từ 'Nơi nhận:' (chuẩn Đảng quy định các gạch đầu dòng '-' phải thẳng hàng)",
                                                "Sát lề trái, thẳng hàng (0mm)",
                                                $"Bị thụt lề {leftCm:F1}mm",
                                                ""
                                            ));
                                        }

                                        // Any dash, hyphen or en dash, followed by "Lưu" and a
                                        // colon is reported, with spaces allowed between them. The
                                        // regex also covers the two literal prefixes tested before
                                        // it.
                                        if (cellParaText.StartsWith("- Lưu:", StringComparison.OrdinalIgnoreCase) ||
                                            cellParaText.StartsWith("– Lưu:", StringComparison.OrdinalIgnoreCase) ||
                                            Regex.IsMatch(cellParaText, @"^\s*[-–]\s*Lưu\s*:", RegexOptions.IgnoreCase))
                                        {
                                            errors.Add(new ErrorInfo(
                                                "TEXT",
                                                shortDisp,
                                                "D_NN05",
                                                "Theo Hướng dẫn 05, từ 'Lưu' trong nơi nhận văn bản Đảng không có dấu hai chấm (:) (Quy định: '- Lưu Chi bộ.' hoặc '- Lưu VP ĐU.')",
                                                Regex.Replace(cellParaText, @"\bLưu\s*:\s*", "Lưu "),
                                                cellParaText,
                                                ""
                                            ));
                                        }
                                    }
                                    else
                                    {
                                        // Quy định chung ND30 (gạch đầu dòng thẳng)
                                        if (leftInd > 0.5f || firstInd > 0.5f || leftInd < -0.5f || rawParaText.StartsWith(" ") || rawParaText.StartsWith("\t") || rawParaText.StartsWith("\u00A0"))
                                        {
                                            float maxInd = Math.Max(leftInd, firstInd);
                                            float leftCm = (maxInd > 0.5f) ? (maxInd / MM_TO_PT) : 0.5f;
                                            errors.Add(new ErrorInfo(
                                                "TEXT",
                                                shortDisp,
                                                "NN07",
                                                "Dấu gạch đầu dòng (-) nơi nhận không thẳng mép trái với từ 'Nơi nhận:' (bị thụt vào trong)",
                                                "Sát lề trái, thẳng hàng (0mm)",
                                                $"Bị thụt lề {leftCm:F1}mm",
                                                ""
                                            ));
                                        }

                                        // Outside the Dang rules, recipient lines must be 11pt
                                        // within ±0.5pt. The message prints the size without
                                        // rounding.
                                        if (fSize < 10.5f || fSize > 11.5f)
                                        {
                                            errors.Add(new ErrorInfo(
                                                "TEXT",
                                                shortDisp,
                                                "NN08",
                                                "Cỡ chữ danh sách nơi nhận sai (chuẩn NĐ 30 là 11pt)",
                                                "11pt",
                                                $"{fSize}pt",
                                                ""
                                            ));
                                        }

                                        // Any italic or bold, including mixed formatting, is
                                        // reported, except on a line starting "Kính gửi:".
                                        if (pCell.Range.Font.Italic != 0 || pCell.Range.Font.Bold != 0)
                                        {
                                            if (!cellParaText.StartsWith("Kính gửi:", StringComparison.OrdinalIgnoreCase))
                                            {
                                                errors.Add(new ErrorInfo(
                                                    "TEXT",
                                                    shortDisp,
                                                    "NN09",
                                                    "Dòng nơi nhận phải là chữ in thường, đứng (không in nghiêng, không in đậm)",
                                                    "Chữ thường, đứng",
                                                    "In nghiêng hoặc in đậm",
                                                    ""
                                                ));
                                            }
                                        }
                                    }
                                }
                            }
                            // Only the first table holding the block is checked. Later tables are
                            // not examined.
                            break;
                        }
                    }
                }

                // This path runs only when no table holds the block. It walks every paragraph in
                // the document with the same rules, plus a heading indent check and a stop at
                // signature lines.
                if (!hasNoiNhanTable)
                {
                    bool isDangParagraphMode = UserConfig.IsDangStandard || IsDangDocument(doc);
                    bool isReadingRecipients = false;

                    foreach (Word.Paragraph p in doc.Paragraphs)
                    {
                        string ptxt = NormalizeVietnamese(p.Range.Text).Trim();

                        if (ptxt.StartsWith("Nơi nhận:", StringComparison.OrdinalIgnoreCase))
                        {
                            isReadingRecipients = true;
                            // The heading indent test here looks only at the paragraph's own left
                            // and first-line indents, with a 1pt limit. The message shows their
                            // sum.
                            if (p.LeftIndent > 1.0f || p.FirstLineIndent > 1.0f)
                            {
                                errors.Add(new ErrorInfo(
                                    "TEXT",
                                    "Nơi nhận:",
                                    "NN00",
                                    "Từ 'Nơi nhận:' bị thụt lề (phải sát lề trái, thẳng hàng với văn bản bên trên)",
                                    "Sát lề trái, thẳng hàng (0mm)",
                                    $"Bị thụt lề {((p.LeftIndent + p.FirstLineIndent) / MM_TO_PT):F1}mm",
                                    ""
                                ));
                            }

                            // Same heading rules as in the table path: upright, 14pt within ±0.5pt
                            // and underlined for Dang, bold and italic otherwise.
                            if (isDangParagraphMode)
                            {
                                if (p.Range.Font.Italic != 0)
                                {
                                    errors.Add(new ErrorInfo(
                                        "TEXT",
                                        "Nơi nhận:",
                                        "D_NN02",
                                        "Từ 'Nơi nhận:' trong văn bản Đảng phải in đứng (không in nghiêng)",
                                        "In đứng, cỡ 14",
                                        "In nghiêng",
                                        ""
                                    ));
                                }

                                float fsNoiNhan = GetEffectiveFontSize(p.Range, 14f);
                                if (fsNoiNhan < 13.5f || fsNoiNhan > 14.5f)
                                {
                                    errors.Add(new ErrorInfo(
                                        "TEXT",
                                        "Nơi nhận:",
                                        "D_NN02",
                                        "Từ 'Nơi nhận:' trong văn bản Đảng phải cỡ chữ 14pt",
                                        "14pt",
                                        $"{fsNoiNhan:0.#}pt",
                                        ""
                                    ));
                                }

                                if (p.Range.Font.Underline == Microsoft.Office.Interop.Word.WdUnderline.wdUnderlineNone)
                                {
                                    errors.Add(new ErrorInfo(
                                        "TEXT",
                                        "Nơi nhận:",
                                        "D_NN01",
                                        "Từ 'Nơi nhận:' trong văn bản Đảng phải có gạch chân bên dưới ('Nơi nhận:')",
                                        "Có gạch chân",
                                        "Không gạch chân",
                                        ""
                                    ));
                                }
                            }
                            else
                            {
                                if (p.Range.Font.Italic == 0 || p.Range.Font.Bold == 0)
                                {
                                    errors.Add(new ErrorInfo(
                                        "TEXT",
                                        "Nơi nhận:",
                                        "NN01",
                                        "Từ 'Nơi nhận:' phải in đậm và in nghiêng",
                                        "In đậm, in nghiêng (cỡ 12)",
                                        "Chưa đúng định dạng",
                                        ""
                                    ));
                                }
                            }
                        }
                        else if (isReadingRecipients && !string.IsNullOrEmpty(ptxt))
                        {
                            // The list ends at the first signature-like line, and blank paragraphs
                            // are skipped without ending it. IsSignatureTitle matches many titles
                            // anywhere in the text, so only a line without a leading dash can end
                            // the list.
                            if (!ptxt.StartsWith("-") && !ptxt.StartsWith("–") && IsSignatureTitle(ptxt)) break;

                            // Recipient lines are collected before their format is checked, so a
                            // line with font errors still takes part in the punctuation checks
                            // below.
                            noiNhanRecipients.Add(ptxt);

                            float fSizeP = GetEffectiveFontSize(p.Range, 12f);
                            float leftIndP = p.LeftIndent;
                            float firstIndP = p.FirstLineIndent;
                            // Raw text is kept for the leading-whitespace test, just as in the
                            // table path.
                            string rawPTxt = p.Range.Text ?? "";
                            string shortDispP = ptxt.Length > 25 ? ptxt.Substring(0, 25) : ptxt;

                            // The font, indent and "Lưu:" rules below are the same as in the table
                            // path, with the same limits and messages.
                            if (isDangParagraphMode)
                            {
                                // Theo Hướng dẫn 05
                                if (fSizeP < 11.5f || fSizeP > 12.5f)
                                {
                                    errors.Add(new ErrorInfo(
                                        "TEXT",
                                        shortDispP,
                                        "D_NN03",
                                        "Danh sách nơi nhận văn bản Đảng phải cỡ chữ 12pt",
                                        "12pt",
                                        $"{fSizeP:0.#}pt",
                                        ""
                                    ));
                                }

                                if (leftIndP > 0.5f || firstIndP > 0.5f || leftIndP < -0.5f || rawPTxt.StartsWith(" ") || rawPTxt.StartsWith("\t") || rawPTxt.StartsWith("\u00A0"))
                                {
                                    float maxInd = Math.Max(leftIndP, firstIndP);
                                    float leftCm = (maxInd > 0.5f) ? (maxInd / MM_TO_PT) : 0.5f;
                                    errors.Add(new ErrorInfo(
                                        "TEXT",
                                        shortDispP,
                                        "D_NN04",
                                        "Dấu gạch đầu dòng (-) nơi nhận không thẳng mép trái với từ 'Nơi nhận:' (chuẩn Đảng quy định các gạch đầu dòng '-' phải thẳng hàng)",
                                        "Sát lề trái, thẳng hàng (0mm)",
                                        $"Bị thụt lề {leftCm:F1}mm",
                                        ""
                                    ));
                                }

                                if (ptxt.StartsWith("- Lưu:", StringComparison.OrdinalIgnoreCase) ||
                                    ptxt.StartsWith("– Lưu:", StringComparison.OrdinalIgnoreCase) ||
                                    Regex.IsMatch(ptxt, @"^\s*[-–]\s*Lưu\s*:", RegexOptions.IgnoreCase))
                                {
                                    errors.Add(new ErrorInfo(
                                        "TEXT",
                                        shortDispP,
                                        "D_NN05",
                                        "Theo Hướng dẫn 05, từ 'Lưu' trong nơi nhận văn bản Đảng không có dấu hai chấm (:) (Quy định: '- Lưu Chi bộ.' hoặc '- Lưu VP ĐU.')",
                                        Regex.Replace(ptxt, @"\bLưu\s*:\s*", "Lưu "),
                                        ptxt,
                                        ""
                                    ));
                                }
                            }
                            else
                            {
                                // Quy định chung ND30 (gạch đầu dòng thẳng)
                                if (leftIndP > 0.5f || firstIndP > 0.5f || leftIndP < -0.5f || rawPTxt.StartsWith(" ") || rawPTxt.StartsWith("\t") || rawPTxt.StartsWith("\u00A0"))
                                {
                                    float maxInd = Math.Max(leftIndP, firstIndP);
                                    float leftCm = (maxInd > 0.5f) ? (maxInd / MM_TO_PT) : 0.5f;
                                    errors.Add(new ErrorInfo(
                                        "TEXT",
                                        shortDispP,
                                        "NN07",
                                        "Dấu gạch đầu dòng (-) nơi nhận không thẳng mép trái với từ 'Nơi nhận:' (bị thụt vào trong)",
                                        "Sát lề trái, thẳng hàng (0mm)",
                                        $"Bị thụt lề {leftCm:F1}mm",
                                        ""
                                    ));
                                }

                                // The 11pt ±0.5pt check applies only when the Dang rules are off.
                                if (fSizeP < 10.5f || fSizeP > 11.5f)
                                {
                                    errors.Add(new ErrorInfo(
                                        "TEXT",
                                        shortDispP,
                                        "NN08",
                                        "Cỡ chữ danh sách nơi nhận sai (chuẩn NĐ 30 là 11pt)",
                                        "11pt",
                                        $"{fSizeP}pt",
                                        ""
                                    ));
                                }

                                if (p.Range.Font.Italic != 0 || p.Range.Font.Bold != 0)
                                {
                                    if (!ptxt.StartsWith("Kính gửi:", StringComparison.OrdinalIgnoreCase))
                                    {
                                        errors.Add(new ErrorInfo(
                                            "TEXT",
                                            shortDispP,
                                            "NN09",
                                            "Dòng nơi nhận phải là chữ in thường, đứng (không in nghiêng, không in đậm)",
                                            "Chữ thường, đứng",
                                            "In nghiêng hoặc in đậm",
                                            ""
                                        ));
                                    }
                                }
                            }
                        }
                    }
                }

                // These checks run on recipients from either path, in document order, and are the
                // same for the Dang and other rule sets.
                if (noiNhanRecipients.Count > 0)
                {
                    bool hasLuuVT = false;
                    for (int i = 0; i < noiNhanRecipients.Count; i++)
                    {
                        string dest = noiNhanRecipients[i];
                        bool isLast = (i == noiNhanRecipients.Count - 1);

                        // A recipient counts as the VT archive line if it contains "Lưu: VT" or
                        // "Lưu:VT" in any letter case. A Dang-style "Lưu VT" without a colon does
                        // not set the flag.
                        if (dest.IndexOf("Lưu: VT", StringComparison.OrdinalIgnoreCase) >= 0 ||
                            dest.IndexOf("Lưu:VT", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            hasLuuVT = true;
                        }

                        // Each recipient must begin with a hyphen or an en dash.
                        if (!dest.StartsWith("-") && !dest.StartsWith("–"))
                        {
                            errors.Add(new ErrorInfo(
                                "TEXT",
                                dest.Length > 25 ? dest.Substring(0, 25) : dest,
                                "NN02",
                                "Dòng nơi nhận thiếu gạch đầu dòng '-'",
                                "- [Nội dung]",
                                dest,
                                ""
                            ));
                        }

                        // Every line but the last must end with ';', and the last with '.'. For "-
                        // A;", "- B", "- Lưu: VT." only the middle line is reported (NN04). The
                        // context shows the last 25 characters, since the fault is at the end of
                        // the line.
                        if (!isLast)
                        {
                            if (!dest.EndsWith(";"))
                            {
                                errors.Add(new ErrorInfo(
                                    "TEXT",
                                    dest.Length > 25 ? dest.Substring(dest.Length - 25) : dest,
                                    "NN04",
                                    "Dòng nơi nhận phải kết thúc bằng dấu chấm phẩy ';'",
                                    "- [Nội dung];",
                                    dest,
                                    ""
                                ));
                            }
                        }
                        else
                        {
                            if (!dest.EndsWith("."))
                            {
                                errors.Add(new ErrorInfo(
                                    "TEXT",
                                    dest.Length > 25 ? dest.Substring(dest.Length - 25) : dest,
                                    "NN06",
                                    "Dòng nơi nhận cuối cùng phải kết thúc bằng dấu chấm '.'",
                                    "- [Nội dung cuối].",
                                    dest,
                                    ""
                                ));
                            }
                        }
                    }

                    // NN03 applies whenever the uppercased document text contains "GIÁM ĐỐC"
                    // anywhere, and this text also matches "PHÓ GIÁM ĐỐC".
                    string allUpper = (docAllText ?? "").ToUpper();
                    if (allUpper.Contains("GIÁM ĐỐC") || allUpper.Contains("PHÓ GIÁM ĐỐC"))
                    {
                        if (!hasLuuVT)
                        {
                            errors.Add(new ErrorInfo(
                                "TEXT",
                                "Nơi nhận:",
                                "NN03",
                                "Thiếu '- Lưu: VT' trong danh sách nơi nhận (bắt buộc với công văn cấp Công ty)",
                                "- Lưu: VT, ...",
                                "Không tìm thấy Lưu: VT",
                                ""
                            ));
                        }
                    }
                }
            }
            catch { }
        }


        /* Phương pháp phụ trợ */
        public static bool IsAuthorityLine(string s)
        {
            // Returns true if the trimmed, uppercased text starts with one of the T/M, K/T, T/L
            // forms (slash, dotted or followed by a space), or has a slashed form followed by a
            // space anywhere. For example, "kt. giám đốc" gives true, and null or empty text gives
            // false.
            if (string.IsNullOrEmpty(s)) return false;
            string upper = s.ToUpper().Trim();
            return upper.StartsWith("T/M") || upper.StartsWith("K/T") || upper.StartsWith("T/L") ||
                   upper.StartsWith("TM.") || upper.StartsWith("KT.") || upper.StartsWith("TL.") ||
                   upper.StartsWith("TM ") || upper.StartsWith("KT ") || upper.StartsWith("TL ") ||
                   upper.Contains("T/M ") || upper.Contains("K/T ") || upper.Contains("T/L ");
        }

        /// <summary>
        /// Tells whether a line looks like a signer title or a signing unit. It is used to end the
        /// paragraph-mode recipient list. Custom titles from both UserConfig lists are checked
        /// first, one per line, and then a fixed list of titles and prefixes. For example, "- Ban
        /// Giám đốc;" gives true because it contains "GIÁM ĐỐC". This is why the caller tests for a
        /// leading dash first.
        /// </summary>
        private static bool IsSignatureTitle(string text)
        {
            if (string.IsNullOrEmpty(text)) return false;
            string upper = text.ToUpper().Trim();

            if (!string.IsNullOrEmpty(UserConfig.CustomSignerTitle_ND30))
            {
                // Custom titles are split on CR and LF, and blank entries are dropped. Each one is
                // trimmed and uppercased before matching.
                string[] customTitles = UserConfig.CustomSignerTitle_ND30.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string t in customTitles)
                {
                    string tTrim = t.Trim().ToUpper();
                    if (!string.IsNullOrEmpty(tTrim))
                    {
                        // Matching works both ways: the line may contain the title, or the title
                        // may contain the whole line. So a short line such as "GIÁM" matches a
                        // custom title "PHÓ GIÁM ĐỐC".
                        if (upper.Contains(tTrim) || tTrim.Contains(upper))
                            return true;
                    }
                }
            }

            if (!string.IsNullOrEmpty(UserConfig.CustomSignerTitle_HD05))
            {
                string[] customTitles = UserConfig.CustomSignerTitle_HD05.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string t in customTitles)
                {
                    string tTrim = t.Trim().ToUpper();
                    if (!string.IsNullOrEmpty(tTrim))
                    {
                        if (upper.Contains(tTrim) || tTrim.Contains(upper))
                            return true;
                    }
                }
            }

            // Title words match anywhere in the line, while unit names such as "PHÒNG ", "BAN ",
            // "TRUNG TÂM" and the abbreviations must start the line. "KIÊM" counts only as the
            // whole line or as its first word.
            return upper.Contains("GIÁM ĐỐC") ||
                   upper.Contains("TRƯỞNG PHÒNG") ||
                   upper.Contains("CHỦ TỊCH") ||
                   upper.Contains("TRƯỞNG BAN") ||
                   upper.Contains("ĐỘI TRƯỞNG") ||
                   upper.Contains("BÍ THƯ") ||
                   upper.Contains("PHÓ BÍ THƯ") ||
                   upper.Contains("CHÁNH VĂN PHÒNG") ||
                   upper.Contains("PHÓ CHÁNH VĂN PHÒNG") ||
                   upper.Contains("CHỦ NHIỆM") ||
                   upper.Contains("PHÓ CHỦ NHIỆM") ||
                   upper.Contains("VIỆN TRƯỞNG") ||
                   upper.Contains("HIỆU TRƯỞNG") ||
                   upper.Contains("KẾ TOÁN TRƯỞNG") ||
                   upper.Contains("QUẢN ĐỐC") ||
                   upper.Contains("T/M") || upper.Contains("K/T") || upper.Contains("T/L") ||
                   upper.Contains("UỶ VIÊN") || upper.Contains("ỦY VIÊN") ||
                   upper.Contains("TIỂU BAN") || upper.Contains("TỔ TRƯỞNG") ||
                   upper.Contains("BAN CHẤP HÀNH") || upper.Contains("BAN THƯỜNG VỤ") ||
                   upper.StartsWith("PHÒNG ") || upper.StartsWith("VĂN PHÒNG") ||
                   upper.StartsWith("ĐIỆN LỰC") || upper.StartsWith("TRUNG TÂM") ||
                   upper.StartsWith("BAN ") || upper.StartsWith("PHỤ TRÁCH") ||
                   upper.StartsWith("Q.") || upper.StartsWith("Q ") || upper == "KIÊM" || upper.StartsWith("KIÊM ") ||
                   upper.StartsWith("KT.") || upper.StartsWith("TL.") || upper.StartsWith("TM.") ||
                   upper.StartsWith("TUQ.") || upper.StartsWith("KT ") || upper.StartsWith("TL ") ||
                   upper.StartsWith("TM ") || upper.StartsWith("TUQ ");
        }
    }
}
