using System;
using System.Linq;
using System.Windows.Forms;
using App.Formatting;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace DALNELOR.Tests
{
    public class DanhSoTests
    {
        private static string[] DanhSo(AddIn a, int first, int last, Action<Form> setUp)
        {
            a.Doc.Range(a.Doc.Paragraphs[first].Range.Start, a.Doc.Paragraphs[last].Range.End).Select();
            var msgs = a.Click("btnDanhSo", null, f =>
            {
                if (!(f is NumberingForm)) return false;
                // Bấm sau khi lượt hẹn giờ kết thúc, để hộp thông báo của nút còn được trả lời.
                f.BeginInvoke((Action)(() =>
                {
                    setUp(f);
                    Ui.All<Button>(f).Single(b => b.Text.StartsWith("Áp dụng")).PerformClick();
                    if (f.Visible) f.Close();
                }));
                return true;
            });
            Assert.Single(msgs);
            return a.Doc.Paragraphs.Cast<Word.Paragraph>().Select(p => p.Range.Text.TrimEnd('\r')).ToArray();
        }

        [Fact]
        public void DanhSoMacDinhChoCacDoanDaChon()
        {
            var a = new AddIn("Tiêu đề", "Thứ nhất", "  Thứ hai", "Thứ ba", "Hết");
            var paras = DanhSo(a, 2, 4, f => { });
            // Mặc định: tiền tố "Câu", chữ số từ 1, ngăn bằng ". " (tiền tố ghép liền với số).
            Assert.Equal(new[] { "Tiêu đề", "Câu1. Thứ nhất", "Câu2. Thứ hai", "Câu3. Thứ ba", "Hết" }, paras);
        }

        [Fact]
        public void SoLaMaChiChoDongDamVaBoDongRongHoacFooter()
        {
            var a = new AddIn("Mở đầu", "Thường", "", "Kết luận", "Footer trang", "Kiến nghị", "Hết");
            foreach (int i in new[] { 1, 4, 5, 6 }) a.Doc.Paragraphs[i].Range.Font.Bold = 1;
            var paras = DanhSo(a, 1, 6, f =>
            {
                Ui.All<TextBox>(f).Single(t => t.Text == "Câu").Text = "";
                Ui.All<ComboBox>(f).Single(c => c.Items.Contains("Số La Mã (I, II, III...)")).SelectedIndex = 3;
                Ui.All<CheckBox>(f).Single(c => c.Text == "Chữ Bold (Đậm)").Checked = true;
            });
            // Đoạn không đậm, đoạn rỗng và đoạn chứa "Footer" bị bỏ qua mà không làm nhảy số.
            Assert.Equal(new[] { "I. Mở đầu", "Thường", "", "II. Kết luận", "Footer trang", "III. Kiến nghị", "Hết" }, paras);
        }

        [Fact]
        public void RiengHeadingVaGiuDinhDangTrongDoan()
        {
            var a = new AddIn("Tiêu đề", "  Thứ nhất quan trọng", "Thường", "Hết");
            Func<Word.Range> nghieng = () => { var r = a.Doc.Paragraphs[2].Range; int i = r.Start + r.Text.IndexOf("quan trọng"); return a.Doc.Range(i, i + 10); };
            nghieng().Font.Italic = 1;
            a.Doc.Paragraphs[2].Style = "Heading 1";
            var paras = DanhSo(a, 2, 3, f => Ui.All<CheckBox>(f).Single(c => c.Text == "Riêng cấp Heading (Outline)").Checked = true);
            // Chỉ đoạn kiểu Heading được đánh số; chữ nghiêng trong đoạn vẫn giữ.
            Assert.Equal(new[] { "Tiêu đề", "Câu1. Thứ nhất quan trọng", "Thường", "Hết" }, paras);
            Assert.Equal(-1, nghieng().Font.Italic);
            Assert.Equal(0, a.Doc.Paragraphs[2].Range.Characters[1].Font.Italic);
        }
    }
}
