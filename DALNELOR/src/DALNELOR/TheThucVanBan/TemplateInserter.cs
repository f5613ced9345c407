using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    public static partial class TemplateInserter
    {
        /// <summary>
        /// orgLevel 1 and 3 pick their own template names, and any other value, including the
        /// default 2, picks the generic pair; for example orgLevel 3 with isLandscape true gives
        /// the landscape name ending in DienLuc.
        /// </summary>
        public static string GetTemplatePath(bool isLandscape = false, int orgLevel = 2)
        {
            try
            {
                string fileName;
                if (orgLevel == 1) // TCT
                {
                    fileName = isLandscape ? "DALNELOR_VB mẫu ngang TCT.docx" : "DALNELOR_VB mẫu dọc TCT.docx";
                }
                else if (orgLevel == 3) // Điện lực
                {
                    fileName = isLandscape ? "DALNELOR_VB mẫu ngang DienLuc.docx" : "DALNELOR_VB mẫu dọc DienLuc.docx";
                }
                else // Mặc định
                {
                    fileName = isLandscape ? "DALNELOR_VB mẫu ngang ok.docx" : "DALNELOR_VB mẫu dọc ok.docx";
                }

                // The fallback name is tried only in the assembly folder and its parent; the later
                // steps look for the primary name alone.
                string fallbackFileName = isLandscape ? "DALNELOR_VB mẫu ngang ok.docx" : "DALNELOR_VB mẫu ok.docx";
                // The search starts from the folder of the running assembly, so templates are
                // expected to be deployed beside the DLL.
                string dllFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                // 1. Tìm ngay trong thư mục chứa DLL đang chạy
                string dllPath = Path.Combine(dllFolder, fileName);
                if (File.Exists(dllPath)) return dllPath;

                string dllFallbackPath = Path.Combine(dllFolder, fallbackFileName);
                if (File.Exists(dllFallbackPath)) return dllFallbackPath;

                // 2. Tìm trong thư mục cha (nếu DLL nằm trong subfolder như Online/Offline)
                var parentFolder = Path.GetDirectoryName(dllFolder);
                // GetDirectoryName returns null for a root folder, and the check skips the parent
                // step in that case.
                if (!string.IsNullOrEmpty(parentFolder))
                {
                    string parentFilePath = Path.Combine(parentFolder, fileName);
                    if (File.Exists(parentFilePath)) return parentFilePath;

                    string parentFallbackPath = Path.Combine(parentFolder, fallbackFileName);
                    if (File.Exists(parentFallbackPath)) return parentFallbackPath;
                }

                // 3. Tìm ở thư mục dự án gốc (hỗ trợ Debug & Release)
                string devPath = @"e:\CODE\03. the thuc van ban";
                // A fixed development folder is probed next, so templates can be found when
                // running from a build output that has no copies.
                string devFilePath = Path.Combine(devPath, fileName);
                if (File.Exists(devFilePath)) return devFilePath;

                // 4. Fallback tìm trực tiếp trong thư mục DLL_Online tổng
                string dllOnlineFolder = Path.Combine(devPath, "DALNELOR_WordAddin_DLL_Online", fileName);
                // Despite its name, this variable holds a full file path inside the shared online
                // subfolder, and it is tested with File.Exists like the others.
                if (File.Exists(dllOnlineFolder)) return dllOnlineFolder;

                // 5. Fallback tìm trong thư mục DLL_Offline tổng
                string dllOfflineFolder = Path.Combine(devPath, "DALNELOR_WordAddin_DLL_Offline", fileName);
                if (File.Exists(dllOfflineFolder)) return dllOfflineFolder;
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Clears bold at three levels (whole range, each character, each word), each in its own
        /// try. An element that throws is skipped without stopping the rest, and a null range is
        /// ignored.
        /// </summary>
        public static void ClearRunBold(Microsoft.Office.Interop.Word.Range rng)
        {
            if (rng == null) return;

            try
            {
                rng.Font.Bold = 0;

                try
                {
                    foreach (Microsoft.Office.Interop.Word.Range c in rng.Characters)
                    {
                        try { c.Font.Bold = 0; } catch { }
                    }
                }
                catch { }

                try
                {
                    foreach (Microsoft.Office.Interop.Word.Range w in rng.Words)
                    {
                        try { w.Font.Bold = 0; } catch { }
                    }
                }
                catch { }
            }
            catch { }
        }

        /// <summary>
        /// Formats the agency block at the top-left of the header. Lines up to the first code,
        /// subject or separator line are treated as agency names, sized by standard, and bolded
        /// from the index CheckerEngine chooses onward; a star separator line, if present, gets its
        /// own styling.
        /// </summary>
        public static void FormatAgencyCell(Cell cell)
        {
            if (cell == null) return;
            try
            {
                cell.TopPadding = 0; cell.BottomPadding = 0; cell.LeftPadding = 0; cell.RightPadding = 0;
                cell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                cell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                cell.Range.ParagraphFormat.SpaceBefore = 0;
                cell.Range.ParagraphFormat.SpaceAfter = 0;
                cell.Range.ParagraphFormat.LeftIndent = 0;
                cell.Range.ParagraphFormat.RightIndent = 0;
                cell.Range.ParagraphFormat.FirstLineIndent = 0;
                try { cell.Range.Font.Bold = 0; } catch { }

                try
                {
                    string cellText = cell.Range.Text ?? "";
                    // Vertical tab is how Word reports a manual line break in range text.
                    // Converting manual breaks (^l) to paragraph marks (^p) here, before the
                    // paragraph loop below, makes each visual line its own paragraph so it can be
                    // styled separately.
                    if (cellText.Contains("\v") || cellText.Contains("^l") || (cellText.Contains("\n") && !cellText.Contains("\r")))
                    {
                        Find find = cell.Range.Find;
                        find.ClearFormatting();
                        find.Text = "^l";
                        find.Replacement.ClearFormatting();
                        find.Replacement.Text = "^p";
                        find.Execute(Replace: WdReplace.wdReplaceAll);
                    }
                }
                catch { }

                var agencyParagraphs = new System.Collections.Generic.List<Microsoft.Office.Interop.Word.Paragraph>();
                bool hasNumeralCell = false;
                Microsoft.Office.Interop.Word.Paragraph numeralP = null;
                // Empty paragraphs are skipped. A star or dash separator is recorded as the
                // numeral paragraph and ends the scan, and lines that look like a number, subject
                // or underline end it without being recorded.
                foreach (Microsoft.Office.Interop.Word.Paragraph pG in cell.Range.Paragraphs)
                {
                    // Removes paragraph marks, the end-of-cell mark \a, line breaks and
                    // surrounding spaces, so a lone separator compares equal to "*" exactly.
                    string t = pG.Range.Text != null ? pG.Range.Text.Replace("\r", "").Replace("\a", "").Replace("\v", "").Replace("\n", "").Trim() : "";
                    if (string.IsNullOrEmpty(t)) continue;
                    if (t == "*" || t == "-*-" || t == "---")
                    {
                        hasNumeralCell = true;
                        numeralP = pG;
                        break;
                    }
                    if (t.StartsWith("Số", StringComparison.OrdinalIgnoreCase) || t.StartsWith("SỐ", StringComparison.OrdinalIgnoreCase) || 
                        t.ToLower().StartsWith("v/v") || t.ToLower().StartsWith("về việc") || 
                        t.ToUpper().Contains("TRÍCH YẾU") || t.Contains("___") || t.Contains("–––")) break;
                    agencyParagraphs.Add(pG);
                }

                // With no agency lines the method stops here, so a separator paragraph found above
                // is also left unformatted.
                if (agencyParagraphs.Count == 0) return;

                bool isDangStandard = UserConfig.IsDangStandard;
                float agencyFontSize = isDangStandard ? 14f : 12f;
                var bolds = new System.Collections.Generic.HashSet<int>();
                int firstIdx = CheckerEngine.DetermineFirstAgencyIndex(agencyParagraphs, isDangStandard);
                for (int i = firstIdx; i < agencyParagraphs.Count; i++) bolds.Add(i);

                for (int i = 0; i < agencyParagraphs.Count; i++)
                {
                    Microsoft.Office.Interop.Word.Paragraph pG = agencyParagraphs[i];
                    pG.Range.Font.Name = "Times New Roman";
                    pG.Range.Font.Italic = 0;
                    pG.Range.Font.Size = agencyFontSize;
                    pG.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                    pG.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                    pG.Range.ParagraphFormat.SpaceBefore = 0;
                    pG.Range.ParagraphFormat.SpaceAfter = 0;
                    pG.Range.ParagraphFormat.LeftIndent = 0;
                    pG.Range.ParagraphFormat.RightIndent = 0;
                    pG.Range.ParagraphFormat.FirstLineIndent = 0;

                    if (bolds.Contains(i))
                    {
                        pG.Range.Font.Bold = 1;
                        pG.Range.ParagraphFormat.SpaceAfter = 3;
                    }
                    else
                    {
                        pG.Range.Font.Bold = 0;
                        // ClearRunBold follows the range-level setting so bold is also removed at
                        // character and word level.
                        ClearRunBold(pG.Range);
                        pG.Range.ParagraphFormat.SpaceAfter = 0;
                    }
                }

                // The separator line is always 14 pt, whichever standard is active, and never
                // bold.
                if (hasNumeralCell && numeralP != null)
                {
                    numeralP.Range.Font.Name = "Times New Roman";
                    numeralP.Range.Font.Size = 14f;
                    numeralP.Range.Font.Bold = 0;
                    numeralP.Range.Font.Italic = 0;
                    ClearRunBold(numeralP.Range);
                    numeralP.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                    numeralP.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                    numeralP.Range.ParagraphFormat.SpaceBefore = 0;
                    numeralP.Range.ParagraphFormat.SpaceAfter = 0;
                }
            }
            catch { }
        }

        /// <summary>
        /// Formats the code and subject cell at the bottom-left, with exact 13.8 pt line spacing.
        /// The first paragraph of the cell gets the code font size and 6 pt before; every later
        /// non-empty paragraph gets the subject size and 2 pt before.
        /// </summary>
        public static void FormatCodeCell(Cell cell)
        {
            if (cell == null) return;
            try
            {
                cell.TopPadding = 0; cell.BottomPadding = 0; cell.LeftPadding = 0; cell.RightPadding = 0;
                cell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                cell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly;
                cell.Range.ParagraphFormat.LineSpacing = 13.8f;
                cell.Range.ParagraphFormat.SpaceBefore = 0;
                cell.Range.ParagraphFormat.SpaceAfter = 0;
                cell.Range.ParagraphFormat.LeftIndent = 0;
                cell.Range.ParagraphFormat.RightIndent = 0;
                cell.Range.ParagraphFormat.FirstLineIndent = 0;
                try { cell.Range.Font.Bold = 0; } catch { }

                int pIdx = 0;
                foreach (Microsoft.Office.Interop.Word.Paragraph pC in cell.Range.Paragraphs)
                {
                    // pIdx counts empty paragraphs too, so if the cell starts with an empty
                    // paragraph no line receives the code size.
                    pIdx++;
                    string t = pC.Range.Text != null ? pC.Range.Text.Trim() : "";
                    if (!string.IsNullOrEmpty(t))
                    {
                        pC.Range.Font.Name = "Times New Roman";
                        pC.Range.Font.Bold = 0;
                        ClearRunBold(pC.Range);
                        if (pIdx > 1)
                        {
                            pC.Range.Font.Size = UserConfig.IsDangStandard ? UserConfig.FontSize_HD05_Subject : UserConfig.FontSize_ND30_Subject;
                            pC.Range.ParagraphFormat.SpaceBefore = 2;
                        }
                        else
                        {
                            pC.Range.Font.Size = UserConfig.IsDangStandard ? UserConfig.FontSize_HD05_Code : UserConfig.FontSize_ND30_Code;
                            pC.Range.ParagraphFormat.SpaceBefore = 6;
                        }
                        // Only under the Dang standard are subject lines starting with "về việc"
                        // or "v/v", or containing an en dash, set italic; in every other case
                        // italic is switched off.
                        if (UserConfig.IsDangStandard &&
                            (t.StartsWith("về việc", StringComparison.OrdinalIgnoreCase) ||
                             t.StartsWith("v/v", StringComparison.OrdinalIgnoreCase) ||
                             t.Contains("–")))
                        {
                            pC.Range.Font.Italic = 1;
                        }
                        else
                        {
                            pC.Range.Font.Italic = 0;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Formats the national heading cell at the top-right. A party heading gets its own styling
        /// and returns early. Otherwise manual breaks are joined, a split or duplicated national
        /// title is rewritten, and the title and motto lines are styled.
        /// </summary>
        public static void FormatQuocHieuCell(Cell cell, bool isLandscape)
        {
            if (cell == null) return;
            try
            {
                cell.TopPadding = 0; cell.BottomPadding = 0; cell.LeftPadding = 0; cell.RightPadding = 0;
                cell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                cell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly;
                cell.Range.ParagraphFormat.LineSpacing = 13.8f;
                cell.Range.ParagraphFormat.SpaceBefore = 0;
                cell.Range.ParagraphFormat.SpaceAfter = 0;
                cell.Range.ParagraphFormat.LeftIndent = 0;
                cell.Range.ParagraphFormat.RightIndent = 0;
                cell.Range.ParagraphFormat.FirstLineIndent = 0;

                string cellText = cell.Range.Text ?? "";
                
                // Auto-fix "ĐẢNG CỘNG SẢN VIỆT NAM" header format
                if (cellText.Contains("ĐẢNG CỘNG SẢN VIỆT NAM"))
                {
                    foreach (Microsoft.Office.Interop.Word.Paragraph pA in cell.Range.Paragraphs)
                    {
                        string ptA = pA.Range.Text != null ? pA.Range.Text.Trim() : "";
                        if (ptA.Contains("ĐẢNG CỘNG SẢN VIỆT NAM"))
                        {
                            pA.Range.Font.Name = "Times New Roman";
                            pA.Range.Font.Size = 15f;
                            pA.Range.Font.Bold = 1;
                            pA.Range.Font.Underline = WdUnderline.wdUnderlineNone;
                            pA.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                            pA.Range.ParagraphFormat.LeftIndent = 0f;
                            pA.Range.ParagraphFormat.RightIndent = 0f;
                            pA.Range.ParagraphFormat.FirstLineIndent = 0f;
                        }
                        else
                        {
                            pA.Range.Font.Underline = WdUnderline.wdUnderlineNone;
                        }
                    }
                    return;
                }

                // Unlike the agency cell, manual line breaks here become spaces, so a title
                // wrapped with a line break is joined back into one line before detection.
                try
                {
                    Microsoft.Office.Interop.Word.Find findVt = cell.Range.Find;
                    findVt.ClearFormatting();
                    findVt.Text = "^l";
                    findVt.Replacement.ClearFormatting();
                    findVt.Replacement.Text = " ";
                    findVt.Execute(Replace: Microsoft.Office.Interop.Word.WdReplace.wdReplaceAll);
                }
                catch { }

                // Word paragraph collections are 1-based, so Paragraphs[1] is the first paragraph.
                // A rewrite is needed when it holds "CỘNG HÒA" without "VIỆT NAM" (title split
                // across paragraphs), or when two or more paragraphs contain "CỘNG HÒA XÃ HỘI"
                // (title duplicated); a single-paragraph cell is never rewritten.
                bool fixNeeded = false;
                if (cell.Range.Paragraphs.Count >= 2)
                {
                    string p2NormA = CheckerEngine.NormalizeVietnamese(cell.Range.Paragraphs[1].Range.Text ?? "");
                    if (p2NormA.IndexOf("CỘNG HÒA", StringComparison.OrdinalIgnoreCase) >= 0 && p2NormA.IndexOf("VIỆT NAM", StringComparison.OrdinalIgnoreCase) < 0)
                    {
                        fixNeeded = true;
                    }
                    else
                    {
                        int ctHaCount = 0;
                        foreach (Microsoft.Office.Interop.Word.Paragraph pId in cell.Range.Paragraphs)
                        {
                            string tId = CheckerEngine.NormalizeVietnamese(pId.Range.Text ?? "");
                            if (tId.IndexOf("CỘNG HÒA XÃ HỘI", StringComparison.OrdinalIgnoreCase) >= 0) ctHaCount++;
                        }
                        if (ctHaCount >= 2) fixNeeded = true;
                    }
                }

                if (fixNeeded)
                {
                    // Replaces the whole cell text with the standard title and motto separated by
                    // a paragraph mark, so any other text in the cell is discarded.
                    cell.Range.Text = "CỘNG HÒA XÃ HỘI CHỦ NGHĨA VIỆT NAM" + '\r' + "Độc lập - Tự do - Hạnh phúc";
                }

                // Both spellings of "HÒA" are matched on the normalised text. The title becomes 12
                // pt bold and the motto 13 pt bold with 6 pt after. Each non-empty paragraph also
                // switches to single spacing, overriding the exact spacing set on the whole cell
                // above.
                foreach (Microsoft.Office.Interop.Word.Paragraph pV in cell.Range.Paragraphs)
                {
                    string text = (CheckerEngine.NormalizeVietnamese(pV.Range.Text ?? "")).Replace("\v", " ").Replace("\r", " ").Replace("\n", " ").Replace("\a", " ").Trim();
                    if (string.IsNullOrEmpty(text)) continue;

                    pV.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                    pV.Range.ParagraphFormat.LeftIndent = 0f; pV.Range.ParagraphFormat.RightIndent = 0f; pV.Range.ParagraphFormat.FirstLineIndent = 0f;
                    pV.Range.ParagraphFormat.SpaceBefore = 0f; pV.Range.ParagraphFormat.SpaceAfter = 0f;
                    pV.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;

                    if (text.IndexOf("CỘNG HÒA XÃ HỘI CHỦ NGHĨA VIỆT NAM", StringComparison.OrdinalIgnoreCase) >= 0 ||
                        text.IndexOf("CỘNG HOÀ XÃ HỘI CHỦ NGHĨA VIỆT NAM", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        pV.Range.Font.Name = "Times New Roman";
                        pV.Range.Font.Size = 12f;
                        pV.Range.Font.Bold = 1;
                        pV.Range.Font.Italic = 0;
                    }
                    else if (text.IndexOf("Độc lập", StringComparison.OrdinalIgnoreCase) >= 0 && text.IndexOf("Hạnh phúc", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        pV.Range.Font.Name = "Times New Roman";
                        pV.Range.Font.Size = 13f;
                        pV.Range.Font.Bold = 1;
                        pV.Range.Font.Italic = 0;
                        pV.Range.ParagraphFormat.SpaceAfter = 6f;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// The month as a date line writes it: January and February get a leading zero
        /// ("tháng 02"), the other months none ("tháng 3").
        /// </summary>
        private static string MonthText(int month)
        {
            return month <= 2 ? month.ToString("D2") : month.ToString();
        }

        /// <summary>
        /// Formats the place-and-date cell at the bottom-right: every paragraph italic and not
        /// bold, 14 pt under the Dang standard and 13 pt otherwise, with 6 pt before set on the
        /// whole cell.
        /// </summary>
        public static void FormatDateCell(Cell cell)
        {
            if (cell == null) return;
            try
            {
                cell.TopPadding = 0; cell.BottomPadding = 0; cell.LeftPadding = 0; cell.RightPadding = 0;
                cell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                cell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly;
                cell.Range.ParagraphFormat.LineSpacing = 13.8f;
                cell.Range.ParagraphFormat.SpaceBefore = 6;
                cell.Range.ParagraphFormat.SpaceAfter = 0;
                cell.Range.ParagraphFormat.LeftIndent = 0;
                cell.Range.ParagraphFormat.RightIndent = 0;
                cell.Range.ParagraphFormat.FirstLineIndent = 0;
                try { cell.Range.Font.Bold = 0; } catch { }

                foreach (Microsoft.Office.Interop.Word.Paragraph pLoc in cell.Range.Paragraphs)
                {
                    pLoc.Range.Font.Name = "Times New Roman";
                    pLoc.Range.Font.Size = UserConfig.IsDangStandard ? 14f : 13f;
                    pLoc.Range.Font.Italic = 1;
                    pLoc.Range.Font.Bold = 0;
                    ClearRunBold(pLoc.Range);
                }
            }
            catch { }
        }

        /// <summary>
        /// Tables with fewer than two rows or two columns are left untouched, because the cell
        /// calls below address rows 1–2 and columns 1–2 directly.
        /// </summary>
        public static void FormatHeaderTable(Table tbl, bool isLandscape)
        {
            if (tbl == null || tbl.Rows.Count < 2 || tbl.Columns.Count < 2) return;
            try
            {
                try { tbl.Range.Font.Bold = 0; } catch { }

                Microsoft.Office.Interop.Word.Section sec = tbl.Range.Sections[1];
                // A section counts as landscape if its orientation says so or its page is wider
                // than tall; isLandscape true forces landscape, while false defers to the section.
                bool secIsLandscape = sec.PageSetup.Orientation == WdOrientation.wdOrientLandscape || sec.PageSetup.PageWidth > sec.PageSetup.PageHeight;
                bool isTargetLandscape = isLandscape ? true : secIsLandscape;

                float usableW = sec.PageSetup.PageWidth - sec.PageSetup.LeftMargin - sec.PageSetup.RightMargin;
                // A usable width under 300 pt is replaced by a default: 700.16 pt for landscape,
                // or 596.7 − 143.16 = 453.54 pt for portrait.
                if (usableW < 300) usableW = isTargetLandscape ? 700.16f : (596.7f - 143.16f);

                float leftW, rightW;
                // In landscape the right column is fixed and the left takes the rest, with a
                // minimum of 200: 700.16 − 388.35 gives a left width of about 311.81. In portrait
                // the left is fixed and the right takes the rest, with a minimum of 255.15: 453.54
                // − 198.2 gives 255.34.
                if (isTargetLandscape)
                {
                    rightW = 388.34705f;
                    leftW = usableW - rightW;
                    if (leftW < 200) leftW = 200f;
                }
                else
                {
                    leftW = 198.2f;
                    rightW = usableW - leftW;
                    if (rightW < 255.15f) rightW = 255.15f;
                }

                // Bảo vệ sao lưu độ rộng của bảng trước khi lấy mẫu (bảo vệ form bài mẫu dọc)
                try
                {
                    // Existing widths are kept when they look like a correct layout. The left must
                    // be at least 120, the right at least 150, the total within 15 pt of the
                    // usable width, and the orientation guess (total over 550 means landscape)
                    // must match the target. For example, 200 + 250 = 450 on a 453.54 pt portrait
                    // page is kept.
                    float curLeft = tbl.Cell(1, 1).Width;
                    float curRight = tbl.Cell(1, 2).Width;
                    float totalCurrent = curLeft + curRight;
                    bool curIsLand = totalCurrent > 550f;

                    if (curLeft >= 120f && curRight >= 150f && Math.Abs(totalCurrent - usableW) <= 15f && curIsLand == isTargetLandscape)
                    {
                        leftW = curLeft;
                        rightW = curRight;
                    }
                }
                catch { }

                // Borders, cell padding and autofit are turned off so that the widths set below
                // are not resized by Word.
                tbl.Borders.Enable = 0;
                tbl.Rows.Alignment = WdRowAlignment.wdAlignRowLeft;
                tbl.Rows.LeftIndent = 0f;
                tbl.LeftPadding = 0; tbl.RightPadding = 0; tbl.TopPadding = 0; tbl.BottomPadding = 0;
                tbl.AllowAutoFit = false;

                try
                {
                    tbl.PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints;
                    tbl.PreferredWidth = leftW + rightW;
                }
                catch { }

                // Only rows 1 and 2 get explicit cell widths and zero padding; any further rows
                // keep their own.
                for (int rR = 1; rR <= 2; rR++)
                {
                    try
                    {
                        tbl.Cell(rR, 1).Width = leftW;
                        tbl.Cell(rR, 2).Width = rightW;
                        tbl.Cell(rR, 1).LeftPadding = 0; tbl.Cell(rR, 1).RightPadding = 0; tbl.Cell(rR, 1).TopPadding = 0; tbl.Cell(rR, 1).BottomPadding = 0;
                        tbl.Cell(rR, 2).LeftPadding = 0; tbl.Cell(rR, 2).RightPadding = 0; tbl.Cell(rR, 2).TopPadding = 0; tbl.Cell(rR, 2).BottomPadding = 0;
                    }
                    catch { }
                }

                // Column preferred widths are set as well as actual widths, so the layout holds if
                // Word recalculates the table.
                try
                {
                    tbl.Columns[1].PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints;
                    tbl.Columns[1].PreferredWidth = leftW;
                    tbl.Columns[1].Width = leftW;
                    tbl.Columns[2].PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints;
                    tbl.Columns[2].PreferredWidth = rightW;
                    tbl.Columns[2].Width = rightW;
                }
                catch { }

                // Cells are formatted only after the widths are fixed, each with the formatter for
                // its position in the header.
                FormatAgencyCell(tbl.Cell(1, 1));
                FormatCodeCell(tbl.Cell(2, 1));
                FormatQuocHieuCell(tbl.Cell(1, 2), isTargetLandscape);
                FormatDateCell(tbl.Cell(2, 2));

                // The line fixer runs last, after the heading cell may have been rewritten.
                try { FormatFixer.FixHeaderTableLines(tbl.Range.Document, tbl); } catch { }
            }
            catch { }
        }
    }
}
