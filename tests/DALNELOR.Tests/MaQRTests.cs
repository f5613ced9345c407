using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace DALNELOR.Tests
{
    public class MaQRTests
    {
        /// <summary>Điền nội dung và vị trí chèn trên FormChenQrCode rồi bấm nút chèn (hoặc chỉ bấm chèn rồi đóng form).</summary>
        private static Func<Form, bool> DienForm(string content, bool topRight, bool closeAfter = false)
        {
            return f =>
            {
                if (!f.Text.Contains("Chèn Mã QR")) return false;
                f.BeginInvoke((Action)(() =>
                {
                    Ui.All<TextBox>(f).First(t => t.Multiline).Text = content;
                    Ui.All<RadioButton>(f).First(r => r.Text.StartsWith(topRight ? "Chèn góc trên bên phải" : "Chèn tại vị trí con trỏ")).Checked = true;
                    Ui.All<Button>(f).First(b => b.Text == "Chèn Mã QR Vào Word").PerformClick();
                    if (closeAfter) Ui.All<Button>(f).First(b => b.Text == "Đóng").PerformClick();
                }));
                return true;
            };
        }

        [Fact]
        public void ChenMaQRTaiConTroVaGocTrenPhai()
        {
            var a = new AddIn("Số: 12/CV-PC", "Nội dung văn bản");
            float size = 3f * 28.3465f;

            a.Doc.Range(4, 4).Select();
            Assert.Empty(a.Click("btnMaQR", null, DienForm("https://docs-portal.example/vanban?doc=12", false)));
            Assert.Equal(1, a.Doc.InlineShapes.Count);
            Word.InlineShape pic = a.Doc.InlineShapes[1];
            Assert.Equal(4, pic.Range.Start);
            Assert.Equal("Số: /12/CV-PC\rNội dung văn bản\r", a.Text);
            Assert.Equal(size, pic.Width, 2);
            Assert.Equal(size, pic.Height, 2);
            Assert.Equal(0, a.Doc.Shapes.Count);

            Assert.Empty(a.Click("btnMaQR", null, DienForm("Số 12/CV-PC", true)));
            Assert.Equal(1, a.Doc.Shapes.Count);
            Word.Shape s = a.Doc.Shapes[1];
            Word.PageSetup ps = a.Doc.PageSetup;
            Assert.Equal(new[] { ps.PageWidth - ps.RightMargin - size, ps.TopMargin, size, size }, new[] { s.Left, s.Top, s.Width, s.Height });
            Assert.Equal(Word.WdWrapType.wdWrapSquare, s.WrapFormat.Type);
            Assert.Equal(1, a.Doc.InlineShapes.Count);
        }

        [Fact]
        public void NoiDungTrongThiCanhBao()
        {
            var a = new AddIn("Nội dung văn bản");
            var msgs = a.Click("btnMaQR", null, DienForm("   ", false, true));
            Assert.Equal(new[] { "Vui lòng nhập nội dung cần tạo mã QR." }, msgs);
            Assert.Equal(0, a.Doc.InlineShapes.Count + a.Doc.Shapes.Count);
            Assert.Equal("Nội dung văn bản\r", a.Text);
        }
    }
}
