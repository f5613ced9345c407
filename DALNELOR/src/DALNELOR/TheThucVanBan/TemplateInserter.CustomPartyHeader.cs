/*
 * Builds three Word blocks at the current selection of the active document through Office Interop:
 * a borderless 2×2 header table, a title with an optional subject line, and a borderless 1×2
 * signature table. Each method works from app.Selection.Range, so the caller must place the cursor
 * before calling. Each returns false when no Application or no open document is given, or when an
 * exception reaches its outer catch. Nothing inserted before that point is rolled back. Many
 * single steps sit in empty catches, so their failure is ignored and the method can still return
 * true. The header and signature methods select their new table at the end.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    public static partial class TemplateInserter
    {
        /// <summary>
        /// Builds the header as two rows and two columns. Left column: the issuing body and the
        /// number line. Right column: the fixed heading and the place and date. Any size of zero or
        /// less falls back to its default, so passing 0 means "use the default".
        /// </summary>
        public static bool InsertCustomPartyHeader(Application app, string parentParty, string partyName, string codePrefix, string location, float parentSize = 14f, float partySize = 14f, float codeSize = 13f, float locationSize = 13f)
        {
            if (app == null || app.Documents.Count == 0) return false;
            Document doc = app.ActiveDocument;
            
            try
            {
                if (parentSize <= 0f) parentSize = 14f;
                if (partySize <= 0f) partySize = 14f;
                if (codeSize <= 0f) codeSize = 13f;
                if (locationSize <= 0f) locationSize = 13f;

                // The selection range is passed by ref to RemoveExistingHeaderTableIfAny. The
                // table is added at whatever range that call leaves, not necessarily the original
                // selection.
                Range range = app.Selection.Range;
                bool isLandscape = DetectIsLandscape(app, doc, range);
                RemoveExistingHeaderTableIfAny(app, doc, ref range);

                // Tìm trang giấy và khổ
                Section sec = (range != null && range.Sections.Count > 0) ? range.Sections[1] : doc.Sections[1];
                // Width of the printable area in points: page width minus left and right margins
                // of the section holding the range, or of the first section if none is found.
                float pageWidth = sec.PageSetup.PageWidth - sec.PageSetup.LeftMargin - sec.PageSetup.RightMargin;

                // Cột phải: khổ ngang cố định 388.34705, khổ dọc = vùng in - 198.2 (tối thiểu 255.15); cột trái = phần còn lại
                float colWidthMin = 255.15f;
                // Worked example in portrait with 453.6 pt of printable width: right = 453.6 −
                // 198.2 = 255.4, which is above the minimum, so left = 198.2. With 440 pt: 440 −
                // 198.2 = 241.8 is below 255.15, so right becomes 255.15 and left 184.85. The
                // minimum applies only in portrait.
                float colWidthR = isLandscape ? 388.34705f : (pageWidth - 198.2f);
                if (colWidthR < colWidthMin && !isLandscape) colWidthR = colWidthMin;
                float colWidthL = pageWidth - colWidthR;

                // The new table replaces the range's content. Borders, row indent and all paddings
                // are zeroed, and autofit is turned off so Word keeps the computed column widths
                // instead of resizing to the text.
                Table tbl = doc.Tables.Add(range, 2, 2);
                tbl.Borders.Enable = 0;
                tbl.Rows.Alignment = WdRowAlignment.wdAlignRowLeft;
                tbl.Rows.LeftIndent = 0f;
                tbl.LeftPadding = 0f;
                tbl.RightPadding = 0f;
                tbl.TopPadding = 0f;
                tbl.BottomPadding = 0f;
                tbl.AllowAutoFit = false;
                try 
                { 
                    // Cấu hình chiều rộng bảng theo điểm (wdPreferredWidthPoints = 3)
                    tbl.PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints; 
                    // The preferred width is the sum of both columns, which equals the printable
                    // width. A failure here is ignored and the per-cell widths below still apply.
                    tbl.PreferredWidth = colWidthL + colWidthR; 
                } catch { }

                try 
                {
                    // Widths are set per cell in both rows so the two rows line up. If any
                    // assignment throws, the later ones are skipped.
                    tbl.Cell(1, 1).Width = colWidthL;
                    tbl.Cell(1, 2).Width = colWidthR;
                    tbl.Cell(2, 1).Width = colWidthL;
                    tbl.Cell(2, 2).Width = colWidthR;
                } 
                catch { }

                // Ô trái: Cơ quan chủ quản (Font TNR 14 Bold UPPER, cách mép trên 0, và dòng trắng *)
                Cell cellLeft = tbl.Cell(1, 1);
                cellLeft.LeftPadding = 0f;
                cellLeft.RightPadding = 0f;
                cellLeft.TopPadding = 0f;
                cellLeft.BottomPadding = 0f;
                
                // Each "\r" in the cell text starts a new paragraph, and the Paragraphs[n] indexes
                // below depend on that count. Without a parent body there are two paragraphs: the
                // bold upper-cased party name, then a non-bold "*". With a parent body there are
                // three: the parent body (not bold), the party name (bold), then "*". A null
                // partyName becomes an empty line.
                if (string.IsNullOrEmpty(parentParty))
                {
                    // Không có cơ quan chủ quản
                    cellLeft.Range.Text = (partyName ?? "").ToUpper() + "\r*";
                    cellLeft.Range.Paragraphs[1].Range.Font.Bold = 1;
                    cellLeft.Range.Paragraphs[1].Range.Font.Size = partySize;
                    cellLeft.Range.Paragraphs[2].Range.Font.Bold = 0;
                    ClearRunBold(cellLeft.Range.Paragraphs[2].Range);
                }
                else
                {
                    // Có 2 cấp
                    cellLeft.Range.Text = parentParty.ToUpper() + "\r" + (partyName ?? "").ToUpper() + "\r*";
                    cellLeft.Range.Paragraphs[1].Range.Font.Bold = 0;
                    cellLeft.Range.Paragraphs[1].Range.Font.Size = parentSize;
                    ClearRunBold(cellLeft.Range.Paragraphs[1].Range);
                    cellLeft.Range.Paragraphs[2].Range.Font.Bold = 1;
                    cellLeft.Range.Paragraphs[2].Range.Font.Size = partySize;
                    cellLeft.Range.Paragraphs[3].Range.Font.Bold = 0;
                    ClearRunBold(cellLeft.Range.Paragraphs[3].Range);
                }

                // Applied to the whole cell after the per-paragraph settings. It changes only font
                // name, alignment, spacing and indents, so the bold and size values set above
                // remain.
                cellLeft.Range.Font.Name = "Times New Roman";
                cellLeft.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                cellLeft.Range.ParagraphFormat.SpaceBefore = 0f;
                cellLeft.Range.ParagraphFormat.SpaceAfter = 0f;
                cellLeft.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                cellLeft.Range.ParagraphFormat.LeftIndent = 0f;
                cellLeft.Range.ParagraphFormat.RightIndent = 0f;
                cellLeft.Range.ParagraphFormat.FirstLineIndent = 0f;

                // Ô trái hàng 2: Số: NQ/...
                Cell cellLeft2 = tbl.Cell(2, 1);
                cellLeft2.LeftPadding = 0f;
                cellLeft2.RightPadding = 0f;
                cellLeft2.TopPadding = 0f;
                cellLeft2.BottomPadding = 0f;
                
                // Đảm bảo viết đúng số văn bản ban hành
                string finalCodePrefix = (codePrefix ?? "").Trim();
                if (finalCodePrefix.StartsWith("Số:", StringComparison.OrdinalIgnoreCase))
                {
                    finalCodePrefix = finalCodePrefix.Substring(3).Trim();
                }
                else if (finalCodePrefix.StartsWith("Số", StringComparison.OrdinalIgnoreCase))
                {
                    finalCodePrefix = finalCodePrefix.Substring(2).Trim();
                }
                if (finalCodePrefix.StartsWith("-"))
                {
                    // TrimStart removes every leading hyphen, not just one, so "--05" also becomes
                    // "05".
                    finalCodePrefix = finalCodePrefix.TrimStart('-');
                }
                if (string.IsNullOrEmpty(finalCodePrefix))
                {
                    finalCodePrefix = "NQ/...";
                }

                cellLeft2.Range.Text = "Số       -" + finalCodePrefix;
                cellLeft2.Range.Font.Name = "Times New Roman";
                cellLeft2.Range.Font.Size = codeSize;
                cellLeft2.Range.Font.Bold = 0;
                ClearRunBold(cellLeft2.Range);
                cellLeft2.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                cellLeft2.Range.ParagraphFormat.SpaceBefore = 0f;
                cellLeft2.Range.ParagraphFormat.SpaceAfter = 0f;
                cellLeft2.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                cellLeft2.Range.ParagraphFormat.LeftIndent = 0f;
                cellLeft2.Range.ParagraphFormat.RightIndent = 0f;
                cellLeft2.Range.ParagraphFormat.FirstLineIndent = 0f;

                // Ô phải hàng 1: Quốc hiệu in hoa đậm cách khít 0
                Cell cellRight1 = tbl.Cell(1, 2);
                cellRight1.LeftPadding = 0f;
                cellRight1.RightPadding = 0f;
                cellRight1.TopPadding = 0f;
                cellRight1.BottomPadding = 0f;
                // The right column's first row is fixed text, bold, 15 pt. It has 6 pt after it,
                // unlike the other cells, which use 0.
                cellRight1.Range.Text = "ĐẢNG CỘNG SẢN VIỆT NAM";
                cellRight1.Range.Font.Name = "Times New Roman";
                cellRight1.Range.Font.Size = 15f;
                cellRight1.Range.Font.Bold = 1;
                cellRight1.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                cellRight1.Range.ParagraphFormat.SpaceBefore = 0f;
                cellRight1.Range.ParagraphFormat.SpaceAfter = 6f;
                cellRight1.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                cellRight1.Range.ParagraphFormat.LeftIndent = 0f;
                cellRight1.Range.ParagraphFormat.RightIndent = 0f;
                cellRight1.Range.ParagraphFormat.FirstLineIndent = 0f;

                // Ô phải hàng 2: Địa điểm - ngày tháng năm
                Cell cellRight2 = tbl.Cell(2, 2);
                cellRight2.LeftPadding = 0f;
                cellRight2.RightPadding = 0f;
                cellRight2.TopPadding = 0f;
                cellRight2.BottomPadding = 0f;
                // The date is taken when the block is inserted. The day is padded to two digits,
                // the month only for January and February, so day 5 of month 3 reads "ngày 05 tháng 3".
                DateTime now = DateTime.Now;
                // A null or empty location is shown as "...", so the place slot is never blank.
                string finalLocation = string.IsNullOrEmpty(location) ? "..." : location;
                // The day is formatted with D2. The month goes through MonthText. Only this cell
                // is italic.
                cellRight2.Range.Text = string.Format("{0}, ngày {1:D2} tháng {2} năm {3}", finalLocation, now.Day, MonthText(now.Month), now.Year);
                cellRight2.Range.Font.Name = "Times New Roman";
                cellRight2.Range.Font.Size = locationSize;
                cellRight2.Range.Font.Italic = 1;
                cellRight2.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                cellRight2.Range.ParagraphFormat.SpaceBefore = 0f;
                cellRight2.Range.ParagraphFormat.SpaceAfter = 0f;
                cellRight2.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                cellRight2.Range.ParagraphFormat.LeftIndent = 0f;
                cellRight2.Range.ParagraphFormat.RightIndent = 0f;
                cellRight2.Range.ParagraphFormat.FirstLineIndent = 0f;

                // Rà soát và vẽ bổ sung đường kẻ ngang trong bảng tiêu đề
                try
                {
                    // Runs after all four cells are filled, so it sees the final table. Any
                    // exception is swallowed and the header is still reported as inserted.
                    FormatFixer.FixHeaderTableLines(doc, tbl);
                }
                catch { }

                // Chọn bảng vừa chèn
                try
                {
                    // Selecting the table leaves the cursor on the new header for the next
                    // command.
                    tbl.Select();
                }
                catch { }

                return true;
            }
            catch
            {
                // Returns false on any failure after the early checks. A table already added at
                // that point stays in the document.
                return false;
            }
        }

        /// <summary>
        /// Writes an upper-cased title paragraph and, when subjectText is not empty, a subject
        /// paragraph below it. A null titleName throws at ToUpper and the method returns false.
        /// </summary>
        public static bool InsertDocTitleAndSubject(Application app, string titleName, string subjectText)
        {
            if (app == null || app.Documents.Count == 0) return false;
            try
            {
                Document doc = app.ActiveDocument;
                Selection selection = app.Selection;
                Range range = selection.Range;

                // If the cursor is inside a table, the range is moved to just after that table. It
                // collapses to the table's end, adds a paragraph there, and collapses again, so
                // the title goes into a new paragraph below the table instead of into a cell.
                object inTable = range.get_Information(WdInformation.wdWithInTable);
                if (inTable != null && (bool)inTable)
                {
                    Table tbl = range.Tables[1];
                    range = tbl.Range;
                    range.Collapse(WdCollapseDirection.wdCollapseEnd);
                    range.InsertParagraphAfter();
                    range.Collapse(WdCollapseDirection.wdCollapseEnd);
                }

                // Đảm bảo đoạn văn trống sau bảng hoặc trước bảng được định dạng căn giữa Times New Roman
                range.Text = titleName.ToUpper() + "\r";
                range.Font.Name = "Times New Roman";
                // The comparison is case-insensitive and made on the text as given. Only the title
                // "QUYẾT ĐỊNH" takes UserConfig.FontSize_ND30_QuyetDinh; every other title uses 14
                // pt.
                range.Font.Size = titleName.Equals("QUYẾT ĐỊNH", StringComparison.OrdinalIgnoreCase) ? UserConfig.FontSize_ND30_QuyetDinh : 14f;
                range.Font.Bold = 1;
                range.Font.Italic = 0;
                range.Font.Underline = WdUnderline.wdUnderlineNone;
                range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                range.ParagraphFormat.LeftIndent = 0f;
                range.ParagraphFormat.RightIndent = 0f;
                range.ParagraphFormat.FirstLineIndent = 0f;
                range.ParagraphFormat.SpaceBefore = 6f;
                range.ParagraphFormat.SpaceAfter = 3f;
                range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;

                // Chèn đoạn V/v in đậm nghiêng
                if (!string.IsNullOrEmpty(subjectText))
                {
                    // Duplicate gives an independent range, so collapsing it leaves the title
                    // range unchanged. Collapsing to the end places the subject after the title's
                    // paragraph mark. The subject keeps its own casing and is set bold italic at
                    // 13 pt.
                    Range subjectRange = range.Duplicate;
                    subjectRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                    subjectRange.Text = subjectText + "\r";
                    subjectRange.Font.Name = "Times New Roman";
                    subjectRange.Font.Size = 13f;
                    subjectRange.Font.Bold = 1;
                    subjectRange.Font.Italic = 1;
                    subjectRange.Font.Underline = WdUnderline.wdUnderlineNone;
                    subjectRange.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                    subjectRange.ParagraphFormat.LeftIndent = 0f;
                    subjectRange.ParagraphFormat.RightIndent = 0f;
                    subjectRange.ParagraphFormat.FirstLineIndent = 0f;
                    subjectRange.ParagraphFormat.SpaceBefore = 0f;
                    subjectRange.ParagraphFormat.SpaceAfter = 6f;
                    subjectRange.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Builds a one-row signature table: the recipients list on the left and the signer block
        /// on the right. Any size of zero or less falls back to its default.
        /// </summary>
        public static bool InsertCustomSignature(Application app, string noiNhanText, string signerTitle, string signerName, float titleSize = 14f, float nameSize = 14f, float noiNhanTitleSize = 12f, float noiNhanContentSize = 11f)
        {
            if (app == null || app.Documents.Count == 0) return false;
            try
            {
                if (titleSize <= 0f) titleSize = 14f;
                if (nameSize <= 0f) nameSize = 14f;
                if (noiNhanTitleSize <= 0f) noiNhanTitleSize = 12f;
                if (noiNhanContentSize <= 0f) noiNhanContentSize = 11f;

                Document doc = app.ActiveDocument;
                Range range = app.Selection.Range;
                bool isLandscape = DetectIsLandscape(app, doc, range);

                // Chiều rộng cột theo quy chuẩn Mẫu 02: 
                float colWidthLeft = isLandscape ? 350.07928f : 226.55f; // Bên trái "Nơi nhận"
                float colWidthRight = isLandscape ? 350.07928f : 227.05f; // Bên phải "Quyền hạn"

                Table tbl = doc.Tables.Add(range, 1, 2);
                tbl.Borders.Enable = 0;
                tbl.Rows.Alignment = WdRowAlignment.wdAlignRowLeft;
                tbl.Rows.LeftIndent = 0f;
                tbl.LeftPadding = 0f;
                tbl.RightPadding = 0f;
                tbl.TopPadding = 0f;
                tbl.BottomPadding = 0f;
                tbl.AllowAutoFit = false;

                try
                {
                    tbl.Cell(1, 1).Width = colWidthLeft;
                    tbl.Cell(1, 2).Width = colWidthRight;
                }
                catch { }

                // Ô trái: Nơi nhận
                Cell cellNoiNhan = tbl.Cell(1, 1);
                cellNoiNhan.LeftPadding = 0f;
                cellNoiNhan.RightPadding = 0f;
                cellNoiNhan.TopPadding = 0f;
                cellNoiNhan.BottomPadding = 0f;

                // Null or empty recipient text is replaced by two default lines. Otherwise the
                // text is trimmed, and each "\r" in it becomes its own paragraph under the "Nơi
                // nhận:" line.
                string safeContent = string.IsNullOrEmpty(noiNhanText) ? "- Như trên;\r- Lưu: VT." : noiNhanText.Trim();
                cellNoiNhan.Range.Text = "Nơi nhận:\r" + safeContent;
                cellNoiNhan.Range.Font.Name = "Times New Roman";
                cellNoiNhan.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                // Cell-wide defaults are set first. The first paragraph and the remaining
                // paragraphs then get their own size, bold and italic.
                cellNoiNhan.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceMultiple;
                cellNoiNhan.Range.ParagraphFormat.LineSpacing = 13.8f;
                cellNoiNhan.Range.ParagraphFormat.SpaceBefore = 0f;
                cellNoiNhan.Range.ParagraphFormat.SpaceAfter = 0f;
                cellNoiNhan.Range.ParagraphFormat.LeftIndent = 0f;
                cellNoiNhan.Range.ParagraphFormat.RightIndent = 0f;
                cellNoiNhan.Range.ParagraphFormat.FirstLineIndent = 0f;

                // Dòng 1: "Nơi nhận:" (Italic, Bold, 12pt)
                Paragraph firstPara = cellNoiNhan.Range.Paragraphs[1];
                firstPara.Range.Font.Size = noiNhanTitleSize;
                firstPara.Range.Font.Bold = 1;
                firstPara.Range.Font.Italic = 1;
                firstPara.Range.ParagraphFormat.SpaceBefore = 0f;
                firstPara.Range.ParagraphFormat.SpaceAfter = 0f;
                firstPara.Range.ParagraphFormat.LeftIndent = 0f;
                firstPara.Range.ParagraphFormat.RightIndent = 0f;
                firstPara.Range.ParagraphFormat.FirstLineIndent = 0f;
                firstPara.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceMultiple;
                firstPara.Range.ParagraphFormat.LineSpacing = 13.8f;

                // Các dòng còn lại: 11pt (Times New Roman, không in đậm, không in nghiêng)
                for (int i = 2; i <= cellNoiNhan.Range.Paragraphs.Count; i++)
                {
                    try
                    {
                        Paragraph p = cellNoiNhan.Range.Paragraphs[i];
                        p.Range.Font.Size = noiNhanContentSize;
                        p.Range.Font.Bold = 0;
                        p.Range.Font.Italic = 0;
                        ClearRunBold(p.Range);
                        p.Range.ParagraphFormat.SpaceBefore = 0f;
                        p.Range.ParagraphFormat.SpaceAfter = 0f;
                        p.Range.ParagraphFormat.LeftIndent = 0f;
                        p.Range.ParagraphFormat.RightIndent = 0f;
                        p.Range.ParagraphFormat.FirstLineIndent = 0f;
                        p.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceMultiple;
                        p.Range.ParagraphFormat.LineSpacing = 13.8f;
                    }
                    catch { }
                }

                // Ô phải: Chức danh và họ tên người ký (in đậm)
                Cell cellRight = tbl.Cell(1, 2);
                cellRight.LeftPadding = 0f;
                cellRight.RightPadding = 0f;
                cellRight.TopPadding = 0f;
                cellRight.BottomPadding = 0f;
                // The ?? defaults apply only to null, so an empty signerTitle or signerName stays
                // empty. The eight "\r" give nine paragraphs: the title, seven empty lines for the
                // signature space, then the name as the last paragraph.
                cellRight.Range.Text = (signerTitle ?? "GIÁM ĐỐC") + "\r\r\r\r\r\r\r\r" + (signerName ?? "Đào Văn A");
                cellRight.Range.Font.Name = "Times New Roman";
                cellRight.Range.Font.Bold = 1;
                cellRight.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                cellRight.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceMultiple;
                cellRight.Range.ParagraphFormat.LineSpacing = 13.8f;
                cellRight.Range.ParagraphFormat.SpaceBefore = 0f;
                cellRight.Range.ParagraphFormat.SpaceAfter = 0f;
                cellRight.Range.ParagraphFormat.LeftIndent = 0f;
                cellRight.Range.ParagraphFormat.RightIndent = 0f;
                cellRight.Range.ParagraphFormat.FirstLineIndent = 0f;

                // The count is taken once after the text is set. Every paragraph gets the same
                // spacing, and its size is then chosen by position and content.
                int rightParaCount = cellRight.Range.Paragraphs.Count;
                for (int i = 1; i <= rightParaCount; i++)
                {
                    try
                    {
                        Paragraph p = cellRight.Range.Paragraphs[i];
                        p.Range.ParagraphFormat.SpaceBefore = 0f;
                        p.Range.ParagraphFormat.SpaceAfter = 0f;
                        p.Range.ParagraphFormat.LeftIndent = 0f;
                        p.Range.ParagraphFormat.RightIndent = 0f;
                        p.Range.ParagraphFormat.FirstLineIndent = 0f;
                        p.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceMultiple;
                        p.Range.ParagraphFormat.LineSpacing = 13.8f;

                        string itemText = (p.Range.Text != null) ? p.Range.Text.Trim() : "";
                        // The last paragraph is the name and gets nameSize. So does the one before
                        // it when the last paragraph's trimmed text is empty. Any other non-empty
                        // paragraph gets titleSize. A two-line title such as "KT. GIÁM ĐỐC\rPHÓ
                        // GIÁM ĐỐC" therefore has both lines at titleSize. The empty spacer lines
                        // keep the cell's default size.
                        if (i == rightParaCount || (i == rightParaCount - 1 && string.IsNullOrEmpty(cellRight.Range.Paragraphs[rightParaCount].Range.Text.Trim())))
                        {
                            p.Range.Font.Size = nameSize; // tên người ký
                            p.Range.Font.Bold = 1;
                        }
                        else if (!string.IsNullOrEmpty(itemText))
                        {
                            p.Range.Font.Size = titleSize; // chức vụ
                            p.Range.Font.Bold = 1;
                        }
                    }
                    catch { }
                }

                // Định dạng bảng chữ ký
                try
                {
                    // The orientation found earlier is passed on, and any failure is ignored. The
                    // table is kept and the method still returns true.
                    FormatFooterTable(tbl, isLandscape);
                }
                catch { }

                try
                {
                    tbl.Select();
                }
                catch { }

                return true;
            }
            catch
            {
                // Returns false on any failure after the early checks. A table already added at
                // that point stays in the document.
                return false;
            }
        }
    }
}
