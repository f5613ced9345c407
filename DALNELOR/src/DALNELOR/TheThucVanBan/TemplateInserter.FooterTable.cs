using System;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    /// <summary>Ghép template Trang ký - Nơi nhận - Phụ lục / đính kèm</summary>
    public static partial class TemplateInserter
    {
    /// <summary>
    /// Inserts the standard recipients-and-signature table at the cursor of the active document. It
    /// returns true on success and false after showing a message. With the alternate standard it
    /// delegates to InsertFooterTable_Dang before any width is computed. forceLandscape is passed
    /// to DetectIsLandscape to decide the orientation.
    /// </summary>
    public static bool InsertFooterTable(Microsoft.Office.Interop.Word.Application app, bool? forceLandscape = null)
        {
        if (app == null || app.ActiveDocument == null)
            {
            MessageBox.Show("Vui lòng mở một tài liệu Word để chèn bảng mẫu!", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return false;
            }

        Document doc = app.ActiveDocument;
        try
            {
            // 1. KÍCH HOẠT FOCUS VÀO TÀI LIỆU
            doc.Activate();
            // Tables.Add replaces this range when it is not collapsed, so any selected text is
            // replaced by the table.
            Range insertRange = app.Selection.Range;

            // 2. XÁC ĐỊNH HƯỚNG GIẤY (KHỔ NGANG HOẶC DỌC)
            bool isLandscape = DetectIsLandscape(app, doc, insertRange, forceLandscape);


            // Nếu đang chọn Config theo chuẩn Đảng thì sử dụng kịch bản chèn bên module Đảng
            if (UserConfig.IsDangStandard)
                {
                // The range passed on is still the raw selection: the move out of an enclosing
                // table below has not happened yet.
                return InsertFooterTable_Dang(app, doc, insertRange, isLandscape);
                }

            // 3. TÍNH TOÁN ĐỘ RỘNG BẢNG KHỚP CHÍNH XÁC LỀ TRANG (Tính chính xác từng mm để khớp 100% khổ giấy)
            Section sRange = insertRange != null && insertRange.Sections.Count > 0 ? insertRange.Sections[1] : doc.Sections[1];
            // Text width is page width minus both margins. For example, a 595pt page with 70pt
            // margins on each side gives 455pt.
            float tableWidth = sRange.PageSetup.PageWidth - sRange.PageSetup.LeftMargin - sRange.PageSetup.RightMargin;
            // Any text width under 300pt is replaced by a fixed width for the orientation.
            if (tableWidth < 300) tableWidth = isLandscape ? 700.16f : 453.54f; 

            float leftWidth, rightWidth;
            // In landscape the left column gets the floor of half the width. For example, 700.16
            // gives a left column of 350 and a right column of 350.16.
            if (isLandscape)
                {
                // Khổ ngang: Cột trái 50% làm tròn xuống, cột phải 50% còn lại
                leftWidth = (float)Math.Floor(tableWidth / 2f);
                rightWidth = tableWidth - leftWidth;
                }
            else
                {
                // Khổ dọc: Cột trái 226.55pt, cột phải bù vào phần còn lại
                leftWidth = 226.55f;
                // In portrait the right column takes the rest but is kept at least 227.05pt. For
                // example, the 453.54 fallback gives 226.99, which is raised to 227.05.
                rightWidth = tableWidth - leftWidth; 
                
                // Bảo đảm cột phải không hẹp hơn 227.05pt
                if (rightWidth < 227.05f) rightWidth = 227.05f; 
                }

            // Nếu con trỏ đang nằm trong bảng thì đưa điểm chèn ra sau bảng đó
            if (insertRange.get_Information(WdInformation.wdWithInTable) != null && (bool)insertRange.get_Information(WdInformation.wdWithInTable))
                {
                // Collapse to the end, add a paragraph, then collapse again, so the new table
                // starts in its own paragraph after the enclosing table rather than inside it. If
                // any step fails, insertion stays at the cursor.
                try
                    {
                    Microsoft.Office.Interop.Word.Table containingTbl = insertRange.Tables[1];
                    Microsoft.Office.Interop.Word.Range tblRange = containingTbl.Range;
                    tblRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                    tblRange.InsertParagraphAfter();
                    tblRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                    insertRange = tblRange;
                    }
                catch { }
                }

            // 4. CHÈN BẢNG 1 DÒNG 2 CỘT
            Microsoft.Office.Interop.Word.Table newTable = doc.Tables.Add(insertRange, 1, 2, Missing.Value, Missing.Value);
            // 0 turns all table borders off.
            newTable.Borders.Enable = 0; // Xóa toàn bộ viền bao quanh
            newTable.Rows.Alignment = WdRowAlignment.wdAlignRowLeft;
            newTable.Rows.LeftIndent = 0f; // Neo sát lề trái trang giấy
            
            // Xóa khoảng cách đệm của toàn bộ bảng
            newTable.LeftPadding = 0f;
            newTable.RightPadding = 0f;
            newTable.TopPadding = 0f;
            newTable.BottomPadding = 0f;

            // Neo sát lề trái tuyệt đối bằng cách reset LeftIndent của từng dòng
            for (int i = 1; i <= newTable.Rows.Count; i++)
                {
                // A failure on one row is skipped so the other rows still get reset.
                try { newTable.Rows[i].LeftIndent = 0f; } catch { }
                }

            // BẮT BUỘC khóa AutoFit = None để Word không bóp nhỏ ô tự động!
            try { newTable.AutoFitBehavior(WdAutoFitBehavior.wdAutoFitFixed); } catch { }

            // Thiết lập chiều rộng từng ô
            try
                {
                // Cell widths are set after AutoFit is fixed; otherwise Word could resize the
                // columns to their content.
                newTable.Cell(1, 1).Width = leftWidth;
                newTable.Cell(1, 2).Width = rightWidth;
                }
            catch { }

            // Ép buộc cả chiều rộng CỘT để định lượng chuẩn xác tuyệt đối
            try
                {
                // Columns get both preferred and actual width in points. This is skipped if the
                // table has fewer than two columns.
                if (newTable.Columns.Count >= 2)
                    {
                    newTable.Columns[1].PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints;
                    newTable.Columns[1].PreferredWidth = leftWidth;
                    newTable.Columns[1].Width = leftWidth;

                    newTable.Columns[2].PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints;
                    newTable.Columns[2].PreferredWidth = rightWidth;
                    newTable.Columns[2].Width = rightWidth;
                    }
                }
            catch { }

            // =======================================================
            // DÒNG ĐẦU: Ô TRÁI (CELL 1) - NƠI NHẬN
            // =======================================================
            Microsoft.Office.Interop.Word.Cell cell1 = newTable.Cell(1, 1);
            cell1.LeftPadding = 0f;
            cell1.RightPadding = 0f;
            cell1.TopPadding = 0f;
            cell1.BottomPadding = 0f;

            // Each \r becomes a paragraph in the cell: one title line plus four recipient lines.
            cell1.Range.Text = "Nơi nhận:\r- Như trên;\r- Giám đốc Công ty (để b/c);\r- Các Phó Giám đốc Công ty (để p/h c/đ);\r- Lưu: VT, KT.";

            // Định dạng phông Times New Roman cho TOÀN Ô
            cell1.Range.Font.Name = "Times New Roman";
            cell1.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft; // Căn trái chữ
            
            // CƯỠNG CHẾ GIÃN DÒNG ĐỒNG ĐỀU BỘI SỐ 1.15 (13.8 PT)
            cell1.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceMultiple;
            // With the multiple rule Word counts 12pt per line, so 13.8 / 12 = 1.15 lines.
            cell1.Range.ParagraphFormat.LineSpacing = 13.8f;
            cell1.Range.ParagraphFormat.SpaceBefore = 0f;
            cell1.Range.ParagraphFormat.SpaceAfter = 0f;
            cell1.Range.ParagraphFormat.LeftIndent = 0f;
            cell1.Range.ParagraphFormat.RightIndent = 0f;
            cell1.Range.ParagraphFormat.FirstLineIndent = 0f;

            // Dòng 1: "Nơi nhận:" được tuỳ chọn trong Config
            Microsoft.Office.Interop.Word.Paragraph firstPara1 = cell1.Range.Paragraphs[1];
            // Only the first paragraph is treated as the heading, whatever its text.
            firstPara1.Range.Font.Size = UserConfig.FontSize_ND30_RecTitle;
            firstPara1.Range.Font.Bold = 1; // Đậm
            firstPara1.Range.Font.Italic = 1; // Nghiêng
            firstPara1.Range.ParagraphFormat.SpaceBefore = 0f;
            firstPara1.Range.ParagraphFormat.SpaceAfter = 0f;
            firstPara1.Range.ParagraphFormat.LeftIndent = 0f;
            firstPara1.Range.ParagraphFormat.RightIndent = 0f;
            firstPara1.Range.ParagraphFormat.FirstLineIndent = 0f;
            firstPara1.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceMultiple;
            firstPara1.Range.ParagraphFormat.LineSpacing = 13.8f;

            // Các dòng tiếp theo trong Nơi nhận được tuỳ chọn theo Config
            for (int i = 2; i <= cell1.Range.Paragraphs.Count; i++)
                {
                try
                    {
                    Microsoft.Office.Interop.Word.Paragraph subPara = cell1.Range.Paragraphs[i];
                    // The loop starts at 2 so the heading keeps its own size, bold and italic.
                    subPara.Range.Font.Size = UserConfig.FontSize_ND30_RecContent;
                    subPara.Range.Font.Bold = 0;
                    subPara.Range.Font.Italic = 0;
                    subPara.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                    subPara.Range.ParagraphFormat.SpaceBefore = 0f;
                    subPara.Range.ParagraphFormat.SpaceAfter = 0f;
                    subPara.Range.ParagraphFormat.LeftIndent = 0f;
                    subPara.Range.ParagraphFormat.RightIndent = 0f;
                    subPara.Range.ParagraphFormat.FirstLineIndent = 0f;
                    subPara.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceMultiple;
                    subPara.Range.ParagraphFormat.LineSpacing = 13.8f;
                    }
                catch { }
                }


            // =======================================================
            // DÒNG ĐẦU: Ô PHẢI (CELL 2) - KÝ TÊN THỦ TRƯỞNG CẤP 2
            // =======================================================
            Microsoft.Office.Interop.Word.Cell cell2 = newTable.Cell(1, 2);
            cell2.LeftPadding = 0f;
            cell2.RightPadding = 0f;
            cell2.TopPadding = 0f;

            // Đọc tên trong Config
            string signerName = !string.IsNullOrEmpty(UserConfig.CustomSignerName_ND30) ? UserConfig.CustomSignerName_ND30 : "Đào Văn A";
            // This configured name is also replaced with the default.
            if (signerName == "Trần Quốc Bảo") signerName = "Đào Văn A";

            // Văn bản Ký tên tổng hợp tạo dọc
            cell2.Range.Text = $"KT. GIÁM ĐỐC\rPHÓ GIÁM ĐỐC\r\r\r\r\r\r\r\r{signerName}";

            // Định dạng phông Times New Roman cho TOÀN Ô
            cell2.Range.Font.Name = "Times New Roman";
            cell2.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; // Nhẹ nhàng cân đối ở giữa
            
            // CƯỠNG CHẾ GIÃN DÒNG ĐỒNG ĐỀU BỘI SỐ 1.15 (13.8 PT)
            cell2.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceMultiple;
            cell2.Range.ParagraphFormat.LineSpacing = 13.8f;
            cell2.Range.ParagraphFormat.SpaceBefore = 0f;
            cell2.Range.ParagraphFormat.SpaceAfter = 0f;
            cell2.Range.ParagraphFormat.LeftIndent = 0f;
            cell2.Range.ParagraphFormat.RightIndent = 0f;
            cell2.Range.ParagraphFormat.FirstLineIndent = 0f;

            // Các dòng chức danh theo Config, dòng chót tên theo Config
            for (int i = 1; i <= cell2.Range.Paragraphs.Count; i++)
                {
                try
                    {
                    Microsoft.Office.Interop.Word.Paragraph p2 = cell2.Range.Paragraphs[i];
                    // Only the last paragraph, the name, takes the name size. Every earlier
                    // paragraph, including the empty ones, takes the title size.
                    p2.Range.Font.Size = (i == cell2.Range.Paragraphs.Count) ? UserConfig.FontSize_ND30_SignerName : UserConfig.FontSize_ND30_SignerTitle;
                    p2.Range.Font.Bold = 1; // Đậm trang trọng
                    p2.Range.Font.Italic = 0;
                    try
                        {
                        // Bold and no italic are set again word by word. A failure on one word is
                        // skipped and the rest still run.
                        foreach (Microsoft.Office.Interop.Word.Range w in p2.Range.Words)
                            {
                            try { w.Font.Bold = 1; w.Font.Italic = 0; } catch { }
                            }
                        }
                    catch { }
                    p2.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                    p2.Range.ParagraphFormat.SpaceBefore = 0f;
                    p2.Range.ParagraphFormat.SpaceAfter = 0f;
                    p2.Range.ParagraphFormat.LeftIndent = 0f;
                    p2.Range.ParagraphFormat.RightIndent = 0f;
                    p2.Range.ParagraphFormat.FirstLineIndent = 0f;
                    p2.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceMultiple;
                    p2.Range.ParagraphFormat.LineSpacing = 13.8f;
                    }
                catch { }
                }

            // Chọn bảng vừa chèn
            try { newTable.Select(); } catch { }
            // The status message names the orientation that was actually used, including a forced
            // one.
            app.StatusBar = string.Format("DALNELOR: Đã chèn bảng Nơi nhận & Ký tên cho KHỔ {0} thành công!", isLandscape ? "NGANG" : "DỌC");
            return true;
            }
        catch (Exception ex)
            {
            MessageBox.Show("Có lỗi khi chèn bảng Nơi nhận & Ký tên:\n" + ex.Message, "Lỗi chèn bảng", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
            }
        }


    // =========================================================================================
    // CHÈN BẢNG CÁ NHÂN HOÁ (CUSTOM FOOTER TABLE DÙNG CẤU HÌNH CUSTOM TỪ UserConfig)
    // =========================================================================================
    public static bool InsertCustomFooterTable(Microsoft.Office.Interop.Word.Application app, bool? forceLandscape = null)
        {
        // Same flow as InsertFooterTable, but the recipients, signer title and signer name come
        // from user settings. It returns false without touching the document when no document is
        // open.
        if (app == null || app.ActiveDocument == null)
            {
            MessageBox.Show("Vui lòng mở một tài liệu Word để chèn bảng mẫu!", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return false;
            }

        Document doc = app.ActiveDocument;
        try
            {
            // 1. KÍCH HOẠT FOCUS VÀO TÀI LIỆU
            doc.Activate();
            Range insertRange = app.Selection.Range;

            // 2. XÁC ĐỊNH HƯỚNG GIẤY (KHỔ NGANG HOẶC DỌC)
            bool isLandscape = DetectIsLandscape(app, doc, insertRange, forceLandscape);

            // Nếu đang chọn Config theo chuẩn Đảng thì sử dụng kịch bản chèn bên module Đảng
            if (UserConfig.IsDangStandard)
                {
                // As above, this runs with the unmoved selection range.
                return InsertCustomFooterTable_Dang(app, doc, insertRange, isLandscape);
                }

            // 3. TÍNH TOÁN ĐỘ RỘNG BẢNG KHỚP CHÍNH XÁC LỀ TRANG
            Section sRange = insertRange != null && insertRange.Sections.Count > 0 ? insertRange.Sections[1] : doc.Sections[1];
            float tableWidth = sRange.PageSetup.PageWidth - sRange.PageSetup.LeftMargin - sRange.PageSetup.RightMargin;
            // Same fallback widths as InsertFooterTable. The two methods must be changed together
            // to keep both layouts the same.
            if (tableWidth < 300) tableWidth = isLandscape ? 700.16f : 453.54f; 

            float leftWidth, rightWidth;
            if (isLandscape)
                {
                // Khổ ngang: Cột trái 50% làm tròn xuống, cột phải 50% còn lại
                leftWidth = (float)Math.Floor(tableWidth / 2f);
                rightWidth = tableWidth - leftWidth;
                }
            else
                {
                // Khổ dọc: Cột trái 226.55pt, cột phải bù vào phần còn lại
                leftWidth = 226.55f;
                rightWidth = tableWidth - leftWidth; 
                
                // Bảo đảm cột phải không hẹp hơn 227.05pt
                if (rightWidth < 227.05f) rightWidth = 227.05f; 
                }

            // Nếu con trỏ đang nằm trong bảng thì đưa điểm chèn ra sau bảng đó
            if (insertRange.get_Information(WdInformation.wdWithInTable) != null && (bool)insertRange.get_Information(WdInformation.wdWithInTable))
                {
                try
                    {
                    Microsoft.Office.Interop.Word.Table containingTbl = insertRange.Tables[1];
                    Microsoft.Office.Interop.Word.Range tblRange = containingTbl.Range;
                    tblRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                    tblRange.InsertParagraphAfter();
                    tblRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                    // On failure the table is inserted at the original cursor.
                    insertRange = tblRange;
                    }
                catch { }
                }

            // 4. CHÈN BẢNG 1 DÒNG 2 CỘT
            Microsoft.Office.Interop.Word.Table newTable = doc.Tables.Add(insertRange, 1, 2, Missing.Value, Missing.Value);
            newTable.Borders.Enable = 0; // Xóa toàn bộ viền bao quanh
            newTable.Rows.Alignment = WdRowAlignment.wdAlignRowLeft;
            newTable.Rows.LeftIndent = 0f; // Neo sát lề trái trang giấy
            
            // Xóa khoảng cách đệm của toàn bộ bảng
            newTable.LeftPadding = 0f;
            newTable.RightPadding = 0f;
            newTable.TopPadding = 0f;
            newTable.BottomPadding = 0f;

            // Neo sát lề trái tuyệt đối bằng cách reset LeftIndent của từng dòng
            for (int i = 1; i <= newTable.Rows.Count; i++)
                {
                try { newTable.Rows[i].LeftIndent = 0f; } catch { }
                }

            // BẮT BUỘC khóa AutoFit = None để Word không tự động bóp méo
            try { newTable.AutoFitBehavior(WdAutoFitBehavior.wdAutoFitFixed); } catch { }

            // Thiết lập chiều rộng từng ô
            newTable.Cell(1, 1).Width = leftWidth;
            newTable.Cell(1, 2).Width = rightWidth;

            // =======================================================
            // DÒNG ĐẦU: Ô TRÁI (CELL 1) - NƠI NHẬN TUỲ BIẾN
            // =======================================================
            Microsoft.Office.Interop.Word.Cell cell1 = newTable.Cell(1, 1);
            cell1.LeftPadding = 0f;
            cell1.RightPadding = 0f;
            cell1.TopPadding = 0f;
            cell1.BottomPadding = 0f;

            // Null or whitespace-only settings fall back to the built-in recipient list. Any other
            // text is inserted as is, with \r starting each paragraph.
            string currentRecipients = (UserConfig.CustomRecipients_ND30 ?? "").Trim();
            if (string.IsNullOrEmpty(currentRecipients))
                {
                currentRecipients = "Nơi nhận:\r- Như trên;\r- Giám đốc Công ty (để b/c);\r- Các Phó Giám đốc Công ty (để p/h c/đ);\r- Lưu: VT, KT.";
                }
            cell1.Range.Text = currentRecipients;

            // Định dạng phông Times New Roman đồng nhất cho TOÀN Ô
            cell1.Range.Font.Name = "Times New Roman";
            cell1.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
            
            // CƯỠNG CHẾ GIÃN DÒNG ĐỒNG ĐỀU BỘI SỐ 1.15 (13.8 PT)
            cell1.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceMultiple;
            cell1.Range.ParagraphFormat.LineSpacing = 13.8f;
            cell1.Range.ParagraphFormat.SpaceBefore = 0f;
            cell1.Range.ParagraphFormat.SpaceAfter = 0f;
            cell1.Range.ParagraphFormat.LeftIndent = 0f;
            cell1.Range.ParagraphFormat.RightIndent = 0f;
            cell1.Range.ParagraphFormat.FirstLineIndent = 0f;

            // DÒNG 1: "Nơi nhận" được đậm và nghiêng theo Config
            int totalParagraphs = cell1.Range.Paragraphs.Count;
            // The first paragraph of the custom text is styled as the heading even if it is not
            // "Nơi nhận:".
            if (totalParagraphs >= 1)
                {
                Microsoft.Office.Interop.Word.Paragraph recPara1 = cell1.Range.Paragraphs[1];
                recPara1.Range.Font.Size = UserConfig.FontSize_ND30_RecTitle;
                recPara1.Range.Font.Bold = 1; // Đậm
                recPara1.Range.Font.Italic = 1; // Nghiêng

                // Các dòng còn lại tô chữ thường theo Config
                for (int i = 2; i <= totalParagraphs; i++)
                    {
                    Microsoft.Office.Interop.Word.Paragraph recParaN = cell1.Range.Paragraphs[i];
                    recParaN.Range.Font.Size = UserConfig.FontSize_ND30_RecContent;
                    recParaN.Range.Font.Bold = 0;
                    recParaN.Range.Font.Italic = 0;

                    // ClearRunBold runs after the paragraph-level bold reset, on each content
                    // paragraph only.
                    ClearRunBold(recParaN.Range);
                    }
                }


            // =======================================================
            // DÒNG ĐẦU: Ô PHẢI (CELL 2) - KÝ TÊN THỦ TRƯỞNG CẤP 2
            // =======================================================
            Microsoft.Office.Interop.Word.Cell cell2 = newTable.Cell(1, 2);
            cell2.LeftPadding = 0f;
            cell2.RightPadding = 0f;
            cell2.TopPadding = 0f;
            cell2.BottomPadding = 0f;

            // The default title applies only when the setting is null. An empty or blank setting
            // leaves an empty title paragraph.
            string signerTitle = (UserConfig.CustomSignerTitle_ND30 ?? "GIÁM ĐỐC").Trim();
            // \r\n is replaced first; replacing \n first would turn \r\n into \r\r and add an
            // empty paragraph. Word splits paragraphs on \r, so each title line becomes its own
            // paragraph.
            signerTitle = signerTitle.Replace("\r\n", "\r").Replace("\n", "\r");

            string signerName = (UserConfig.CustomSignerName_ND30 ?? "Đào Văn A").Trim();
            // Both an empty name and this configured name fall back to the default name.
            if (signerName == "Trần Quốc Bảo" || string.IsNullOrEmpty(signerName)) signerName = "Đào Văn A";

            // Ký tên tuỳ biến tạo dọc
            cell2.Range.Text = $"{signerTitle}\r\r\r\r\r{signerName}";

            // Định dạng phông Times New Roman đồng nhất cho TOÀN Ô
            cell2.Range.Font.Name = "Times New Roman";
            cell2.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
            
            // CƯỠNG CHẾ GIÃN DÒNG ĐỒNG ĐỀU BỘI SỐ 1.15 (13.8 PT)
            cell2.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceMultiple;
            cell2.Range.ParagraphFormat.LineSpacing = 13.8f;
            cell2.Range.ParagraphFormat.SpaceBefore = 0f;
            cell2.Range.ParagraphFormat.SpaceAfter = 0f;
            cell2.Range.ParagraphFormat.LeftIndent = 0f;
            cell2.Range.ParagraphFormat.RightIndent = 0f;
            cell2.Range.ParagraphFormat.FirstLineIndent = 0f;

            // Dòng đầu của chức danh theo Config, dòng chót tên theo Config
            int p2Count = cell2.Range.Paragraphs.Count;
            if (p2Count >= 1)
                {
                for (int i = 1; i <= p2Count; i++)
                    {
                    try
                        {
                        Microsoft.Office.Interop.Word.Paragraph signerP = cell2.Range.Paragraphs[i];
                        // Count is read once before the loop. The last paragraph, the name, takes
                        // the name size; every other paragraph takes the title size.
                        signerP.Range.Font.Size = (i == p2Count) ? UserConfig.FontSize_ND30_SignerName : UserConfig.FontSize_ND30_SignerTitle;
                        signerP.Range.Font.Bold = 1;
                        signerP.Range.Font.Italic = 0;

                        try
                            {
                            foreach (Microsoft.Office.Interop.Word.Range w in signerP.Range.Words)
                                {
                                try { w.Font.Bold = 1; w.Font.Italic = 0; } catch { }
                                }
                            }
                        catch { }
                        }
                    catch { }
                    }
                }

            // FORMAT BẢNG & SELECT CON TRỎ
            try 
                { 
                // FormatFooterTable runs after all text and fonts are set. Its failures are
                // ignored so the insert still counts as successful.
                FormatFooterTable(newTable, isLandscape); 
                }
            catch { }

            try 
                {
                newTable.Select(); 
                }
            catch { }

            app.StatusBar = $"DALNELOR: Đã chèn Nơi nhận & Ký tên theo CẤU HÌNH CÁ NHÂN cho KHỔ {(isLandscape ? "NGANG" : "DỌC")} thành công!";
            return true;
            }
        catch (Exception ex)
            {
            // Any exception not swallowed above ends here. A table already added by that point is
            // not removed.
            MessageBox.Show("Có lỗi khi chèn bảng Nơi nhận & Ký tên:\n" + ex.Message, "Lỗi chèn bảng", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
            }
        }
    }
}
