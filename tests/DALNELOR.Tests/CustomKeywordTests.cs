using System;
using System.Collections.Generic;
using System.Linq;
using DALNELOR.TheThucVanBan;
using Microsoft.Win32;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace DALNELOR.Tests
{
    /// <summary>
    /// The dictionary lives in the value CustomKeywordDictionary under UserConfig's HKCU key. Each
    /// test keeps the value found before it and puts it back afterwards.
    /// </summary>
    public class CustomKeywordTests : IDisposable
    {
        private const string Key = @"Software\DALNELOR_TheThucVanBan\Settings";
        private const string Value = "CustomKeywordDictionary";
        private readonly object saved;

        public CustomKeywordTests()
        {
            using (var k = Registry.CurrentUser.OpenSubKey(Key)) saved = k?.GetValue(Value);
        }

        public void Dispose()
        {
            // Save leaves the cache to be read again, so the next use sees the restored value.
            CustomKeywordManager.Save();
            using (var k = Registry.CurrentUser.CreateSubKey(Key))
            {
                if (saved != null) k.SetValue(Value, saved);
                else k.DeleteValue(Value, false);
            }
        }

        private static string Stored()
        {
            using (var k = Registry.CurrentUser.OpenSubKey(Key)) return k?.GetValue(Value) as string;
        }

        [Fact]
        public void TuDienLuuVaDocLaiQuaRegistry()
        {
            CustomKeywordManager.SetItems(new List<CustomKeywordItem>
            {
                new CustomKeywordItem("Điện lực Hà Xuyên", KeywordRuleType.EnforceCasing, "Tên đơn vị", ""),
                new CustomKeywordItem("Lạcthủy", KeywordRuleType.IgnoreSpelling, "", null),
                new CustomKeywordItem("Đào tạo", KeywordRuleType.CorrectionPair, "Ghi chú", "Đào tao, Dào tạo, dao tao"),
            });
            CustomKeywordManager.Save();

            Assert.Contains("Điện lực Hà Xuyên", Stored());
            var items = CustomKeywordManager.Items;
            Assert.Equal(new[] { "Điện lực Hà Xuyên|EnforceCasing|Tên đơn vị||Chuẩn viết hoa",
                                 "Lạcthủy|IgnoreSpelling|||Bỏ qua lỗi chính tả",
                                 "Đào tạo|CorrectionPair|Ghi chú|Đào tao, Dào tạo, dao tao|Sửa lỗi chính tả" },
                items.Select(i => i.Word + "|" + i.RuleType + "|" + i.Note + "|" + i.WrongWords + "|" + i.RuleTypeName));

            // Items is a working copy: editing it changes nothing until SetItems.
            items[0].Word = "khác";
            items.Clear();
            Assert.Equal("Điện lực Hà Xuyên", CustomKeywordManager.GetEnforcedCasingKeywords().Single().Word);
        }

        [Fact]
        public void KhongCoGiaTriThiDungTuDienNganhDienMacDinh()
        {
            CustomKeywordManager.Save();
            using (var k = Registry.CurrentUser.CreateSubKey(Key)) k.DeleteValue(Value, false);

            var casing = CustomKeywordManager.GetEnforcedCasingKeywords().Select(i => i.Word).ToList();
            Assert.Contains("Tổng công ty Điện lực miền Bắc", casing);
            Assert.Contains("Tập đoàn Điện lực Việt Nam", casing);
            Assert.Contains("EVNNPC", casing);
            Assert.Contains("EVNGENCO3", casing);

            var pairs = CustomKeywordManager.GetCustomCorrectionPairs();
            foreach (var kvp in SpellingChecker.NganhDienTerms)
                Assert.Equal(kvp.Value, pairs[kvp.Key]);
            Assert.True(CustomKeywordManager.Items.Count > 55);
        }

        [Fact]
        public void CapSuaLoiVaTuBoQuaDuocKiemTraChinhTaDoc()
        {
            CustomKeywordManager.SetItems(new List<CustomKeywordItem>
            {
                new CustomKeywordItem("Hà Xuyên", KeywordRuleType.CorrectionPair, "", "Hà Suyên, Ha Xuyên"),
                new CustomKeywordItem("Lạcthủy", KeywordRuleType.IgnoreSpelling, "", ""),
            });
            CustomKeywordManager.Save();

            // The spelling check looks a pair up by the text found in the document, in its own case.
            Assert.True(CustomKeywordManager.GetCustomCorrectionPairs().ContainsKey("HA XUYÊN"));

            var p = new Word.Application().Documents.Add().Paragraphs[1];
            var errors = new List<ErrorInfo>();
            CheckerEngine.CheckAgencySpelling("ĐIỆN LỰC HÀ SUYÊN", p, errors);
            var err = Assert.Single(errors);
            Assert.Equal("CQ_SPELL", err.Code);
            Assert.Equal("HÀ SUYÊN", err.Actual);
            Assert.Equal("hà xuyên", err.Expected.ToLower());
            Assert.Contains("theo Cấu hình cá nhân", err.Desc);

            // The spelling check passes the word lowered.
            Assert.True(SpellingChecker.IsTechnicalOrElectricalTerm("lạcthủy"));
            Assert.False(SpellingChecker.IsTechnicalOrElectricalTerm("lạcsơn"));
        }

        [Fact]
        public void MucCoTuRongKhongDuocLuu()
        {
            // The form refuses a word that is empty after trimming; the dictionary drops such an entry.
            CustomKeywordManager.SetItems(new List<CustomKeywordItem>
            {
                new CustomKeywordItem("   ", KeywordRuleType.CorrectionPair, "", "sai"),
                new CustomKeywordItem("", KeywordRuleType.IgnoreSpelling, "", ""),
                new CustomKeywordItem("Đào tạo", KeywordRuleType.CorrectionPair, "", "dao tao"),
            });
            Assert.False(CustomKeywordManager.GetCustomCorrectionPairs().ContainsKey("sai"));
            CustomKeywordManager.Save();

            Assert.Equal(new[] { "Đào tạo" }, CustomKeywordManager.Items.Select(i => i.Word));
            Assert.False(CustomKeywordManager.IsIgnored(""));
        }
    }
}
