using System;
using System.Collections.Generic;
using System.Linq;
using DALNELOR.TheThucVanBan;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace DALNELOR.Tests
{
    public class ChenMauTests
    {
        /// <summary>Chooses item index of a ribbon drop-down as the host does: with the item's id from getItemID.</summary>
        private static List<string> Chon(AddIn a, string id, int index)
        {
            var c = new TestRibbonControl(id);
            return Ui.Run(() => a.Connect.ChayChucNang(c, a.Connect.GetMaMuc(c, index), index));
        }

        /// <summary>Puts the cursor at the end of the last paragraph.</summary>
        private static void CuoiVanBan(AddIn a)
        {
            a.Doc.Range(a.Doc.Content.End - 1, a.Doc.Content.End - 1).Select();
        }

        /// <summary>Puts the cursor after the first paragraph, at the start of the second.</summary>
        private static void SauDoanDau(AddIn a)
        {
            a.Doc.Range(a.Doc.Paragraphs[2].Range.Start, a.Doc.Paragraphs[2].Range.Start).Select();
        }

        private static List<string> DuongKe(Word.Document d)
        {
            return CheckerEngine.CheckDocument(d, true, 0).Select(e => e.Code).Where(c => c.StartsWith("CQ04") || c.StartsWith("QH07")).ToList();
        }

        [Fact]
        public void ChenBangQuocHieuTheoTungCap()
        {
            var levels = new Dictionary<string, string> {
                { "btnTieuDeTongCongTy", "NĂNG LƯỢNG BETA" }, { "btnTieuDeCongTy", "ĐƠN VỊ NĂNG LƯỢNG GAMMA" },
                { "btnTieuDeDienLuc", "CHI NHÁNH DELTA" }, { "btnTieuDeTapDoan", "NĂNG LƯỢNG ALPHA" },
                { "btnTieuDeCaNhan", UserConfig.CustomAgencyName_ND30.Split('\r').Last() } };
            int level = 0;
            foreach (var kv in levels)
            {
                var a = new AddIn("Mở đầu.", "Nội dung văn bản.");
                SauDoanDau(a);
                a.Click(kv.Key, (++level).ToString());
                Assert.Equal(1, a.Doc.Tables.Count);
                Assert.Equal("Mở đầu.\r".Length, a.Doc.Tables[1].Range.Start);
                string t = a.Doc.Tables[1].Range.Text;
                Assert.Contains(kv.Value, t);
                Assert.Contains("CỘNG HÒA XÃ HỘI CHỦ NGHĨA VIỆT NAM", t);
                Assert.Contains("Nội dung văn bản.", a.Text);
                Assert.Equal(2, a.Doc.Shapes.Count);
            }

            // Inserting again inside the header replaces it, rules and all.
            var b = new AddIn("Nội dung văn bản.");
            b.Click("btnTieuDeCongTy", "2");
            b.Doc.Tables[1].Cell(1, 1).Range.Select();
            b.Click("btnTieuDeTapDoan", "4");
            Assert.Equal(1, b.Doc.Tables.Count);
            Assert.DoesNotContain("GAMMA", b.Doc.Tables[1].Range.Text);
            Assert.Equal(2, b.Doc.Shapes.Count);
        }

        [Fact]
        public void ChenTieuDeDangVaCoQuanDaLuu()
        {
            RuleStandard old = UserConfig.CurrentStandard;
            try
            {
                UserConfig.CurrentStandard = RuleStandard.HD05_Dang;
                var a = new AddIn("Nội dung văn bản.");
                a.Click("btnTieuDeCongTy", "2");
                Assert.Contains("ĐẢNG CỘNG SẢN VIỆT NAM", a.Doc.Tables[1].Range.Text);
                Assert.Contains("ĐẢNG ỦY CÔNG TY ĐIỆN LỰC AN PHÚ", a.Doc.Tables[1].Range.Text);
            }
            finally { UserConfig.CurrentStandard = old; }

            var admin = UserPresets.Data.agencies_admin[1];
            var b = new AddIn("Nội dung văn bản.");
            Chon(b, "ddCoQuanHanhChinh", 1);
            Assert.Contains(admin.agency_name, b.Doc.Tables[1].Range.Text);
            Assert.Contains("/" + admin.code_prefix, b.Doc.Tables[1].Range.Text);
            // FixHeaderTableLines draws both rules the way the checker wants them.
            Assert.Equal(2, b.Doc.Shapes.Count);
            Assert.DoesNotContain("CQ04_MISS", DuongKe(b.Doc));
            Assert.DoesNotContain("QH07_MISS", DuongKe(b.Doc));
            Assert.DoesNotContain("CQ04", DuongKe(b.Doc));
            Assert.DoesNotContain("QH07_LEN", DuongKe(b.Doc));
            // A rule centred by alignment (Word then gives Left as wdShapeCenter) is centred too.
            var f = new AddIn(SoatLoiTests.CongVan);
            SoatLoiTests.WellFormed(f.Doc);
            object at = SoatLoiTests.Para(f.Doc, "CÔNG TY ĐIỆN LỰC").Range;
            f.Doc.Shapes.AddLine(0, 0, 70, 0, ref at).Left = (float)Word.WdShapePosition.wdShapeCenter;
            Assert.DoesNotContain("CQ04_VT", DuongKe(f.Doc));

            var party = UserPresets.Data.agencies_party[0];
            var c = new AddIn("Nội dung văn bản.");
            Chon(c, "ddCoQuanDang", 0);
            string t = c.Doc.Tables[1].Range.Text;
            Assert.Contains("ĐẢNG CỘNG SẢN VIỆT NAM", t);
            Assert.Contains(party.party_name.ToUpper(), t);
            Assert.Equal(1, c.Doc.Shapes.Count);
        }

        [Fact]
        public void ChenTenLoaiVaTrichYeuTuONhap()
        {
            var a = new AddIn("Nội dung văn bản.");
            a.Connect.OnNhapChu(new TestRibbonControl("txtTrichYeu"), "Về việc ban hành quy chế làm việc");
            a.Doc.Range(0, 0).Select();
            Chon(a, "ddTenLoai", 0);
            var paras = a.Doc.Paragraphs.Cast<Word.Paragraph>().Select(p => p.Range.Text.TrimEnd('\r')).ToList();
            Assert.Equal(new[] { "QUYẾT ĐỊNH", "Về việc ban hành quy chế làm việc", "Nội dung văn bản." }, paras);
            Assert.Equal(-1, a.Doc.Paragraphs[1].Range.Font.Bold);
        }

        [Fact]
        public void ChenNoiNhanChuKyVaMauDaLuu()
        {
            var a = new AddIn("Nội dung văn bản./.", "Phần sau.");
            SauDoanDau(a);
            a.Click("btnNoiNhanChuKy");
            Assert.Equal(1, a.Doc.Tables.Count);
            Assert.Contains("Nơi nhận:", a.Doc.Tables[1].Range.Text);
            Assert.Equal("Nội dung văn bản./.\r".Length, a.Doc.Tables[1].Range.Start);

            var b = new AddIn("Nội dung văn bản./.", "Phần sau.");
            SauDoanDau(b);
            b.Click("btnNoiNhanChuKyCaNhan");
            Assert.Contains(UserConfig.CustomSignerName_ND30, b.Doc.Tables[1].Range.Text);
            Assert.Equal("Nội dung văn bản./.\r".Length, b.Doc.Tables[1].Range.Start);

            var signer = UserPresets.Data.signers_list[0];
            var c = new AddIn("Nội dung văn bản./.");
            CuoiVanBan(c);
            Chon(c, "ddNguoiKy", 0);
            Assert.Contains(signer.fullname, c.Text);

            var rec = UserPresets.Data.recipients_list[0];
            var d = new AddIn("Nội dung văn bản./.");
            CuoiVanBan(d);
            Chon(d, "ddNoiNhan", 0);
            Assert.Contains("Nơi nhận:\r" + rec.content, d.Text);
        }

        [Fact]
        public void ChenPhuLucVaBanSao()
        {
            var a = new AddIn("Nội dung phụ lục.");
            a.Doc.Range(0, 0).Select();
            a.Click("btnPhuLuc");
            Assert.StartsWith("Phụ lục I\r(Kèm theo", a.Text);

            var b = new AddIn("Nội dung bản sao.");
            b.Doc.Range(0, 0).Select();
            Chon(b, "ddBanSao", 1);
            Assert.StartsWith("SAO LỤC BẢN CHÍNH\rSố:", b.Doc.Tables[1].Range.Text);
        }
    }
}
