/*
 * Appends an audit report to the end of a Word document: a page break, a centred title, an info
 * line with the unit label and current time, a five-column table with one row per Record, and a
 * footer note. The whole appended block is then bookmarked. Each step re-reads doc.Content and
 * collapses it to its end, so every insertion lands after the one before it. Any exception is
 * swallowed, so callers get no error signal. The private nested classes provide half-open
 * position-range lookups and a line-by-line regex scanner. The scanner turns matches into Record
 * entries in a shared buffer and drops duplicates through a set that lives on the scanner.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Localization;
using Word = Microsoft.Office.Interop.Word;

namespace App.Formatting
{
    /// <summary>
    /// 文档审查：将审查结果汇总为Word表格插入文档末尾
    /// </summary>
    public partial class DocumentAuditor
    {
        /// <summary>
        /// 将审查结果导出为Word表格，插入文档末尾
        /// </summary>
        /// <param name="doc">Word文档</param>
        /// <param name="records">结果列表</param>
        public static void FillReportTable(Word.Document doc, List<Record> records)
        {
            // With no document or no records nothing is inserted at all: no page break, table or
            // bookmark.
            if (doc == null || records == null || records.Count == 0) return;

            // The catch-all below means a failure part-way leaves whatever was already appended in
            // place, with no bookmark added.
            try
            {
                // ClearMarks runs before anything is inserted, so it acts only on the document as
                // it stood before the report.
                ClearMarks(doc);

                Word.Range rng = doc.Content;

                // 在文档末尾插入分页符 + 标题段落 + 表格 + 说明
                rng.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                // Captured before the break is inserted, so the bookmark created at the end starts
                // at the break and covers the whole appended block.
                int pageBreakPos = rng.Start; // 记录分页符位置
                rng.InsertBreak(Word.WdBreakType.wdPageBreak);

                // ---- 插入标题段落 ----
                rng = doc.Content;
                // A fresh doc.Content range is used because the earlier range does not reach the
                // new document end. InsertAfter on the collapsed range expands it over the
                // inserted text, so the font and paragraph settings below apply to the title.
                rng.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                string titleText = PageSettings.IsImperial() ? StringResources.ReportTitleImperial() : StringResources.ReportTitle();
                rng.InsertAfter(titleText);
                rng.Font.Name = StringResources.GetString553();
                rng.Font.Size = 13;
                rng.Font.Bold = 1;
                rng.Font.Color = Word.WdColor.wdColorDarkBlue;
                rng.Font.Scaling = 100;
                rng.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                rng.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                rng.ParagraphFormat.SpaceBefore = 12f;
                rng.ParagraphFormat.SpaceAfter = 3f;
                rng.ParagraphFormat.LineUnitBefore = 0;
                rng.ParagraphFormat.LineUnitAfter = 0;

                // 插入日期行
                rng = doc.Content;
                rng.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                // The resource format receives the unit label as argument 0 and the current local
                // time, formatted with the resource date format, as argument 1.
                string dateStr = string.Format(StringResources.ReportInfoFormat(), PageSettings.UnitLabel(), DateTime.Now.ToString(StringResources.ReportDateFormat()));
                rng.InsertAfter(dateStr);
                rng.Font.Name = StringResources.GetString553();
                rng.Font.Size = 10;
                rng.Font.Bold = 0;
                rng.Font.Color = Word.WdColor.wdColorBlack;
                rng.Font.Scaling = 100;
                rng.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                rng.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                rng.ParagraphFormat.SpaceBefore = 0f;
                rng.ParagraphFormat.SpaceAfter = 6f;
                rng.ParagraphFormat.LineUnitBefore = 0;
                rng.ParagraphFormat.LineUnitAfter = 0;

                // ---- 插入表格 ----
                rng = doc.Content;
                rng.Collapse(Word.WdCollapseDirection.wdCollapseEnd);

                // One header row plus one row per record, so 3 records give a 4 x 5 table.
                int rowCount = records.Count + 1; // +1 表头行
                int colCount = 5;

                Word.Table table = doc.Tables.Add(rng, rowCount, colCount);
                Word.PageSetup ps = doc.PageSetup;
                float contentWidth = ps.PageWidth - ps.LeftMargin - ps.RightMargin;
                // Width is in points, page width minus both side margins. Any result under 350 is
                // replaced by the fixed 453.54 so the column split below still has a usable base.
                if (contentWidth < 350f) contentWidth = 453.54f;
                table.Rows.Alignment = Word.WdRowAlignment.wdAlignRowCenter;
                table.Rows.LeftIndent = 0f;
                // Auto-fit is turned off so Word does not resize the columns away from the point
                // widths assigned below.
                table.AllowAutoFit = false;
                table.PreferredWidthType = Word.WdPreferredWidthType.wdPreferredWidthPoints;
                table.PreferredWidth = contentWidth;
                table.Rows.HeightRule = Word.WdRowHeightRule.wdRowHeightAuto;
                table.Range.Font.Name = StringResources.GetString553();
                table.Range.Font.Size = 10;
                table.Range.Font.Scaling = 100;
                table.Range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                table.Range.ParagraphFormat.SpaceBefore = 2f;
                table.Range.ParagraphFormat.SpaceAfter = 2f;
                table.Range.ParagraphFormat.LineUnitBefore = 0;
                table.Range.ParagraphFormat.LineUnitAfter = 0;
                table.Range.ParagraphFormat.LeftIndent = 0;
                table.Range.ParagraphFormat.RightIndent = 0;
                table.Range.ParagraphFormat.FirstLineIndent = 0;
                table.Range.ParagraphFormat.CharacterUnitFirstLineIndent = 0f;

                // 设置列宽（单位：磅）
                float c1 = (float)Math.Round(contentWidth * 0.065f, 1); // 序号
                float c2 = (float)Math.Round(contentWidth * 0.115f, 1);
                float c3 = (float)Math.Round(contentWidth * 0.35f, 1);
                float c4 = (float)Math.Round(contentWidth * 0.235f, 1);
                // The last column takes the remainder, so all five widths sum to contentWidth
                // despite rounding. For 453.54: c1=29.5, c2=52.2, c3=158.7, c4=106.6, which sum to
                // 347.0, leaving c5=106.54.
                float c5 = contentWidth - (c1 + c2 + c3 + c4);
                float[] colWidths = new float[] { c1, c2, c3, c4, c5 };
                // Each column is set in its own try, so a column Word rejects keeps its default
                // width and the others are still set.
                for (int ci = 1; ci <= 5; ci++)
                {
                    try
                    {
                        table.Columns[ci].PreferredWidthType = Word.WdPreferredWidthType.wdPreferredWidthPoints;
                        table.Columns[ci].PreferredWidth = colWidths[ci - 1];
                        table.Columns[ci].Width = colWidths[ci - 1];
                    }
                    catch { }
                }

                // ---- 填充表头 ----
                table.Cell(1, 1).Range.Text = StringResources.HeaderNumber();
                table.Cell(1, 2).Range.Text = StringResources.HeaderType();
                table.Cell(1, 3).Range.Text = StringResources.HeaderName();
                table.Cell(1, 4).Range.Text = StringResources.HeaderFile();
                table.Cell(1, 5).Range.Text = StringResources.HeaderNote();

                // HeadingFormat -1 (true) makes Word repeat row 1 at the top of each page when the
                // table spans pages.
                try { table.Rows[1].HeadingFormat = -1; } catch { }
                try { table.Rows[1].HeightRule = Word.WdRowHeightRule.wdRowHeightAuto; } catch { }

                for (int ci = 1; ci <= 5; ci++)
                {
                    Word.Cell hc = table.Cell(1, ci);
                    hc.Range.Font.Bold = 1;
                    hc.Range.Font.Name = StringResources.GetString553();
                    hc.Range.Font.Size = 10;
                    hc.Range.Font.Scaling = 100;
                    hc.Range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                    hc.Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                    hc.Range.Shading.BackgroundPatternColor = (Word.WdColor)0xF5EBE1; // 柔和淡蓝背景
                    // Widths are applied again per header cell, each in its own try, so one
                    // failing cell does not stop the loop.
                    try { hc.PreferredWidthType = Word.WdPreferredWidthType.wdPreferredWidthPoints; hc.PreferredWidth = colWidths[ci - 1]; hc.Width = colWidths[ci - 1]; } catch { }
                }

                // ---- 填充数据行 ----
                for (int i = 0; i < records.Count; i++)
                {
                    Record r = records[i];
                    // Rows are 1-based and row 1 is the header, so records[0] goes to row 2 and is
                    // numbered "1".
                    int ri = i + 2; // 表格行号
                    try
                    {
                        // Keeps each record's row on a single page instead of letting it split
                        // across a page break.
                        table.Rows[ri].AllowBreakAcrossPages = 0;
                        table.Rows[ri].HeightRule = Word.WdRowHeightRule.wdRowHeightAuto;
                    }
                    catch { }

                    // 截取过长文本
                    string shortName = TruncateText(r.Desc(), 80);
                    string shortFile = TruncateText(r.Expected(), 60);
                    string shortBasis = TruncateText(r.Actual(), 60);

                    table.Cell(ri, 1).Range.Text = (i + 1).ToString();
                    table.Cell(ri, 2).Range.Text = r.Code();
                    table.Cell(ri, 3).Range.Text = shortName;
                    table.Cell(ri, 4).Range.Text = shortFile;
                    table.Cell(ri, 5).Range.Text = shortBasis;

                    table.Cell(ri, 1).Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                    table.Cell(ri, 2).Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                    table.Cell(ri, 3).Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphLeft;
                    table.Cell(ri, 4).Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphLeft;
                    table.Cell(ri, 5).Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphLeft;

                    // 类型标签加粗着色
                    Word.Range typeRng = table.Cell(ri, 2).Range;
                    // Bold applies to the whole type cell, and the colour below is set on the same
                    // range.
                    typeRng.Font.Bold = 1;
                    // Records whose Type is one of the three configured categories get red; all
                    // others get the colour value 0xC80000.
                    if (r.Type() == StringResources.CategoryPrimary() || r.Type() == StringResources.CategorySecondary() || r.Type() == StringResources.CategoryTertiary())
                        typeRng.Font.Color = Word.WdColor.wdColorRed;
                    else
                        typeRng.Font.Color = (Word.WdColor)0xC80000;
                }

                // Borders are enabled once, after all cells are filled, and cover the whole table.
                table.Borders.Enable = 1;
                // 设置单元格内边距
                try
                {
                    // Padding is set in its own try, so a failure here still lets the footer note
                    // and bookmark be added.
                    table.TopPadding = 4f;
                    table.BottomPadding = 4f;
                    table.LeftPadding = 6f;
                    table.RightPadding = 6f;
                }
                catch { }

                // ---- 表格结束后插入说明文字 ----
                rng = doc.Content;
                rng.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                // Appended after the table in a smaller 9.5 pt font, left aligned.
                rng.InsertAfter(StringResources.ReportFooterNote());
                rng.Font.Name = StringResources.GetString553();
                rng.Font.Size = 9.5f;
                rng.Font.Bold = 0;
                rng.Font.Scaling = 100;
                rng.Font.Color = Word.WdColor.wdColorBlack;
                rng.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                rng.ParagraphFormat.SpaceBefore = 4f;
                rng.ParagraphFormat.SpaceAfter = 12f;
                rng.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphLeft;

                // ---- 设置书签，覆盖从分页符到文档末尾的范围 ----
                int tableEnd = doc.Content.End;
                Word.Range bookmarkRange = doc.Range(pageBreakPos, tableEnd);
                Word.Bookmarks bookmarks = doc.Bookmarks;
                string bookmarkName = StringResources.ReportBookmarkName();
                // Word moves an existing bookmark of the same name to the new range, so repeated
                // reports leave the name on the latest block.
                bookmarks.Add(bookmarkName, bookmarkRange);
            }
            catch { }
        }

        /// <summary>
        /// Returns the placeholder for null or empty input and the input itself when it fits.
        /// Otherwise it keeps maxLen - 3 characters plus the ellipsis resource, so a 100-character
        /// string with maxLen 80 keeps 77 characters. maxLen must be at least 3 for Substring not
        /// to throw.
        /// </summary>
        private static string TruncateText(string s, int maxLen)
        {
            if (string.IsNullOrEmpty(s)) return StringResources.EmptyPlaceholder();
            if (s.Length <= maxLen) return s;
            return s.Substring(0, maxLen - 3) + StringResources.Ellipsis();
        }

        /// <summary>
        /// 清除文档的高亮与字体颜色。
        /// </summary>
        public static void ClearHighlight(Word.Document doc)
        {
            if (doc == null) return;
            try
            {
                // Resets highlight and colour on every character, including the coloured type
                // labels of a report table already in the document, then runs ClearMarks.
                doc.Content.HighlightColorIndex = Word.WdColorIndex.wdNoHighlight;
                doc.Content.Font.Color = Word.WdColor.wdColorAutomatic;
                ClearMarks(doc);
            }
            catch { }
        }

        /// <summary>
        /// Holds half-open [Item1, Item2) position intervals. Contains scans them linearly, so (10,
        /// 20) contains 10 and 19 but not 20. Ranges must be assigned before Contains is called.
        /// </summary>
        private sealed class BreakRanges
        {
            public List<Tuple<int, int>> Ranges;

            public bool Contains(int position)
            {
                for (int i = 0; i < Ranges.Count; i++)
                {
                    if (position >= Ranges[i].Item1 && position < Ranges[i].Item2) return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Same half-open test as BreakRanges over its own list: (5, 8) matches 5, 6 and 7.
        /// </summary>
        private sealed class SkipRanges
        {
            public List<Tuple<int, int>> Ranges;

            public bool Contains(int position)
            {
                for (int i = 0; i < Ranges.Count; i++)
                {
                    if (position >= Ranges[i].Item1 && position < Ranges[i].Item2) return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Shared list that every MatchHandler of a scanner appends its Records to.
        /// </summary>
        private sealed class EntryBuffer
        {
            public List<Record> Entries;
        }

        private sealed class PatternScanner
        {
            public EntryBuffer EntryBuffer;
            public Regex ItemPattern;
            public Regex ItemPatternMultiline;
            public Regex NumberPattern;
            public Regex NumberAltPattern;
            public Regex CodePattern;
            public Regex CodeAltPattern;
            /// <summary>
            /// Persists across ScanText calls on the same scanner, so a value found once is not
            /// recorded again from another source text or pattern.
            /// </summary>
            public HashSet<string> SeenValues;

            public void ScanText(string text, string source)
            {
                // A single holder is shared by all line handlers of this call, so every Record
                // from it carries the same source.
                SourceHolder holder = new SourceHolder();
                holder.Source = source;
                if (string.IsNullOrEmpty(text)) return;

                string[] lines = text.Split(new char[] { '\r', '\n', '\u0007' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string rawLine in lines)
                {
                    MatchHandler handler = new MatchHandler();
                    handler.Source = holder;
                    handler.Owner = this;
                    handler.Entries = EntryBuffer;
                    handler.Line = rawLine.Trim();
                    // A trimmed line is skipped if it is empty, starts with either of two resource
                    // prefixes, or contains any of four resource strings.
                    if (string.IsNullOrEmpty(handler.Line)
                        || handler.Line.StartsWith(StringResources.GetString398())
                        || handler.Line.StartsWith(StringResources.GetString399())
                        || handler.Line.Contains(StringResources.GetString447())
                        || handler.Line.Contains(StringResources.ExcludedText1())
                        || handler.Line.Contains(StringResources.GetString448())
                        || handler.Line.Contains(StringResources.ExcludedText2()))
                        continue;

                    // Patterns run in this fixed order. Because of SeenValues, a value matched by
                    // several patterns is recorded only once, with the kind of the first pattern
                    // that matched it.
                    handler.ProcessMatches(ItemPattern, StringResources.ItemKind(), false);
                    handler.ProcessMatches(ItemPatternMultiline, StringResources.ItemKind(), true);
                    handler.ProcessMatches(NumberPattern, StringResources.NumberKind(), false);
                    handler.ProcessMatches(NumberAltPattern, StringResources.NumberAltKind(), false);
                    handler.ProcessMatches(CodePattern, StringResources.CodeKind(), false);
                    handler.ProcessMatches(CodeAltPattern, StringResources.CodeAltKind(), false);
                }
            }

            /// <summary>
            /// Wraps the source string so the per-line handlers share one reference to it.
            /// </summary>
            private sealed class SourceHolder
            {
                public string Source;
            }

            /// <summary>
            /// Created fresh for each line. It carries the trimmed line plus references to the
            /// scanner's set and buffer.
            /// </summary>
            private sealed class MatchHandler
            {
                public SourceHolder Source;
                public PatternScanner Owner;
                public EntryBuffer Entries;
                public string Line;

                /// <summary>
                /// For each match, the trimmed match text is the dedup key. The label prefix is a
                /// fixed resource when multiline is true, otherwise group 1 uppercased. Group 2,
                /// trimmed, follows the separator. A group the pattern lacks yields an empty string
                /// rather than an error.
                /// </summary>
                public void ProcessMatches(Regex pattern, string kind, bool multiline)
                {
                    foreach (Match m in pattern.Matches(Line))
                    {
                        string value = m.Value.Trim();
                        if (Owner.SeenValues.Contains(value)) continue;
                        Owner.SeenValues.Add(value);
                        string prefix = multiline ? StringResources.MultilinePrefix() : m.Groups[1].Value.ToUpper();
                        string detail = m.Groups[2].Value.Trim();
                        string description = prefix + StringResources.Separator() + detail;
                        // Each Record gets the primary category, the value in two argument
                        // positions, the pattern's kind, the built description and the source text
                        // name.
                        Entries.Entries.Add(new Record(StringResources.CategoryPrimary(), value, StringResources.RecordLabel(), kind, description, value, Source.Source));
                    }
                }
            }
        }
    }
}
