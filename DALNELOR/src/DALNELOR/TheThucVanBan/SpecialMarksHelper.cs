using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Core;

namespace DALNELOR.TheThucVanBan
{
    /// <summary>
    /// Helper class chuyên xử lý các dấu chỉ dẫn, thông báo khẩn-mật, chỉ mục, và chân trang cơ quan 
    /// chuẩn ban hành văn bản theo Nghị định 30/2020/NĐ-CP.
    /// </summary>
    public static class SpecialMarksHelper
    {
        // Hằng số chuyển đổi đơn vị (1 point = 1/72 inch; 1 mm = 2.83465 points)
        private const float MM_TO_PT = 2.83465f;

        /// <summary>
        /// Thêm Shape loại 1 (msoShapeRectangle), neo tại đoạn có con trỏ, tọa độ tính theo trang.
        /// Left and Top are set again after the relative positions, since Word recomputes them
        /// when those change.
        /// </summary>
        private static Microsoft.Office.Interop.Word.Shape AddBoxAtCursor(Microsoft.Office.Interop.Word.Document doc, Microsoft.Office.Interop.Word.Selection sel, float left, float top, float width, float height)
        {
            object anchor = sel.Range;
            Microsoft.Office.Interop.Word.Shape shape = doc.Shapes.AddShape(1, left, top, width, height, ref anchor);
            shape.RelativeHorizontalPosition = WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage;
            shape.RelativeVerticalPosition = WdRelativeVerticalPosition.wdRelativeVerticalPositionPage;
            shape.Left = left;
            shape.Top = top;
            return shape;
        }

        /// <summary>
        /// Cơ chế chèn Độ khẩn dưới dạng khung văn bản nổi (Floating TextFrame)
        /// tại vị trí con trỏ hiện tại trên trang.
        /// </summary>
        public static void InsertDoKhan(Microsoft.Office.Interop.Word.Application app, string khanText)
        {
                            // With no open document this returns silently. Once AddShape has run,
                            // any later COM failure is caught below. The half-formatted rectangle
                            // then stays in the document and the error shows in a message box.
                            if (app == null || app.Documents.Count == 0) return;
            try
            {
                Microsoft.Office.Interop.Word.Document doc = app.ActiveDocument;
                Microsoft.Office.Interop.Word.Selection sel = app.Selection;

                // Lấy vị trí con trỏ so với mép trang
                float posX = Convert.ToSingle(sel.get_Information(WdInformation.wdHorizontalPositionRelativeToPage));
                float posY = Convert.ToSingle(sel.get_Information(WdInformation.wdVerticalPositionRelativeToPage));
                // A reading of zero or below is treated as unknown, and the box falls back to 30
                // mm from the left and 25 mm from the top of the page.
                if (posX <= 0) posX = 30.0f * MM_TO_PT; // 30 mm -> 85.0395 pt
                if (posY <= 0) posY = 25.0f * MM_TO_PT; // 25 mm -> 70.866 pt

                float boxWidth = 36.0f * MM_TO_PT;    // 36 mm -> 102.047 pt
                float boxHeight = 8.5f * MM_TO_PT;    // 8.5 mm -> 24.095 pt

                Microsoft.Office.Interop.Word.Shape shape = AddBoxAtCursor(doc, sel, posX, posY, boxWidth, boxHeight);
                
                // Chế độ bao chữ dạng khung vuông (wdWrapSquare = 0)
                shape.WrapFormat.Type = Microsoft.Office.Interop.Word.WdWrapType.wdWrapSquare;

                // Cấu hình Nền Trắng
                shape.Fill.Solid();
                shape.Fill.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.White);

                // Cấu hình Viền Đỏ mảnh sắc cạnh
                shape.Line.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Red);
                // The weight is in points, so 1 pt is about 0.35 mm.
                shape.Line.Weight = 1.0f;

                // Triệt tiêu hoàn toàn Blur, OffsetX, OffsetY, Transparency chống vẽ đường bóng mờ nhòe
                shape.Shadow.Visible = MsoTriState.msoFalse;
                // Each shadow setter sits in its own empty catch, so a setter Word rejects for
                // this shape neither skips the rest nor aborts the insert. Transparency 1 means
                // fully transparent, so any shadow that still renders stays invisible.
                try { shape.Shadow.Blur = 0f; } catch { }
                try { shape.Shadow.OffsetX = 0f; } catch { }
                try { shape.Shadow.OffsetY = 0f; } catch { }
                try { shape.Shadow.Transparency = 1f; } catch { }

                // Cấu hình Khung văn bản căn giữa Ngang/Dọc, loại bỏ mọi đệm Margin tràn
                Microsoft.Office.Interop.Word.TextFrame tf = shape.TextFrame;
                // Zero padding leaves the full 8.5 mm (about 24.1 pt) height for one 13 pt bold
                // line. Word's default inner margins would take part of that height.
                tf.MarginTop = 0;
                tf.MarginBottom = 0;
                tf.MarginLeft = 0;
                tf.MarginRight = 0;
                tf.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;

                Microsoft.Office.Interop.Word.Range tr = tf.TextRange;
                // A null khanText throws here. It is caught below and reported in the message box.
                // The case change uses the current culture, so Vietnamese diacritics keep their
                // marks in upper case.
                tr.Text = khanText.ToUpper().Trim();
                tr.Font.Name = "Times New Roman";
                tr.Font.Size = 13;
                tr.Font.Bold = 1;
                // ColorTranslator.ToOle yields a BGR integer, so Color.Red becomes 0x0000FF (255).
                // That is the same value WdColor expects for red.
                tr.Font.Color = (Microsoft.Office.Interop.Word.WdColor)ColorTranslator.ToOle(Color.Red);
                tr.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Lỗi khi chèn dấu độ khẩn: " + ex.Message, "Lỗi", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Cơ chế chèn Độ mật dưới dạng khung văn bản nổi (Floating TextFrame)
        /// tại vị trí con trỏ hiện tại trên trang.
        /// </summary>
        public static void InsertDoMat(Microsoft.Office.Interop.Word.Application app, string matText)
        {
                            if (app == null || app.Documents.Count == 0) return;
            try
            {
                Microsoft.Office.Interop.Word.Document doc = app.ActiveDocument;
                Microsoft.Office.Interop.Word.Selection sel = app.Selection;

                // Lấy vị trí con trỏ so với mép trang
                float posX = Convert.ToSingle(sel.get_Information(WdInformation.wdHorizontalPositionRelativeToPage));
                float posY = Convert.ToSingle(sel.get_Information(WdInformation.wdVerticalPositionRelativeToPage));
                if (posX <= 0) posX = 30.0f * MM_TO_PT; // 30 mm -> 85.0395 pt
                if (posY <= 0) posY = 25.0f * MM_TO_PT; // 25 mm -> 70.866 pt

                // Only the width changes between the three mark types (36, 32 and 45 mm). All
                // three share the 8.5 mm height.
                float boxWidth = 32.0f * MM_TO_PT;    // 32 mm -> 90.709 pt
                float boxHeight = 8.5f * MM_TO_PT;    // 8.5 mm -> 24.095 pt

                Microsoft.Office.Interop.Word.Shape shape = AddBoxAtCursor(doc, sel, posX, posY, boxWidth, boxHeight);
                
                // Chế độ bao chữ dạng khung vuông (wdWrapSquare = 0)
                shape.WrapFormat.Type = Microsoft.Office.Interop.Word.WdWrapType.wdWrapSquare;

                // Cấu hình Nền Trắng
                shape.Fill.Solid();
                shape.Fill.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.White);

                // Cấu hình Viền Đỏ mảnh sắc cạnh
                shape.Line.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Red);
                shape.Line.Weight = 1.0f;

                // Triệt tiêu hoàn toàn Blur, OffsetX, OffsetY, Transparency chống vẽ đường bóng mờ nhòe
                shape.Shadow.Visible = MsoTriState.msoFalse;
                try { shape.Shadow.Blur = 0f; } catch { }
                try { shape.Shadow.OffsetX = 0f; } catch { }
                try { shape.Shadow.OffsetY = 0f; } catch { }
                try { shape.Shadow.Transparency = 1f; } catch { }

                // Cấu hình Khung văn bản căn giữa Ngang/Dọc, loại bỏ mọi đệm Margin tràn
                Microsoft.Office.Interop.Word.TextFrame tf = shape.TextFrame;
                tf.MarginTop = 0;
                tf.MarginBottom = 0;
                tf.MarginLeft = 0;
                tf.MarginRight = 0;
                tf.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;

                Microsoft.Office.Interop.Word.Range tr = tf.TextRange;
                tr.Text = matText.ToUpper().Trim();
                tr.Font.Name = "Times New Roman";
                tr.Font.Size = 13;
                tr.Font.Bold = 1;
                tr.Font.Color = (Microsoft.Office.Interop.Word.WdColor)ColorTranslator.ToOle(Color.Red);
                tr.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Lỗi khi chèn dấu độ mật: " + ex.Message, "Lỗi", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Cơ chế chèn Chỉ dẫn dưới dạng khung văn bản nổi (Floating TextFrame)
        /// tại vị trí con trỏ hiện tại trên trang.
        /// </summary>
        public static void InsertChiDan(Microsoft.Office.Interop.Word.Application app, string chiDanText)
        {
                            if (app == null || app.Documents.Count == 0) return;
            try
            {
                Microsoft.Office.Interop.Word.Document doc = app.ActiveDocument;
                Microsoft.Office.Interop.Word.Selection sel = app.Selection;

                // Lấy vị trí con trỏ so với mép trang
                float posX = Convert.ToSingle(sel.get_Information(WdInformation.wdHorizontalPositionRelativeToPage));
                float posY = Convert.ToSingle(sel.get_Information(WdInformation.wdVerticalPositionRelativeToPage));
                if (posX <= 0) posX = 30.0f * MM_TO_PT; // 30 mm -> 85.0395 pt
                if (posY <= 0) posY = 25.0f * MM_TO_PT; // 25 mm -> 70.866 pt

                float boxWidth = 45.0f * MM_TO_PT;    // 45 mm -> 127.559 pt
                float boxHeight = 8.5f * MM_TO_PT;    // 8.5 mm -> 24.095 pt

                Microsoft.Office.Interop.Word.Shape shape = AddBoxAtCursor(doc, sel, posX, posY, boxWidth, boxHeight);
                
                // Chế độ bao chữ dạng khung vuông (wdWrapSquare = 0)
                shape.WrapFormat.Type = Microsoft.Office.Interop.Word.WdWrapType.wdWrapSquare;

                // Cấu hình Nền Trắng
                shape.Fill.Solid();
                shape.Fill.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.White);

                // Cấu hình Viền Xanh dương mảnh sắc cạnh
                shape.Line.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.DarkBlue);
                shape.Line.Weight = 0.75f;

                // Triệt tiêu hoàn toàn Blur, OffsetX, OffsetY, Transparency chống vẽ đường bóng mờ nhòe
                shape.Shadow.Visible = MsoTriState.msoFalse;
                try { shape.Shadow.Blur = 0f; } catch { }
                try { shape.Shadow.OffsetX = 0f; } catch { }
                try { shape.Shadow.OffsetY = 0f; } catch { }
                try { shape.Shadow.Transparency = 1f; } catch { }

                // Cấu hình Khung văn bản căn giữa Ngang/Dọc, loại bỏ mọi đệm Margin tràn
                Microsoft.Office.Interop.Word.TextFrame tf = shape.TextFrame;
                tf.MarginTop = 0;
                tf.MarginBottom = 0;
                tf.MarginLeft = 0;
                tf.MarginRight = 0;
                tf.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;

                Microsoft.Office.Interop.Word.Range tr = tf.TextRange;
                tr.Text = chiDanText.ToUpper().Trim();
                tr.Font.Name = "Times New Roman";
                tr.Font.Size = 12;
                tr.Font.Bold = 1;
                // The text colour comes from Word's own palette constant, while the border colour
                // comes from System.Drawing.Color.DarkBlue (0,0,139).
                tr.Font.Color = Microsoft.Office.Interop.Word.WdColor.wdColorDarkBlue;
                tr.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Lỗi khi chèn chỉ dẫn: " + ex.Message, "Lỗi", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Cơ chế chèn Chân trang cơ quan ban hành vào Footer chính của section 1 (Ô số 13 trong Phụ lục 3).
        /// </summary>
        public static void InsertFooterAgencyInfo(Microsoft.Office.Interop.Word.Application app)
        {
                            if (app == null || app.Documents.Count == 0) return;
            try
            {
                Microsoft.Office.Interop.Word.Document doc = app.ActiveDocument;
                // Sections is 1-based. Only the primary footer of the first section is written.
                // Other sections show it only if their footers are linked to the previous one, and
                // a distinct first-page footer is left untouched.
                Microsoft.Office.Interop.Word.Section sec = doc.Sections[1];
                Microsoft.Office.Interop.Word.HeaderFooter fi = sec.Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary];

                // Chèn địa chỉ cơ quan, số điện thoại, email vào Footer (Ô 13 mẫu chân trang)
                string footerText = "Địa chỉ: Số 1 Đường Mẫu, Quận Mẫu, Thành phố Mẫu - Điện thoại: (000) 00000000 - Email: lienhe@coquan.example - Website: https://coquan.example";
                // Assigning Range.Text replaces everything already in this footer, including any
                // page-number field, with this single string.
                fi.Range.Text = footerText;

                // Thiết lập in nghiêng nhỏ 10pt màu xám, căn giữa
                fi.Range.Font.Name = "Times New Roman";
                fi.Range.Font.Size = 10;
                fi.Range.Font.Italic = 1;
                // Color.Gray (128,128,128) converts to 0x808080, which is 8421504.
                fi.Range.Font.Color = (Microsoft.Office.Interop.Word.WdColor)ColorTranslator.ToOle(Color.Gray);
                fi.Range.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
                
                // Only the footer insert reports success. The three mark inserts give no feedback
                // unless they fail.
                MessageBox.Show("Đã chèn thông tin chân trang cơ quan (Ô số 13 NĐ 30) thành công!", "DC Word - Thông Báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Lỗi khi chèn chân trang cơ quan: " + ex.Message, "Lỗi", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Hàm định tuyến chèn các đối tượng dấu đặc biệt theo Tag từ RichText nâng cao.
        /// </summary>
        public static void InsertSpecialMark(Microsoft.Office.Interop.Word.Application app, string tag)
        {
                            // Only app is checked here. Each insert method does its own
                            // open-document check.
                            if (app == null) return;
            // There is no null check on tag, and this call sits outside any try, so a null tag
            // throws to the caller. ToUpper makes matching case-insensitive, and an unrecognised
            // tag does nothing.
            switch (tag.ToUpper())
            {
                case "HOA_TOC": InsertDoKhan(app, "HỎA TỐC"); break;
                case "THUONG_KHAN": InsertDoKhan(app, "THƯỢNG KHẨN"); break;
                case "KHAN": InsertDoKhan(app, "KHẨN"); break;
                case "MAT": InsertDoMat(app, "MẬT"); break;
                case "TOI_MAT": InsertDoMat(app, "TỐI MẬT"); break;
                case "TUYET_MAT": InsertDoMat(app, "TUYỆT MẬT"); break;
                case "LUU_HANH": InsertChiDan(app, "LƯU HÀNH NỘI BỘ"); break;
                case "XEM_XONG": InsertChiDan(app, "XEM XONG TRẢ LẠI"); break;
                case "FOOTER": InsertFooterAgencyInfo(app); break;
            }
        }
    }
}
