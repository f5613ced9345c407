/*
 * Runs formatting commands on a Word document or on the current selection through Office interop.
 * The commands cover page setup, section headers with page numbers, tables, lists, text case and
 * diacritics, number spelling, compound-word splitting, pattern rewriting and saving. Most public
 * commands share one shape: return early on missing arguments, do the work inside a try block,
 * then report through the application status bar and a message box. The status bar is written only
 * when an application object was passed. State shared between calls is limited to two lazily
 * filled static caches: the loaded word list and the regex match evaluator. Several private helper
 * chains support the commands: label builders for list numbering, a digit-group speller for
 * numbers, and a memoised segmenter for word splitting.
 */
namespace App.Formatting
{
    using Microsoft.Office.Interop.Word;
    using System;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    /// <summary>
    /// Static command holder. Apart from the two static caches, no state survives between calls, so
    /// the public commands can be invoked in any order. Each command works directly on the live
    /// Word objects it is given.
    /// </summary>
    public static class DocumentFormatter2
    {
        /// <summary>
        /// Points in one millimetre: 72 points per inch divided by 25.4 millimetres per inch.
        /// Multiplying a millimetre value by it gives the point value that Word page-setup
        /// properties expect.
        /// </summary>
        public const float PointsPerMillimetre = 2.83465f;

        /// <summary>
        /// Built on first use by ReplaceCodedPatterns and reused by every later call. It wraps
        /// ReformatCodedMatch, so every replacement that command makes goes through that method.
        /// </summary>
        private static MatchEvaluator codedPatternEvaluator;

        /// <summary>
        /// Sets A4 paper and one set of margins on every section of the document. It then runs the
        /// table pass and reports which unit set was used. On a null document it only warns and
        /// changes nothing.
        /// </summary>
        public static void ApplyPageMargins(Document document, Microsoft.Office.Interop.Word.Application application)
        {
            if (document == null)
            {
                MessageBox.Show(Localization.StringResources.aGf(), Localization.StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    // In imperial mode fixed values are used. Otherwise each margin comes from
                    // PageSettings in millimetres. Either way the value is converted to points:
                    // for example, 20 × 2.83465 ≈ 56.69 pt for top and bottom, 30 gives ≈ 85.04 pt
                    // and 15 gives ≈ 42.52 pt.
                    bool isImperial = PageSettings.IsImperial();
                    float topMargin = (isImperial ? 20f : PageSettings.TopMarginMm()) * 2.83465f;
                    float bottomMargin = (isImperial ? 20f : PageSettings.BottomMarginMm()) * 2.83465f;
                    float leftMargin = (isImperial ? 30f : PageSettings.LeftMarginMm()) * 2.83465f;
                    float rightMargin = (isImperial ? 15f : PageSettings.RightMarginMm()) * 2.83465f;
                    // All sections receive identical size and margins. Any per-section page setup
                    // that differed before, such as a wider margin in one section, is overwritten.
                    foreach (Section section in document.Sections)
                    {
                        PageSetup pageSetup = section.PageSetup;
                        pageSetup.PaperSize = WdPaperSize.wdPaperA4;
                        pageSetup.TopMargin = topMargin;
                        pageSetup.BottomMargin = bottomMargin;
                        pageSetup.LeftMargin = leftMargin;
                        pageSetup.RightMargin = rightMargin;
                    }
                    // Runs after the margins are set, so WordFormatter.AdjustTableWidths works
                    // against the final page layout, not the old one.
                    CleanDocument(document);
                    // The confirmation text is built from three resource strings, with the unit
                    // text chosen by isImperial placed between them.
                    string unitText = isImperial ? Localization.StringResources.aGg() : Localization.StringResources.aGG();
                    string message = Localization.StringResources.aGH() + unitText + Localization.StringResources.aGh();
                    if (application != null)
                    {
                        application.StatusBar = message;
                    }
                    MessageBox.Show(message, Localization.StringResources.aGI(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                catch (Exception ex)
                {
                    // Margins already written to earlier sections stay in place when a later step
                    // throws. The error box shows the exception message after a resource prefix.
                    MessageBox.Show(Localization.StringResources.aGi() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Forwards to WordFormatter.AdjustTableWidths. ApplyPageMargins calls this after setting
        /// margins.
        /// </summary>
        public static void CleanDocument(Document document)
        {
            WordFormatter.AdjustTableWidths(document);
        }

        /// <summary>
        /// Makes the same single call as CleanDocument.
        /// </summary>
        public static void CleanDocumentSimple(Document document)
        {
            WordFormatter.AdjustTableWidths(document);
        }

        /// <summary>
        /// Makes two passes. The first inserts a next-page section break before every paragraph
        /// that starts with either keyword, unless the paragraph already starts its section. The
        /// second gives each section a centred PAGE field in its primary header, and restarts
        /// numbering at 1 in the first section and in every later section whose text starts with a
        /// keyword.
        /// </summary>
        public static void SetupSectionHeaders(Document document, Microsoft.Office.Interop.Word.Application application)
        {
            // A null document returns silently here. ApplyPageMargins shows a warning in the same
            // case.
            if (document != null)
            {
                try
                {
                    // This inner try covers only the first pass. An exception stops the break
                    // insertion at whatever paragraph it reached, but the header and numbering
                    // pass below still runs on the sections that exist by then.
                    try
                    {
                        // Paragraphs.Count is read again on every iteration, so the bound follows
                        // any change the inserted breaks make to the paragraph collection.
                        for (int i = 1; i <= document.Paragraphs.Count; i++)
                        {
                            Paragraph paragraph = document.Paragraphs[i];
                            // A null range text falls back to a resource string. Trimming lets a
                            // keyword preceded by spaces or tabs still count as the paragraph's
                            // start.
                            string text = (paragraph.Range.Text != null) ? paragraph.Range.Text.Trim() : Localization.StringResources.A();
                            // Both keyword tests are ordinal and ignore case. Matching either of
                            // the two resource keywords is enough.
                            if (text.StartsWith(Localization.StringResources.GetString666(), StringComparison.OrdinalIgnoreCase) || text.StartsWith(Localization.StringResources.aGJ(), StringComparison.OrdinalIgnoreCase))
                            {
                                // A paragraph that already starts its section is skipped. That
                                // covers the document's first paragraph and any paragraph that
                                // just received a break, so revisiting it does not stack a second
                                // break.
                                if ((paragraph.Range.Sections.Count > 0) && (paragraph.Range.Start != paragraph.Range.Sections[1].Range.Start))
                                {
                                    // At position 0 there is no preceding character to examine.
                                    if (paragraph.Range.Start > 0)
                                    {
                                        // Builds a one-character range that ends exactly where the
                                        // keyword paragraph begins.
                                        object previousStart = paragraph.Range.Start - 1;
                                        object previousEnd = paragraph.Range.Start;
                                        Microsoft.Office.Interop.Word.Range previous = document.Range(ref previousStart, ref previousEnd);
                                        // When that preceding character equals the resource value,
                                        // it is deleted before the break is inserted. The new
                                        // section break then takes its place instead of sitting
                                        // next to it.
                                        if ((previous.Text == Localization.StringResources.aT()) || (previous.Text == Localization.StringResources.aT()))
                                        {
                                            previous.Delete(System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                                        }
                                    }
                                    // The range is collapsed (start equals end) at the paragraph
                                    // start. InsertBreak therefore adds a next-page section break
                                    // there without replacing any text, which moves the paragraph
                                    // to the top of a new section.
                                    object breakType = WdBreakType.wdSectionBreakNextPage;
                                    object breakStart = paragraph.Range.Start;
                                    object breakEnd = paragraph.Range.Start;
                                    Microsoft.Office.Interop.Word.Range breakRange = document.Range(ref breakStart, ref breakEnd);
                                    breakRange.InsertBreak(ref breakType);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    // Counts only sections after the first whose text starts with a keyword. A
                    // count of zero selects the alternate summary message.
                    int restartedSections = 0;
                    for (int index = 1; index <= document.Sections.Count; index++)
                    {
                        Section section = document.Sections[index];
                        bool startsNewPart = false;
                        // The first section is never tested for keywords. It gets its numbering
                        // restart from the index == 1 branch instead and does not add to
                        // restartedSections.
                        if (index > 1)
                        {
                            try
                            {
                                // A failure reading a section's text leaves startsNewPart false.
                                // That section then keeps continuous numbering, but still gets the
                                // header treatment below.
                                string sectionText;
                                if (section.Range.Text != null)
                                {
                                    sectionText = section.Range.Text;
                                }
                                else
                                {
                                    sectionText = Localization.StringResources.A();
                                }
                                // The test is "starts with", so a later section that only
                                // mentions a keyword in its body keeps continuous numbering.
                                sectionText = sectionText.TrimStart();
                                if (sectionText.StartsWith(Localization.StringResources.GetString666(), StringComparison.OrdinalIgnoreCase) || sectionText.StartsWith(Localization.StringResources.aGJ(), StringComparison.OrdinalIgnoreCase))
                                {
                                    startsNewPart = true;
                                    restartedSections++;
                                }
                            }
                            catch
                            {
                            }
                        }
                        // -1 is the interop value for true. With a different first page enabled, a
                        // section's first page uses the first-page header, which is overwritten
                        // below. Only later pages show the primary header that holds the PAGE
                        // field.
                        section.PageSetup.DifferentFirstPageHeaderFooter = -1;
                        // For a new part, all four header and footer links to the previous section
                        // are broken first. Without this, edits to this section's headers and the
                        // numbering restart could carry back into the section before it. Each
                        // unlink has its own try, so one failure does not block the rest.
                        if (startsNewPart)
                        {
                            try
                            {
                                section.Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary].LinkToPrevious = false;
                            }
                            catch
                            {
                            }
                            try
                            {
                                section.Headers[WdHeaderFooterIndex.wdHeaderFooterFirstPage].LinkToPrevious = false;
                            }
                            catch
                            {
                            }
                            try
                            {
                                section.Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary].LinkToPrevious = false;
                            }
                            catch
                            {
                            }
                            try
                            {
                                section.Footers[WdHeaderFooterIndex.wdHeaderFooterFirstPage].LinkToPrevious = false;
                            }
                            catch
                            {
                            }
                            try
                            {
                                // Setting RestartNumberingAtSection and StartingNumber = 1 on the
                                // primary header's PageNumbers makes the PAGE field in this
                                // section count from 1 again.
                                PageNumbers pageNumbers = section.Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary].PageNumbers;
                                pageNumbers.RestartNumberingAtSection = true;
                                pageNumbers.StartingNumber = 1;
                            }
                            catch
                            {
                            }
                        }
                        else if (index == 1)
                        {
                            try
                            {
                                PageNumbers firstPageNumbers = section.Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary].PageNumbers;
                                firstPageNumbers.RestartNumberingAtSection = true;
                                firstPageNumbers.StartingNumber = 1;
                            }
                            catch
                            {
                            }
                        }
                        try
                        {
                            // A primary footer is deleted only when it contains at least one
                            // field. Footers holding plain text only are left alone.
                            HeaderFooter primaryFooter = section.Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary];
                            if (((primaryFooter != null) && (primaryFooter.Range != null)) && (primaryFooter.Range.Fields.Count > 0))
                            {
                                primaryFooter.Range.Delete(System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                            }
                        }
                        catch
                        {
                        }
                        try
                        {
                            // The first-page header text is replaced with a resource value for
                            // every section, not just new parts.
                            HeaderFooter firstPageHeader = section.Headers[WdHeaderFooterIndex.wdHeaderFooterFirstPage];
                            if ((firstPageHeader != null) && (firstPageHeader.Range != null))
                            {
                                firstPageHeader.Range.Text = Localization.StringResources.A();
                            }
                        }
                        catch
                        {
                        }
                        // Unlike the steps above, this header work is not wrapped in its own try.
                        // A failure here jumps to the outer catch, abandons the remaining sections
                        // and shows the error box instead of the summary.
                        HeaderFooter primaryHeader = section.Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary];
                        if ((primaryHeader != null) && (primaryHeader.Range != null))
                        {
                            Microsoft.Office.Interop.Word.Range pageRange = primaryHeader.Range;
                            // The header text is replaced first, so the PAGE field inserted over
                            // the whole range is the header's only content.
                            pageRange.Text = Localization.StringResources.A();
                            object fieldType = WdFieldType.wdFieldPage;
                            // The final false is the preserve-formatting argument of Fields.Add.
                            // The formatting below is applied afterwards, directly on the header
                            // paragraphs.
                            pageRange.Fields.Add(pageRange, ref fieldType, System.Type.Missing, false);
                            try
                            {
                                // Every header paragraph gets centred, non-bold, non-italic text
                                // in the resource font at PageSettings.FontSize. Indents, spacing
                                // and tab stops are zeroed, so the page number sits centred with
                                // nothing pushing it aside.
                                foreach (Paragraph headerParagraph in primaryHeader.Range.Paragraphs)
                                {
                                    headerParagraph.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                                    headerParagraph.Range.Font.Name = Localization.StringResources.GetString553();
                                    headerParagraph.Range.Font.Size = PageSettings.FontSize();
                                    headerParagraph.Range.Font.Bold = 0;
                                    headerParagraph.Range.Font.Italic = 0;
                                    headerParagraph.LeftIndent = 0f;
                                    headerParagraph.RightIndent = 0f;
                                    headerParagraph.FirstLineIndent = 0f;
                                    headerParagraph.SpaceBefore = 0f;
                                    headerParagraph.SpaceAfter = 0f;
                                    try
                                    {
                                        headerParagraph.TabStops.ClearAll();
                                    }
                                    catch
                                    {
                                    }
                                }
                                // Centring is applied once more to the whole header range after
                                // the per-paragraph loop.
                                primaryHeader.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                            }
                            catch
                            {
                            }
                        }
                    }
                    // For example, two keyword sections after the first give string.Format with 2.
                    // None gives the fixed alternate resource message.
                    string message = (restartedSections > 0) ? string.Format(Localization.StringResources.aGK(), restartedSections) : Localization.StringResources.aGj();
                    if (application != null)
                    {
                        application.StatusBar = message;
                    }
                    MessageBox.Show(message, Localization.StringResources.aGk(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Localization.StringResources.aGL() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Flips page orientation for whatever the selection covers and reports the new orientation
        /// in the status bar. Nothing happens without both a document and an application.
        /// </summary>
        public static void ToggleOrientation(Microsoft.Office.Interop.Word.Application application, Document document)
        {
            if ((document != null) && (application != null))
            {
                try
                {
                    Microsoft.Office.Interop.Word.Selection selection = application.Selection;
                    if (selection != null)
                    {
                        // The PageSetup comes from the selection, so only the section or sections
                        // the selection touches change. Any value other than portrait, including a
                        // mixed or undefined reading, is set to portrait.
                        PageSetup pageSetup = selection.PageSetup;
                        if (pageSetup.Orientation == WdOrientation.wdOrientPortrait)
                        {
                            pageSetup.Orientation = WdOrientation.wdOrientLandscape;
                            application.StatusBar = Localization.StringResources.aGl();
                        }
                        else
                        {
                            pageSetup.Orientation = WdOrientation.wdOrientPortrait;
                            application.StatusBar = Localization.StringResources.aGM();
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Localization.StringResources.aGm() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Deletes empty paragraphs from the end of the document backwards, then reports how many
        /// were removed.
        /// </summary>
        public static void RemoveTrailingEmptyParagraphs(Document document, Microsoft.Office.Interop.Word.Application application)
        {
            if (document != null)
            {
                try
                {
                    int removed = 0;
                    // Caps the loop at 35 passes, so it ends even when a delete leaves the
                    // paragraph count unchanged.
                    int remainingAttempts = 0x23;
                    // Count > 1 keeps at least one paragraph in place. The post-decrement allows
                    // exactly 35 deletions: with 36 trailing empty paragraphs and more content
                    // above, one empty paragraph remains.
                    while ((document.Paragraphs.Count > 1) && (remainingAttempts-- > 0))
                    {
                        Paragraph paragraph = document.Paragraphs[document.Paragraphs.Count];
                        // Three resource values are removed and the rest is trimmed. A paragraph
                        // holding only those values or whitespace counts as empty.
                        string text = (paragraph.Range.Text != null) ? paragraph.Range.Text.Replace(Localization.StringResources.a(), Localization.StringResources.A()).Replace(Localization.StringResources.b(), Localization.StringResources.A()).Replace(Localization.StringResources.aT(), Localization.StringResources.A()).Trim() : Localization.StringResources.A();
                        if (!string.IsNullOrEmpty(text))
                        {
                            // The first non-empty paragraph found from the end stops the scan.
                            // Empty paragraphs earlier in the document are never touched.
                            break;
                        }
                        try
                        {
                            paragraph.Range.Delete(System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                            removed++;
                        }
                        catch
                        {
                            // A delete that throws ends the loop. The reported count includes only
                            // deletions that succeeded.
                            break;
                        }
                    }
                    string message = string.Format(Localization.StringResources.aGN(), removed);
                    if (application != null)
                    {
                        application.StatusBar = message;
                    }
                    MessageBox.Show(message, Localization.StringResources.aGn(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Localization.StringResources.aGO() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Marks each selected paragraph with KeepWithNext (interop true is -1), so it stays on the
        /// same page as the paragraph after it. With no selected paragraphs, nothing is changed or
        /// reported.
        /// </summary>
        public static void KeepSelectionWithNext(Microsoft.Office.Interop.Word.Application application, Document document)
        {
            if ((document != null) && (application != null))
            {
                try
                {
                    Microsoft.Office.Interop.Word.Selection selection = application.Selection;
                    if ((selection != null) && (selection.Paragraphs.Count > 0))
                    {
                        foreach (Paragraph paragraph in selection.Paragraphs)
                        {
                            paragraph.Format.KeepWithNext = -1;
                        }
                        application.StatusBar = Localization.StringResources.aGo();
                        MessageBox.Show(Localization.StringResources.aGP(), Localization.StringResources.aGp(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Localization.StringResources.MW() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Adjusts character spacing (in points) of the selection: reset sets it to 0, otherwise
        /// step is added to the current value. For example, 1.0 with step 0.5 becomes 1.5, and a
        /// negative step condenses the text.
        /// </summary>
        public static void SetCharacterSpacing(Microsoft.Office.Interop.Word.Application application, float step, bool reset)
        {
            if (application != null)
            {
                try
                {
                    Microsoft.Office.Interop.Word.Selection selection = application.Selection;
                    if (selection != null)
                    {
                        if (reset)
                        {
                            selection.Font.Spacing = 0f;
                            application.StatusBar = Localization.StringResources.aGQ();
                        }
                        else
                        {
                            selection.Font.Spacing = selection.Font.Spacing + step;
                            // The status text formats the value read back after the write, so it
                            // shows what Word actually stored.
                            application.StatusBar = string.Format(Localization.StringResources.aGq(), selection.Font.Spacing);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Localization.StringResources.aGR() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Formats each table in the selection. Tables whose text contains certain resource markers
        /// are handed to one of two DocumentFormatter layouts. The others get a header row and
        /// per-column alignment chosen by how numeric each column's body cells are.
        /// </summary>
        public static void AlignTableCells(Document document, Microsoft.Office.Interop.Word.Application application)
        {
            if ((document != null) && (application != null))
            {
                try
                {
                    Microsoft.Office.Interop.Word.Selection selection = application.Selection;
                    // With no table in the selection, an information box is shown and no table is
                    // touched.
                    if ((selection == null) || (selection.Tables.Count == 0))
                    {
                        MessageBox.Show(Localization.StringResources.aGr(), Localization.StringResources.aGS(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        int formattedTables = 0;
                        foreach (Microsoft.Office.Interop.Word.Table table in selection.Tables)
                        {
                            string tableText;
                            // A table whose range is null is tested with the resource fallback
                            // text instead.
                            if (table.Range == null)
                            {
                                tableText = Localization.StringResources.A();
                            }
                            else
                            {
                                tableText = table.Range.Text ?? Localization.StringResources.A();
                            }
                            // If the table text contains any of three resource markers,
                            // LayoutTwoColumnTable runs. The method then returns at once: later
                            // tables in the selection are not processed and no summary count is
                            // shown.
                            if (tableText.Contains(Localization.StringResources.aGs()) || tableText.Contains(Localization.StringResources.CT()) || tableText.Contains(Localization.StringResources.Bq()))
                            {
                                try
                                {
                                    Section tableSection = table.Range.Sections[1];
                                    // The landscape flag is read from the first section the table
                                    // belongs to, and the layout receives it.
                                    bool landscape = tableSection.PageSetup.Orientation == WdOrientation.wdOrientLandscape;
                                    DocumentFormatter.LayoutTwoColumnTable(table, landscape);
                                    MessageBox.Show(Localization.StringResources.aGT(), Localization.StringResources.aGS(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                }
                                catch
                                {
                                }
                                return;
                            }
                            // Any of four other resource markers selects LayoutSplitTable. It
                            // follows the same early return as the two-column case, including on
                            // failure.
                            if (tableText.Contains(Localization.StringResources.GetString420()) || tableText.Contains(Localization.StringResources.aGt()) || tableText.Contains(Localization.StringResources.GetString447()) || tableText.Contains(Localization.StringResources.aGU()))
                            {
                                try
                                {
                                    Section tableSection = table.Range.Sections[1];
                                    bool landscape = tableSection.PageSetup.Orientation == WdOrientation.wdOrientLandscape;
                                    DocumentFormatter.LayoutSplitTable(table, landscape);
                                    MessageBox.Show(Localization.StringResources.aGu(), Localization.StringResources.aGS(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                }
                                catch
                                {
                                }
                                return;
                            }
                            // The counter rises before the formatting steps, so a table whose
                            // individual steps fail still counts as formatted.
                            formattedTables++;
                            try
                            {
                                // Row indent, centring and automatic height each have their own
                                // try, so one rejected property does not skip the others.
                                table.Rows.LeftIndent = 0f;
                            }
                            catch
                            {
                            }
                            try
                            {
                                table.Rows.Alignment = WdRowAlignment.wdAlignRowCenter;
                            }
                            catch
                            {
                            }
                            try
                            {
                                table.Rows.HeightRule = WdRowHeightRule.wdRowHeightAuto;
                            }
                            catch
                            {
                            }
                            int columnCount = table.Columns.Count;
                            int rowCount = table.Rows.Count;
                            // The first row becomes the header: centred, bold, repeated on each
                            // page (HeadingFormat -1) and not allowed to split across a page
                            // break.
                            if (rowCount >= 1)
                            {
                                try
                                {
                                    table.Rows[1].Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                                    table.Rows[1].Range.Font.Bold = 1;
                                    table.Rows[1].HeadingFormat = -1;
                                    table.Rows[1].AllowBreakAcrossPages = 0;
                                }
                                catch
                                {
                                }
                            }
                            for (int column = 1; column <= columnCount; column++)
                            {
                                // The first column's body cells, from row 2 onwards, are centred.
                                // The header row was handled separately.
                                if (column == 1)
                                {
                                    for (int row = 2; row <= rowCount; row++)
                                    {
                                        try
                                        {
                                            table.Cell(row, column).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                                else
                                {
                                    // For each later column, non-empty body cells are counted,
                                    // along with how many of them look numeric. The header row is
                                    // excluded.
                                    int numericCells = 0;
                                    int filledCells = 0;
                                    for (int row = 2; row <= rowCount; row++)
                                    {
                                        try
                                        {
                                            string text = table.Cell(row, column).Range.Text;
                                            if (text != null)
                                            {
                                                // Two resource values are removed before trimming,
                                                // so a cell holding only them counts as empty and is
                                                // left out of both counts.
                                                text = text.Replace(Localization.StringResources.a(), Localization.StringResources.A()).Replace(Localization.StringResources.b(), Localization.StringResources.A()).Trim();
                                                if (!string.IsNullOrEmpty(text))
                                                {
                                                    filledCells++;
                                                    // Four more resource strings are removed before the
                                                    // numeric pattern is tested, so those characters do
                                                    // not stop a value from matching.
                                                    string input = text.Replace(Localization.StringResources.GetString456(), Localization.StringResources.A()).Replace(Localization.StringResources.aGC(), Localization.StringResources.A()).Replace(Localization.StringResources.KG(), Localization.StringResources.A()).Replace(Localization.StringResources.B(), Localization.StringResources.A());
                                                    if (Regex.IsMatch(input, Localization.StringResources.aGV()))
                                                    {
                                                        numericCells++;
                                                    }
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // A column is numeric when at least 60% of its filled cells
                                    // match. For example, 3 of 5 gives 0.6 and is right-aligned,
                                    // while 2 of 5 gives 0.4 and is left-aligned. A column with no
                                    // filled cells stays left-aligned.
                                    bool mostlyNumeric = (filledCells > 0) && (((double)numericCells) / ((double)filledCells)) >= 0.6;
                                    WdParagraphAlignment alignment = mostlyNumeric ? WdParagraphAlignment.wdAlignParagraphRight : WdParagraphAlignment.wdAlignParagraphLeft;
                                    for (int row = 2; row <= rowCount; row++)
                                    {
                                        try
                                        {
                                            table.Cell(row, column).Range.ParagraphFormat.Alignment = alignment;
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                        }
                        // The summary counts only tables that went through the generic formatting.
                        // The marker layouts return before reaching this point.
                        if (formattedTables > 0)
                        {
                            string message = string.Format(Localization.StringResources.aGv(), formattedTables);
                            if (application != null)
                            {
                                application.StatusBar = message;
                            }
                            MessageBox.Show(message, Localization.StringResources.aGS(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                }
                catch (Exception exception)
                {
                    MessageBox.Show(Localization.StringResources.aGW() + exception.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Makes the first row of every table in the document a repeating heading that cannot break
        /// across pages, then reports how many tables were changed.
        /// </summary>
        public static void RepeatTableHeadings(Document document, Microsoft.Office.Interop.Word.Application application)
        {
            if (document != null)
            {
                try
                {
                    if (document.Tables.Count == 0)
                    {
                        MessageBox.Show(Localization.StringResources.aGw(), Localization.StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        int updatedTables = 0;
                        foreach (Microsoft.Office.Interop.Word.Table table in document.Tables)
                        {
                            // Tables with no rows are skipped. A table whose property writes throw
                            // is not counted.
                            if (table.Rows.Count >= 1)
                            {
                                try
                                {
                                    table.Rows[1].HeadingFormat = -1;
                                    table.Rows[1].AllowBreakAcrossPages = 0;
                                    updatedTables++;
                                }
                                catch
                                {
                                }
                            }
                        }
                        string message = string.Format(Localization.StringResources.aGX(), updatedTables);
                        if (application != null)
                        {
                            application.StatusBar = message;
                        }
                        MessageBox.Show(message, Localization.StringResources.aGx(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Localization.StringResources.aGY() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Writes 1, 2, 3… into the first column of a table, starting at row 2 so the header row
        /// keeps its text. The table chosen is the first one in the selection, or else the
        /// document's first table.
        /// </summary>
        public static void NumberTableRows(Document document, Microsoft.Office.Interop.Word.Application application)
        {
            if ((document != null) && (application != null))
            {
                try
                {
                    Microsoft.Office.Interop.Word.Selection selection = application.Selection;
                    Microsoft.Office.Interop.Word.Table table = null;
                    if ((selection != null) && (selection.Tables.Count > 0))
                    {
                        table = selection.Tables[1];
                    }
                    else if (document.Tables.Count > 0)
                    {
                        table = document.Tables[1];
                    }
                    if (table == null)
                    {
                        MessageBox.Show(Localization.StringResources.aGy(), Localization.StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        int number = 1;
                        // Rows.Count is read on each pass, and each numbered cell's text is
                        // replaced outright and centred.
                        for (int row = 2; row <= table.Rows.Count; row++)
                        {
                            // A row whose first cell cannot be written is skipped without
                            // advancing number, so the values written stay consecutive.
                            try
                            {
                                Microsoft.Office.Interop.Word.Cell cell = table.Cell(row, 1);
                                cell.Range.Text = number.ToString();
                                cell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                                number++;
                            }
                            catch
                            {
                            }
                        }
                        if (application != null)
                        {
                            // number starts at 1 and advances once per written row, so number - 1
                            // is the count of rows numbered.
                            application.StatusBar = string.Format(Localization.StringResources.aGZ(), number - 1);
                        }
                        MessageBox.Show(string.Format(Localization.StringResources.aGz(), number - 1), Localization.StringResources.agA(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Localization.StringResources.aga() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Sets cell padding on every table (2 pt top and bottom, 4 pt left and right). It then
        /// rewrites any cell whose text contains a resource marker and reports the table count.
        /// </summary>
        public static void ApplyTablePadding(Document document, Microsoft.Office.Interop.Word.Application application)
        {
            if (document != null)
            {
                try
                {
                    int tableCount = 0;
                    foreach (Microsoft.Office.Interop.Word.Table table in document.Tables)
                    {
                        tableCount++;
                        table.TopPadding = 2f;
                        table.BottomPadding = 2f;
                        table.LeftPadding = 4f;
                        table.RightPadding = 4f;
                        foreach (Row row in table.Rows)
                        {
                            foreach (Cell cell in row.Cells)
                            {
                                try
                                {
                                    string text = cell.Range.Text;
                                    // Only cells containing the marker are rewritten. Each match
                                    // of a resource pattern is replaced with another resource
                                    // value, and the cell text is assigned back.
                                    if ((text != null) && text.Contains(Localization.StringResources.agB()))
                                    {
                                        cell.Range.Text = Regex.Replace(text, Localization.StringResources.agb(), Localization.StringResources.a());
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    MessageBox.Show(string.Format(Localization.StringResources.agC(), tableCount), Localization.StringResources.agc(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Localization.StringResources.MW() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Runs WordFormatter.AdjustTableWidths before counting, so this command also changes the
        /// tables it reports on.
        /// </summary>
        public static void CountTables(Document document, Microsoft.Office.Interop.Word.Application application)
        {
            if (document != null)
            {
                try
                {
                    WordFormatter.AdjustTableWidths(document);
                    int count = document.Tables.Count;
                    MessageBox.Show(string.Format(Localization.StringResources.agD(), count), Localization.StringResources.agd(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Localization.StringResources.MW() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Centres the paragraph that holds each inline shape and reports how many there were. Only
        /// shapes in the InlineShapes collection are affected.
        /// </summary>
        public static void CenterInlineShapes(Document document, Microsoft.Office.Interop.Word.Application application)
        {
            if (document != null)
            {
                try
                {
                    int shapeCount = 0;
                    // Alignment applies to the whole paragraph, so any text sharing a paragraph
                    // with a shape is centred as well.
                    foreach (InlineShape shape in document.InlineShapes)
                    {
                        shape.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                        shapeCount++;
                    }
                    MessageBox.Show(string.Format(Localization.StringResources.agE(), shapeCount), Localization.StringResources.age(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Localization.StringResources.MW() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Replaces the selected lines with manually labelled text in the given style. Blank lines
        /// are kept, and lines carrying a skip marker lose the marker but get no label.
        /// </summary>
        public static void NumberSelectedParagraphs(Microsoft.Office.Interop.Word.Application application, Document document, string style)
        {
            if ((application != null) && (document != null))
            {
                try
                {
                    Microsoft.Office.Interop.Word.Selection selection = application.Selection;
                    if (selection != null)
                    {
                        try
                        {
                            // Automatic list numbering is removed first, so Word's own numbers do
                            // not appear next to the typed labels. A failure here is ignored and
                            // the rewrite still goes ahead.
                            if (selection.Range.ListFormat != null)
                            {
                                object numberType = WdNumberType.wdNumberParagraph;
                                selection.Range.ListFormat.RemoveNumbers(ref numberType);
                            }
                        }
                        catch
                        {
                        }
                        string text = selection.Text;
                        // An empty selection, or one equal to either of two resource values, is
                        // rejected with a warning before any text changes.
                        if (string.IsNullOrEmpty(text) || ((text == Localization.StringResources.a()) || (text == Localization.StringResources.aS())))
                        {
                            MessageBox.Show(Localization.StringResources.agF(), Localization.StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        else
                        {
                            // Line endings are normalised: one resource value is replaced with
                            // another, then '\r' becomes '\n', and the text is split on '\n'.
                            string[] lines = text.Replace(Localization.StringResources.kn(), Localization.StringResources.aS()).Replace('\r', '\n').Split(new char[] { '\n' });
                            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
                            int number = 1;
                            int numberedCount = 0;
                            int skippedCount = 0;
                            for (int i = 0; i < lines.Length; i++)
                            {
                                // Trailing '\a' characters are removed; Word uses that character
                                // as the end-of-cell mark in Range.Text.
                                string line = lines[i].TrimEnd(new char[] { '\a' });
                                // A trailing terminator leaves an empty last piece after the
                                // split. That piece is dropped here, so it does not become an
                                // extra blank line.
                                if ((i == (lines.Length - 1)) && string.IsNullOrEmpty(line))
                                {
                                    break;
                                }
                                string trimmed = line.Trim();
                                // Blank lines are kept exactly as they were and do not use up a
                                // number. For example, lines "x", "", "y" become label 1 + "x",
                                // "", label 2 + "y".
                                if (string.IsNullOrEmpty(trimmed))
                                {
                                    list.Add(line);
                                }
                                else
                                {
                                    // A line containing the marker resource has the marker removed
                                    // and is trimmed. It is added without a label and counted as
                                    // skipped, and number does not advance.
                                    if (line.Contains(Localization.StringResources.acB()))
                                    {
                                        string unmarked = line.Replace(Localization.StringResources.acB(), Localization.StringResources.A()).Trim();
                                        list.Add(unmarked);
                                        skippedCount++;
                                    }
                                    else
                                    {
                                        // Matches of a resource pattern are removed from the
                                        // trimmed line before the new label from FormatItemLabel
                                        // is prepended.
                                        string content = Regex.Replace(trimmed, Localization.StringResources.agf(), Localization.StringResources.A());
                                        string label = FormatItemLabel(number, style);
                                        list.Add(label + content);
                                        number++;
                                        numberedCount++;
                                    }
                                }
                            }
                            // Lines are joined with a resource separator. If the original text
                            // ended with either of two resource values, one terminator is appended
                            // so the ending matches.
                            string result = string.Join(Localization.StringResources.a(), list.ToArray());
                            if (text.EndsWith(Localization.StringResources.a()) || text.EndsWith(Localization.StringResources.aS()))
                            {
                                result = result + Localization.StringResources.a();
                            }
                            // Assigning selection.Text replaces the whole selected range with the
                            // rebuilt text. The message is then sent only to the status bar, with
                            // no message box.
                            selection.Text = result;
                            string message = string.Format(Localization.StringResources.agG(), numberedCount);
                            if (skippedCount > 0)
                            {
                                message = message + string.Format(Localization.StringResources.agg(), skippedCount);
                            }
                            if (application != null)
                            {
                                application.StatusBar = message;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Localization.StringResources.agH() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Chooses the label for item number from six recognised style values: decimal, alphabetic
        /// or Roman-style digits, each with one of two resource suffixes. Any other style falls
        /// back to the decimal form with the first suffix.
        /// </summary>
        private static string FormatItemLabel(int number, string style)
        {
            if (style == Localization.StringResources.NC())
            {
                return (number + Localization.StringResources.DR());
            }
            if (style == Localization.StringResources.agh())
            {
                return (number + Localization.StringResources.aCS());
            }
            if (style == Localization.StringResources.agI())
            {
                return (ToAlphaLabel(number) + Localization.StringResources.DR());
            }
            if (style == Localization.StringResources.agi())
            {
                return (ToAlphaLabel(number) + Localization.StringResources.aCS());
            }
            if (style == Localization.StringResources.agJ())
            {
                return (ToRomanNumeral(number) + Localization.StringResources.DR());
            }
            if (style == Localization.StringResources.agj())
            {
                return (ToRomanNumeral(number) + Localization.StringResources.aCS());
            }
            return (number + Localization.StringResources.DR());
        }

        /// <summary>
        /// Builds a bijective base-26 letter label. 1 gives "a" and 26 gives "z". For 27, number--
        /// gives 26; 26 % 26 = 0 prepends 'a'; 26 / 26 = 1; then 0 prepends 'a', giving "aa". Zero
        /// or negative input yields the resource start value with nothing prepended.
        /// </summary>
        private static string ToAlphaLabel(int number)
        {
            string label = Localization.StringResources.A();
            while (number > 0)
            {
                // The decrement before the modulo makes the digits 1-based. Without it, 26 would
                // come out as a two-letter label instead of "z".
                number--;
                label = ((char)(0x61 + (number % 0x1a))) + label;
                number /= 0x1a;
            }
            return label;
        }

        /// <summary>
        /// Builds the label greedily and recursively. Each call takes the largest threshold not
        /// above number, prepends that threshold's resource string, and recurses on the remainder.
        /// For example, 14 takes 10, then 4, then stops at 0.
        /// </summary>
        private static string ToRomanNumeral(int number)
        {
            // The recursion ends here when the remainder reaches 0. Zero or negative input yields
            // an empty string.
            if (number < 1)
            {
                return string.Empty;
            }
            // Thresholds include the subtractive values 900, 400, 90, 40, 9 and 4, so each digit
            // position is covered with at most a few resource pieces. For example, 1994 splits
            // into 1000, 900, 90 and 4.
            if (number >= 0x3e8)
            {
                return (Localization.StringResources.agK() + ToRomanNumeral(number - 0x3e8));
            }
            if (number >= 900)
            {
                return (Localization.StringResources.agk() + ToRomanNumeral(number - 900));
            }
            if (number >= 500)
            {
                return (Localization.StringResources.agL() + ToRomanNumeral(number - 500));
            }
            if (number >= 400)
            {
                return (Localization.StringResources.agl() + ToRomanNumeral(number - 400));
            }
            if (number >= 100)
            {
                return (Localization.StringResources.agM() + ToRomanNumeral(number - 100));
            }
            if (number >= 90)
            {
                return (Localization.StringResources.agm() + ToRomanNumeral(number - 90));
            }
            if (number >= 50)
            {
                return (Localization.StringResources.agN() + ToRomanNumeral(number - 50));
            }
            if (number >= 40)
            {
                return (Localization.StringResources.agn() + ToRomanNumeral(number - 40));
            }
            if (number >= 10)
            {
                return (Localization.StringResources.agO() + ToRomanNumeral(number - 10));
            }
            if (number >= 9)
            {
                return (Localization.StringResources.ago() + ToRomanNumeral(number - 9));
            }
            if (number >= 5)
            {
                return (Localization.StringResources.PD() + ToRomanNumeral(number - 5));
            }
            if (number >= 4)
            {
                return (Localization.StringResources.agP() + ToRomanNumeral(number - 4));
            }
            if (number >= 1)
            {
                return (Localization.StringResources.agp() + ToRomanNumeral(number - 1));
            }
            return string.Empty;
        }

        /// <summary>
        /// Removes list numbering from the selection, or from the current paragraph when nothing is
        /// selected. It then strips typed label prefixes from the text with a resource pattern.
        /// </summary>
        public static void RemoveListNumbering(Microsoft.Office.Interop.Word.Application application, Document document)
        {
            if ((application != null) && (document != null))
            {
                try
                {
                    Microsoft.Office.Interop.Word.Selection selection = application.Selection;
                    if (selection != null)
                    {
                        // A selection counts only when it is not an insertion point and spans more
                        // than one character. Otherwise the first paragraph at the cursor is the
                        // target.
                        bool hasSelection = (selection.Type != WdSelectionType.wdSelectionIP) && ((selection.Range != null) && (selection.Range.Characters.Count > 1));
                        Microsoft.Office.Interop.Word.Range range = hasSelection ? selection.Range : selection.Paragraphs[1].Range;
                        try
                        {
                            object numberType = WdNumberType.wdNumberParagraph;
                            // Removal is tried once on the whole range. If that throws, each
                            // paragraph is tried on its own, and individual failures are ignored.
                            range.ListFormat.RemoveNumbers(ref numberType);
                        }
                        catch
                        {
                            foreach (Paragraph paragraph in range.Paragraphs)
                            {
                                try
                                {
                                    object paragraphNumberType = WdNumberType.wdNumberParagraph;
                                    paragraph.Range.ListFormat.RemoveNumbers(ref paragraphNumberType);
                                }
                                catch
                                {
                                }
                            }
                        }
                        // With a selection, every line goes through the same split, blank-line and
                        // terminator handling as NumberSelectedParagraphs. The only difference is
                        // that matches of the strip pattern are removed instead of labels being
                        // added.
                        if (hasSelection)
                        {
                            string text = selection.Text;
                            if (!string.IsNullOrEmpty(text) && ((text != Localization.StringResources.a()) && (text != Localization.StringResources.aS())))
                            {
                                string[] lines = text.Replace(Localization.StringResources.kn(), Localization.StringResources.aS()).Replace('\r', '\n').Split(new char[] { '\n' });
                                System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
                                for (int i = 0; i < lines.Length; i++)
                                {
                                    string line = lines[i].TrimEnd(new char[] { '\a' });
                                    if ((i == (lines.Length - 1)) && string.IsNullOrEmpty(line))
                                    {
                                        break;
                                    }
                                    string trimmed = line.Trim();
                                    if (string.IsNullOrEmpty(trimmed))
                                    {
                                        list.Add(line);
                                    }
                                    else
                                    {
                                        string content = Regex.Replace(trimmed, Localization.StringResources.agQ(), Localization.StringResources.A());
                                        list.Add(content);
                                    }
                                }
                                string result = string.Join(Localization.StringResources.a(), list.ToArray());
                                if (text.EndsWith(Localization.StringResources.a()) || text.EndsWith(Localization.StringResources.aS()))
                                {
                                    result = result + Localization.StringResources.a();
                                }
                                selection.Text = result;
                            }
                        }
                        else
                        {
                            Paragraph currentParagraph = selection.Paragraphs[1];
                            // Paragraph-end, line-feed and cell-end characters are trimmed before
                            // matching, so the pattern sees only the visible text.
                            string paragraphText = currentParagraph.Range.Text.TrimEnd(new char[] { '\r', '\n', '\a' });
                            string stripped = Regex.Replace(paragraphText.Trim(), Localization.StringResources.agQ(), Localization.StringResources.A());
                            // The paragraph is rewritten only when stripping changed something.
                            // The appended resource value restores the paragraph ending the trim
                            // removed.
                            if (stripped != paragraphText.Trim())
                            {
                                currentParagraph.Range.Text = stripped + Localization.StringResources.a();
                            }
                        }
                        string message = hasSelection ? Localization.StringResources.agR() : Localization.StringResources.agq();
                        if (application != null)
                        {
                            application.StatusBar = message;
                        }
                        MessageBox.Show(message, Localization.StringResources.agr(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Localization.StringResources.MW() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Converts automatic list numbers into literal text. It works on the selection when one
        /// spans more than one character, otherwise on the whole document.
        /// </summary>
        public static void ConvertNumbersToText2(Microsoft.Office.Interop.Word.Application application, Document document)
        {
            if (document != null)
            {
                try
                {
                    Microsoft.Office.Interop.Word.Selection selection = (application != null) ? application.Selection : null;
                    // A null application leaves selection null, which routes the call to the
                    // whole-document branch.
                    bool hasSelection = (selection != null) && ((selection.Type != WdSelectionType.wdSelectionIP) && ((selection.Range != null) && (selection.Range.Characters.Count > 1)));
                    if (hasSelection)
                    {
                        try
                        {
                            // Conversion is tried on the selection range first. If that throws, it
                            // falls back to converting each paragraph separately.
                            selection.Range.ListFormat.ConvertNumbersToText(System.Reflection.Missing.Value);
                        }
                        catch
                        {
                            foreach (Paragraph paragraph in selection.Paragraphs)
                            {
                                try
                                {
                                    paragraph.Range.ListFormat.ConvertNumbersToText(System.Reflection.Missing.Value);
                                }
                                catch
                                {
                                }
                            }
                        }
                        string message = Localization.StringResources.agS();
                        if (application != null)
                        {
                            application.StatusBar = message;
                        }
                        MessageBox.Show(message, Localization.StringResources.ags(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        // The whole-document path has no per-paragraph fallback. A failure here
                        // goes straight to the error box.
                        document.ConvertNumbersToText(System.Type.Missing);
                        string message = Localization.StringResources.agT();
                        if (application != null)
                        {
                            application.StatusBar = message;
                        }
                        MessageBox.Show(message, Localization.StringResources.ags(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Localization.StringResources.agt() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Shortcut that runs BoldMatchingParagraphs with the default resource keyword.
        /// </summary>
        public static void BoldSearchText(Document document, Microsoft.Office.Interop.Word.Application application, bool boldMatchOnly)
        {
            BoldMatchingParagraphs(document, application, Localization.StringResources.iX(), boldMatchOnly);
        }

        /// <summary>
        /// Bolds either the first keyword match in each matching paragraph, or the whole paragraph,
        /// depending on boldMatchOnly. The scope is the selection when it is large enough,
        /// otherwise the whole document. It reports how many paragraphs matched.
        /// </summary>
        public static void BoldMatchingParagraphs(Document document, Microsoft.Office.Interop.Word.Application application, string keyword, bool boldMatchOnly)
        {
            if (document != null)
            {
                // A null, empty or whitespace-only keyword is replaced with the default resource
                // keyword before trimming, so the regex below never receives an empty term.
                if (string.IsNullOrWhiteSpace(keyword))
                {
                    keyword = Localization.StringResources.iX();
                }
                keyword = keyword.Trim();
                try
                {
                    int matchCount = 0;
                    string pattern = Regex.Escape(keyword);
                    // The escaped keyword is placed into a resource pattern template at {0}.
                    // Escaping makes regex metacharacters literal: "a.b" becomes "a\.b". Matching
                    // ignores case.
                    Regex regex = new Regex(string.Format(Localization.StringResources.agU(), pattern), RegexOptions.IgnoreCase);
                    Paragraphs paragraphs = document.Paragraphs;
                    Microsoft.Office.Interop.Word.Selection selection = (application != null) ? application.Selection : null;
                    bool inSelection = false;
                    // The selection is used only when it spans more than 15 characters and more
                    // than one paragraph. Anything smaller searches the whole document.
                    if ((((selection != null) && (selection.Range != null)) && ((selection.Range.End > (selection.Range.Start + 15)) && (selection.Paragraphs.Count > 1))))
                    {
                        paragraphs = selection.Paragraphs;
                        inSelection = true;
                    }
                    foreach (Paragraph paragraph in paragraphs)
                    {
                        string text = paragraph.Range.Text;
                        if (!string.IsNullOrEmpty(text))
                        {
                            // Only the first match in a paragraph is used. matchCount therefore
                            // counts paragraphs, not occurrences.
                            Match match = regex.Match(text);
                            if (match.Success)
                            {
                                matchCount++;
                                if (boldMatchOnly)
                                {
                                    try
                                    {
                                        // Duplicate gives an independent range, so moving its
                                        // start and end does not alter the paragraph's own range.
                                        Microsoft.Office.Interop.Word.Range range = paragraph.Range.Duplicate;
                                        // The bold range starts at the match's offset within the
                                        // paragraph and is as long as the match.
                                        range.Start = range.Start + match.Index;
                                        range.End = range.Start + match.Length;
                                        range.Font.Bold = 1;
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        // In whole-paragraph mode the entire paragraph range is
                                        // bolded, including its paragraph mark.
                                        paragraph.Range.Font.Bold = 1;
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                    }
                    // The mode text and scope text are chosen separately. They are combined with
                    // the count and keyword in one of two summary formats, depending on whether
                    // anything matched.
                    string modeText = boldMatchOnly ? string.Format(Localization.StringResources.agV(), keyword) : string.Format(Localization.StringResources.agu(), keyword);
                    string scopeText = inSelection ? Localization.StringResources.agW() : Localization.StringResources.agv();
                    if (matchCount > 0)
                    {
                        string message = string.Format(Localization.StringResources.agw(), new object[] { matchCount, keyword, modeText, scopeText });
                        if (application != null)
                        {
                            application.StatusBar = message;
                        }
                        MessageBox.Show(message, Localization.StringResources.agX(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        string message = string.Format(Localization.StringResources.agx(), keyword, scopeText);
                        if (application != null)
                        {
                            application.StatusBar = message;
                        }
                        MessageBox.Show(message, Localization.StringResources.agX(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Localization.StringResources.agY() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Opens NumberConverterForm modally, pre-filled with the trimmed selection text. Mode
        /// selects the form's secondary behaviour only when it equals one resource value.
        /// </summary>
        public static void OpenFindDialog(Microsoft.Office.Interop.Word.Application application, Document document, string mode)
        {
            if (application != null)
            {
                try
                {
                    string keyword = Localization.StringResources.A();
                    Microsoft.Office.Interop.Word.Selection selection = application.Selection;
                    if ((selection != null) && (selection.Text != null))
                    {
                        keyword = selection.Text.Trim();
                    }
                    bool isSecondaryMode = mode == Localization.StringResources.agy();
                    // The using block disposes the form once ShowDialog returns.
                    using (NumberConverterForm form = new NumberConverterForm(application, keyword, isSecondaryMode))
                    {
                        form.ShowDialog();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Localization.StringResources.agZ() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Spells out a whole number in words, built from three-digit groups. Zero and negatives
        /// are handled first, and the result is capitalised and ends with a suffix resource.
        /// </summary>
        public static string SpellOutInteger(long value)
        {
            if (value == 0L)
            {
                return Localization.StringResources.agz();
            }
            if (value < 0L)
            {
                return (Localization.StringResources.aHA() + SpellOutInteger(-value));
            }
            // Digits are cut into groups of three from the right. For 1234567 the groups list is
            // [567, 234, 1], with index 0 as the lowest group.
            string digits = value.ToString();
            System.Collections.Generic.List<int> groups = new System.Collections.Generic.List<int>();
            while (digits.Length > 0)
            {
                int length = Math.Min(3, digits.Length);
                string groupText = digits.Substring(digits.Length - length, length);
                groups.Add(int.Parse(groupText));
                digits = digits.Substring(0, digits.Length - length);
            }
            // scales[i] is the scale word for group index i. Index 0 has the resource start value,
            // so the lowest group gets no scale word appended.
            string[] scales = new string[] { Localization.StringResources.A(), Localization.StringResources.aHa(), Localization.StringResources.aHB(), Localization.StringResources.aHb(), Localization.StringResources.aHC(), Localization.StringResources.aHc() };
            System.Collections.Generic.List<string> parts = new System.Collections.Generic.List<string>();
            for (int i = groups.Count - 1; i >= 0; i--)
            {
                int group = groups[i];
                // All-zero groups are skipped entirely. For 1000005 the middle group 0 contributes
                // neither a triple nor a scale word.
                if (group > 0)
                {
                    // Every group except the most significant passes true. SpellOutTriple then
                    // spells its hundreds place even when it is zero, so 1005 spells the lower
                    // group with an explicit zero hundreds.
                    bool hasHigherGroup = i < (groups.Count - 1);
                    string part = SpellOutTriple(group, hasHigherGroup);
                    if ((i < scales.Length) && !string.IsNullOrEmpty(scales[i]))
                    {
                        part = part + Localization.StringResources.B() + scales[i];
                    }
                    parts.Add(part);
                }
            }
            // Parts are joined with a resource separator, trimmed, and the first character is
            // upper-cased with char.ToUpper.
            string result = string.Join(Localization.StringResources.B(), parts.ToArray()).Trim();
            if (result.Length > 0)
            {
                result = char.ToUpper(result[0]) + result.Substring(1);
            }
            return (result + Localization.StringResources.aHD());
        }

        /// <summary>
        /// Spells a decimal number. The integer part is spelled through SpellOutIntegerPart, and
        /// digits after the point are read out one by one from DigitWords.
        /// </summary>
        public static string SpellOutDecimal(double value)
        {
            if (value == 0.0)
            {
                return Localization.StringResources.aHd();
            }
            if (value < 0.0)
            {
                return (Localization.StringResources.aHA() + SpellOutDecimal(-value));
            }
            // Math.Floor on a non-negative value gives the integer part. The remainder is the
            // fraction, for example 12.05 gives 12 and about 0.05.
            long integerPart = (long)Math.Floor(value);
            double fraction = value - integerPart;
            string integerText = SpellOutIntegerPart(integerPart);
            // Fractions of 0.000001 or less count as zero, so floating-point noise such as
            // 12.0000000001 gives the integer-only form.
            if (fraction > 1E-06)
            {
                // The invariant culture makes the decimal separator '.', so IndexOf('.') finds it
                // whatever the user's culture. If the format string produces no '.', the
                // integer-only return below is used.
                string formatted = value.ToString(Localization.StringResources.aHE(), System.Globalization.CultureInfo.InvariantCulture);
                int index = formatted.IndexOf('.');
                if (index >= 0)
                {
                    string decimals = formatted.Substring(index + 1);
                    System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
                    // Each digit is spelled separately. Decimals "05" give DigitWords[0] then
                    // DigitWords[5], not a single two-digit number.
                    foreach (char ch in decimals)
                    {
                        if (char.IsDigit(ch))
                        {
                            list.Add(DigitWords[ch - '0']);
                        }
                    }
                    return (integerText + Localization.StringResources.aHe() + string.Join(Localization.StringResources.B(), list.ToArray()) + Localization.StringResources.aHF());
                }
            }
            return (integerText + Localization.StringResources.aHF());
        }

        /// <summary>
        /// Same grouping and capitalisation as SpellOutInteger, but without sign handling or the
        /// closing suffix, and with its own resource for zero. SpellOutDecimal appends its own
        /// ending.
        /// </summary>
        private static string SpellOutIntegerPart(long value)
        {
            if (value == 0L)
            {
                return Localization.StringResources.aHf();
            }
            string digits = value.ToString();
            System.Collections.Generic.List<int> groups = new System.Collections.Generic.List<int>();
            while (digits.Length > 0)
            {
                int length = Math.Min(3, digits.Length);
                string groupText = digits.Substring(digits.Length - length, length);
                groups.Add(int.Parse(groupText));
                digits = digits.Substring(0, digits.Length - length);
            }
            string[] scales = new string[] { Localization.StringResources.A(), Localization.StringResources.aHa(), Localization.StringResources.aHB(), Localization.StringResources.aHb(), Localization.StringResources.aHC(), Localization.StringResources.aHc() };
            System.Collections.Generic.List<string> parts = new System.Collections.Generic.List<string>();
            for (int i = groups.Count - 1; i >= 0; i--)
            {
                int group = groups[i];
                if (group > 0)
                {
                    bool hasHigherGroup = i < (groups.Count - 1);
                    string part = SpellOutTriple(group, hasHigherGroup);
                    if ((i < scales.Length) && !string.IsNullOrEmpty(scales[i]))
                    {
                        part = part + Localization.StringResources.B() + scales[i];
                    }
                    parts.Add(part);
                }
            }
            string result = string.Join(Localization.StringResources.B(), parts.ToArray()).Trim();
            if (result.Length > 0)
            {
                result = char.ToUpper(result[0]) + result.Substring(1);
            }
            return result;
        }

        /// <summary>
        /// Spells one group of 0–999. Hundreds come first, then tens and units, with special
        /// resource words for some unit digits after a tens digit.
        /// </summary>
        private static string SpellOutTriple(int value, bool forceHundreds)
        {
            int hundreds = value / 100;
            int tens = (value % 100) / 10;
            int units = value % 10;
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
            // With forceHundreds set, a non-leading group such as 5 in 1005 still adds
            // DigitWords[0] plus the hundreds suffix. The linking branch below then applies.
            if ((hundreds > 0) || forceHundreds)
            {
                list.Add(DigitWords[hundreds] + Localization.StringResources.aHG());
            }
            // For tens of 2 to 9, units 1, 4 and 5 use dedicated resource words instead of
            // DigitWords. Other non-zero units use DigitWords, and 0 adds nothing.
            if (tens > 1)
            {
                list.Add(DigitWords[tens] + Localization.StringResources.aHg());
                if (units == 1)
                {
                    list.Add(Localization.StringResources.aHH());
                }
                else if (units == 4)
                {
                    list.Add(Localization.StringResources.aHh());
                }
                else if (units == 5)
                {
                    list.Add(Localization.StringResources.aHI());
                }
                else if (units > 0)
                {
                    list.Add(DigitWords[units]);
                }
            }
            else if (tens == 1)
            {
                // Tens of exactly 1 uses its own resource word in place of a digit plus tens
                // suffix. Only unit 5 gets a special form here.
                list.Add(Localization.StringResources.aHi());
                if (units == 5)
                {
                    list.Add(Localization.StringResources.aHI());
                }
                else if (units > 0)
                {
                    list.Add(DigitWords[units]);
                }
            }
            else
            {
                // When tens is 0 but a hundreds word was written, a non-zero unit is prefixed with
                // a linking resource. For example, 205 gives [DigitWords[2] + hundreds suffix,
                // link + DigitWords[5]]. Without hundreds, the unit digit stands alone.
                if ((tens == 0) && ((hundreds > 0) || forceHundreds))
                {
                    if (units > 0)
                    {
                        list.Add(Localization.StringResources.aHJ() + DigitWords[units]);
                    }
                }
                else if ((tens == 0) && (units > 0))
                {
                    list.Add(DigitWords[units]);
                }
            }
            return string.Join(Localization.StringResources.B(), list.ToArray());
        }

        /// <summary>
        /// Finds candidate words in the selection or the whole document and splits each one into
        /// known words from the loaded word list. Every occurrence of each distinct candidate is
        /// then replaced with its split form.
        /// </summary>
        public static void ExpandAbbreviations(Document document, Microsoft.Office.Interop.Word.Application application)
        {
            if (document != null)
            {
                try
                {
                    System.Collections.Generic.HashSet<string> words = LoadWordList();
                    // Without a word list, a warning is shown and the document is not touched.
                    if ((words == null) || (words.Count == 0))
                    {
                        MessageBox.Show(Localization.StringResources.aHj(), Localization.StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        // A selection longer than five characters sets the scope. Otherwise the
                        // whole document content is used.
                        Microsoft.Office.Interop.Word.Range range = ((application.Selection != null) && (application.Selection.Range.Characters.Count > 5)) ? application.Selection.Range : document.Content;
                        int replacedCount = 0;
                        string input = range.Text;
                        // Candidate words are found in a snapshot of the range text. The
                        // replacements themselves are made afterwards through Word's Find on the
                        // live range.
                        Regex regex = new Regex(Localization.StringResources.aHK());
                        MatchCollection matches = regex.Matches(input);
                        System.Collections.Generic.Dictionary<string, string> replacements = new System.Collections.Generic.Dictionary<string, string>();
                        foreach (Match match in matches)
                        {
                            string key = match.Value;
                            // The dictionary keeps one entry per distinct matched text, so a word
                            // that appears many times is segmented only once.
                            if (!replacements.ContainsKey(key))
                            {
                                string split = SplitCompoundWord(key, words);
                                // Only splits that differ from the word are kept.
                                // SplitCompoundWord returns null when no split into two or more
                                // parts exists.
                                if ((split != null) && (split != key))
                                {
                                    replacements[key] = split;
                                }
                            }
                        }
                        if (replacements.Count > 0)
                        {
                            foreach (System.Collections.Generic.KeyValuePair<string, string> pair in replacements)
                            {
                                // Each pair runs a case-insensitive, whole-word Replace All inside
                                // the chosen range. The formatting on both Find and Replacement is
                                // cleared first, so no formatting filters left from earlier
                                // searches apply.
                                Microsoft.Office.Interop.Word.Find find = range.Find;
                                find.ClearFormatting();
                                find.Replacement.ClearFormatting();
                                find.Text = pair.Key;
                                find.Replacement.Text = pair.Value;
                                find.MatchWholeWord = true;
                                find.MatchCase = false;
                                object replace = WdReplace.wdReplaceAll;
                                object missing = System.Type.Missing;
                                find.Execute(ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref replace, ref missing, ref missing, ref missing, ref missing);
                                // The count is of distinct words replaced, not of individual
                                // occurrences.
                                replacedCount++;
                            }
                        }
                        string message = string.Format(Localization.StringResources.aHk(), replacedCount);
                        if (application != null)
                        {
                            application.StatusBar = message;
                        }
                        MessageBox.Show(message, Localization.StringResources.aHL(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Localization.StringResources.aHl() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Returns the cached word list, or loads it from the first candidate file that exists and
        /// caches it. Returns null when no file is found.
        /// </summary>
        private static System.Collections.Generic.HashSet<string> LoadWordList()
        {
            System.Collections.Generic.HashSet<string> set;
            if (wordList != null)
            {
                return wordList;
            }
            try
            {
                // The base folder is found in up to three ways: the assembly's Location, then its
                // CodeBase URI converted to a local path, then the application domain's base
                // directory. Each is tried only if the earlier one produced nothing.
                string location = Localization.StringResources.A();
                try
                {
                    string assemblyLocation = Assembly.GetExecutingAssembly().Location;
                    if (!string.IsNullOrEmpty(assemblyLocation))
                    {
                        location = Path.GetDirectoryName(assemblyLocation);
                    }
                }
                catch
                {
                }
                if (string.IsNullOrEmpty(location))
                {
                    try
                    {
                        string codeBase = Assembly.GetExecutingAssembly().CodeBase;
                        if (!string.IsNullOrEmpty(codeBase))
                        {
                            Uri uri = new Uri(codeBase);
                            location = Path.GetDirectoryName(uri.LocalPath);
                        }
                    }
                    catch
                    {
                    }
                }
                if (string.IsNullOrEmpty(location))
                {
                    try
                    {
                        location = AppDomain.CurrentDomain.BaseDirectory;
                    }
                    catch
                    {
                    }
                }
                // Candidate paths are checked in the order listed: files relative to the base
                // folder, then two under the user's ApplicationData folder, then three fixed
                // resource paths.
                System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
                if (!string.IsNullOrEmpty(location))
                {
                    list.Add(Path.Combine(location, Localization.StringResources.NR()));
                    list.Add(Path.Combine(location, Localization.StringResources.Nr(), Localization.StringResources.NR()));
                    list.Add(Path.Combine(location, Localization.StringResources.WA(), Localization.StringResources.Nr(), Localization.StringResources.NR()));
                    list.Add(Path.Combine(location, Localization.StringResources.WA(), Localization.StringResources.NR()));
                }
                string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                list.Add(Path.Combine(folderPath, Localization.StringResources.aHM()));
                list.Add(Path.Combine(folderPath, Localization.StringResources.aHm()));
                list.Add(Localization.StringResources.aHN());
                list.Add(Localization.StringResources.aHn());
                list.Add(Localization.StringResources.aHO());
                foreach (string path in list)
                {
                    // The first existing file wins. Files later in the list are never read.
                    if (File.Exists(path))
                    {
                        wordList = new System.Collections.Generic.HashSet<string>(StringComparer.OrdinalIgnoreCase);
                        // Lines are read as UTF-8. Each is trimmed, blank lines are skipped, and
                        // the rest are stored lower-cased in a set that also compares
                        // case-insensitively.
                        StreamReader reader = new StreamReader(path, Encoding.UTF8);
                        try
                        {
                            string item;
                            while ((item = reader.ReadLine()) != null)
                            {
                                item = item.Trim();
                                if (!string.IsNullOrEmpty(item))
                                {
                                    wordList.Add(item.ToLower());
                                }
                            }
                            set = wordList;
                        }
                        finally
                        {
                            if (reader != null)
                            {
                                ((IDisposable)reader).Dispose();
                            }
                        }
                        return set;
                    }
                }
            }
            catch
            {
            }
            // A null result is not cached, so the next call searches the file locations again.
            return null;
        }

        /// <summary>
        /// Splits word into two or more dictionary words, keeping its original casing, and joins
        /// them with a resource separator. Returns null if no split exists, including when the
        /// whole word is itself a single dictionary entry.
        /// </summary>
        private static string SplitCompoundWord(string word, System.Collections.Generic.HashSet<string> words)
        {
            string text = word.ToLower();
            int length = text.Length;
            System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<string>> dp = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<string>>();
            // A new memo per word keeps results from one word out of another, since positions are
            // only meaningful within a single word.
            System.Collections.Generic.List<string> list = SegmentWord(0, word, text, length, words, dp);
            if ((list != null) && (list.Count > 1))
            {
                return string.Join(Localization.StringResources.B(), list.ToArray());
            }
            return null;
        }

        /// <summary>
        /// Memoised search for a way to cover lower from start to the end with dictionary words. It
        /// returns the pieces from original, so their casing is preserved.
        /// </summary>
        private static System.Collections.Generic.List<string> SegmentWord(int start, string original, string lower, int length, System.Collections.Generic.HashSet<string> words, System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<string>> memo)
        {
            // Reaching the end of the word is success. The empty list lets the caller prepend its
            // own piece.
            if (start == length)
            {
                return new System.Collections.Generic.List<string>();
            }
            // The memo stores failures as null as well as successes. A position already proven
            // impossible is not searched again.
            if (memo.ContainsKey(start))
            {
                return memo[start];
            }
            // Candidates are limited to 8 characters and tried longest first. With words {"abc",
            // "def"}, "abcdef" tries lengths 6 down to 1 from 0, finds "abc", then from 3 finds
            // "def", giving ["abc", "def"].
            int maxEnd = Math.Min((int)(start + 8), length);
            for (int end = maxEnd; end > start; end--)
            {
                string candidate = lower.Substring(start, end - start);
                if (words.Contains(candidate))
                {
                    // A longer piece is accepted only if the rest of the word can also be
                    // segmented. Otherwise the loop falls back to shorter candidates.
                    System.Collections.Generic.List<string> rest = SegmentWord(end, original, lower, length, words, memo);
                    if (rest != null)
                    {
                        System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
                        list.Add(original.Substring(start, end - start));
                        list.AddRange(rest);
                        memo[start] = list;
                        return list;
                    }
                }
            }
            memo[start] = null;
            return null;
        }

        /// <summary>
        /// Changes the letter case of the selection to one of four named modes. An unrecognised
        /// caseName leaves the text unchanged, but the success status is still shown.
        /// </summary>
        public static void ChangeTextCase(Microsoft.Office.Interop.Word.Application application, string caseName)
        {
            if (application != null)
            {
                try
                {
                    Microsoft.Office.Interop.Word.Selection selection = application.Selection;
                    // A null selection or empty selection text gives a warning and returns before
                    // any case change.
                    if ((selection == null) || string.IsNullOrEmpty(selection.Text))
                    {
                        MessageBox.Show(Localization.StringResources.aHo(), Localization.StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    if (caseName == Localization.StringResources.Nh())
                    {
                        selection.Range.Case = WdCharacterCase.wdUpperCase;
                    }
                    else if (caseName == Localization.StringResources.aHP())
                    {
                        selection.Range.Case = WdCharacterCase.wdLowerCase;
                    }
                    else if (caseName == Localization.StringResources.aHp())
                    {
                        selection.Range.Case = WdCharacterCase.wdTitleWord;
                    }
                    else if (caseName == Localization.StringResources.aHQ())
                    {
                        selection.Range.Case = WdCharacterCase.wdTitleSentence;
                    }
                    application.StatusBar = Localization.StringResources.aHq();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Localization.StringResources.aHR() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Rewrites every match of a resource pattern in the selection (over five characters) or
        /// the whole document, using ReformatCodedMatch. It reports whether anything changed.
        /// </summary>
        public static void ReplaceCodedPatterns(Document document, Microsoft.Office.Interop.Word.Application application)
        {
            if (document != null)
            {
                try
                {
                    Microsoft.Office.Interop.Word.Range range = ((application.Selection != null) && (application.Selection.Range.Characters.Count > 5)) ? application.Selection.Range : document.Content;
                    string original = range.Text;
                    // Empty range text ends the command silently, with no message.
                    if (!string.IsNullOrEmpty(original))
                    {
                        string input = original;
                        string pattern = Localization.StringResources.aHr();
                        // The evaluator is created once and kept in the static field for later
                        // calls.
                        if (codedPatternEvaluator == null)
                        {
                            codedPatternEvaluator = new MatchEvaluator(ReformatCodedMatch);
                        }
                        string replacement = Regex.Replace(input, pattern, codedPatternEvaluator);
                        // The range text is assigned only when the replacement differs. When
                        // nothing matched, the document is left unmodified and a separate message
                        // says so.
                        if (replacement != original)
                        {
                            range.Text = replacement;
                            MessageBox.Show(Localization.StringResources.aHS(), Localization.StringResources.aHs(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        else
                        {
                            MessageBox.Show(Localization.StringResources.aHT(), Localization.StringResources.aHs(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Localization.StringResources.MW() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Proposes a file name from a document number, a date and a subject found in the document
        /// text by resource patterns. It then saves with SaveAs2 if the user confirms the dialog.
        /// </summary>
        public static void SaveDocumentAs(Document document, Microsoft.Office.Interop.Word.Application application)
        {
            if (document != null)
            {
                try
                {
                    string input = document.Content.Text ?? Localization.StringResources.A();
                    string documentNumber = Localization.StringResources.aHt();
                    // Group 1 of the number match is used after one resource substring is replaced
                    // and another removed. Without a match, a resource default is kept.
                    Match numberMatch = Regex.Match(input, Localization.StringResources.aHU());
                    if (numberMatch.Success)
                    {
                        documentNumber = numberMatch.Groups[1].Value.Replace(Localization.StringResources.GetString533(), Localization.StringResources.GetString398()).Replace(Localization.StringResources.cr(), Localization.StringResources.A());
                    }
                    // The default date is today, formatted with a resource pattern, and is used
                    // when no date is found in the text.
                    string dateText = DateTime.Now.ToString(Localization.StringResources.aHu());
                    Match dateMatch = Regex.Match(input, Localization.StringResources.aHV());
                    if (dateMatch.Success)
                    {
                        // Groups 1 to 3 are taken as day, month and year. Day and month are
                        // zero-padded to two digits, so "5" becomes "05", before being passed to
                        // the date format as year, month, day.
                        string day = dateMatch.Groups[1].Value.PadLeft(2, '0');
                        string month = dateMatch.Groups[2].Value.PadLeft(2, '0');
                        string year = dateMatch.Groups[3].Value;
                        dateText = string.Format(Localization.StringResources.aHv(), year, month, day);
                    }
                    string subject = Localization.StringResources.aHW();
                    Match subjectMatch = Regex.Match(input, Localization.StringResources.aHw());
                    if (subjectMatch.Success)
                    {
                        subject = subjectMatch.Groups[1].Value.Trim();
                        // After trimming, subject text matching a resource pattern is replaced
                        // with another resource value. The result is then clipped to 50
                        // characters.
                        subject = Regex.Replace(subject, Localization.StringResources.aHX(), Localization.StringResources.IL());
                        if (subject.Length > 50)
                        {
                            subject = subject.Substring(0, 50);
                        }
                    }
                    // The three parts go into a resource file-name template in the order number,
                    // date, subject.
                    string fileName = string.Format(Localization.StringResources.aHx(), documentNumber, dateText, subject);
                    SaveFileDialog dialog = new SaveFileDialog();
                    try
                    {
                        dialog.Filter = Localization.StringResources.aHY();
                        dialog.FileName = fileName;
                        dialog.Title = Localization.StringResources.aHy();
                        // Only OK saves. Cancelling closes the dialog and the document is not
                        // saved.
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            document.SaveAs2(dialog.FileName, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
                            MessageBox.Show(Localization.StringResources.aHZ() + Path.GetFileName(dialog.FileName), Localization.StringResources.aHz(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                    finally
                    {
                        if (dialog != null)
                        {
                            ((IDisposable)dialog).Dispose();
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Localization.StringResources.ahA() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Turns one of three window view options on or off according to option. Unrecognised
        /// names, and any failure, are ignored without a message.
        /// </summary>
        public static void SetViewOption(Microsoft.Office.Interop.Word.Application application, string option, bool enabled)
        {
            if ((application != null) && (application.ActiveWindow != null))
            {
                try
                {
                    Microsoft.Office.Interop.Word.View view = application.ActiveWindow.View;
                    if (option == Localization.StringResources.NI())
                    {
                        view.ShowTextBoundaries = enabled;
                    }
                    else if (option == Localization.StringResources.Ni())
                    {
                        view.ShowCropMarks = enabled;
                    }
                    else if (option == Localization.StringResources.NJ())
                    {
                        view.ShowAll = enabled;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Opens the target in a resource string through the shell. UseShellExecute = true lets the
        /// operating system choose the handler for it.
        /// </summary>
        public static void OpenHelpLink()
        {
            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo { 
                    FileName = Localization.StringResources.Xa(),
                    UseShellExecute = true
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(Localization.StringResources.aha() + ex.Message, Localization.StringResources.ahB(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Maps choice to a DocumentFlag combination and a description, runs
        /// WordFormatter.FormatDocument with it, and reports the description.
        /// </summary>
        public static void ApplyDocumentFlags(Document document, Microsoft.Office.Interop.Word.Application application, string choice)
        {
            if (document == null)
            {
                MessageBox.Show(Localization.StringResources.lv(), Localization.StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    // An unrecognised choice keeps DocumentFlag.Default. Formatting and reporting
                    // happen only when the resulting value is non-zero.
                    DocumentFlag flags = DocumentFlag.Default;
                    string description = Localization.StringResources.A();
                    if (choice == Localization.StringResources.ahb())
                    {
                        flags = DocumentFlag.Flag3;
                        description = Localization.StringResources.ahe();
                    }
                    else if (choice == Localization.StringResources.ahC())
                    {
                        flags = DocumentFlag.Flag4;
                        description = Localization.StringResources.ahF();
                    }
                    else if (choice == Localization.StringResources.ahc())
                    {
                        flags = DocumentFlag.Flag5;
                        description = Localization.StringResources.ahf();
                    }
                    else if (choice == Localization.StringResources.ahD())
                    {
                        flags = DocumentFlag.Flag6;
                        description = Localization.StringResources.ahG();
                    }
                    else if (choice == Localization.StringResources.ahd())
                    {
                        flags = DocumentFlag.Flag2 | DocumentFlag.Flag9;
                        description = Localization.StringResources.ahg();
                    }
                    else if (choice == Localization.StringResources.ahE())
                    {
                        flags = DocumentFlag.Flag7 | DocumentFlag.Flag12;
                        description = Localization.StringResources.ahH();
                    }
                    if (flags != 0)
                    {
                        WordFormatter.FormatDocument(document, flags);
                        string message = string.Format(Localization.StringResources.ahh(), description);
                        if (application != null)
                        {
                            application.StatusBar = message;
                        }
                        MessageBox.Show(message, Localization.StringResources.ahI(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Localization.StringResources.ahi() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Looks for templateName in three folders relative to the assembly and creates a new
        /// document from the first match. If none exists, it shows a warning.
        /// </summary>
        public static void OpenTemplate(Microsoft.Office.Interop.Word.Application application, string templateName)
        {
            if (application != null)
            {
                try
                {
                    string directoryName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    // Search order: the assembly folder's first subfolder, then a second
                    // subfolder, then the first subfolder under the parent folder. The parent path
                    // falls back to a resource value when it is null.
                    string[] folders = new string[] { Path.Combine(directoryName, Localization.StringResources.Nr()), Path.Combine(directoryName, Localization.StringResources.ahJ()), Path.Combine(Path.GetDirectoryName(directoryName) ?? Localization.StringResources.A(), Localization.StringResources.Nr()) };
                    string templatePath = null;
                    foreach (string folder in folders)
                    {
                        string path = Path.Combine(folder, templateName);
                        if (File.Exists(path))
                        {
                            templatePath = path;
                            break;
                        }
                    }
                    if (!string.IsNullOrEmpty(templatePath))
                    {
                        // Documents.Add opens a new document based on the template, so the
                        // template file itself is not edited.
                        application.Documents.Add(templatePath);
                        application.StatusBar = Localization.StringResources.ahj() + templateName;
                    }
                    else
                    {
                        MessageBox.Show(Localization.StringResources.ahK() + templateName + Localization.StringResources.ahk(), Localization.StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Localization.StringResources.ahL() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Turns off printing and display of revisions and comments for the active document and
        /// window. It needs at least one open document.
        /// </summary>
        public static void HideReviewMarkup(Microsoft.Office.Interop.Word.Application application)
        {
            if ((application == null) || (application.Documents.Count == 0))
            {
                MessageBox.Show(Localization.StringResources.ahl(), Localization.StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    Document activeDocument = application.ActiveDocument;
                    // This is the only setting not wrapped in its own try. A failure here skips
                    // all the other settings and shows the error box.
                    activeDocument.PrintRevisions = false;
                    try
                    {
                        application.Options.PrintComments = false;
                    }
                    catch
                    {
                    }
                    try
                    {
                        activeDocument.ShowRevisions = false;
                    }
                    catch
                    {
                    }
                    try
                    {
                        if ((application.ActiveWindow != null) && (application.ActiveWindow.View != null))
                        {
                            application.ActiveWindow.View.ShowComments = false;
                            application.ActiveWindow.View.ShowRevisionsAndComments = false;
                        }
                    }
                    catch
                    {
                    }
                    MessageBox.Show(Localization.StringResources.ahM(), Localization.StringResources.ahm(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    application.StatusBar = Localization.StringResources.ahN();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Localization.StringResources.ahn() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Removes accent marks by decomposing the text, dropping non-spacing marks and recomposing
        /// it. Null or empty input is returned unchanged.
        /// </summary>
        public static string RemoveDiacritics(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            // FormD splits a precomposed letter into its base letter followed by combining marks,
            // so the marks can be filtered out character by character.
            string decomposed = text.Normalize(NormalizationForm.FormD);
            StringBuilder builder = new StringBuilder();
            foreach (char ch in decomposed)
            {
                UnicodeCategory unicodeCategory = char.GetUnicodeCategory(ch);
                if (unicodeCategory != UnicodeCategory.NonSpacingMark)
                {
                    builder.Append(ch);
                }
            }
            // FormC recomposes whatever combinations remain after the marks are removed.
            string result = builder.ToString().Normalize(NormalizationForm.FormC);
            // A stroked d has no decomposition in Unicode, so it survives the mark filter. It is
            // mapped to plain d and D explicitly here.
            return result.Replace('đ', 'd').Replace('Đ', 'D').Replace('đ', 'd').Replace('Đ', 'D');
        }

        /// <summary>
        /// Removes diacritics from the selection. With no selection, it asks for confirmation and
        /// then rewrites the whole document text.
        /// </summary>
        public static void RemoveDiacriticsFromSelection(Microsoft.Office.Interop.Word.Application application)
        {
            if ((application == null) || (application.Documents.Count == 0))
            {
                MessageBox.Show(Localization.StringResources.ahO(), Localization.StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    Microsoft.Office.Interop.Word.Selection selection = application.Selection;
                    // Any non-empty range counts as a selection here, including a single
                    // character. This differs from RemoveListNumbering, which needs more than one
                    // character.
                    bool hasSelection = (selection != null) && ((selection.Range != null) && (selection.Range.Start != selection.Range.End));
                    if (hasSelection)
                    {
                        string text = selection.Text;
                        string converted = RemoveDiacritics(text);
                        selection.Text = converted;
                        application.StatusBar = Localization.StringResources.aho();
                        MessageBox.Show(Localization.StringResources.ahP(), Localization.StringResources.ahp(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        // Whole-document conversion runs only after a Yes answer. Any other answer
                        // leaves the document untouched and shows no further message.
                        if (MessageBox.Show(Localization.StringResources.ahQ(), Localization.StringResources.ahq(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            Document activeDocument = application.ActiveDocument;
                            string content = activeDocument.Content.Text;
                            string converted = RemoveDiacritics(content);
                            activeDocument.Content.Text = converted;
                            application.StatusBar = Localization.StringResources.ahR();
                            MessageBox.Show(Localization.StringResources.ahr(), Localization.StringResources.ahp(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Localization.StringResources.ahS() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Builds each replacement for ReplaceCodedPatterns. Group 1 has one resource string
        /// swapped for another, then the first resource string and group 2 follow it.
        /// </summary>
        private static string ReformatCodedMatch(Match match)
        {
            string prefix = match.Groups[1].Value.Replace(Localization.StringResources.aGC(), Localization.StringResources.GetString456());
            return (prefix + Localization.StringResources.aGC() + match.Groups[2].Value);
        }

        /// <summary>
        /// Ten words indexed by digit value 0–9. SpellOutTriple and SpellOutDecimal index this
        /// array, and SpellOutDecimal uses ch - '0' to turn a digit character into its index.
        /// </summary>
        private static readonly string[] DigitWords = new string[] { Localization.StringResources.ahs(), Localization.StringResources.ahT(), Localization.StringResources.aht(), Localization.StringResources.ahU(), Localization.StringResources.ahu(), Localization.StringResources.bi(), Localization.StringResources.ahV(), Localization.StringResources.ahv(), Localization.StringResources.ahW(), Localization.StringResources.ahw() };
        /// <summary>
        /// Cache filled by LoadWordList on the first successful load and returned on every later
        /// call.
        /// </summary>
        private static System.Collections.Generic.HashSet<string> wordList = null;
    }
}
