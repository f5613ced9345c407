/*
 * Audits a Word document opened through Office interop and collects formatting findings as Record
 * entries in a caller-supplied list. It never changes the document. CheckParagraphPair sorts each
 * adjacent paragraph pair by its count argument, using IsExemptText for the borderline cases.
 * CheckTables compares each table's width with the printable width of its section.
 * CheckDocumentStructure looks for the title, captions, abstract lines and supervisor line, in the
 * first table's cells first and then in the opening paragraphs, and hands each part to its own
 * checker; all of them share GetFontSize and the same size tolerances. Each checker catches all
 * exceptions, so a failing interop call stops only that check and keeps the records already added.
 */
using System;
using Localization;
using Word = Microsoft.Office.Interop.Word;

namespace App.Formatting
{
    public partial class DocumentAuditor
    {
        /// <summary>
        /// Adds at most one record for the pair, chosen by which of three cases applies and by
        /// count. A boundary pair reports only when count exceeds 2. An exempt pair, or any other
        /// pair, reports when count is 2 or more. A plain pair with count 1 reports a different
        /// finding, but only when both texts are non-empty. A count of 0 never adds a record.
        /// Either paragraph may be null; its text then becomes the StringResources.A() result.
        /// </summary>
        private static void CheckParagraphPair(System.Collections.Generic.List<Record> records, int count, Word.Paragraph current, Word.Paragraph next)
        {
            // Gauname paragrafų tekstus
            string currentText = current != null ? (current.Range.Text ?? StringResources.A()).Replace(StringResources.a(), StringResources.A()).Replace(StringResources.b(), StringResources.A()).Replace(StringResources.aS(), StringResources.A()).Trim() : StringResources.A();
            // Both texts go through the same three Replace calls and Trim, so the cleaned forms of
            // the two paragraphs can be compared with each other and with the resource strings.
            string nextText = next != null ? (next.Range.Text ?? StringResources.A()).Replace(StringResources.a(), StringResources.A()).Replace(StringResources.b(), StringResources.A()).Replace(StringResources.aS(), StringResources.A()).Trim() : StringResources.A();

            // Only the current paragraph goes through CleanText for the boundary test. The raw
            // trimmed texts are still passed to IsExemptText, which cleans them itself.
            string cleanedCurrent = CleanText(currentText).Trim();

            // A pair is a boundary when the cleaned current text equals, ends with or contains one
            // of the marker strings, or when the next paragraph has no text. An empty next
            // paragraph therefore always lands here and never in the count==1 branch.
            bool isBoundary = cleanedCurrent == StringResources.aW() ||
                            cleanedCurrent == StringResources.aw() ||
                            cleanedCurrent.EndsWith(StringResources.aW()) ||
                            cleanedCurrent.EndsWith(StringResources.aw()) ||
                            cleanedCurrent.Contains(StringResources.aW()) ||
                            cleanedCurrent.Contains(StringResources.aX()) ||
                            string.IsNullOrEmpty(nextText);

            // isExempt includes isBoundary, but the isBoundary branch is tested first. The
            // isExempt branch is therefore reached only when IsExemptText alone returned true.
            bool isExempt = isBoundary || IsExemptText(currentText, nextText);

            // The preview is the located text shown with the record. It prefers the next paragraph
            // and falls back to the current one.
            string preview = StringResources.A();
            if (!string.IsNullOrEmpty(nextText))
            {
                string nextTrimmed = nextText.Replace(StringResources.@as(), StringResources.B()).Trim();
                // Cuts the preview to 25 characters. For example, a 40-character next paragraph
                // yields its first 25 characters, while a 10-character one is used whole.
                preview = nextTrimmed.Length > 25 ? nextTrimmed.Substring(0, 25) : nextTrimmed;
            }
            else if (!string.IsNullOrEmpty(currentText))
            {
                string currentTrimmed = currentText.Replace(StringResources.@as(), StringResources.B()).Trim();
                preview = currentTrimmed.Length > 25 ? currentTrimmed.Substring(0, 25) : currentTrimmed;
            }

            // For the boundary case, a count of exactly 2 is still accepted. Only counts of 3 or
            // more produce a record.
            if (isBoundary)
            {
                if (count > 2)
                {
                    string message = string.Format(StringResources.ax(), count);
                    records.Add(new Record(
                        string.IsNullOrEmpty(preview) ? StringResources.i() : StringResources.aY(),
                        preview,
                        StringResources.ay(),
                        StringResources.aZ(),
                        StringResources.az(),
                        message, StringResources.A()));
                }
            }
            else if (isExempt)
            {
                // The exempt and plain branches share the threshold and message format and differ
                // only in the fifth Record argument.
                if (count >= 2)
                {
                    string message = string.Format(StringResources.BA(), count);
                    records.Add(new Record(
                        string.IsNullOrEmpty(preview) ? StringResources.i() : StringResources.aY(),
                        preview,
                        StringResources.ay(),
                        StringResources.Ba(),
                        StringResources.BB(),
                        message, StringResources.A()));
                }
            }
            else
            {
                if (count >= 2)
                {
                    string message = string.Format(StringResources.BA(), count);
                    records.Add(new Record(
                        string.IsNullOrEmpty(preview) ? StringResources.i() : StringResources.aY(),
                        preview,
                        StringResources.ay(),
                        StringResources.Ba(),
                        StringResources.Bb(),
                        message, StringResources.A()));
                }
                else if (count == 1)
                {
                    // A single count is reported only between two paragraphs that both have text,
                    // so a pair next to an empty paragraph is never flagged here.
                    if (!string.IsNullOrEmpty(currentText) && !string.IsNullOrEmpty(nextText))
                    {
                        records.Add(new Record(
                            string.IsNullOrEmpty(preview) ? StringResources.i() : StringResources.aY(),
                            preview,
                            StringResources.BC(),
                            StringResources.Bc(),
                            StringResources.BD(),
                            StringResources.Bd(), StringResources.A()));
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when either text matches one of four groups of tests, and false otherwise.
        /// Each group returns true on its own, so the order of the groups never changes the result.
        /// Most tests use the uppercased, cleaned texts. The BG and h prefixes are tested on the
        /// cleaned text without uppercasing, so they stay case-sensitive.
        /// </summary>
        public static bool IsExemptText(string first, string second)
        {
            string firstText = CleanText(first).Trim();
            string secondText = CleanText(second).Trim();
            string firstUpper = firstText.ToUpper();
            string secondUpper = secondText.ToUpper();

            // Prefix tests on the uppercased texts of either paragraph. A match on the second text
            // alone is enough.
            if (firstUpper.StartsWith(StringResources.BE()) || secondUpper.StartsWith(StringResources.BE()) || firstUpper.StartsWith(StringResources.Be()) || secondUpper.StartsWith(StringResources.Be()) ||
                firstUpper.StartsWith(StringResources.BF()) || secondUpper.StartsWith(StringResources.BF()) || firstUpper.StartsWith(StringResources.Bf()) || secondUpper.StartsWith(StringResources.Bf()))
            {
                return true;
            }

            // Mixes prefix, substring and whole-text equality tests. The equality tests need the
            // entire uppercased paragraph to match the resource string.
            if (firstText.StartsWith(StringResources.BG()) || secondText.StartsWith(StringResources.BG()) ||
                firstText.StartsWith(StringResources.h()) || secondText.StartsWith(StringResources.h()) ||
                firstUpper.Contains(StringResources.Bg()) || secondUpper.Contains(StringResources.Bg()) ||
                firstUpper == StringResources.BH() || secondUpper == StringResources.BH() || firstUpper == StringResources.Bh() || secondUpper == StringResources.Bh() ||
                firstUpper == StringResources.BI() || secondUpper == StringResources.BI() || firstUpper == StringResources.Bi() || secondUpper == StringResources.Bi())
            {
                return true;
            }

            if (firstUpper.Contains(StringResources.BJ()) || secondUpper.Contains(StringResources.BJ()) || firstUpper.StartsWith(StringResources.Bj()) || secondUpper.StartsWith(StringResources.Bj()) ||
                firstUpper.StartsWith(StringResources.BK()) || secondUpper.StartsWith(StringResources.BK()) || firstUpper.StartsWith(StringResources.Bk()) || secondUpper.StartsWith(StringResources.Bk()) ||
                firstUpper.StartsWith(StringResources.BL()) || secondUpper.StartsWith(StringResources.BL()))
            {
                return true;
            }

            // The last group looks only at the first text, plus the raw second argument. A null or
            // empty second always exempts the pair, matching the empty-next rule in
            // CheckParagraphPair's boundary test.
            if (firstText == StringResources.aW() || firstText == StringResources.aw() || firstText.EndsWith(StringResources.aW()) || firstText.EndsWith(StringResources.aw()) ||
                firstText.Contains(StringResources.Bl()) || firstText.Contains(StringResources.BM()) || firstText.Contains(StringResources.aW()) || string.IsNullOrEmpty(second))
            {
                return true;
            }

            return false;
        }

        // ==================================================================
        // Lentelių poslinkių tyrimas
        // ==================================================================
        private static void CheckTables(Word.Document document, System.Collections.Generic.List<Record> records)
        {
            // A single catch-all covers the whole loop. An interop error on one table silently
            // skips every table after it, while records for the earlier tables remain.
            try
            {
                if (document.Tables == null || document.Tables.Count == 0) return;

                var pageSetup = document.PageSetup;
                // Printable width in points, from the document's first page setup. It is used
                // as-is for single-section documents.
                float usableWidth = pageSetup.PageWidth - pageSetup.LeftMargin - pageSetup.RightMargin;
                // Counts as landscape either by the orientation flag or by geometry, so a page set
                // wider than tall is treated as landscape even if its orientation says portrait.
                bool isLandscape = pageSetup.Orientation == Word.WdOrientation.wdOrientLandscape || pageSetup.PageWidth > pageSetup.PageHeight;

                // Keli skyriai
                bool hasSections = document.Sections.Count > 1;

                // Word collections are 1-based, so the loop runs from 1 to Count inclusive.
                for (int index = 1; index <= document.Tables.Count; index++)
                {
                    var table = document.Tables[index];

                    // Tables that IsLayoutTable accepts are skipped entirely and never produce a
                    // width finding.
                    if (IsLayoutTable(table)) continue;

                    float availableWidth = usableWidth;
                    bool landscape = isLandscape;

                    // With several sections, each table is measured against its own section's
                    // margins and orientation. If reading them fails, the document-level values
                    // stay in effect.
                    if (hasSections)
                    {
                        try
                        {
                            var sectionSetup = table.Range.Sections[1].PageSetup;
                            availableWidth = sectionSetup.PageWidth - sectionSetup.LeftMargin - sectionSetup.RightMargin;
                            landscape = sectionSetup.Orientation == Word.WdOrientation.wdOrientLandscape || sectionSetup.PageWidth > sectionSetup.PageHeight;
                        }
                        catch { }
                    }

                    // Max plotis cm
                    float maxWidthCm = availableWidth / 28.35f;

                    // Lentelės plotis
                    float tableWidth = 0;
                    // Records whether any column width could not be read. This switches the total
                    // to the row-based measurement below.
                    bool columnFailed = false;
                    // Normally the table width is the sum of all column widths.
                    for (int column = 1; column <= table.Columns.Count; column++)
                    {
                        // A column that cannot be read (for example, in a table with merged cells)
                        // switches the total to the widest row's cell sum.
                        try { tableWidth += table.Columns[column].Width; } catch { columnFailed = true; }
                    }
                    if (columnFailed)
                    {
                        // Sums cell widths per row index. A missing key reads as 0 through
                        // TryGetValue, so the first cell of each row starts its row's sum.
                        var rowWidths = new System.Collections.Generic.Dictionary<int, float>();
                        // If walking the cells fails partway, the sums gathered so far are still
                        // used.
                        try
                        {
                            foreach (Word.Cell cell in table.Range.Cells)
                            {
                                float cw;
                                rowWidths.TryGetValue(cell.RowIndex, out cw);
                                rowWidths[cell.RowIndex] = cw + cell.Width;
                            }
                        }
                        catch { }
                        // The widest row wins. tableWidth still holds the partial column sum at
                        // this point, so the result is the larger of that partial sum and the
                        // widest row.
                        foreach (float rw in rowWidths.Values)
                        {
                            if (rw > tableWidth) tableWidth = rw;
                        }
                    }

                    // Converts at 28.35 points per centimetre. With a usable width of 481.9 pt
                    // (17.0 cm) and a table of 490 pt, the overflow is 8.1 pt, which is more than
                    // 3. The record then reports 17.28 cm and an overflow of 0.29 cm.
                    float overflow = tableWidth - availableWidth;
                    if (overflow > 3.0f) // 0.1 cm tolerancija
                    {
                        float tableWidthCm = tableWidth / 28.35f;
                        float overflowCm = overflow / 28.35f;
                        string orientationText = landscape ? StringResources.BN() : StringResources.Bm();
                        // The first table gets its own label and location strings. Every later
                        // table is labelled by formatting its 1-based index into the Bn() pattern.
                        string tableLabel = index == 1 ? StringResources.BO() : string.Format(StringResources.Bn(), index);
                        string location = index == 1 ? StringResources.i() : StringResources.Bo();
                        string locationDetail = index == 1 ? StringResources.A() : index.ToString();

                        // The final Record argument is always the index-formatted label, even for
                        // table 1, whose visible label differs.
                        records.Add(new Record(
                            location,
                            locationDetail,
                            StringResources.ao(),
                            string.Format(StringResources.BP(), tableLabel, orientationText),
                            string.Format(StringResources.Bp(), maxWidthCm, orientationText),
                            string.Format(StringResources.BQ(), tableWidthCm, overflowCm),
                            string.Format(StringResources.Bn(), index)));
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns a usable point size for the range, falling back to 14 when the range is null,
        /// when nothing valid is found, or on any exception.
        /// </summary>
        private static float GetFontSize(Word.Range range)
        {
            if (range == null) return 14;

            float size;
            int count;

            try
            {
                size = range.Font.Size;
                // Word reports a huge undefined value when a range mixes sizes, so anything
                // outside 0–1000 is treated as unknown rather than returned.
                if (size > 0 && size < 1000) return size;
                
                count = 0;
                // The per-character scan looks at no more than 60 characters. It returns the size
                // of the first letter or digit whose size is valid, so leading spaces or
                // punctuation in another size do not decide the result.
                foreach (Word.Range character in range.Characters)
                {
                    count++;
                    if (count > 60) break;
                    
                    string text = character.Text;
                    if (!string.IsNullOrEmpty(text) && char.IsLetterOrDigit(text[0]))
                    {
                        float characterSize = character.Font.Size;
                        if (characterSize > 0 && characterSize < 1000)
                        {
                            return characterSize;
                        }
                    }
                }
            }
            catch { }

            return 14;
        }

        /// <summary>
        /// Checks the title run in four ways: its cleaned text against the expected title string, a
        /// size of 15 ± 0.5 pt, bold, and an underline. Each failed check adds its own record, so
        /// one title can produce up to four records.
        /// </summary>
        private static void CheckTitleRun(Word.Range range, string text, System.Collections.Generic.List<Record> records, Word.Document document)
        {
            try
            {
                if (string.IsNullOrEmpty(text)) return;

                string cleaned = CleanText(text).Trim();

                if (cleaned != StringResources.Bq())
                {
                    records.Add(new Record(
                       StringResources.BR(),
                       cleaned,
                       StringResources.Br(),
                       StringResources.BS(),
                       StringResources.Bq(),
                       cleaned,
                       StringResources.A()));
                }

                float size = GetFontSize(range);
                // 15 pt ($\pm$ 0.5)
                if (size < 14.5f || size > 15.5f)
                {
                    records.Add(new Record(
                        StringResources.BR(),
                        StringResources.Bq(),
                        StringResources.Bs(),
                        StringResources.BT(),
                        StringResources.Bt(),
                        string.Format(StringResources.BU(), size),
                        StringResources.A()));
                }

                // Word's Bold property is 0 only when the whole range is not bold. A partly bold
                // title has a different value and is not reported here.
                if (range.Font.Bold == 0)
                {
                    records.Add(new Record(
                       StringResources.BR(),
                       StringResources.Bq(),
                       StringResources.Br(),
                       StringResources.Bu(),
                       StringResources.BV(),
                       StringResources.Bv(),
                       StringResources.A()));
                }

                bool hasUnderline = false;
                try
                {
                    // Any value other than none counts as underlined, including the value for
                    // mixed underlining.
                    if (range.Font.Underline != Word.WdUnderline.wdUnderlineNone)
                    {
                        hasUnderline = true;
                    }
                }
                catch { }

                // When the text has no underline, a drawn line shape near the title also counts as
                // one. Only the anchors of line shapes are compared with the title range.
                if (!hasUnderline && document.Shapes != null && document.Shapes.Count > 0)
                {
                    try
                    {
                        foreach (Word.Shape shape in document.Shapes)
                        {
                            if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoLine)
                            {
                                Word.Range anchor = null;
                                try { anchor = shape.Anchor; } catch { }
                                
                                if (anchor != null)
                                {
                                    // A line shape is near enough when its anchor is within 300
                                    // characters of the title start, or lies between the title
                                    // start and 100 characters past its end. For example, with the
                                    // title starting at 1000 and an anchor at 1250, the distance
                                    // of 250 is under 300, so it counts.
                                    if (Math.Abs(anchor.Start - range.Start) < 300 || 
                                       (anchor.Start >= range.Start && anchor.Start <= range.End + 100))
                                    {
                                        hasUnderline = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }

                if (!hasUnderline)
                {
                    records.Add(new Record(
                       StringResources.BR(),
                       StringResources.Bq(),
                       StringResources.BW(),
                       StringResources.Bw(),
                       StringResources.BX(),
                       StringResources.Bx(),
                       StringResources.A()));
                }
            }
            catch { }
        }

        /// <summary>
        /// Uses the first table as the header block when one exists, then falls back to scanning up
        /// to the first 25 paragraphs for whatever the table did not supply. Each part of the table
        /// check has its own try, so a missing cell skips only that part. A record is added for a
        /// title or supervisor line still missing after both passes. The checkAll argument is not
        /// read.
        /// </summary>
        private static void CheckDocumentStructure(Word.Document document, System.Collections.Generic.List<Record> records, bool checkAll)
        {
            try
            {
                bool titleFound = false;
                bool supervisorFound = false;

                if (document.Tables.Count >= 1)
                {
                    var headerTable = document.Tables[1];
                    try
                    {
                        // The title is looked for in row 1, column 2. Every paragraph there
                        // containing the title string is passed to CheckTitleRun, so several such
                        // paragraphs each get checked.
                        var titleCell = headerTable.Cell(1, 2);
                        foreach (Word.Paragraph paragraph in titleCell.Range.Paragraphs)
                        {
                            string text = CleanText(paragraph.Range.Text).Trim();
                            if (!string.IsNullOrEmpty(text))
                            {
                                string upper = text.ToUpper();
                                if (upper.Contains(StringResources.Bq()))
                                {
                                    titleFound = true;
                                    CheckTitleRun(paragraph.Range, text, records, document);
                                }
                                // In C#, && binds tighter than ||. Any of the first three
                                // substrings alone triggers the record, while Bz only counts
                                // together with bA.
                                if (upper.Contains(StringResources.BY()) || upper.Contains(StringResources.By()) || upper.Contains(StringResources.BZ()) || upper.Contains(StringResources.Bz()) && upper.Contains(StringResources.bA()))
                                {
                                    records.Add(new Record(
                                        StringResources.BR(),
                                        text,
                                        StringResources.ba(),
                                        StringResources.bB(),
                                        StringResources.Bq(),
                                        text, StringResources.A()));
                                }
                            }
                        }
                    }
                    catch { }

                    try
                    {
                        // Captions are read from row 2, column 2 when the header has at least two
                        // rows, and otherwise from the title cell itself.
                        if (headerTable.Rows.Count >= 2)
                        {
                            CheckCaptions(headerTable.Cell(2, 2).Range, records);
                        }
                        else
                        {
                            // Vienos eilutės antraštė
                            CheckCaptions(headerTable.Cell(1, 2).Range, records);
                        }
                    }
                    catch { }

                    try
                    {
                        var idCell = headerTable.Cell(1, 1);
                        // Row 1, column 1 holds the block that CheckAbstractParagraphs walks.
                        CheckAbstractParagraphs(idCell.Range, records);
                    }
                    catch { }

                    try
                    {
                        // Only the first two rows of column 1 are searched for the supervisor
                        // line. The whole cell is checked case-insensitively with IndexOf before
                        // its paragraphs are walked.
                        for (int row = 1; row <= Math.Min(headerTable.Rows.Count, 2); row++)
                        {
                            string cellText = CleanText(headerTable.Cell(row, 1).Range.Text);
                            if (cellText.IndexOf(StringResources.bb(), StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                foreach (Word.Paragraph cellParagraph in headerTable.Cell(row, 1).Range.Paragraphs)
                                {
                                    string cellParagraphText = CleanText(cellParagraph.Range.Text).Trim();
                                    if (cellParagraphText.StartsWith(StringResources.bb(), StringComparison.OrdinalIgnoreCase) || cellParagraphText.StartsWith(StringResources.bC(), StringComparison.OrdinalIgnoreCase))
                                    {
                                        supervisorFound = true;
                                        CheckParagraphStyle(cellParagraph, records);
                                        // The first matching paragraph ends both loops, so only
                                        // one supervisor paragraph is ever style-checked.
                                        break;
                                    }
                                }
                                if (supervisorFound) break;
                            }
                        }
                    }
                    catch { }
                }

                if (!titleFound || !supervisorFound)
                {
                    // Paragraph fallback: at most 25 paragraphs, or fewer when the document is
                    // shorter. Both searches share the loop, and each stops once its flag is set.
                    int limit = Math.Min(document.Paragraphs.Count, 25);
                    for (int index = 1; index <= limit; index++)
                    {
                        var paragraph = document.Paragraphs[index];
                        string rawText = paragraph.Range.Text ?? StringResources.A();
                        string upperText = CleanText(rawText).ToUpper();

                        if (!titleFound && upperText.Contains(StringResources.Bq()))
                        {
                            // The flag is set before the checks run, so a failed search or check
                            // is not retried on a later paragraph.
                            titleFound = true;
                            try
                            {
                                // Find runs on a duplicate so the paragraph's own range is not
                                // narrowed. A successful Execute shrinks the duplicate to the
                                // match, letting CheckTitleRun measure only the title words.
                                var found = paragraph.Range.Duplicate;
                                found.Find.ClearFormatting();
                                found.Find.Text = StringResources.Bq();
                                found.Find.Forward = true;
                                found.Find.Wrap = Word.WdFindWrap.wdFindStop;
                                object missing = Type.Missing;
                                if (found.Find.Execute(missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing))
                                {
                                    // In this path the expected string itself is passed as the
                                    // text, so the text comparison in CheckTitleRun tests that
                                    // string rather than the paragraph's own words.
                                    CheckTitleRun(found, StringResources.Bq(), records, document);
                                }
                                else
                                {
                                    CheckTitleRun(paragraph.Range, StringResources.Bq(), records, document);
                                }
                            }
                            catch
                            {
                                // If Find throws, the whole paragraph range is checked instead of
                                // the matched words.
                                CheckTitleRun(paragraph.Range, StringResources.Bq(), records, document);
                            }
                        }

                        if (!supervisorFound)
                        {
                            // These tests run on the uppercased cleaned text and use the default
                            // StartsWith and Contains overloads, not the OrdinalIgnoreCase
                            // comparisons used in the table pass.
                            if (upperText.StartsWith(StringResources.bC()) || upperText.Contains(StringResources.bc()) || upperText.Contains(StringResources.bD()) || upperText.Contains(StringResources.bd()) || upperText.Contains(StringResources.H()))
                            {
                                supervisorFound = true;
                                CheckParagraphStyle(paragraph, records);
                            }
                        }
                    }
                }

                if (!titleFound)
                {
                    records.Add(new Record(
                        StringResources.i(),
                        StringResources.A(),
                        StringResources.bE(),
                        StringResources.be(),
                        StringResources.Bq(),
                        StringResources.bF(), StringResources.A()));
                }

                if (!supervisorFound)
                {
                    records.Add(new Record(
                        StringResources.i(),
                        StringResources.A(),
                        StringResources.bf(),
                        StringResources.bG(),
                        StringResources.bg(),
                        StringResources.bH(), StringResources.A()));
                }
            }
            catch { }
        }

        /// <summary>
        /// Checks each non-empty paragraph in the range whose lowercased text contains all three of
        /// bh, bI and bi. For each such paragraph it may add records from two regex matches, plus
        /// checks for italics, a size of 14 ± 0.5 pt, and right or centred alignment. Paragraphs
        /// lacking any of the three substrings are ignored.
        /// </summary>
        private static void CheckCaptions(Word.Range range, System.Collections.Generic.List<Record> records)
        {
            try
            {
                foreach (Word.Paragraph paragraph in range.Paragraphs)
                {
                    string text = CleanText(paragraph.Range.Text).Trim();
                    if (!string.IsNullOrEmpty(text))
                    {
                        string lower = text.ToLower();
                        if (lower.Contains(StringResources.bh()) && lower.Contains(StringResources.bI()) && lower.Contains(StringResources.bi()))
                        {
                            // Group 1 of each match is joined with resource strings to build the
                            // description and the suggested replacement, so both patterns must
                            // define at least one capture group.
                            var firstMatch = System.Text.RegularExpressions.Regex.Match(text, StringResources.bJ(), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                            if (firstMatch.Success)
                            {
                                records.Add(new Record(
                                    StringResources.BR(), 
                                    firstMatch.Value,
                                    StringResources.bj(),
                                    StringResources.bK() + firstMatch.Groups[1].Value + StringResources.bk(),
                                    StringResources.bL() + firstMatch.Groups[1].Value,
                                    firstMatch.Value, StringResources.A()));
                            }

                            var secondMatch = System.Text.RegularExpressions.Regex.Match(text, StringResources.bl(), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                            if (secondMatch.Success)
                            {
                                records.Add(new Record(
                                    StringResources.BR(),
                                    secondMatch.Value,
                                    StringResources.bM(),
                                    StringResources.bm() + secondMatch.Groups[1].Value + StringResources.bk(),
                                    StringResources.bN() + secondMatch.Groups[1].Value,
                                    secondMatch.Value, StringResources.A()));
                            }

                            // An Italic value of 0 means the whole paragraph is not italic. Partly
                            // italic captions are not reported.
                            if (paragraph.Range.Font.Italic == 0)
                            {
                                records.Add(new Record(
                                    StringResources.BR(),
                                    text,
                                    StringResources.bn(),
                                    StringResources.bO(),
                                    StringResources.bo(),
                                    StringResources.bP(),
                                    StringResources.A()));
                            }

                            float size = GetFontSize(paragraph.Range);
                            if (size < 13.5f || size > 14.5f)
                            {
                                records.Add(new Record(
                                    StringResources.BR(),
                                    text,
                                    StringResources.bp(),
                                    StringResources.bQ(),
                                    StringResources.bq(),
                                    string.Format(StringResources.BU(), size),
                                    StringResources.A()));
                            }

                            // Left, justified and any other alignment are reported. Only right and
                            // centre pass.
                            if (paragraph.Alignment != Word.WdParagraphAlignment.wdAlignParagraphRight &&
                                paragraph.Alignment != Word.WdParagraphAlignment.wdAlignParagraphCenter)
                            {
                                records.Add(new Record(
                                    StringResources.BR(),
                                    text,
                                    StringResources.bR(),
                                    StringResources.br(),
                                    StringResources.bS(),
                                    StringResources.bs(), StringResources.A()));
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Collects the non-empty paragraphs in the range, stopping at either the marker paragraph
        /// or a line that starts like a supervisor or other stop text. With one collected
        /// paragraph, it must be bold and 14 pt. With several, the last must be bold and 14 pt, and
        /// each earlier one must be non-bold and 14 pt.
        /// </summary>
        private static void CheckAbstractParagraphs(Word.Range range, System.Collections.Generic.List<Record> records)
        {
            try
            {
                var paragraphs = new System.Collections.Generic.List<Word.Paragraph>();
                bool markerFound = false;
                foreach (Word.Paragraph paragraph in range.Paragraphs)
                {
                    string text = CleanText(paragraph.Range.Text).Trim();
                    if (!string.IsNullOrEmpty(text))
                    {
                        // Reaching the marker ends collection, and the marker paragraph itself is
                        // not added to the list.
                        if (text == StringResources.bT() || text.Contains(StringResources.bT()))
                        {
                            markerFound = true;
                            break;
                        }

                        if (text.StartsWith(StringResources.bb(), StringComparison.OrdinalIgnoreCase) || text.StartsWith(StringResources.bC(), StringComparison.OrdinalIgnoreCase) || text.ToLower().StartsWith(StringResources.bt()) || text.ToLower().StartsWith(StringResources.h()) || text.Contains(StringResources.bU()) || text.Contains(StringResources.bu()))
                        {
                            // Stopping here does not set markerFound, so text that reaches a stop
                            // line before the marker also gets the missing-marker record.
                            break;
                        }

                        paragraphs.Add(paragraph);
                    }
                }

                if (!markerFound)
                {
                    // The missing-marker record points at the last collected paragraph, or at the
                    // bV() text when nothing was collected.
                    records.Add(new Record(
                        StringResources.BR(),
                        paragraphs.Count > 0 ? CleanText(paragraphs[paragraphs.Count - 1].Range.Text).Trim() : StringResources.bV(),
                        StringResources.bv(),
                        StringResources.bW(),
                        StringResources.bT(),
                        StringResources.bw(), StringResources.A()));
                }

                if (paragraphs.Count == 1)
                {
                    Word.Paragraph single = paragraphs[0];
                    string singleText = CleanText(single.Range.Text).Trim();

                    if (single.Range.Font.Bold == 0)
                    {
                        records.Add(new Record(
                            StringResources.BR(),
                            singleText,
                            StringResources.bX(),
                            StringResources.bx(),
                            StringResources.bY(),
                            singleText, StringResources.A()));
                    }

                    float singleSize = GetFontSize(single.Range);
                    if (singleSize < 13.5f || singleSize > 14.5f)
                    {
                        records.Add(new Record(
                            StringResources.BR(),
                            singleText,
                            StringResources.by(),
                            StringResources.bZ(),
                            StringResources.bq(),
                            string.Format(StringResources.BU(), singleSize),
                            StringResources.A()));
                    }
                }
                else if (paragraphs.Count >= 2)
                {
                    // The last collected paragraph is treated as the emphasized line and gets the
                    // same checks as a single paragraph. The loop below checks only the paragraphs
                    // before it.
                    int lastIndex = paragraphs.Count - 1;
                    Word.Paragraph last = paragraphs[lastIndex];
                    string lastText = CleanText(last.Range.Text).Trim();

                    if (last.Range.Font.Bold == 0)
                    {
                        records.Add(new Record(
                            StringResources.BR(),
                            lastText,
                            StringResources.bX(),
                            StringResources.bx(),
                            StringResources.bY(),
                            lastText, StringResources.A()));
                    }

                    float lastSize = GetFontSize(last.Range);
                    if (lastSize < 13.5f || lastSize > 14.5f)
                    {
                        records.Add(new Record(
                            StringResources.BR(),
                            lastText,
                            StringResources.by(),
                            StringResources.bZ(),
                            StringResources.bq(),
                            string.Format(StringResources.BU(), lastSize),
                            StringResources.A()));
                    }

                    for (int i = 0; i < lastIndex; i++)
                    {
                        Word.Paragraph item = paragraphs[i];
                        string itemText = CleanText(item.Range.Text).Trim();

                        // Here any Bold value other than 0 is reported, including a partly bold
                        // paragraph.
                        if (item.Range.Font.Bold != 0)
                        {
                            records.Add(new Record(
                                StringResources.BR(),
                                itemText,
                                StringResources.by(),
                                StringResources.bz(),
                                StringResources.CA(),
                                itemText, StringResources.A()));
                        }

                        // Unlike the single and last paragraphs, the size here is read straight
                        // from Font.Size without GetFontSize's per-character fallback.
                        float itemSize = item.Range.Font.Size;
                        if (itemSize < 13.5f || itemSize > 14.5f)
                        {
                            records.Add(new Record(
                                StringResources.BR(),
                                itemText,
                                StringResources.by(),
                                StringResources.Ca(),
                                StringResources.bq(),
                                string.Format(StringResources.BU(), itemSize),
                                StringResources.A()));
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Checks one supervisor paragraph and adds a record for each of five findings: a forbidden
        /// prefix, a date match, a number match, a size outside 14 ± 0.5 pt, and any italic or
        /// bold.
        /// </summary>
        private static void CheckParagraphStyle(Word.Paragraph paragraph, System.Collections.Generic.List<Record> records)
        {
            try
            {
                string text = CleanText(paragraph.Range.Text).Trim();

                if (text.StartsWith(StringResources.g(), StringComparison.OrdinalIgnoreCase) || text.StartsWith(StringResources.H(), StringComparison.OrdinalIgnoreCase) || text.StartsWith(StringResources.CB(), StringComparison.OrdinalIgnoreCase))
                {
                    records.Add(new Record(
                        StringResources.BR(), 
                        text.Length > 20 ? text.Substring(0, 20) : text,
                        StringResources.bf(),
                        StringResources.Cb(),
                        StringResources.CC(),
                        text, StringResources.A()));
                }

                var dateMatch = System.Text.RegularExpressions.Regex.Match(text, StringResources.Cc());
                if (dateMatch.Success)
                {
                    // The three captured date parts are reordered or joined through the CD()
                    // format string. The result is used both in the description and as the
                    // suggested text.
                    string first = dateMatch.Groups[1].Value;
                    string second = dateMatch.Groups[2].Value;
                    string third = dateMatch.Groups[3].Value;
                    string formatted = string.Format(StringResources.CD(), first, second, third);

                    records.Add(new Record(
                        StringResources.BR(),
                        dateMatch.Value,
                        StringResources.Cd(),
                        StringResources.CE() + formatted + StringResources.bk(),
                        formatted,
                        dateMatch.Value, StringResources.A()));
                }

                var numberMatch = System.Text.RegularExpressions.Regex.Match(text, StringResources.Ce(), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                if (numberMatch.Success)
                {
                    records.Add(new Record(
                        StringResources.BR(),
                        numberMatch.Value,
                        StringResources.CF(),
                        StringResources.Cf() + numberMatch.Groups[1].Value + StringResources.bk(),
                        StringResources.CG() + numberMatch.Groups[1].Value,
                        numberMatch.Value, StringResources.A()));
                }

                // The size is read directly from Font.Size, so a paragraph with mixed sizes yields
                // Word's undefined value and fails the range test.
                float size = paragraph.Range.Font.Size;
                if (size < 13.5f || size > 14.5f)
                {
                    records.Add(new Record(
                        StringResources.BR(), 
                        text,
                        StringResources.Cg(),
                        StringResources.CH(),
                        StringResources.bq(),
                        string.Format(StringResources.BU(), size), StringResources.A()));
                }

                // Any non-zero value is reported, so partial italic or bold counts as well as
                // full.
                if (paragraph.Range.Font.Italic != 0 || paragraph.Range.Font.Bold != 0)
                {
                    records.Add(new Record(
                        StringResources.BR(), 
                        text,
                        StringResources.Cg(), 
                        StringResources.Ch(), 
                        StringResources.CI(),
                        StringResources.Ci(), StringResources.A()));
                }
            }
            catch { }
        }
    }
}
