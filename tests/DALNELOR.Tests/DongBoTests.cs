using System.Linq;
using System.Windows.Forms;
using DALNELOR.TheThucVanBan;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace DALNELOR.Tests
{
    public class DongBoTests
    {
        private const string Ns = "xmlns:ns0='" + FormSyncHelper.SYNC_NAMESPACE + "'";

        private static void Select(AddIn a, string text, int from = 0)
        {
            int s = a.Text.IndexOf(text, from);
            a.Doc.Range(s, s + text.Length).Select();
        }

        private static string Para(AddIn a, int i) { return a.Doc.Paragraphs[i].Range.Text.TrimEnd('\r'); }

        private static Word.CustomXMLNode Field(AddIn a)
        {
            var part = a.Doc.CustomXMLParts.SelectByNamespace(FormSyncHelper.SYNC_NAMESPACE)[1];
            return part.SelectSingleNode("/ns0:syncForm/ns0:field", Ns);
        }

        /// <summary>Fills the create dialog with a title, sets apply-all, and clicks its OK button.</summary>
        private static bool Create(Form f, string title, bool applyAll)
        {
            if (!(f is FormTaoTruongDongBo)) return false;
            Ui.All<TextBox>(f).First().Text = title;
            Ui.All<CheckBox>(f).First().Checked = applyAll;
            Ui.All<Button>(f).First(b => b.DialogResult == DialogResult.OK).PerformClick();
            return true;
        }

        [Fact]
        public void TaoRoiChenLaiTruongDongBo_HaiViTriCungNhayTheo()
        {
            var a = new AddIn("Bên A: Công ty An Phát", "Đại diện bên A", "Ký tên:");
            // The dialogs are owned by Word's window, as in the host.
            var host = new Form();
            a.App.MainWindowHandle = host.Handle;
            Select(a, "Công ty An Phát");
            var msgs = a.Click("btnTaoODongBo", null, f => Create(f, "Tên công ty", false));
            Assert.Single(msgs);
            Assert.Contains("ĐÃ TẠO Ô CHỮ ĐỒNG BỘ THÀNH CÔNG", msgs[0]);

            // The insertion point at the end of the third paragraph; the list offers the one field.
            int p3 = a.Doc.Paragraphs[3].Range.End - 1;
            a.Doc.Range(p3, p3).Select();
            int offered = -1;
            msgs = a.Click("btnChenLaiODongBo", null, f =>
            {
                if (!(f is FormChonTruongDongBo)) return false;
                var list = Ui.All<ListBox>(f).First();
                offered = list.Items.Count;
                Assert.Equal("Tên công ty  ➔  [Công ty An Phát]", list.Items[0].ToString());
                Ui.All<Button>(f).First(b => b.Text == "Chèn Ô Này").PerformClick();
                return true;
            });
            Assert.Empty(msgs);
            Assert.Equal(1, offered);
            Assert.Equal("Ký tên:Công ty An Phát", Para(a, 3));

            Field(a).Text = "Công ty Bình Minh";
            Assert.Equal("Bên A: Công ty Bình Minh", Para(a, 1));
            Assert.Equal("Ký tên:Công ty Bình Minh", Para(a, 3));

            // Typing through the re-inserted control goes to the node and to the first place.
            a.Doc.ContentControls[2].Range.Text = "Công ty Hòa Bình";
            Assert.Equal("Công ty Hòa Bình", Field(a).Text);
            Assert.Equal("Bên A: Công ty Hòa Bình", Para(a, 1));
            host.Dispose();
        }

        [Fact]
        public void TuDongDongBo_BoQuaViTriDinhChuHoacSo()
        {
            // "Điều 5." is taken without its dot; "Điều 5.2" and "Điều 50" are other numbers.
            var a = new AddIn("Điều 5. Hiệu lực", "Theo Điều 5 và Điều 5.2 của hợp đồng", "Điều 50 không đổi");
            Select(a, "Điều 5.");
            var msgs = a.Click("btnTaoODongBo", null, f => Create(f, "Điều khoản", true));
            Assert.Single(msgs);
            Assert.Contains("CHO 2 VỊ TRÍ", msgs[0]);
            Assert.Equal(2, a.Doc.ContentControls.Count);

            Field(a).Text = "Điều 6";
            Assert.Equal("Điều 6. Hiệu lực", Para(a, 1));
            Assert.Equal("Theo Điều 6 và Điều 5.2 của hợp đồng", Para(a, 2));
            Assert.Equal("Điều 50 không đổi", Para(a, 3));
        }

        [Fact]
        public void KhoiPhucLienKet_GanLaiCacOBiMatLienKet()
        {
            var a = new AddIn("Công ty An Phát ký với Công ty An Phát");
            Select(a, "Công ty An Phát");
            a.Click("btnTaoODongBo", null, f => Create(f, "Tên công ty", true));
            Assert.Equal(2, a.Doc.ContentControls.Count);

            // As after copying the text into another file: the controls keep their tag, not the part.
            foreach (Word.ContentControl c in a.Doc.ContentControls) c.XMLMapping.Delete();
            a.Doc.CustomXMLParts.SelectByNamespace(FormSyncHelper.SYNC_NAMESPACE)[1].Delete();

            var msgs = a.Click("btnKhoiPhucLienKet");
            Assert.Single(msgs);
            Assert.Contains("CHO 2 TRƯỜNG ĐỒNG BỘ", msgs[0]);
            Assert.Equal("Công ty An Phát", Field(a).Text);
            Field(a).Text = "Công ty Bình Minh";
            Assert.Equal("Công ty Bình Minh ký với Công ty Bình Minh", Para(a, 1));

            msgs = a.Click("btnKhoiPhucLienKet");
            Assert.Single(msgs);
            Assert.StartsWith("Tất cả các trường đồng bộ", msgs[0]);
        }

        [Fact]
        public void ChenLaiKhiChuaCoTruong_BaoTaoTruocVaKhongMoForm()
        {
            var a = new AddIn("Công ty An Phát");
            bool formShown = false;
            var msgs = a.Click("btnChenLaiODongBo", null, f => formShown = true);
            Assert.Single(msgs);
            Assert.StartsWith("Tài liệu hiện tại chưa có Ô chữ đồng bộ nào.", msgs[0]);
            Assert.False(formShown);
            Assert.Equal(0, a.Doc.CustomXMLParts.Count);
            Assert.Equal(0, a.Doc.ContentControls.Count);
        }
    }
}
