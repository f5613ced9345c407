using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.Office.Interop.Word;
using Application = Microsoft.Office.Interop.Word.Application;

namespace App.Formatting
{
    // Lớp chứa các phương thức liên quan đến Word
    public static class DocumentFormatter
    {
        /// <summary>
        /// Returns a full path to an existing template file, or null when no candidate exists or
        /// any step throws. Level 1, level 3 and every other level (including the default 2) each
        /// pick their own primary name, and alternate switches to a second set of names. A backup
        /// name from TK() or Tk() is also tried. The search order is fixed: primary then backup
        /// beside the assembly, primary then backup in the assembly's parent folder, then only the
        /// primary name in the TL() folder and in its two subfolders.
        /// </summary>
        public static string LocateTemplateFile(bool alternate = false, int level = 2)
        {
            try
            {
                // The name chosen here is searched in every location below, while the backup name
                // is checked only beside the assembly and in its parent folder.
                string fileName;
                // When alternate is true the backup name is always TK(), so for any level other
                // than 1 and 3 the primary and backup names are the same and the backup check
                // repeats the primary one.
                if (level == 1) { fileName = alternate ? Localization.StringResources.TI() : Localization.StringResources.Th(); }
                else if (level == 3) { fileName = alternate ? Localization.StringResources.TJ() : Localization.StringResources.Ti(); }
                else { fileName = alternate ? Localization.StringResources.TK() : Localization.StringResources.Tj(); }
                // Assembly.Location is the path of the loaded DLL, and GetDirectoryName strips the
                // file name, so the first candidates resolve next to the DLL whatever the process
                // working directory is.
                string fallbackName = alternate ? Localization.StringResources.TK() : Localization.StringResources.Tk(); string assemblyDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); string primaryPath = Path.Combine(assemblyDir, fileName);
                // The first existing candidate wins and the remaining locations are not checked,
                // so a file beside the DLL hides a file with the same name in the folders below.
                if (File.Exists(primaryPath)) return primaryPath;
                // Cũng tìm file dự phòng trong cả thư mục DLL và thư mục cha
                string fallbackPath = Path.Combine(assemblyDir, fallbackName);
                // The backup name is tried before moving up a folder, so a backup file beside the
                // DLL wins over a primary file in the parent folder.
                if (File.Exists(fallbackPath)) return fallbackPath;
                // Path.GetDirectoryName returns null for a root directory, which is why the parent
                // checks below run only when the result is non-empty.
                string parentDir = Path.GetDirectoryName(assemblyDir);
                if (!string.IsNullOrEmpty(parentDir))
                {
                    // In the parent folder the same order holds: primary name first, then the
                    // backup name.
                    string parentPrimary = Path.Combine(parentDir, fileName);
                    if (File.Exists(parentPrimary)) return parentPrimary;
                    string parentFallback = Path.Combine(parentDir, fallbackName);
                    if (File.Exists(parentFallback)) return parentFallback;
                }
                // The folder from TL() is a fixed base; only the primary name is looked for there,
                // first directly and then in the Tl() and TM() subfolders, in that order.
                string baseDir = Localization.StringResources.TL(); string baseCandidate = Path.Combine(baseDir, fileName);
                if (File.Exists(baseCandidate)) return baseCandidate;
                string firstSubCandidate = Path.Combine(baseDir, Localization.StringResources.Tl(), fileName);
                if (File.Exists(firstSubCandidate)) return firstSubCandidate;
                string secondSubCandidate = Path.Combine(baseDir, Localization.StringResources.TM(), fileName);
                if (File.Exists(secondSubCandidate)) return secondSubCandidate;
            }
            catch { }
            // Reached when no candidate exists, and also when any step above threw (for example a
            // bad path character coming from a resource name), because the empty catch swallows
            // the exception.
            return null;
        }

        // Hàm đảm bảo text không bị in đậm
        public static void UnboldRange(Range range)
        {
            // A null range is ignored, so callers can pass a range straight from a lookup without
            // checking it first.
            if (range == null) return;
            // The outer try covers the whole-range assignment and the Words enumeration; if either
            // throws, the method returns silently and the range may keep its bold.
            try
            {
                // Đặt font bold = 0 cho toàn bộ range
                range.Font.Bold = 0;
                // The whole-range reset is repeated word by word. Each word has its own try, so
                // one word that rejects the assignment does not stop the rest. Callers use this
                // right after setting Bold = 0 on a paragraph, so the reset is applied at both
                // levels.
                foreach (Range word in range.Words)
                {
                    try { word.Font.Bold = 0; } catch { }
                }
            }
            catch { }
        }

        // Hàm định dạng ô tiêu đề cơ quan: căn giữa, đoạn = 0 (không có khoảng cách trước/sau)
        public static void FormatTitleCell(Cell cell)
        {
            // Restyles an agency cell in four steps: the cell-wide layout reset, an optional
            // replace-all, a scan that collects the leading text paragraphs, and a choice of which
            // of them to bold based on how many there are. A closing paragraph, if the scan finds
            // one, gets its own fixed style at the end. The final catch means any interop failure
            // leaves the cell partly formatted without reporting an error.
            if (cell == null) return;
            try
            {
                // Zero top and bottom padding with 5.4 pt sides are the same values the insert
                // paths give the agency cell, so a restyled cell lines up with a freshly inserted
                // one.
                cell.TopPadding = 0f;
                cell.BottomPadding = 0f;
                cell.LeftPadding = 5.4f;
                cell.RightPadding = 5.4f;
                // Paragraph format: căn giữa, spacing = 0
                cell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                // Single spacing with zero before and after space and zero indents is set for the
                // whole cell first; the collected lines and the closing line set the same values
                // again on their own paragraphs.
                cell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                cell.Range.ParagraphFormat.SpaceBefore = 0f;
                cell.Range.ParagraphFormat.SpaceAfter = 0f;
                cell.Range.ParagraphFormat.LeftIndent = 0f;
                cell.Range.ParagraphFormat.RightIndent = 0f;
                cell.Range.ParagraphFormat.FirstLineIndent = 0f;
                // Xóa định dạng bold trước
                try
                {
                    // Bold is cleared for the whole cell before the scan, so at the end only the
                    // paragraphs chosen in boldIndexes are bold. The separate try keeps a failed
                    // reset from skipping the rest of the method.
                    cell.Range.Font.Bold = 0; // Không in đậm (bảo vệ khỏi bị in đậm từ định dạng cũ)
                }
                catch
                {
                }
                
                try
                {
                    // Range.Text can come back null through interop; the A() value takes its place
                    // so the Contains calls below do not throw.
                    string cellText = cell.Range.Text ?? Localization.StringResources.A();
                    // The replace-all runs only when the cell text contains Tm() or TN(), or
                    // contains aS() without a(). When it runs, every TN() in the cell becomes
                    // Tn().
                    if (cellText.Contains(Localization.StringResources.Tm()) || cellText.Contains(Localization.StringResources.TN()) || (cellText.Contains(Localization.StringResources.aS()) && !cellText.Contains(Localization.StringResources.a())))
                    {
                        // Find and Replacement formatting are cleared so that earlier Find
                        // settings in the document do not restrict which text matches or change
                        // the formatting of the replaced text.
                        Find find = cell.Range.Find;
                        find.ClearFormatting();
                        find.Text = Localization.StringResources.TN();
                        find.Replacement.ClearFormatting();
                        find.Replacement.Text = Localization.StringResources.Tn();
                        find.Execute(Replace: WdReplace.wdReplaceAll);
                    }
                }
                catch { }
                // lines keeps, in document order, the non-empty paragraphs before the first stop
                // or closing match. Paragraphs after that point are never touched by the loop
                // further down.
                var lines = new System.Collections.Generic.List<Paragraph>();
                // hasClosingLine and closingParagraph stay false and null unless the scan meets
                // one of the exact closing texts before any stop pattern.
                bool hasClosingLine = false;
                Paragraph closingParagraph = null;
                foreach (Paragraph paragraph in cell.Range.Paragraphs)
                {
                    // The characters from a(), b(), Tm() and aS() are removed before trimming, so
                    // the equality and prefix tests compare only the visible text. A paragraph
                    // that becomes empty is skipped and cannot end the scan.
                    string text = paragraph.Range.Text != null ? paragraph.Range.Text.Replace(Localization.StringResources.a(), Localization.StringResources.A()).Replace(Localization.StringResources.b(), Localization.StringResources.A()).Replace(Localization.StringResources.Tm(), Localization.StringResources.A()).Replace(Localization.StringResources.aS(), Localization.StringResources.A()).Trim() : Localization.StringResources.A();
                    if (!string.IsNullOrEmpty(text))
                    {
                        // An exact match with bT(), TO() or To() marks the closing paragraph. It
                        // is remembered for its own style, is not added to lines, and ends the
                        // scan.
                        if (text == Localization.StringResources.bT() || text == Localization.StringResources.TO() || text == Localization.StringResources.To())
                        {
                            hasClosingLine = true;
                            closingParagraph = paragraph;
                            break;
                        }
                        // A paragraph starting with bb() or bC() (case-insensitive), starting with
                        // h() or bt() after lowercasing, containing I() after uppercasing, or
                        // containing bU() or bu() ends the scan without being collected. Because
                        // of the case conversions, the h(), bt() and I() tests depend on how those
                        // resource strings are cased.
                        if (text.StartsWith(Localization.StringResources.bb(), StringComparison.OrdinalIgnoreCase) || text.StartsWith(Localization.StringResources.bC(), StringComparison.OrdinalIgnoreCase) || text.ToLower().StartsWith(Localization.StringResources.h()) || text.ToLower().StartsWith(Localization.StringResources.bt()) || text.ToUpper().Contains(Localization.StringResources.I()) || text.Contains(Localization.StringResources.bU()) || text.Contains(Localization.StringResources.bu()))
                        {
                            break;
                        }
                        lines.Add(paragraph);
                    }
                }
                // With no collected lines the method stops here. The closing paragraph, even if
                // one was found, is then not restyled.
                if (lines.Count == 0) return;

                bool imperial = PageSettings.IsImperial();
                // Every collected line gets 14 pt in imperial mode and 12 pt otherwise; the
                // closing paragraph below always gets 14 pt whatever the mode.
                float fontSize = imperial ? 14f : 12f;
                // boldIndexes holds zero-based positions into lines. Every position not in the set
                // is explicitly unbolded in the styling loop.
                var boldIndexes = new HashSet<int>();

                if (lines.Count == 1)
                {
                    // A single collected line is always bold.
                    boldIndexes.Add(0);
                }
                else if (lines.Count == 2)
                {
                    // The two-line case compares trimmed, uppercased text; the first line's null
                    // text falls back to A().
                    string firstLine = lines[0].Range.Text != null ? lines[0].Range.Text.Trim().ToUpper() : Localization.StringResources.A();
                    string secondLine = lines[1].Range.Text != null ? lines[1].Range.Text.Trim().ToUpper() : Localization.StringResources.A();
                    // exactPair needs the first line to equal p() exactly and the second to start
                    // with cG(); headedPair is true for that pair or whenever the second line
                    // starts with TP(), Tp(), TQ() or Tq().
                    bool exactPair = (firstLine == Localization.StringResources.p()) && secondLine.StartsWith(Localization.StringResources.cG());
                    bool headedPair = exactPair || secondLine.StartsWith(Localization.StringResources.TP()) || secondLine.StartsWith(Localization.StringResources.Tp()) || secondLine.StartsWith(Localization.StringResources.TQ()) || secondLine.StartsWith(Localization.StringResources.Tq());
                    // Both lines are bold for an exact pair, or for a headed pair whose first line
                    // does not start with Q(), p(), ch() or o(); otherwise only the second line is
                    // bold. Example: a first line starting with Q() and a second starting with
                    // TP() gives only index 1.
                    if (exactPair || (headedPair && !firstLine.StartsWith(Localization.StringResources.Q()) && !firstLine.StartsWith(Localization.StringResources.p()) && !firstLine.StartsWith(Localization.StringResources.ch()) && !firstLine.StartsWith(Localization.StringResources.o()))) {
                        boldIndexes.Add(0); boldIndexes.Add(1);
                    } else {
                        boldIndexes.Add(1);
                    }
                }
                else if (lines.Count == 3)
                {
                    // With three lines the last one is always bold. The middle one is also bold
                    // when it starts with one of the prefixes from ch(), P() or cI() through cl().
                    // The first line stays regular in both cases.
                    string middleLine = lines[1].Range.Text != null ? lines[1].Range.Text.Trim().ToUpper() : Localization.StringResources.A();
                    bool middleIsHeading = middleLine.StartsWith(Localization.StringResources.ch()) || middleLine.StartsWith(Localization.StringResources.P()) || 
                              middleLine.StartsWith(Localization.StringResources.cI()) || middleLine.StartsWith(Localization.StringResources.ci()) || 
                              middleLine.StartsWith(Localization.StringResources.cJ()) || middleLine.StartsWith(Localization.StringResources.cj()) || 
                              middleLine.StartsWith(Localization.StringResources.cK()) || middleLine.StartsWith(Localization.StringResources.ck()) || 
                              middleLine.StartsWith(Localization.StringResources.cL()) || middleLine.StartsWith(Localization.StringResources.cl());
                    if (middleIsHeading) { boldIndexes.Add(1); boldIndexes.Add(2); } else { boldIndexes.Add(2); }
                }
                else
                {
                    // Four or more lines: the last is always bold, and the one before it is also
                    // bold when it starts with one of the prefixes from P() or cI() through cl().
                    // Unlike the three-line list, ch() is not included here.
                    int lastIndex = lines.Count - 1;
                    string previousLine = lines[lastIndex - 1].Range.Text != null ? lines[lastIndex - 1].Range.Text.Trim().ToUpper() : Localization.StringResources.A();
                    bool previousIsHeading = previousLine.StartsWith(Localization.StringResources.P()) || 
                              previousLine.StartsWith(Localization.StringResources.cI()) || previousLine.StartsWith(Localization.StringResources.ci()) || 
                              previousLine.StartsWith(Localization.StringResources.cJ()) || previousLine.StartsWith(Localization.StringResources.cj()) || 
                              previousLine.StartsWith(Localization.StringResources.cK()) || previousLine.StartsWith(Localization.StringResources.ck()) || 
                              previousLine.StartsWith(Localization.StringResources.cL()) || previousLine.StartsWith(Localization.StringResources.cl());
                    // Example: five lines whose fourth starts with P() gives bold at indexes 3 and
                    // 4 and regular at 0 to 2; if the fourth does not match, only index 4 is bold.
                    if (previousIsHeading)
                    {
                        boldIndexes.Add(lastIndex - 1); 
                        boldIndexes.Add(lastIndex);
                    }
                    else
                    {
                        boldIndexes.Add(lastIndex);
                    }
                }

                // Every collected line is restyled in the same way: the GetString553 font, no
                // italic, the size chosen above, centred single spacing with zero indents. Only
                // the bold setting depends on boldIndexes.
                for (int index = 0; index < lines.Count; index++)
                {
                    Paragraph line = lines[index];
                    line.Range.Font.Name = Localization.StringResources.GetString553();
                    line.Range.Font.Italic = 0;
                    line.Range.Font.Size = fontSize;
                    line.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                    line.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                    line.Range.ParagraphFormat.SpaceBefore = 0f;
                    line.Range.ParagraphFormat.SpaceAfter = 0f;
                    line.Range.ParagraphFormat.LeftIndent = 0f;
                    line.Range.ParagraphFormat.RightIndent = 0f;
                    line.Range.ParagraphFormat.FirstLineIndent = 0f;

                    // Bold lines get only the paragraph-level assignment; non-bold lines also go
                    // through UnboldRange so the reset is applied word by word as well.
                    if (boldIndexes.Contains(index))
                    {
                        line.Range.Font.Bold = 1;
                    }
                    else
                    {
                        line.Range.Font.Bold = 0;
                        UnboldRange(line.Range);
                    }
                }
                
                // The closing paragraph is restyled only when the scan ended on it. It gets the
                // same font, always 14 pt, never bold or italic, centred with single spacing. Its
                // indents are not set here; they come from the cell-wide reset at the top.
                if (hasClosingLine && closingParagraph != null)
                {
                    closingParagraph.Range.Font.Name = Localization.StringResources.GetString553();
                    closingParagraph.Range.Font.Size = 14f;
                    closingParagraph.Range.Font.Bold = 0;
                    closingParagraph.Range.Font.Italic = 0;
                    UnboldRange(closingParagraph.Range);

                    closingParagraph.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                    closingParagraph.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                    closingParagraph.Range.ParagraphFormat.SpaceBefore = 0f;
                    closingParagraph.Range.ParagraphFormat.SpaceAfter = 0f;
                }
            }
            catch { }
        }

        // Hàm định dạng cho paragraph trong cell: size 12, căn giữa, khoảng cách dòng 13.8pt
        public static void FormatTextCell(Cell cell)
        {
            // Restyles the cell it is given (LayoutTwoColumnTable passes the lower-left one): zero
            // top and bottom padding with 5.4 pt sides, centred exact 13.8 pt spacing, no bold,
            // and 12 pt in the GetString553 font for each paragraph that has text. In imperial
            // mode some note-like paragraphs also become italic. A null cell is ignored, and any
            // interop failure ends the method silently.
            if (cell == null) return;
            try
            {
                cell.TopPadding = 0f;
                cell.BottomPadding = 0f;
                cell.LeftPadding = 5.4f;
                cell.RightPadding = 5.4f;
                // Paragraph format: căn giữa
                cell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                cell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly;
                // Exact spacing fixes every line at 13.8 pt whatever the font size.
                // FormatTitleCell uses single spacing, which follows the font size instead.
                cell.Range.ParagraphFormat.LineSpacing = 13.8f; // 13.8pt
                cell.Range.ParagraphFormat.SpaceBefore = 0f;
                cell.Range.ParagraphFormat.SpaceAfter = 0f;
                cell.Range.ParagraphFormat.LeftIndent = 0f;
                cell.Range.ParagraphFormat.RightIndent = 0f;
                cell.Range.ParagraphFormat.FirstLineIndent = 0f;
                // Ensure no bold
                try
                {
                    // Cleared in its own try, like the other cell formatters, so a failed reset
                    // does not skip the per-paragraph pass.
                    cell.Range.Font.Bold = 0;
                }
                catch
                {
                }
                // Mỗi paragraph: size 12, căn giữa
                foreach (Paragraph paragraph in cell.Range.Paragraphs)
                {
                    // Only whitespace is trimmed here, without the character stripping
                    // FormatTitleCell does. Paragraphs that trim to empty keep just the cell-wide
                    // layout.
                    string text = paragraph.Range.Text != null ? paragraph.Range.Text.Trim() : Localization.StringResources.A();
                    if (!string.IsNullOrEmpty(text))
                    {
                        paragraph.Range.Font.Name = Localization.StringResources.GetString553();
                        paragraph.Range.Font.Size = 12f;
                        paragraph.Range.Font.Bold = 0;
                        // The paragraph-level Bold = 0 is followed by the word-by-word reset in
                        // UnboldRange.
                        UnboldRange(paragraph.Range); // Đảm bảo không in đậm
                        // In nghiêng các dòng ghi chú
                        if (PageSettings.IsImperial())
                        {
                            // In imperial mode, a paragraph that starts with bt() or h()
                            // (case-insensitive) or contains GetString399() is set italic. Italic
                            // is never cleared in this method, so a paragraph that was already
                            // italic stays italic in either mode.
                            if (text.StartsWith(Localization.StringResources.bt(), StringComparison.OrdinalIgnoreCase) || text.StartsWith(Localization.StringResources.h(), StringComparison.OrdinalIgnoreCase) || text.Contains(Localization.StringResources.GetString399()))
                            {
                                paragraph.Range.Font.Italic = 1;
                            }
                        }
                    }
                }
            }
            catch { }
        }

        // Hàm định dạng ô quốc hiệu: căn giữa, không padding, khoảng cách dòng 13.8pt
        public static void FormatSignatureCell(Cell cell, bool wide)
        {
            // Restyles a motto cell in one of two ways. If the cell text contains Bq() anywhere,
            // only the paragraphs holding it are restyled and the method returns. Otherwise the
            // method replaces TN() with B(), may reset the whole cell to the TR() text, and then
            // sets layout and bold sizes on the lines it recognises.
            if (cell == null) return;
            try
            {
                // All four paddings are zero here, unlike the 5.4 pt sides used for the other
                // cells, so the motto text can use the full cell width.
                cell.TopPadding = 0f;
                cell.BottomPadding = 0f;
                cell.LeftPadding = 0f;
                cell.RightPadding = 0f;
                // Paragraph format: căn giữa, spacing = 0
                cell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                cell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly;
                // The same 13.8 pt exact line height as the text and italic cells keeps the motto
                // lines level with the neighbouring column.
                cell.Range.ParagraphFormat.LineSpacing = 13.8f; // 13.8pt
                cell.Range.ParagraphFormat.SpaceBefore = 0f;
                cell.Range.ParagraphFormat.SpaceAfter = 0f;
                cell.Range.ParagraphFormat.LeftIndent = 0f;
                cell.Range.ParagraphFormat.RightIndent = 0f;
                cell.Range.ParagraphFormat.FirstLineIndent = 0f;
                // Whole-cell text decides the branch; a null value falls back to A() so Contains
                // does not throw.
                string cellText = cell.Range.Text ?? Localization.StringResources.A();
                // Dòng tiêu đề - căn giữa, in đậm, gạch chân, size 15
                if (cellText.Contains(Localization.StringResources.Bq()))
                {
                    foreach (Paragraph paragraph in cell.Range.Paragraphs)
                    {
                        // Paragraphs that do not contain Bq() are left with only the cell-wide
                        // layout set above.
                        string text = paragraph.Range.Text != null ? paragraph.Range.Text.Trim() : Localization.StringResources.A();
                        if (text.Contains(Localization.StringResources.Bq()))
                        {
                            paragraph.Range.Font.Name = Localization.StringResources.GetString553();
                            // Matching paragraphs become 15 pt, bold, single-underlined and
                            // centred, with zero indents.
                            paragraph.Range.Font.Size = 15f;
                            paragraph.Range.Font.Bold = 1;
                            paragraph.Range.Font.Underline = WdUnderline.wdUnderlineSingle;
                            paragraph.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                            paragraph.Range.ParagraphFormat.LeftIndent = 0f;
                            paragraph.Range.ParagraphFormat.RightIndent = 0f;
                            paragraph.Range.ParagraphFormat.FirstLineIndent = 0f;
                        }
                    }
                    return; 
                }
                
                try
                {
                    // Every TN() in the cell becomes B() before the reset test, so the first-line
                    // check below sees the replaced text.
                    Find find = cell.Range.Find;
                    find.ClearFormatting();
                    find.Text = Localization.StringResources.TN();
                    find.Replacement.ClearFormatting();
                    find.Replacement.Text = Localization.StringResources.B();
                    find.Execute(Replace: WdReplace.wdReplaceAll);
                }
                catch { }
                
                // The cell is rewritten only when it has at least two paragraphs and its first
                // paragraph, after DocumentAuditor.A, contains By() but not O(), both
                // case-insensitive. The new TR() text is then styled by the loop below like any
                // other content.
                bool resetText = false;
                if (cell.Range.Paragraphs.Count >= 2)
                {
                    // Word paragraph collections are 1-based, so Paragraphs[1] is the first line
                    // of the cell.
                    string firstLine = DocumentAuditor.A(cell.Range.Paragraphs[1].Range.Text ?? Localization.StringResources.A());
                    if (firstLine.IndexOf(Localization.StringResources.By(), StringComparison.OrdinalIgnoreCase) >= 0 && 
                        firstLine.IndexOf(Localization.StringResources.O(), StringComparison.OrdinalIgnoreCase) < 0)
                    {
                        resetText = true;
                    }
                }
                if (resetText) { cell.Range.Text = Localization.StringResources.TR(); }
                
                foreach (Paragraph line in cell.Range.Paragraphs)
                {
                    // Tm(), a(), aS() and b() are replaced by B() before trimming, and only lines
                    // that are still non-empty afterwards are restyled.
                    string lineText = DocumentAuditor.A(line.Range.Text ?? Localization.StringResources.A()).Replace(Localization.StringResources.Tm(), Localization.StringResources.B()).Replace(Localization.StringResources.a(), Localization.StringResources.B()).Replace(Localization.StringResources.aS(), Localization.StringResources.B()).Replace(Localization.StringResources.b(), Localization.StringResources.B()).Trim();
                    if (!string.IsNullOrEmpty(lineText))
                    {
                        line.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                        // Negative 5.4 pt indents let each line run 5.4 pt past both edges of the
                        // cell's text area, giving the motto more width than the column itself.
                        line.Range.ParagraphFormat.LeftIndent = -5.4f;
                        line.Range.ParagraphFormat.RightIndent = -5.4f;
                        line.Range.ParagraphFormat.FirstLineIndent = 0f;
                        line.Range.ParagraphFormat.SpaceBefore = 0f;
                        line.Range.ParagraphFormat.SpaceAfter = 0f;
                        line.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly;
                        line.Range.ParagraphFormat.LineSpacing = 13.8f;

            // A line containing Ck() or CL() becomes 12 pt bold; otherwise a line containing both
            // f() and G() becomes 13 pt bold, so the first rule wins when both match. Lines
            // matching neither rule keep their font settings and get only the layout above.
            if (lineText.IndexOf(Localization.StringResources.Ck(), StringComparison.OrdinalIgnoreCase) >= 0 || 
                lineText.IndexOf(Localization.StringResources.CL(), StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            line.Range.Font.Name = Localization.StringResources.GetString553(); line.Range.Font.Size = 12f; line.Range.Font.Bold = 1; line.Range.Font.Italic = 0;
                        }
                        else if (lineText.IndexOf(Localization.StringResources.f(), StringComparison.OrdinalIgnoreCase) >= 0 && 
                                 lineText.IndexOf(Localization.StringResources.G(), StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            line.Range.Font.Name = Localization.StringResources.GetString553(); line.Range.Font.Size = 13f; line.Range.Font.Bold = 1; line.Range.Font.Italic = 0;
                        }
                    }
                }
            }
            catch { }
        }

        // Hàm định dạng ô ghi chú: căn giữa, in nghiêng, khoảng cách dòng 13.8pt
        public static void FormatItalicCell(Cell cell)
        {
            // Restyles a cell as a note cell: zero top and bottom padding with 5.4 pt sides,
            // centred exact 13.8 pt spacing, then every paragraph is italic and not bold in the
            // GetString553 font. A null cell is ignored.
            if (cell == null) return;
            try
            {
                cell.TopPadding = 0f;
                cell.BottomPadding = 0f;
                cell.LeftPadding = 5.4f;
                cell.RightPadding = 5.4f;
                // Paragraph format: căn giữa
                cell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                cell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly;
                cell.Range.ParagraphFormat.LineSpacing = 13.8f; // 13.8pt
                cell.Range.ParagraphFormat.SpaceBefore = 0f;
                cell.Range.ParagraphFormat.SpaceAfter = 0f;
                cell.Range.ParagraphFormat.LeftIndent = 0f;
                cell.Range.ParagraphFormat.RightIndent = 0f;
                cell.Range.ParagraphFormat.FirstLineIndent = 0f;
                // Ensure no bold first
                try
                {
                    // Cleared cell-wide first, then again per paragraph below, with UnboldRange
                    // adding the word-by-word pass.
                    cell.Range.Font.Bold = 0;
                }
                catch
                {
                }
                // Unlike FormatTextCell, paragraphs are not filtered by their text, so empty
                // paragraphs also get the font, size and italic.
                foreach (Paragraph paragraph in cell.Range.Paragraphs)
                {
                    paragraph.Range.Font.Name = Localization.StringResources.GetString553();
                    // Size is 14 pt in imperial mode and 13 pt otherwise.
                    paragraph.Range.Font.Size = PageSettings.IsImperial() ? 14f : 13f;
                    paragraph.Range.Font.Italic = 1;
                    paragraph.Range.Font.Bold = 0;
                    UnboldRange(paragraph.Range); // Đảm bảo không in đậm
                }
            }
            catch { }
        }

        // Hàm định dạng bảng tiêu đề 2x2 sau khi paste: đặt độ rộng cột và định dạng từng ô
        public static void LayoutTwoColumnTable(Table table, bool wide)
        {
            // Kiểm tra điều kiện: table phải có ít nhất 2 hàng và 2 cột
            if (table == null || table.Rows.Count < 2 || table.Columns.Count < 2) return;
            // Only rows 1 and 2 and columns 1 and 2 are sized and formatted. Tables with more rows
            // or columns pass the guard above, but their extra cells keep their current widths and
            // formatting.
            try
            {
                // Clearing bold table-wide first means only the four cell formatters below decide
                // what ends up bold.
                try { table.Range.Font.Bold = 0; } catch { }
                // Width comes from the first section the table touches: page width minus left and
                // right margins.
                Section section = table.Range.Sections[1]; 
                float usableWidth = section.PageSetup.PageWidth - section.PageSetup.LeftMargin - section.PageSetup.RightMargin;
                
                // In wide mode the right column is fixed at 388.34705 pt and the left column takes
                // the rest of the usable width.
                float wideRightWidth = 388.34705f;
                float rightWidth;
                float leftWidth;
                if (wide)
                {
                    rightWidth = wideRightWidth;
                    leftWidth = usableWidth - wideRightWidth;
                }
                else
                {
                    // In normal mode the left column is fixed at 198.2 pt and the right takes the
                    // remainder, but never less than 255.15 pt. Example: usable 453.55 gives a
                    // right column of 255.35; usable 430 gives 231.8, which is raised to 255.15,
                    // so the two columns together are 23.35 pt wider than the text area.
                    leftWidth = 198.2f;
                    rightWidth = usableWidth - leftWidth;
                    if (rightWidth < 255.15f) rightWidth = 255.15f;
                }
                // Borders are turned off, rows are left-aligned with no indent, and AllowAutoFit
                // is false so Word does not resize the columns to their content after the widths
                // below are set.
                table.Borders.Enable = 0;
                table.Rows.Alignment = WdRowAlignment.wdAlignRowLeft;
                table.Rows.LeftIndent = 0f;
                table.AllowAutoFit = false;
                for (int row = 1; row <= 2; row++)
                {
                    // Widths are set per cell and then per column with point-based preferred
                    // widths. Each route is in its own try, so if one fails the other still
                    // applies.
                    try { table.Cell(row, 1).Width = leftWidth; table.Cell(row, 2).Width = rightWidth; } catch { }
                }
                try
                {
                    table.Columns[1].PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints;
                    table.Columns[1].PreferredWidth = leftWidth;
                    table.Columns[1].Width = leftWidth;
                    table.Columns[2].PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints;
                    table.Columns[2].PreferredWidth = rightWidth;
                    table.Columns[2].Width = rightWidth;
                }
                catch { }
                // The four cells are formatted by position: (1,1) as an agency cell, (2,1) as a
                // text cell, (1,2) as a motto cell and (2,2) as a note cell. Each formatter
                // catches its own errors, so one failing cell does not stop the others.
                FormatTitleCell(table.Cell(1, 1));
                FormatTextCell(table.Cell(2, 1));
                FormatSignatureCell(table.Cell(1, 2), wide);
                FormatItalicCell(table.Cell(2, 2));
            }
            catch { }
        }

        // Hàm định dạng bảng tiêu đề sau khi paste: cột 1 căn trái (50%), cột 2 căn giữa (50%)
        public static void LayoutSplitTable(Table table, bool wide)
        {
            // Kiểm tra điều kiện: table phải có ít nhất 1 hàng và 2 cột
            if (table == null || table.Rows.Count < 1 || table.Columns.Count < 2) return;
            try
            {
                // Splits the usable width of the table's first section into two columns. The left
                // width is rounded down to whole points and the right gets the rest; for example
                // 453.55 pt gives 226 and 227.55.
                Section section = table.Range.Sections[1];
                float usableWidth = section.PageSetup.PageWidth - section.PageSetup.LeftMargin - section.PageSetup.RightMargin;
                float leftWidth = (float)Math.Floor((double)(usableWidth / 2f));
                float rightWidth = usableWidth - leftWidth;
                
                // Same table setup as LayoutTwoColumnTable: no borders, left-aligned rows, no
                // indent, and autofit turned off so the widths stay as set.
                table.Borders.Enable = 0;
                table.Rows.Alignment = WdRowAlignment.wdAlignRowLeft;
                table.Rows.LeftIndent = 0f;
                table.AllowAutoFit = false;
                
                int row;
                // Widths are applied on every row. Only columns 1 and 2 get widths; any further
                // columns keep theirs, even though the loop further down styles the last column.
                for (row = 1; row <= table.Rows.Count; row++)
                {
                    try 
                    { 
                        // Đặt width cho từng cell
                        table.Cell(row, 1).Width = leftWidth; 
                        table.Cell(row, 2).Width = rightWidth; 
                    } 
                    catch { }
                }
                
                // Only cell (1,1) of the first column is styled. It gets zero left padding and 5.4
                // pt right padding, and its first paragraph is treated as a heading with the
                // others as body text.
                Cell firstCell = table.Cell(1, 1);
                firstCell.LeftPadding = 0f;
                firstCell.RightPadding = 5.4f;
                firstCell.TopPadding = 0f;
                firstCell.BottomPadding = 0f;
                
                bool imperial = PageSettings.IsImperial();
                // firstCellCount is read once before the loops; no paragraphs are added below, so
                // the indexes stay valid.
                int firstCellCount = firstCell.Range.Paragraphs.Count;
                if (firstCellCount >= 1)
                {
                    Paragraph firstParagraph = firstCell.Range.Paragraphs[1];
                    firstParagraph.Range.Font.Name = Localization.StringResources.GetString553();
                    // Heading sizes come from PageSettings: PreviewColumnOffset20 in imperial mode
                    // and ColumnOffset09 otherwise. The heading is bold, underlined in imperial
                    // mode and italic otherwise; outside imperial mode the underline is left as it
                    // was.
                    firstParagraph.Range.Font.Size = imperial ? PageSettings.PreviewColumnOffset20() : PageSettings.ColumnOffset09();
                    firstParagraph.Range.Font.Bold = 1;
                    firstParagraph.Range.Font.Italic = imperial ? 0 : 1;
                    if (imperial) firstParagraph.Range.Font.Underline = WdUnderline.wdUnderlineSingle;
                    firstParagraph.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                    firstParagraph.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly;
                    firstParagraph.Range.ParagraphFormat.LineSpacing = 13.8f;
                    firstParagraph.Range.ParagraphFormat.SpaceBefore = 0f;
                    firstParagraph.Range.ParagraphFormat.SpaceAfter = 0f;
                    firstParagraph.Range.ParagraphFormat.LeftIndent = 0f;
                    firstParagraph.Range.ParagraphFormat.RightIndent = 0f;
                    firstParagraph.Range.ParagraphFormat.FirstLineIndent = 0f;
                    
                    // Body paragraphs 2 and on get PreviewColumnOffset21 or ColumnOffset10 sizes.
                    // They are regular, not italic and not underlined, with the word-by-word
                    // unbold, and use the same left-aligned 13.8 pt exact layout as the heading.
                    for (int index = 2; index <= firstCellCount; index++)
                    {
                        Paragraph paragraph = firstCell.Range.Paragraphs[index];
                        paragraph.Range.Font.Name = Localization.StringResources.GetString553();
                        paragraph.Range.Font.Size = imperial ? PageSettings.PreviewColumnOffset21() : PageSettings.ColumnOffset10();
                        paragraph.Range.Font.Bold = 0;
                        paragraph.Range.Font.Italic = 0;
                        paragraph.Range.Font.Underline = WdUnderline.wdUnderlineNone;
                        UnboldRange(paragraph.Range);
                        paragraph.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                        paragraph.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly;
                        paragraph.Range.ParagraphFormat.LineSpacing = 13.8f;
                        paragraph.Range.ParagraphFormat.SpaceBefore = 0f;
                        paragraph.Range.ParagraphFormat.SpaceAfter = 0f;
                        paragraph.Range.ParagraphFormat.LeftIndent = 0f;
                        paragraph.Range.ParagraphFormat.RightIndent = 0f;
                        paragraph.Range.ParagraphFormat.FirstLineIndent = 0f;
                    }
                }
                
                // Định dạng cột cuối (bên phải): căn giữa, in đậm, ghi chú in nghiêng
                for (int rowIndex = 1; rowIndex <= table.Rows.Count; rowIndex++)
                {
                    Cell lastCell = null;
                    // Fetching the cell in its own try covers rows that have fewer cells than the
                    // column count; lastCell then stays null and the row is skipped.
                    try { lastCell = table.Cell(rowIndex, table.Columns.Count); } catch { }
                    if (lastCell != null)
                    {
                        lastCell.LeftPadding = 5.4f;
                        lastCell.RightPadding = 5.4f;
                        lastCell.TopPadding = 0f;
                        lastCell.BottomPadding = 0f;
                        
                        // count is read once; both loops below use it with 1-based paragraph
                        // indexes.
                        int count = lastCell.Range.Paragraphs.Count;
                        
                        // Tìm paragraph cuối cùng có chứa chữ để đánh dấu là Bold
                        int lastTextParaIndex = -1;
                        // Scans backward from the last paragraph to find the last one that has
                        // text and is not a note. That paragraph gets the title size below. If the
                        // cell holds only notes or blank paragraphs, the index stays -1 and no
                        // paragraph gets the title size.
                        for (int i = count; i >= 1; i--)
                        {
                            try
                            {
                                string pt = lastCell.Range.Paragraphs[i].Range.Text != null 
                                    ? lastCell.Range.Paragraphs[i].Range.Text.Replace(Localization.StringResources.a(), Localization.StringResources.A()).Replace(Localization.StringResources.b(), Localization.StringResources.A()).Replace(Localization.StringResources.aS(), Localization.StringResources.A()).Trim() 
                                    : Localization.StringResources.A();
                                // A note starts with GetString375() and either ends with aj() or
                                // contains one of GetString482() to GetString485(). The styling
                                // loop repeats the same test, so the two loops always agree on
                                // which lines are notes.
                                bool isNote = (pt.StartsWith(Localization.StringResources.GetString375()) && pt.EndsWith(Localization.StringResources.aj())) || 
                                              (pt.StartsWith(Localization.StringResources.GetString375()) && (pt.Contains(Localization.StringResources.GetString482()) || pt.Contains(Localization.StringResources.GetString483()) || pt.Contains(Localization.StringResources.GetString484()) || pt.Contains(Localization.StringResources.GetString485())));
                                
                                if (!string.IsNullOrEmpty(pt) && !isNote)
                                {
                                    lastTextParaIndex = i;
                                    break;
                                }
                            }
                            catch { }
                        }
                        
                        // Every paragraph first gets the font and the centred, zero-indent, 13.8
                        // pt exact layout; empty paragraphs stop there without any change to bold,
                        // italic or size.
                        for (int paragraphIndex = 1; paragraphIndex <= count; paragraphIndex++)
                        {
                            try
                            {
                                Paragraph cellParagraph = lastCell.Range.Paragraphs[paragraphIndex];
                                cellParagraph.Range.Font.Name = Localization.StringResources.GetString553();
                                cellParagraph.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                                cellParagraph.Range.ParagraphFormat.SpaceBefore = 0f;
                                cellParagraph.Range.ParagraphFormat.SpaceAfter = 0f;
                                cellParagraph.Range.ParagraphFormat.LeftIndent = 0f;
                                cellParagraph.Range.ParagraphFormat.RightIndent = 0f;
                                cellParagraph.Range.ParagraphFormat.FirstLineIndent = 0f;
                                cellParagraph.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly;
                                cellParagraph.Range.ParagraphFormat.LineSpacing = 13.8f;
                                
                                // Strips the a(), b() and aS() characters before trimming, the
                                // same way the backward scan does, so the index comparison below
                                // matches the scan's result.
                                string cellText = cellParagraph.Range.Text != null 
                                    ? cellParagraph.Range.Text.Replace(Localization.StringResources.a(), Localization.StringResources.A()).Replace(Localization.StringResources.b(), Localization.StringResources.A()).Replace(Localization.StringResources.aS(), Localization.StringResources.A()).Trim() 
                                    : Localization.StringResources.A();
                                
                                if (string.IsNullOrEmpty(cellText)) continue;
                                
                                bool noteLine = (cellText.StartsWith(Localization.StringResources.GetString375()) && cellText.EndsWith(Localization.StringResources.aj())) || 
                                          (cellText.StartsWith(Localization.StringResources.GetString375()) && (cellText.Contains(Localization.StringResources.GetString482()) || cellText.Contains(Localization.StringResources.GetString483()) || cellText.Contains(Localization.StringResources.GetString484()) || cellText.Contains(Localization.StringResources.GetString485())));
                                
                                if (noteLine)
                                {
                                    cellParagraph.Range.Font.Bold = 0; 
                                    cellParagraph.Range.Font.Italic = 1; 
                                    // Note lines are regular and italic: 13 pt in imperial mode,
                                    // 12 pt otherwise.
                                    cellParagraph.Range.Font.Size = imperial ? 13f : 12f; 
                                    UnboldRange(cellParagraph.Range);
                                }
                                else
                                {
                                    // Both non-note branches set bold and non-italic and repeat
                                    // that word by word. They differ only in size: the last text
                                    // line gets PreviewColumnOffset23 or ColumnOffset12, and every
                                    // other text line gets PreviewColumnOffset22 or
                                    // ColumnOffset11.
                                    if (paragraphIndex == lastTextParaIndex)
                                    {
                                        // Tiêu đề chính (dòng cuối) - Bold
                                        cellParagraph.Range.Font.Bold = 1; 
                                        cellParagraph.Range.Font.Italic = 0;
                                        cellParagraph.Range.Font.Size = imperial ? PageSettings.PreviewColumnOffset23() : PageSettings.ColumnOffset12();
                                        try 
                                        { 
                                            // The word pass sets bold on each word separately,
                                            // each in its own try, so any word-level formatting
                                            // inside the paragraph is overridden.
                                            foreach (Range word in cellParagraph.Range.Words) 
                                            { 
                                                try 
                                                { 
                                                    word.Font.Bold = 1; 
                                                    word.Font.Italic = 0; 
                                                } 
                                                catch { } 
                                            } 
                                        } 
                                        catch { }
                                    }
                                    else
                                    {
                                        // Các dòng text khác - Bold
                                        cellParagraph.Range.Font.Bold = 1;
                                        cellParagraph.Range.Font.Italic = 0;
                                        cellParagraph.Range.Font.Size = imperial ? PageSettings.PreviewColumnOffset22() : PageSettings.ColumnOffset11();
                                        try 
                                        { 
                                            foreach (Range word in cellParagraph.Range.Words) 
                                            { 
                                                try 
                                                { 
                                                    word.Font.Bold = 1; 
                                                    word.Font.Italic = 0; 
                                                } 
                                                catch { } 
                                            } 
                                        } 
                                        catch { }
                                    }
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// An explicit landscape value always wins. Otherwise three page setups are checked in
        /// order: the selection's, the range's first section's, and the document's. The first one
        /// with landscape orientation, or with a page wider than tall, returns true. Each check is
        /// in its own try, so a failure moves on to the next source.
        /// </summary>
        private static bool IsLandscape(Application app, Document document, Range range, bool? landscape)
        {
            // A caller that already knows the orientation passes it through here, and none of the
            // page setups below are read.
            if (landscape.HasValue) return landscape.Value;
            try
            {
                if (app.Selection != null && app.Selection.PageSetup != null)
                {
                    var selectionSetup = app.Selection.PageSetup;
                    // A source that looks like portrait does not end the search; a later source
                    // can still return true.
                    if (selectionSetup.Orientation == WdOrientation.wdOrientLandscape || selectionSetup.PageWidth > selectionSetup.PageHeight) return true;
                }
            }
            catch { }
            try
            {
                if (range != null && range.Sections.Count > 0)
                {
                    var sectionSetup = range.Sections[1].PageSetup;
                    if (sectionSetup.Orientation == WdOrientation.wdOrientLandscape || sectionSetup.PageWidth > sectionSetup.PageHeight) return true;
                }
            }
            catch { }
            try
            {
                if (document != null && document.PageSetup != null)
                {
                    var documentSetup = document.PageSetup;
                    if (documentSetup.Orientation == WdOrientation.wdOrientLandscape || documentSetup.PageWidth > documentSetup.PageHeight) return true;
                }
            }
            catch { }
            // False only when none of the three setups looks like landscape or none could be read.
            return false;
        }

        // Hàm chèn bảng tiêu đề văn bản theo mẫu mặc định
        public static bool InsertStandardHeader(Application app, bool? landscape)
        {
            // Always builds the level 2 header; the orientation argument is passed through
            // unchanged.
            return InsertLetterHeader(app, 2, landscape);
        }

        // Hàm chèn bảng tiêu đề văn bản (cơ quan, số hiệu, quốc hiệu, ngày tháng) theo mẫu
        public static bool InsertLetterHeader(Application app, int level = 2, bool? landscape = null)
        {
            // A missing application or active document shows a warning and returns false without
            // changing the document.
            if (app == null || app.ActiveDocument == null)
            {
                MessageBox.Show(Localization.StringResources.Tr(), Localization.StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            Document document = app.ActiveDocument;
            try
            {
                // The document is activated before app.Selection is read, so the selection and
                // range below belong to this document.
                document.Activate();
                Range range = app.Selection.Range;
                bool isLandscape = IsLandscape(app, document, range, landscape);
                // In imperial mode BuildAlternateLetterHeader does the whole build and its result
                // is returned; the widths and cells below apply only outside that mode.
                if (PageSettings.IsImperial())
                {
                    return BuildAlternateLetterHeader(app, document, range, level, isLandscape);
                }
                else
                {
                    // Fixed widths: 311.8115 and 388.34705 pt in landscape, 198 and 255.35 pt in
                    // portrait. Unlike LayoutTwoColumnTable, these are not derived from the page
                    // margins.
                    float leftWidth = isLandscape ? 311.8115f : 198f;
                    float rightWidth = isLandscape ? 388.34705f : 255.35f;
                    
                    // When the cursor is inside a table, the table is split at its first row and
                    // the new table is added at the paragraph this opens above it, instead of
                    // inside the existing table. If that fails, the insert point falls back to the
                    // very start of the document.
                    if (range.Information[WdInformation.wdWithInTable] != null && 
            (bool)range.Information[WdInformation.wdWithInTable])
        {
            try
            {
                Table existingTable = range.Tables[1];
                existingTable.Cell(1, 1).Range.Select(); app.Selection.Collapse(WdCollapseDirection.wdCollapseStart); app.Selection.SplitTable();
                range = app.Selection.Range; range.Collapse(WdCollapseDirection.wdCollapseStart);
            }
            catch
            {
                try { range = document.Range(0, 0); } catch { }
            }
        }
                    
                    // A 2x2 table at the insert point. Exact row heights of 55 and 35.65 pt keep
                    // the rows at those heights even if the text would need more.
                    Table table = document.Tables.Add(range, 2, 2);
                    // Borders off, rows centred on the page, no indent, and no autofit, so the
                    // widths below are not changed by Word afterwards.
                    table.Borders.Enable = 0; 
                    table.Rows.Alignment = WdRowAlignment.wdAlignRowCenter; 
                    table.Rows.LeftIndent = 0f; 
                    table.AllowAutoFit = false;
                    try { table.Rows[1].HeightRule = WdRowHeightRule.wdRowHeightExactly; table.Rows[1].Height = 55f; table.Rows[2].HeightRule = WdRowHeightRule.wdRowHeightExactly; table.Rows[2].Height = 35.65f; } catch { }
                    // Widths are set per cell and then per column; the column route runs only when
                    // the table really has two columns.
                    for (int row = 1; row <= 2; row++) { try { table.Cell(row, 1).Width = leftWidth; table.Cell(row, 2).Width = rightWidth; } catch { } }
                    try { if (table.Columns.Count >= 2) { table.Columns[1].PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints; table.Columns[1].PreferredWidth = leftWidth; table.Columns[1].Width = leftWidth; table.Columns[2].PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints; table.Columns[2].PreferredWidth = rightWidth; table.Columns[2].Width = rightWidth; } } catch { }
                    Cell agencyCell = table.Cell(1, 1);
                    // The agency cell gets zero top and bottom padding and 5.4 pt sides; these
                    // paddings are used below to centre the rule under the agency text.
                    agencyCell.TopPadding = 0f; agencyCell.BottomPadding = 0f; agencyCell.LeftPadding = 5.4f; agencyCell.RightPadding = 5.4f;
                    // Each level fills agencyText, numberText and placeName and sets the length of
                    // the rule under the agency text: 50 pt for levels 1, 3 and 4, 75 pt for every
                    // level not listed, and a computed length for level 5.
                    string agencyText = Localization.StringResources.A(), numberText = Localization.StringResources.A(), placeName = Localization.StringResources.A(); float lineWidth = 78.65f;
                    if (level == 1) 
                    { 
                        agencyText = Localization.StringResources.TS(); 
                        numberText = Localization.StringResources.Ts(); 
                        placeName = Localization.StringResources.TT(); 
                        lineWidth = 50f; 
                    }
                    else if (level == 3) 
                    { 
                        agencyText = Localization.StringResources.Tt(); 
                        numberText = Localization.StringResources.TU(); 
                        placeName = Localization.StringResources.Tu(); 
                        lineWidth = 50f; 
                    }
                    else if (level == 4) 
                    { 
                        agencyText = Localization.StringResources.TV(); 
                        numberText = Localization.StringResources.Tv(); 
                        placeName = Localization.StringResources.TT(); 
                        lineWidth = 50f; 
                    }
                    else if (level == 5)
                    {
                        // Level 5 builds the agency text from the configured header-left lines
                        // followed by the header-center lines. A blank header-center falls back to
                        // Di(), blank lines are dropped, and the lines are joined with a().
                        string headerLeft = (PageSettings.HeaderLeft() ?? Localization.StringResources.A()).Trim(); string headerCenter = (PageSettings.HeaderCenter() ?? Localization.StringResources.A()).Trim();
                        if (string.IsNullOrEmpty(headerCenter)) headerCenter = Localization.StringResources.Di();
                        string[] leftLines = string.IsNullOrEmpty(headerLeft) ? new string[] { } : headerLeft.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                        string[] centerLines = string.IsNullOrEmpty(headerCenter) ? new string[] { } : headerCenter.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                        List<string> lines = new List<string>();
                        foreach (string leftLine in leftLines) if (!string.IsNullOrEmpty(leftLine.Trim())) lines.Add(leftLine.Trim());
                        foreach (string centerLine in centerLines) if (!string.IsNullOrEmpty(centerLine.Trim())) lines.Add(centerLine.Trim());
                        agencyText = string.Join(Localization.StringResources.a(), lines);
                        // The number text is header-right then footer-left joined by a(). A null
                        // setting falls back to ko() or kP(), but a value that is only blank is
                        // kept as an empty string.
                        string headerRight = (PageSettings.HeaderRight() ?? Localization.StringResources.ko()).Trim(); string footerLeft = (PageSettings.FooterLeft() ?? Localization.StringResources.kP()).Trim();
                        numberText = headerRight + Localization.StringResources.a() + footerLeft;
                        // The place name comes from footer-center, falling back to kO() when null
                        // and to TT() when blank.
                        placeName = (PageSettings.FooterCenter() ?? Localization.StringResources.kO()).Trim();
                        if (string.IsNullOrEmpty(placeName)) placeName = Localization.StringResources.TT();
                        string lastLine = centerLines.Length > 0 ? centerLines[centerLines.Length - 1].Trim() : headerCenter;
                        // The rule length follows the last header-center line: length × 6.4 ×
                        // 0.45, clamped to 35–80 pt and rounded. Example: 20 characters give 57.6,
                        // rounded to 58 pt; 40 characters give 115.2, capped at 80; 5 characters
                        // give 14.4, raised to 35.
                        lineWidth = (float)Math.Round((double)Math.Max(35f, Math.Min(80f, lastLine.Length * 6.4f * 0.45f)));
                    }
                    else 
                    { 
                        agencyText = Localization.StringResources.TW(); 
                        numberText = Localization.StringResources.Tw(); 
                        placeName = Localization.StringResources.kO(); 
                        lineWidth = 75f; 
                    }
                    // Setting Range.Text replaces the whole cell content. The cell-wide 12 pt is
                    // then overridden per paragraph by the loop below.
                    agencyCell.Range.Text = agencyText; agencyCell.Range.Font.Name = Localization.StringResources.GetString553(); agencyCell.Range.Font.Size = 12f; agencyCell.Range.Font.Italic = 0;
                    int agencyCount = agencyCell.Range.Paragraphs.Count;
                    // The header-left split is repeated here so level 5 knows how many leading
                    // paragraphs came from it. It is computed for every level but read only at
                    // level 5.
                    string configuredHeader = (PageSettings.HeaderLeft() ?? Localization.StringResources.A()).Trim();
                    string[] configuredLines = string.IsNullOrEmpty(configuredHeader) ? new string[] { } : configuredHeader.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int index = 1; index <= agencyCount; index++)
                    {
                        Paragraph headerParagraph = agencyCell.Range.Paragraphs[index]; headerParagraph.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; headerParagraph.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle; headerParagraph.Range.ParagraphFormat.SpaceBefore = 0f; headerParagraph.Range.ParagraphFormat.SpaceAfter = 0f; headerParagraph.Range.ParagraphFormat.LeftIndent = 0f; headerParagraph.Range.ParagraphFormat.RightIndent = 0f; headerParagraph.Range.ParagraphFormat.FirstLineIndent = 0f;
                        // Bolding by level: level 4, or level 5 with no header-left lines, bolds
                        // every paragraph at ColumnOffset04. Level 5 otherwise keeps its
                        // header-left paragraphs regular at ColumnOffset03 and bolds the rest.
                        // Level 2 keeps the first two regular; levels 1, 3 and all others keep
                        // only the first regular. Example: level 2 with four paragraphs gives 1–2
                        // regular and 3–4 bold.
                        if (level == 4 || (level == 5 && configuredLines.Length == 0)) { headerParagraph.Range.Font.Bold = 1; headerParagraph.Range.Font.Size = PageSettings.ColumnOffset04(); }
                        else if (level == 5) { if (index <= configuredLines.Length) { headerParagraph.Range.Font.Bold = 0; headerParagraph.Range.Font.Size = PageSettings.ColumnOffset03(); UnboldRange(headerParagraph.Range); } else { headerParagraph.Range.Font.Bold = 1; headerParagraph.Range.Font.Size = PageSettings.ColumnOffset04(); } }
                        else if (level == 1) { if (index == 1) { headerParagraph.Range.Font.Bold = 0; headerParagraph.Range.Font.Size = PageSettings.ColumnOffset03(); UnboldRange(headerParagraph.Range); } else { headerParagraph.Range.Font.Bold = 1; headerParagraph.Range.Font.Size = PageSettings.ColumnOffset04(); } }
                        else if (level == 2) { if (index <= 2) { headerParagraph.Range.Font.Bold = 0; headerParagraph.Range.Font.Size = PageSettings.ColumnOffset03(); UnboldRange(headerParagraph.Range); } else { headerParagraph.Range.Font.Bold = 1; headerParagraph.Range.Font.Size = PageSettings.ColumnOffset04(); } }
                        else if (level == 3) { if (index == 1) { headerParagraph.Range.Font.Bold = 0; headerParagraph.Range.Font.Size = PageSettings.ColumnOffset03(); UnboldRange(headerParagraph.Range); } else { headerParagraph.Range.Font.Bold = 1; headerParagraph.Range.Font.Size = PageSettings.ColumnOffset04(); } }
                        else { if (index == 1) { headerParagraph.Range.Font.Bold = 0; headerParagraph.Range.Font.Size = PageSettings.ColumnOffset03(); UnboldRange(headerParagraph.Range); } else { headerParagraph.Range.Font.Bold = 1; headerParagraph.Range.Font.Size = PageSettings.ColumnOffset04(); } }
                    }
                    Cell numberCell = table.Cell(2, 1);
                    // The number cell uses one size (ColumnOffset05) for all its lines, regular
                    // and upright, with the word-by-word unbold.
                    numberCell.TopPadding = 0f; numberCell.BottomPadding = 0f; numberCell.LeftPadding = 5.4f; numberCell.RightPadding = 5.4f; numberCell.Range.Text = numberText; numberCell.Range.Font.Name = Localization.StringResources.GetString553(); numberCell.Range.Font.Size = PageSettings.ColumnOffset05(); numberCell.Range.Font.Bold = 0; numberCell.Range.Font.Italic = 0; UnboldRange(numberCell.Range);
                    foreach (Paragraph numberParagraph in numberCell.Range.Paragraphs) { numberParagraph.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; numberParagraph.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle; numberParagraph.Range.ParagraphFormat.SpaceBefore = 0f; numberParagraph.Range.ParagraphFormat.SpaceAfter = 0f; numberParagraph.Range.ParagraphFormat.LeftIndent = 0f; numberParagraph.Range.ParagraphFormat.RightIndent = 0f; numberParagraph.Range.ParagraphFormat.FirstLineIndent = 0f; }
                    Cell mottoCell = table.Cell(1, 2);
                    // The motto cell has zero padding on all sides and is filled with the TR()
                    // text; its paragraphs then get centred, exact 13.8 pt spacing.
                    mottoCell.TopPadding = 0f; mottoCell.BottomPadding = 0f; mottoCell.LeftPadding = 0f; mottoCell.RightPadding = 0f; mottoCell.Range.Text = Localization.StringResources.TR(); mottoCell.Range.Font.Name = Localization.StringResources.GetString553();
                    foreach (Paragraph mottoParagraph in mottoCell.Range.Paragraphs) { mottoParagraph.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; mottoParagraph.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly; mottoParagraph.Range.ParagraphFormat.LineSpacing = 13.8f; mottoParagraph.Range.ParagraphFormat.SpaceBefore = 0f; mottoParagraph.Range.ParagraphFormat.SpaceAfter = 0f; mottoParagraph.Range.ParagraphFormat.LeftIndent = 0f; mottoParagraph.Range.ParagraphFormat.RightIndent = 0f; mottoParagraph.Range.ParagraphFormat.FirstLineIndent = 0f; }
                    // The first two motto paragraphs are bold at ColumnOffset01 and ColumnOffset02
                    // sizes. Paragraphs[2] must exist, so TR() has to give at least two
                    // paragraphs; otherwise the outer catch reports the error in a message box.
                    Paragraph mottoFirst = mottoCell.Range.Paragraphs[1]; mottoFirst.Range.Font.Size = PageSettings.ColumnOffset01(); mottoFirst.Range.Font.Bold = 1; mottoFirst.Range.Font.Italic = 0;
                    Paragraph mottoSecond = mottoCell.Range.Paragraphs[2]; mottoSecond.Range.Font.Size = PageSettings.ColumnOffset02(); mottoSecond.Range.Font.Bold = 1; mottoSecond.Range.Font.Italic = 0;
                    Cell dateCell = table.Cell(2, 2);
                    // The date line is TX() formatted with the place name and the day, month and
                    // year from the local clock. It is italic, regular, at ColumnOffset06 size.
                    dateCell.TopPadding = 0f; dateCell.BottomPadding = 0f; dateCell.LeftPadding = 5.4f; dateCell.RightPadding = 5.4f; DateTime now = DateTime.Now; dateCell.Range.Text = string.Format(Localization.StringResources.TX(), placeName, now.Day, now.Month, now.Year); dateCell.Range.Font.Name = Localization.StringResources.GetString553(); dateCell.Range.Font.Size = PageSettings.ColumnOffset06(); dateCell.Range.Font.Italic = 1; dateCell.Range.Font.Bold = 0; UnboldRange(dateCell.Range);
                    foreach (Paragraph dateParagraph in dateCell.Range.Paragraphs) { dateParagraph.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; dateParagraph.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle; dateParagraph.Range.ParagraphFormat.SpaceBefore = 0f; dateParagraph.Range.ParagraphFormat.SpaceAfter = 0f; dateParagraph.Range.ParagraphFormat.LeftIndent = 0f; dateParagraph.Range.ParagraphFormat.RightIndent = 0f; dateParagraph.Range.ParagraphFormat.FirstLineIndent = 0f; }
                    try
                    {
                        // The agency rule is centred in the cell's inner width: (leftWidth − both
                        // paddings − lineWidth) / 2. Example: portrait 198 − 10.8 = 187.2, and a
                        // 75 pt rule starts at 56.1 pt.
                        int lastIndex = agencyCell.Range.Paragraphs.Count; Paragraph lastParagraph = agencyCell.Range.Paragraphs[lastIndex]; float innerWidth = leftWidth - agencyCell.LeftPadding - agencyCell.RightPadding; float lineLeft = (innerWidth - lineWidth) / 2f;
                        // The rule is anchored to the first character of the last agency
                        // paragraph, so it stays with that paragraph when text above it changes
                        // length.
                        object anchor = (lastParagraph != null && lastParagraph.Range.Characters.Count > 0) ? lastParagraph.Range.Characters[1] : lastParagraph.Range;
                        // Positions are relative to the column horizontally and to the anchor
                        // paragraph vertically; Top = 17.6 puts the thin black 0.75 pt rule 17.6
                        // pt below that paragraph's top.
                        Shape line = document.Shapes.AddLine(0f, 0f, lineWidth, 0f, ref anchor); line.Line.Weight = 0.75f; line.Line.ForeColor.RGB = 0; line.RelativeHorizontalPosition = WdRelativeHorizontalPosition.wdRelativeHorizontalPositionColumn; line.RelativeVerticalPosition = WdRelativeVerticalPosition.wdRelativeVerticalPositionParagraph; line.Left = lineLeft; line.Top = 17.6f;
                    }
                    catch { }
                    try
                    {
                        // The motto rule is a fixed 158.5 pt, centred in the motto cell's width
                        // (paddings are zero). Example: portrait 255.35 gives a left offset of
                        // 48.425 pt.
                        float mottoInnerWidth = rightWidth - mottoCell.LeftPadding - mottoCell.RightPadding; float mottoLineWidth = 158.5f; float mottoLineLeft = (mottoInnerWidth - mottoLineWidth) / 2f;
                        object mottoAnchor = (mottoSecond != null && mottoSecond.Range.Characters.Count > 0) ? mottoSecond.Range.Characters[1] : mottoSecond.Range;
                        // A 1 pt black rule, anchored to the second motto paragraph and placed
                        // 17.2 pt below its top. If drawing fails, only the rule is skipped and
                        // the header is still reported as inserted.
                        Shape mottoLine = document.Shapes.AddLine(0f, 0f, mottoLineWidth, 0f, ref mottoAnchor); mottoLine.Line.Weight = 1f; mottoLine.Line.ForeColor.RGB = 0; mottoLine.RelativeHorizontalPosition = WdRelativeHorizontalPosition.wdRelativeHorizontalPositionColumn; mottoLine.RelativeVerticalPosition = WdRelativeVerticalPosition.wdRelativeVerticalPositionParagraph; mottoLine.Left = mottoLineLeft; mottoLine.Top = 17.2f;
                    }
                    catch { }
                    try { table.Select(); } catch { }
                    // The status text names the header type by level and the orientation used;
                    // every level not listed shares the Tx() name.
                    string typeName = level == 5 ? Localization.StringResources.TY() : level == 4 ? Localization.StringResources.Ty() : level == 3 ? Localization.StringResources.TZ() : level == 1 ? Localization.StringResources.Tz() : Localization.StringResources.Tx();
                    app.StatusBar = string.Format(Localization.StringResources.tA(), typeName, isLandscape ? Localization.StringResources.tB() : Localization.StringResources.ta());
                    return true;
                }
            }
            catch (Exception ex) { MessageBox.Show(Localization.StringResources.tb() + ex.Message, Localization.StringResources.tC(), MessageBoxButtons.OK, MessageBoxIcon.Hand); return false; }
        }

        // Hàm chèn bảng hai cột một hàng tại vị trí con trỏ (bên trái: nơi nhận, bên phải: tiêu đề)
        public static bool InsertReferenceBlock(Application app, bool? landscape = null)
        {
            // Same guard as InsertLetterHeader: no application or active document shows a warning
            // and returns false.
            if (app == null || app.ActiveDocument == null)
            {
                MessageBox.Show(Localization.StringResources.Tr(), Localization.StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            Document document = app.ActiveDocument;
            try
            {
                document.Activate();
                Range range = app.Selection.Range;
                bool isLandscape = IsLandscape(app, document, range, landscape);
                // The starting values equal the landscape pair; outside imperial mode they are set
                // again below by orientation.
                float leftWidth = 350.07928f; float rightWidth = 350.07928f;
                if (PageSettings.IsImperial())
                {
                    // In imperial mode BuildAlternateReferenceBlock builds the block and picks its
                    // own widths.
                    return BuildAlternateReferenceBlock(app, document, range, isLandscape);
                }
                else
                {
                    // Portrait uses 226.55 and 227.05 pt, so the right column is 0.5 pt wider than
                    // the left.
                    if (isLandscape) { leftWidth = 350.07928f; rightWidth = 350.07928f; }
                    else { leftWidth = 226.55f; rightWidth = 227.05f; }
                    
                    // When the cursor is inside a table, the new block goes after it: the range
                    // collapses to the table's end, a paragraph is added, and the range moves into
                    // that paragraph so the new table is not nested. If this fails, the original
                    // range is used.
                    if (range.Information[WdInformation.wdWithInTable] != null && 
            (bool)range.Information[WdInformation.wdWithInTable])
        {
            try
            {
                Table existingTable = range.Tables[1];
                Range insertAt = existingTable.Range;
                insertAt.Collapse(WdCollapseDirection.wdCollapseEnd);
                insertAt.InsertParagraphAfter();
                insertAt.Collapse(WdCollapseDirection.wdCollapseEnd);
                range = insertAt;
            }
            catch { }
        }
                    
                    // A one-row, two-column table. wdAutoFitFixed turns off content-based resizing
                    // before the widths are applied.
                    Table table = document.Tables.Add(range, 1, 2);
                    table.Borders.Enable = 0; 
                    table.Rows.Alignment = WdRowAlignment.wdAlignRowCenter; 
                    table.Rows.LeftIndent = 0f; 
                    // The left indent is set for each row as well as for the whole Rows
                    // collection, so every row starts at the margin.
                    for (int rowIndex = 1; rowIndex <= table.Rows.Count; rowIndex++) { try { table.Rows[rowIndex].LeftIndent = 0f; } catch { } }
                    try { table.AutoFitBehavior(WdAutoFitBehavior.wdAutoFitFixed); } catch { }
                    try { table.Cell(1, 1).Width = leftWidth; table.Cell(1, 2).Width = rightWidth; } catch { }
                    try { if (table.Columns.Count >= 2) { table.Columns[1].PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints; table.Columns[1].PreferredWidth = leftWidth; table.Columns[1].Width = leftWidth; table.Columns[2].PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints; table.Columns[2].PreferredWidth = rightWidth; table.Columns[2].Width = rightWidth; } } catch { }
                    Cell leftCell = table.Cell(1, 1);
                    leftCell.LeftPadding = 0f; leftCell.RightPadding = 0f; leftCell.TopPadding = 0f; leftCell.BottomPadding = 0f;
                    // The left cell holds tc() with zero padding on all sides: its first paragraph
                    // is bold italic at ColumnOffset09, and the rest are regular at
                    // ColumnOffset10, all left-aligned with exact 13.8 pt spacing.
                    leftCell.Range.Text = Localization.StringResources.tc();
                    leftCell.Range.Font.Name = Localization.StringResources.GetString553();
                    leftCell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                    leftCell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly;
                    leftCell.Range.ParagraphFormat.LineSpacing = 13.8f;
                    leftCell.Range.ParagraphFormat.SpaceBefore = 0f;
                    leftCell.Range.ParagraphFormat.SpaceAfter = 0f;
                    leftCell.Range.ParagraphFormat.LeftIndent = 0f;
                    leftCell.Range.ParagraphFormat.RightIndent = 0f;
                    leftCell.Range.ParagraphFormat.FirstLineIndent = 0f;
                    Paragraph firstParagraph = leftCell.Range.Paragraphs[1];
                    firstParagraph.Range.Font.Size = PageSettings.ColumnOffset09();
                    firstParagraph.Range.Font.Bold = 1;
                    firstParagraph.Range.Font.Italic = 1;
                    firstParagraph.Range.ParagraphFormat.SpaceBefore = 0f;
                    firstParagraph.Range.ParagraphFormat.SpaceAfter = 0f;
                    firstParagraph.Range.ParagraphFormat.LeftIndent = 0f;
                    firstParagraph.Range.ParagraphFormat.RightIndent = 0f;
                    firstParagraph.Range.ParagraphFormat.FirstLineIndent = 0f;
                    firstParagraph.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly;
                    firstParagraph.Range.ParagraphFormat.LineSpacing = 13.8f;
                    // Each body paragraph is styled in its own try, so one failure does not stop
                    // the later paragraphs.
                    for (int index = 2; index <= leftCell.Range.Paragraphs.Count; index++)
                    {
                        try
                        {
                            Paragraph paragraph = leftCell.Range.Paragraphs[index];
                            paragraph.Range.Font.Size = PageSettings.ColumnOffset10();
                            paragraph.Range.Font.Bold = 0;
                            paragraph.Range.Font.Italic = 0;
                            paragraph.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                            paragraph.Range.ParagraphFormat.SpaceBefore = 0f;
                            paragraph.Range.ParagraphFormat.SpaceAfter = 0f;
                            paragraph.Range.ParagraphFormat.LeftIndent = 0f;
                            paragraph.Range.ParagraphFormat.RightIndent = 0f;
                            paragraph.Range.ParagraphFormat.FirstLineIndent = 0f;
                            paragraph.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly;
                            paragraph.Range.ParagraphFormat.LineSpacing = 13.8f;
                        }
                        catch { }
                    }
                    Cell rightCell = table.Cell(1, 2);
                    // The bottom padding of the right cell is not set here.
                    rightCell.LeftPadding = 0f; rightCell.RightPadding = 0f; rightCell.TopPadding = 0f;
                    
                    // The right column uses PageNumberFormat when it is non-empty, and kq()
                    // otherwise; a value equal to kp() is also replaced by kq(). The cell text is
                    // tD() followed by that value.
                    string rightText = !string.IsNullOrEmpty(PageSettings.PageNumberFormat()) ? PageSettings.PageNumberFormat() : Localization.StringResources.kq();
                    if (rightText == Localization.StringResources.kp()) rightText = Localization.StringResources.kq();
                    
                    rightCell.Range.Text = Localization.StringResources.tD() + rightText; 
                    rightCell.Range.Font.Name = Localization.StringResources.GetString553(); 
                    rightCell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; 
                    rightCell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly; 
                    rightCell.Range.ParagraphFormat.LineSpacing = 13.8f; 
                    rightCell.Range.ParagraphFormat.SpaceBefore = 0f; 
                    rightCell.Range.ParagraphFormat.SpaceAfter = 0f; 
                    rightCell.Range.ParagraphFormat.LeftIndent = 0f; 
                    rightCell.Range.ParagraphFormat.RightIndent = 0f; 
                    rightCell.Range.ParagraphFormat.FirstLineIndent = 0f;
                    for (int rightIndex = 1; rightIndex <= rightCell.Range.Paragraphs.Count; rightIndex++) { try 
                        { 
                            Paragraph rightParagraph = rightCell.Range.Paragraphs[rightIndex]; 
                            // The last right-hand paragraph gets ColumnOffset12 size and every
                            // earlier one ColumnOffset11. All are bold and non-italic, set again
                            // word by word.
                            rightParagraph.Range.Font.Size = rightIndex == rightCell.Range.Paragraphs.Count ? PageSettings.ColumnOffset12() : PageSettings.ColumnOffset11();
                            rightParagraph.Range.Font.Bold = 1; 
                            rightParagraph.Range.Font.Italic = 0;
                            
                            // Yêu cầu Bold luôn
                            try 
                            { 
                                foreach (Range word in rightParagraph.Range.Words) 
                                { 
                                    try 
                                    { 
                                        word.Font.Bold = 1; 
                                        word.Font.Italic = 0; 
                                    } 
                                    catch { } 
                                } 
                            } 
                            catch { }
                            
                            rightParagraph.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; rightParagraph.Range.ParagraphFormat.SpaceBefore = 0f; rightParagraph.Range.ParagraphFormat.SpaceAfter = 0f; rightParagraph.Range.ParagraphFormat.LeftIndent = 0f; rightParagraph.Range.ParagraphFormat.RightIndent = 0f; rightParagraph.Range.ParagraphFormat.FirstLineIndent = 0f; rightParagraph.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly; rightParagraph.Range.ParagraphFormat.LineSpacing = 13.8f; 
                        } catch { } }
                    // Selecting the new table and writing the status bar are the last steps; a
                    // failed selection does not change the true result.
                    try { table.Select(); } catch { }
                    app.StatusBar = string.Format(Localization.StringResources.td(), isLandscape ? Localization.StringResources.tB() : Localization.StringResources.ta());
                    return true;
                }
            }
            catch (Exception ex) { MessageBox.Show(Localization.StringResources.tE() + ex.Message, Localization.StringResources.tC(), MessageBoxButtons.OK, MessageBoxIcon.Hand); return false; }
        }

        /// <summary>
        /// Same flow as InsertReferenceBlock, but the texts come from settings: the left side from
        /// DocumentTitle, the right side from FooterRight and PageNumberFormat. LayoutSplitTable
        /// runs at the end and re-lays the table, replacing the widths and most of the font sizes
        /// set here. Imperial mode is handed to BuildAlternateCustomReferenceBlock.
        /// </summary>
        public static bool InsertCustomReferenceBlock(Application app, bool? landscape = null)
        {
            if (app == null || app.ActiveDocument == null)
            {
                MessageBox.Show(Localization.StringResources.Tr(), Localization.StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            Document document = app.ActiveDocument;
            try
            {
                document.Activate();
                Range range = app.Selection.Range;
                bool isLandscape = IsLandscape(app, document, range, landscape);
                float leftWidth = 350.07928f; float rightWidth = 350.07928f;
                if (PageSettings.IsImperial())
                {
                    return BuildAlternateCustomReferenceBlock(app, document, range, isLandscape);
                }
                else
                {
                    if (isLandscape) { leftWidth = 350.07928f; rightWidth = 350.07928f; }
                    else { leftWidth = 226.55f; rightWidth = 227.05f; }
                    
                    // Same placement rule as InsertReferenceBlock: inside a table, the new block
                    // goes into a paragraph added after that table.
                    if (range.Information[WdInformation.wdWithInTable] != null && 
                        (bool)range.Information[WdInformation.wdWithInTable])
                    {
                        try
                        {
                            Table existingTable = range.Tables[1];
                            Range insertAt = existingTable.Range;
                            insertAt.Collapse(WdCollapseDirection.wdCollapseEnd);
                            insertAt.InsertParagraphAfter();
                            insertAt.Collapse(WdCollapseDirection.wdCollapseEnd);
                            range = insertAt;
                        }
                        catch { }
                    }
                    
                    Table table = document.Tables.Add(range, 1, 2);
                    table.Borders.Enable = 0; 
                    table.Rows.Alignment = WdRowAlignment.wdAlignRowCenter; 
                    table.Rows.LeftIndent = 0f; 
                    for (int rowIndex = 1; rowIndex <= table.Rows.Count; rowIndex++) { try { table.Rows[rowIndex].LeftIndent = 0f; } catch { } }
                    try { table.AutoFitBehavior(WdAutoFitBehavior.wdAutoFitFixed); } catch { }
                    // Unlike InsertReferenceBlock, the widths are set without a try here, so a
                    // failure jumps to the outer catch and shows the error message.
                    table.Cell(1, 1).Width = leftWidth; table.Cell(1, 2).Width = rightWidth;
                    Cell leftCell = table.Cell(1, 1);
                    leftCell.LeftPadding = 0f; leftCell.RightPadding = 0f; leftCell.TopPadding = 0f; leftCell.BottomPadding = 0f;
                    // A null or blank document title falls back to tc().
                    string leftText = (PageSettings.DocumentTitle() ?? Localization.StringResources.A()).Trim();
                    if (string.IsNullOrEmpty(leftText)) leftText = Localization.StringResources.tc();
                    leftCell.Range.Text = leftText;
                    leftCell.Range.Font.Name = Localization.StringResources.GetString553();
                    leftCell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                    leftCell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly;
                    leftCell.Range.ParagraphFormat.LineSpacing = 13.8f;
                    leftCell.Range.ParagraphFormat.SpaceBefore = 0f;
                    leftCell.Range.ParagraphFormat.SpaceAfter = 0f;
                    leftCell.Range.ParagraphFormat.LeftIndent = 0f;
                    leftCell.Range.ParagraphFormat.RightIndent = 0f;
                    leftCell.Range.ParagraphFormat.FirstLineIndent = 0f;
                    // The first left paragraph is bold italic at ColumnOffset09; every later one
                    // is regular at ColumnOffset10 with the word-by-word unbold.
                    int leftCount = leftCell.Range.Paragraphs.Count;
                    if (leftCount >= 1)
                    {
                        Paragraph firstParagraph = leftCell.Range.Paragraphs[1];
                        firstParagraph.Range.Font.Size = PageSettings.ColumnOffset09();
                        firstParagraph.Range.Font.Bold = 1;
                        firstParagraph.Range.Font.Italic = 1;
                        for (int index = 2; index <= leftCount; index++)
                        {
                            Paragraph paragraph = leftCell.Range.Paragraphs[index];
                            paragraph.Range.Font.Size = PageSettings.ColumnOffset10();
                            paragraph.Range.Font.Bold = 0;
                            paragraph.Range.Font.Italic = 0;
                            UnboldRange(paragraph.Range);
                        }
                    }
                    Cell rightCell = table.Cell(1, 2);
                    rightCell.LeftPadding = 0f; rightCell.RightPadding = 0f; rightCell.TopPadding = 0f; rightCell.BottomPadding = 0f;
                    
                    // A null FooterRight falls back to cS(). Every kn() and aS() in the title is
                    // turned into a(), and the result is joined to the page-number part with te().
                    string titleText = (PageSettings.FooterRight() ?? Localization.StringResources.cS()).Trim();
                    titleText = titleText.Replace(Localization.StringResources.kn(), Localization.StringResources.a()).Replace(Localization.StringResources.aS(), Localization.StringResources.a());
                    
                    string footerText = (PageSettings.PageNumberFormat() ?? Localization.StringResources.kq()).Trim();
                    // A blank page-number setting, or one equal to kp(), is replaced by kq().
                    if (footerText == Localization.StringResources.kp() || string.IsNullOrEmpty(footerText)) footerText = Localization.StringResources.kq();
                    
                    rightCell.Range.Text = titleText + Localization.StringResources.te() + footerText; 
                    rightCell.Range.Font.Name = Localization.StringResources.GetString553(); 
                    rightCell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; 
                    rightCell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly; 
                    rightCell.Range.ParagraphFormat.LineSpacing = 13.8f; 
                    rightCell.Range.ParagraphFormat.SpaceBefore = 0f; 
                    rightCell.Range.ParagraphFormat.SpaceAfter = 0f; 
                    rightCell.Range.ParagraphFormat.LeftIndent = 0f; 
                    rightCell.Range.ParagraphFormat.RightIndent = 0f; 
                    rightCell.Range.ParagraphFormat.FirstLineIndent = 0f;
                    // The last paragraph gets ColumnOffset12 and the rest ColumnOffset11, all
                    // bold; LayoutSplitTable below sizes them again by its own title and note
                    // rules.
                    if (rightCell.Range.Paragraphs.Count >= 1) 
                    { 
                        int rightCount = rightCell.Range.Paragraphs.Count; 
                        for (int rightIndex = 1; rightIndex <= rightCount; rightIndex++) 
                        { 
                            try 
                            { 
                                Paragraph rightParagraph = rightCell.Range.Paragraphs[rightIndex]; 
                                rightParagraph.Range.Font.Size = rightIndex == rightCount ? PageSettings.ColumnOffset12() : PageSettings.ColumnOffset11();
                                rightParagraph.Range.Font.Bold = 1; 
                                rightParagraph.Range.Font.Italic = 0; 
                                
                                // Yêu cầu Bold luôn
                                try 
                                { 
                                    foreach (Range word in rightParagraph.Range.Words) 
                                    { 
                                        try 
                                        { 
                                            word.Font.Bold = 1; 
                                            word.Font.Italic = 0; 
                                        } 
                                        catch { } 
                                    } 
                                } 
                                catch { }
                            } 
                            catch { } 
                        } 
                    }
                    // LayoutSplitTable recomputes the column widths from the page margins,
                    // rounding the left half down, and restyles cell (1,1) and the last column.
                    // Its heading, body, note and title rules replace the sizes set above for
                    // every paragraph that has text.
                    try { LayoutSplitTable(table, isLandscape); } catch { }
                    try { table.Select(); } catch { }
                    // This status text uses tF() with tG() or tf() for the orientation, not the
                    // texts used by InsertReferenceBlock.
                    app.StatusBar = string.Format(Localization.StringResources.tF(), isLandscape ? Localization.StringResources.tG() : Localization.StringResources.tf());
                    return true;
                }
            }
            catch (Exception ex) { MessageBox.Show(Localization.StringResources.tE() + ex.Message, Localization.StringResources.tC(), MessageBoxButtons.OK, MessageBoxIcon.Hand); return false; }
        }
        /// <summary>
        /// Imperial-mode letter header. It uses the same table shape, widths, row heights and
        /// table-split step as InsertLetterHeader. The agency cell lists the parent lines, the
        /// agency lines and a closing bT() line, and the motto is the single Bq() text, underlined.
        /// No rules are drawn.
        /// </summary>
        private static bool BuildAlternateLetterHeader(Application app, Document document, Range range, int level, bool isLandscape)
        {
            try
            { 
                float leftWidth; float rightWidth;
                leftWidth = isLandscape ? 311.8115f : 198f; rightWidth = isLandscape ? 388.34705f : 255.35f;
                // When inside a table, the table is split at its first row so the new table goes
                // above it; if that fails, the document start is used.
                if (range.Information[WdInformation.wdWithInTable] != null && (bool)range.Information[WdInformation.wdWithInTable])
                {
                    try
                    {
                        Table existingTable = range.Tables[1];
                        existingTable.Cell(1, 1).Range.Select();
                        app.Selection.Collapse(WdCollapseDirection.wdCollapseStart);
                        app.Selection.SplitTable();
                        range = app.Selection.Range;
                        range.Collapse(WdCollapseDirection.wdCollapseStart);
                    }
                    catch
                    {
                        try { range = document.Range(0, 0); } catch { }
                    }
                }
                Table table = document.Tables.Add(range, 2, 2);
                table.Borders.Enable = 0; table.Rows.Alignment = WdRowAlignment.wdAlignRowCenter; table.Rows.LeftIndent = 0f; table.AllowAutoFit = false;
                try { table.Rows[1].HeightRule = WdRowHeightRule.wdRowHeightExactly; table.Rows[1].Height = 55f; table.Rows[2].HeightRule = WdRowHeightRule.wdRowHeightExactly; table.Rows[2].Height = 35.65f; } catch { }
                for (int row = 1; row <= 2; row++) { try { table.Cell(row, 1).Width = leftWidth; table.Cell(row, 2).Width = rightWidth; } catch { } }
                try { if (table.Columns.Count >= 2) { table.Columns[1].PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints; table.Columns[1].PreferredWidth = leftWidth; table.Columns[1].Width = leftWidth; table.Columns[2].PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints; table.Columns[2].PreferredWidth = rightWidth; table.Columns[2].Width = rightWidth; } } catch { }
                Cell agencyCell = table.Cell(1, 1);
                agencyCell.TopPadding = 0f; agencyCell.BottomPadding = 0f; agencyCell.LeftPadding = 5.4f; agencyCell.RightPadding = 5.4f;
                // Each level sets the parent agency, agency, number and place. Level 4 leaves the
                // parent empty, which makes every non-closing agency line bold below.
                string parentAgency = Localization.StringResources.A(); string agency = Localization.StringResources.A(); string numberText = Localization.StringResources.A(); string placeName = Localization.StringResources.A();
                if (level == 1) { parentAgency = Localization.StringResources.tg(); agency = Localization.StringResources.tH(); numberText = Localization.StringResources.th(); placeName = Localization.StringResources.TT(); }
                else if (level == 3) { parentAgency = Localization.StringResources.tI(); agency = Localization.StringResources.ti(); numberText = Localization.StringResources.tJ(); placeName = Localization.StringResources.Tu(); }
                else if (level == 4) { parentAgency = Localization.StringResources.A(); agency = Localization.StringResources.tj(); numberText = Localization.StringResources.th(); placeName = Localization.StringResources.TT(); }
                else if (level == 5)
                {
                    // Level 5 reads the Alt* settings: the parent from AltHeaderLeft, and the
                    // agency from AltHeaderCenter or kS() when blank.
                    parentAgency = (PageSettings.AltHeaderLeft() ?? Localization.StringResources.A()).Trim(); agency = (PageSettings.AltHeaderCenter() ?? Localization.StringResources.A()).Trim(); if (string.IsNullOrEmpty(agency)) agency = Localization.StringResources.kS();
                    // The number prefix is AltHeaderRight, or ks() when blank. If it starts with
                    // g() (any case), the first three characters are replaced by bb().
                    string numberPrefix = (PageSettings.AltHeaderRight() ?? Localization.StringResources.A()).Trim(); if (string.IsNullOrEmpty(numberPrefix)) numberPrefix = Localization.StringResources.ks(); if (numberPrefix.StartsWith(Localization.StringResources.g(), StringComparison.OrdinalIgnoreCase)) numberPrefix = Localization.StringResources.bb() + numberPrefix.Substring(3);
                    string numberSuffix = (PageSettings.AltFooterLeft() ?? Localization.StringResources.A()).Trim(); if (string.IsNullOrEmpty(numberSuffix)) numberSuffix = Localization.StringResources.kT();
                    // The number text is prefix and suffix joined by a(). The place comes from
                    // AltFooterCenter, falling back to kO() when null and to TT() when blank.
                    numberText = numberPrefix + Localization.StringResources.a() + numberSuffix; placeName = (PageSettings.AltFooterCenter() ?? Localization.StringResources.kO()).Trim(); if (string.IsNullOrEmpty(placeName)) placeName = Localization.StringResources.TT();
                }
                else { parentAgency = Localization.StringResources.tK(); agency = Localization.StringResources.kS(); numberText = Localization.StringResources.th(); placeName = Localization.StringResources.kO(); }
                // Parent and agency texts are split on CR and LF, and blank lines are dropped, so
                // each remaining line becomes one paragraph in the cell.
                string[] parentLines = string.IsNullOrEmpty(parentAgency) ? new string[] { } : parentAgency.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                string[] agencyLines = string.IsNullOrEmpty(agency) ? new string[] { } : agency.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                List<string> lines = new List<string>();
                foreach (string parentLine in parentLines) if (!string.IsNullOrEmpty(parentLine.Trim())) lines.Add(parentLine.Trim());
                foreach (string agencyLine in agencyLines) if (!string.IsNullOrEmpty(agencyLine.Trim())) lines.Add(agencyLine.Trim());
                // bT() is always added as the final line, so the last paragraph in the loop below
                // is that closing line.
                lines.Add(Localization.StringResources.bT()); agencyCell.Range.Text = string.Join(Localization.StringResources.a(), lines); agencyCell.Range.Font.Name = Localization.StringResources.GetString553(); agencyCell.Range.Font.Size = PageSettings.ColumnOffset15(); agencyCell.Range.Font.Italic = 0;
                int paragraphCount = agencyCell.Range.Paragraphs.Count;
                for (int index = 1; index <= paragraphCount; index++)
                {
                    Paragraph paragraph = agencyCell.Range.Paragraphs[index]; paragraph.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; paragraph.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle; paragraph.Range.ParagraphFormat.SpaceBefore = 0f; paragraph.Range.ParagraphFormat.SpaceAfter = 0f; paragraph.Range.ParagraphFormat.LeftIndent = 0f; paragraph.Range.ParagraphFormat.RightIndent = 0f; paragraph.Range.ParagraphFormat.FirstLineIndent = 0f;
                    // The closing paragraph is regular. With no parent, every other paragraph is
                    // bold at ColumnOffset15. With a parent, the first parentLines.Length
                    // paragraphs are regular at ColumnOffset14 and the rest bold at
                    // ColumnOffset15. Example: two parent lines and one agency line give 1–2
                    // regular, 3 bold, 4 regular.
                    if (index == paragraphCount) 
                    { 
                        // The closing line keeps the cell-wide ColumnOffset15 size; only its bold
                        // is cleared here.
                        paragraph.Range.Font.Bold = 0; // Dòng cuối không in đậm
                        UnboldRange(paragraph.Range);
                    } 
                    else if (string.IsNullOrEmpty(parentAgency))
                    {
                        // Không có cơ quan chủ quản: in đậm tất cả
                        paragraph.Range.Font.Bold = 1; paragraph.Range.Font.Size = PageSettings.ColumnOffset15();
                    }
                    else if (index <= parentLines.Length) 
                    { 
                        paragraph.Range.Font.Bold = 0; // Tên cơ quan chủ quản - không in đậm
                        paragraph.Range.Font.Size = PageSettings.ColumnOffset14();
                        UnboldRange(paragraph.Range);
                    } 
                    else 
                    { 
                        paragraph.Range.Font.Bold = 1; // Tên cơ quan ban hành - in đậm
                        paragraph.Range.Font.Size = PageSettings.ColumnOffset15();
                    }
                }
                Cell numberCell = table.Cell(2, 1);
                numberCell.TopPadding = 0f; numberCell.BottomPadding = 0f; numberCell.LeftPadding = 5.4f; numberCell.RightPadding = 5.4f; numberCell.Range.Text = numberText; numberCell.Range.Font.Name = Localization.StringResources.GetString553(); numberCell.Range.Font.Bold = 0; numberCell.Range.Font.Italic = 0; UnboldRange(numberCell.Range);
                int numberCount = numberCell.Range.Paragraphs.Count;
                for (int numberIndex = 1; numberIndex <= numberCount; numberIndex++)
                {
                    Paragraph numberParagraph = numberCell.Range.Paragraphs[numberIndex]; numberParagraph.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; numberParagraph.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle; numberParagraph.Range.ParagraphFormat.SpaceBefore = 0f; numberParagraph.Range.ParagraphFormat.SpaceAfter = 0f; numberParagraph.Range.ParagraphFormat.LeftIndent = 0f; numberParagraph.Range.ParagraphFormat.RightIndent = 0f; numberParagraph.Range.ParagraphFormat.FirstLineIndent = 0f;
                    // The first number paragraph is upright at ColumnOffset16; every later
                    // paragraph is italic at ColumnOffset18.
                    if (numberIndex == 1) { numberParagraph.Range.Font.Size = PageSettings.ColumnOffset16(); numberParagraph.Range.Font.Italic = 0; }
                    else { numberParagraph.Range.Font.Size = PageSettings.ColumnOffset18(); numberParagraph.Range.Font.Italic = 1; }
                }
                Cell mottoCell = table.Cell(1, 2);
                // The whole motto cell is the Bq() text, bold and single-underlined at
                // ColumnOffset13. Because it contains Bq(), FormatSignatureCell would take its
                // early branch and leave the text as it is.
                mottoCell.TopPadding = 0f; mottoCell.BottomPadding = 0f; mottoCell.LeftPadding = 0f; mottoCell.RightPadding = 0f; mottoCell.Range.Text = Localization.StringResources.Bq()
                ; mottoCell.Range.Font.Name = Localization.StringResources.GetString553(); mottoCell.Range.Font.Size = PageSettings.ColumnOffset13(); mottoCell.Range.Font.Bold = 1; mottoCell.Range.Font.Italic = 0; mottoCell.Range.Font.Underline = WdUnderline.wdUnderlineSingle;
                mottoCell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; mottoCell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle; mottoCell.Range.ParagraphFormat.SpaceBefore = 0f; mottoCell.Range.ParagraphFormat.SpaceAfter = 0f;
                Cell dateCell = table.Cell(2, 2);
                // Same date format as InsertLetterHeader, at ColumnOffset17 size, italic and
                // regular.
                dateCell.TopPadding = 0f; dateCell.BottomPadding = 0f; dateCell.LeftPadding = 5.4f; dateCell.RightPadding = 5.4f; DateTime now = DateTime.Now; dateCell.Range.Text = string.Format(Localization.StringResources.TX(), placeName, now.Day, now.Month, now.Year); dateCell.Range.Font.Name = Localization.StringResources.GetString553(); dateCell.Range.Font.Size = PageSettings.ColumnOffset17(); dateCell.Range.Font.Italic = 1; dateCell.Range.Font.Bold = 0; UnboldRange(dateCell.Range);
                dateCell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; dateCell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle; dateCell.Range.ParagraphFormat.SpaceBefore = 0f; dateCell.Range.ParagraphFormat.SpaceAfter = 0f;
                try { table.Select(); } catch { }
                // The status names differ from the non-imperial ones except at level 5, which
                // shares TY().
                string typeName = level == 5 ? Localization.StringResources.TY() : level == 4 ? Localization.StringResources.tL() : level == 3 ? Localization.StringResources.tl() : level == 1 ? Localization.StringResources.tM() : Localization.StringResources.tk();
                app.StatusBar = string.Format(Localization.StringResources.tm(), typeName, isLandscape ? Localization.StringResources.tB() : Localization.StringResources.ta());
                return true;
            }
            catch (Exception ex) { MessageBox.Show(Localization.StringResources.tN() + ex.Message, Localization.StringResources.tC(), MessageBoxButtons.OK, MessageBoxIcon.Hand); return false; }
        }
        /// <summary>
        /// Imperial form of InsertReferenceBlock: tn() in the left cell, tO() plus
        /// AltPageNumberFormat in the right, with sizes from ColumnOffset20 to 23. It adds the same
        /// paragraph-after-table step and does not call LayoutSplitTable.
        /// </summary>
        private static bool BuildAlternateReferenceBlock(Application app, Document document, Range range, bool isLandscape)
        {
            try
            { 
                float leftWidth, rightWidth;
                if (isLandscape)
                {
                    leftWidth = 350.07928f; rightWidth = 350.07928f;
                }
                else
                {
                    leftWidth = 226.55f; rightWidth = 227.05f;
                }

                if (range.Information[WdInformation.wdWithInTable] != null && (bool)range.Information[WdInformation.wdWithInTable])
                {
                    try
                    {
                        Table existingTable = range.Tables[1];
                        Range insertAt = existingTable.Range;
                        insertAt.Collapse(WdCollapseDirection.wdCollapseEnd);
                        insertAt.InsertParagraphAfter();
                        insertAt.Collapse(WdCollapseDirection.wdCollapseEnd);
                        range = insertAt;
                    }
                    catch { }
                }
                
                Table table = document.Tables.Add(range, 1, 2);
                // AllowAutoFit false keeps the widths below, which are set per cell only and not
                // per column.
                table.Borders.Enable = 0; table.Rows.Alignment = WdRowAlignment.wdAlignRowCenter; table.Rows.LeftIndent = 0f; table.AllowAutoFit = false;
                try { table.Cell(1, 1).Width = leftWidth; table.Cell(1, 2).Width = rightWidth; } catch { }
                Cell leftCell = table.Cell(1, 1);
                leftCell.LeftPadding = 0f; leftCell.RightPadding = 0f; leftCell.TopPadding = 0f; leftCell.BottomPadding = 0f;
                leftCell.Range.Text = Localization.StringResources.tn();
                leftCell.Range.Font.Name = Localization.StringResources.GetString553();
                leftCell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                leftCell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly;
                leftCell.Range.ParagraphFormat.LineSpacing = 13.8f;
                // The first left paragraph is bold italic at ColumnOffset20; every later one is
                // regular at ColumnOffset21.
                int leftCount = leftCell.Range.Paragraphs.Count;
                if (leftCount >= 1)
                {
                    Paragraph firstParagraph = leftCell.Range.Paragraphs[1];
                    firstParagraph.Range.Font.Size = PageSettings.ColumnOffset20();
                    firstParagraph.Range.Font.Bold = 1;
                    firstParagraph.Range.Font.Italic = 1;
                    for (int index = 2; index <= leftCount; index++)
                    {
                        Paragraph paragraph = leftCell.Range.Paragraphs[index];
                        paragraph.Range.Font.Size = PageSettings.ColumnOffset21();
                        paragraph.Range.Font.Bold = 0;
                        paragraph.Range.Font.Italic = 0;
                        UnboldRange(paragraph.Range);
                    }
                }
                Cell rightCell = table.Cell(1, 2);
                rightCell.LeftPadding = 0f; rightCell.RightPadding = 0f; rightCell.TopPadding = 0f; rightCell.BottomPadding = 0f;
                // AltPageNumberFormat is used when it is non-empty, with kq() for a blank value or
                // one equal to kp().
                string rightText = !string.IsNullOrEmpty(PageSettings.AltPageNumberFormat()) ? PageSettings.AltPageNumberFormat() : Localization.StringResources.kq();
                if (rightText == Localization.StringResources.kp()) rightText = Localization.StringResources.kq();
                rightCell.Range.Text = Localization.StringResources.tO() + rightText; 
                rightCell.Range.Font.Name = Localization.StringResources.GetString553(); 
                rightCell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; 
                rightCell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly; 
                rightCell.Range.ParagraphFormat.LineSpacing = 13.8f;
                // rightCount is read once; the last paragraph gets ColumnOffset23 and the others
                // ColumnOffset22, all bold, also set word by word.
                for (int rightCount = rightCell.Range.Paragraphs.Count, rightIndex = 1; rightIndex <= rightCount; rightIndex++) { try 
                    { 
                        Paragraph rightParagraph = rightCell.Range.Paragraphs[rightIndex]; 
                        rightParagraph.Range.Font.Size = rightIndex == rightCount ? PageSettings.ColumnOffset23() : PageSettings.ColumnOffset22(); 
                        rightParagraph.Range.Font.Bold = 1; 
                        rightParagraph.Range.Font.Italic = 0;
                        
                        // Yêu cầu Bold luôn
                        try 
                        { 
                            foreach (Range word in rightParagraph.Range.Words) 
                            { 
                                try 
                                { 
                                    word.Font.Bold = 1; 
                                    word.Font.Italic = 0; 
                                } 
                                catch { } 
                            } 
                        } 
                        catch { }
                    } catch { } }
                try { table.Select(); } catch { }
                app.StatusBar = string.Format(Localization.StringResources.to(), isLandscape ? Localization.StringResources.tG() : Localization.StringResources.tf());
                return true;
            }
            catch (Exception ex) { MessageBox.Show(Localization.StringResources.tP() + ex.Message, Localization.StringResources.tC(), MessageBoxButtons.OK, MessageBoxIcon.Hand); return false; }
        }
        /// <summary>
        /// Imperial form of InsertCustomReferenceBlock. The left side comes from AltDocumentTitle,
        /// or tn() when blank. The right title comes from AltFooterRight, falling back to tp().
        /// Like the non-imperial form, it ends by calling LayoutSplitTable, which resizes the
        /// columns and restyles both cells.
        /// </summary>
        private static bool BuildAlternateCustomReferenceBlock(Application app, Document document, Range range, bool isLandscape)
        {
            try
            { 
                float leftWidth, rightWidth;
                if (isLandscape)
                {
                    leftWidth = 350.07928f; rightWidth = 350.07928f;
                }
                else
                {
                    leftWidth = 226.55f; rightWidth = 227.05f;
                }

                if (range.Information[WdInformation.wdWithInTable] != null && (bool)range.Information[WdInformation.wdWithInTable])
                {
                    try
                    {
                        Table existingTable = range.Tables[1];
                        Range insertAt = existingTable.Range;
                        insertAt.Collapse(WdCollapseDirection.wdCollapseEnd);
                        insertAt.InsertParagraphAfter();
                        insertAt.Collapse(WdCollapseDirection.wdCollapseEnd);
                        range = insertAt;
                    }
                    catch { }
                }
                
                Table table = document.Tables.Add(range, 1, 2);
                table.Borders.Enable = 0; table.Rows.Alignment = WdRowAlignment.wdAlignRowCenter; table.Rows.LeftIndent = 0f; table.AllowAutoFit = false;
                try { table.Cell(1, 1).Width = leftWidth; table.Cell(1, 2).Width = rightWidth; } catch { }
                Cell leftCell = table.Cell(1, 1);
                leftCell.LeftPadding = 0f; leftCell.RightPadding = 0f; leftCell.TopPadding = 0f; leftCell.BottomPadding = 0f;
                string leftText = (PageSettings.AltDocumentTitle() ?? Localization.StringResources.A()).Trim();
                if (string.IsNullOrEmpty(leftText)) leftText = Localization.StringResources.tn();
                leftCell.Range.Text = leftText;
                leftCell.Range.Font.Name = Localization.StringResources.GetString553();
                leftCell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                leftCell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly;
                leftCell.Range.ParagraphFormat.LineSpacing = 13.8f;
                int leftCount = leftCell.Range.Paragraphs.Count;
                if (leftCount >= 1)
                {
                    Paragraph firstParagraph = leftCell.Range.Paragraphs[1];
                    firstParagraph.Range.Font.Size = PageSettings.ColumnOffset20();
                    firstParagraph.Range.Font.Bold = 1;
                    firstParagraph.Range.Font.Italic = 1;
                    for (int index = 2; index <= leftCount; index++)
                    {
                        Paragraph paragraph = leftCell.Range.Paragraphs[index];
                        paragraph.Range.Font.Size = PageSettings.ColumnOffset21();
                        paragraph.Range.Font.Bold = 0;
                        paragraph.Range.Font.Italic = 0;
                        UnboldRange(paragraph.Range);
                    }
                }
                Cell rightCell = table.Cell(1, 2);
                rightCell.LeftPadding = 0f; rightCell.RightPadding = 0f; rightCell.TopPadding = 0f; rightCell.BottomPadding = 0f;
                string titleText = (PageSettings.AltFooterRight() ?? Localization.StringResources.tp()).Trim();
                // The title falls back to tp() when it is null, blank, or equal to cS(); then
                // every kn() and aS() in it becomes a().
                if (string.IsNullOrEmpty(titleText) || titleText == Localization.StringResources.cS()) titleText = Localization.StringResources.tp();
                titleText = titleText.Replace(Localization.StringResources.kn(), Localization.StringResources.a()).Replace(Localization.StringResources.aS(), Localization.StringResources.a());
                
                string footerText = (PageSettings.AltPageNumberFormat() ?? Localization.StringResources.kq()).Trim();
                if (footerText == Localization.StringResources.kp() || string.IsNullOrEmpty(footerText)) footerText = Localization.StringResources.kq();
                
                // The right cell text is the title, te(), then the page-number part, which is
                // blank or kp() replaced by kq().
                rightCell.Range.Text = titleText + Localization.StringResources.te() + footerText; 
                rightCell.Range.Font.Name = Localization.StringResources.GetString553(); 
                rightCell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; 
                rightCell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly; 
                rightCell.Range.ParagraphFormat.LineSpacing = 13.8f;
                if (rightCell.Range.Paragraphs.Count >= 1) { for (int rightCount = rightCell.Range.Paragraphs.Count, rightIndex = 1; rightIndex <= rightCount; rightIndex++) { try 
                        { 
                            Paragraph rightParagraph = rightCell.Range.Paragraphs[rightIndex]; 
                            rightParagraph.Range.Font.Size = rightIndex == rightCount ? PageSettings.ColumnOffset23() : PageSettings.ColumnOffset22(); 
                            rightParagraph.Range.Font.Bold = 1; 
                            rightParagraph.Range.Font.Italic = 0;
                            
                            // Yêu cầu Bold luôn
                            try 
                            { 
                                foreach (Range word in rightParagraph.Range.Words) 
                                { 
                                    try 
                                    { 
                                        word.Font.Bold = 1; 
                                        word.Font.Italic = 0; 
                                    } 
                                    catch { } 
                                } 
                            } 
                            catch { }
                        } 
                        catch { } } }
                // LayoutSplitTable re-lays the table from the page margins and replaces the sizes
                // set above on non-empty paragraphs.
                try { LayoutSplitTable(table, isLandscape); } catch { }
                try { table.Select(); } catch { }
                app.StatusBar = string.Format(Localization.StringResources.tQ(), isLandscape ? Localization.StringResources.tG() : Localization.StringResources.tf());
                return true;
            }
            catch (Exception ex) { MessageBox.Show(Localization.StringResources.tq() + ex.Message, Localization.StringResources.tC(), MessageBoxButtons.OK, MessageBoxIcon.Hand); return false; }
        }
        /// <summary>
        /// Both wrappers pass the call on unchanged.
        /// </summary>
        public static bool InsertDefaultHeader(Application app, bool? landscape = null) { return InsertStandardHeader(app, landscape); }
        public static bool InsertReferenceHeader(Application app, bool? landscape = null) { return InsertReferenceBlock(app, landscape); }
        /// <summary>
        /// Looks up a template entry by exact name first, then by index, and returns false when
        /// neither finds one. The entry's accessors are passed to InsertDetailedHeader in this
        /// order: B() as parent agency, C() as agency, E() as code, D() as place, then b(), c(),
        /// e() and d() as the four sizes.
        /// </summary>
        public static bool InsertTemplateByIndex(Application app, int index, string name = null) 
        { 
            // Unlike the Insert*Header methods above, no open document only returns false, without
            // a message.
            if (app == null || app.Documents.Count == 0) return false;
            try
            {
                var list = TemplateRegistry.a().A();
                TemplateEntry item = null;
                if (!string.IsNullOrEmpty(name)) item = list.Find(entry => entry.A() == name);
                if (item == null && index >= 0 && index < list.Count) item = list[index];
                if (item == null) return false;
                // Any exception from the lookup or the insert is caught below and turned into
                // false.
                return InsertDetailedHeader(app, item.B(), item.C(), item.E(), item.D(), item.b(), item.c(), item.e(), item.d());
            }
            catch { return false; }
        }
        /// <summary>
        /// Same lookup as InsertTemplateByIndex, over the report list from
        /// TemplateRegistry.a().a(), and passes the same accessor order to InsertTitledHeader.
        /// </summary>
        public static bool InsertReportByIndex(Application app, int index, string name = null) 
        { 
            if (app == null || app.Documents.Count == 0) return false;
            try
            {
                var list = TemplateRegistry.a().a();
                ReportEntry item = null;
                if (!string.IsNullOrEmpty(name)) item = list.Find(entry => entry.A() == name);
                if (item == null && index >= 0 && index < list.Count) item = list[index];
                if (item == null) return false;
                return InsertTitledHeader(app, item.B(), item.C(), item.E(), item.D(), item.b(), item.c(), item.e(), item.d());
            }
            catch { return false; }
        }
        /// <summary>
        /// Builds a 2x2 header from explicit texts and sizes, without the level tables or imperial
        /// branch. Sizes of zero or less mean "use the default". The right column is 388.34705 pt
        /// in landscape and 265 pt otherwise, and the left column takes the rest; for example,
        /// usable 453.55 gives a left width of 188.55. It returns false on any failure, without a
        /// message.
        /// </summary>
        public static bool InsertDetailedHeader(Application app, string parentAgency, string agency, string documentCode, string placeName, float parentSize = 12f, float agencySize = 12f, float codeSize = 12f, float dateSize = 13f)
        {
            if (app == null || app.Documents.Count == 0) return false;
            Document document = app.ActiveDocument;
            try
            {
                if (parentSize <= 0.0f) parentSize = 12f; 
                if (agencySize <= 0.0f) agencySize = 12f; 
                if (codeSize <= 0.0f) codeSize = 12f; 
                if (dateSize <= 0.0f) dateSize = 13f;
                Range range = app.Selection.Range; 
                bool isLandscape = IsLandscape(app, document, range, null);
                // Usable width is page width minus margins of the selection's first section; a
                // section narrower than the right column would give a negative left width.
                Section section = range.Sections[1]; 
                float usableWidth = section.PageSetup.PageWidth - section.PageSetup.LeftMargin - section.PageSetup.RightMargin; 
                float minRightWidth = 265f;
                float rightWidth = isLandscape ? 388.34705f : minRightWidth;
                if (rightWidth < minRightWidth && !isLandscape) rightWidth = minRightWidth;
                float leftWidth = usableWidth - rightWidth;
                Table table = document.Tables.Add(range, 2, 2);
                table.Borders.Enable = 0; 
                // Rows are left-aligned here, while InsertLetterHeader centres them; AllowAutoFit
                // false keeps the widths below.
                table.Rows.Alignment = WdRowAlignment.wdAlignRowLeft; table.Rows.LeftIndent = 0f; table.AllowAutoFit = false;
                try { table.Cell(1, 1).Width = leftWidth; table.Cell(1, 2).Width = rightWidth; table.Cell(2, 1).Width = leftWidth; table.Cell(2, 2).Width = rightWidth; } catch { }
                Cell agencyCell = table.Cell(1, 1); agencyCell.LeftPadding = 5.4f; agencyCell.RightPadding = 5.4f; agencyCell.TopPadding = 0f; agencyCell.BottomPadding = 0f;
                string agencyText = Localization.StringResources.A();
                // With no parent, the text is the agency uppercased. Otherwise the parent is
                // uppercased, Dc()/tR() becomes tr() and Dl()/tS() becomes TV(), and then a() and
                // the uppercased agency follow. A null agency counts as A().
                if (string.IsNullOrEmpty(parentAgency)) { agencyText = (agency ?? Localization.StringResources.A()).ToUpper().Trim(); } else { string parentText = parentAgency.ToUpper().Trim(); if (parentText == Localization.StringResources.Dc() || parentText == Localization.StringResources.tR()) parentText = Localization.StringResources.tr(); else if (parentText == Localization.StringResources.Dl() || parentText == Localization.StringResources.tS()) parentText = Localization.StringResources.TV(); agencyText = parentText + Localization.StringResources.a() + (agency ?? Localization.StringResources.A()).ToUpper().Trim(); }
                agencyCell.Range.Text = agencyText; agencyCell.Range.Font.Name = Localization.StringResources.GetString553(); agencyCell.Range.Font.Size = agencySize; agencyCell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; agencyCell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle; agencyCell.Range.ParagraphFormat.SpaceBefore = 0f; agencyCell.Range.ParagraphFormat.SpaceAfter = 0f;
                // The last paragraph is bold at agencySize, or the one before it when the last is
                // blank; every other non-empty paragraph is regular at parentSize. Example: three
                // paragraphs with the third blank make paragraph 2 bold and paragraph 1 regular,
                // and the blank one is skipped.
                for (int count = agencyCell.Range.Paragraphs.Count, index = 1; index <= count; index++) { Paragraph paragraph = agencyCell.Range.Paragraphs[index]; string text = paragraph.Range.Text != null ? paragraph.Range.Text.Trim() : Localization.StringResources.A(); if (!string.IsNullOrEmpty(text)) { bool isLast = index == count || index == count - 1 && string.IsNullOrWhiteSpace(agencyCell.Range.Paragraphs[count].Range.Text); paragraph.Range.Font.Bold = isLast ? 1 : 0; paragraph.Range.Font.Name = Localization.StringResources.GetString553(); paragraph.Range.Font.Size = isLast ? agencySize : parentSize; } }
                // The code cell is ts(), then documentCode (or hF() when empty), then tT(),
                // regular at codeSize.
                Cell codeCell = table.Cell(2, 1); codeCell.LeftPadding = 5.4f; codeCell.RightPadding = 5.4f; codeCell.TopPadding = 0f; codeCell.BottomPadding = 0f; codeCell.Range.Text = Localization.StringResources.ts() + (string.IsNullOrEmpty(documentCode) ? Localization.StringResources.hF() : documentCode) + Localization.StringResources.tT(); codeCell.Range.Font.Name = Localization.StringResources.GetString553(); codeCell.Range.Font.Size = codeSize; codeCell.Range.Font.Bold = 0; codeCell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; codeCell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle; codeCell.Range.ParagraphFormat.SpaceBefore = 0f; codeCell.Range.ParagraphFormat.SpaceAfter = 0f;
                foreach (Paragraph codeParagraph in codeCell.Range.Paragraphs) { codeParagraph.Range.Font.Bold = 0; codeParagraph.Range.Font.Name = Localization.StringResources.GetString553(); codeParagraph.Range.Font.Size = codeSize; }
                // The motto cell gets the TR() text with negative 5.4 pt indents, so the text runs
                // past the cell edges; the first paragraph is 12 pt bold and the second 13 pt
                // bold.
                Cell mottoCell = table.Cell(1, 2); mottoCell.LeftPadding = 0f; mottoCell.RightPadding = 0f; mottoCell.TopPadding = 0f; mottoCell.BottomPadding = 0f; mottoCell.Range.Text = Localization.StringResources.TR(); mottoCell.Range.Font.Name = Localization.StringResources.GetString553(); mottoCell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; mottoCell.Range.ParagraphFormat.SpaceBefore = 0f; mottoCell.Range.ParagraphFormat.SpaceAfter = 0f; mottoCell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly; mottoCell.Range.ParagraphFormat.LineSpacing = 13.8f; mottoCell.Range.ParagraphFormat.LeftIndent = -5.4f; mottoCell.Range.ParagraphFormat.RightIndent = -5.4f; mottoCell.Range.ParagraphFormat.FirstLineIndent = 0f;
                Paragraph mottoFirst = mottoCell.Range.Paragraphs[1]; mottoFirst.Range.Font.Size = 12f; mottoFirst.Range.Font.Bold = 1; mottoFirst.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; mottoFirst.Range.ParagraphFormat.SpaceBefore = 0f; mottoFirst.Range.ParagraphFormat.SpaceAfter = 0f; mottoFirst.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly; mottoFirst.Range.ParagraphFormat.LineSpacing = 13.8f; mottoFirst.Range.ParagraphFormat.LeftIndent = -5.4f; mottoFirst.Range.ParagraphFormat.RightIndent = -5.4f; mottoFirst.Range.ParagraphFormat.FirstLineIndent = 0f;
                Paragraph mottoSecond = mottoCell.Range.Paragraphs[2]; mottoSecond.Range.Font.Size = 13f; mottoSecond.Range.Font.Bold = 1; mottoSecond.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; mottoSecond.Range.ParagraphFormat.SpaceBefore = 0f; mottoSecond.Range.ParagraphFormat.SpaceAfter = 0f; mottoSecond.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly; mottoSecond.Range.ParagraphFormat.LineSpacing = 13.8f; mottoSecond.Range.ParagraphFormat.LeftIndent = -5.4f; mottoSecond.Range.ParagraphFormat.RightIndent = -5.4f; mottoSecond.Range.ParagraphFormat.FirstLineIndent = 0f;
                // An empty place name is replaced by hF() before the date is formatted; the date
                // is italic at dateSize.
                Cell dateCell = table.Cell(2, 2); dateCell.LeftPadding = 5.4f; dateCell.RightPadding = 5.4f; dateCell.TopPadding = 0f; dateCell.BottomPadding = 0f; DateTime now = DateTime.Now; string place = string.IsNullOrEmpty(placeName) ? Localization.StringResources.hF() : placeName; dateCell.Range.Text = string.Format(Localization.StringResources.TX(), place, now.Day, now.Month, now.Year); dateCell.Range.Font.Name = Localization.StringResources.GetString553(); dateCell.Range.Font.Size = dateSize; dateCell.Range.Font.Italic = 1; dateCell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; dateCell.Range.ParagraphFormat.SpaceBefore = 0f; dateCell.Range.ParagraphFormat.SpaceAfter = 0f; dateCell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle; dateCell.Range.ParagraphFormat.LeftIndent = 0f; dateCell.Range.ParagraphFormat.RightIndent = 0f; dateCell.Range.ParagraphFormat.FirstLineIndent = 0f;
                try 
                { 
                    float measuredLeft = 0f, measuredOther = 0f, measuredWidth = 0f;
                    // When DocumentAuditor.A returns true, the rule takes its first out value as
                    // left offset and its third as width. Otherwise the rule is 158.5 pt wide,
                    // placed 41.55 pt in portrait or centred in rightWidth in landscape; for
                    // example (388.34705 − 158.5) / 2 ≈ 114.92.
                    bool measured = DocumentAuditor.A(mottoSecond, out measuredLeft, out measuredOther, out measuredWidth);
                    float lineWidth = measured ? measuredWidth : 158.5f;
                    float lineLeft = measured ? measuredLeft : (isLandscape ? (rightWidth - lineWidth) / 2f : 41.55f);
                    object anchor = mottoSecond.Range;
                    // The rule is anchored to the whole second motto paragraph and placed 17.2 pt
                    // below its top, positioned relative to the column.
                    Shape line = document.Shapes.AddLine(0f, 0f, lineWidth, 0f, ref anchor); line.Line.Weight = 1f; line.Line.ForeColor.RGB = 0; line.RelativeHorizontalPosition = WdRelativeHorizontalPosition.wdRelativeHorizontalPositionColumn; line.RelativeVerticalPosition = WdRelativeVerticalPosition.wdRelativeVerticalPositionParagraph; line.Left = lineLeft; line.Top = 17.2f; 
                }
                catch { }
                // FormatSignatureCell runs last and restyles the motto again by its own rules,
                // including the possible replace of TN() and the reset to TR().
                try { FormatSignatureCell(mottoCell, isLandscape); } catch { }
                try { table.Select(); } catch { }
                return true;
            }
            catch { return false; }
        }
        /// <summary>
        /// Same structure as InsertDetailedHeader with larger default sizes: the right column is
        /// 402.5203 pt in landscape and 268 pt otherwise, and the left takes the rest of the usable
        /// width. Rows keep Word's default alignment and no autofit setting is changed. It returns
        /// false on any failure.
        /// </summary>
        public static bool InsertTitledHeader(Application app, string parentAgency, string agency, string documentNumber, string placeName, float parentSize = 14f, float agencySize = 14f, float numberSize = 13f, float dateSize = 13f)
        {
            if (app == null || app.Documents.Count == 0) return false;
            Document document = app.ActiveDocument;
            try
            {
                if (parentSize <= 0.0f) parentSize = 14f; 
                if (agencySize <= 0.0f) agencySize = 14f; 
                if (numberSize <= 0.0f) numberSize = 13f; 
                if (dateSize <= 0.0f) dateSize = 13f;
                Range range = app.Selection.Range; 
                bool isLandscape = IsLandscape(app, document, range, null);
                Section section = range.Sections[1]; 
                float usableWidth = section.PageSetup.PageWidth - section.PageSetup.LeftMargin - section.PageSetup.RightMargin; 
                float minRightWidth = 268f;
                float rightWidth = isLandscape ? 402.5203f : minRightWidth;
                if (rightWidth < minRightWidth && !isLandscape) rightWidth = minRightWidth;
                float leftWidth = usableWidth - rightWidth;
                Table table = document.Tables.Add(range, 2, 2);
                table.Borders.Enable = 0;
                try { table.Cell(1, 1).Width = leftWidth; table.Cell(1, 2).Width = rightWidth; table.Cell(2, 1).Width = leftWidth; table.Cell(2, 2).Width = rightWidth; } catch { }
                Cell agencyCell = table.Cell(1, 1); agencyCell.LeftPadding = 5.4f; agencyCell.RightPadding = 5.4f; agencyCell.TopPadding = 0f; agencyCell.BottomPadding = 0f;
                // The agency text ends with tt(). With no parent, paragraph 1 is the agency, bold
                // at agencySize, and paragraph 2 is unbolded. With a parent, paragraph 1 is the
                // regular parent at parentSize, 2 the bold agency, and 3 is unbolded. The indexed
                // paragraphs must exist, or the catch returns false.
                if (string.IsNullOrEmpty(parentAgency)) { agencyCell.Range.Text = (agency ?? Localization.StringResources.A()).ToUpper() + Localization.StringResources.tt(); agencyCell.Range.Paragraphs[1].Range.Font.Bold = 1; agencyCell.Range.Paragraphs[1].Range.Font.Size = agencySize; agencyCell.Range.Paragraphs[2].Range.Font.Bold = 0; UnboldRange(agencyCell.Range.Paragraphs[2].Range); }
                else { agencyCell.Range.Text = parentAgency.ToUpper() + Localization.StringResources.a() + (agency ?? Localization.StringResources.A()).ToUpper() + Localization.StringResources.tt(); agencyCell.Range.Paragraphs[1].Range.Font.Bold = 0; agencyCell.Range.Paragraphs[1].Range.Font.Size = parentSize; UnboldRange(agencyCell.Range.Paragraphs[1].Range); agencyCell.Range.Paragraphs[2].Range.Font.Bold = 1; agencyCell.Range.Paragraphs[2].Range.Font.Size = agencySize; agencyCell.Range.Paragraphs[3].Range.Font.Bold = 0; UnboldRange(agencyCell.Range.Paragraphs[3].Range); }
                agencyCell.Range.Font.Name = Localization.StringResources.GetString553(); agencyCell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; agencyCell.Range.ParagraphFormat.SpaceBefore = 0f; agencyCell.Range.ParagraphFormat.SpaceAfter = 0f; agencyCell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle; agencyCell.Range.ParagraphFormat.LeftIndent = 0f; agencyCell.Range.ParagraphFormat.RightIndent = 0f; agencyCell.Range.ParagraphFormat.FirstLineIndent = 0f;
                Cell numberCell = table.Cell(2, 1); numberCell.LeftPadding = 5.4f; numberCell.RightPadding = 5.4f; numberCell.TopPadding = 0f; numberCell.BottomPadding = 0f; 
                // The number text is trimmed before the prefix checks; a null value counts as A().
                string numberText = (documentNumber ?? Localization.StringResources.A()).Trim(); 
                // A leading g() (any case) drops the first three characters, and otherwise a
                // leading bb() drops two. If the rest then starts with GetString398(), its leading
                // '-' characters are trimmed. An empty result becomes No(), and the cell shows
                // tU() before it.
                if (numberText.StartsWith(Localization.StringResources.g(), StringComparison.OrdinalIgnoreCase)) numberText = numberText.Substring(3).Trim();
                else if (numberText.StartsWith(Localization.StringResources.bb(), StringComparison.OrdinalIgnoreCase)) numberText = numberText.Substring(2).Trim();
                if (numberText.StartsWith(Localization.StringResources.GetString398())) numberText = numberText.TrimStart('-');
                if (string.IsNullOrEmpty(numberText)) numberText = Localization.StringResources.No();
                numberCell.Range.Text = Localization.StringResources.tU() + numberText; 
                numberCell.Range.Font.Name = Localization.StringResources.GetString553(); numberCell.Range.Font.Size = numberSize; numberCell.Range.Font.Bold = 0; UnboldRange(numberCell.Range); numberCell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; numberCell.Range.ParagraphFormat.SpaceBefore = 0f; numberCell.Range.ParagraphFormat.SpaceAfter = 0f; numberCell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle; numberCell.Range.ParagraphFormat.LeftIndent = 0f; numberCell.Range.ParagraphFormat.RightIndent = 0f; numberCell.Range.ParagraphFormat.FirstLineIndent = 0f;
                // The motto is the single Bq() text at 15 pt bold with single spacing; no
                // underline or rule is added here.
                Cell mottoCell = table.Cell(1, 2); mottoCell.LeftPadding = 0f; mottoCell.RightPadding = 0f; mottoCell.TopPadding = 0f; mottoCell.BottomPadding = 0f; mottoCell.Range.Text = Localization.StringResources.Bq(); mottoCell.Range.Font.Name = Localization.StringResources.GetString553(); mottoCell.Range.Font.Size = 15f; mottoCell.Range.Font.Bold = 1; mottoCell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; mottoCell.Range.ParagraphFormat.SpaceBefore = 0f; mottoCell.Range.ParagraphFormat.SpaceAfter = 0f; mottoCell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle; mottoCell.Range.ParagraphFormat.LeftIndent = 0f; mottoCell.Range.ParagraphFormat.RightIndent = 0f; mottoCell.Range.ParagraphFormat.FirstLineIndent = 0f;
                Cell dateCell = table.Cell(2, 2); dateCell.LeftPadding = 5.4f; dateCell.RightPadding = 5.4f; dateCell.TopPadding = 0f; dateCell.BottomPadding = 0f; DateTime now = DateTime.Now; string place = string.IsNullOrEmpty(placeName) ? Localization.StringResources.hF() : placeName; dateCell.Range.Text = string.Format(Localization.StringResources.TX(), place, now.Day, now.Month, now.Year); dateCell.Range.Font.Name = Localization.StringResources.GetString553(); dateCell.Range.Font.Size = dateSize; dateCell.Range.Font.Italic = 1; dateCell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; dateCell.Range.ParagraphFormat.SpaceBefore = 0f; dateCell.Range.ParagraphFormat.SpaceAfter = 0f; dateCell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle; dateCell.Range.ParagraphFormat.LeftIndent = 0f; dateCell.Range.ParagraphFormat.RightIndent = 0f; dateCell.Range.ParagraphFormat.FirstLineIndent = 0f;
                try { table.Select(); } catch { }
                return true;
            }
            catch { return false; }
        }
        /// <summary>
        /// Writes a centred heading at the selection, or after the enclosing table when inside one.
        /// The uppercased title plus a() is 14 pt bold with 6 pt before and 3 pt after. A non-empty
        /// subtitle goes into a duplicate of the range collapsed past the title, at 13 pt bold
        /// italic with 6 pt after. A null title throws and returns false.
        /// </summary>
        public static bool InsertHeading(Application app, string title, string subtitle) { if (app == null || app.Documents.Count == 0) return false; try { Document document = app.ActiveDocument; Selection selection = app.Selection; Range range = selection.Range; if (range.Information[WdInformation.wdWithInTable] != null && (bool)range.Information[WdInformation.wdWithInTable]) { Table existingTable = range.Tables[1]; range = existingTable.Range; range.Collapse(WdCollapseDirection.wdCollapseEnd); range.InsertParagraphAfter(); range.Collapse(WdCollapseDirection.wdCollapseEnd); } range.Text = title.ToUpper() + Localization.StringResources.a(); range.Font.Name = Localization.StringResources.GetString553(); range.Font.Size = 14f; range.Font.Bold = 1; range.Font.Italic = 0; range.Font.Underline = WdUnderline.wdUnderlineNone; range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; range.ParagraphFormat.LeftIndent = 0f; range.ParagraphFormat.RightIndent = 0f; range.ParagraphFormat.FirstLineIndent = 0f; range.ParagraphFormat.SpaceBefore = 6f; range.ParagraphFormat.SpaceAfter = 3f; range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle; if (!string.IsNullOrEmpty(subtitle)) { Range subtitleRange = range.Duplicate; subtitleRange.Collapse(WdCollapseDirection.wdCollapseEnd); subtitleRange.Text = subtitle + Localization.StringResources.a(); subtitleRange.Font.Name = Localization.StringResources.GetString553(); subtitleRange.Font.Size = 13f; subtitleRange.Font.Bold = 1; subtitleRange.Font.Italic = 1; subtitleRange.Font.Underline = WdUnderline.wdUnderlineNone; subtitleRange.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; subtitleRange.ParagraphFormat.LeftIndent = 0f; subtitleRange.ParagraphFormat.RightIndent = 0f; subtitleRange.ParagraphFormat.FirstLineIndent = 0f; subtitleRange.ParagraphFormat.SpaceBefore = 0f; subtitleRange.ParagraphFormat.SpaceAfter = 6f; subtitleRange.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle; } return true; } catch { return false; } }
        /// <summary>
        /// Inserts a one-row, two-column block at the selection. The left cell holds tV() plus the
        /// section text (tu() when empty); the right cell holds the memo text, tv() and the memo
        /// footer, all bold. LayoutSplitTable then re-lays the table. Sizes of zero or less are
        /// replaced by 14, 14, 12 and 11. No table-position step is taken.
        /// </summary>
        public static bool InsertSubjectBlock(Application app, string sectionText, string memoText, string memoFooter, float memoSize = 14f, float memoLastSize = 14f, float sectionSize = 12f, float sectionBodySize = 11f)
        {
            if (app == null || app.Documents.Count == 0) return false;
            Document document;
            Range range;
            bool isLandscape;
            try
            {
                if (memoSize <= 0f) { memoSize = 14f; }
                if (memoLastSize <= 0f) { memoLastSize = 14f; }
                if (sectionSize <= 0f) { sectionSize = 12f; }
                if (sectionBodySize <= 0f) { sectionBodySize = 11f; }
                document = app.ActiveDocument;
                range = app.Selection.Range;
                isLandscape = IsLandscape(app, document, range, null);
                // Widths are 350.07928 pt each in landscape and 226.55 and 227.05 pt in portrait;
                // LayoutSplitTable recomputes them at the end.
                float leftWidth = isLandscape ? 350.07928f : 226.55f; 
                float rightWidth = isLandscape ? 350.07928f : 227.05f;
                Table table = document.Tables.Add(range, 1, 2);
                table.Borders.Enable = 0; table.Rows.Alignment = WdRowAlignment.wdAlignRowLeft; table.Rows.LeftIndent = 0f; 
                try { table.Cell(1, 1).Width = leftWidth; table.Cell(1, 2).Width = rightWidth; } catch { }
                Cell leftCell = table.Cell(1, 1); leftCell.LeftPadding = 0f; leftCell.RightPadding = 0f; leftCell.TopPadding = 0f; leftCell.BottomPadding = 0f; 
                string leftText = string.IsNullOrEmpty(sectionText) ? Localization.StringResources.tu() : sectionText.Trim();
                leftCell.Range.Text = Localization.StringResources.tV() + leftText; leftCell.Range.Font.Name = Localization.StringResources.GetString553(); leftCell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft; leftCell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly; leftCell.Range.ParagraphFormat.LineSpacing = 13.8f; leftCell.Range.ParagraphFormat.SpaceBefore = 0f; leftCell.Range.ParagraphFormat.SpaceAfter = 0f; leftCell.Range.ParagraphFormat.LeftIndent = 0f; leftCell.Range.ParagraphFormat.RightIndent = 0f; leftCell.Range.ParagraphFormat.FirstLineIndent = 0f;
                // The first left paragraph is bold italic at sectionSize; every later one is
                // regular at sectionBodySize with the word-by-word unbold.
                Paragraph firstParagraph = leftCell.Range.Paragraphs[1]; firstParagraph.Range.Font.Size = sectionSize; firstParagraph.Range.Font.Bold = 1; firstParagraph.Range.Font.Italic = 1; firstParagraph.Range.ParagraphFormat.SpaceBefore = 0f; firstParagraph.Range.ParagraphFormat.SpaceAfter = 0f; firstParagraph.Range.ParagraphFormat.LeftIndent = 0f; firstParagraph.Range.ParagraphFormat.RightIndent = 0f; firstParagraph.Range.ParagraphFormat.FirstLineIndent = 0f; firstParagraph.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly; firstParagraph.Range.ParagraphFormat.LineSpacing = 13.8f;
                for (int index = 2; index <= leftCell.Range.Paragraphs.Count; index++) { try 
                { 
                    Paragraph paragraph = leftCell.Range.Paragraphs[index]; 
                    paragraph.Range.Font.Size = sectionBodySize; paragraph.Range.Font.Bold = 0; paragraph.Range.Font.Italic = 0; UnboldRange(paragraph.Range); 
                    paragraph.Range.ParagraphFormat.SpaceBefore = 0f; paragraph.Range.ParagraphFormat.SpaceAfter = 0f; paragraph.Range.ParagraphFormat.LeftIndent = 0f; paragraph.Range.ParagraphFormat.RightIndent = 0f; paragraph.Range.ParagraphFormat.FirstLineIndent = 0f; 
                    paragraph.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly; paragraph.Range.ParagraphFormat.LineSpacing = 13.8f;
                } catch { } }
                // Null memo text or footer fall back to cS() and kq(). The whole right cell is
                // bold, centred, with exact 13.8 pt spacing.
                Cell rightCell = table.Cell(1, 2); rightCell.LeftPadding = 0f; rightCell.RightPadding = 0f; rightCell.TopPadding = 0f; rightCell.BottomPadding = 0f; rightCell.Range.Text = (memoText ?? Localization.StringResources.cS()) + Localization.StringResources.tv() + (memoFooter ?? Localization.StringResources.kq()); rightCell.Range.Font.Name = Localization.StringResources.GetString553(); rightCell.Range.Font.Bold = 1; rightCell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; rightCell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly; rightCell.Range.ParagraphFormat.LineSpacing = 13.8f; rightCell.Range.ParagraphFormat.SpaceBefore = 0f; rightCell.Range.ParagraphFormat.SpaceAfter = 0f; rightCell.Range.ParagraphFormat.LeftIndent = 0f; rightCell.Range.ParagraphFormat.RightIndent = 0f; rightCell.Range.ParagraphFormat.FirstLineIndent = 0f;
                for (int rightCount = rightCell.Range.Paragraphs.Count, rightIndex = 1; rightIndex <= rightCount; rightIndex++) { try 
                { 
                    Paragraph rightParagraph = rightCell.Range.Paragraphs[rightIndex]; 
                    rightParagraph.Range.ParagraphFormat.SpaceBefore = 0f; rightParagraph.Range.ParagraphFormat.SpaceAfter = 0f; rightParagraph.Range.ParagraphFormat.LeftIndent = 0f; rightParagraph.Range.ParagraphFormat.RightIndent = 0f; rightParagraph.Range.ParagraphFormat.FirstLineIndent = 0f; 
                    rightParagraph.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly; rightParagraph.Range.ParagraphFormat.LineSpacing = 13.8f;
                    string rightText = rightParagraph.Range.Text != null ? rightParagraph.Range.Text.Trim() : Localization.StringResources.A(); 
                    // The last paragraph gets memoLastSize, and so does the one before it when the
                    // last is blank; other non-empty paragraphs get memoSize. Example: four
                    // paragraphs with the fourth blank give paragraphs 3 and 4 memoLastSize and
                    // 1–2 memoSize.
                    if (rightIndex == rightCount || rightIndex == rightCount - 1 && string.IsNullOrEmpty(rightCell.Range.Paragraphs[rightCount].Range.Text.Trim())) 
                    { 
                        rightParagraph.Range.Font.Size = memoLastSize; rightParagraph.Range.Font.Bold = 1; 
                    } 
                    else if (!string.IsNullOrEmpty(rightText)) 
                    { 
                        rightParagraph.Range.Font.Size = memoSize; rightParagraph.Range.Font.Bold = 1; 
                    } 
                } catch { } }
                // LayoutSplitTable then replaces these sizes on non-empty paragraphs with its own
                // title and note sizes.
                try { LayoutSplitTable(table, isLandscape); } catch { }
                try { table.Select(); } catch { }
                return true;
            }
            catch { return false; }
        }
        /// <summary>
        /// Fills a memo into the current table or inserts a new subject block. The memo is found by
        /// exact name or index; if neither matches, the texts fall back to cS() and kq(), and sizes
        /// that are not positive use 14. Inside a table, column 2 of the current row (or the
        /// selected cell in a one-column table) is rewritten; otherwise InsertSubjectBlock is
        /// called with the section entry at sectionIndex.
        /// </summary>
        public static bool FillSelectedCell(Application app, int memoIndex, int sectionIndex = 0, string memoName = null) 
        { 
            if (app == null || app.Documents.Count == 0) return false;
            try
            {
                var memos = TemplateRegistry.a().B();
                var sections = TemplateRegistry.a().b();
                MemoEntry memo = null;
                if (!string.IsNullOrEmpty(memoName)) memo = memos.Find(entry => entry.A() == memoName);
                if (memo == null && memoIndex >= 0 && memoIndex < memos.Count) memo = memos[memoIndex];
                // An out-of-range section index gives no section, so the defaults tu(), 12 and 11
                // are used below.
                var section = (sectionIndex >= 0 && sectionIndex < sections.Count) ? sections[sectionIndex] : null;
                string memoText = memo != null ? memo.B() : Localization.StringResources.cS();
                string memoFooter = memo != null ? memo.D() : Localization.StringResources.kq();
                float memoSize = memo != null && memo.b() > 0 ? memo.b() : 14f;
                float memoLastSize = memo != null && memo.d() > 0 ? memo.d() : 14f;
                var selection = app.Selection;
                if (selection != null && selection.Range != null && selection.Range.Information[WdInformation.wdWithInTable] != null && (bool)selection.Range.Information[WdInformation.wdWithInTable])
                {
                    var table = selection.Range.Tables[1]; Cell targetCell = null;
                    // The row comes from the selection's first cell; if that lookup throws, the
                    // last row of the table is used.
                    if (table.Columns.Count >= 2) { int rowIndex = 1; try { rowIndex = selection.Range.Cells[1].RowIndex; } catch { rowIndex = table.Rows.Count; } targetCell = table.Cell(rowIndex, 2); }
                    else if (table.Columns.Count == 1) { targetCell = selection.Range.Cells[1]; }
                    if (targetCell != null)
                    {
                        // The target cell's padding becomes 5.4 pt on the sides and zero at top
                        // and bottom, and its whole content is replaced by the memo text, te() and
                        // the footer.
                        targetCell.LeftPadding = 5.4f; targetCell.RightPadding = 5.4f; targetCell.TopPadding = 0f; targetCell.BottomPadding = 0f;
                        targetCell.Range.Text = memoText + Localization.StringResources.te() + memoFooter; targetCell.Range.Font.Name = Localization.StringResources.GetString553(); targetCell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; targetCell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly; targetCell.Range.ParagraphFormat.LineSpacing = 13.8f; targetCell.Range.ParagraphFormat.SpaceBefore = 0f; targetCell.Range.ParagraphFormat.SpaceAfter = 0f; targetCell.Range.ParagraphFormat.LeftIndent = 0f; targetCell.Range.ParagraphFormat.RightIndent = 0f; targetCell.Range.ParagraphFormat.FirstLineIndent = 0f;
                        for (int count = targetCell.Range.Paragraphs.Count, index = 1; index <= count; index++) { try 
                        { 
                            Paragraph paragraph = targetCell.Range.Paragraphs[index]; 
                            paragraph.Range.ParagraphFormat.SpaceBefore = 0f; paragraph.Range.ParagraphFormat.SpaceAfter = 0f; paragraph.Range.ParagraphFormat.LeftIndent = 0f; paragraph.Range.ParagraphFormat.RightIndent = 0f; paragraph.Range.ParagraphFormat.FirstLineIndent = 0f; 
                            paragraph.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly; paragraph.Range.ParagraphFormat.LineSpacing = 13.8f;
                            string text = paragraph.Range.Text != null ? paragraph.Range.Text.Trim() : Localization.StringResources.A(); 
                            // Same last-paragraph rule as InsertSubjectBlock: the last paragraph,
                            // and the one before it when the last is blank, get memoLastSize;
                            // other non-empty paragraphs get memoSize. All are bold and upright.
                            if (index == count || index == count - 1 && string.IsNullOrEmpty(targetCell.Range.Paragraphs[count].Range.Text.Trim())) 
                            { 
                                paragraph.Range.Font.Size = memoLastSize; paragraph.Range.Font.Bold = 1; paragraph.Range.Font.Italic = 0; 
                            } 
                            else if (!string.IsNullOrEmpty(text)) 
                            { 
                                paragraph.Range.Font.Size = memoSize; paragraph.Range.Font.Bold = 1; paragraph.Range.Font.Italic = 0; 
                            } 
                        } catch { } }
                        targetCell.Select();
                        // The status text shows the footer that was written.
                        app.StatusBar = string.Format(Localization.StringResources.tW(), memoFooter);
                        return true;
                    }
                }
                // Reached when the selection is outside a table, or inside one where no target
                // cell was found.
                string sectionText = section != null ? section.b() : Localization.StringResources.tu();
                float sectionSize = section != null && section.B() > 0 ? section.B() : 12f;
                float sectionBodySize = section != null && section.C() > 0 ? section.C() : 11f;
                return InsertSubjectBlock(app, sectionText, memoText, memoFooter, memoSize, memoLastSize, sectionSize, sectionBodySize);
            }
            catch { return false; }
        }
        /// <summary>
        /// Replaces the selection with tV(), the section entry's text and a(). The first paragraph
        /// is bold italic at size1, and later ones are regular at size2, all left-aligned with
        /// exact 13.8 pt spacing. Sizes that are not positive use 12 and 11. It returns false when
        /// no entry matches the name or index.
        /// </summary>
        public static bool FillSelectedParagraphs(Application app, int index, string name = null) 
        { 
            if (app == null || app.Documents.Count == 0) return false;
            try
            {
                var list = TemplateRegistry.a().b();
                SectionEntry item = null;
                if (!string.IsNullOrEmpty(name)) item = list.Find(entry => entry.A() == name);
                if (item == null && index >= 0 && index < list.Count) item = list[index];
                if (item != null)
                {
                    float size1 = item.B() > 0 ? item.B() : 12f;
                    float size2 = item.C() > 0 ? item.C() : 11f;
                    var sel = app.Selection;
                    var rng = sel.Range;
                    // Setting Range.Text replaces the selected content, and the range then covers
                    // the new text, so its Paragraphs are the ones just written.
                    rng.Text = Localization.StringResources.tV() + item.b() + Localization.StringResources.a();
                    rng.Font.Name = Localization.StringResources.GetString553();
                    int count = rng.Paragraphs.Count;
                    if (count >= 1)
                    {
                        var p1 = rng.Paragraphs[1];
                        p1.Range.Font.Size = size1;
                        p1.Range.Font.Bold = 1;
                        p1.Range.Font.Italic = 1;
                        p1.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                        p1.Range.ParagraphFormat.SpaceBefore = 0f;
                        p1.Range.ParagraphFormat.SpaceAfter = 0f;
                        p1.Range.ParagraphFormat.LeftIndent = 0f;
                        p1.Range.ParagraphFormat.RightIndent = 0f;
                        p1.Range.ParagraphFormat.FirstLineIndent = 0f;
                        p1.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly;
                        p1.Range.ParagraphFormat.LineSpacing = 13.8f;
                        // Later paragraphs also get the underline removed and the word-by-word
                        // unbold, so formatting that was in the replaced selection does not carry
                        // over.
                        for (int i = 2; i <= count; i++)
                        {
                            var pi = rng.Paragraphs[i];
                            pi.Range.Font.Size = size2;
                            pi.Range.Font.Bold = 0;
                            pi.Range.Font.Italic = 0;
                            pi.Range.Font.Underline = WdUnderline.wdUnderlineNone;
                            pi.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                            pi.Range.ParagraphFormat.SpaceBefore = 0f;
                            pi.Range.ParagraphFormat.SpaceAfter = 0f;
                            pi.Range.ParagraphFormat.LeftIndent = 0f;
                            pi.Range.ParagraphFormat.RightIndent = 0f;
                            pi.Range.ParagraphFormat.FirstLineIndent = 0f;
                            pi.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceExactly;
                            pi.Range.ParagraphFormat.LineSpacing = 13.8f;
                            UnboldRange(pi.Range);
                        }
                    }
                    return true;
                }
                return false;
            }
            catch { return false; }
        }
        /// <summary>
        /// Adds a paragraph at the selection and fills it with tw(). Paragraph 1 becomes 14 pt
        /// bold, paragraph 2 becomes 13 pt italic, and both are centred. If tw() gives fewer than
        /// two paragraphs, the indexing throws and false is returned.
        /// </summary>
        public static bool InsertDocumentTitle(Application app) { if (app == null || app.Documents.Count == 0) return false; try { Document document = app.ActiveDocument; Selection selection = app.Selection; Paragraph paragraph = document.Paragraphs.Add(selection.Range); paragraph.Range.Text = Localization.StringResources.tw(); paragraph.Range.Font.Name = Localization.StringResources.GetString553(); paragraph.Range.Paragraphs[1].Range.Font.Size = 14f; paragraph.Range.Paragraphs[1].Range.Font.Bold = 1; paragraph.Range.Paragraphs[2].Range.Font.Size = 13f; paragraph.Range.Paragraphs[2].Range.Font.Italic = 1; paragraph.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; return true; } catch { return false; } }
        /// <summary>
        /// Inserts a borderless one-row, two-column table at the selection without setting widths.
        /// The left cell holds the uppercased title plus tX(), with NQ() used for a null title, and
        /// its first paragraph is bold. The right cell holds tx() formatted with today's day, month
        /// and year, italic at 12 pt.
        /// </summary>
        public static bool InsertDateTable(Application app, string title = "SAO Y") { if (app == null || app.Documents.Count == 0) return false; try { Document document = app.ActiveDocument; Selection selection = app.Selection; Table table = document.Tables.Add(selection.Range, 1, 2); table.Borders.Enable = 0; Cell titleCell = table.Cell(1, 1); titleCell.Range.Text = (title ?? Localization.StringResources.NQ()).ToUpper() + Localization.StringResources.tX(); titleCell.Range.Font.Name = Localization.StringResources.GetString553(); titleCell.Range.Font.Size = 12f; titleCell.Range.Paragraphs[1].Range.Font.Bold = 1; Cell dateCell = table.Cell(1, 2); DateTime now = DateTime.Now; dateCell.Range.Text = string.Format(Localization.StringResources.tx(), now.Day, now.Month, now.Year); dateCell.Range.Font.Name = Localization.StringResources.GetString553(); dateCell.Range.Font.Size = 12f; dateCell.Range.Font.Italic = 1; return true; } catch { return false; } }
    }
}
