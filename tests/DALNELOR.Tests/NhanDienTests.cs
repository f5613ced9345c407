using System.Windows.Forms;
using DALNELOR.TheThucVanBan;
using Microsoft.Win32;
using Xunit;

namespace DALNELOR.Tests
{
    public class NhanDienTests
    {
        private const string RegKey = @"Software\DALNELOR_TheThucVanBan\Settings";

        private static object SavedStandard()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegKey)) return key == null ? null : key.GetValue("RuleStandard");
        }

        /// <summary>Nhận diện văn bản với Ribbon của host: nhãn "Chuẩn" đọc lại sau Invalidate.</summary>
        private static void NhanDien(AddIn a, out string label, out string report)
        {
            using (var host = new Host.HostWindow(a.App, a.Connect, a.Connect.GetCustomUI("Microsoft.Word.Document")))
            {
                var msgs = a.Click("btnNhanDien");
                Assert.Single(msgs);
                report = msgs[0];
                label = Ui.Find<Label>(host, "lblChuan").Text;
            }
        }

        [Fact]
        public void VanBanDangVaVanBanNhaNuocDoiBoQuyChuan()
        {
            object saved = SavedStandard();
            RuleStandard before = UserConfig.CurrentStandard;
            try
            {
                UserConfig.CurrentStandard = RuleStandard.ND30;
                var dang = new AddIn("ĐẢNG CỘNG SẢN VIỆT NAM", "TỈNH ỦY HÀ NAM", "Số 12-QĐ/TU", "QUYẾT ĐỊNH", "về việc thành lập tổ công tác");
                string label, report;
                NhanDien(dang, out label, out report);
                Assert.Equal(RuleStandard.HD05_Dang, UserConfig.CurrentStandard);
                Assert.Equal(1, (int)SavedStandard());
                Assert.Equal("Chuẩn: Hướng dẫn số 05-HD/VPTW ngày 27/5/2026 (Đảng)", label);
                Assert.Contains("Hướng dẫn 05-HD/VPTW (Cơ quan của Đảng)", report);
                Assert.Contains("Quyết định của Đảng (Mẫu 2 - HD 05-HD/VPTW)", report);
                Assert.Contains("Cấp Tỉnh ủy / Thành ủy trực thuộc TW", report);

                var nhaNuoc = new AddIn("ỦY BAN NHÂN DÂN TỈNH HÀ NAM", "CỘNG HÒA XÃ HỘI CHỦ NGHĨA VIỆT NAM", "Số: 12/BC-UBND", "Về tình hình cấp điện");
                NhanDien(nhaNuoc, out label, out report);
                Assert.Equal(RuleStandard.ND30, UserConfig.CurrentStandard);
                Assert.Equal(0, (int)SavedStandard());
                Assert.Equal("Chuẩn: Nghị định 30/2020/NĐ-CP", label);
                Assert.Contains("Nghị định 30/2020/NĐ-CP (Hành chính Nhà nước / Doanh nghiệp)", report);
                Assert.Contains("Báo cáo (Mẫu 1.4 văn bản có tên loại - NĐ 30)", report);
                Assert.Contains("Cấp Tỉnh / Thành phố trực thuộc TW", report);

                // Tên Tổng công ty không bị nhận là Công ty; từ thường ("cán bộ", "cơ sở") không quyết định cấp.
                var tct = new AddIn("TỔNG CÔNG TY ĐIỆN LỰC MIỀN BẮC", "CỘNG HÒA XÃ HỘI CHỦ NGHĨA VIỆT NAM", "Số: 12/BC-EVNNPC", "Về tình hình cấp điện");
                NhanDien(tct, out label, out report);
                Assert.Contains("Cấp Tổng công ty Điện lực (EVNNPC / EVNCPC...)", report);
                var huyen = new AddIn("ỦY BAN NHÂN DÂN HUYỆN KIM BẢNG", "CỘNG HÒA XÃ HỘI CHỦ NGHĨA VIỆT NAM", "Số: 15/BC-UBND", "Về công tác cán bộ trên cơ sở rà soát năm 2026");
                NhanDien(huyen, out label, out report);
                Assert.Contains("Cấp Huyện / Quận / Thị xã / Thành phố thuộc Tỉnh", report);
            }
            finally
            {
                UserConfig.CurrentStandard = before;
                if (saved == null)
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegKey, true)) key?.DeleteValue("RuleStandard", false);
            }
        }
    }
}
