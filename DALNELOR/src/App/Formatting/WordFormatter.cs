/*
 * Reformats Word documents through the Office interop object model. It can normalize a heading and
 * the short list that follows it, italicize text that follows a marker, replace text, fit table
 * widths to the page, prune empty paragraphs, and adjust line spacing so a heading lands on the
 * same page as its table. Most methods take an open Document, edit live Range and Paragraph
 * objects in place, and wrap each COM call in try/catch so a failing step is skipped instead of
 * thrown. Text is matched against StringResources entries and cleaned with DocumentAuditor
 * helpers, and the layout of two special table kinds is handed to DocumentFormatter.
 * FitContentToOnePage reports its outcome through the static LayoutFitted flag as well as its
 * return value, and the MatchesRule predicates classify Record objects by their Code, Type and
 * Desc text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Localization;
using Microsoft.Office.Interop.Word;
using Application = Microsoft.Office.Interop.Word.Application;
using Word = Microsoft.Office.Interop.Word;
using System.Drawing;
using System;

namespace App.Formatting
{
    /// <summary>
    /// Logica pentru formatarea tabelelor si a paragrafelor din documentele Word.
    /// </summary>
    public partial class WordFormatter
    {
        /// <summary>
        /// Points per millimetre, 72 / 25.4; for example 15 mm (1.5 cm) is about 42.52 points.
        /// </summary>
        public const float MillimetersToPoints = 2.83465f;
        /// <summary>
        /// Static outcome of FitContentToOnePage, shared by all callers. It is set to false when
        /// the heading and table end up on one page and to true once every spacing attempt has
        /// failed. It is left untouched when no table, heading or body paragraph is found, so it
        /// can still hold the value from an earlier document.
        /// </summary>
        public static bool LayoutFitted;

        /// <summary>
        /// Convenience overload that uses FormatFlags.Default.
        /// </summary>
        public static int FormatDocument(Word.Document document)
        {
            return FormatDocument(document, FormatFlags.Default);
        }

        public static int FormatDocument(Word.Document document, FormatFlags flags)
        {
            // Delegates to the three-argument overload with null as the middle argument.
            return FormatDocument(document, null, flags);
        }

        /// <summary>
        /// Finds the first paragraph among the opening non-table paragraphs that starts with one of
        /// four resource prefixes, then formats either text inline after a separator or the short
        /// list of paragraphs below it. Which edits run depends on records, keywords and flags. It
        /// returns true when at least one property or character was actually changed. Any exception
        /// ends the work early and returns whatever changes were already made.
        /// </summary>
        public static bool ApplyHeadingFormatting(Word.Document document, System.Collections.Generic.HashSet<string> keywords, System.Collections.Generic.List<Record> records, FormatFlags flags)
        {
            // A null document returns false before any COM access.
            if (document == null) return false;
            bool changed = false;
            try
            {
                // Collects candidate paragraphs in document order, skipping those inside tables,
                // so every later index (heading and items) refers to this filtered list and not to
                // document.Paragraphs.
                System.Collections.Generic.List<Word.Paragraph> paragraphs = new System.Collections.Generic.List<Word.Paragraph>();
                int count = 0;
                foreach (Word.Paragraph paragraph in document.Paragraphs)
                {
                    // If the table check throws, the catch falls through and the paragraph is kept
                    // as a candidate.
                    try { if (paragraph.Range.Tables.Count > 0) continue; } catch { }
                    paragraphs.Add(paragraph);
                    count++;
                    // Only the first 50 non-table paragraphs are scanned, so a heading further
                    // down is not found.
                    if (count >= 50) break;
                }
                Word.Paragraph heading = null;
                int headingIndex = -1;
                // The first match wins, compared case-insensitively after DocumentAuditor
                // normalization and trimming.
                for (int i = 0; i < paragraphs.Count; i++)
                {
                    Word.Paragraph candidate = paragraphs[i];
                    string candidateText = DocumentAuditor.NormalizeText(candidate.Range.Text).Trim();
                    if (candidateText.StartsWith(StringResources.GetString602(), StringComparison.OrdinalIgnoreCase) || candidateText.StartsWith(StringResources.GetString603(), StringComparison.OrdinalIgnoreCase)
                        || candidateText.StartsWith(StringResources.GetString604(), StringComparison.OrdinalIgnoreCase) || candidateText.StartsWith(StringResources.GetString605(), StringComparison.OrdinalIgnoreCase))
                    {
                        heading = candidate;
                        headingIndex = i;
                        break;
                    }
                }
                // With no heading there is nothing to format, and no changes are made.
                if (heading == null)
                {
                    return false;
                }
                string headingText = DocumentAuditor.NormalizeText(heading.Range.Text).Trim();
                // inlineText stays at the default string unless a separator is found with at least
                // one character after it.
                string inlineText = StringResources.GetDefaultString();
                int separatorIndex = headingText.IndexOf(StringResources.GetString295());
                // IndexOf finds the first separator. A separator in the last position is ignored
                // because nothing follows it, and Substring skips exactly one character past the
                // separator's start.
                if (separatorIndex >= 0 && separatorIndex < headingText.Length - 1)
                {
                    inlineText = headingText.Substring(separatorIndex + 1).Trim();
                }
                System.Collections.Generic.List<Word.Paragraph> items = new System.Collections.Generic.List<Word.Paragraph>();
                // Looks at up to 15 paragraphs after the heading, clipped to the collected list.
                // For example, with headingIndex 3 and 10 collected paragraphs, j runs from 4 to
                // 9.
                for (int j = headingIndex + 1; j <= System.Math.Min(headingIndex + 15, paragraphs.Count - 1); j++)
                {
                    Word.Paragraph itemParagraph = paragraphs[j];
                    string itemText = DocumentAuditor.NormalizeText(itemParagraph.Range.Text).Trim();
                    // Empty paragraphs are skipped, so they neither end the list nor count as
                    // items.
                    if (!string.IsNullOrEmpty(itemText))
                    {
                        string lowerText = itemText.ToLower();
                        // The list stops before a paragraph containing any of four lowercase
                        // resource strings, or before one longer than 80 characters that lacks
                        // either item prefix. Long paragraphs that do carry an item prefix still
                        // count as items.
                        if (lowerText.Contains(StringResources.GetString622()) || lowerText.Contains(StringResources.GetString623()) || lowerText.Contains(StringResources.GetString624()) || lowerText.Contains(StringResources.GetString96()) || (itemText.Length > 80 && !itemText.StartsWith(StringResources.GetString398()) && !itemText.StartsWith(StringResources.GetString399())))
                        {
                            break;
                        }
                        items.Add(itemParagraph);
                        // A paragraph ending with the terminating resource string is included and
                        // then ends the list.
                        if (itemText.EndsWith(StringResources.GetString456()))
                        {
                            break;
                        }
                    }
                }
                // With records null, all three switches are on. Otherwise each needs a non-null
                // keyword set containing the listed resource strings, and a null keywords disables
                // them all.
                bool removePeriod = records == null || (keywords != null && keywords.Contains(StringResources.GetString611()));
                // The Alignment flag only counts when keywords is non-null, because it is inside
                // the keywords null check.
                bool alignText = records == null || (keywords != null && (keywords.Contains(StringResources.GetString619()) || keywords.Contains(StringResources.GetString630()) || (flags & FormatFlags.Alignment) != 0));
                bool formatItems = records == null || (keywords != null && (keywords.Contains(StringResources.GetString633()) || keywords.Contains(StringResources.GetString615()) || keywords.Contains(StringResources.GetString627()) || keywords.Contains(StringResources.GetString630())));
                // Inline text longer than three characters takes priority: the heading alone is
                // formatted and the method returns, even if list items were found. For example, a
                // 4-character inline text qualifies but a 3-character one does not.
                if (!string.IsNullOrEmpty(inlineText) && inlineText.Length > 3)
                {
                    if (alignText)
                    {
                        // Each property is written only when it differs, so changed reports real
                        // edits and unchanged documents are left untouched.
                        if (heading.Alignment != WdParagraphAlignment.wdAlignParagraphJustify)
                        {
                            heading.Alignment = WdParagraphAlignment.wdAlignParagraphJustify;
                            changed = true;
                        }
                        if (heading.Format.LeftIndent != 0f)
                        {
                            heading.Format.LeftIndent = 0f;
                            changed = true;
                        }
                        if (heading.Format.RightIndent != 0f)
                        {
                            heading.Format.RightIndent = 0f;
                            changed = true;
                        }
                    }
                    // The test uses the trimmed inline text, but the deletion below works on the
                    // raw range text, which still contains the paragraph mark.
                    if (removePeriod && inlineText.EndsWith(StringResources.GetString456()))
                    {
                        string rawText = heading.Range.Text ?? StringResources.GetDefaultString();
                        int periodIndex = -1;
                        // Walks back from the end past paragraph marks, cell marks, spaces and
                        // tabs. Only if the first other character is '.' is its index kept, so a
                        // period followed by other text is left alone.
                        for (int k = rawText.Length - 1; k >= 0; k--)
                        {
                            char c = rawText[k];
                            if (c == '\r' || c == '\n' || c == '\a' || c == ' ' || c == '\t') continue;
                            if (c == '.') { periodIndex = k; }
                            break;
                        }
                        if (periodIndex >= 0)
                        {
                            // Converts the string index to a document position by adding it to
                            // Range.Start, assuming one text character per document position.
                            int position = heading.Range.Start + periodIndex;
                            Word.Range periodRange = document.Range(position, position + 1);
                            // The one-character range is re-read and compared before deleting, so
                            // a mismatch between string index and document position deletes
                            // nothing.
                            if (periodRange.Text == StringResources.GetString456())
                            {
                                periodRange.Delete(System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                                changed = true;
                            }
                        }
                    }
                    // Returns here, so the single-item and multi-item branches never run when
                    // inline text was handled.
                    return changed;
                }
                // One item following the heading gets the same justification and trailing-period
                // removal, with no prefix or indent added.
                if (items.Count == 1)
                {
                    Word.Paragraph single = items[0];
                    string singleText = DocumentAuditor.NormalizeText(single.Range.Text).Trim();
                    // Only the heading's left indent and the item's right indent are cleared here,
                    // unlike the other two branches.
                    if (alignText)
                    {
                        if (heading.Alignment != WdParagraphAlignment.wdAlignParagraphJustify)
                        {
                            heading.Alignment = WdParagraphAlignment.wdAlignParagraphJustify;
                            changed = true;
                        }
                        if (heading.Format.LeftIndent != 0f)
                        {
                            heading.Format.LeftIndent = 0f;
                            changed = true;
                        }
                        if (single.Alignment != WdParagraphAlignment.wdAlignParagraphJustify)
                        {
                            single.Alignment = WdParagraphAlignment.wdAlignParagraphJustify;
                            changed = true;
                        }
                        if (single.Format.RightIndent != 0f)
                        {
                            single.Format.RightIndent = 0f;
                            changed = true;
                        }
                    }
                    // Removes the last period of the single item using the same backward scan and
                    // verification as for the heading.
                    if (removePeriod && singleText.EndsWith(StringResources.GetString456()))
                    {
                        string rawText = single.Range.Text ?? StringResources.GetDefaultString();
                        int periodIndex = -1;
                        for (int l = rawText.Length - 1; l >= 0; l--)
                        {
                            char ch = rawText[l];
                            if (ch == '\r' || ch == '\n' || ch == '\a' || ch == ' ' || ch == '\t') continue;
                            if (ch == '.') { periodIndex = l; }
                            break;
                        }
                        if (periodIndex >= 0)
                        {
                            int position = single.Range.Start + periodIndex;
                            Word.Range periodRange = document.Range(position, position + 1);
                            if (periodRange.Text == StringResources.GetString456())
                            {
                                periodRange.Delete(System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                                changed = true;
                            }
                        }
                    }
                    return changed;
                }
                // Zero items with short or no inline text reach none of the branches, so only
                // false or earlier changes are returned.
                if (items.Count >= 2)
                {
                    if (alignText)
                    {
                        if (heading.Alignment != WdParagraphAlignment.wdAlignParagraphJustify)
                        {
                            heading.Alignment = WdParagraphAlignment.wdAlignParagraphJustify;
                            changed = true;
                        }
                        if (heading.Format.LeftIndent != 0f)
                        {
                            heading.Format.LeftIndent = 0f;
                            changed = true;
                        }
                        if (heading.Format.RightIndent != 0f)
                        {
                            heading.Format.RightIndent = 0f;
                            changed = true;
                        }
                    }
                    // 1.5 cm in points (15 mm × 2.83465 ≈ 42.52), the left indent every list item
                    // receives.
                    float itemIndent = 42.519753f;
                    // Items are edited in order, and earlier insertions shift later positions,
                    // which is why each item's Range.Start is read fresh.
                    for (int m = 0; m < items.Count; m++)
                    {
                        Word.Paragraph item = items[m];
                        string itemText = DocumentAuditor.NormalizeText(item.Range.Text).Trim();
                        // The last item gets the closing punctuation and every other item gets the
                        // separator punctuation.
                        bool isLast = m == items.Count - 1;
                        if (alignText)
                        {
                            if (item.Alignment != WdParagraphAlignment.wdAlignParagraphJustify)
                            {
                                item.Alignment = WdParagraphAlignment.wdAlignParagraphJustify;
                                changed = true;
                            }
                        }
                        // Indent is reset when either switch is on. The 2-point and 1-point
                        // tolerances avoid rewriting nearly equal values; for example, a left
                        // indent of 41 points differs by about 1.52 and stays.
                        if (alignText || formatItems)
                        {
                            if (System.Math.Abs(item.LeftIndent - itemIndent) > 2f || System.Math.Abs(item.FirstLineIndent) > 1f)
                            {
                                item.LeftIndent = itemIndent;
                                item.FirstLineIndent = 0f;
                                changed = true;
                            }
                        }
                        if (formatItems)
                        {
                            // Items lacking either accepted prefix get the resource prefix
                            // inserted at their start.
                            if (!itemText.StartsWith(StringResources.GetString398()) && !itemText.StartsWith(StringResources.GetString399()))
                            {
                                item.Range.InsertBefore(StringResources.GetString840());
                                // The local text is updated to match the inserted prefix so the
                                // ending checks below see the same text as the document.
                                itemText = StringResources.GetString840() + itemText;
                                changed = true;
                            }
                            if (!isLast)
                            {
                                // A non-last item that does not end with the separator resource
                                // string either has its final terminator swapped for it or has it
                                // appended.
                                if (!itemText.EndsWith(StringResources.GetString452()))
                                {
                                    if (itemText.EndsWith(StringResources.GetString456()))
                                    {
                                        string rawText = item.Range.Text ?? StringResources.GetDefaultString();
                                        // LastIndexOf finds the last '.' anywhere in the raw text,
                                        // not only a trailing one, and that single character is
                                        // overwritten with the separator string.
                                        int periodIndex = rawText.LastIndexOf('.');
                                        if (periodIndex >= 0)
                                        {
                                            int start = item.Range.Start + periodIndex;
                                            int end = item.Range.Start + periodIndex + 1;
                                            document.Range(start, end).Text = StringResources.GetString452();
                                            changed = true;
                                        }
                                    }
                                    else
                                    {
                                        string rawText = item.Range.Text ?? StringResources.GetDefaultString();
                                        // Inserts before the first paragraph mark or cell mark so
                                        // the punctuation lands inside the paragraph text. With
                                        // neither mark present it goes at the range end.
                                        int markIndex = rawText.IndexOfAny(new char[]
                                        {
                                            '\r',
                                            '\a'
                                        });
                                        int position = markIndex >= 0 ? item.Range.Start + markIndex : item.Range.End;
                                        // Setting Text on a collapsed range inserts without
                                        // replacing anything.
                                        document.Range(position, position).Text = StringResources.GetString452();
                                        changed = true;
                                    }
                                }
                            }
                            else if (!itemText.EndsWith(StringResources.GetString456()))
                            {
                                // On the last item a trailing separator is replaced by the
                                // terminator, and otherwise the terminator is inserted before the
                                // first mark.
                                if (itemText.EndsWith(StringResources.GetString452()))
                                {
                                    string rawText = item.Range.Text ?? StringResources.GetDefaultString();
                                    // The last ';' in the raw text is the character that is
                                    // overwritten.
                                    int semicolonIndex = rawText.LastIndexOf(';');
                                    if (semicolonIndex >= 0)
                                    {
                                        int start = item.Range.Start + semicolonIndex;
                                        int end = item.Range.Start + semicolonIndex + 1;
                                        document.Range(start, end).Text = StringResources.GetString456();
                                        changed = true;
                                    }
                                }
                                else
                                {
                                    string rawText = item.Range.Text ?? StringResources.GetDefaultString();
                                    int markIndex = rawText.IndexOfAny(new char[]
                                    {
                                        '\r',
                                        '\a'
                                    });
                                    int position = markIndex >= 0 ? item.Range.Start + markIndex : item.Range.End;
                                    document.Range(position, position).Text = StringResources.GetString456();
                                    changed = true;
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            // Also reached after an exception, so a partial edit still reports true.
            return changed;
        }

        /// <summary>
        /// Italicizes the text that follows each occurrence of a marker resource string, across
        /// every story type (main text, headers, footers and so on) and every linked range of each
        /// story.
        /// </summary>
        public static void ItalicizeMarkedText(Word.Document document)
        {
            try
            {
                // StoryRanges yields one range per story type, and NextStoryRange follows the
                // further ranges of that type, such as headers of later sections.
                foreach (Word.Range storyRange in document.StoryRanges)
                {
                    Word.Range range = storyRange;
                    while (range != null)
                    {
                        try
                        {
                            // A plain ordinal substring check on the range text skips the slower
                            // Find setup for ranges without the marker.
                            string text = range.Text;
                            if (!string.IsNullOrEmpty(text) && text.IndexOf(StringResources.GetString343(), StringComparison.Ordinal) >= 0)
                            {
                                // Find runs on a duplicate so the story range used for
                                // NextStoryRange is not moved.
                                Word.Range searchRange = range.Duplicate;
                                searchRange.Find.ClearFormatting();
                                searchRange.Find.Text = StringResources.GetString343();
                                searchRange.Find.MatchCase = true;
                                searchRange.Find.Forward = true;
                                // wdFindStop makes Execute return false at the end of the range
                                // instead of wrapping, which ends the loop.
                                searchRange.Find.Wrap = WdFindWrap.wdFindStop;
                                // On each hit Word moves searchRange onto the matched text, so the
                                // ranges below are built from the match.
                                while (searchRange.Find.Execute(Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value,
                                    Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value))
                                {
                                    Word.Range markerRange = searchRange.Duplicate;
                                    // The first three characters of the match form the marker,
                                    // which is kept upright, and the rest of the match becomes
                                    // italic.
                                    markerRange.End = searchRange.Start + 3;
                                    Word.Range textRange = searchRange.Duplicate;
                                    textRange.Start = searchRange.Start + 3;
                                    // Word reports Italic as an int: 0 for off, nonzero for on or
                                    // mixed, and -1 is written to turn it on. Each property is
                                    // written only when needed.
                                    if (markerRange.Font.Italic != 0) markerRange.Font.Italic = 0;
                                    if (textRange.Font.Italic == 0) textRange.Font.Italic = -1;
                                    // Collapsing to the end of the match makes the next Execute
                                    // continue after it, so the same match is not found again in
                                    // an endless loop.
                                    searchRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                                }
                            }
                        }
                        catch { }
                        // An exception while handling one range is caught above, so the walk still
                        // moves on to the next linked range.
                        range = range.NextStoryRange;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns true when the uppercased text contains any of fifteen resource strings or starts
        /// with any of eight others. Null or empty input returns false.
        /// </summary>
        private static bool IsStructuralText(string value)
        {
            if (string.IsNullOrEmpty(value)) return false;
            // Upper-casing makes matches case-insensitive only for resource strings stored in
            // upper case, since Contains and StartsWith below compare the uppercased text
            // directly.
            string text = value.ToUpper();
            return text.Contains(StringResources.GetString296()) || text.Contains(StringResources.GetString297()) || text.Contains(StringResources.GetString298()) || text.Contains(StringResources.GetString299()) || text.Contains(StringResources.GetString300()) || text.Contains(StringResources.GetString465()) || text.Contains(StringResources.GetString467())
                || text.Contains(StringResources.GetString469()) || text.Contains(StringResources.GetString471()) || text.Contains(StringResources.GetString472()) || text.Contains(StringResources.GetString473()) || text.Contains(StringResources.GetString474()) || text.Contains(StringResources.GetString475()) || text.Contains(StringResources.GetString476()) || text.Contains(StringResources.GetString477())
                || text.StartsWith(StringResources.GetString302()) || text.StartsWith(StringResources.GetString303()) || text.StartsWith(StringResources.GetString304()) || text.StartsWith(StringResources.GetString344()) || text.StartsWith(StringResources.GetString478()) || text.StartsWith(StringResources.GetString479()) || text.StartsWith(StringResources.GetString480()) || text.StartsWith(StringResources.GetString481());
        }

        /// <summary>
        /// Replaces every case-sensitive occurrence of old with new_ in the document's main text
        /// using Word Find and Replace. Headers, footers and other stories are not searched.
        /// </summary>
        private static void ReplaceText(Word.Document document, string old, string new_, string filter = null)
        {
            // Empty search text or an identity replacement is a no-op.
            if (string.IsNullOrEmpty(old) || old == new_) return;
            // When filter is given, the Word call is skipped unless old occurs in filter, which
            // lets callers avoid a Find on text already known to be absent.
            if (filter != null && filter.IndexOf(old, StringComparison.Ordinal) < 0) return;
            try
            {
                Word.Range range = document.Content;
                range.Find.ClearFormatting();
                range.Find.Replacement.ClearFormatting();
                range.Find.Text = old;
                range.Find.Replacement.Text = new_;
                // Search settings are set as properties on Find because Execute below passes
                // Missing for them, so these properties are what Word uses.
                range.Find.MatchCase = true;
                range.Find.Forward = true;
                // wdFindContinue together with wdReplaceAll makes the replacement cover the whole
                // main story regardless of where the range starts.
                range.Find.Wrap = WdFindWrap.wdFindContinue;
                object replace = WdReplace.wdReplaceAll;
                // Only the Replace argument is supplied, and every other argument defers to the
                // Find properties set above.
                range.Find.Execute(
                    /* FindText: */ Missing.Value,
                    /* MatchCase: */ Missing.Value,
                    /* MatchWholeWord: */ Missing.Value,
                    /* MatchWildcards: */ Missing.Value,
                    /* MatchSoundsLike: */ Missing.Value,
                    /* MatchAllWordForms: */ Missing.Value,
                    /* Forward: */ Missing.Value,
                    /* Wrap: */ Missing.Value,
                    /* Format: */ Missing.Value,
                    /* ReplaceWith: */ Missing.Value,
                    /* Replace: */ replace,
                    /* MatchKashida: */ Missing.Value,
                    /* MatchDiacritics: */ Missing.Value,
                    /* MatchAlefHamza: */ Missing.Value,
                    /* MatchControl: */ Missing.Value);
            }
            catch { }
        }

        // Case-insensitive variant of ReplaceText
        private static void ReplaceTextIgnoreCase(Word.Document document, string old, string new_, string filter = null)
        {
            if (string.IsNullOrEmpty(old) || old == new_) return;
            // The filter precheck ignores case too, so it agrees with MatchCase set to false
            // below.
            if (filter != null && filter.IndexOf(old, StringComparison.OrdinalIgnoreCase) < 0) return;
            try
            {
                Word.Range range = document.Content;
                range.Find.ClearFormatting();
                range.Find.Replacement.ClearFormatting();
                range.Find.Text = old;
                range.Find.Replacement.Text = new_;
                range.Find.MatchCase = false;
                range.Find.Forward = true;
                range.Find.Wrap = WdFindWrap.wdFindContinue;
                object replace = WdReplace.wdReplaceAll;
                range.Find.Execute(
                    /* FindText: */ Missing.Value,
                    /* MatchCase: */ Missing.Value,
                    /* MatchWholeWord: */ Missing.Value,
                    /* MatchWildcards: */ Missing.Value,
                    /* MatchSoundsLike: */ Missing.Value,
                    /* MatchAllWordForms: */ Missing.Value,
                    /* Forward: */ Missing.Value,
                    /* Wrap: */ Missing.Value,
                    /* Format: */ Missing.Value,
                    /* ReplaceWith: */ Missing.Value,
                    /* Replace: */ replace,
                    /* MatchKashida: */ Missing.Value,
                    /* MatchDiacritics: */ Missing.Value,
                    /* MatchAlefHamza: */ Missing.Value,
                    /* MatchControl: */ Missing.Value);
            }
            catch { }
        }

        /// <summary>
        /// Fits each non-excluded table to the usable width of its section. Notice and inventory
        /// tables with two or more columns get fixed left and right column widths and are passed to
        /// DocumentFormatter; other tables are centered and scaled down only when they overflow.
        /// </summary>
        public static void AdjustTableWidths(Word.Document document)
        {
            // A null document or one without tables is left unchanged.
            if (document == null || document.Tables.Count == 0) return;
            try
            {
                foreach (Word.Table table in document.Tables)
                {
                    // Each table is handled in its own try block, so an error in one table does
                    // not stop the rest.
                    try
                    {
                        if (DocumentAuditor.IsExcludedTable(table)) continue;
                        // The page setup comes from the section holding the start of the table's
                        // range.
                        Word.Section section = table.Range.Sections[1];
                        bool isLandscape = section.PageSetup.Orientation == WdOrientation.wdOrientLandscape;
                        // Usable width is page width minus left and right margins. For example, a
                        // 595.3-point page with 70.87-point margins gives about 453.5 points.
                        float usableWidth = section.PageSetup.PageWidth - section.PageSetup.LeftMargin - section.PageSetup.RightMargin;
                        if (usableWidth < 300f) usableWidth = 453.54f; // fallback A4

                        string tableText = table.Range.Text ?? StringResources.GetDefaultString();
                        // The table kind is chosen by resource strings appearing in the table
                        // text. A table matching both kinds is laid out as a notice table.
                        bool isNoticeTable = tableText.Contains(StringResources.GetString229()) || tableText.Contains(StringResources.GetString137()) || tableText.Contains(StringResources.GetString246());
                        bool isInventoryTable = tableText.Contains(StringResources.GetString420()) || tableText.Contains(StringResources.GetString962());

                        if (isNoticeTable || isInventoryTable)
                        {
                            // A notice or inventory table with fewer than two columns gets no
                            // changes at all.
                            if (table.Columns.Count >= 2)
                            {
                                bool isWideNotice = tableText.Contains(StringResources.GetString137());
                                float minRightWidth = isWideNotice ? 268f : 265f;
                                // Landscape uses a fixed right column of about 388.35 points.
                                // Portrait uses 268 points for the wider notice variant and 265
                                // otherwise.
                                float rightWidth = isLandscape ? 388.34705f : minRightWidth;
                                if (rightWidth < minRightWidth && !isLandscape) rightWidth = minRightWidth;
                                // The left column takes the rest. For example, with the
                                // 453.54-point fallback width and a 265-point right column, the
                                // left column is 188.54 points.
                                float leftWidth = usableWidth - rightWidth;
                                table.Rows.Alignment = Word.WdRowAlignment.wdAlignRowLeft;
                                table.Rows.LeftIndent = 0f;
                                // Autofit is turned off before widths are set so Word does not
                                // resize the columns afterwards.
                                table.AllowAutoFit = false;
                                // Widths are set cell by cell for every row. A row whose first two
                                // cells cannot be addressed is skipped by its catch.
                                for (int rowIdx = 1; rowIdx <= table.Rows.Count; rowIdx++)
                                {
                                    try
                                    {
                                        table.Cell(rowIdx, 1).Width = leftWidth;
                                        table.Cell(rowIdx, 2).Width = rightWidth;
                                    }
                                    catch { }
                                }
                                // Column preferred widths are also set in points so they agree
                                // with the cell widths. This step fails as a whole if the table
                                // has no uniform columns.
                                try
                                {
                                    table.Columns[1].PreferredWidthType = Word.WdPreferredWidthType.wdPreferredWidthPoints;
                                    table.Columns[1].PreferredWidth = leftWidth;
                                    table.Columns[1].Width = leftWidth;
                                    table.Columns[2].PreferredWidthType = Word.WdPreferredWidthType.wdPreferredWidthPoints;
                                    table.Columns[2].PreferredWidth = rightWidth;
                                    table.Columns[2].Width = rightWidth;
                                }
                                catch { }
                                // After the widths are set, the layout helper matching the
                                // detected kind runs, and it receives the orientation.
                                if (isNoticeTable) { try { DocumentFormatter.LayoutTwoColumnTable(table, isLandscape); } catch { } }
                                else if (isInventoryTable) { try { DocumentFormatter.LayoutSplitTable(table, isLandscape); } catch { } }
                            }
                        }
                        else
                        {
                            table.Rows.LeftIndent = 0f;
                            // Other tables are centered with no left indent, and row heights are
                            // set to auto.
                            table.Rows.Alignment = Word.WdRowAlignment.wdAlignRowCenter;
                            try { table.Rows.HeightRule = Word.WdRowHeightRule.wdRowHeightAuto; }
                            catch { }
                            int columns = table.Columns.Count;
                            if (columns > 0)
                            {
                                float totalWidth = 0f;
                                // Widths are stored 1-based to match Word's column indexing, and
                                // slot 0 is unused. A column whose width cannot be read keeps 0
                                // and adds nothing to the total.
                                float[] widths = new float[columns + 1];
                                for (int index = 1; index <= columns; index++)
                                {
                                    try { widths[index] = table.Columns[index].Width; totalWidth += widths[index]; }
                                    catch { }
                                }
                                // Tables are scaled only when they exceed the usable width by more
                                // than 1 point; narrower tables keep their widths.
                                if (totalWidth > usableWidth + 1f)
                                {
                                    // All columns are scaled by one factor to 1 point under the
                                    // usable width. For example, with usable width 453.54 and
                                    // columns of 300 and 250 points, scale = 452.54 / 550 ≈ 0.823,
                                    // giving about 246.8 and 205.7 points.
                                    float scale = (usableWidth - 1f) / totalWidth;
                                    for (int index = 1; index <= columns; index++)
                                    {
                                        try
                                        {
                                            float newWidth = widths[index] * scale;
                                            table.Columns[index].PreferredWidthType = Word.WdPreferredWidthType.wdPreferredWidthPoints;
                                            table.Columns[index].PreferredWidth = newWidth;
                                            table.Columns[index].Width = newWidth;
                                        }
                                        catch { }
                                    }
                                    // The table's preferred width is then pinned to the usable
                                    // width in points.
                                    table.PreferredWidthType = Word.WdPreferredWidthType.wdPreferredWidthPoints;
                                    table.PreferredWidth = usableWidth;
                                }
                                else if (table.PreferredWidthType == Word.WdPreferredWidthType.wdPreferredWidthPercent && table.PreferredWidth > 100f)
                                {
                                    // A fitting table whose percentage preferred width exceeds 100
                                    // is switched to the usable width in points.
                                    table.PreferredWidthType = Word.WdPreferredWidthType.wdPreferredWidthPoints;
                                    table.PreferredWidth = usableWidth;
                                }
                            }
                        }
                    }
                    catch { }
                }
            }
            catch { }
        }

        // ── Remove extra empty paragraphs ──

        public static int RemoveEmptyParagraphs(Word.Document document)
        {
            // Returns the number of empty paragraphs actually deleted, or 0 for a null document or
            // when an early error occurs.
            if (document == null) return 0;
            int removed = 0;
            try
            {
                // Only paragraphs starting more than 10 positions before the content end reported
                // by DocumentAuditor, and outside tables, are considered.
                int contentEnd = DocumentAuditor.GetContentEnd(document);
                var bodyPara = new System.Collections.Generic.List<Word.Paragraph>();
                foreach (Word.Paragraph p in document.Paragraphs)
                    if (p.Range.Start < contentEnd - 10 && p.Range.Tables.Count == 0) bodyPara.Add(p);

                var toRemove = new System.Collections.Generic.List<Word.Paragraph>();
                // recentEmpty counts the length of the current run of empty paragraphs, including
                // ones that are kept, and lastContent is the most recent non-empty paragraph.
                int recentEmpty = 0;
                Word.Paragraph lastContent = null;

                for (int i = 0; i < bodyPara.Count; i++)
                {
                    Word.Paragraph p = bodyPara[i];
                    // A paragraph counts as empty when nothing is left after removing three
                    // resource strings and trimming.
                    string pText = (p.Range.Text ?? StringResources.GetDefaultString()).Replace(StringResources.GetStripString1(), StringResources.GetDefaultString())
                            .Replace(StringResources.GetStripString2(), StringResources.GetDefaultString())
                            .Replace(StringResources.GetString88(), StringResources.GetDefaultString()).Trim();
                    if (string.IsNullOrEmpty(pText))
                    {
                        recentEmpty++;
                        Word.Paragraph next = null;
                        // Looks ahead for the next non-empty paragraph so the run can be judged by
                        // the text on both sides.
                        for (int j = i + 1; j < bodyPara.Count; j++)
                        {
                            string nextRaw = (bodyPara[j].Range.Text ?? StringResources.GetDefaultString()).Replace(StringResources.GetStripString1(), StringResources.GetDefaultString())
                                    .Replace(StringResources.GetStripString2(), StringResources.GetDefaultString())
                                    .Replace(StringResources.GetString88(), StringResources.GetDefaultString()).Trim();
                            if (!string.IsNullOrEmpty(nextRaw)) { next = bodyPara[j]; break; }
                        }
                        // With no earlier content paragraph, lastText is the default string.
                        string lastText = lastContent != null ? (lastContent.Range.Text ?? StringResources.GetDefaultString()).Replace(StringResources.GetStripString1(), StringResources.GetDefaultString())
                                .Replace(StringResources.GetStripString2(), StringResources.GetDefaultString())
                                .Replace(StringResources.GetString88(), StringResources.GetDefaultString()).Trim() : StringResources.GetDefaultString();
                        string nextText = next != null ? (next.Range.Text ?? StringResources.GetDefaultString()).Replace(StringResources.GetStripString1(), StringResources.GetDefaultString())
                                .Replace(StringResources.GetStripString2(), StringResources.GetDefaultString())
                                .Replace(StringResources.GetString88(), StringResources.GetDefaultString()).Trim() : StringResources.GetDefaultString();

                        string lastTextNorm = DocumentAuditor.NormalizeText(lastText).Trim();
                        // A run following title-like text, or one with no non-empty paragraph
                        // after it (trailing empties), allows more blank lines.
                        bool isAfterTitle = lastTextNorm == StringResources.GetString96() || lastTextNorm == StringResources.GetString97()
                                            || lastTextNorm.EndsWith(StringResources.GetString96()) || lastTextNorm.EndsWith(StringResources.GetString97())
                                            || lastTextNorm.Contains(StringResources.GetString96()) || lastTextNorm.Contains(StringResources.GetString98()) || string.IsNullOrEmpty(nextText);
                        // After a title the first two empties of a run are kept and the third and
                        // later ones are removed. For example, a run of three empties after a
                        // title removes only the third.
                        if (isAfterTitle)
                        {
                            if (recentEmpty > 2) toRemove.Add(p);
                        }
                        else if (DocumentAuditor.IsExemptText(lastText, nextText))
                        {
                            // Between a pair of paragraphs DocumentAuditor treats as exempt, one
                            // empty paragraph is kept and any further ones are removed.
                            if (recentEmpty > 1) toRemove.Add(p);
                        }
                        else
                        {
                            // Every other empty paragraph is removed, even a single one.
                            toRemove.Add(p);
                        }
                    }
                    else
                    {
                        recentEmpty = 0;
                        lastContent = p;
                    }
                }

                // Deletes from last to first so that each deletion only shifts text after
                // paragraphs that have already been handled.
                for (int i = toRemove.Count - 1; i >= 0; i--)
                {
                    // Only successful deletions are counted, and one that fails is skipped.
                    try { toRemove[i].Range.Delete(System.Reflection.Missing.Value, System.Reflection.Missing.Value); removed++; }
                    catch { }
                }
            }
            catch { }
            return removed;
        }

        // ── Keep the heading on the same page as its table by adjusting line spacing ──
        public static bool FitContentToOnePage(Word.Document document, Word.Application app = null)
        {
            // Tries to put a heading paragraph and the start of its table on the same page. It
            // removes blank paragraphs between them, then steps line spacing of the earlier body
            // text through tighter and then looser values, repaginating after each change. It
            // returns true on success and false when nothing matched or every attempt failed.
            if (document == null) return false;
            try
            {
                Word.Table table = null;
                // Scans tables from the last to the first, so the last qualifying table in the
                // document is chosen.
                for (int index = document.Tables.Count; index >= 1; --index)
                {
                    Word.Table candidate = document.Tables[index];
                    if (!DocumentAuditor.IsExcludedTable(candidate))
                    {
                        try
                        {
                            // A candidate needs at least two columns and upper-cased text
                            // containing any of nine resource strings. Tables that throw are
                            // skipped.
                            if (candidate.Columns.Count >= 2)
                            {
                                string upper = candidate.Range.Text.ToUpper();
                                if (upper.Contains(StringResources.GetString296()) || upper.Contains(StringResources.GetString297()) || upper.Contains(StringResources.GetString298()) || upper.Contains(StringResources.GetString299())
                                    || upper.Contains(StringResources.GetString300()) || upper.Contains(StringResources.GetString301()) || upper.Contains(StringResources.GetString302()) || upper.Contains(StringResources.GetString303()) || upper.Contains(StringResources.GetString304()))
                                {
                                    table = candidate;
                                    break;
                                }
                            }
                        }
                        catch { }
                    }
                }
                if (table == null) return false;

                // Find heading paragraph before table
                Word.Paragraph heading = null;
                // Scans paragraphs backwards and keeps only those starting before the table, so
                // the heading is the nearest matching paragraph above it.
                for (int index = document.Paragraphs.Count; index >= 1; --index)
                {
                    Word.Paragraph para = document.Paragraphs[index];
                    try
                    {
                        if (para.Range.Start >= table.Range.Start) continue;
                        string raw = (para.Range.Text ?? StringResources.GetDefaultString()).Replace(StringResources.GetStripString1(), StringResources.GetDefaultString())
                                .Replace(StringResources.GetStripString2(), StringResources.GetDefaultString())
                                .Replace(StringResources.GetString88(), StringResources.GetDefaultString()).Trim();
                        if (raw == StringResources.GetString96() || raw == StringResources.GetString97() || raw.EndsWith(StringResources.GetString96()) || raw.EndsWith(StringResources.GetString97()) || raw.Contains(StringResources.GetString127()))
                        { heading = para; break; }
                    }
                    catch { }
                }
                if (heading == null) return false;

                // Rows are kept from splitting across pages so the table's page is not changed by
                // a row break. This stays in effect even when the method later returns false.
                foreach (Word.Row row in table.Rows)
                {
                    try { row.AllowBreakAcrossPages = 0; }
                    catch { }
                }
                // Repaginate brings page numbers up to date before they are read.
                try { document.Repaginate(); } catch { }
                int headingPage = (int)heading.Range.get_Information(Word.WdInformation.wdActiveEndPageNumber);
                // The table's page is read from a collapsed range at its start, so only where the
                // table begins matters.
                int tablePage = (int)document.Range(table.Range.Start, table.Range.Start).get_Information(Word.WdInformation.wdActiveEndPageNumber);
                // Already on one page: no spacing changes are made and LayoutFitted is cleared.
                if (headingPage == tablePage) { LayoutFitted = false; return true; }

                // Clean up empty paragraphs between heading and table
                try
                {
                    // Empty paragraphs lying wholly between the heading's end and the table's
                    // start are collected first and deleted afterwards in reverse order.
                    var removed = new System.Collections.Generic.List<Word.Paragraph>();
                    for (int i = 1; i <= document.Paragraphs.Count; i++)
                    {
                        Word.Paragraph para = document.Paragraphs[i];
                        if (para.Range.Start >= heading.Range.End && para.Range.End <= table.Range.Start)
                        {
                            string rawText = (para.Range.Text ?? StringResources.GetDefaultString()).Replace(StringResources.GetStripString1(), StringResources.GetDefaultString())
                                .Replace(StringResources.GetStripString2(), StringResources.GetDefaultString())
                                .Replace(StringResources.GetString88(), StringResources.GetDefaultString()).Trim();
                            if (string.IsNullOrEmpty(rawText))
                                removed.Add(para);
                        }
                    }
                    for (int i = removed.Count - 1; i >= 0; i--)
                    {
                        try { removed[i].Range.Delete(System.Reflection.Missing.Value, System.Reflection.Missing.Value); }
                        catch { }
                    }
                }
                catch { }
                // Page numbers are read again after the deletions, because removing blank lines
                // alone may be enough.
                try { document.Repaginate(); } catch { }
                headingPage = (int)heading.Range.get_Information(Word.WdInformation.wdActiveEndPageNumber);
                tablePage = (int)document.Range(table.Range.Start, table.Range.Start).get_Information(Word.WdInformation.wdActiveEndPageNumber);
                if (headingPage == tablePage) { LayoutFitted = false; return true; }

                // Collect non-empty body paragraphs before the table
                var bodyParas = new System.Collections.Generic.List<Word.Paragraph>();
                // Collects every non-empty paragraph outside tables that ends before the table,
                // from the start of the document, including the heading. These are the paragraphs
                // whose spacing is changed.
                for (int i = 1; i <= document.Paragraphs.Count; i++)
                {
                    Word.Paragraph para = document.Paragraphs[i];
                    try
                    {
                        if (para.Range.End <= table.Range.Start && para.Range.Tables.Count == 0)
                        {
                            string raw = (para.Range.Text ?? StringResources.GetDefaultString()).Replace(StringResources.GetStripString1(), StringResources.GetDefaultString())
                                .Replace(StringResources.GetStripString2(), StringResources.GetDefaultString())
                                .Replace(StringResources.GetString88(), StringResources.GetDefaultString()).Trim();
                            if (!string.IsNullOrEmpty(raw)) bodyParas.Add(para);
                        }
                    }
                    catch { }
                }
                // With no body text to adjust, returns false without changing LayoutFitted.
                if (bodyParas.Count == 0) return false;

                // ── Single pass: test progressively tighter line spacing values ──
                float[] tightValues = { 1.15f, 1.12f, 1.10f, 1.08f, 1.05f, 1.02f, 1.00f };
                // Each value overwrites the spacing of all body paragraphs. Spacing is set in
                // points as a multiple of 12, so 1.10 becomes 13.2 points.
                foreach (float spacing in tightValues)
                {
                    foreach (Word.Paragraph para in bodyParas)
                    {
                        try { para.Range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceMultiple; para.Range.ParagraphFormat.LineSpacing = spacing * 12f; }
                        catch { }
                    }
                    // Every attempt repaginates and checks again, stopping at the first spacing
                    // that brings the heading and table onto one page.
                    try { document.Repaginate(); } catch { }
                    headingPage = (int)heading.Range.get_Information(Word.WdInformation.wdActiveEndPageNumber);
                    tablePage = (int)document.Range(table.Range.Start, table.Range.Start).get_Information(Word.WdInformation.wdActiveEndPageNumber);
                    if (headingPage == tablePage) { LayoutFitted = false; return true; }
                }

                // ── Try increasing spacing from 1.20 to 1.50 before giving up ──
                float[] looseValues = { 1.20f, 1.25f, 1.30f, 1.35f, 1.40f, 1.45f, 1.50f };
                // If no tight value helped, larger values are tried next, since more space above
                // can also push the heading onto the table's page.
                foreach (float spacing in looseValues)
                {
                    foreach (Word.Paragraph para in bodyParas)
                    {
                        try { para.Range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceMultiple; para.Range.ParagraphFormat.LineSpacing = spacing * 12f; }
                        catch { }
                    }
                    try { document.Repaginate(); } catch { }
                    headingPage = (int)heading.Range.get_Information(Word.WdInformation.wdActiveEndPageNumber);
                    tablePage = (int)document.Range(table.Range.Start, table.Range.Start).get_Information(Word.WdInformation.wdActiveEndPageNumber);
                    if (headingPage == tablePage) { LayoutFitted = false; return true; }
                }

                // ── Last resort: reset line spacing to 1.15 ──
                foreach (Word.Paragraph para in bodyParas)
                {
                    // 13.8 points is 1.15 × 12, the first tight value, applied to all body
                    // paragraphs once every attempt has failed.
                    try { para.Range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceMultiple; para.Range.ParagraphFormat.LineSpacing = 13.8f; }
                    catch { }
                }

                try { document.Repaginate(); } catch { }
                // Signals to callers that the layout could not be fitted even though spacing was
                // reset.
                LayoutFitted = true;
                return false;
            }
            catch { return false; }
        }

        /// <summary>
        /// The MatchesRule methods test a Record's Code and Desc text against resource strings;
        /// a null Code is treated as the default string and a null Desc never matches.
        /// </summary>
        private static bool MatchesRule1(Record record)
        {
            // Matches on Desc text only, and Code plays no part.
            return record.Desc() != null && record.Desc().Contains(StringResources.GetString963());
        }

        private static bool MatchesRule2(Record record)
        {
            // Case-insensitive prefix test on Code.
            return (record.Code() ?? StringResources.GetDefaultString()).StartsWith(StringResources.GetString318(), StringComparison.OrdinalIgnoreCase);
        }

        private static bool MatchesRule3(Record record)
        {
            // Matches an exact Code or a Desc containing the same resource string
            // ItalicizeMarkedText searches for.
            return (record.Code() ?? StringResources.GetDefaultString()) == StringResources.GetString415() || (record.Desc() != null && record.Desc().Contains(StringResources.GetString343()));
        }

        private static bool MatchesRule4(Record record)
        {
            // StartsWith without a comparison argument uses the current culture. The Desc
            // alternative needs both resource strings present.
            return (record.Code() ?? StringResources.GetDefaultString()).StartsWith(StringResources.GetPrefixString()) || (record.Desc() != null && record.Desc().Contains(StringResources.GetString964()) && record.Desc().Contains(StringResources.GetString965()));
        }

        private static bool MatchesRule5(Record record)
        {
            // Same condition as MatchesRule4.
            return (record.Code() ?? StringResources.GetDefaultString()).StartsWith(StringResources.GetPrefixString()) || (record.Desc() != null && record.Desc().Contains(StringResources.GetString964()) && record.Desc().Contains(StringResources.GetString965()));
        }

        private static bool MatchesRule6(Record record)
        {
            // Like MatchesRule4 but with a different Code prefix and first Desc string, while the
            // second Desc string is shared.
            return (record.Code() ?? StringResources.GetDefaultString()).StartsWith(StringResources.GetString966()) || (record.Desc() != null && record.Desc().Contains(StringResources.GetString967()) && record.Desc().Contains(StringResources.GetString965()));
        }

        private static bool MatchesRule7(Record record)
        {
            // Same condition as MatchesRule6.
            return (record.Code() ?? StringResources.GetDefaultString()).StartsWith(StringResources.GetString966()) || (record.Desc() != null && record.Desc().Contains(StringResources.GetString967()) && record.Desc().Contains(StringResources.GetString965()));
        }

        private static bool MatchesRule8(Record record)
        {
            // Only records whose Code or Type equals the given resource strings, and that have
            // a Desc, can match.
            if ((record.Code() == StringResources.GetString81() || record.Type() == StringResources.GetString133()) && record.Desc() != null)
            {
                // Any one of four resource strings in Desc is enough.
                return record.Desc().Contains(StringResources.GetString968()) || record.Desc().Contains(StringResources.GetString969()) || record.Desc().Contains(StringResources.GetString970()) || record.Desc().Contains(StringResources.GetString971());
            }
            return false;
        }

        private static bool MatchesRule9(Record record)
        {
            // Code alone decides, with either of two prefixes compared case-insensitively.
            return (record.Code() ?? StringResources.GetDefaultString()).StartsWith(StringResources.GetString972(), StringComparison.OrdinalIgnoreCase) || (record.Code() ?? StringResources.GetDefaultString()).StartsWith(StringResources.GetString973(), StringComparison.OrdinalIgnoreCase);
        }

        private static bool MatchesRule10(Record record)
        {
            // Any of five case-insensitive Code prefixes matches, or Desc containing one resource
            // string.
            return (record.Code() ?? StringResources.GetDefaultString()).StartsWith(StringResources.GetString974(), StringComparison.OrdinalIgnoreCase) || (record.Code() ?? StringResources.GetDefaultString()).StartsWith(StringResources.GetString975(), StringComparison.OrdinalIgnoreCase) || (record.Code() ?? StringResources.GetDefaultString()).StartsWith(StringResources.GetString976(), StringComparison.OrdinalIgnoreCase) || (record.Code() ?? StringResources.GetDefaultString()).StartsWith(StringResources.GetString977(), StringComparison.OrdinalIgnoreCase) || (record.Code() ?? StringResources.GetDefaultString()).StartsWith(StringResources.GetString978(), StringComparison.OrdinalIgnoreCase) || (record.Desc() != null && record.Desc().Contains(StringResources.GetString979()));
        }

        private static bool MatchesRule11(Record record)
        {
            // Single case-insensitive Code prefix.
            return (record.Code() ?? StringResources.GetDefaultString()).StartsWith(StringResources.GetString980(), StringComparison.OrdinalIgnoreCase);
        }

        private static bool MatchesRule12(Record record)
        {
            // Single case-insensitive Code prefix.
            return (record.Code() ?? StringResources.GetDefaultString()).StartsWith(StringResources.GetString981(), StringComparison.OrdinalIgnoreCase);
        }

        private static bool MatchesRule13(Record record)
        {
            // Any of three case-insensitive Code prefixes, the first of which MatchesRule18 also
            // uses.
            return (record.Code() ?? StringResources.GetDefaultString()).StartsWith(StringResources.GetString982(), StringComparison.OrdinalIgnoreCase) || (record.Code() ?? StringResources.GetDefaultString()).StartsWith(StringResources.GetString983(), StringComparison.OrdinalIgnoreCase) || (record.Code() ?? StringResources.GetDefaultString()).StartsWith(StringResources.GetString984(), StringComparison.OrdinalIgnoreCase);
        }

        private static bool MatchesRule14(Record record)
        {
            // Culture-sensitive prefix test on Code, since no comparison argument is passed.
            return (record.Code() ?? StringResources.GetDefaultString()).StartsWith(StringResources.GetString985());
        }

        private static bool MatchesRule15(Record record)
        {
            // Code is compared directly without the null default, so a null Code can only match
            // through Desc.
            return record.Code() == StringResources.GetString91() || (record.Desc() != null && (record.Desc().Contains(StringResources.GetString986()) || record.Desc().Contains(StringResources.GetString987())));
        }

        private static bool MatchesRule16(Record record)
        {
            // Same condition as MatchesRule3.
            return (record.Code() ?? StringResources.GetDefaultString()) == StringResources.GetString415() || (record.Desc() != null && record.Desc().Contains(StringResources.GetString343()));
        }

        private static bool MatchesRule17(Record record)
        {
            // Either of two case-insensitive Code prefixes.
            return (record.Code() ?? StringResources.GetDefaultString()).StartsWith(StringResources.GetString988(), StringComparison.OrdinalIgnoreCase) || (record.Code() ?? StringResources.GetDefaultString()).StartsWith(StringResources.GetString989(), StringComparison.OrdinalIgnoreCase);
        }

        private static bool MatchesRule18(Record record)
        {
            // Matches a Code equal to one resource string ignoring case, or one starting with the
            // first prefix of MatchesRule13.
            return (record.Code() ?? StringResources.GetDefaultString()).Equals(StringResources.GetString494(), StringComparison.OrdinalIgnoreCase) || (record.Code() ?? StringResources.GetDefaultString()).StartsWith(StringResources.GetString982(), StringComparison.OrdinalIgnoreCase);
        }
    }
}
