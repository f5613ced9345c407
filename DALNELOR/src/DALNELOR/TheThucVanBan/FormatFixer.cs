/*
 * Repairs the layout of Vietnamese administrative documents open in Word, working through the Word
 * interop object model. It covers the recipient line ("Kính gửi"/"Kính trình") and the recipient
 * list under it, italics for EVN unit names and bold or italics for keywords from UserConfig,
 * find-and-replace helpers, table widths, runs of blank paragraphs, and keeping the closing mark
 * on the same page as the signature table. It also rebuilds the top header table into two rows and
 * styles each cell. Text is read from Range.Text, often normalised through CheckerEngine, and
 * formatting is written back one property at a time. Most methods swallow every exception and
 * report only a flag or a count of changes. ChuanHoaDoRongTatCaBang can call
 * EnsureHeaderTableTwoRows, which in turn runs FormatRow1 and FormatRow2 on the same table.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    public partial class FormatFixer
    {
        /// <summary>
        /// Points per millimetre: a point is 1/72 inch and an inch is 25.4 mm, so 72 / 25.4 ≈
        /// 2.83465.
        /// </summary>
        public const float MM_TO_PT = 2.83465f;
        /// <summary>
        /// Shared mutable state written by AlignDotSlashAndSignatureTable. It becomes true only
        /// after every spacing attempt there has failed to put the closing mark and the signature
        /// table on one page, and it is reset to false whenever a check finds them on the same
        /// page.
        /// </summary>
        public static bool HasAttemptedKy08Fix = false;

        /// <summary>
        /// Unit names that are italicised in a split way. Every entry begins with the three letters
        /// "EVN", and the code that uses this list keeps the first three characters upright and
        /// italicises the rest. FixEVNBrandUnitsFormat and RestoreKeywordsInParagraph both read
        /// this list.
        /// </summary>
        internal static readonly string[] EVN_UNITS_LIST = new string[]
        {
            "EVNNPC", "EVNNPT", "EVNCPC", "EVNSPC", "EVNHCMC", "EVNHANOI",
            "EVNGENCO1", "EVNGENCO2", "EVNGENCO3", "EVNICT"
        };

        /// <summary>
        /// Runs the selective fixer with every option flag set.
        /// </summary>
        public static int FixAll(Document doc) { return FixSelected(doc, FixOptions.All); }

        /// <summary>
        /// Passes a null error list on to FixSelectedErrors. In FixKinhGui, a null selectedErrors
        /// means that every fix group is enabled.
        /// </summary>
        public static int FixSelected(Document doc, FixOptions options)
        {
            return FixSelectedErrors(doc, null, options);
        }

        /// <summary>
        /// Finds the first "Kính gửi"/"Kính trình" paragraph among the first 50 non-table
        /// paragraphs and formats it together with the recipients after it. Each fix group runs
        /// when selectedErrors is null, when codes holds one of that group's error codes, or when
        /// the CanDeuJustify option bit is set. There are three layouts: recipient text on the same
        /// line after the colon, exactly one recipient paragraph below, or two or more recipients
        /// shown as a dashed list. Returns true if anything changed, and false when doc is null or
        /// no such paragraph exists.
        /// </summary>
        public static bool FixKinhGui(Document doc, HashSet<string> codes, List<ErrorInfo> selectedErrors, FixOptions options)
        {
            if (doc == null) return false;
            bool modified = false;
            try
            {
                // Collects candidate paragraphs. Only non-table paragraphs count toward the limit
                // of 50, and if reading the Tables collection throws, the paragraph is still kept.
                List<Paragraph> allParas = new List<Paragraph>();
                int checkedCount = 0;
                foreach (Paragraph p in doc.Paragraphs)
                {
                    // Skips paragraphs inside tables, such as the header table, so that only body
                    // text is searched.
                    try { if (p.Range.Tables.Count > 0) continue; }
                    catch { }
                    allParas.Add(p);
                    checkedCount++;
                    if (checkedCount >= 50) break;
                }

                Paragraph kgParagraph = null;
                int kgIndex = -1;
                bool isKinhTrinh = false;

                // Matches the label with or without a colon and with or without a space before the
                // colon. The plain Equals case covers a paragraph that holds only the words.
                // isKinhTrinh records which label matched, because the labels differ in length.
                for (int i = 0; i < allParas.Count; i++)
                {
                    Paragraph p = allParas[i];
                    string text = CheckerEngine.NormalizeVietnamese(p.Range.Text).Trim();
                    if (text.StartsWith("Kính gửi:", StringComparison.OrdinalIgnoreCase) ||
                        text.StartsWith("Kính gửi :", StringComparison.OrdinalIgnoreCase) ||
                        text.Equals("Kính gửi", StringComparison.OrdinalIgnoreCase) ||
                        text.StartsWith("Kính gửi ", StringComparison.OrdinalIgnoreCase))
                    {
                        kgParagraph = p; kgIndex = i; isKinhTrinh = false; break;
                    }
                    else if (text.StartsWith("Kính trình:", StringComparison.OrdinalIgnoreCase) ||
                             text.StartsWith("Kính trình :", StringComparison.OrdinalIgnoreCase) ||
                             text.Equals("Kính trình", StringComparison.OrdinalIgnoreCase) ||
                             text.StartsWith("Kính trình ", StringComparison.OrdinalIgnoreCase))
                    {
                        kgParagraph = p; kgIndex = i; isKinhTrinh = true; break;
                    }
                }

                // Without a recipient label there is nothing to format, so the method returns
                // before any change is made.
                if (kgParagraph == null) return false;

                // colonIndex is measured in the normalised, trimmed text. It is used only to
                // decide whether a colon exists and where the inline recipient text starts, never
                // as a document position.
                string processedText = CheckerEngine.NormalizeVietnamese(kgParagraph.Range.Text).Trim();
                int colonIndex = processedText.IndexOf(":");

                // Group KG00 adds a missing colon after the label.
                bool shouldFixKG00 = (selectedErrors == null) || (codes != null && (codes.Contains("KG00") || (options & FixOptions.CanDeuJustify) != 0));
                if (shouldFixKG00 && colonIndex < 0)
                {
                    string p0Text = kgParagraph.Range.Text ?? "";
                    int kinhIdx = p0Text.IndexOf("Kính", StringComparison.OrdinalIgnoreCase);
                    if (kinhIdx >= 0)
                    {
                        // Inserts the colon right after the label. The offset is the label's
                        // length in precomposed form: "Kính gửi" is 4 + 1 + 3 = 8 characters and
                        // "Kính trình" is 4 + 1 + 5 = 10. The offset is added to the paragraph's
                        // document start to get an absolute position.
                        int insertPos = isKinhTrinh ? kinhIdx + 10 : kinhIdx + 8;
                        int docInsertPos = kgParagraph.Range.Start + insertPos;
                        object io = docInsertPos, ie = docInsertPos;
                        doc.Range(ref io, ref ie).Text = ":";
                        modified = true;
                        // The paragraph text has changed, so processedText and colonIndex are
                        // recomputed. The inline-recipient test further down depends on the new
                        // colon.
                        processedText = CheckerEngine.NormalizeVietnamese(kgParagraph.Range.Text).Trim();
                        colonIndex = processedText.IndexOf(":");
                    }
                }

                // Group KG01 fixes the style of the label up to and including its colon, and
                // removes italics from the recipient text on the same line.
                bool shouldFixKG01 = (selectedErrors == null) || (codes != null && (codes.Contains("KG01") || codes.Contains("KG01B") || codes.Contains("KG_SZ01") || codes.Contains("D_KG01") || codes.Contains("D_KG02") || (options & FixOptions.CanDeuJustify) != 0));
                if (shouldFixKG01)
                {
                    string p0Text = kgParagraph.Range.Text ?? "";
                    int kinhIdx = p0Text.IndexOf("Kính", StringComparison.OrdinalIgnoreCase);
                    if (kinhIdx >= 0)
                    {
                        // The colon is searched for from the label onward in the raw text. Its
                        // position plus one gives the end of the label range, which ends just
                        // after the colon.
                        int colonRelative = p0Text.IndexOf(':', kinhIdx);
                        if (colonRelative > kinhIdx)
                        {
                            int docAbsoluteStart = kgParagraph.Range.Start + kinhIdx;
                            int docAbsoluteEnd = kgParagraph.Range.Start + colonRelative + 1;
                            object fo = docAbsoluteStart, fe = docAbsoluteEnd;
                            Range statusPartRange = doc.Range(ref fo, ref fe);
                            // Under the party (Dang) standard the label should be italic.
                            // Otherwise it is set to neither bold nor italic. The != 0 tests also
                            // catch partly formatted text, because Word reports mixed formatting
                            // as wdUndefined.
                            if (UserConfig.IsDangStandard || CheckerEngine.IsDangDocument(doc))
                            {
                                if (statusPartRange.Font.Italic == 0) { statusPartRange.Font.Italic = 1; modified = true; }
                            }
                            else
                            {
                                if (statusPartRange.Font.Bold != 0) { statusPartRange.Font.Bold = 0; modified = true; }
                                if (statusPartRange.Font.Italic != 0) { statusPartRange.Font.Italic = 0; modified = true; }
                            }

                            // Runs only when characters follow the colon in the paragraph.
                            if (p0Text.Length > colonRelative + 1)
                            {
                                int startAfter = kgParagraph.Range.Start + colonRelative + 1;
                                // End - 1 leaves out the paragraph mark, so the formatting change
                                // touches only the recipient text.
                                int endPara = kgParagraph.Range.End - 1;
                                if (endPara > startAfter)
                                {
                                    object so = startAfter, se = endPara;
                                    Range recipientPart = doc.Range(ref so, ref se);
                                    if (recipientPart.Font.Italic != 0) { recipientPart.Font.Italic = 0; modified = true; }
                                }
                            }
                        }
                    }
                }

                // Any text after the colon marks the inline layout. A colon at the very end of the
                // text gives an empty string.
                string subTextFromP0 = "";
                if (colonIndex >= 0 && colonIndex < processedText.Length - 1)
                    subTextFromP0 = processedText.Substring(colonIndex + 1).Trim();

                List<Paragraph> allNextParas = new List<Paragraph>();
                // Looks at up to 15 paragraphs after the label, limited to the collected list, and
                // skips empty ones. For example, with kgIndex 3 and 50 collected paragraphs, k
                // runs from 4 to 18.
                for (int k = kgIndex + 1; k <= Math.Min(kgIndex + 15, allParas.Count - 1); k++)
                {
                    Paragraph ps = allParas[k];
                    string psText = CheckerEngine.NormalizeVietnamese(ps.Range.Text).Trim();
                    if (string.IsNullOrEmpty(psText)) continue;
                    string psLower = psText.ToLower();
                    // The recipient block ends at the first paragraph that looks like body text.
                    // That means a legal basis ("căn cứ"), an execution phrase, the "nơi nhận"
                    // block, a closing "./.", or any line over 80 characters that does not start
                    // with a dash.
                    if (psLower.Contains("căn cứ") || psLower.Contains("thực hiện") ||
                        psLower.Contains("nơi nhận") || psLower.Contains("./.") || (psText.Length > 80 && !psText.StartsWith("-") && !psText.StartsWith("–"))) break;
                    allNextParas.Add(ps);
                    // A paragraph ending in a period is treated as the last recipient. It is kept
                    // in the list, and the scan stops after it.
                    if (psText.EndsWith(".")) break;
                }

                // KG_REC01 removes a trailing period from a recipient. The alignment group centres
                // the label paragraph (and, in the single-recipient case, the next paragraph) and
                // clears its indents.
                bool shouldFixKG_REC01 = (selectedErrors == null) || (codes != null && (codes.Contains("KG_REC01") || (options & FixOptions.CanDeuJustify) != 0));
                bool shouldFixAlignment = (selectedErrors == null) || (codes != null && (codes.Contains("KG02") || codes.Contains("KG_REC02") || codes.Contains("KG04") || (options & FixOptions.CanDeuJustify) != 0));

                // Inline layout: more than three characters after the colon. For example, "Kính
                // gửi: Ban Giám đốc." centres the paragraph, drops the final period and returns,
                // without looking at the following paragraphs.
                if (!string.IsNullOrEmpty(subTextFromP0) && subTextFromP0.Length > 3)
                {
                    if (shouldFixAlignment)
                    {
                        if (kgParagraph.Alignment != WdParagraphAlignment.wdAlignParagraphCenter) { kgParagraph.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; modified = true; }
                        if (kgParagraph.Format.LeftIndent != 0) { kgParagraph.Format.LeftIndent = 0f; modified = true; }
                        if (kgParagraph.Format.RightIndent != 0) { kgParagraph.Format.RightIndent = 0f; modified = true; }
                        if (kgParagraph.Format.FirstLineIndent != 0) { kgParagraph.Format.FirstLineIndent = 0f; modified = true; }
                    }

                    // Only a single final period is removed. Text ending in "..." or the ellipsis
                    // character is left alone, so an elided name is not cut.
                    if (shouldFixKG_REC01 && subTextFromP0.EndsWith(".") && !subTextFromP0.EndsWith("...") && !subTextFromP0.EndsWith("…"))
                    {
                        string text0 = kgParagraph.Range.Text ?? "";
                        int lastDotIdx = -1;
                        // Scans backward past the paragraph mark, cell mark and whitespace. The
                        // first other character decides: if it is a period, its index is kept;
                        // otherwise the loop stops with -1.
                        for (int idx = text0.Length - 1; idx >= 0; idx--)
                        {
                            char c = text0[idx];
                            if (c == '\r' || c == '\n' || c == '\a' || c == ' ' || c == '\t') continue;
                            if (c == '.') { lastDotIdx = idx; break; }
                            break;
                        }
                        if (lastDotIdx >= 0)
                        {
                            int dotDocPos = kgParagraph.Range.Start + lastDotIdx;
                            object do2 = dotDocPos, de2 = dotDocPos + 1;
                            Range dotRange = doc.Range(ref do2, ref de2);
                            // Rechecks that the character at the computed document position really
                            // is a period before deleting it. This keeps the deletion from
                            // touching anything else if the raw-text index and the document
                            // position do not line up.
                            if (dotRange.Text == ".")
                            {
                                dotRange.Delete(); modified = true;
                            }
                        }
                    }
                    // In the inline case the method returns here, so the list-layout code below
                    // never runs.
                    return modified;
                }

                // Single recipient on its own line: both the label paragraph and the recipient
                // paragraph are centred with no indents, and the recipient's trailing period goes.
                if (allNextParas.Count == 1)
                {
                    Paragraph nextP = allNextParas[0];
                    string nextText = CheckerEngine.NormalizeVietnamese(nextP.Range.Text).Trim();
                    if (shouldFixAlignment)
                    {
                        if (kgParagraph.Alignment != WdParagraphAlignment.wdAlignParagraphCenter) { kgParagraph.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; modified = true; }
                        if (kgParagraph.Format.LeftIndent != 0) { kgParagraph.Format.LeftIndent = 0f; modified = true; }
                        if (kgParagraph.Format.RightIndent != 0) { kgParagraph.Format.RightIndent = 0f; modified = true; }
                        if (kgParagraph.Format.FirstLineIndent != 0) { kgParagraph.Format.FirstLineIndent = 0f; modified = true; }
                        if (nextP.Alignment != WdParagraphAlignment.wdAlignParagraphCenter) { nextP.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; modified = true; }
                        if (nextP.Format.LeftIndent != 0) { nextP.Format.LeftIndent = 0f; modified = true; }
                        if (nextP.Format.RightIndent != 0) { nextP.Format.RightIndent = 0f; modified = true; }
                        if (nextP.Format.FirstLineIndent != 0) { nextP.Format.FirstLineIndent = 0f; modified = true; }
                    }

                    // Same trailing-period rule as in the inline case, applied to the recipient
                    // paragraph.
                    if (shouldFixKG_REC01 && nextText.EndsWith(".") && !nextText.EndsWith("...") && !nextText.EndsWith("…"))
                    {
                        string text0 = nextP.Range.Text ?? "";
                        int lastDotIdx = -1;
                        for (int idx = text0.Length - 1; idx >= 0; idx--)
                        {
                            char c = text0[idx];
                            if (c == '\r' || c == '\n' || c == '\a' || c == ' ' || c == '\t') continue;
                            if (c == '.') { lastDotIdx = idx; break; }
                            break;
                        }
                        if (lastDotIdx >= 0)
                        {
                            int dotDocPos = nextP.Range.Start + lastDotIdx;
                            object do2 = dotDocPos, de2 = dotDocPos + 1;
                            Range dotRange = doc.Range(ref do2, ref de2);
                            if (dotRange.Text == ".")
                            {
                                dotRange.Delete(); modified = true;
                            }
                        }
                    }
                    return modified;
                }
                else if (allNextParas.Count >= 2)
                {
                    // List layout: first removes leading spaces and tabs from the label paragraph
                    // one character at a time, re-reading the text after each deletion, so that
                    // the indent alone sets the horizontal position.
                    try
                    {
                        string rawText = kgParagraph.Range.Text ?? "";
                        while (rawText.Length > 0 && (rawText[0] == ' ' || rawText[0] == '\t'))
                        {
                            object so1 = kgParagraph.Range.Start, se1 = kgParagraph.Range.Start + 1;
                            Range firstCharRange = doc.Range(ref so1, ref se1);
                            firstCharRange.Delete(); rawText = kgParagraph.Range.Text ?? ""; modified = true;
                        }
                    }
                    catch { }

                    // The label gets a left indent. An existing indent above 10 points is kept;
                    // otherwise the fixed 56.7-point value is applied and the first-line indent is
                    // cleared.
                    float hangingDir = kgParagraph.Format.LeftIndent > 10f ? kgParagraph.Format.LeftIndent : 56.7f;
                    if (kgParagraph.Format.LeftIndent <= 10f)
                    {
                        try { kgParagraph.Format.LeftIndent = hangingDir; kgParagraph.Format.FirstLineIndent = 0f; modified = true; } catch { }
                    }

                    // autoBulletSpace is the horizontal width of "Kính gửi:". It starts from a
                    // fixed default, is then estimated as 3.82 × font size (13 pt gives 49.66),
                    // and is finally replaced by a measured value when one is available.
                    float autoBulletSpace = 53.3f;
                    try
                    {
                        float fontSz = kgParagraph.Range.Font.Size;
                        if (fontSz > 8 && fontSz < 30) autoBulletSpace = fontSz * 3.82f;
                        string p0Txt = kgParagraph.Range.Text ?? "";
                        int p0ClnIdx = p0Txt.IndexOf(':');
                        if (p0ClnIdx > 0)
                        {
                            object so2 = kgParagraph.Range.Start, se2 = kgParagraph.Range.Start;
                            // Measures the horizontal positions of the paragraph start and of the
                            // point just after the colon, relative to the text boundary. Their
                            // difference is the real printed width of the label.
                            float xLeft = (float)doc.Range(ref so2, ref se2).get_Information(WdInformation.wdHorizontalPositionRelativeToTextBoundary);
                            object so3 = kgParagraph.Range.Start + p0ClnIdx + 1, se3 = kgParagraph.Range.Start + p0ClnIdx + 1;
                            float xAfterCln = (float)doc.Range(ref so3, ref se3).get_Information(WdInformation.wdHorizontalPositionRelativeToTextBoundary);
                            // The measured width is used only when the values look sane: the start
                            // is on the page, the colon lies to its right, and the gap is under
                            // 150 points. For example, xLeft 0 and xAfterCln 70 give 70.
                            if (xLeft >= 0 && xLeft < 5000 && xAfterCln > xLeft && xAfterCln - xLeft < 150)
                                autoBulletSpace = xAfterCln - xLeft;
                        }
                    }
                    catch { }

                    // Each recipient's left indent lines up with the text after the colon. For
                    // example, a label indent of 56.7 plus a measured 70 gives 126.7 points.
                    float childLeft = hangingDir + autoBulletSpace;

                    // Each recipient gets the same treatment: leading whitespace removed, a "- "
                    // dash prefix, the indents, justification, and end punctuation. Every step is
                    // wrapped in its own try, so a failure in one step does not stop the others.
                    for (int kp = 0; kp < allNextParas.Count; kp++)
                    {
                        Paragraph pk = allNextParas[kp];
                        bool isLastChild = (kp == allNextParas.Count - 1);

                        try
                        {
                            Range r = pk.Range;
                            string rt = r.Text ?? "";
                            // Deletes leading tabs and spaces one character at a time, re-reading
                            // the range after each deletion because the paragraph shrinks.
                            while (rt.Length > 0 && (rt[0] == '\t' || rt[0] == ' '))
                            {
                                object so4 = r.Start, se4 = r.Start + 1;
                                Range spRange = doc.Range(ref so4, ref se4);
                                spRange.Delete(); modified = true; r = pk.Range; rt = r.Text ?? "";
                            }
                        }
                        catch { }

                        try
                        {
                            string ptRaw = pk.Range.Text ?? "";
                            string nrmStr = CheckerEngine.NormalizeVietnamese(ptRaw).Trim();
                            // The dash test uses the normalised, trimmed text and accepts a
                            // hyphen, an en dash or an em dash. A paragraph with no dash gets "- "
                            // inserted.
                            bool hasDash = nrmStr.StartsWith("-") || nrmStr.StartsWith("–") || nrmStr.StartsWith("—");
                            if (!hasDash)
                            {
                                pk.Range.InsertBefore("- "); modified = true;
                            }
                            else
                            {
                                // An en or em dash in the first raw character is replaced by a
                                // hyphen, so the list uses one dash style.
                                if (ptRaw.StartsWith("–") || ptRaw.StartsWith("—"))
                                {
                                    object so5 = pk.Range.Start, se5 = pk.Range.Start + 1;
                                    doc.Range(ref so5, ref se5).Text = "-"; modified = true;
                                }
                                string chk2 = pk.Range.Text ?? "";
                                // Ensures a space follows the hyphen. For example, "-Ban A"
                                // becomes "- Ban A", while "- Ban A" is left unchanged.
                                if (chk2.Length > 1 && chk2[0] == '-' && chk2[1] != ' ')
                                {
                                    object so6 = pk.Range.Start + 1, se6 = pk.Range.Start + 1;
                                    doc.Range(ref so6, ref se6).Text = " "; modified = true;
                                }
                            }
                        }
                        catch { }

                        try
                        {
                            // Every recipient shares the same left indent and has no first-line or
                            // right indent. That keeps wrapped lines flush under the first line.
                            if (pk.Format.LeftIndent != childLeft) { pk.Format.LeftIndent = childLeft; modified = true; }
                            if (pk.Format.FirstLineIndent != 0) { pk.Format.FirstLineIndent = 0f; modified = true; }
                            if (pk.Format.RightIndent != 0) { pk.Format.RightIndent = 0f; modified = true; }
                            if (pk.Alignment != WdParagraphAlignment.wdAlignParagraphJustify) { pk.Alignment = WdParagraphAlignment.wdAlignParagraphJustify; modified = true; }
                        }
                        catch { }

                        try
                        {
                            string pTxtRaw = pk.Range.Text ?? "";
                            int lastCharIdx = -1;
                            // Finds the last visible character by scanning backward past the
                            // paragraph mark, cell mark, spaces and tabs. An all-whitespace
                            // paragraph leaves lastCharIdx at -1 and gets no punctuation.
                            for (int idx = pTxtRaw.Length - 1; idx >= 0; idx--)
                            {
                                char c = pTxtRaw[idx];
                                if (c == '\r' || c == '\n' || c == '\a' || c == ' ' || c == '\t') continue;
                                lastCharIdx = idx; break;
                            }
                            if (lastCharIdx >= 0)
                            {
                                char lastChar = pTxtRaw[lastCharIdx];
                                // Each recipient ends with ";" except the last, which ends with
                                // ".". For example, three recipients end ";", ";", ".".
                                char requiredPunct = isLastChild ? '.' : ';';
                                if (lastChar != requiredPunct)
                                {
                                    // Wrong end punctuation (".", ";" or ",") is overwritten in
                                    // place. Any other final character gets the required mark
                                    // inserted after it.
                                    if (lastChar == '.' || lastChar == ';' || lastChar == ',')
                                    {
                                        int repPos = pk.Range.Start + lastCharIdx;
                                        object srP = repPos, erP = repPos + 1;
                                        doc.Range(ref srP, ref erP).Text = requiredPunct.ToString(); modified = true;
                                    }
                                    else
                                    {
                                        int insPos = pk.Range.Start + lastCharIdx + 1;
                                        object io = insPos, ie = insPos;
                                        doc.Range(ref io, ref ie).Text = requiredPunct.ToString(); modified = true;
                                    }
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
            catch { }

            // Any exception in the whole routine ends up here, and the method returns whatever
            // changes were made before it.
            return modified;
        }

        public static void FixEVNNPCFormat(Document doc) { FixEVNBrandUnitsFormat(doc); }

        /// <summary>
        /// Walks every story range (main text, headers, footers and so on) and each linked range
        /// reached through NextStoryRange. In every occurrence of a listed unit name, "EVN" is set
        /// upright and the suffix italic, for example "EVN" plain and "NPC" italic in "EVNNPC".
        /// Failures inside a story are swallowed, and the walk moves on to the next linked range.
        /// </summary>
        public static void FixEVNBrandUnitsFormat(Document doc)
        {
            if (doc == null) return;
            try
            {
                // StoryRanges holds the first range of each story type. Linked ranges of the same
                // type, such as further header sections, are reached only through NextStoryRange,
                // which is why there is an inner while loop.
                foreach (Range storyRange in doc.StoryRanges)
                {
                    Range currentRange = storyRange;
                    while (currentRange != null)
                    {
                        try
                        {
                            string storyText = currentRange.Text;
                            // A cheap ordinal text check skips stories without "EVN" and avoids
                            // running Find on them.
                            if (string.IsNullOrEmpty(storyText) || storyText.IndexOf("EVN", StringComparison.Ordinal) < 0)
                            {
                                currentRange = currentRange.NextStoryRange; continue;
                            }

                            foreach (string unit in EVN_UNITS_LIST)
                            {
                                if (storyText.IndexOf(unit, StringComparison.Ordinal) >= 0)
                                {
                                    // Find runs on a copy of the story range, so narrowing the
                                    // range to each match does not change currentRange, which is
                                    // still needed for NextStoryRange.
                                    Range searchRange = currentRange.Duplicate;
                                    searchRange.Find.ClearFormatting();
                                    searchRange.Find.Text = unit; searchRange.Find.MatchCase = true;
                                    searchRange.Find.Forward = true; searchRange.Find.Wrap = WdFindWrap.wdFindStop;

                                    while (searchRange.Find.Execute())
                                    {
                                        Range evnPart = searchRange.Duplicate;
                                        // Each match is split at three characters: evnPart covers
                                        // "EVN" and unitPart covers the rest of the match.
                                        evnPart.End = searchRange.Start + 3;
                                        Range unitPart = searchRange.Duplicate;
                                        unitPart.Start = searchRange.Start + 3;
                                        if (evnPart.Font.Italic != 0) evnPart.Font.Italic = 0;
                                        // Italic -1 is Word's true value. Only non-italic suffixes
                                        // are changed, so formatting that is already right is not
                                        // rewritten.
                                        if (unitPart.Font.Italic == 0) unitPart.Font.Italic = -1;
                                        // Collapsing to the end of the match makes the next
                                        // Execute search from just after it. Without this the loop
                                        // would find the same match forever.
                                        searchRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                                    }
                                }
                            }
                        }
                        catch { }
                        currentRange = currentRange.NextStoryRange;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Applies the EVN unit split formatting to one paragraph, then italicises each configured
        /// keyword found in it. The presence checks ignore case, but the unit search matches case,
        /// so for example "evnnpc" passes the check yet is not formatted.
        /// </summary>
        public static void RestoreKeywordsInParagraph(Paragraph p)
        {
            if (p == null) return;
            try
            {
                string text = p.Range.Text;
                if (string.IsNullOrEmpty(text)) return;

                // Only a quick filter: the unit search below runs only when "EVN" appears
                // somewhere in the paragraph.
                if (text.IndexOf("EVN", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    foreach (string unit in EVN_UNITS_LIST)
                    {
                        if (text.IndexOf(unit, StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            Range searchRange = p.Range.Duplicate;
                            searchRange.Find.ClearFormatting();
                            searchRange.Find.Text = unit; searchRange.Find.MatchCase = true;
                            searchRange.Find.Forward = true; searchRange.Find.Wrap = WdFindWrap.wdFindStop;

                            while (searchRange.Find.Execute())
                            {
                                Range evnPart = searchRange.Duplicate;
                                evnPart.End = searchRange.Start + 3;

                                Range unitPart = searchRange.Duplicate;
                                unitPart.Start = searchRange.Start + 3;

                                if (evnPart.Font.Italic != 0) evnPart.Font.Italic = 0;
                                if (unitPart.Font.Italic == 0) unitPart.Font.Italic = -1;

                                searchRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                            }
                        }
                    }
                }

                // Keywords shorter than two characters and keywords starting with "EVN" are
                // skipped. The EVN ones were handled above with the split rule, and italicising
                // them whole would undo it.
                HashSet<string> italicKeywords = UserConfig.GetItalicKeywordSet();
                foreach (string kw in italicKeywords)
                {
                    if (string.IsNullOrEmpty(kw) || kw.Length < 2) continue;
                    if (kw.StartsWith("EVN", StringComparison.OrdinalIgnoreCase)) continue;
                    // Find runs only for keywords actually present in the paragraph text, which
                    // avoids a Find call for each absent keyword.
                    if (text.IndexOf(kw, StringComparison.OrdinalIgnoreCase) < 0) continue;

                    Range kwRange = p.Range.Duplicate;
                    kwRange.Find.ClearFormatting();
                    kwRange.Find.Text = kw; kwRange.Find.MatchCase = false;
                    kwRange.Find.Forward = true; kwRange.Find.Wrap = WdFindWrap.wdFindStop;
                    while (kwRange.Find.Execute())
                    {
                        kwRange.Font.Italic = -1;
                        kwRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Italicises every configured italic keyword and bolds every configured bold keyword
        /// across doc.Content, ignoring case. Keywords under two characters are skipped. A failing
        /// keyword is skipped without stopping the rest.
        /// </summary>
        public static void ApplyCustomKeywordsFormat(Document doc)
        {
            if (doc == null) return;
            try
            {
                HashSet<string> italicKeywords = UserConfig.GetItalicKeywordSet();
                foreach (string kw in italicKeywords)
                {
                    if (string.IsNullOrEmpty(kw) || kw.Length < 2) continue;
                    // Keywords that equal a unit suffix, contain "GENCO" or start with "EVN" are
                    // not italicised here. The EVN methods italicise those suffixes only inside a
                    // full unit name.
                    if (string.Equals(kw, "NPC", StringComparison.OrdinalIgnoreCase) || string.Equals(kw, "NPT", StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(kw, "CPC", StringComparison.OrdinalIgnoreCase) || string.Equals(kw, "SPC", StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(kw, "HANOI", StringComparison.OrdinalIgnoreCase) || string.Equals(kw, "HCMC", StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(kw, "ICT", StringComparison.OrdinalIgnoreCase) || kw.IndexOf("GENCO", StringComparison.OrdinalIgnoreCase) >= 0 ||
                        kw.StartsWith("EVN", StringComparison.OrdinalIgnoreCase)) continue;

                    try
                    {
                        // doc.Content covers the main text story only, so headers and footers are
                        // not searched here.
                        Range searchRange = doc.Content.Duplicate;
                        searchRange.Find.ClearFormatting();
                        searchRange.Find.Text = kw; searchRange.Find.MatchCase = false;
                        searchRange.Find.Forward = true; searchRange.Find.Wrap = WdFindWrap.wdFindStop;
                        while (searchRange.Find.Execute())
                        {
                            searchRange.Font.Italic = -1;
                            searchRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                        }
                    }
                    catch { }
                }

                // Bold keywords have no exclusion list. Every entry of two or more characters is
                // bolded wherever it appears.
                HashSet<string> boldKeywords = UserConfig.GetBoldKeywordSet();
                foreach (string kw in boldKeywords)
                {
                    if (string.IsNullOrEmpty(kw) || kw.Length < 2) continue;
                    try
                    {
                        Range searchRange = doc.Content.Duplicate;
                        searchRange.Find.ClearFormatting();
                        searchRange.Find.Text = kw; searchRange.Find.MatchCase = false;
                        searchRange.Find.Forward = true; searchRange.Find.Wrap = WdFindWrap.wdFindStop;
                        while (searchRange.Find.Execute())
                        {
                            searchRange.Font.Bold = -1;
                            searchRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                        }
                    }
                    catch { }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns true when uppercased, trimmed text contains a signing title or role, or starts
        /// with an office name or a signing prefix such as "KT.", "TL.", "TM." or "TUQ." (each also
        /// accepted with a space instead of the dot). For example, "kt. giám đốc" becomes "KT. GIÁM
        /// ĐỐC" and matches. Null or empty text returns false.
        /// </summary>
        private static bool IsSignatureTitle(string text)
        {
            if (string.IsNullOrEmpty(text)) return false;
            string normText = text.ToUpper().Trim();
            return normText.Contains("GIÁM ĐỐC") || normText.Contains("TRƯỞNG PHÒNG") || normText.Contains("CHỦ TỊCH") ||
                   normText.Contains("TRƯỞNG BAN") || normText.Contains("ĐỘI TRƯỞNG") || normText.Contains("BÍ THƯ") ||
                   normText.Contains("PHÓ BÍ THƯ") || normText.Contains("CHÁNH VĂN PHÒNG") || normText.Contains("PHÓ CHÁNH VĂN PHÒNG") ||
                   normText.Contains("CHỦ NHIỆM") || normText.Contains("PHÓ CHỦ NHIỆM") || normText.Contains("VIỆN TRƯỞNG") ||
                   normText.Contains("HIỆU TRƯỞNG") || normText.Contains("KẾ TOÁN TRƯỞNG") || normText.Contains("QUẢN ĐỐC") ||
                   normText.Contains("T/M") || normText.Contains("K/T") || normText.Contains("T/L") ||
                   normText.Contains("UỶ VIÊN") || normText.Contains("ỦY VIÊN") || normText.Contains("TIỂU BAN") ||
                   normText.Contains("TỔ TRƯỞNG") || normText.Contains("BAN CHẤP HÀNH") || normText.Contains("BAN THƯỜNG VỤ") ||
                   normText.StartsWith("PHÒNG ") || normText.StartsWith("VĂN PHÒNG") || normText.StartsWith("ĐIỆN LỰC") ||
                   normText.StartsWith("TRUNG TÂM") || normText.StartsWith("BAN ") || normText.StartsWith("PHỤ TRÁCH") ||
                   normText.StartsWith("Q.") || normText.StartsWith("Q ") || normText == "KIÊM" || normText.StartsWith("KIÊM ") ||
                   normText.StartsWith("KT.") || normText.StartsWith("TL.") || normText.StartsWith("TM.") || normText.StartsWith("TUQ.") ||
                   normText.StartsWith("KT ") || normText.StartsWith("TL ") || normText.StartsWith("TM ") || normText.StartsWith("TUQ ");
        }

        /// <summary>
        /// Performs one Word ReplaceAll over the main text with plain (non-wildcard) matching.
        /// Returns 1 if Execute reported a match and 0 otherwise. The result is not a count of
        /// replacements. A null document, an empty search text, identical find and replace texts,
        /// or an exception each return 0.
        /// </summary>
        public static int WordReplaceFast(Document doc, string findText, string replaceText, bool matchCase = false)
        {
            if (doc == null || string.IsNullOrEmpty(findText) || findText == replaceText) return 0;
            try
            {
                Range rng = doc.Content;
                rng.Find.ClearFormatting(); rng.Find.Replacement.ClearFormatting();
                object ft = findText, rt = replaceText, mc = matchCase, mw = false, wild = false, sl = false, awf = false, fwd = true,
                       wrap = WdFindWrap.wdFindStop, fmt = false, rep = WdReplace.wdReplaceAll, missing = Type.Missing;
                // Arguments are passed by position in Word's Find.Execute order: text, match case,
                // whole word, wildcards, sounds like, all word forms, forward, wrap, format,
                // replacement, replace mode, then four optional ones left as Type.Missing.
                bool success = rng.Find.Execute(ref ft, ref mc, ref mw, ref wild, ref sl, ref awf, ref fwd, ref wrap, ref fmt, ref rt, ref rep, ref missing, ref missing, ref missing, ref missing);
                return success ? 1 : 0;
            }
            catch { }
            return 0;
        }

        /// <summary>
        /// Removes whitespace placed right before a punctuation mark by running several ReplaceAll
        /// passes in a fixed order. Each pass covers a different whitespace form: plain spaces,
        /// Word's non-breaking space code, a literal non-breaking space, Word's tab code and a
        /// literal tab.
        /// </summary>
        public static void ClearSpacesBeforePunctuation(Document doc, string punct)
        {
            if (doc == null || string.IsNullOrEmpty(punct)) return;
            try
            {
                WordReplaceFast(doc, " " + punct, punct, false);
                // In Word search text, "^s" is the code for a non-breaking space and "^t" the code
                // for a tab.
                WordReplaceFast(doc, "^s" + punct, punct, false);
                WordReplaceFast(doc, "  " + punct, punct, false);
                WordReplaceFast(doc, "   " + punct, punct, false);
                WordReplaceFast(doc, "\u00A0" + punct, punct, false);
                WordReplaceFast(doc, "^t" + punct, punct, false);
                WordReplaceFast(doc, "\t" + punct, punct, false);
            }
            catch { }
        }

        /// <summary>
        /// Case-sensitive replace. When the caller passes the document's plain text, the Word call
        /// is skipped if findText does not appear in it. Non-breaking spaces count as spaces for
        /// this check.
        /// </summary>
        private static void ReplaceExact(Document doc, string findText, string replaceText, string docText = null)
        {
            if (string.IsNullOrEmpty(findText) || findText == replaceText) return;
            if (docText != null)
            {
                if (docText.IndexOf(findText, StringComparison.Ordinal) < 0)
                {
                    // The second check maps non-breaking spaces to plain spaces, so a find text
                    // written with ordinary spaces still goes to Word.
                    string normDocText = docText.Replace('\u00A0', ' ');
                    if (normDocText.IndexOf(findText, StringComparison.Ordinal) < 0) return;
                }
            }
            WordReplaceFast(doc, findText, replaceText, true);
        }

        /// <summary>
        /// Same pre-check as ReplaceExact but ignoring case, followed by a case-insensitive Word
        /// replace.
        /// </summary>
        private static void ReplaceCaseInsensitive(Document doc, string findText, string replaceText, string docText = null)
        {
            if (string.IsNullOrEmpty(findText) || findText == replaceText) return;
            if (docText != null)
            {
                if (docText.IndexOf(findText, StringComparison.OrdinalIgnoreCase) < 0)
                {
                    string normDocText = docText.Replace('\u00A0', ' ');
                    if (normDocText.IndexOf(findText, StringComparison.OrdinalIgnoreCase) < 0) return;
                }
            }
            WordReplaceFast(doc, findText, replaceText, false);
        }

        /// <summary>
        /// Normalises the width of every non-summary table to the text area of its section. Header
        /// tables may be rebuilt, footer tables ("Nơi nhận") are split into two halves, and any
        /// other table is centred and shrunk proportionally when it is wider than the text area. A
        /// failure on one table moves on to the next.
        /// </summary>
        public static void ChuanHoaDoRongTatCaBang(Document doc)
        {
            if (doc == null || doc.Tables.Count == 0) return;
            try
            {
                foreach (Table tbl in doc.Tables)
                {
                    try
                    {
                        if (CheckerEngine.IsSummaryTable(tbl)) continue;
                        // Width comes from the section holding the table: page width minus the
                        // left and right margins. A page wider than it is tall also counts as
                        // landscape.
                        Section section = tbl.Range.Sections[1];
                        bool isLandscape = section.PageSetup.Orientation == WdOrientation.wdOrientLandscape || section.PageSetup.PageWidth > section.PageSetup.PageHeight;
                        float tableWidth = section.PageSetup.PageWidth - section.PageSetup.LeftMargin - section.PageSetup.RightMargin;
                        // A computed width under 300 points is replaced by a fixed width for the
                        // orientation.
                        if (tableWidth < 300f) tableWidth = isLandscape ? 700.16f : 453.54f;

                        string tableText = tbl.Range.Text ?? "";
                        // The header is recognised by the national motto or the party name. The
                        // footer is recognised by "Nơi nhận:", with or without diacritics.
                        bool isHeader = tableText.Contains("CỘNG HÒA XÃ HỘI CHỦ NGHĨA VIỆT NAM") || tableText.Contains("ĐẢNG CỘNG SẢN VIỆT NAM") || tableText.Contains("Độc lập - Tự do - Hạnh phúc");
                        bool isFooter = tableText.Contains("Nơi nhận:") || tableText.Contains("Noi nhan:");

                        if (isHeader)
                        {
                            try
                            {
                                float totalCols = 0;
                                for (int c = 1; c <= tbl.Columns.Count; c++)
                                    totalCols += tbl.Columns[c].Width;
                                // The header table is rebuilt when its total column width does not
                                // fit the orientation, taking 550 points as the dividing line. For
                                // example, a landscape page with columns summing to 453 triggers
                                // it. EnsureHeaderTableTwoRows looks up the header table again by
                                // itself.
                                if ((isLandscape && totalCols < 550f) || (!isLandscape && totalCols > 550f))
                                    EnsureHeaderTableTwoRows(doc);
                            }
                            catch { }
                            continue;
                        }

                        // A footer table with at least two columns gets two columns that fill the
                        // text width. Widths are set per cell and then per column, with the
                        // preferred width in points.
                        if (isFooter)
                        {
                            if (tbl.Columns.Count >= 2)
                            {
                                // The first column gets the floor of half the width, and the
                                // second gets the remainder, so the sum stays exact. For example,
                                // 453.54 splits into 226 and 227.54.
                                float w1 = (float)Math.Floor(tableWidth / 2f);
                                float w2 = tableWidth - w1;
                                tbl.Rows.Alignment = WdRowAlignment.wdAlignRowLeft;
                                tbl.Rows.LeftIndent = 0f;
                                tbl.AllowAutoFit = false;
                                for (int r = 1; r <= tbl.Rows.Count; r++)
                                {
                                    try
                                    {
                                        tbl.Cell(r, 1).Width = w1;
                                        tbl.Cell(r, 2).Width = w2;
                                    }
                                    catch { }
                                }
                                try
                                {
                                    tbl.Columns[1].PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints;
                                    tbl.Columns[1].PreferredWidth = w1;
                                    tbl.Columns[1].Width = w1;
                                    tbl.Columns[2].PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints;
                                    tbl.Columns[2].PreferredWidth = w2;
                                    tbl.Columns[2].Width = w2;
                                }
                                catch { }
                                try { TemplateInserter.FormatFooterTable(tbl, isLandscape); } catch { }
                            }
                            continue;
                        }

                        // Any other table is centred with no left indent and automatic row
                        // heights.
                        tbl.Rows.LeftIndent = 0f;
                        tbl.Rows.Alignment = WdRowAlignment.wdAlignRowCenter;

                        try { tbl.Rows.HeightRule = WdRowHeightRule.wdRowHeightAuto; } catch { }

                        int colsCount = tbl.Columns.Count;
                        if (colsCount > 0)
                        {
                            float sumWidth = 0f;
                            float[] origW = new float[colsCount + 1];
                            for (int ci = 1; ci <= colsCount; ci++)
                            {
                                try { origW[ci] = tbl.Columns[ci].Width; sumWidth += origW[ci]; }
                                catch { }
                            }
                            // A table more than 1 point wider than the text area is scaled so its
                            // width comes to 1 point under the text width. For example, columns of
                            // 300 and 200 against a 453.54 area give a factor of 452.54 / 500 ≈
                            // 0.905, so about 271.5 and 181.0.
                            if (sumWidth > tableWidth + 1f)
                            {
                                float shrink = (tableWidth - 1f) / sumWidth;
                                for (int ci = 1; ci <= colsCount; ci++)
                                {
                                    try
                                    {
                                        float scaledW = origW[ci] * shrink;
                                        tbl.Columns[ci].PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints;
                                        tbl.Columns[ci].PreferredWidth = scaledW;
                                        tbl.Columns[ci].Width = scaledW;
                                    }
                                    catch { }
                                }
                                tbl.PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints;
                                tbl.PreferredWidth = tableWidth;
                            }
                            else if (tbl.PreferredWidthType == WdPreferredWidthType.wdPreferredWidthPercent &&
                                     tbl.PreferredWidth > 100f)
                            {
                                // A preferred width above 100% is replaced by the text width in
                                // points.
                                tbl.PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints;
                                tbl.PreferredWidth = tableWidth;
                            }
                        }
                    }
                    catch { }
                }
            }
            catch { }
        }

        /// <summary>
        /// Deletes superfluous empty paragraphs from the body text that lies before the summary
        /// table and outside tables. Returns how many were deleted. How many blank paragraphs may
        /// stay in a run depends on the text around it: two near the end of the document, one in an
        /// allowed spacing zone, none elsewhere.
        /// </summary>
        public static int FixExcessiveLineBreaks(Document doc)
        {
            if (doc == null) return 0;
            int modified = 0;

            try
            {
                int summaryTableStart = CheckerEngine.GetSummaryTableStart(doc);

                List<Paragraph> mainParagraphs = new List<Paragraph>();
                foreach (Paragraph p in doc.Paragraphs)
                {
                    // Only paragraphs starting more than 10 characters before the summary table's
                    // start, and not inside any table, are considered.
                    if (p.Range.Start < (summaryTableStart - 10) && p.Range.Tables.Count == 0)
                        mainParagraphs.Add(p);
                }

                List<Paragraph> paragraphsToDelete = new List<Paragraph>();
                int emptyCount = 0;
                Paragraph lastContentPara = null;

                for (int i = 0; i < mainParagraphs.Count; i++)
                {
                    Paragraph currPara = mainParagraphs[i];
                    // A paragraph counts as empty after removing the paragraph, cell and
                    // line-break marks and trimming whitespace.
                    string currText = (currPara.Range.Text ?? "").Replace("\r", "").Replace("\a", "").Replace("\n", "").Trim();

                    if (string.IsNullOrEmpty(currText))
                    {
                        // emptyCount is the position of this blank paragraph within the current
                        // run of blanks. It is reset on every non-empty paragraph.
                        emptyCount++;
                        Paragraph nextPara = null;
                        for (int j = i + 1; j < mainParagraphs.Count; j++)
                        {
                            string nTxt = (mainParagraphs[j].Range.Text ?? "").Replace("\r", "").Replace("\a", "").Replace("\n", "").Trim();
                            if (!string.IsNullOrEmpty(nTxt)) { nextPara = mainParagraphs[j]; break; }
                        }

                        string prevTxt = lastContentPara != null ? (lastContentPara.Range.Text ?? "").Replace("\r", "").Replace("\a", "").Replace("\n", "").Trim() : "";
                        string nextTxt = nextPara != null ? (nextPara.Range.Text ?? "").Replace("\r", "").Replace("\a", "").Replace("\n", "").Trim() : "";

                        string normPrevTxt = CheckerEngine.NormalizeVietnamese(prevTxt).Trim();
                        // The end-of-document context applies when the last non-empty paragraph
                        // contains "./." or "Trân trọng", ends with "./", or when no non-empty
                        // paragraph follows.
                        bool isEndOfDocument = normPrevTxt == "./." || normPrevTxt == "./" || normPrevTxt.EndsWith("./.") ||
                                              normPrevTxt.EndsWith("./") || normPrevTxt.Contains("./.") || normPrevTxt.Contains("Trân trọng") ||
                                              string.IsNullOrEmpty(nextTxt);

                        if (isEndOfDocument)
                        {
                            // Near the end, the first two blanks of a run stay and the third and
                            // later ones are deleted. For example, three blanks after "Trân
                            // trọng./." lose one.
                            if (emptyCount > 2) paragraphsToDelete.Add(currPara);
                        }
                        else if (CheckerEngine.IsAllowedSpacingZoneText(prevTxt, nextTxt))
                        {
                            // CheckerEngine decides from the neighbouring texts whether one blank
                            // line is allowed here. If so, only the second and later blanks of the
                            // run are deleted.
                            if (emptyCount > 1) paragraphsToDelete.Add(currPara);
                        }
                        else { paragraphsToDelete.Add(currPara); }
                    }
                    else
                    {
                        emptyCount = 0;
                        lastContentPara = currPara;
                    }
                }

                // Deletes from last to first, so each deletion shifts only text after the
                // paragraphs still waiting to be deleted.
                for (int i = paragraphsToDelete.Count - 1; i >= 0; i--)
                {
                    try { paragraphsToDelete[i].Range.Delete(); modified++; }
                    catch { }
                }
            }
            catch { }

            return modified;
        }

        /// <summary>
        /// Tries to get the last "./." paragraph before the signature table onto the same page as
        /// the table's start. The steps are: stop rows from splitting, delete the blank paragraphs
        /// between them, then try a series of line-spacing values on the body paragraphs before the
        /// table, repaginating after each try. Returns true as soon as the page numbers match, and
        /// false if no signature table or closing mark is found or every try fails.
        /// </summary>
        public static bool AlignDotSlashAndSignatureTable(Document doc, Microsoft.Office.Interop.Word.Application app = null)
        {
            if (doc == null) return false;
            try
            {
                Table signTable = null;
                // Searches tables from the last one backward and takes the first non-summary table
                // with two or more columns that contains a signing title, "NƠI NHẬN" or a signing
                // prefix.
                for (int i = doc.Tables.Count; i >= 1; i--)
                {
                    Table t = doc.Tables[i];
                    if (CheckerEngine.IsSummaryTable(t)) continue;
                    try
                    {
                        if (t.Columns.Count >= 2)
                        {
                            string tTxt = t.Range.Text.ToUpper();
                            if (tTxt.Contains("GIÁM ĐỐC") || tTxt.Contains("TRƯỞNG PHÒNG") || tTxt.Contains("CHỦ TỊCH") ||
                                tTxt.Contains("TRƯỞNG BAN") || tTxt.Contains("ĐỘI TRƯỞNG") || tTxt.Contains("NƠI NHẬN") ||
                                tTxt.Contains("KT.") || tTxt.Contains("TL.") || tTxt.Contains("TM."))
                            { signTable = t; break; }
                        }
                    }
                    catch { }
                }

                if (signTable == null) return false;

                List<Paragraph> allParas = new List<Paragraph>();
                foreach (Paragraph p in doc.Paragraphs) allParas.Add(p);

                Paragraph slashPara = null;
                // The closing mark is the last paragraph before the signature table that is "./."
                // or "./", ends with either of those, or contains "Trân trọng./.".
                for (int i = allParas.Count - 1; i >= 0; i--)
                {
                    Paragraph p = allParas[i];
                    try
                    {
                        if (p.Range.Start >= signTable.Range.Start) continue;
                        string pText = (p.Range.Text ?? "").Replace("\r", "").Replace("\a", "").Replace("\n", "").Trim();
                        if (pText == "./." || pText == "./" || pText.EndsWith("./.") || pText.EndsWith("./") || pText.Contains("Trân trọng./.")) { slashPara = p; break; }
                    }
                    catch { }
                }

                if (slashPara == null) return false;

                // Rows are not allowed to break across pages, and the document is repaginated
                // before measuring, so the page numbers read next reflect the current layout.
                foreach (Row r in signTable.Rows) { try { r.AllowBreakAcrossPages = 0; } catch { } }
                try { doc.Repaginate(); } catch { }

                // Compares the page where the closing paragraph ends with the page at the
                // signature table's first character.
                int slashPage = (int)slashPara.Range.get_Information(WdInformation.wdActiveEndPageNumber);
                object sOS = signTable.Range.Start, sOE = signTable.Range.Start;
                int signPage = (int)doc.Range(ref sOS, ref sOE).get_Information(WdInformation.wdActiveEndPageNumber);
                if (slashPage == signPage) { HasAttemptedKy08Fix = false; return true; }

                try
                {
                    // First attempt: delete every empty paragraph lying wholly between the closing
                    // paragraph and the table, deleting backward.
                    List<Paragraph> emptyParasBelow = new List<Paragraph>();
                    for (int i = 0; i < allParas.Count; i++)
                    {
                        Paragraph p = allParas[i];
                        if (p.Range.Start >= slashPara.Range.End && p.Range.End <= signTable.Range.Start)
                        {
                            string pt = (p.Range.Text ?? "").Replace("\r", "").Replace("\a", "").Replace("\n", "").Trim();
                            if (string.IsNullOrEmpty(pt)) emptyParasBelow.Add(p);
                        }
                    }
                    for (int j = emptyParasBelow.Count - 1; j >= 0; j--)
                    {
                        try { emptyParasBelow[j].Range.Delete(); } catch { }
                    }
                }
                catch { }

                try { doc.Repaginate(); } catch { }

                int slashPageAfter = (int)slashPara.Range.get_Information(WdInformation.wdActiveEndPageNumber);
                object sOSA = signTable.Range.Start, sOEA = signTable.Range.Start;
                int signPageAfter = (int)doc.Range(ref sOSA, ref sOEA).get_Information(WdInformation.wdActiveEndPageNumber);
                if (slashPageAfter == signPageAfter) { HasAttemptedKy08Fix = false; return true; }

                // Collects every non-empty, non-table paragraph ending before the signature table.
                // These are the paragraphs whose spacing is changed next. If there are none, the
                // method gives up and returns false.
                List<Paragraph> precedingEmptyParas = new List<Paragraph>();
                for (int i = 0; i < allParas.Count; i++)
                {
                    Paragraph p = allParas[i];
                    try
                    {
                        if (p.Range.End <= signTable.Range.Start && p.Range.Tables.Count == 0)
                        {
                            string pt = (p.Range.Text ?? "").Replace("\r", "").Replace("\a", "").Replace("\n", "").Trim();
                            if (!string.IsNullOrEmpty(pt)) precedingEmptyParas.Add(p);
                        }
                    }
                    catch { }
                }
                if (precedingEmptyParas.Count == 0) return false;

                // Second attempt: tighter spacing, from 1.15 lines down to single. With
                // LineSpacingRule set to multiple, LineSpacing is given in points where 12 is one
                // line, so 1.15 becomes 13.8.
                float[] reductionLevels = new float[] { 1.15f, 1.12f, 1.10f, 1.08f, 1.05f, 1.02f, 1.00f };
                foreach (float spaceMult in reductionLevels)
                {
                    float lineSpacePts = spaceMult;
                    foreach (Paragraph p in precedingEmptyParas)
                    {
                        try
                        {
                            p.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceMultiple;
                            p.Range.ParagraphFormat.LineSpacing = lineSpacePts * 12f;
                        }
                        catch { }
                    }
                    try { doc.Repaginate(); } catch { }
                    int s2 = (int)slashPara.Range.get_Information(WdInformation.wdActiveEndPageNumber);
                    object st2S = signTable.Range.Start, st2E = signTable.Range.Start;
                    int s3 = (int)doc.Range(ref st2S, ref st2E).get_Information(WdInformation.wdActiveEndPageNumber);
                    if (s2 == s3) { HasAttemptedKy08Fix = false; return true; }
                }

                // Third attempt: looser spacing, from 1.20 up to 1.50 lines, which can push text
                // so that both items land on the following page.
                float[] microLevels = new float[] { 1.20f, 1.25f, 1.30f, 1.35f, 1.40f, 1.45f, 1.50f };
                foreach (float microMult in microLevels)
                {
                    float val = microMult;
                    foreach (Paragraph p in precedingEmptyParas)
                    {
                        try
                        {
                            p.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceMultiple;
                            p.Range.ParagraphFormat.LineSpacing = val * 12f;
                        }
                        catch { }
                    }
                    try { doc.Repaginate(); } catch { }
                    int s2 = (int)slashPara.Range.get_Information(WdInformation.wdActiveEndPageNumber);
                    object st3S = signTable.Range.Start, st3E = signTable.Range.Start;
                    int s3 = (int)doc.Range(ref st3S, ref st3E).get_Information(WdInformation.wdActiveEndPageNumber);
                    if (s2 == s3) { HasAttemptedKy08Fix = false; return true; }
                }

                // When nothing worked, spacing goes back to 13.8 points (1.15 lines) and the
                // shared flag records that the attempt failed.
                foreach (Paragraph p in precedingEmptyParas)
                {
                    try
                    {
                        p.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceMultiple;
                        p.Range.ParagraphFormat.LineSpacing = 13.8f;
                    }
                    catch { }
                }
                try { doc.Repaginate(); } catch { }

                HasAttemptedKy08Fix = true;
                return false;
            }
            catch { return false; }
        }

        /// <summary>
        /// Returns the top offset for a ruler line under targetPara in a header cell: the offset of
        /// the paragraph's last line from the cell top, plus offsetBelowParaTop. The offset comes
        /// from, in order of preference, Word's measured page positions when they look sane, then
        /// an estimate from font sizes and spacing, then defaultLineOffsetInCell when the paragraph
        /// is not found.
        /// </summary>
        public static float ComputeHeaderRulerTopInMargin(Table tbl1, Cell cell, Paragraph targetPara, float offsetBelowParaTop, float defaultLineOffsetInCell)
        {
            float measuredBelowOffset = defaultLineOffsetInCell;
            try
            {
                if (cell != null && targetPara != null)
                {
                    float cumulativeBefore = 0f;
                    float cellW = cell.Width;
                    if (cellW <= 0f) cellW = 200f;
                    int targetStart = targetPara.Range.Start;

                    bool found = false;
                    // The estimate walks the cell's paragraphs in order. Empty lines, "*" and
                    // divider lines are skipped and add no height.
                    foreach (Paragraph pIter in cell.Range.Paragraphs)
                    {
                        string txt = (pIter.Range.Text ?? "").Replace("\r", "").Replace("\a", "").Replace("\n", "").Trim();
                        if (string.IsNullOrEmpty(txt) || txt == "*" || CheckerEngine.IsPureTextDividerString(txt)) continue;

                        float pFontSize = 12f;
                        try { if (pIter.Range.Font.Size > 6f && pIter.Range.Font.Size < 40f) pFontSize = pIter.Range.Font.Size; } catch { }
                        // Line height is 1.15 × font size. A multiple-spacing value between 10 and
                        // 25 points raises it if larger. For example, 13 pt with 13.8 spacing
                        // gives max(14.95, 13.8) = 14.95.
                        float pLh = pFontSize * 1.15f;
                        try
                        {
                            if (pIter.Range.ParagraphFormat.LineSpacingRule == WdLineSpacing.wdLineSpaceMultiple &&
                                pIter.Range.ParagraphFormat.LineSpacing > 10f && pIter.Range.ParagraphFormat.LineSpacing < 25f)
                                pLh = Math.Max(pLh, pIter.Range.ParagraphFormat.LineSpacing);
                        }
                        catch { }

                        float pSpaceBefore = 0f, pSpaceAfter = 0f;
                        try { pSpaceBefore = Math.Max(0f, pIter.Range.ParagraphFormat.SpaceBefore); } catch { }
                        try { pSpaceAfter = Math.Max(0f, pIter.Range.ParagraphFormat.SpaceAfter); } catch { }

                        int wCount = 1;
                        // Guesses whether a line wraps: half the font size per character is taken
                        // as the average width. Text wider than the cell plus 8 points counts as
                        // two lines, and longer text is still counted as two.
                        float txtW = txt.Length * pFontSize * 0.5f;
                        if (txtW > cellW + 8f) wCount = 2;

                        if (pIter.Range.Start == targetStart)
                        {
                            cumulativeBefore += pSpaceBefore + (wCount - 1) * pLh;
                            found = true;
                            break;
                        }
                        else
                        {
                            cumulativeBefore += pSpaceBefore + wCount * pLh + pSpaceAfter;
                        }
                    }
                    if (found) measuredBelowOffset = cumulativeBefore;
                }
            }
            catch { }

            float retYDocHeight = measuredBelowOffset;
            try
            {
                // Measured value: the vertical page positions of the cell's first character and of
                // the target paragraph's second-to-last character, which skips the paragraph mark.
                if (cell != null && targetPara != null && cell.Range.Characters.Count > 0 && targetPara.Range.Characters.Count > 0)
                {
                    float yCellTop = Convert.ToSingle(cell.Range.Characters[1].get_Information(WdInformation.wdVerticalPositionRelativeToPage));
                    int charCount = targetPara.Range.Characters.Count;
                    Range lastCharRange = targetPara.Range.Characters[Math.Max(1, charCount - 1)];
                    float yLastLine = Convert.ToSingle(lastCharRange.get_Information(WdInformation.wdVerticalPositionRelativeToPage));

                    if (yCellTop > 0f && yLastLine >= yCellTop)
                    {
                        float dOffset = yLastLine - yCellTop;
                        // The measured offset replaces the estimate only when it lies between 0
                        // and 95 points. Larger values are treated as a layout that has not
                        // settled.
                        if (dOffset >= 0f && dOffset <= 95f) retYDocHeight = dOffset;
                    }
                }
            }
            catch { }

            // offsetBelowParaTop is added after the choice between measured and estimated values,
            // so it applies in both cases.
            return retYDocHeight + offsetBelowParaTop;
        }

        /// <summary>
        /// Adds a horizontal black line of the given width and weight, anchored at anchor, and
        /// places it inside the table cell. Returns null if doc is null or creating or positioning
        /// the shape throws.
        /// </summary>
        public static Shape CreateHeaderRulerLine(Document doc, object anchor, float width, float weight, float leftInCell, float topInCell)
        {
            if (doc == null) return null;
            try
            {
                // The line is drawn from (0, 0) to (width, 0). Its final place is set by Left and
                // Top below.
                Shape line = doc.Shapes.AddLine(0f, 0f, width, 0f, ref anchor);
                // Each cosmetic setting is tried on its own, so a property that a Word version
                // rejects does not prevent the line from being placed. The settings cover
                // wrapping, anchoring in the cell, weight, black colour, and no shadow,
                // reflection, glow, soft edge or 3-D.
                try { line.WrapFormat.Type = WdWrapType.wdWrapNone; } catch { }
                try { line.LayoutInCell = -1; } catch { }
                try { line.LockAnchor = -1; } catch { }
                try { line.Line.Weight = weight; } catch { }
                try { line.Line.ForeColor.RGB = 0; } catch { }
                try { line.Line.Transparency = 0f; } catch { }
                try { line.Shadow.Visible = Microsoft.Office.Core.MsoTriState.msoFalse; } catch { }
                try { line.Shadow.Blur = 0f; } catch { }
                try { line.Shadow.OffsetX = 0f; } catch { }
                try { line.Shadow.OffsetY = 0f; } catch { }
                try { line.Shadow.Transparency = 1f; } catch { }
                try { line.Reflection.Type = Microsoft.Office.Core.MsoReflectionType.msoReflectionTypeNone; } catch { }
                try { line.Glow.Radius = 0f; } catch { }
                try { line.SoftEdge.Type = Microsoft.Office.Core.MsoSoftEdgeType.msoSoftEdgeTypeNone; } catch { }
                try { line.ThreeD.Visible = Microsoft.Office.Core.MsoTriState.msoFalse; } catch { }

                // The reference frames are set before Left and Top, because Word reads Left
                // relative to the column and Top relative to the margin.
                line.RelativeHorizontalPosition = WdRelativeHorizontalPosition.wdRelativeHorizontalPositionColumn;
                line.RelativeVerticalPosition = WdRelativeVerticalPosition.wdRelativeVerticalPositionMargin;
                line.Left = leftInCell;
                line.Top = topInCell;
                return line;
            }
            catch { return null; }
        }

        /// <summary>
        /// Finds the header table and fixes its widths, padding and indents. A one-row header is
        /// split into two rows: agency lines and motto in row 1, number/subject and place/date in
        /// row 2. In a header that already has two or more rows, lines are moved into row 2 where
        /// they belong. Both paths end with FormatRow1, FormatRow2 and FixHeaderTableLines. A
        /// one-row party (Dang) header is handed to FormatHeaderTableDangOneRow instead.
        /// </summary>
        public static bool EnsureHeaderTableTwoRows(Document doc)
        {
            if (doc == null || doc.Tables.Count == 0) return false;
            try
            {
                Table tbl1 = null;

                // The header table is the first table with at least two columns that mentions the
                // republic name (either spelling), "ĐỘC LẬP" or the party name.
                foreach (Table t in doc.Tables)
                {
                    if (t.Columns.Count >= 2)
                    {
                        string tText = t.Range.Text ?? "";
                        if (tText.IndexOf("CỘNG HÒA", StringComparison.OrdinalIgnoreCase) >= 0 ||
                            tText.IndexOf("CỘNG HOÀ", StringComparison.OrdinalIgnoreCase) >= 0 ||
                            tText.IndexOf("ĐỘC LẬP", StringComparison.OrdinalIgnoreCase) >= 0 ||
                            tText.IndexOf("ĐẢNG CỘNG SẢN", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            tbl1 = t;
                            break;
                        }
                    }
                }

                // Fallback: the first table, if it has at least two columns and starts within the
                // first 500 characters of the document.
                if (tbl1 == null && doc.Tables.Count >= 1 && doc.Tables[1].Columns.Count >= 2 && doc.Tables[1].Range.Start < 500)
                {
                    tbl1 = doc.Tables[1];
                }

                if (tbl1 == null) return false;

                // Computes the same text-area width as ChuanHoaDoRongTatCaBang.
                Section sec = tbl1.Range.Sections[1];
                bool isLandscape = sec.PageSetup.Orientation == WdOrientation.wdOrientLandscape || sec.PageSetup.PageWidth > sec.PageSetup.PageHeight;
                float tableWidth = sec.PageSetup.PageWidth - sec.PageSetup.LeftMargin - sec.PageSetup.RightMargin;
                if (tableWidth < 300f) tableWidth = isLandscape ? 700.16f : 453.54f;

                float w1, w2;
                // Landscape keeps the right column fixed and gives the rest to the left, at least
                // 200. Portrait keeps the left column fixed and gives the rest to the right, at
                // least 255.15. For example, a portrait width of 453.54 gives 198.2 and 255.34.
                if (isLandscape)
                {
                    w2 = 388.34705f;
                    w1 = tableWidth - w2;
                    if (w1 < 200f) w1 = 200f;
                }
                else
                {
                    w1 = 198.2f;
                    w2 = tableWidth - w1;
                    if (w2 < 255.15f) w2 = 255.15f;
                }

                try
                {
                    // Current widths are kept when they already look right: left column at least
                    // 120, right column at least 350 (landscape) or 252 (portrait), total within
                    // 15 points of the text width, and the total over 550 only on landscape pages.
                    if (tbl1.Cell(1, 1).Width >= 120f)
                    {
                        float c1 = tbl1.Cell(1, 1).Width;
                        float c2 = tbl1.Cell(1, 2).Width;
                        float colsSum = c1 + c2;
                        bool currentLandscape = colsSum > 550f;

                        if (c1 >= 120f && c2 >= (isLandscape ? 350f : 252f) && Math.Abs(colsSum - tableWidth) <= 15f && currentLandscape == isLandscape)
                        {
                            w1 = c1;
                            w2 = c2;
                        }
                    }
                }
                catch { }

                // Removes borders, padding and paragraph indents so that the text in both columns
                // lines up exactly with the cell edges.
                tbl1.Borders.Enable = 0;
                tbl1.Rows.Alignment = WdRowAlignment.wdAlignRowLeft; tbl1.Rows.LeftIndent = 0f;
                tbl1.LeftPadding = 0f; tbl1.RightPadding = 0f; tbl1.TopPadding = 0f; tbl1.BottomPadding = 0f;
                tbl1.AllowAutoFit = false;

                foreach (Row r in tbl1.Rows)
                {
                    try { r.LeftIndent = 0f; } catch { }
                    foreach (Cell c in r.Cells)
                    {
                        try { c.LeftPadding = 0f; c.RightPadding = 0f; c.TopPadding = 0f; c.BottomPadding = 0f; } catch { }
                    }
                }

                foreach (Paragraph p in tbl1.Range.Paragraphs)
                {
                    try { p.Range.ParagraphFormat.LeftIndent = 0f; p.Range.ParagraphFormat.RightIndent = 0f; p.Range.ParagraphFormat.FirstLineIndent = 0f; } catch { }
                }

                try
                {
                    for (int r = 1; r <= tbl1.Rows.Count; r++)
                    {
                        tbl1.Cell(r, 1).Width = w1;
                        tbl1.Cell(r, 2).Width = w2;
                    }
                    tbl1.Columns[1].PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints;
                    tbl1.Columns[1].PreferredWidth = w1;
                    tbl1.Columns[1].Width = w1;
                    tbl1.Columns[2].PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints;
                    tbl1.Columns[2].PreferredWidth = w2;
                    tbl1.Columns[2].Width = w2;
                }
                catch { }

                // A party (Dang) document with a one-row header is formatted by its own routine
                // and not split into two rows.
                bool isDang = UserConfig.IsDangStandard || CheckerEngine.IsDangDocument(doc);

                if (isDang && tbl1.Rows.Count == 1)
                {
                    FormatHeaderTableDangOneRow(tbl1);
                    return true;
                }

                string docText = doc.Content.Text ?? "";
                bool isCV = CheckerEngine.IsCongVanDocument(doc, docText);

                // Single-row header: the lines of each cell are sorted into groups, a second row
                // is added, and row 1 is rewritten with the agency and motto lines while row 2
                // gets the number/subject and the place/date.
                if (tbl1.Rows.Count == 1)
                {
                    Cell row1Col1 = tbl1.Cell(1, 1); Cell row1Col2 = tbl1.Cell(1, 2);
                    List<string> committeeLines = new List<string>(); string soText = ""; string vvText = "";
                    foreach (Paragraph p in row1Col1.Range.Paragraphs)
                    {
                        string lineStr = (p.Range.Text ?? "").Replace("\a", "").Replace("\r", "").Trim();
                        if (string.IsNullOrEmpty(lineStr) || CheckerEngine.IsPureTextDividerString(lineStr)) continue;
                        // A number line starts with "Số:" or "SỐ:", or matches "Số" followed by
                        // optional space and a colon, digit or slash. Agency lines are collected
                        // only until a number or subject line has been seen, so any other line
                        // after those is dropped.
                        bool isSoLine = lineStr.StartsWith("Số:", StringComparison.OrdinalIgnoreCase) || lineStr.StartsWith("SỐ:", StringComparison.OrdinalIgnoreCase) || System.Text.RegularExpressions.Regex.IsMatch(lineStr, @"^S[ốỐ]\s*[:\d/]", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        bool isVvLine = isCV && (lineStr.StartsWith("v/v", StringComparison.OrdinalIgnoreCase) || lineStr.StartsWith("về việc", StringComparison.OrdinalIgnoreCase));
                        if (isSoLine) { soText = lineStr; }
                        else if (isVvLine) { vvText = lineStr; }
                        else if (string.IsNullOrEmpty(soText) && string.IsNullOrEmpty(vvText)) { committeeLines.Add(lineStr); }
                    }

                    List<string> nationalLines = new List<string>(); string locationDate = "";
                    foreach (Paragraph p in row1Col2.Range.Paragraphs)
                    {
                        string lineStr = (p.Range.Text ?? "").Replace("\a", "").Replace("\r", "").Trim();
                        if (string.IsNullOrEmpty(lineStr) || CheckerEngine.IsPureTextDividerString(lineStr)) continue;
                        // In the right cell, a line containing both "ngày" and "tháng" is the
                        // place/date line. Every other non-divider line belongs to the motto.
                        if (lineStr.IndexOf("ngày", StringComparison.OrdinalIgnoreCase) >= 0 && lineStr.IndexOf("tháng", StringComparison.OrdinalIgnoreCase) >= 0) { locationDate = lineStr; }
                        else { nationalLines.Add(lineStr); }
                    }

                    // For official letters (công văn) without a subject line in the table, the
                    // first five paragraphs after the table are searched for one. A subject found
                    // there is removed from the body and moved into the table. The search stops at
                    // "Kính gửi".
                    if (isCV && string.IsNullOrEmpty(vvText))
                    {
                        int bodyStart = tbl1.Range.End;
                        int kpCount = 0;
                        foreach (Paragraph p in doc.Paragraphs)
                        {
                            if (p.Range.Start >= bodyStart)
                            {
                                kpCount++;
                                if (kpCount > 5) break;
                                string kpTxt = (p.Range.Text ?? "").Replace("\r", "").Replace("\a", "").Trim();
                                if (kpTxt.StartsWith("v/v", StringComparison.OrdinalIgnoreCase) || kpTxt.StartsWith("về việc", StringComparison.OrdinalIgnoreCase))
                                {
                                    vvText = kpTxt;
                                    try { p.Range.Delete(); } catch { }
                                    break;
                                }
                                else if (!string.IsNullOrEmpty(kpTxt) && !kpTxt.StartsWith("v/v", StringComparison.OrdinalIgnoreCase) && !kpTxt.StartsWith("về việc", StringComparison.OrdinalIgnoreCase) && kpTxt.StartsWith("Kính gửi", StringComparison.OrdinalIgnoreCase))
                                {
                                    break;
                                }
                            }
                        }
                    }

                    // Missing parts get placeholder texts, so row 2 always holds a number line and
                    // a date line.
                    string cleanSoValue = !string.IsNullOrEmpty(soText) ? CleanSoText(soText) : "Số: .../...-";
                    string cleanVvValue = isCV && !string.IsNullOrEmpty(vvText) ? CleanVvText(vvText) : "";
                    string cleanDateValue = !string.IsNullOrEmpty(locationDate) ? CleanDateText(locationDate) : "..., ngày ... tháng ... năm 20...";

                    // The new row may inherit other widths, so widths are set again for both rows,
                    // per cell and per column.
                    tbl1.Rows.Add();
                    try
                    {
                        tbl1.Cell(1, 1).Width = w1;
                        tbl1.Cell(1, 2).Width = w2;
                        tbl1.Cell(2, 1).Width = w1;
                        tbl1.Cell(2, 2).Width = w2;
                        tbl1.Columns[1].PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints;
                        tbl1.Columns[1].PreferredWidth = w1;
                        tbl1.Columns[1].Width = w1;
                        tbl1.Columns[2].PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints;
                        tbl1.Columns[2].PreferredWidth = w2;
                        tbl1.Columns[2].Width = w2;
                    }
                    catch { }

                    // The cells of row 1 are rewritten only when a group has lines. Lines are
                    // joined with paragraph marks, so each becomes its own paragraph.
                    if (committeeLines.Count > 0) row1Col1.Range.Text = string.Join("\r", committeeLines);
                    if (nationalLines.Count > 0) row1Col2.Range.Text = string.Join("\r", nationalLines);

                    Cell row2Col1 = tbl1.Cell(2, 1);
                    Cell row2Col2 = tbl1.Cell(2, 2);
                    // Cell (2,1) holds the number and, for official letters with a subject, the
                    // subject below it as a second paragraph.
                    if (isCV && !string.IsNullOrEmpty(cleanVvValue)) { row2Col1.Range.Text = cleanSoValue + "\r" + cleanVvValue; }
                    else { row2Col1.Range.Text = cleanSoValue; }
                    row2Col2.Range.Text = cleanDateValue;

                    // Styling runs after the content is in place, because FormatRow2 needs row 2
                    // to exist.
                    FormatRow1(tbl1); FormatRow2(tbl1);
                    try { tbl1.Borders.Enable = 0; } catch { }
                    try { FixHeaderTableLines(doc, tbl1); } catch { }
                    return true;
                }

                // Multi-row header: only widths and the placement of lines are fixed, and then the
                // same styling is applied.
                if (tbl1.Rows.Count >= 2)
                {
                    try
                    {
                        tbl1.Cell(1, 1).Width = w1;
                        tbl1.Cell(1, 2).Width = w2;
                        tbl1.Cell(2, 1).Width = w1;
                        tbl1.Cell(2, 2).Width = w2;
                        tbl1.Columns[1].PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints;
                        tbl1.Columns[1].PreferredWidth = w1;
                        tbl1.Columns[1].Width = w1;
                        tbl1.Columns[2].PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints;
                        tbl1.Columns[2].PreferredWidth = w2;
                        tbl1.Columns[2].Width = w2;
                    }
                    catch { }

                    try
                    {
                        // Walks row 1 cells backward so that deleting a paragraph does not shift
                        // the indexes still to be visited. Divider lines are deleted. A number
                        // line is moved to cell (2,1) unless that cell already holds one, in which
                        // case it is only deleted.
                        for (int i = tbl1.Cell(1, 1).Range.Paragraphs.Count; i >= 1; i--)
                        {
                            Paragraph p = tbl1.Cell(1, 1).Range.Paragraphs[i];
                            string t = (p.Range.Text ?? "").Replace("\a", "").Trim();
                            if (CheckerEngine.IsPureTextDividerString(t)) { try { p.Range.Delete(); continue; } catch { continue; } }

                            if (t.StartsWith("Số:", StringComparison.OrdinalIgnoreCase) || t.StartsWith("SỐ:", StringComparison.OrdinalIgnoreCase))
                            {
                                string nextT = (tbl1.Cell(2, 1).Range.Text ?? "").Replace("\a", "").Trim();
                                // The number line goes on top of any existing cell (2,1) content.
                                if (nextT.IndexOf("Số:", StringComparison.OrdinalIgnoreCase) < 0) tbl1.Cell(2, 1).Range.Text = t + (string.IsNullOrEmpty(nextT) ? "" : "\r" + nextT);
                                try { p.Range.Delete(); } catch { }
                            }
                        }
                        for (int i = tbl1.Cell(1, 2).Range.Paragraphs.Count; i >= 1; i--)
                        {
                            Paragraph p = tbl1.Cell(1, 2).Range.Paragraphs[i];
                            string t = (p.Range.Text ?? "").Replace("\a", "").Trim();
                            if (CheckerEngine.IsPureTextDividerString(t)) { try { p.Range.Delete(); continue; } catch { continue; } }

                            if (t.IndexOf("ngày", StringComparison.OrdinalIgnoreCase) >= 0 && t.IndexOf("tháng", StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                string nextT = (tbl1.Cell(2, 2).Range.Text ?? "").Trim();
                                // A date line in row 1 replaces the whole of cell (2,2) when that
                                // cell has no "ngày". Otherwise the row 1 copy is only deleted.
                                if (nextT.IndexOf("ngày", StringComparison.OrdinalIgnoreCase) < 0) tbl1.Cell(2, 2).Range.Text = t;
                                try { p.Range.Delete(); } catch { }
                            }
                        }
                    }
                    catch { }

                    // Official letters make sure the subject is present in cell (2,1). Other
                    // document types lose any subject line there, but at least one paragraph
                    // always stays.
                    if (isCV) { EnsureTrichYeuInCell21(doc, tbl1); }
                    else
                    {
                        try
                        {
                            Cell row2Col1 = tbl1.Cell(2, 1);
                            for (int i = row2Col1.Range.Paragraphs.Count; i >= 1; i--)
                            {
                                if (row2Col1.Range.Paragraphs.Count <= 1) break;
                                Paragraph p = row2Col1.Range.Paragraphs[i];
                                string t = (p.Range.Text ?? "").Trim();
                                if (t.StartsWith("v/v", StringComparison.OrdinalIgnoreCase) || t.StartsWith("về việc", StringComparison.OrdinalIgnoreCase))
                                {
                                    try { p.Range.Delete(); } catch { }
                                }
                            }
                        }
                        catch { }
                    }

                    FormatRow1(tbl1); FormatRow2(tbl1);
                    try { tbl1.Borders.Enable = 0; } catch { }
                    try { FixHeaderTableLines(doc, tbl1); } catch { }
                    return true;
                }

                return false;
            }
            catch { return false; }
        }

        /// <summary>
        /// For an official letter with at least two header rows and no subject line in cell (2,1),
        /// moves the first "v/v"/"về việc" paragraph found among the first five body paragraphs
        /// after the table into that cell, cleaned by CleanVvText. The search stops at "Kính gửi".
        /// </summary>
        private static void EnsureTrichYeuInCell21(Document doc, Table tbl1)
        {
            try
            {
                string docText = doc.Content.Text ?? "";
                if (!CheckerEngine.IsCongVanDocument(doc, docText)) return;
                if (tbl1.Rows.Count < 2) return;

                Cell row2Col1 = tbl1.Cell(2, 1);
                bool hasVv = false;
                foreach (Paragraph p in row2Col1.Range.Paragraphs)
                {
                    string t = (p.Range.Text ?? "").Trim();
                    if (t.StartsWith("v/v", StringComparison.OrdinalIgnoreCase) || t.StartsWith("về việc", StringComparison.OrdinalIgnoreCase))
                    {
                        hasVv = true;
                        break;
                    }
                }

                if (!hasVv)
                {
                    // Only paragraphs starting at or after the table's end are counted, and the
                    // search ends after the fifth one.
                    int bodyStart = tbl1.Range.End;
                    int kpCount = 0;
                    foreach (Paragraph p in doc.Paragraphs)
                    {
                        if (p.Range.Start >= bodyStart)
                        {
                            kpCount++;
                            if (kpCount > 5) break;

                            string t = (p.Range.Text ?? "").Replace("\r", "").Replace("\a", "").Trim();
                            if (t.StartsWith("v/v", StringComparison.OrdinalIgnoreCase) || t.StartsWith("về việc", StringComparison.OrdinalIgnoreCase))
                            {
                                string clrt = CleanVvText(t);
                                try { p.Range.Delete(); } catch { }

                                // Trailing marks are trimmed from the existing cell text before
                                // the subject is appended, so exactly one paragraph break
                                // separates them.
                                string nextTxt = (row2Col1.Range.Text ?? "").Replace("\a", "").TrimEnd('\r', ' ', '\n');
                                row2Col1.Range.Text = nextTxt + "\r" + clrt;
                                break;
                            }
                            else if (!string.IsNullOrEmpty(t) && !t.StartsWith("v/v", StringComparison.OrdinalIgnoreCase) && !t.StartsWith("về việc", StringComparison.OrdinalIgnoreCase) && t.StartsWith("Kính gửi", StringComparison.OrdinalIgnoreCase))
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Normalises a number line. The prefix becomes "Số: " and spaces around slashes are
        /// removed. For example, "SỐ : 12 / QĐ-ABC" becomes "Số: 12/QĐ-ABC", and "Số 12/QĐ" gets
        /// the colon: "Số: 12/QĐ". Empty input returns the placeholder.
        /// </summary>
        private static string CleanSoText(string raw)
        {
            if (string.IsNullOrEmpty(raw)) return "Số: .../...-";
            string cl = raw.Trim().TrimEnd('\r', '\a');
            if (System.Text.RegularExpressions.Regex.IsMatch(cl, @"^S[ốỐ]\s*:", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
            {
                cl = System.Text.RegularExpressions.Regex.Replace(cl, @"^S[ốỐ]\s*:\s*", "Số: ");
            }
            else if (System.Text.RegularExpressions.Regex.IsMatch(cl, @"^S[ốỐ]\s+\d+", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
            {
                var match = System.Text.RegularExpressions.Regex.Match(cl, @"^(S[ốỐ])\s+(\d+)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                if (match.Success) cl = "Số: " + cl.Substring(match.Groups[1].Length).Trim();
            }
            // Collapses any whitespace around each slash, in every part of the line, not only the
            // prefix.
            cl = System.Text.RegularExpressions.Regex.Replace(cl, @"\s*/\s*", "/");
            return cl;
        }

        /// <summary>
        /// Pads a single-digit day (1–9) and a month of 1 or 2 with a leading zero. For example,
        /// "ngày 5 tháng 2 năm 20..." becomes "ngày 05 tháng 02 năm 20...". Only the first match of
        /// each pattern is rewritten, though the rewrite replaces every identical copy of it. Empty
        /// input returns the placeholder.
        /// </summary>
        private static string CleanDateText(string raw)
        {
            if (string.IsNullOrEmpty(raw)) return "..., ngày ... tháng ... năm 20...";
            string clrt = raw.Trim().TrimEnd('\r', '\a');

            var m1 = System.Text.RegularExpressions.Regex.Match(clrt, @"ngày\s+([1-9])\s+tháng", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            if (m1.Success)
            {
                string oldVal = m1.Value;
                string newVal = "ngày 0" + m1.Groups[1].Value + " tháng";
                clrt = clrt.Replace(oldVal, newVal);
            }

            // Only months 1 and 2 are padded. Other single-digit months pass through unchanged.
            var m2 = System.Text.RegularExpressions.Regex.Match(clrt, @"tháng\s+([12])\s+năm", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            if (m2.Success)
            {
                string oldVal = m2.Value;
                string newVal = "tháng 0" + m2.Groups[1].Value + " năm";
                clrt = clrt.Replace(oldVal, newVal);
            }

            return clrt;
        }

        /// <summary>
        /// Normalises a subject line to start with "V/v " and lowercases the first word unless it
        /// is all capitals or one of the listed proper-noun starters. Trailing spaces, periods and
        /// marks are then removed. For example, "Về việc: Triển khai kế hoạch." becomes "V/v triển
        /// khai kế hoạch".
        /// </summary>
        private static string CleanVvText(string raw)
        {
            if (string.IsNullOrEmpty(raw)) return "";
            string clrt = raw.Trim();

            if (clrt.StartsWith("v/v", StringComparison.OrdinalIgnoreCase) || clrt.StartsWith("V/v", StringComparison.OrdinalIgnoreCase))
            {
                // Cuts the matched prefix by its length: three characters for "v/v" and seven for
                // "về việc". A following colon and spaces are trimmed.
                clrt = "V/v " + clrt.Substring(3).TrimStart(':', ' ');
            }
            else if (clrt.StartsWith("về việc", StringComparison.OrdinalIgnoreCase) || clrt.StartsWith("Về việc", StringComparison.OrdinalIgnoreCase))
            {
                clrt = "V/v " + clrt.Substring(7).TrimStart(':', ' ');
            }
            else if (!clrt.StartsWith("V/v ", StringComparison.OrdinalIgnoreCase))
            {
                clrt = "V/v " + clrt;
            }

            // The first word is the letters right after "V/v ". The range À–ỹ covers the
            // precomposed Vietnamese letters, so "Triển" matches whole.
            var m = System.Text.RegularExpressions.Regex.Match(clrt, @"^V/v\s+([A-Za-zÀ-ỹ]+)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            if (m.Success)
            {
                string firstWord = m.Groups[1].Value;
                // A word counts as all capitals only if it has at least two letters and
                // uppercasing leaves it unchanged, so "UBND" keeps its case while a one-letter
                // word does not qualify on that rule.
                bool isAllUpper = firstWord.Length > 1 && firstWord.ToUpper() == firstWord;
                string[] specialWords = new string[] { "Đảng", "Nhà", "Chính", "Quốc", "UBND", "HĐND", "Bộ", "Sở", "Ban", "Việt", "EVN", "DALNELOR", "Hội", "Tỉnh", "Thành", "Trung" };
                bool isSpecial = isAllUpper;
                foreach (var sw in specialWords)
                {
                    if (firstWord.Equals(sw, StringComparison.OrdinalIgnoreCase)) { isSpecial = true; break; }
                }

                if (!isSpecial && char.IsUpper(firstWord[0]))
                {
                    string lower = char.ToLower(firstWord[0]) + (firstWord.Length > 1 ? firstWord.Substring(1) : "");
                    clrt = "V/v " + lower + clrt.Substring(m.Length);
                }
            }

            // Trimming runs last, so a period is removed even after the first word has been
            // lowercased.
            clrt = clrt.TrimEnd(' ', '.', '\r', '\n', '\a');

            return clrt;
        }

        /// <summary>
        /// Styles row 1 of the header table. Padding and indents are zeroed, divider lines are
        /// removed, and the agency lines in the left cell are uppercased and sized with parent
        /// agencies kept apart from the issuing agency. The motto lines in the right cell are
        /// normalised and sized. A one-row party (Dang) header is handed to
        /// FormatHeaderTableDangOneRow once the dividers are gone.
        /// </summary>
        public static void FormatRow1(Table tbl1)
        {
            try
            {
                if (tbl1 == null || tbl1.Rows.Count < 1) return;

                Cell committeeCell = tbl1.Cell(1, 1);
                Cell nationalCell = tbl1.Cell(1, 2);
                tbl1.Rows.LeftIndent = 0f;

                tbl1.LeftPadding = 0f;
                tbl1.RightPadding = 0f;
                tbl1.TopPadding = 0f;
                tbl1.BottomPadding = 0f;
                try { committeeCell.LeftPadding = 0f; committeeCell.RightPadding = 0f; committeeCell.TopPadding = 0f; committeeCell.BottomPadding = 0f; } catch { }
                try { nationalCell.LeftPadding = 0f; nationalCell.RightPadding = 0f; nationalCell.TopPadding = 0f; nationalCell.BottomPadding = 0f; } catch { }

                committeeCell.VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalTop;
                nationalCell.VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalTop;

                foreach (Paragraph p in committeeCell.Range.Paragraphs)
                {
                    try
                    {
                        p.Range.ParagraphFormat.LeftIndent = 0f;
                        p.Range.ParagraphFormat.RightIndent = 0f;
                        p.Range.ParagraphFormat.FirstLineIndent = 0f;
                    }
                    catch { }
                }
                foreach (Paragraph p in nationalCell.Range.Paragraphs)
                {
                    try
                    {
                        p.Range.ParagraphFormat.LeftIndent = 0f;
                        p.Range.ParagraphFormat.RightIndent = 0f;
                        p.Range.ParagraphFormat.FirstLineIndent = 0f;
                    }
                    catch { }
                }

                // Divider paragraphs are removed from last to first. A divider that is the cell's
                // final paragraph is emptied, not deleted, because that paragraph holds the
                // end-of-cell mark.
                for (int i = committeeCell.Range.Paragraphs.Count; i >= 1; i--)
                {
                    try
                    {
                        Paragraph p = committeeCell.Range.Paragraphs[i];
                        if (CheckerEngine.IsPureTextDividerPara(p))
                        {
                            if (p.Range.End < committeeCell.Range.End - 1) p.Range.Delete();
                            else p.Range.Text = "";
                        }
                    }
                    catch { }
                }
                for (int i = nationalCell.Range.Paragraphs.Count; i >= 1; i--)
                {
                    try
                    {
                        Paragraph p = nationalCell.Range.Paragraphs[i];
                        if (CheckerEngine.IsPureTextDividerPara(p))
                        {
                            if (p.Range.End < nationalCell.Range.End - 1) p.Range.Delete();
                            else p.Range.Text = "";
                        }
                    }
                    catch { }
                }

                // The party rule applies when the user config sets it or CheckerEngine detects a
                // party document.
                bool isDang = UserConfig.IsDangStandard || CheckerEngine.IsDangDocument(tbl1.Range.Document);
                if (isDang && tbl1.Rows.Count == 1)
                {
                    FormatHeaderTableDangOneRow(tbl1);
                    return;
                }

                List<Paragraph> paragraphs = new List<Paragraph>();
                foreach (Paragraph p in committeeCell.Range.Paragraphs)
                {
                    string textTrimmed = (p.Range.Text ?? "").Replace("\r", "").Replace("\a", "").Trim();
                    if (!string.IsNullOrEmpty(textTrimmed)) paragraphs.Add(p);
                }

                // Lines before the index from DetermineFirstAgencyIndex are parent agencies (not
                // bold, smaller size). The line at the index and the lines after it name the
                // issuing agency (bold).
                int firstAgencyIdx = CheckerEngine.DetermineFirstAgencyIndex(paragraphs, isDang);
                for (int i = 0; i < paragraphs.Count; i++)
                {
                    Paragraph pIter = paragraphs[i];
                    string normName = (pIter.Range.Text ?? "").Replace("\r", "").Replace("\a", "").Trim();
                    if (string.IsNullOrEmpty(normName)) continue;

                    pIter.Range.Font.Name = "Times New Roman";
                    pIter.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                    pIter.Range.ParagraphFormat.LeftIndent = 0f;
                    pIter.Range.ParagraphFormat.RightIndent = 0f;
                    pIter.Range.ParagraphFormat.FirstLineIndent = 0f;
                    pIter.Range.ParagraphFormat.SpaceBefore = 0f;
                    pIter.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;

                    if (normName != "*")
                    {
                        // Text is converted to real capitals through Range.Case, with the
                        // paragraph mark excluded, and AllCaps is switched off afterwards. The
                        // stored text then matches what is displayed.
                        if (normName != normName.ToUpper())
                        {
                            try { pIter.Range.Document.Range(pIter.Range.Start, Math.Max(pIter.Range.Start, pIter.Range.End - 1)).Case = WdCharacterCase.wdUpperCase; } catch { }
                        }
                        try { pIter.Range.Font.AllCaps = 0; } catch { }
                    }

                    // For party documents, a "*" line is set at 14 pt and not bold, parent lines
                    // use the party parent size, and the other lines use the bold party agency
                    // size.
                    bool isParentAgency = i < firstAgencyIdx;
                    if (isDang)
                    {
                        if (normName == "*" || normName.Contains("*"))
                        {
                            pIter.Range.Font.Bold = 0; TemplateInserter.ClearRunBold(pIter.Range); pIter.Range.Font.Size = 14f; pIter.Range.Font.Italic = 0; pIter.Range.ParagraphFormat.SpaceAfter = 0f;
                        }
                        else if (isParentAgency)
                        {
                            pIter.Range.Font.Bold = 0; TemplateInserter.ClearRunBold(pIter.Range); pIter.Range.Font.Size = UserConfig.FontSize_HD05_ParentParty; pIter.Range.Font.Italic = 0; pIter.Range.ParagraphFormat.SpaceAfter = 0f;
                        }
                        else
                        {
                            pIter.Range.Font.Bold = 1; pIter.Range.Font.Size = UserConfig.FontSize_HD05_PartyAgency; pIter.Range.Font.Italic = 0; pIter.Range.ParagraphFormat.SpaceAfter = 0f;
                        }
                    }
                    else
                    {
                        if (isParentAgency)
                        {
                            pIter.Range.Font.Bold = 0; TemplateInserter.ClearRunBold(pIter.Range); pIter.Range.Font.Size = UserConfig.FontSize_ND30_ParentAgency; pIter.Range.Font.Italic = 0; pIter.Range.ParagraphFormat.SpaceAfter = 0f;
                        }
                        else
                        {
                            // Outside the party rule, the last agency line gets 6 points of space
                            // after it, which separates row 1 from the content below.
                            pIter.Range.Font.Bold = 1; pIter.Range.Font.Size = UserConfig.FontSize_ND30_AgencyName; pIter.Range.Font.Italic = 0; pIter.Range.ParagraphFormat.SpaceAfter = i == paragraphs.Count - 1 ? 6f : 0f;
                        }
                    }
                }

                try
                {
                    bool foundNationalMotto = false;
                    // The first motto line outside the party rule is rewritten to the exact
                    // national name. Later motto lines are duplicates and are removed.
                    for (int i = 1; i <= nationalCell.Range.Paragraphs.Count; i++)
                    {
                        Paragraph p = nationalCell.Range.Paragraphs[i];
                        string normName = CheckerEngine.NormalizeVietnamese(p.Range.Text ?? "").Replace("\r", "").Replace("\a", "").Trim();

                        if (normName.IndexOf("CỘNG HÒA", StringComparison.OrdinalIgnoreCase) >= 0 || normName.IndexOf("CỘNG HOÀ", StringComparison.OrdinalIgnoreCase) >= 0 || normName.IndexOf("XÃ HỘI CHỦ NGHĨA", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            if (!foundNationalMotto)
                            {
                                foundNationalMotto = true;
                                if (!isDang && normName != "CỘNG HÒA XÃ HỘI CHỦ NGHĨA VIỆT NAM")
                                {
                                    try
                                    {
                                        int start = p.Range.Start, end = Math.Max(p.Range.Start, p.Range.End - 1);
                                        nationalCell.Range.Document.Range(start, end).Text = "CỘNG HÒA XÃ HỘI CHỦ NGHĨA VIỆT NAM";
                                    }
                                    catch { }
                                }
                            }
                            else
                            {
                                Paragraph dupP = nationalCell.Range.Paragraphs[i];
                                // After a deletion, i is decreased so the paragraph that moved
                                // into this index is checked next. A duplicate that is the cell's
                                // final paragraph is emptied instead.
                                if (dupP.Range.End < nationalCell.Range.End - 1) { dupP.Range.Delete(); i--; }
                                else dupP.Range.Text = "";
                            }
                        }
                    }
                }
                catch { }

                // nonEmptyIdx counts only non-empty paragraphs, so blank lines do not change which
                // line counts as first.
                int nonEmptyIdx = 0;
                foreach (Paragraph p in nationalCell.Range.Paragraphs)
                {
                    string textTrimmed = (p.Range.Text ?? "").Replace("\r", "").Replace("\a", "").Trim();
                    if (string.IsNullOrEmpty(textTrimmed)) continue;
                    nonEmptyIdx++;

                    p.Range.Font.Name = "Times New Roman";
                    p.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                    p.Range.ParagraphFormat.LeftIndent = 0f;
                    p.Range.ParagraphFormat.RightIndent = 0f;
                    p.Range.ParagraphFormat.FirstLineIndent = 0f;
                    p.Range.ParagraphFormat.SpaceBefore = 0f;
                    p.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;

                    // Party rule: the party name or the first line is bold 15 pt, and a date line
                    // is italic 14 pt. Other lines keep their font settings and only receive the
                    // alignment and spacing set above.
                    if (isDang)
                    {
                        if (textTrimmed.IndexOf("ĐẢNG CỘNG SẢN VIỆT NAM", StringComparison.OrdinalIgnoreCase) >= 0 || nonEmptyIdx == 1)
                        {
                            p.Range.Font.Bold = 1; p.Range.Font.Size = 15f; p.Range.Font.Italic = 0; p.Range.Font.Underline = WdUnderline.wdUnderlineNone; p.Range.ParagraphFormat.SpaceAfter = 6f;
                        }
                        else if (textTrimmed.IndexOf("ngày", StringComparison.OrdinalIgnoreCase) >= 0 && textTrimmed.IndexOf("tháng", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            p.Range.Font.Bold = 0; p.Range.Font.Size = 14f; p.Range.Font.Italic = -1; p.Range.Font.Underline = WdUnderline.wdUnderlineNone; p.Range.ParagraphFormat.SpaceAfter = 0f;
                        }
                    }
                    else
                    {
                        // Otherwise the first line becomes real capitals, bold 12 pt, and every
                        // later line, such as the motto, is bold 13 pt with 6 points after.
                        if (nonEmptyIdx == 1)
                        {
                            if (textTrimmed != textTrimmed.ToUpper())
                            {
                                try { p.Range.Document.Range(p.Range.Start, Math.Max(p.Range.Start, p.Range.End - 1)).Case = WdCharacterCase.wdUpperCase; } catch { }
                            }
                            try { p.Range.Font.AllCaps = 0; } catch { }
                            p.Range.Font.Bold = 1; p.Range.Font.Size = 12f; p.Range.Font.Italic = 0; p.Range.ParagraphFormat.SpaceAfter = 0f;
                        }
                        else
                        {
                            p.Range.Font.Bold = 1; p.Range.Font.Size = 13f; p.Range.Font.Italic = 0; p.Range.ParagraphFormat.SpaceAfter = 6f;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Styles row 2 of the header table. Padding is zeroed and divider lines removed, and for
        /// documents that are not official letters, subject lines are dropped. The first non-empty
        /// line in the left cell is styled as the number and the later ones as the subject. The
        /// date lines in the right cell are set italic. Returns early when the table has fewer than
        /// two rows.
        /// </summary>
        public static void FormatRow2(Table tbl1)
        {
            try
            {
                if (tbl1 == null || tbl1.Rows.Count < 2) return;
                Cell soScopeCell = tbl1.Cell(2, 1);
                Cell dateScopeCell = tbl1.Cell(2, 2);

                soScopeCell.VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalTop;
                dateScopeCell.VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalTop;

                try { soScopeCell.LeftPadding = 0f; soScopeCell.RightPadding = 0f; soScopeCell.TopPadding = 0f; soScopeCell.BottomPadding = 0f; } catch { }
                try { dateScopeCell.LeftPadding = 0f; dateScopeCell.RightPadding = 0f; dateScopeCell.TopPadding = 0f; dateScopeCell.BottomPadding = 0f; } catch { }

                for (int i = soScopeCell.Range.Paragraphs.Count; i >= 1; i--)
                {
                    try
                    {
                        Paragraph p = soScopeCell.Range.Paragraphs[i];
                        if (CheckerEngine.IsPureTextDividerPara(p))
                        {
                            if (p.Range.End < soScopeCell.Range.End - 1) p.Range.Delete();
                            else p.Range.Text = "";
                        }
                    }
                    catch { }
                }
                for (int i = dateScopeCell.Range.Paragraphs.Count; i >= 1; i--)
                {
                    try
                    {
                        Paragraph p = dateScopeCell.Range.Paragraphs[i];
                        if (CheckerEngine.IsPureTextDividerPara(p))
                        {
                            if (p.Range.End < dateScopeCell.Range.End - 1) p.Range.Delete();
                            else p.Range.Text = "";
                        }
                    }
                    catch { }
                }

                bool isDang = UserConfig.IsDangStandard || CheckerEngine.IsDangDocument(tbl1.Range.Document);
                bool isCV = CheckerEngine.IsCongVanDocument(tbl1.Range.Document);
                // Subject lines are deleted backward. The loop stops once a single paragraph is
                // left, so the cell is never emptied of paragraphs.
                if (!isCV)
                {
                    try
                    {
                        for (int i = soScopeCell.Range.Paragraphs.Count; i >= 1; i--)
                        {
                            if (soScopeCell.Range.Paragraphs.Count <= 1) break;
                            Paragraph p = soScopeCell.Range.Paragraphs[i];
                            string textTrimmed = (p.Range.Text ?? "").Trim();
                            if (textTrimmed.StartsWith("v/v", StringComparison.OrdinalIgnoreCase) || textTrimmed.StartsWith("về việc", StringComparison.OrdinalIgnoreCase))
                            {
                                try { p.Range.Delete(); } catch { }
                            }
                        }
                    }
                    catch { }
                }

                int nonEmptyIdx = 0;
                foreach (Paragraph p in soScopeCell.Range.Paragraphs)
                {
                    string textTrimmed = (p.Range.Text ?? "").Replace("\r", "").Replace("\a", "").Trim();
                    if (string.IsNullOrEmpty(textTrimmed)) continue;
                    nonEmptyIdx++;

                    p.Range.Font.Name = "Times New Roman";
                    p.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                    p.Range.ParagraphFormat.LeftIndent = 0f;
                    p.Range.ParagraphFormat.RightIndent = 0f;
                    p.Range.ParagraphFormat.FirstLineIndent = 0f;
                    p.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                    p.Range.ParagraphFormat.SpaceAfter = 0f;
                    // The first non-empty line is the number (code size, 3 points before). Each
                    // later line is a subject (subject size, 2 points before), italic under the
                    // party rule.
                    if (nonEmptyIdx == 1)
                    {
                        p.Range.Font.Size = isDang ? UserConfig.FontSize_HD05_Code : UserConfig.FontSize_ND30_Code;
                        p.Range.Font.Bold = 0; p.Range.Font.Italic = 0;
                        p.Range.ParagraphFormat.SpaceBefore = 3f;
                    }
                    else
                    {
                        p.Range.Font.Size = isDang ? UserConfig.FontSize_HD05_Subject : UserConfig.FontSize_ND30_Subject;
                        p.Range.Font.Bold = 0; p.Range.Font.Italic = isDang ? -1 : 0;
                        p.Range.ParagraphFormat.SpaceBefore = 2f;
                    }
                }

                // Every non-empty date-cell line gets the same style: italic, no underline,
                // centred, 3 points before.
                foreach (Paragraph p in dateScopeCell.Range.Paragraphs)
                {
                    string textTrimmed = (p.Range.Text ?? "").Replace("\r", "").Replace("\a", "").Trim();
                    if (string.IsNullOrEmpty(textTrimmed)) continue;
                    p.Range.Font.Name = "Times New Roman";
                    p.Range.Font.Size = isDang ? UserConfig.FontSize_HD05_LocationDate : UserConfig.FontSize_ND30_LocationDate;
                    p.Range.Font.Bold = 0; p.Range.Font.Italic = -1; p.Range.Font.Underline = WdUnderline.wdUnderlineNone;
                    p.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                    p.Range.ParagraphFormat.LeftIndent = 0f; p.Range.ParagraphFormat.RightIndent = 0f; p.Range.ParagraphFormat.FirstLineIndent = 0f;
                    p.Range.ParagraphFormat.SpaceBefore = 3f; p.Range.ParagraphFormat.SpaceAfter = 0f; p.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                }
            }
            catch { }
        }

        /// <summary>
        /// In decision-style documents, puts exactly one blank line between the issuing-authority
        /// line (for example "GIÁM ĐỐC …") and the first "Căn cứ"/"Theo đề nghị"/"Xét đề nghị"
        /// paragraph. The authority line is also centred and bolded. Returns the number of blank
        /// paragraphs inserted or deleted. Nothing changes unless the authority line comes before
        /// the first basis paragraph.
        /// </summary>
        public static int EnsureBlankLineBetweenAuthAndCanCu(Document doc)
        {
            if (doc == null) return 0;
            int modified = 0;
            try
            {
                // The scan stops at the first table starting after character 250 that looks like
                // the signature or "Nơi nhận" block. Without such a table it runs to the end of
                // the document.
                int deadZoneEnd = doc.Content.End;
                foreach (Table tbl in doc.Tables)
                {
                    if (tbl.Range.Start > 250)
                    {
                        string tTxt = tbl.Range.Text;
                        if (tTxt.IndexOf("Nơi nhận", StringComparison.OrdinalIgnoreCase) >= 0 ||
                            tTxt.IndexOf("GIÁM ĐỐC", StringComparison.OrdinalIgnoreCase) >= 0 ||
                            tTxt.IndexOf("CHỦ TỊCH", StringComparison.OrdinalIgnoreCase) >= 0 ||
                            tTxt.IndexOf("TM.", StringComparison.OrdinalIgnoreCase) >= 0 ||
                            tTxt.IndexOf("KT.", StringComparison.OrdinalIgnoreCase) >= 0 ||
                            tTxt.IndexOf("TL.", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            deadZoneEnd = tbl.Range.Start; break;
                        }
                    }
                }

                Paragraph authPara = null; Paragraph cancuPara = null; bool afterCancu = false;
                foreach (Paragraph p in doc.Paragraphs)
                {
                    if (p.Range.Start >= deadZoneEnd) break;
                    if (p.Range.Tables.Count > 0) continue;
                    string txt = p.Range.Text != null ? p.Range.Text.Trim() : "";
                    if (string.IsNullOrEmpty(txt)) continue;

                    string txtNorm = CheckerEngine.NormalizeVietnamese(txt).ToUpper();
                    // The authority line is the first non-table paragraph whose normalised,
                    // uppercased text starts with one of the listed authority titles. Later
                    // matches are ignored.
                    if (!afterCancu && authPara == null)
                    {
                        if (txtNorm.StartsWith("BAN THƯỜNG VỤ") || txtNorm.StartsWith("THỦ TƯỚNG") ||
                            txtNorm.StartsWith("BÍ THƯ") || txtNorm.StartsWith("GIÁM ĐỐC") ||
                            txtNorm.StartsWith("TỔNG GIÁM ĐỐC") || txtNorm.StartsWith("CHỦ TỊCH") ||
                            txtNorm.StartsWith("BỘ TRƯỞNG") || txtNorm.StartsWith("ỦY BAN") ||
                            txtNorm.StartsWith("UỶ BAN") || txtNorm.StartsWith("HỘI ĐỒNG"))
                        {
                            authPara = p; continue;
                        }
                    }
                    // Leading dashes and whitespace are removed before testing for a basis phrase,
                    // so "- Căn cứ …" also counts.
                    string cleanLeadingBullet = txt.TrimStart('-', '–', '—', ' ', '\t');
                    if (cleanLeadingBullet.StartsWith("Căn cứ", StringComparison.OrdinalIgnoreCase) ||
                        cleanLeadingBullet.StartsWith("Theo đề nghị", StringComparison.OrdinalIgnoreCase) ||
                        cleanLeadingBullet.StartsWith("Xét đề nghị", StringComparison.OrdinalIgnoreCase))
                    {
                        afterCancu = true;
                        // The scan ends at the first basis paragraph. If that paragraph comes
                        // before any authority line, authPara stays null and nothing is changed.
                        if (cancuPara == null) { cancuPara = p; break; }
                    }
                }

                if (authPara != null && cancuPara != null)
                {
                    authPara.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                    authPara.Range.Font.Bold = 1; authPara.Range.Font.Size = UserConfig.FontSize_ND30_QuyetDinhAgency;
                    authPara.Format.SpaceBefore = 6f; authPara.Format.SpaceAfter = 0f;

                    List<Paragraph> paragraphsBetween = new List<Paragraph>();
                    foreach (Paragraph p in doc.Paragraphs)
                    {
                        if (p.Range.Start <= authPara.Range.Start) continue;
                        if (p.Range.Start >= cancuPara.Range.Start) break;

                        string txt = p.Range.Text != null ? p.Range.Text.Trim() : "";
                        if (string.IsNullOrEmpty(txt)) paragraphsBetween.Add(p);
                    }

                    // With no blank paragraph between the two, one is inserted just before the
                    // basis paragraph. The collapsed range grows to cover the inserted mark, so
                    // Paragraphs[1] is the new empty paragraph, which is then given single spacing
                    // in 13 pt Times New Roman.
                    if (paragraphsBetween.Count == 0)
                    {
                        Range rng = doc.Range(cancuPara.Range.Start, cancuPara.Range.Start);
                        rng.InsertBefore("\r");
                        Paragraph newP = rng.Paragraphs[1];
                        newP.Format.SpaceBefore = 0f; newP.Format.SpaceAfter = 0f; newP.Format.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                        newP.Range.Font.Name = "Times New Roman"; newP.Range.Font.NameAscii = "Times New Roman";
                        newP.Range.Font.NameBi = "Times New Roman"; newP.Range.Font.NameOther = "Times New Roman";
                        newP.Range.Font.Size = 13f; newP.Range.Font.Bold = 0; newP.Range.Font.Italic = 0;
                        modified++;
                    }
                    else
                    {
                        // With blank paragraphs already present, the first one gets that same
                        // style and the others are deleted. For example, three blanks become one
                        // and the method counts 2 changes.
                        try
                        {
                            paragraphsBetween[0].Format.SpaceBefore = 0f; paragraphsBetween[0].Format.SpaceAfter = 0f; paragraphsBetween[0].Format.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                            paragraphsBetween[0].Range.Font.Name = "Times New Roman"; paragraphsBetween[0].Range.Font.NameAscii = "Times New Roman";
                            paragraphsBetween[0].Range.Font.NameBi = "Times New Roman"; paragraphsBetween[0].Range.Font.NameOther = "Times New Roman";
                            paragraphsBetween[0].Range.Font.Size = 13f; paragraphsBetween[0].Range.Font.Bold = 0; paragraphsBetween[0].Range.Font.Italic = 0;
                        }
                        catch { }
                        for (int i = 1; i < paragraphsBetween.Count; i++) { try { paragraphsBetween[i].Range.Delete(); modified++; } catch { } }
                    }
                    // Any space before the basis paragraph is removed, so the blank line alone
                    // sets the gap.
                    cancuPara.Format.SpaceBefore = 0f;
                }
            }
            catch { }
            return modified;
        }
    }
}
