using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DALNELOR.TheThucVanBan;
using Microsoft.Win32;
using Xunit;

namespace DALNELOR.Tests
{
    /// <summary>
    /// Cấu hình cá nhân writes UserConfig's HKCU key and the dictionary value beside it. The test
    /// keeps the values found there and UserConfig's cache, and puts both back afterwards.
    /// </summary>
    public class CauHinhCaNhanTests : IDisposable
    {
        private const string Key = @"Software\DALNELOR_TheThucVanBan\Settings";
        private readonly Dictionary<string, Tuple<object, RegistryValueKind>> savedValues = new Dictionary<string, Tuple<object, RegistryValueKind>>();
        private readonly Dictionary<FieldInfo, object> savedCache;

        public CauHinhCaNhanTests()
        {
            using (var k = Registry.CurrentUser.OpenSubKey(Key))
                if (k != null)
                    foreach (string n in k.GetValueNames()) savedValues[n] = Tuple.Create(k.GetValue(n), k.GetValueKind(n));
            savedCache = typeof(UserConfig).GetFields(BindingFlags.NonPublic | BindingFlags.Static)
                .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
        }

        public void Dispose()
        {
            // Save leaves the dictionary to be read again, so the next use sees the restored value.
            CustomKeywordManager.Save();
            using (var k = Registry.CurrentUser.CreateSubKey(Key))
            {
                foreach (string n in k.GetValueNames())
                    if (!savedValues.ContainsKey(n)) k.DeleteValue(n, false);
                foreach (var v in savedValues) k.SetValue(v.Key, v.Value.Item1, v.Value.Item2);
            }
            foreach (var f in savedCache) f.Key.SetValue(null, f.Value);
        }

        private static T Ctl<T>(Form f, string name) where T : Control
        {
            return (T)f.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
        }

        /// <summary>
        /// Opens the form from the ribbon, acts on it once and closes it if the action did not. An
        /// exception in the action is raised again once the form is closed.
        /// </summary>
        private static List<string> Open(AddIn a, Action<Form> act)
        {
            Exception error = null;
            var msgs = a.Click("btnCauHinh", null, f =>
            {
                if (!(f is FormCauHinhCaNhan)) return false;
                f.BeginInvoke((Action)(() =>
                {
                    try { act(f); }
                    catch (Exception ex) { error = ex; }
                    finally { if (f.Visible) f.Close(); }
                }));
                return true;
            });
            if (error != null) throw new Exception("Lỗi trên form Cấu hình cá nhân", error);
            return msgs;
        }

        [Fact]
        public void LuuCauHinhVaMoLaiThayGiaTriDaLuu()
        {
            var a = new AddIn("Văn bản");

            var msgs = Open(a, f =>
            {
                Ctl<RadioButton>(f, "rbND30").Checked = true;
                Ctl<NumericUpDown>(f, "numTop").Value = 2.5m;
                Ctl<NumericUpDown>(f, "numND30_Body").Value = 13.0m;
                Ctl<TextBox>(f, "txtND30_Agency").Text = "CÔNG TY THỬ NGHIỆM\r\nHÀ XUYÊN";
                Ctl<TextBox>(f, "txtND30_SigName").Text = "Trần Văn Thử";
                Ctl<TextBox>(f, "txtHD05_SigTitle").Text = "T/M CHI BỘ\r\nBÍ THƯ";
                // A button on a tab that is not shown cannot be clicked: go to the dictionary tab first.
                Ctl<TabControl>(f, "tabControl").SelectedIndex = 4;
                Ctl<TextBox>(f, "txtInputWord").Text = "EVNTHUNGHIEM";
                Ctl<ComboBox>(f, "cboInputType").SelectedIndex = 0;
                Ctl<Button>(f, "btnAddKeyword").PerformClick();
                Ctl<TextBox>(f, "txtItalicKeywords").Text = "NPC; THUNGHIEM";
                Ctl<Button>(f, "btnSave").PerformClick();
            });

            // Values come back from the registry, not only from the cache.
            UserConfig.EnsureLoaded(force: true);
            float top = UserConfig.TopMarginCm, body = UserConfig.FontSize_ND30_Body;
            string agency = UserConfig.CustomAgencyName_ND30, sigName = UserConfig.CustomSignerName_ND30, sigTitle05 = UserConfig.CustomSignerTitle_HD05;
            var casing = CustomKeywordManager.GetEnforcedCasingKeywords().Select(i => i.Word).ToList();
            var italic = UserConfig.GetItalicKeywordSet();

            // Second opening: read what the controls show, then switch to the Party rule set.
            decimal shownTop = 0, shownBody = 0, shownBodyTab3 = 0;
            string shownAgency = null, shownSigName = null, shownSigTitle05 = null, shownItalic = null;
            bool shownNd30 = false, shownKeyword = false;
            Open(a, f =>
            {
                shownNd30 = Ctl<RadioButton>(f, "rbND30").Checked;
                shownTop = Ctl<NumericUpDown>(f, "numTop").Value;
                shownBody = Ctl<NumericUpDown>(f, "numND30_Body").Value;
                shownBodyTab3 = Ctl<NumericUpDown>(f, "numND30_Body_Tab3").Value;
                shownAgency = Ctl<TextBox>(f, "txtND30_Agency").Text;
                shownSigName = Ctl<TextBox>(f, "txtND30_SigName").Text;
                shownSigTitle05 = Ctl<TextBox>(f, "txtHD05_SigTitle").Text;
                shownKeyword = Ctl<DataGridView>(f, "dgvKeywords").Rows.Cast<DataGridViewRow>().Any(r => (string)r.Cells[0].Value == "EVNTHUNGHIEM");
                shownItalic = Ctl<TextBox>(f, "txtItalicKeywords").Text;
                Ctl<RadioButton>(f, "rbDang").Checked = true;
                Ctl<Button>(f, "btnSave").PerformClick();
            });
            UserConfig.EnsureLoaded(force: true);
            RuleStandard standard = UserConfig.CurrentStandard;
            float right05 = UserConfig.RightMarginCm;

            // Third opening: the Party rule set shows its fixed margins and opens on its own tab.
            bool shownDang = false, marginsLocked = false;
            int tab = -1;
            decimal shownRight = 0;
            Open(a, f =>
            {
                shownDang = Ctl<RadioButton>(f, "rbDang").Checked;
                shownRight = Ctl<NumericUpDown>(f, "numRight").Value;
                marginsLocked = !Ctl<NumericUpDown>(f, "numTop").Enabled;
                tab = Ctl<TabControl>(f, "tabControl").SelectedIndex;
            });

            Assert.Equal(2, msgs.Count);
            Assert.StartsWith("Đã thêm mới từ khóa 'EVNTHUNGHIEM'", msgs[0]);
            Assert.Contains("Trên 2.5cm", msgs[1]);
            Assert.Contains("Bộ quy chuẩn: Nghị định 30/2020/NĐ-CP", msgs[1]);
            Assert.Equal(2.5f, top);
            Assert.Equal(13.0f, body);
            Assert.Equal("CÔNG TY THỬ NGHIỆM\r\nHÀ XUYÊN", agency);
            Assert.Equal("Trần Văn Thử", sigName);
            Assert.Equal("T/M CHI BỘ\r\nBÍ THƯ", sigTitle05);
            Assert.Contains("EVNTHUNGHIEM", casing);
            Assert.Contains("THUNGHIEM", italic);

            Assert.True(shownNd30);
            Assert.Equal(2.5m, shownTop);
            Assert.Equal(13.0m, shownBody);
            Assert.Equal(13.0m, shownBodyTab3);
            Assert.Equal("CÔNG TY THỬ NGHIỆM\r\nHÀ XUYÊN", shownAgency);
            Assert.Equal("Trần Văn Thử", shownSigName);
            Assert.Equal("T/M CHI BỘ\r\nBÍ THƯ", shownSigTitle05);
            Assert.True(shownKeyword);
            Assert.Equal("NPC; THUNGHIEM", shownItalic);

            Assert.Equal(RuleStandard.HD05_Dang, standard);
            Assert.Equal(1.5f, right05);
            Assert.True(shownDang);
            Assert.Equal(1.5m, shownRight);
            Assert.True(marginsLocked);
            Assert.Equal(3, tab);
        }

        [Fact]
        public void MauDaLuuGiuNguyenKhiTepTamThoiKhongDocDuoc()
        {
            UserPresets.LoadPresets();
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DC_Word", "user_presets.json");
            string original = File.ReadAllText(path);
            string name = UserPresets.Data.agencies_admin[0].agency_name;
            try
            {
                string edited = original.Replace("\"" + name + "\"", "\"CƠ QUAN RIÊNG\"");
                File.WriteAllText(path, edited);
                // Another program holds the file open without sharing reads.
                using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Write))
                    UserPresets.LoadPresets();
                Assert.Equal(edited, File.ReadAllText(path));
                UserPresets.LoadPresets();
                Assert.Equal("CƠ QUAN RIÊNG", UserPresets.Data.agencies_admin[0].agency_name);
            }
            finally
            {
                File.WriteAllText(path, original);
                UserPresets.LoadPresets();
            }
        }
    }
}
