using System.Linq;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace DALNELOR.Tests
{
    public class ChuyenMaTests
    {
        [Fact]
        public void ChuyenMaToanVanBanSangUnicode()
        {
            // "Cëng hoµ x· hëi" in TCVN3, "Vieät Nam" in VNI, and a paragraph already in Unicode.
            var a = new AddIn("C\u00ebng ho\u00b5 x\u00b7 h\u00ebi", "Vie\u00e4t Nam", "Đã là Unicode");
            a.Doc.Paragraphs[1].Range.Font.Name = ".VnTime";
            a.Doc.Paragraphs[2].Range.Font.Name = "VNI-Times";
            var msgs = a.Click("btnChuyenMa");
            var paras = a.Doc.Paragraphs.Cast<Word.Paragraph>().Select(p => p.Range.Text.TrimEnd('\r')).ToList();
            Assert.Equal(new[] { "Cộng hoà xã hội", "Việt Nam", "Đã là Unicode" }, paras);
            Assert.Equal("Times New Roman", a.Doc.Paragraphs[1].Range.Font.Name);
            Assert.Single(msgs);
        }

        [Fact]
        public void ChuaKichHoatThiMoFormKichHoatVaKhongChuyenMa()
        {
            var a = new AddIn("C\u00ebng ho\u00b5");
            a.Doc.Paragraphs[1].Range.Font.Name = ".VnTime";
            bool shown = false;
            Ui.Run(() => a.Connect.OnAction(new Control1("btnChuyenMa")), f =>
            {
                if (!(f is DALNELOR.TheThucVanBan.FormKichHoat)) return false;
                shown = true;
                f.Close();
                return true;
            });
            Assert.True(shown);
            Assert.Equal("C\u00ebng ho\u00b5\r", a.Text);
        }
    }
}
