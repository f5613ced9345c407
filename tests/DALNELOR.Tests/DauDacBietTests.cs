using System.Linq;
using System.Xml.Linq;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace DALNELOR.Tests
{
    public class DauDacBietTests
    {
        [Fact]
        public void ChenDauDacBietVaChanTrang()
        {
            var a = new AddIn("CÔNG TY ĐIỆN LỰC", "Số: 12/CV-PC", "Về việc cấp điện");
            // Tag của từng nút lấy từ Ribbon.xml, như Word chuyển cho OnAction.
            XNamespace ns = "http://schemas.microsoft.com/office/2009/07/customui";
            var tags = XDocument.Parse(a.Connect.GetCustomUI("Microsoft.Word.Document")).Descendants(ns + "button")
                .Where(b => b.Attribute("tag") != null).ToDictionary(b => (string)b.Attribute("id"), b => (string)b.Attribute("tag"));
            int red = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Red);
            int darkBlue = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.DarkBlue);
            // Nút, chữ trong khung, cỡ chữ, màu chữ, độ rộng khung (mm), màu viền.
            var marks = new[]
            {
                new { Id = "btnHoaToc", Text = "HỎA TỐC", Size = 13f, Color = red, Width = 36f, Line = red },
                new { Id = "btnThuongKhan", Text = "THƯỢNG KHẨN", Size = 13f, Color = red, Width = 36f, Line = red },
                new { Id = "btnKhan", Text = "KHẨN", Size = 13f, Color = red, Width = 36f, Line = red },
                new { Id = "btnMat", Text = "MẬT", Size = 13f, Color = red, Width = 32f, Line = red },
                new { Id = "btnToiMat", Text = "TỐI MẬT", Size = 13f, Color = red, Width = 32f, Line = red },
                new { Id = "btnTuyetMat", Text = "TUYỆT MẬT", Size = 13f, Color = red, Width = 32f, Line = red },
                new { Id = "btnLuuHanh", Text = "LƯU HÀNH NỘI BỘ", Size = 12f, Color = (int)Word.WdColor.wdColorDarkBlue, Width = 45f, Line = darkBlue },
                new { Id = "btnXemXong", Text = "XEM XONG TRẢ LẠI", Size = 12f, Color = (int)Word.WdColor.wdColorDarkBlue, Width = 45f, Line = darkBlue },
            };
            // Khung nằm tại vị trí con trỏ trên trang.
            a.Doc.Range(20, 20).Select();
            float x = (float)a.App.Selection.get_Information(Word.WdInformation.wdHorizontalPositionRelativeToPage);
            float y = (float)a.App.Selection.get_Information(Word.WdInformation.wdVerticalPositionRelativeToPage);
            for (int i = 0; i < marks.Length; i++)
            {
                var m = marks[i];
                Assert.Empty(a.Click(m.Id, tags[m.Id]));
                Assert.Equal(i + 1, a.Doc.Shapes.Count);
                Word.Shape s = a.Doc.Shapes[i + 1];
                Assert.Equal(m.Width * 2.83465f, s.Width, 2);
                Assert.Equal(new[] { x, y }, new[] { s.Left, s.Top });
                // Neo tại đoạn có con trỏ, tọa độ tính theo trang.
                Word.Range cursorPara = a.Doc.Paragraphs[2].Range;
                Assert.InRange(s.Anchor.Start, cursorPara.Start, cursorPara.End - 1);
                Assert.Equal(Word.WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage, s.RelativeHorizontalPosition);
                Assert.Equal(Word.WdRelativeVerticalPosition.wdRelativeVerticalPositionPage, s.RelativeVerticalPosition);
                Assert.Equal(m.Line, s.Line.ForeColor.RGB);
                Assert.Equal(Word.WdWrapType.wdWrapSquare, s.WrapFormat.Type);
                Assert.Equal(0f, s.TextFrame.MarginLeft);
                Word.Range tr = s.TextFrame.TextRange;
                Assert.Equal(m.Text, tr.Text.TrimEnd('\r'));
                Assert.Equal("Times New Roman", tr.Font.Name);
                Assert.Equal(m.Size, tr.Font.Size);
                Assert.Equal(-1, tr.Font.Bold);
                Assert.Equal(m.Color, (int)tr.Font.Color);
                Assert.Equal(Word.WdParagraphAlignment.wdAlignParagraphCenter, tr.ParagraphFormat.Alignment);
            }
            Assert.Equal("CÔNG TY ĐIỆN LỰC\rSố: 12/CV-PC\rVề việc cấp điện\r", a.Text);

            var msgs = a.Click("btnChanTrang", tags["btnChanTrang"]);
            Assert.Equal(new[] { "Đã chèn thông tin chân trang cơ quan (Ô số 13 NĐ 30) thành công!" }, msgs);
            Word.Range footer = a.Doc.Sections[1].Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range;
            Assert.StartsWith("Địa chỉ: ", footer.Text);
            Assert.Contains("Email: ", footer.Text);
            Assert.Equal(10f, footer.Font.Size);
            Assert.Equal(-1, footer.Font.Italic);
            Assert.Equal(0x808080, (int)footer.Font.Color);
            Assert.Equal(Word.WdParagraphAlignment.wdAlignParagraphCenter, footer.ParagraphFormat.Alignment);
            Assert.Equal(8, a.Doc.Shapes.Count);
        }
    }
}
