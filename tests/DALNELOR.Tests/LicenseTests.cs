using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using DALNELOR.TheThucVanBan;
using Microsoft.Win32;
using Xunit;

namespace DALNELOR.Tests
{
    public class LicenseTests
    {
        private const string REG_KEY = @"Software\BriraTo\License";
        private const string SAI_MA = "Mã kích hoạt không đúng hoặc không khớp với mã máy này!";

        [Fact]
        public void KichHoatKhiMayChuTuChoiVanChuaCoBanQuyen()
        {
            using (new RefusingServer())
            {
                string machineId = null, status = null;
                int tiers = 0;
                bool hasQr = false;
                var msgs = Ui.Run(() => new Connect().OnKichHoat(new TestRibbonControl("btnKichHoat")), f =>
                {
                    if (!(f is FormKichHoat)) return false;
                    f.BeginInvoke((Action)(() =>
                    {
                        machineId = Ui.All<TextBox>(f).First(t => t.ReadOnly).Text;
                        tiers = Ui.All<Button>(f).Count(b => b.Text.EndsWith(".000đ"));
                        hasQr = Ui.All<PictureBox>(f).Single().Image != null;
                        Ui.All<Button>(f).First(b => b.Text == "Kiểm Tra\nOnline").PerformClick();
                        status = Ui.All<Label>(f).First(l => l.Text.StartsWith("[")).Text;
                        Ui.All<TextBox>(f).First(t => !t.ReadOnly).Text = "DCW-LIFETIME-1234ABCX";
                        Ui.All<Button>(f).First(b => b.Text == "Kích Hoạt Bằng Mã Key").PerformClick();
                        f.Close();
                    }));
                    return true;
                });

                Assert.Equal(LicenseManager.MachineID, machineId);
                Assert.Equal(5, tiers);
                Assert.True(hasQr);
                Assert.Equal(new[] { "Thông báo: " + RefusingServer.Message, SAI_MA }, msgs);
                Assert.Equal("[CHƯA KÍCH HOẠT] Chưa kích hoạt (Dùng thử miễn phí theo máy)", status);
                string s, e, c;
                Assert.False(LicenseManager.IsLicenseValid(out s, out e, out c));
            }
        }

        [Fact]
        public void MaKichHoatSaiCauTrucHoacCuaMayKhacBiTuChoi()
        {
            string msg;
            Assert.False(LicenseManager.ActivateOffline("", out msg));
            Assert.Equal("Vui lòng nhập mã kích hoạt!", msg);
            // Sai cấu trúc DCW-...
            Assert.False(LicenseManager.ActivateOffline("abc", out msg));
            Assert.Equal(SAI_MA, msg);
            // Đúng cấu trúc (trọn đời / có ngày) nhưng 8 ký tự băm không khớp mã máy này
            Assert.False(LicenseManager.ActivateOffline("DCW-LIFETIME-00000000", out msg));
            Assert.Equal(SAI_MA, msg);
            Assert.False(LicenseManager.ActivateOffline("dcw-20301231-abcd1234", out msg));
            Assert.Equal(SAI_MA, msg);
        }

        /// <summary>
        /// Starts stubs/LicenseServer on a free loopback port and points LicenseManager at it with the
        /// "ServerUrl" registry value; Dispose stops it and puts back the registry key and the
        /// licence file that VerifyOnline writes.
        /// </summary>
        private sealed class RefusingServer : IDisposable
        {
            public const string Message = "Máy chủ từ chối: thiết bị chưa được kích hoạt bản quyền.";
            private readonly Process _server;
            private readonly string[] _names;
            private readonly object[] _values;
            private readonly string _licFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Microsoft", "Word", "brirato_lic.dat");
            private readonly string _licText;

            public RefusingServer()
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(REG_KEY, false))
                {
                    _names = key?.GetValueNames();
                    _values = _names?.Select(n => key.GetValue(n)).ToArray();
                }
                _licText = File.Exists(_licFile) ? File.ReadAllText(_licFile) : null;

                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                string exe = Path.Combine(Path.GetDirectoryName(typeof(LicenseTests).Assembly.Location), "LicenseServer.exe");
                bool mono = Type.GetType("Mono.Runtime") != null;
                _server = Process.Start(new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + port)
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                });
                for (int i = 0; ; i++)
                {
                    try { using (new TcpClient("127.0.0.1", port)) break; }
                    catch (SocketException) { if (i == 100) { _server.Kill(); throw; } Thread.Sleep(100); }
                }
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(REG_KEY))
                    key.SetValue("ServerUrl", "http://127.0.0.1:" + port);
            }

            public void Dispose()
            {
                try { _server.Kill(); } catch { }
                Registry.CurrentUser.DeleteSubKeyTree(REG_KEY, false);
                if (_names != null)
                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey(REG_KEY))
                        for (int i = 0; i < _names.Length; i++) key.SetValue(_names[i], _values[i]);
                if (_licText != null) File.WriteAllText(_licFile, _licText);
                else if (File.Exists(_licFile)) File.Delete(_licFile);
            }
        }
    }
}
