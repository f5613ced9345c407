using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DALNELOR.TheThucVanBan;
using Xunit;

namespace DALNELOR.Tests
{
    public class MauVanBanTests
    {
        [Fact]
        public void BatTatBangMauXemTruocVaMoPdf()
        {
            var a = new AddIn("Nội dung");
            a.Click("tglMauVanBan");
            var bang = Application.OpenForms.OfType<FormSampleSidebar>().ToList();
            Assert.Single(bang);
            Assert.True(bang[0].Visible);

            // Mẫu 1.5 được chọn sẵn và hiện một trang xem trước; mẫu 15 có hai trang.
            var cbo = Ui.All<ComboBox>(bang[0]).Single();
            Assert.Equal(4, cbo.SelectedIndex);
            Assert.Single(Ui.All<PictureBox>(bang[0]));
            cbo.SelectedIndex = 14;
            Assert.Equal(2, Ui.All<PictureBox>(bang[0]).Count());

            // "Mở PDF gốc" ghi PDF nhúng của mẫu ra thư mục tạm rồi mở nó.
            cbo.SelectedIndex = 4;
            string pdf = Path.Combine(Path.GetTempPath(), "DALNELOR_ND30", "1.5 Công văn.pdf");
            if (File.Exists(pdf)) File.Delete(pdf);
            Ui.Run(() => Ui.All<Button>(bang[0]).Single(b => b.Text == "Mở PDF gốc").PerformClick());
            string text = File.ReadAllText(pdf, Encoding.ASCII);
            Assert.StartsWith("%PDF-", text);
            Assert.Contains("(Mau 1.5 - Cong van hanh chinh) Tj", text);
            string title = string.Concat(Encoding.BigEndianUnicode.GetBytes("Mẫu 1.5 - Công văn hành chính").Select(b => b.ToString("X2")));
            Assert.Contains("/Title <FEFF" + title + ">", text);

            a.Click("tglMauVanBan");
            Assert.Empty(Application.OpenForms.OfType<FormSampleSidebar>());
        }
    }
}
