/*
 * Inserts saved signer and recipient presets, plus two fixed header blocks, into the active Word
 * document at the selection, setting Times New Roman, sizes, spacing and indents explicitly. Saved
 * presets are read from the shared UserPresets.Data lists and looked up by id first, then by
 * index. The signer method fills a table cell when the selection is inside a table; otherwise it
 * passes signer and recipient values to InsertCustomSignature. Every method returns false when no
 * document is open or when any Word call throws.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    /// <summary>
    /// Chèn các mẫu thể thức văn bản Nghị định 30/2020/NĐ-CP tự động vào tài liệu.
    /// </summary>
    public static partial class TemplateInserter
    {
        /// <summary>
        /// Chèn chữ ký của người ký đã lưu theo chỉ mục vào vị trí chọn.
        /// </summary>
        public static bool InsertSavedSignerByIndex(Application app, int sigIdx, int recIdx = 0, string sigId = null)
        {
            if (app == null || app.Documents.Count == 0) return false;

            try
            {
                // The lists are read from UserPresets.Data on every call, so preset edits take
                // effect on the next insertion.
                List<SignerPreset> signers = UserPresets.Data.signers_list;
                List<RecipientPreset> recipients = UserPresets.Data.recipients_list;

                SignerPreset sigObj = null;
                // A non-empty id takes priority. If no signer has that id, lookup falls back to
                // sigIdx, and an out-of-range index leaves sigObj null.
                if (!string.IsNullOrEmpty(sigId))
                {
                    sigObj = signers.Find(s => s.id == sigId);
                }
                if (sigObj == null && sigIdx >= 0 && sigIdx < signers.Count)
                {
                    sigObj = signers[sigIdx];
                }
                // The recipient is chosen by index only and is used only on the free-text path
                // further down.
                RecipientPreset recObj = (recIdx >= 0 && recIdx < recipients.Count) ? recipients[recIdx] : null;

                // With no signer found, a built-in placeholder title and name are used, so a
                // layout is still inserted.
                string title = sigObj != null ? sigObj.title : "GIÁM ĐỐC";
                string fullname = sigObj != null ? sigObj.fullname : "Đào Văn A";
                // A stored size of zero or less counts as unset and falls back to the configured
                // size.
                float title_size = (sigObj != null && sigObj.title_size > 0) ? sigObj.title_size : UserConfig.FontSize_ND30_SignerTitle;
                float name_size = (sigObj != null && sigObj.fullname_size > 0) ? sigObj.fullname_size : UserConfig.FontSize_ND30_SignerName;

                Selection sel = app.Selection;
                // The table branch runs only when Word reports the selection inside a table. The
                // null check comes before the cast of the boxed result.
                if (sel != null && sel.Range != null && sel.Range.get_Information(WdInformation.wdWithInTable) != null && (bool)sel.Range.get_Information(WdInformation.wdWithInTable))
                {
                    Table tbl = sel.Range.Tables[1];
                    Cell targetCell = null;
                    
                    // With two or more columns, the signature goes into column 2 of the
                    // selection's row, whichever column holds the cursor. A one-column table uses
                    // the selected cell itself.
                    if (tbl.Columns.Count >= 2)
                    {
                        int currentRowIndex = 1;
                        // If reading the row index throws, the last row of the table is used
                        // instead.
                        try 
                        { 
                            currentRowIndex = sel.Range.Cells[1].RowIndex; 
                        } 
                        catch 
                        { 
                            currentRowIndex = tbl.Rows.Count; 
                        }
                        targetCell = tbl.Cell(currentRowIndex, 2);
                    }
                    else if (tbl.Columns.Count == 1)
                    {
                        targetCell = sel.Range.Cells[1];
                    }

                    // targetCell stays null only when the table reports no columns, and then the
                    // free-text path below runs.
                    if (targetCell != null)
                    {
                        // Zero padding lets the centered lines use the full width of the cell.
                        targetCell.LeftPadding = 0;
                        targetCell.RightPadding = 0;
                        targetCell.TopPadding = 0;
                        targetCell.BottomPadding = 0;

                        // This replaces the cell's content. Five paragraph marks give the title,
                        // four empty paragraphs that leave room to sign, and the name, so a
                        // one-line title yields six paragraphs.
                        targetCell.Range.Text = title + "\r\r\r\r\r" + fullname;
                        
                        targetCell.Range.Font.Name = "Times New Roman";
                        targetCell.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                        targetCell.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceMultiple;
                        targetCell.Range.ParagraphFormat.LineSpacing = 13.8f;
                        targetCell.Range.ParagraphFormat.SpaceBefore = 0;
                        targetCell.Range.ParagraphFormat.SpaceAfter = 0;
                        targetCell.Range.ParagraphFormat.LeftIndent = 0;
                        targetCell.Range.ParagraphFormat.RightIndent = 0;
                        targetCell.Range.ParagraphFormat.FirstLineIndent = 0;

                        // The count is taken once, after the text is written. Each paragraph is
                        // formatted inside its own try, so a failure skips only that paragraph.
                        int targetParaCount = targetCell.Range.Paragraphs.Count;
                        for (int pIdx = 1; pIdx <= targetParaCount; pIdx++)
                        {
                            try
                            {
                                Paragraph cellPar = targetCell.Range.Paragraphs[pIdx];
                                cellPar.Range.ParagraphFormat.SpaceBefore = 0;
                                cellPar.Range.ParagraphFormat.SpaceAfter = 0;
                                cellPar.Range.ParagraphFormat.LeftIndent = 0;
                                cellPar.Range.ParagraphFormat.RightIndent = 0;
                                cellPar.Range.ParagraphFormat.FirstLineIndent = 0;
                                cellPar.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceMultiple;
                                cellPar.Range.ParagraphFormat.LineSpacing = 13.8f;

                                string paraText = cellPar.Range.Text != null ? cellPar.Range.Text.Trim() : "";
                                
                                // The last paragraph gets the name style, and so does the one
                                // before it when the last paragraph's text trims to empty. With
                                // six paragraphs, paragraph 1 gets title_size, the empty
                                // paragraphs 2 to 5 keep the cell's size, and paragraph 6 gets
                                // name_size.
                                if (pIdx == targetParaCount || (pIdx == targetParaCount - 1 && string.IsNullOrEmpty(targetCell.Range.Paragraphs[targetParaCount].Range.Text.Trim())))
                                {
                                    cellPar.Range.Font.Size = name_size;
                                    cellPar.Range.Font.Bold = 1;
                                    cellPar.Range.Font.Italic = 0;
                                }
                                else if (!string.IsNullOrEmpty(paraText))
                                {
                                    cellPar.Range.Font.Size = title_size;
                                    cellPar.Range.Font.Bold = 1;
                                    cellPar.Range.Font.Italic = 0;
                                }
                            }
                            catch { }
                        }

                        // Selecting the cell leaves the cursor on the filled signature.
                        targetCell.Select();
                        app.StatusBar = string.Format("DC Thể thức VB: Đã điền người ký '{0}' vào ô chữ ký thành công!", fullname);
                        return true;
                    }
                }

                // Nếu không nằm trong bảng, fallback sang chèn dạng văn bản tự do
                string targetRank = (recObj != null) ? recObj.content : "- Như trên;\r- Lưu: VT.";
                // This path also runs when the table gave no target cell. Without a recipient,
                // default recipient lines are used, and unset recipient sizes default to 12 pt for
                // the title and 11 pt for the content.
                float rec_title_sz = (recObj != null && recObj.title_size > 0) ? recObj.title_size : 12f;
                float rec_cont_sz = (recObj != null && recObj.content_size > 0) ? recObj.content_size : 11f;

                return InsertCustomSignature(app, targetRank, title, fullname, title_size, name_size, rec_title_sz, rec_cont_sz);
            }
            catch
            {
                // Any exception ends in false, and text already written to the document stays in
                // place.
                return false;
            }
        }

        /// <summary>
        /// Chèn Nơi nhận đã lưu theo chỉ mục vào vị trí chọn.
        /// </summary>
        public static bool InsertSavedRecipientByIndex(Application app, int recIdx, string id = null)
        {
            if (app == null || app.Documents.Count == 0) return false;

            try
            {
                List<RecipientPreset> recipients = UserPresets.Data.recipients_list;
                RecipientPreset recObj = null;
                if (!string.IsNullOrEmpty(id))
                {
                    // Lookup works as in the signer method: id first, then index.
                    recObj = recipients.Find(x => x.id == id);
                }
                if (recObj == null && recIdx >= 0 && recIdx < recipients.Count)
                {
                    recObj = recipients[recIdx];
                }
                // When no preset matches, the method returns false and leaves the document
                // untouched.
                if (recObj != null)
                {
                    float title_sz = recObj.title_size > 0 ? recObj.title_size : 12f;
                    float cont_sz = recObj.content_size > 0 ? recObj.content_size : 11f;

                    Selection sel = app.Selection;
                    // Setting Text replaces the selection, and the range then covers the inserted
                    // text, so the paragraphs below are the new ones. For example, content "- Như
                    // trên;\r- Lưu: VT." gives three paragraphs: the heading and two lines. The
                    // trailing mark ends the last line.
                    Range recRange = sel.Range;
                    recRange.Text = "Nơi nhận:\r" + recObj.content + "\r";
                    recRange.Font.Name = "Times New Roman";

                    int recParaCount = recRange.Paragraphs.Count;
                    if (recParaCount >= 1)
                    {
                        // Only the heading paragraph is bold and italic, at the title size.
                        Paragraph par1 = recRange.Paragraphs[1];
                        par1.Range.Font.Size = title_sz;
                        par1.Range.Font.Bold = 1;
                        par1.Range.Font.Italic = 1;
                        par1.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                        par1.Range.ParagraphFormat.SpaceBefore = 0;
                        par1.Range.ParagraphFormat.SpaceAfter = 0;
                        par1.Range.ParagraphFormat.LeftIndent = 0;
                        par1.Range.ParagraphFormat.RightIndent = 0;
                        par1.Range.ParagraphFormat.FirstLineIndent = 0;
                        par1.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceMultiple;
                        par1.Range.ParagraphFormat.LineSpacing = 13.8f;

                        // Each content paragraph is set to the content size, with bold, italic and
                        // underline off. ClearRunBold is then called on its range.
                        for (int pIdx = 2; pIdx <= recParaCount; pIdx++)
                        {
                            Paragraph parC = recRange.Paragraphs[pIdx];
                            parC.Range.Font.Size = cont_sz;
                            parC.Range.Font.Bold = 0;
                            parC.Range.Font.Italic = 0;
                            parC.Range.Font.Underline = WdUnderline.wdUnderlineNone;
                            parC.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                            parC.Range.ParagraphFormat.SpaceBefore = 0;
                            parC.Range.ParagraphFormat.SpaceAfter = 0;
                            parC.Range.ParagraphFormat.LeftIndent = 0;
                            parC.Range.ParagraphFormat.RightIndent = 0;
                            parC.Range.ParagraphFormat.FirstLineIndent = 0;
                            parC.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceMultiple;
                            parC.Range.ParagraphFormat.LineSpacing = 13.8f;

                            ClearRunBold(parC.Range);
                        }
                    }
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Chèn khung tiêu đề phụ lục I: Phụ lục, số thứ tự và căn cứ ban hành.
        /// </summary>
        public static bool InsertPhuLucHeader(Application app)
        {
            if (app == null || app.Documents.Count == 0) return false;
            try
            {
                Document doc = app.ActiveDocument;
                Selection sel = app.Selection;
                // A new paragraph is added at the selection. Its text holds two paragraph marks,
                // giving a bold 14 pt title line and an italic 13 pt line with dots to fill in.
                Paragraph par = doc.Paragraphs.Add(sel.Range);
                par.Range.Text = "Phụ lục I\r(Kèm theo ... số .../... ngày ... tháng ... năm ...)\r";
                
                par.Range.Font.Name = "Times New Roman";
                par.Range.Paragraphs[1].Range.Font.Size = 14f;
                par.Range.Paragraphs[1].Range.Font.Bold = 1;
                par.Range.Paragraphs[2].Range.Font.Size = 13f;
                par.Range.Paragraphs[2].Range.Font.Italic = 1;
                // Center alignment is applied to the whole added range after the per-paragraph
                // fonts are set.
                par.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Chèn bảng thể thức Sao lục / Sao y bản chính ngay tại vị trí con trỏ.
        /// </summary>
        public static bool InsertBanSaoHeader(Application app, string saoType = "SAO Y")
        {
            if (app == null || app.Documents.Count == 0) return false;
            try
            {
                Document doc = app.ActiveDocument;
                Selection sel = app.Selection;
                
                // The single-row, two-column table is placed at the selection with borders off, so
                // it serves only as layout.
                Table tbl = doc.Tables.Add(sel.Range, 1, 2);
                tbl.Borders.Enable = 0;
                
                Cell c11 = tbl.Cell(1, 1);
                // A null type becomes "SAO Y". The type is uppercased and followed by " BẢN
                // CHÍNH", so "sao y" gives "SAO Y BẢN CHÍNH". Only that first line is bold, and
                // the number line stays regular.
                c11.Range.Text = (saoType ?? "SAO Y").ToUpper() + " BẢN CHÍNH\rSố:       /SY-...";
                c11.Range.Font.Name = "Times New Roman";
                c11.Range.Font.Size = 12f;
                c11.Range.Paragraphs[1].Range.Font.Bold = 1;
                
                Cell c12 = tbl.Cell(1, 2);
                DateTime now = DateTime.Now;
                // D2 pads the day, and the month only for January and February, so 5 March gives
                // "ngày 05 tháng 3". The date comes from the local clock.
                c12.Range.Text = string.Format("..., ngày {0:D2} tháng {1} năm {2}", now.Day, MonthText(now.Month), now.Year);
                // The date cell uses the same 12 pt font as the left cell and is italic
                // throughout.
                c12.Range.Font.Name = "Times New Roman";
                c12.Range.Font.Size = 12f;
                c12.Range.Font.Italic = 1;
                
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
