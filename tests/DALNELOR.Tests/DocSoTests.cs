using System.Linq;
using System.Windows.Forms;
using DALNELOR.TheThucVanBan;
using Xunit;

namespace DALNELOR.Tests
{
    public class DocSoTests
    {
        [Fact]
        public void DocSoTienVaDienTichRoiChenSauVungChon()
        {
            var a = new AddIn("Giá trị 1.250.000 đồng, diện tích 125,5 m2.");
            string outputs = "";
            System.Func<Form, bool> chen = f =>
            {
                if (!(f is FormDocSo)) return false;
                outputs += Ui.All<TextBox>(f).Single(t => t.ReadOnly).Text + "|";
                Ui.All<Button>(f).Single(b => b.Text.Contains("Chèn")).PerformClick();
                return true;
            };

            int so = a.Text.IndexOf("1.250.000");
            a.Doc.Range(so, so + "1.250.000".Length).Select();
            var msgs = a.Click("btnDocSoTien", onForm: chen);
            int dt = a.Text.IndexOf("125,5");
            a.Doc.Range(dt, dt + "125,5".Length).Select();
            msgs.AddRange(a.Click("btnDocDienTich", onForm: chen));

            Assert.Equal("Một triệu hai trăm năm mươi nghìn đồng chẵn|Một trăm hai mươi lăm phẩy năm mét vuông|", outputs);
            string expected = "Giá trị 1.250.000 (Một triệu hai trăm năm mươi nghìn đồng chẵn) đồng, diện tích 125,5 (Một trăm hai mươi lăm phẩy năm mét vuông) m2.\r";
            Assert.Equal(expected, a.Text);
            // The cursor is left just after the closing parenthesis of the last insert.
            Assert.Equal(expected.IndexOf(" m2."), a.App.Selection.Start);
            Assert.Empty(msgs);

            // A number that cannot be read shows the error, and Insert leaves the document alone.
            var b = new AddIn("Giá trị abc đồng.");
            b.Doc.Range(8, 11).Select();
            msgs = b.Click("btnDocSoTien", onForm: f =>
            {
                if (!(f is FormDocSo)) return false;
                outputs = Ui.All<TextBox>(f).Single(t => t.ReadOnly).Text;
                // Bấm sau khi lượt hẹn giờ kết thúc, để hộp thông báo của nút còn được trả lời.
                f.BeginInvoke((System.Action)(() => { Ui.All<Button>(f).Single(x => x.Text.Contains("Chèn")).PerformClick(); f.Close(); }));
                return true;
            });
            Assert.Equal("Số tiền không hợp lệ hoặc quá lớn!", outputs);
            Assert.Equal(new[] { "Chưa có kết quả đọc số để chèn!" }, msgs);
            Assert.Equal("Giá trị abc đồng.\r", b.Text);
        }
    }
}
