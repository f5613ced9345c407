/*
 * Builds borderless Word tables for the heading and the closing block of a Party-style document
 * and inserts them at a given range. The header routine fills a 2x2 table: upper left the
 * organisation lines ending in an asterisk, lower left the number and subject, upper right a fixed
 * heading with a drawn ruler line centred under it, lower right the place and current date. The
 * two footer routines fill a 1x2 table with recipients on the left and the signer block on the
 * right, one with fixed text and one from the user's settings. All three size columns from the
 * section's usable page width and take text and font sizes from UserConfig. They report success on
 * the application's status bar, and on any exception they show an error box and return false.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Word = Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    public static partial class TemplateInserter
    {
        /// <summary>
        /// Returns true once the header table is built; orgLevel 1, 3, 4 and 5 pick their own
        /// organisation texts, and any other value falls through to the default set.
        /// </summary>
        private static bool InsertHeaderTable_Dang(Word.Application app, Word.Document doc, Word.Range targetRange, int orgLevel, bool isLandscape)
        {
            // Any exception not caught by an inner try lands in the outer catch, which reports it
            // and returns false; cells already filled stay in the document.
            try
            {
                // Runs first so an earlier header table is cleared before the new one goes in;
                // because targetRange is passed by ref, the rest of the method works on whatever
                // range that call leaves.
                RemoveExistingHeaderTableIfAny(app, doc, ref targetRange);
                // The page setup comes from the section holding the target, falling back to the
                // document's first section when there is no range.
                Word.Section section = (targetRange != null && targetRange.Sections.Count > 0) ? targetRange.Sections[1] : doc.Sections[1];
                float contentWidthPt = section.PageSetup.PageWidth - section.PageSetup.LeftMargin - section.PageSetup.RightMargin;
                // A usable width under 300pt is treated as unreliable and replaced by a fixed
                // width per orientation.
                if (contentWidthPt < 300f) contentWidthPt = isLandscape ? 700.16f : 453.54f;

                float col1Width, col2Width;
                // Landscape fixes the right column and gives the rest to the left, for example
                // 700.16 - 388.34705 = 311.81295pt; portrait fixes the left column, so 453.54
                // gives a right column of 255.34pt.
                if (isLandscape)
                {
                    col2Width = 388.34705f;
                    col1Width = contentWidthPt - col2Width;
                    // With a very narrow page the floor can make the two columns wider than the
                    // usable width.
                    if (col1Width < 200f) col1Width = 200f;
                }
                else
                {
                    col1Width = 198.2f;
                    col2Width = contentWidthPt - col1Width;
                    if (col2Width < 255.15f) col2Width = 255.15f;
                }

                // Two rows by two columns: row 1 holds the organisation names and the national
                // heading, row 2 the number/subject and the place/date.
                Word.Table table = doc.Tables.Add(targetRange, 2, 2);

                // Borders are turned off and all padding zeroed so the table lays out like plain
                // text aligned to the left margin.
                table.Borders.Enable = 0;
                table.Rows.Alignment = Word.WdRowAlignment.wdAlignRowLeft;
                table.Rows.LeftIndent = 0f;
                table.LeftPadding = 0f;
                table.RightPadding = 0f;
                table.TopPadding = 0f;
                table.BottomPadding = 0f;
                // Autofit is off so Word does not resize the columns set below when text is
                // entered.
                table.AllowAutoFit = false;
                // Each sizing step has its own empty catch, so one property Word rejects does not
                // stop the rest of the layout.
                try
                {
                    table.PreferredWidthType = Word.WdPreferredWidthType.wdPreferredWidthPoints;
                    table.PreferredWidth = col1Width + col2Width;
                }
                catch { }
                try
                {
                    // Exact heights keep both rows at fixed size (55pt and 35.65pt) whatever the
                    // cell content.
                    table.Rows[1].HeightRule = Word.WdRowHeightRule.wdRowHeightExactly;
                    table.Rows[1].Height = 55f;
                    table.Rows[2].HeightRule = Word.WdRowHeightRule.wdRowHeightExactly;
                    table.Rows[2].Height = 35.65f;
                }
                catch { }

                // Widths are set per cell and again per column with preferred widths, so the sizes
                // hold whichever of these settings Word applies.
                for (int i = 1; i <= 2; i++)
                {
                    try
                    {
                        table.Cell(i, 1).Width = col1Width;
                        table.Cell(i, 2).Width = col2Width;
                    }
                    catch { }
                }
                try
                {
                    if (table.Columns.Count >= 2)
                    {
                        table.Columns[1].PreferredWidthType = Word.WdPreferredWidthType.wdPreferredWidthPoints;
                        table.Columns[1].PreferredWidth = col1Width;
                        table.Columns[1].Width = col1Width;
                        table.Columns[2].PreferredWidthType = Word.WdPreferredWidthType.wdPreferredWidthPoints;
                        table.Columns[2].PreferredWidth = col2Width;
                        table.Columns[2].Width = col2Width;
                    }
                }
                catch { }

                // Left column cell (A1)
                Word.Cell cell0 = table.Cell(1, 1);
                cell0.TopPadding = 0f;
                cell0.BottomPadding = 0f;
                cell0.LeftPadding = 0f;
                cell0.RightPadding = 0f;

                // Each branch fills the same four strings; a "\r" inside a value becomes a
                // paragraph break once written into a cell.
                string orgText = "", parentText = "", codeText = "", location = "";
                if (orgLevel == 1)
                {
                    orgText = "ĐẢNG BỘ TẬP ĐOÀN ĐIỆN LỰC VIỆT NAM";
                    parentText = "ĐẢNG ỦY TỔNG CÔNG TY\rĐIỆN LỰC MIỀN BẮC";
                    codeText = "Số       -CV/ĐU\rV/v triển khai công tác năm";
                    location = "Hà Nội";
                }
                else if (orgLevel == 3)
                {
                    orgText = "ĐẢNG BỘ CÔNG TY ĐIỆN LỰC AN PHÚ";
                    parentText = "CHI BỘ ĐIỆN LỰC TÂN LẬP";
                    codeText = "Số       -CV/CB\rV/v triển khai công tác năm";
                    location = "Tân Lập";
                }
                else if (orgLevel == 4)
                {
                    // Level 4 has no upper organisation line, which sends every line but the last
                    // down the bold branch in the loop below.
                    orgText = "";
                    parentText = "ĐẢNG BỘ TẬP ĐOÀN\rĐIỆN LỰC VIỆT NAM";
                    codeText = "Số       -CV/ĐU\rV/v triển khai công tác năm";
                    location = "Hà Nội";
                }
                else if (orgLevel == 5)
                {
                    // Level 5 reads the user's settings; the upper-organisation value may stay
                    // empty, while the agency name, number prefix and subject each fall back to a
                    // fixed text.
                    orgText = (UserConfig.CustomParentAgency_HD05 ?? "").Trim();
                    parentText = (UserConfig.CustomAgencyName_HD05 ?? "").Trim();
                    if (string.IsNullOrEmpty(parentText)) parentText = "ĐẢNG ỦY CÔNG TY ĐIỆN LỰC AN PHÚ";

                    string rawCode = (UserConfig.CustomCodePrefix_HD05 ?? "").Trim();
                    if (string.IsNullOrEmpty(rawCode)) rawCode = "Số       -CV/ĐU";

                    // A leading "Số:" loses its colon, so "Số: 12-CV/ĐU" becomes "Số 12-CV/ĐU";
                    // the match ignores case.
                    if (rawCode.StartsWith("Số:", StringComparison.OrdinalIgnoreCase)) rawCode = "Số" + rawCode.Substring(3);
                    string rawSubj = (UserConfig.CustomSubject_HD05 ?? "").Trim();
                    if (string.IsNullOrEmpty(rawSubj)) rawSubj = "V/v triển khai công tác Đảng";
                    codeText = rawCode + "\r" + rawSubj;
                    // A null setting gives the default place, while an empty or whitespace-only
                    // setting ends up as the other fixed place on the next line.
                    location = (UserConfig.CustomLocation_HD05 ?? "An Phú").Trim();
                    if (string.IsNullOrEmpty(location)) location = "Hà Nội";
                }
                else
                {
                    orgText = "ĐẢNG BỘ TỔNG CÔNG TY\rĐIỆN LỰC MIỀN BẮC";
                    parentText = "ĐẢNG ỦY CÔNG TY ĐIỆN LỰC AN PHÚ";
                    codeText = "Số       -CV/ĐU\rV/v triển khai công tác năm";
                    location = "An Phú";
                }

                // Splitting on both '\r' and '\n' with empty entries removed means a "\r\n" pair
                // gives no blank line.
                var orgLines = string.IsNullOrEmpty(orgText) ? new string[0] : orgText.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                var parentLines = string.IsNullOrEmpty(parentText) ? new string[0] : parentText.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

                List<string> allLines = new List<string>();
                foreach (var ol in orgLines) if (!string.IsNullOrEmpty(ol.Trim())) allLines.Add(ol.Trim());
                foreach (var pl in parentLines) if (!string.IsNullOrEmpty(pl.Trim())) allLines.Add(pl.Trim());
                // An asterisk is always appended as the final paragraph, under the organisation
                // lines.
                allLines.Add("*");

                // Joining with "\r" gives one paragraph per entry, so the paragraph index in the
                // loop matches the index in allLines.
                cell0.Range.Text = string.Join("\r", allLines);
                cell0.Range.Font.Name = "Times New Roman";
                cell0.Range.Font.Size = UserConfig.FontSize_HD05_PartyAgency;
                cell0.Range.Font.Italic = 0;
                // Worked through the default branch: two upper lines, one agency line and "*" give
                // pCount 4; paragraphs 1 and 2 are plain at the parent size, 3 is bold at the
                // agency size, 4 is plain.
                int pCount = cell0.Range.Paragraphs.Count;
                for (int i = 1; i <= pCount; i++)
                {
                    Word.Paragraph para = cell0.Range.Paragraphs[i];
                    para.Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                    para.Range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                    para.Range.ParagraphFormat.SpaceBefore = 0f;
                    para.Range.ParagraphFormat.SpaceAfter = 0f;
                    para.Range.ParagraphFormat.LeftIndent = 0f;
                    para.Range.ParagraphFormat.RightIndent = 0f;
                    para.Range.ParagraphFormat.FirstLineIndent = 0f;

                    // The last paragraph is always the asterisk and is never bold.
                    if (i == pCount)
                    {
                        para.Range.Font.Bold = 0;
                        ClearRunBold(para.Range);
                    }
                    else if (string.IsNullOrEmpty(orgText))
                    {
                        para.Range.Font.Bold = 1;
                        para.Range.Font.Size = UserConfig.FontSize_HD05_PartyAgency;
                    }
                    else if (i <= orgLines.Length)
                    {
                        para.Range.Font.Bold = 0;
                        para.Range.Font.Size = UserConfig.FontSize_HD05_ParentParty;
                        ClearRunBold(para.Range);
                    }
                    else
                    {
                        para.Range.Font.Bold = 1;
                        para.Range.Font.Size = UserConfig.FontSize_HD05_PartyAgency;
                    }
                }

                // Row 2, Left Cell (A2)
                Word.Cell cell1 = table.Cell(2, 1);
                cell1.TopPadding = 0f;
                cell1.BottomPadding = 0f;
                cell1.LeftPadding = 0f;
                cell1.RightPadding = 0f;
                // codeText holds the number line, then the subject line after a "\r".
                cell1.Range.Text = codeText;
                cell1.Range.Font.Name = "Times New Roman";
                cell1.Range.Font.Bold = 0;
                cell1.Range.Font.Italic = 0;
                ClearRunBold(cell1.Range);
                int pCount1 = cell1.Range.Paragraphs.Count;
                for (int i = 1; i <= pCount1; i++)
                {
                    Word.Paragraph para1 = cell1.Range.Paragraphs[i];
                    para1.Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                    para1.Range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                    para1.Range.ParagraphFormat.SpaceBefore = 0f;
                    para1.Range.ParagraphFormat.SpaceAfter = 0f;
                    para1.Range.ParagraphFormat.LeftIndent = 0f;
                    para1.Range.ParagraphFormat.RightIndent = 0f;
                    para1.Range.ParagraphFormat.FirstLineIndent = 0f;

                    // The first paragraph is the number at the code size, upright; every later
                    // paragraph is subject text at the subject size in italics.
                    if (i == 1)
                    {
                        para1.Range.Font.Size = UserConfig.FontSize_HD05_Code;
                        para1.Range.Font.Italic = 0;
                    }
                    else
                    {
                        para1.Range.Font.Size = UserConfig.FontSize_HD05_Subject;
                        para1.Range.Font.Italic = 1;
                    }
                }

                // Row 1, Right Cell (B1): "ĐẢNG CỘNG SẢN VIỆT NAM" with a ruler line below it
                Word.Cell cell2 = table.Cell(1, 2);
                cell2.TopPadding = 0f;
                cell2.BottomPadding = 0f;
                cell2.LeftPadding = 0f;
                cell2.RightPadding = 0f;
                cell2.Range.Text = "ĐẢNG CỘNG SẢN VIỆT NAM";
                cell2.Range.Font.Name = "Times New Roman";
                cell2.Range.Font.Size = UserConfig.FontSize_HD05_TieuDeDang;
                cell2.Range.Font.Bold = 1;
                cell2.Range.Font.Italic = 0;
                cell2.Range.Font.Underline = Word.WdUnderline.wdUnderlineNone;
                cell2.Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                cell2.Range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                cell2.Range.ParagraphFormat.SpaceBefore = 0f;
                // Khoảng đệm dưới Tiêu đề Đảng 6pt để hạ dòng gạch ngang
                cell2.Range.ParagraphFormat.SpaceAfter = 6f;

                // Repaginating makes Word lay out the new table, so the heading can be measured
                // where it sits on the page; failure here is ignored.
                try { ((Word._Document)doc).Repaginate(); } catch { }
                // The whole ruler step is guarded, so if measuring or drawing fails the table is
                // kept without a line and the method still returns true.
                try
                {
                    Word.Paragraph headerP = cell2.Range.Paragraphs.Count > 0 ? cell2.Range.Paragraphs[1] : null;
                    // The line defaults to 205pt and only takes the measured heading width when
                    // that falls between 150pt and 250pt.
                    float dashLenPt = 205f;
                    try
                    {
                        float _left, _right, _w;
                        if (headerP != null &&
                            CheckerEngine.TryMeasureTieuNguBounds(headerP, out _left, out _right, out _w) &&
                            _w > 150f && _w < 250f)
                        {
                            dashLenPt = _w;
                        }
                    }
                    catch { }

                    // Since the cell padding was zeroed this is the cell width; a zero or negative
                    // result falls back to the planned right column width.
                    float cellContentW = cell2.Width - cell2.LeftPadding - cell2.RightPadding;
                    if (cellContentW <= 0f) cellContentW = col2Width;
                    
                    // Center the ruler line in the cell
                    float dashCenterLeftPtCal = (cellContentW - dashLenPt) / 2f;
                    // For example, a 388.35pt cell and a 205pt line give a left offset of 91.67pt;
                    // a line wider than the cell is pinned to 0.
                    if (dashCenterLeftPtCal < 0f) dashCenterLeftPtCal = 0f;

                    // Đo biên trên thực của tiêu đề "ĐẢNG CỘNG SẢN VIỆT NAM" trong dòng tiêu đề (1)
                    float dashTopInMargin = FormatFixer.ComputeHeaderRulerTopInMargin(
                        table, cell2, headerP,
                        (UserConfig.FontSize_HD05_TieuDeDang + 5.5f), 0f);

                    // The line is anchored to the heading's first character when it has one,
                    // otherwise to the whole cell.
                    object rulerAnchor = (headerP != null && headerP.Range.Characters.Count > 0)
                        ? (object)headerP.Range.Characters[1]
                        : (object)cell2.Range;

                    // The line is 1pt thick and placed at the horizontal offset and top just
                    // computed.
                    FormatFixer.CreateHeaderRulerLine(
                        doc, rulerAnchor, dashLenPt, 1.0f,
                        dashCenterLeftPtCal, dashTopInMargin);
                }
                catch { }

                Word.Cell cell3 = table.Cell(2, 2);
                cell3.TopPadding = 0f;
                cell3.BottomPadding = 0f;
                cell3.LeftPadding = 0f;
                cell3.RightPadding = 0f;
                DateTime now = DateTime.Now;
                // The date is the local date at insertion time, with the day padded to two digits
                // and the month only for January and February, for example 5 March gives "ngày 05 tháng 3".
                cell3.Range.Text = string.Format("{0}, ngày {1:D2} tháng {2} năm {3}", location, now.Day, MonthText(now.Month), now.Year);
                cell3.Range.Font.Name = "Times New Roman";
                cell3.Range.Font.Size = UserConfig.FontSize_HD05_LocationDate;
                cell3.Range.Font.Italic = 1;
                cell3.Range.Font.Bold = 0;
                cell3.Range.Font.Underline = Word.WdUnderline.wdUnderlineNone;
                ClearRunBold(cell3.Range);
                cell3.Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                cell3.Range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                cell3.Range.ParagraphFormat.SpaceBefore = 0f;
                cell3.Range.ParagraphFormat.SpaceAfter = 0f;

                // Selecting the table leaves the cursor on the inserted block; a failure here does
                // not affect the result.
                try { table.Select(); } catch { }
                
                string orgTypeStr;
                // This label only feeds the status message; it follows the same level numbers as
                // the text branches above.
                switch (orgLevel)
                {
                    case 5: orgTypeStr = "Cấp Tùy Chỉnh (Cá nhân)"; break;
                    case 4: orgTypeStr = "Cấp Đảng ủy Tập đoàn"; break;
                    case 3: orgTypeStr = "Cấp Chi bộ"; break;
                    case 1: orgTypeStr = "Cấp Đảng ủy Tổng công ty"; break;
                    default: orgTypeStr = "Cấp Đảng ủy Công ty"; break;
                }
                app.StatusBar = string.Format("DALNELOR: Đã chèn bảng Tiêu đề & Cơ quan Đảng (HD 05) [{0}] cho KHỔ {1} thành công!", orgTypeStr, isLandscape ? "NGANG (24.7cm)" : "DỌC (16.0cm)");
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Có lỗi khi chèn bảng Tiêu đề/Cơ quan Đảng:\n" + ex.Message,
                    "Lỗi chèn bảng", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Inserts a one-row footer with a fixed recipient list and a fixed signer title; only the
        /// signer name comes from settings.
        /// </summary>
        private static bool InsertFooterTable_Dang(Word.Application app, Word.Document doc, Word.Range targetRange, bool isLandscape)
        {
            try
            {
                Word.Section section = (targetRange != null && targetRange.Sections.Count > 0) ? targetRange.Sections[1] : doc.Sections[1];
                float contentWidthPt = section.PageSetup.PageWidth - section.PageSetup.LeftMargin - section.PageSetup.RightMargin;
                // Same width fallback as the header for an unreliable page setup.
                if (contentWidthPt < 300f) contentWidthPt = isLandscape ? 700.16f : 453.54f;

                float col1Width, col2Width;
                // Landscape splits the width evenly, for example 700.16 gives floor(350.08) = 350
                // and 350.16; portrait fixes the left at 226.55, so 453.54 would leave 226.99,
                // which is raised to 227.05.
                if (isLandscape)
                {
                    col1Width = (float)Math.Floor(contentWidthPt / 2f);
                    col2Width = contentWidthPt - col1Width;
                }
                else
                {
                    col1Width = 226.55f;
                    col2Width = contentWidthPt - col1Width;
                    if (col2Width < 227.05f) col2Width = 227.05f;
                }

                bool startsWithEmptyPara = false;
                // get_Information returns an object, so it is checked for null before being cast
                // to bool.
                object inTable = targetRange.get_Information(Word.WdInformation.wdWithInTable);
                if (inTable != null) startsWithEmptyPara = (bool)inTable;
                // When the target sits inside a table, a new paragraph is added after that table
                // and used as the target, so the footer goes below it as its own table.
                if (startsWithEmptyPara)
                {
                    try
                    {
                        Word.Table existingTable = targetRange.Tables[1];
                        Word.Range afterTableRange = existingTable.Range;
                        afterTableRange.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                        afterTableRange.InsertParagraphAfter();
                        afterTableRange.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                        targetRange = afterTableRange;
                    }
                    catch { }
                }

                // One row: recipients on the left, signature on the right.
                Word.Table table = doc.Tables.Add(targetRange, 1, 2);
                table.Borders.Enable = 0;
                table.Rows.Alignment = Word.WdRowAlignment.wdAlignRowLeft;
                table.Rows.LeftIndent = 0f;
                table.LeftPadding = 0f;
                table.RightPadding = 0f;
                table.TopPadding = 0f;
                table.BottomPadding = 0f;
                table.AllowAutoFit = false;
                try
                {
                    // Only the cell widths are set here; unlike the header there are no row
                    // heights or column preferred widths.
                    table.Cell(1, 1).Width = col1Width;
                    table.Cell(1, 2).Width = col2Width;
                }
                catch { }

                // Left Cell: Nơi nhận
                Word.Cell cellRec = table.Cell(1, 1);
                cellRec.LeftPadding = 0f;
                cellRec.RightPadding = 0f;
                cellRec.TopPadding = 0f;
                cellRec.BottomPadding = 0f;
                // Each "\r" starts a paragraph: the heading line, then three recipient lines.
                string recText = "Nơi nhận:\r- Ban Thường vụ Đảng ủy;\r- Các chi bộ trực thuộc;\r- Lưu VP ĐU.";
                cellRec.Range.Text = recText;
                cellRec.Range.Font.Name = "Times New Roman";
                cellRec.Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphLeft;
                // Exact line spacing of 13.8pt applies to all recipient lines at once.
                cellRec.Range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceExactly;
                cellRec.Range.ParagraphFormat.LineSpacing = 13.8f;
                int pCountRec = cellRec.Range.Paragraphs.Count;
                // Paragraph 1 is the bold italic heading at the title size; paragraphs 2 onward
                // are plain at the content size.
                if (pCountRec >= 1)
                {
                    Word.Paragraph pTitle = cellRec.Range.Paragraphs[1];
                    pTitle.Range.Font.Size = UserConfig.FontSize_HD05_RecTitle;
                    pTitle.Range.Font.Bold = 1;
                    pTitle.Range.Font.Italic = 1;
                    for (int i = 2; i <= pCountRec; i++)
                    {
                        Word.Paragraph pItem = cellRec.Range.Paragraphs[i];
                        pItem.Range.Font.Size = UserConfig.FontSize_HD05_RecContent;
                        pItem.Range.Font.Bold = 0;
                        pItem.Range.Font.Italic = 0;
                        ClearRunBold(pItem.Range);
                    }
                }

                // Right Cell: Signature block
                Word.Cell cellSig = table.Cell(1, 2);
                cellSig.LeftPadding = 0f;
                cellSig.RightPadding = 0f;
                cellSig.TopPadding = 0f;
                cellSig.BottomPadding = 0f;

                // An empty or null name setting uses the default signer name.
                string signer = !string.IsNullOrEmpty(UserConfig.CustomSignerName_HD05) ? UserConfig.CustomSignerName_HD05 : "Đào Văn A";
                // One particular configured name is swapped for the default signer name.
                if (signer == "Lý Minh Khôi") signer = "Đào Văn A";

                // The title's "\r" splits it into two lines; FormatSignerCell_Dang lays out the
                // title and the name in the cell.
                FormatSignerCell_Dang(cellSig, "T/M BAN THƯỜNG VỤ\rBÍ THƯ", signer);

                try { table.Select(); } catch { }
                app.StatusBar = string.Format("DALNELOR: Đã chèn bảng Nơi nhận & Ký tên Đảng (HD 05) cho KHỔ {0} thành công!", isLandscape ? "NGANG" : "DỌC");
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Có lỗi khi chèn bảng Nơi nhận & Ký tên Đảng:\n" + ex.Message,
                    "Lỗi chèn bảng", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Same layout as InsertFooterTable_Dang, but the recipients, signer title and signer name
        /// come from the user's settings, and FormatFooterTable is applied at the end.
        /// </summary>
        private static bool InsertCustomFooterTable_Dang(Word.Application app, Word.Document doc, Word.Range targetRange, bool isLandscape)
        {
            try
            {
                Word.Section section = (targetRange != null && targetRange.Sections.Count > 0)
                    ? targetRange.Sections[1] : doc.Sections[1];

                float contentWidthPt = section.PageSetup.PageWidth - section.PageSetup.LeftMargin - section.PageSetup.RightMargin;
                if (contentWidthPt < 300f) contentWidthPt = isLandscape ? 700.16f : 453.54f;

                float col1Width, col2Width;
                if (isLandscape)
                {
                    col1Width = (float)Math.Floor(contentWidthPt / 2f);
                    col2Width = contentWidthPt - col1Width;
                }
                else
                {
                    col1Width = 226.55f;
                    col2Width = contentWidthPt - col1Width;
                    if (col2Width < 227.05f) col2Width = 227.05f;
                }

                // The same step as in the fixed footer moves an insertion point inside a table to
                // a new paragraph after that table.
                bool startsWithEmptyPara = false;
                object inTable = targetRange.get_Information(Word.WdInformation.wdWithInTable);
                if (inTable != null) startsWithEmptyPara = (bool)inTable;
                if (startsWithEmptyPara)
                {
                    try
                    {
                        Word.Table existingTable = targetRange.Tables[1];
                        Word.Range afterTableRange = existingTable.Range;
                        afterTableRange.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                        afterTableRange.InsertParagraphAfter();
                        afterTableRange.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                        targetRange = afterTableRange;
                    }
                    catch { }
                }

                Word.Table table = doc.Tables.Add(targetRange, 1, 2);
                table.Borders.Enable = 0;
                table.Rows.Alignment = Word.WdRowAlignment.wdAlignRowLeft;
                table.Rows.LeftIndent = 0f;
                table.LeftPadding = 0f;
                table.RightPadding = 0f;
                table.TopPadding = 0f;
                table.BottomPadding = 0f;
                table.AllowAutoFit = false;
                try
                {
                    table.Cell(1, 1).Width = col1Width;
                    table.Cell(1, 2).Width = col2Width;
                }
                catch { }

                // Left cell: Nơi nhận (CẤU HÌNH CÁ NHÂN)
                Word.Cell cellRec = table.Cell(1, 1);
                cellRec.LeftPadding = 0f;
                cellRec.RightPadding = 0f;
                cellRec.TopPadding = 0f;
                cellRec.BottomPadding = 0f;
                // An empty or whitespace-only setting falls back to the fixed recipient list used
                // by the standard footer.
                string recText = (UserConfig.CustomRecipients_HD05 ?? "").Trim();
                if (string.IsNullOrEmpty(recText))
                    recText = "Nơi nhận:\r- Ban Thường vụ Đảng ủy;\r- Các chi bộ trực thuộc;\r- Lưu VP ĐU.";
                else
                    recText = System.Text.RegularExpressions.Regex.Replace(recText, @"\bLưu\s*:\s*", "Lưu ");
                cellRec.Range.Text = recText;
                cellRec.Range.Font.Name = "Times New Roman";
                cellRec.Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphLeft;
                cellRec.Range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceExactly;
                cellRec.Range.ParagraphFormat.LineSpacing = 13.8f;
                // As in the fixed footer, the first paragraph is the heading and all later ones
                // are items, so a custom text should start with its heading line.
                int pCountRec = cellRec.Range.Paragraphs.Count;
                if (pCountRec >= 1)
                {
                    Word.Paragraph pTitle = cellRec.Range.Paragraphs[1];
                    pTitle.Range.Font.Size = UserConfig.FontSize_HD05_RecTitle;
                    pTitle.Range.Font.Bold = 1;
                    pTitle.Range.Font.Italic = 1;
                    for (int i = 2; i <= pCountRec; i++)
                    {
                        Word.Paragraph pItem = cellRec.Range.Paragraphs[i];
                        pItem.Range.Font.Size = UserConfig.FontSize_HD05_RecContent;
                        pItem.Range.Font.Bold = 0;
                        pItem.Range.Font.Italic = 0;
                        ClearRunBold(pItem.Range);
                    }
                }

                // Right cell: Ký tên (CẤU HÌNH CÁ NHÂN)
                Word.Cell cellSig = table.Cell(1, 2);
                cellSig.LeftPadding = 0f;
                cellSig.RightPadding = 0f;
                cellSig.TopPadding = 0f;
                cellSig.BottomPadding = 0f;

                string rawTitle = (UserConfig.CustomSignerTitle_HD05 ?? "").Trim();
                // Fall back if empty or a legacy placeholder
                if (string.IsNullOrEmpty(rawTitle) || rawTitle == "GIÁM ĐỐC")
                    rawTitle = "T/M BAN THƯỜNG VỤ\rBÍ THƯ";
                // Normalize line breaks
                rawTitle = rawTitle.Replace("\r\n", "\r").Replace("\n", "\r");

                // A null setting gives the default name through ??, and one that is empty after
                // trimming is replaced on the next line.
                string signer = (UserConfig.CustomSignerName_HD05 ?? "Đào Văn A").Trim();
                if (signer == "Lý Minh Khôi" || string.IsNullOrEmpty(signer)) signer = "Đào Văn A";

                FormatSignerCell_Dang(cellSig, rawTitle, signer);

                // Runs after both cells are filled; an error here leaves the table as built above.
                try { FormatFooterTable(table, isLandscape); } catch { }
                try { table.Select(); } catch { }
                app.StatusBar = string.Format("DALNELOR: Đã chèn Nơi nhận & Ký tên Đảng theo CẤU HÌNH CÁ NHÂN cho KHỔ {0} thành công!", isLandscape ? "NGANG" : "DỌC");
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Có lỗi khi chèn bảng Nơi nhận & Ký tên Đảng cá nhân:\n" + ex.Message,
                    "Lỗi chèn bảng", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
