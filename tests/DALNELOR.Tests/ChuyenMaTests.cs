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
            // The same sentence as a .VnTime document stores it in TCVN3 (\u00ad is "ư") and as a
            // VNI-Times document stores it, then a paragraph already in Unicode.
            const string unicode = "Cộng hòa xã hội chủ nghĩa Việt Nam: Sở Tư pháp đề nghị đơn vị báo cáo công tác.";
            var a = new AddIn("Céng hßa x· héi chñ nghÜa ViÖt Nam: Së T\u00ad ph¸p ®Ò nghÞ ®¬n vÞ b¸o c¸o c«ng t¸c.",
                "Coäng hoøa xaõ hoäi chuû nghóa Vieät Nam: Sôû Tö phaùp ñeà nghò ñôn vò baùo caùo coâng taùc.", "Đã là Unicode");
            a.Doc.Paragraphs[1].Range.Font.Name = ".VnTime";
            a.Doc.Paragraphs[2].Range.Font.Name = "VNI-Times";
            var msgs = a.Click("btnChuyenMa");
            var paras = a.Doc.Paragraphs.Cast<Word.Paragraph>().Select(p => p.Range.Text.TrimEnd('\r')).ToList();
            Assert.Equal(new[] { unicode, unicode, "Đã là Unicode" }, paras);
            Assert.Equal("Times New Roman", a.Doc.Paragraphs[1].Range.Font.Name);
            Assert.Single(msgs);
        }

        [Fact]
        public void ChuyenMaGiuChuDamChuHoaVaDauTrangChanTrang()
        {
            // "Sở Tư pháp" in .VnTime with "Tư" in bold, a heading in the capitals-only .VnTimeH,
            // a .VnTime header and a VNI-Times footer.
            var a = new AddIn("Së T\u00ad ph¸p", "céng hßa");
            a.Doc.Paragraphs[1].Range.Font.Name = ".VnTime";
            a.Doc.Range(3, 6).Font.Bold = 1;
            a.Doc.Paragraphs[2].Range.Font.Name = ".VnTimeH";
            var header = a.Doc.Sections[1].Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary];
            var footer = a.Doc.Sections[1].Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary];
            header.Range.Text = "Së T\u00ad ph¸p";
            header.Range.Font.Name = ".VnTime";
            footer.Range.Text = "Trang cuoái";
            footer.Range.Font.Name = "VNI-Times";
            a.Click("btnChuyenMa");
            Assert.Equal(new[] { 0, 0, 0, -1, -1, -1, 0, 0, 0, 0 }, a.Doc.Paragraphs[1].Range.Characters.Cast<Word.Range>().Select(c => c.Font.Bold).Take(10));
            Assert.Equal("Sở Tư pháp\rCỘNG HÒA\r", a.Text);
            Assert.Equal("Sở Tư pháp", header.Range.Text.TrimEnd('\r'));
            Assert.Equal("Trang cuối", footer.Range.Text.TrimEnd('\r'));

            // The same paragraph, selected.
            var b = new AddIn("Së T\u00ad ph¸p");
            b.Doc.Paragraphs[1].Range.Font.Name = ".VnTime";
            b.Doc.Range(3, 6).Font.Bold = 1;
            b.Doc.Range(0, 10).Select();
            b.Click("btnChuyenMa");
            Assert.Equal("Sở Tư pháp\r", b.Text);
            Assert.Equal(-1, b.Doc.Range(3, 6).Font.Bold);
        }

        [Fact]
        public void ChuaKichHoatThiMoFormKichHoatVaKhongChuyenMa()
        {
            var a = new AddIn("C\u00ebng ho\u00b5");
            a.Doc.Paragraphs[1].Range.Font.Name = ".VnTime";
            bool shown = false;
            Ui.Run(() => a.Connect.OnAction(new TestRibbonControl("btnChuyenMa")), f =>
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
