/*
 * Fills a signer cell with title lines, blank spacer paragraphs and a signer name, and builds a
 * borderless 2x2 header table in the active Word document. The header holds the agency block with
 * the document number and subject below it in column 1, and the fixed national motto with place
 * and date in column 2. The two index-based entry points pick a stored agency preset, first by id
 * and then by list position, and pass its texts and font sizes to the matching header builder.
 * Every header builder returns false, instead of throwing, when no document is open or a Word call
 * fails.
 */
using System;
using Microsoft.Office.Interop.Word;
using Word = Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    public static partial class TemplateInserter
    {
        public static void FormatSignerCell_Dang(Word.Cell cell, string sigTitle, string sigName)
        {
            // A null cell leaves the document untouched. Any other cell has its whole content
            // replaced.
            if (cell == null) return;

            // Chuẩn bị dữ liệu
            string titleText = (sigTitle ?? "").Replace("\r\n", "\r").Replace("\n", "\r").Trim();
            if (string.IsNullOrEmpty(titleText)) titleText = "T/M BAN THƯỜNG VỤ\rBÍ THƯ";
            string nameText = (sigName ?? "").Trim();
            // An empty name, or one fixed sample name, is replaced by a built-in default name.
            if (string.IsNullOrEmpty(nameText) || nameText == "Nguyễn Văn B") nameText = "Đào Văn A";

            // The seven \r marks end the last title line and then make six empty paragraphs, so
            // the name is always the last paragraph. For example, a two-line title gives 2 + 6 + 1
            // = 9 paragraphs.
            cell.Range.Text = titleText + "\r\r\r\r\r\r\r" + nameText;

            // Format Paragraph
            cell.Range.Font.Name = "Times New Roman";
            cell.Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
            cell.Range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceExactly;
            // Exact spacing fixes every line at 13.8 pt whatever its font size. The six spacers
            // therefore leave about 6 × 13.8 = 82.8 pt of space above the name.
            cell.Range.ParagraphFormat.LineSpacing = 13.8f;

            // Lưu ý: Không dùng bold toàn bộ, chỉ bold bộ phận chức danh
            string[] lines = titleText.Split(new[] { '\r' }, StringSplitOptions.RemoveEmptyEntries);
            int lineCount = lines.Length;

            // Kiểm tra có T/M hoặc K/T trong tiêu đề
            bool hasTMorKT = false;
            foreach (var line in lines)
            {
                string upper = line.ToUpper().Trim();
                if (upper.StartsWith("T/M") || upper.StartsWith("K/T") || upper.StartsWith("T/L") ||
                    upper.StartsWith("TM.") || upper.StartsWith("KT.") || upper.StartsWith("TL.") ||
                    upper.StartsWith("TM ") || upper.StartsWith("KT ") || upper.StartsWith("TL ") ||
                    upper.Contains("T/M ") || upper.Contains("K/T ") || upper.Contains("T/L "))
                {
                    hasTMorKT = true;
                    break;
                }
            }

            // The count is taken once, after the text is written. The loop then formats each
            // paragraph by its position, not by its content.
            int totalParas = cell.Range.Paragraphs.Count;
            for (int i = 1; i <= totalParas; i++)
            {
                // A Word failure on one paragraph only skips that paragraph. The remaining
                // paragraphs are still formatted.
                try
                {
                    var para = cell.Range.Paragraphs[i];
                    if (i <= lineCount)
                    {
                        string line = lines[i - 1].Trim();
                        string upper = line.ToUpper();

                        bool isTMOrKT = upper.StartsWith("T/M") || upper.StartsWith("K/T") || upper.StartsWith("T/L") ||
                                        upper.StartsWith("TM.") || upper.StartsWith("KT.") || upper.StartsWith("TL.") ||
                                        upper.StartsWith("TM ") || upper.StartsWith("KT ") || upper.StartsWith("TL ") ||
                                        upper.Contains("T/M ") || upper.Contains("K/T ") || upper.Contains("T/L ");

                        // The line must equal the word exactly, ignoring case. It only has an
                        // effect when no line carries a prefix.
                        bool isKiem = line.Equals("kiêm", StringComparison.OrdinalIgnoreCase);

                        para.Range.Font.Size = UserConfig.FontSize_HD05_SignerTitle;
                        para.Range.Font.Italic = 0;

                        // When any line has a prefix, only the prefixed lines are bold. With the
                        // default title, "T/M BAN THƯỜNG VỤ" is bold and "BÍ THƯ" is not. Without
                        // a prefix, every title line is bold except a lone "kiêm" line.
                        if (hasTMorKT)
                        {
                            // CÓ T/M hoặc K/T
                            if (isTMOrKT)
                            {
                                // T/M hoặc K/T: bold con ngay lập tức (chống mất bold nếu EVN dat_presets có setting in nghiêng)
                                para.Range.Font.Bold = 1;
                                try
                                {
                                    foreach (Word.Range w in para.Range.Words)
                                    {
                                        w.Font.Bold = 1; w.Font.Italic = 0;
                                    }
                                }
                                catch { }
                            }
                            else
                            {
                                // Các dòng chức vụ khác: đảm bảo không bold
                                para.Range.Font.Bold = 0;
                                ClearRunBold(para.Range);
                            }
                        }
                        else if (isKiem)
                        {
                            para.Range.Font.Bold = 0;
                            ClearRunBold(para.Range);
                        }
                        else
                        {
                            // Không có T/M hoặc K/T: các dòng chức danh bold con
                            para.Range.Font.Bold = 1;
                            // Bold and non-italic are set again word by word, on top of the
                            // paragraph-level setting, as in the prefixed branch.
                            try
                            {
                                foreach (Word.Range w in para.Range.Words)
                                {
                                    w.Font.Bold = 1; w.Font.Italic = 0;
                                }
                            }
                            catch { }
                        }
                    }
                    else
                    {
                        // Đây là dòng tên người ký hoặc paragraph trống
                        if (i == totalParas)
                        {
                            // Dòng tên người ký: bold
                            para.Range.Font.Size = UserConfig.FontSize_HD05_SignerName;
                            para.Range.Font.Bold = 1;
                            para.Range.Font.Italic = 0;
                            try
                            {
                                foreach (Word.Range w in para.Range.Words)
                                {
                                    w.Font.Bold = 1; w.Font.Italic = 0;
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            // Paragraph trống: không bold, không in nghiêng
                            para.Range.Font.Bold = 0;
                            para.Range.Font.Italic = 0;
                            para.Range.Font.Size = 13;
                        }
                    }
                }
                catch { }
            }
        }
        /// <summary>
        /// Passes straight through to the class's header-table builder. A null forceLandscape is
        /// forwarded unchanged.
        /// </summary>
        public static bool InsertEVNHeader(Word.Application app, bool? forceLandscape = null)
        {
            return InsertHeaderTable(app, forceLandscape);
        }

        /// <summary>
        /// Passes straight through to the class's footer-table builder, forwarding forceLandscape
        /// as given.
        /// </summary>
        public static bool InsertEVNSignature(Word.Application app, bool? forceLandscape = null)
        {
            return InsertFooterTable(app, forceLandscape);
        }

        /// <summary>
        /// Needs at least one open document. A failure anywhere inside, including in the header
        /// builder, returns false.
        /// </summary>
        public static bool InsertAdminAgencyByIndex(Word.Application app, int idx, string id = null)
        {
            if (app == null || app.Documents.Count == 0) return false;
            try
            {
                var presets = UserPresets.Data.agencies_admin;
                AgencyAdminPreset p = null;
                // An id takes priority. Find returns null when no preset has that id, which lets
                // the index lookup below act as a fallback.
                if (!string.IsNullOrEmpty(id))
                {
                    p = presets.Find(x => x.id == id);
                }
                // The index is used only when the id lookup found nothing and idx lies within the
                // list. A negative or too-large idx with no id match ends in false.
                if (p == null && idx >= 0 && idx < presets.Count)
                {
                    p = presets[idx];
                }
                if (p == null) return false;
                // The preset's four texts and four sizes go to the header builder unchanged. A
                // size of zero or less is reset there to its default.
                return InsertCustomHeader(app, p.parent_agency, p.agency_name, p.code_prefix, p.location, p.parent_size, p.agency_size, p.code_size, p.location_size);
            }
            catch { return false; }
        }

        /// <summary>
        /// Works like the admin version, but reads the party preset list and calls the party header
        /// builder.
        /// </summary>
        public static bool InsertPartyAgencyByIndex(Word.Application app, int idx, string id = null)
        {
            if (app == null || app.Documents.Count == 0) return false;
            try
            {
                var presets = UserPresets.Data.agencies_party;
                AgencyPartyPreset p = null;
                if (!string.IsNullOrEmpty(id))
                {
                    p = presets.Find(x => x.id == id);
                }
                if (p == null && idx >= 0 && idx < presets.Count)
                {
                    p = presets[idx];
                }
                if (p == null) return false;
                // Here the parent and name fields come from the party preset's own fields.
                return InsertCustomPartyHeader(app, p.parent_party, p.party_name, p.code_prefix, p.location, p.parent_size, p.party_size, p.code_size, p.location_size);
            }
            catch { return false; }
        }

        public static bool InsertCustomHeader(Word.Application app, string parentAgency, string agencyName, string codePrefix, string location, float parentSize = 12, float agencySize = 12, float codeSize = 13, float locationSize = 13)
        {
            // The table goes into the active document, at the current selection.
            if (app == null || app.Documents.Count == 0) return false;
            var doc = app.ActiveDocument;
            try
            {
                // Ensure valid fonts to prevent Word 0-point crash
                if (parentSize <= 0) parentSize = 12;
                if (agencySize <= 0) agencySize = 12;
                if (codeSize <= 0) codeSize = 13;
                if (locationSize <= 0) locationSize = 13;

                // Orientation is read before any existing header table is removed. The removal can
                // replace selRange through ref, so the section is taken only after it.
                Word.Range selRange = app.Selection.Range;
                bool isLandscape = DetectIsLandscape(app, doc, selRange);
                RemoveExistingHeaderTableIfAny(app, doc, ref selRange);

                // The page setup comes from the selection's first section, or from the document's
                // first section when the selection has none.
                Word.Section section = (selRange != null && selRange.Sections.Count > 0) ?
                                     selRange.Sections[1] :
                                     doc.Sections[1];
                                     
                // Column 2 gets leftColWidth and column 1 gets the rest of the usable width.
                // Example: a 595.3 pt page with 85.05 and 56.7 pt margins gives 453.55 usable, so
                // column 2 is 255.35 and column 1 is 198.2. In portrait, column 2 is held at no
                // less than 255.15. In landscape, it is fixed at 388.347.
                float usableWidth = section.PageSetup.PageWidth - section.PageSetup.LeftMargin - section.PageSetup.RightMargin;
                float rightColWidth = 255.15f;
                float leftColWidth = isLandscape ? 388.347f : usableWidth - 198.2f;
                if (leftColWidth < rightColWidth && !isLandscape) leftColWidth = rightColWidth;
                float finalLeftWidth = usableWidth - leftColWidth;

                // Tables.Add places a new 2x2 table at the selection range, and borders are turned
                // off right after.
                Word.Table table = doc.Tables.Add(selRange, 2, 2);
                table.Borders.Enable = 0;
                
                // Set the entire table to align to the left with 0 indent
                table.Rows.Alignment = Word.WdRowAlignment.wdAlignRowLeft;
                table.Rows.LeftIndent = 0;
                
                // Zero out table-wide internal cell margins
                table.LeftPadding = 0;
                table.RightPadding = 0;
                table.TopPadding = 0;
                table.BottomPadding = 0;

                // Disable auto fit to force fixed widths
                table.AllowAutoFit = false;
                // Width settings sit in their own try blocks. A failure to set them keeps the
                // default widths and still lets the header be built.
                try
                {
                    table.PreferredWidthType = Word.WdPreferredWidthType.wdPreferredWidthPoints;
                    table.PreferredWidth = finalLeftWidth + leftColWidth;
                }
                catch { }

                try
                {
                    table.Cell(1, 1).Width = finalLeftWidth;
                    table.Cell(1, 2).Width = leftColWidth;
                    table.Cell(2, 1).Width = finalLeftWidth;
                    table.Cell(2, 2).Width = leftColWidth;
                }
                catch { }

                // Cell 1,1
                Word.Cell c11 = table.Cell(1, 1);
                c11.LeftPadding = 0;
                c11.RightPadding = 0;
                c11.TopPadding = 0;
                c11.BottomPadding = 0;

                // Without a parent agency, the block is just the uppercased agency name. Otherwise
                // two known parent names, accented or plain, are split over two lines, and the
                // agency name always comes last.
                string headerContent = "";
                if (string.IsNullOrEmpty(parentAgency))
                {
                    headerContent = (agencyName ?? "").ToUpper().Trim();
                }
                else
                {
                    string pAg = parentAgency.ToUpper().Trim();
                    if (pAg == "TỔNG CÔNG TY ĐIỆN LỰC MIỀN BẮC" || pAg == "TONG CONG TY DIEN LUC MIEN BAC")
                    {
                        pAg = "TỔNG CÔNG TY\rĐIỆN LỰC MIỀN BẮC";
                    }
                    else if (pAg == "TẬP ĐOÀN ĐIỆN LỰC VIỆT NAM" || pAg == "TAP DOAN DIEN LUC VIET NAM")
                    {
                        pAg = "TẬP ĐOÀN\rĐIỆN LỰC VIỆT NAM";
                    }
                    headerContent = pAg + "\r" + (agencyName ?? "").ToUpper().Trim();
                }
                c11.Range.Text = headerContent;
                c11.Range.Font.Name = "Times New Roman";
                c11.Range.Font.Size = agencySize;
                c11.Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                c11.Range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                c11.Range.ParagraphFormat.SpaceBefore = 0;
                c11.Range.ParagraphFormat.SpaceAfter = 0;
                c11.Range.ParagraphFormat.LeftIndent = 0;
                c11.Range.ParagraphFormat.RightIndent = 0;
                c11.Range.ParagraphFormat.FirstLineIndent = 0;

                // The last non-empty paragraph, the agency name, is bold at agencySize with 6 pt
                // after. Earlier lines are regular at parentSize. The second condition handles a
                // trailing blank paragraph by treating the one before it as the agency line. Empty
                // paragraphs keep the cell-wide format.
                for (int i = 1; i <= c11.Range.Paragraphs.Count; i++)
                {
                    Word.Paragraph p = c11.Range.Paragraphs[i];
                    string pt = p.Range.Text != null ? p.Range.Text.Trim() : "";
                    if (!string.IsNullOrEmpty(pt))
                    {
                        bool isBold = (i == c11.Range.Paragraphs.Count || (i == c11.Range.Paragraphs.Count - 1 && string.IsNullOrWhiteSpace(c11.Range.Paragraphs[c11.Range.Paragraphs.Count].Range.Text)));
                        p.Range.Font.Bold = isBold ? 1 : 0;
                        p.Range.Font.Name = "Times New Roman";
                        p.Range.Font.Size = isBold ? agencySize : parentSize;
                        p.Range.ParagraphFormat.SpaceAfter = isBold ? 6 : 0;
                        p.Range.ParagraphFormat.LeftIndent = 0;
                        p.Range.ParagraphFormat.RightIndent = 0;
                        p.Range.ParagraphFormat.FirstLineIndent = 0;
                    }
                }

                // Cell 2,1
                Word.Cell c21 = table.Cell(2, 1);
                c21.LeftPadding = 0;
                c21.RightPadding = 0;
                c21.TopPadding = 0;
                c21.BottomPadding = 0;

                // The gap after "Số:" leaves room to write the number by hand. A missing prefix
                // shows "...". The second line is a subject placeholder.
                c21.Range.Text = "Số:       /" + (string.IsNullOrEmpty(codePrefix)? "..." : codePrefix) + "\rV/v ...";
                c21.Range.Font.Name = "Times New Roman";
                c21.Range.Font.Bold = 0;
                c21.Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                c21.Range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                c21.Range.ParagraphFormat.SpaceBefore = 0;
                c21.Range.ParagraphFormat.SpaceAfter = 0;
                c21.Range.ParagraphFormat.LeftIndent = 0;
                c21.Range.ParagraphFormat.RightIndent = 0;
                c21.Range.ParagraphFormat.FirstLineIndent = 0;

                // Paragraphs are counted by hand here, since foreach gives no index. Paragraph 1
                // (the number) uses codeSize, and the subject line uses the configured subject
                // size.
                int scIdx = 0;
                foreach (Word.Paragraph p in c21.Range.Paragraphs)
                {
                    scIdx++;
                    p.Range.Font.Bold = 0;
                    p.Range.Font.Name = "Times New Roman";
                    p.Range.Font.Size = (scIdx == 1) ? codeSize : UserConfig.FontSize_ND30_Subject;
                    p.Range.ParagraphFormat.LeftIndent = 0;
                    p.Range.ParagraphFormat.RightIndent = 0;
                    p.Range.ParagraphFormat.FirstLineIndent = 0;
                }

                // Cell 1,2
                Word.Cell c12 = table.Cell(1, 2);
                c12.LeftPadding = 0;
                c12.RightPadding = 0;
                c12.TopPadding = 0;
                c12.BottomPadding = 0;

                // The motto is fixed text. Its first line is 12 pt bold, and its second line is 13
                // pt bold with 6 pt after.
                c12.Range.Text = "CỘNG HÒA XÃ HỘI CHỦ NGHĨA VIỆT NAM\rĐộc lập - Tự do - Hạnh phúc";
                c12.Range.Font.Name = "Times New Roman";
                c12.Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                c12.Range.ParagraphFormat.SpaceBefore = 0;
                c12.Range.ParagraphFormat.SpaceAfter = 0;
                c12.Range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                c12.Range.ParagraphFormat.LeftIndent = 0;
                c12.Range.ParagraphFormat.RightIndent = 0;
                c12.Range.ParagraphFormat.FirstLineIndent = 0;
                
                Word.Paragraph p1 = c12.Range.Paragraphs[1];
                p1.Range.Font.Size = 12f;
                p1.Range.Font.Bold = 1;
                p1.Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                p1.Range.ParagraphFormat.SpaceBefore = 0;
                p1.Range.ParagraphFormat.SpaceAfter = 0;
                p1.Range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                p1.Range.ParagraphFormat.LeftIndent = 0;
                p1.Range.ParagraphFormat.RightIndent = 0;
                p1.Range.ParagraphFormat.FirstLineIndent = 0;
                
                Word.Paragraph p2 = c12.Range.Paragraphs[2];
                p2.Range.Font.Size = 13f;
                p2.Range.Font.Bold = 1;
                p2.Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                p2.Range.ParagraphFormat.SpaceBefore = 0;
                p2.Range.ParagraphFormat.SpaceAfter = 6;
                p2.Range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                p2.Range.ParagraphFormat.LeftIndent = 0;
                p2.Range.ParagraphFormat.RightIndent = 0;
                p2.Range.ParagraphFormat.FirstLineIndent = 0;

                // Cell 2,2
                Word.Cell c22 = table.Cell(2, 2);
                c22.LeftPadding = 0;
                c22.RightPadding = 0;
                c22.TopPadding = 0;
                c22.BottomPadding = 0;
                
                // The place falls back to "..." when no location is given. The whole line is
                // italic at locationSize.
                DateTime now = DateTime.Now;
                string locStr = string.IsNullOrEmpty(location) ? "..." : location;
                // Uses the local clock when the header is inserted. The day is zero-padded, and the
                // month only for January and February, so day 5 prints as "05".
                c22.Range.Text = string.Format("{0}, ngày {1:D2} tháng {2} năm {3}", locStr, now.Day, MonthText(now.Month), now.Year);
                c22.Range.Font.Name = "Times New Roman";
                c22.Range.Font.Size = locationSize;
                c22.Range.Font.Italic = 1;
                c22.Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                c22.Range.ParagraphFormat.SpaceBefore = 0;
                c22.Range.ParagraphFormat.SpaceAfter = 0;
                c22.Range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                c22.Range.ParagraphFormat.LeftIndent = 0;
                c22.Range.ParagraphFormat.RightIndent = 0;
                c22.Range.ParagraphFormat.FirstLineIndent = 0;

                // Bổ sung: Ép kiểu Font và căn lề gắt cho dòng "CỘNG HÒA XÃ HỘI CHỦ NGHĨA VIỆT NAM" và "Độc lập - Tự do - Hạnh phúc"
                try
                {
                    FormatQuocHieuCell(c12, isLandscape);
                }
                catch { }

                try
                {
                    // This runs after all four cells are filled, so it works on the finished
                    // table.
                    FormatFixer.FixHeaderTableLines(doc, table);
                }
                catch { }

                try
                {
                    // The new table is left selected in the document.
                    table.Select();
                }
                catch { }

                // Only a failure in an earlier step, outside these inner try blocks, leads to
                // false. By then the table may already be in the document.
                return true;
            }
            catch { return false; }
        }
    }
}
