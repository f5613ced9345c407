/*
 * Formats a Word table as a two-column signing block and decides whether the page is landscape.
 * FormatFooterTable takes the orientation, from the caller's flag or from the table's own section,
 * and uses it to size both columns to the text width. It then styles the left column, where the
 * first paragraph is a heading and the rest are plain lines, and the last column, where lines are
 * centred and lines in brackets are italic. In the last column one paragraph is chosen as the
 * signer name and the rest are set as a title. UserConfig.IsDangStandard is read once and picks
 * between two sets of font sizes and styles. DetectIsLandscape checks a chain of page setups and
 * stops at the first one that is landscape.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Text;
using Application = Microsoft.Office.Interop.Word.Application;

namespace DALNELOR.TheThucVanBan
{
    public static partial class TemplateInserter
    {        
        /// <summary>
        /// Each Word COM call can throw, so the outer try/catch ends formatting at the first
        /// uncaught failure and leaves the formatting done so far in place.
        /// </summary>
        public static void FormatFooterTable(Table tbl, bool isLandscape)
        {
            // Needs at least one row and two columns; otherwise the table is left untouched.
            if (tbl == null || tbl.Rows.Count < 1 || tbl.Columns.Count < 2) return;
            try
            {
                // === BẢNG KÝ: 2 cột chiếm 100% chiều rộng vùng soạn thảo ===
                Section sec = tbl.Range.Sections[1];
                
                // A page counts as landscape if Word reports that orientation or if it is simply
                // wider than tall, and either this or the caller's flag selects landscape widths.
                bool isDocLandscape = (sec.PageSetup.Orientation == WdOrientation.wdOrientLandscape || sec.PageSetup.PageWidth > sec.PageSetup.PageHeight);
                bool useLandscape = isLandscape || isDocLandscape;

                float textW = sec.PageSetup.PageWidth - sec.PageSetup.LeftMargin - sec.PageSetup.RightMargin;
                // A text width under 300pt is treated as implausible and replaced by a fixed width
                // for the chosen orientation.
                if (textW < 300f) textW = useLandscape ? 700.16f : 453.54f;

                float w1, w2;
                if (useLandscape)
                {
                    // Khổ ngang: chia đôi chiều rộng
                    w1 = (float)Math.Floor(textW / 2);
                    // Floor then remainder keeps w1 + w2 equal to textW, e.g. textW 697.3 gives w1
                    // 348 and w2 349.3.
                    w2 = textW - w1;
                }
                else
                {
                    // Khổ dọc: cột trái cố định 226.55pt, cột phải tối thiểu 227.05pt
                    w1 = 226.55f;
                    w2 = textW - w1;
                    // With textW 453.54, w2 would be 226.99, so it is raised to 227.05 and the
                    // pair adds up to 453.6, slightly wider than the text area.
                    if (w2 < 227.05f) w2 = 227.05f;
                }

                tbl.Borders.Enable = 0;
                tbl.Rows.Alignment = WdRowAlignment.wdAlignRowLeft;
                tbl.Rows.LeftIndent = 0;
                tbl.LeftPadding = 0f;
                tbl.RightPadding = 0f;
                tbl.TopPadding = 0f;
                tbl.BottomPadding = 0f;
                // Turning off AutoFit keeps Word from resizing the columns from their content
                // after the widths below are set.
                tbl.AllowAutoFit = false;
                
                for (int r = 1; r <= tbl.Rows.Count; r++)
                {
                    // The try is per row, so a row without a second cell, such as one with merged
                    // cells, is skipped and the other rows are still sized.
                    try
                    {
                        tbl.Cell(r, 1).Width = w1;
                        tbl.Cell(r, 2).Width = w2;
                        tbl.Cell(r, 1).LeftPadding = 0f; tbl.Cell(r, 1).RightPadding = 0f; tbl.Cell(r, 1).TopPadding = 0f; tbl.Cell(r, 1).BottomPadding = 0f;
                        tbl.Cell(r, 2).LeftPadding = 0f; tbl.Cell(r, 2).RightPadding = 0f; tbl.Cell(r, 2).TopPadding = 0f; tbl.Cell(r, 2).BottomPadding = 0f;
                    }
                    catch { }
                }
                // Column-level widths are set in their own try because Word refuses access to
                // Columns[] when cells in a column have different widths; the per-cell widths
                // above then still apply.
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

                // Selects between the two sets of font sizes and styles used by both column passes
                // below.
                bool isDangStandard = UserConfig.IsDangStandard;

                // E. CỘT TRÁI - NƠI NHẬN
                for (int r = 1; r <= tbl.Rows.Count; r++)
                {
                    Cell c1 = null;
                    // A missing cell leaves c1 null, and that row is skipped.
                    try { c1 = tbl.Cell(r, 1); } catch { }
                    
                    if (c1 != null)
                    {
                        // Áp dụng tách lề triệt để trên từng ô con
                        c1.LeftPadding = 0f; c1.RightPadding = 0f; c1.TopPadding = 0f; c1.BottomPadding = 0f;
                        
                        // Strips paragraph marks and the end-of-cell marker, so a cell with no
                        // visible text keeps its zero padding but gets no font or paragraph
                        // formatting.
                        string txt = c1.Range.Text?.Replace("\r", "").Replace("\a", "").Trim();
                        if (!string.IsNullOrEmpty(txt))
                        {
                            int pCount = c1.Range.Paragraphs.Count;
                            if (pCount >= 1)
                            {
                                Paragraph title = c1.Range.Paragraphs[1];
                                title.Range.Font.Name = "Times New Roman";
                                title.Range.Font.Size = isDangStandard ? UserConfig.FontSize_HD05_PartyRecTitle : UserConfig.FontSize_ND30_RecTitle;
                                title.Range.Font.Bold = 1;
                                // Italic only outside IsDangStandard, while underline is only
                                // added under IsDangStandard; otherwise the existing underline is
                                // left as it is.
                                title.Range.Font.Italic = isDangStandard ? 0 : 1;
                                if (isDangStandard) title.Range.Font.Underline = WdUnderline.wdUnderlineSingle;
                                title.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                                title.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceMultiple;
                                // Under wdLineSpaceMultiple Word treats 12 as one line, so 13.8
                                // gives 1.15 lines.
                                title.Range.ParagraphFormat.LineSpacing = 1.15f * 12f; // 13.8pt
                                title.Range.ParagraphFormat.SpaceBefore = 0f;
                                title.Range.ParagraphFormat.SpaceAfter = 0f;
                                title.Range.ParagraphFormat.LeftIndent = 0f;
                                title.Range.ParagraphFormat.RightIndent = 0f;
                                title.Range.ParagraphFormat.FirstLineIndent = 0f;
                                
                                // Every paragraph after the first is set to plain text: no bold,
                                // italic or underline.
                                for (int j = 2; j <= pCount; j++)
                                {
                                    Paragraph p1 = c1.Range.Paragraphs[j];
                                    p1.Range.Font.Name = "Times New Roman";
                                    p1.Range.Font.Size = isDangStandard ? UserConfig.FontSize_HD05_PartyRecContent : UserConfig.FontSize_ND30_RecContent;
                                    p1.Range.Font.Bold = 0;
                                    p1.Range.Font.Italic = 0;
                                    p1.Range.Font.Underline = WdUnderline.wdUnderlineNone;
                                    // ClearRunBold is called after the range-level font settings,
                                    // on the same paragraph range.
                                    ClearRunBold(p1.Range);
                                    p1.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                                    p1.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceMultiple;
                                    p1.Range.ParagraphFormat.LineSpacing = 1.15f * 12f; // 13.8pt
                                    p1.Range.ParagraphFormat.SpaceBefore = 0f;
                                    p1.Range.ParagraphFormat.SpaceAfter = 0f;
                                    p1.Range.ParagraphFormat.LeftIndent = 0f;
                                    p1.Range.ParagraphFormat.RightIndent = 0f;
                                    p1.Range.ParagraphFormat.FirstLineIndent = 0f;
                                }
                            }
                        }
                    }
                }

                // F. CỘT PHẢI - NGƯỜI KÝ
                for (int r = 1; r <= tbl.Rows.Count; r++)
                {
                    Cell c2 = null;
                    // Takes the last column, which is column 2 when the table has exactly two
                    // columns.
                    try { c2 = tbl.Cell(r, tbl.Columns.Count); } catch { }
                    
                    if (c2 != null)
                    {
                        // Áp dụng tách lề triệt để trên từng ô con
                        c2.LeftPadding = 0f; c2.RightPadding = 0f; c2.TopPadding = 0f; c2.BottomPadding = 0f;
                        
                        int pCount2 = c2.Range.Paragraphs.Count;
                        // Xác định dòng chứa Tên người ký (dòng cuối không phải chú thích ngoặc)
                        int sigRow = -1;
                        // The signer name is searched for only in the last row, or in any row
                        // whose cell has more than two paragraphs; elsewhere sigRow stays -1 and
                        // every non-bracket line uses the title size.
                        if (r == tbl.Rows.Count || pCount2 > 2)
                        {
                            // Scans upward, and the first paragraph that is not blank and not in
                            // brackets becomes the name, e.g. "Title", "(signature note)", "",
                            // "Name" gives sigRow 4.
                            for (int rr = pCount2; rr >= 1; rr--)
                            {
                                try
                                {
                                    string txt = c2.Range.Paragraphs[rr].Range.Text?.Replace("\r", "").Replace("\a", "").Replace("\n", "").Trim() ?? "";
                                    // A line counts as bracketed if it starts with "(" and either
                                    // ends with ")" or contains one of the keywords, so an
                                    // unclosed bracket with a keyword still counts.
                                    bool isPara = (txt.StartsWith("(") && txt.EndsWith(")")) || (txt.StartsWith("(") && (txt.Contains("ký") || txt.Contains("Ký") || txt.Contains("họ tên") || txt.Contains("đóng dấu")));
                                    if (!string.IsNullOrEmpty(txt) && !isPara) { sigRow = rr; break; }
                                }
                                catch { }
                            }
                        }

                        // Alignment, indents and spacing are applied to every paragraph, including
                        // blank ones, before the blank check below.
                        for (int j = 1; j <= pCount2; j++)
                        {
                            try
                            {
                                Paragraph p1 = c2.Range.Paragraphs[j];
                                p1.Range.Font.Name = "Times New Roman";
                                p1.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                                p1.Range.ParagraphFormat.SpaceBefore = 0f;
                                p1.Range.ParagraphFormat.SpaceAfter = 0f;
                                p1.Range.ParagraphFormat.LeftIndent = 0f;
                                p1.Range.ParagraphFormat.RightIndent = 0f;
                                p1.Range.ParagraphFormat.FirstLineIndent = 0f;
                                p1.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceMultiple;
                                p1.Range.ParagraphFormat.LineSpacing = 1.15f * 12f; // 13.8pt

                                string pText = p1.Range.Text?.Replace("\r", "").Replace("\a", "").Replace("\n", "").Trim();
                                // Blank paragraphs keep their font settings, because the loop
                                // moves on before any font change.
                                if (string.IsNullOrEmpty(pText)) continue;

                                // Kiểm tra xem đây có phải là dòng chú thích ngoặc hay không?
                                bool isParenthesisLine = (pText.StartsWith("(") && pText.EndsWith(")")) || (pText.StartsWith("(") && (pText.Contains("ký") || pText.Contains("Ký") || pText.Contains("họ tên") || pText.Contains("đóng dấu")));
                                if (isParenthesisLine)
                                {
                                    // Dòng chú thích: nghiêng, không đậm
                                    p1.Range.Font.Bold = 0;
                                    p1.Range.Font.Italic = 1;
                                    // These sizes are fixed numbers, not values read from
                                    // UserConfig.
                                    p1.Range.Font.Size = isDangStandard ? 13f : 12f;
                                    ClearRunBold(p1.Range);
                                }
                                else
                                {
                                    // Only one paragraph matches sigRow; every other non-bracket
                                    // line is formatted as a title.
                                    if (j == sigRow)
                                    {
                                        // Tên người ký
                                        p1.Range.Font.Bold = 1;
                                        p1.Range.Font.Italic = 0;
                                        p1.Range.Font.Size = isDangStandard ? UserConfig.FontSize_HD05_PartySignerName : UserConfig.FontSize_ND30_SignerName;
                                        try
                                        {
                                            // Bold is set word by word as well, and each word has
                                            // its own try so one failing word does not stop the
                                            // rest.
                                            foreach (Range w in p1.Range.Words) { try { w.Font.Bold = 1; w.Font.Italic = 0; } catch { } }
                                        }
                                        catch { }
                                    }
                                    else
                                    {
                                        // Chức danh người ký: in đậm, không nghiêng
                                        p1.Range.Font.Bold = 1;
                                        p1.Range.Font.Italic = 0;
                                        p1.Range.Font.Size = isDangStandard ? UserConfig.FontSize_HD05_PartySignerTitle : UserConfig.FontSize_ND30_SignerTitle;
                                        try
                                        {
                                            // Same word-level bold pass as for the name, but at
                                            // the title size.
                                            foreach (Range w in p1.Range.Words) { try { w.Font.Bold = 1; w.Font.Italic = 0; } catch { } }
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

        // Xác định trạng thái xoay ngang
        private static bool DetectIsLandscape(Application app, Document doc, Range targetRange, bool? forceLandscape = null)
        {
            // A forced value is returned without reading any page setup.
            if (forceLandscape.HasValue) return forceLandscape.Value;
            
            try
            {
                // The section of the target range is checked first, and the method returns true
                // only if it is landscape.
                if (targetRange != null && targetRange.Sections.Count > 0)
                {
                    var s = targetRange.Sections[1].PageSetup;
                    if (s.Orientation == WdOrientation.wdOrientLandscape || s.PageWidth > s.PageHeight)
                        return true;
                }
            }
            catch { }

            try
            {
                if (app != null && app.Selection != null)
                {
                    // The selection's section is checked next; the selection's own PageSetup is
                    // used only when the selection range is null or has no sections.
                    if (app.Selection.Range != null && app.Selection.Range.Sections.Count > 0)
                    {
                        var s = app.Selection.Range.Sections[1].PageSetup;
                        if (s.Orientation == WdOrientation.wdOrientLandscape || s.PageWidth > s.PageHeight)
                            return true;
                    }
                    else if (app.Selection.PageSetup != null)
                    {
                        var s = app.Selection.PageSetup;
                        if (s.Orientation == WdOrientation.wdOrientLandscape || s.PageWidth > s.PageHeight)
                            return true;
                    }
                }
            }
            catch { }

            try
            {
                // The document's first section comes after that, and then the document PageSetup;
                // a portrait result at any earlier step falls through to the next check.
                if (doc != null && doc.Sections.Count > 0)
                {
                    var s = doc.Sections[1].PageSetup;
                    if (s.Orientation == WdOrientation.wdOrientLandscape || s.PageWidth > s.PageHeight)
                        return true;
                }
            }
            catch { }

            try
            {
                if (doc != null && doc.PageSetup != null)
                {
                    var s = doc.PageSetup;
                    if (s.Orientation == WdOrientation.wdOrientLandscape || s.PageWidth > s.PageHeight)
                        return true;
                }
            }
            catch { }

            // Reached only when no check found landscape, or when every check failed with an
            // exception.
            return false;
        }

        public static bool InsertHeaderTable(Application app, bool? forceLandscape)
        {
            // Forwards to the three-argument overload with 2 as its second argument and passes
            // forceLandscape through unchanged.
            return InsertHeaderTable(app, 2, forceLandscape);
        }
    }
}
