using Microsoft.Win32;
using System;
using System.Collections.Generic;

namespace DALNELOR.TheThucVanBan
{
    /// <summary>
    /// One entry of the personal keyword dictionary. Word is the standard form. WrongWords is used
    /// only by CorrectionPair entries and holds the wrong forms separated by commas, e.g.
    /// "Đào tao, Dào tạo, Dào tao, dao tao".
    /// </summary>
    public class CustomKeywordItem
    {
        public string Word { get; set; }
        public KeywordRuleType RuleType { get; set; }
        public string Note { get; set; }
        public string WrongWords { get; set; }

        /// <summary>
        /// The rule type's name as the filter box on the dictionary tab lists it, without the
        /// emoji of the grid label, so the search box can match it.
        /// </summary>
        public string RuleTypeName
        {
            get
            {
                switch (RuleType)
                {
                    case KeywordRuleType.IgnoreSpelling: return "Bỏ qua lỗi chính tả";
                    case KeywordRuleType.CorrectionPair: return "Sửa lỗi chính tả";
                    default: return "Chuẩn viết hoa";
                }
            }
        }

        public CustomKeywordItem(string word, KeywordRuleType ruleType, string note, string wrongWords)
        {
            Word = word;
            RuleType = ruleType;
            Note = note;
            WrongWords = wrongWords;
        }
    }

    /// <summary>
    /// Static, process-wide cache of the personal keyword dictionary (Từ điển Chuyên ngành). It is
    /// stored as one string value under the same HKCU key as UserConfig, one line per entry with
    /// the fields Word, rule type number, WrongWords and Note separated by tabs. The value is read
    /// lazily on first use and read again on the first use after Save. While the value does not
    /// exist yet, the default electricity-sector dictionary is used.
    /// </summary>
    public static class CustomKeywordManager
    {
        // Cùng khóa Registry với UserConfig
        private const string REG_KEY = @"Software\DALNELOR_TheThucVanBan\Settings";
        private const string REG_VALUE = "CustomKeywordDictionary";

        private static bool _loaded = false;
        private static List<CustomKeywordItem> _items = new List<CustomKeywordItem>();
        private static HashSet<string> _ignoredWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Returns a copy of the entries, items included, so the settings form can edit it as its
        /// working list without touching the cache until SetItems.
        /// </summary>
        public static List<CustomKeywordItem> Items
        {
            get { EnsureLoaded(); return CopyItems(_items); }
        }

        /// <summary>
        /// Replaces the cached entries with a copy of the list. Nothing is written until Save.
        /// </summary>
        public static void SetItems(List<CustomKeywordItem> items)
        {
            _items = CopyItems(items);
            RebuildIgnoredWords();
            _loaded = true;
        }

        /// <summary>
        /// Writes the cached entries to the registry. Entries whose word is empty after trimming
        /// are left out, as the form never adds such an entry. A failed write throws to the caller
        /// and the cache stays in effect for this session; after a successful write the next use
        /// reads the value again.
        /// </summary>
        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (CustomKeywordItem item in _items)
            {
                if (string.IsNullOrWhiteSpace(item.Word)) continue;
                lines.Add(item.Word.Trim() + "\t" + (int)item.RuleType + "\t" + (item.WrongWords ?? "") + "\t" + (item.Note ?? ""));
            }

            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(REG_KEY))
            {
                if (key != null)
                {
                    key.SetValue(REG_VALUE, string.Join("\n", lines));
                    _loaded = false;
                }
            }
        }

        /// <summary>
        /// Builds a new default dictionary on each call from the names and terms the checks
        /// already hold: the four agency names that CheckerEngine checks for casing and the unit
        /// codes of FormatFixer as casing rules, and each standard term of
        /// SpellingChecker.NganhDienTerms as a correction pair with all its wrong forms.
        /// </summary>
        public static List<CustomKeywordItem> GetDefaultElectricKeywords()
        {
            List<CustomKeywordItem> list = new List<CustomKeywordItem>();

            // Bốn tên cơ quan đã được kiểm tra riêng trong CheckerEngine (CQ05, CQ05b, CQ05c, CQ05d)
            list.Add(new CustomKeywordItem("Tổng công ty Điện lực miền Bắc", KeywordRuleType.EnforceCasing, "Tên cơ quan, đơn vị ngành Điện", ""));
            list.Add(new CustomKeywordItem("Sở Công Thương", KeywordRuleType.EnforceCasing, "Tên cơ quan, đơn vị ngành Điện", ""));
            list.Add(new CustomKeywordItem("Công ty Điện lực Ninh Bình", KeywordRuleType.EnforceCasing, "Tên cơ quan, đơn vị ngành Điện", ""));
            list.Add(new CustomKeywordItem("Tập đoàn Điện lực Việt Nam", KeywordRuleType.EnforceCasing, "Tên cơ quan, đơn vị ngành Điện", ""));

            foreach (string unit in FormatFixer.EVN_UNITS_LIST)
            {
                list.Add(new CustomKeywordItem(unit, KeywordRuleType.EnforceCasing, "Mã đơn vị thuộc EVN", ""));
            }

            // Gom các từ sai theo từ chuẩn, giữ thứ tự xuất hiện trong NganhDienTerms
            Dictionary<string, CustomKeywordItem> byCorrect = new Dictionary<string, CustomKeywordItem>(StringComparer.OrdinalIgnoreCase);
            foreach (var kvp in SpellingChecker.NganhDienTerms)
            {
                CustomKeywordItem item;
                if (byCorrect.TryGetValue(kvp.Value, out item))
                {
                    item.WrongWords += ", " + kvp.Key;
                }
                else
                {
                    item = new CustomKeywordItem(kvp.Value, KeywordRuleType.CorrectionPair, "Thuật ngữ ngành Điện", kvp.Key);
                    byCorrect.Add(kvp.Value, item);
                    list.Add(item);
                }
            }

            return list;
        }

        /// <summary>
        /// The cached EnforceCasing entries, in dictionary order, in a new list.
        /// </summary>
        public static List<CustomKeywordItem> GetEnforcedCasingKeywords()
        {
            EnsureLoaded();
            List<CustomKeywordItem> result = new List<CustomKeywordItem>();
            foreach (CustomKeywordItem item in _items)
            {
                if (item.RuleType == KeywordRuleType.EnforceCasing) result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// Maps each wrong form to its standard word, keyed without regard to case like
        /// SpellingChecker.ConfusionPairs. WrongWords is split on commas and each form trimmed.
        /// If the same wrong form appears in two entries, the later entry wins.
        /// </summary>
        public static Dictionary<string, string> GetCustomCorrectionPairs()
        {
            EnsureLoaded();
            Dictionary<string, string> pairs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (CustomKeywordItem item in _items)
            {
                if (item.RuleType != KeywordRuleType.CorrectionPair || string.IsNullOrWhiteSpace(item.Word) || string.IsNullOrEmpty(item.WrongWords)) continue;
                string correct = item.Word.Trim();
                foreach (string wrong in item.WrongWords.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string w = wrong.Trim();
                    if (w.Length > 0) pairs[w] = correct;
                }
            }
            return pairs;
        }

        /// <summary>
        /// True when the word is an IgnoreSpelling entry. Compared without regard to case, like
        /// SpellingChecker.Whitelist, which the callers consult beside it.
        /// </summary>
        public static bool IsIgnored(string word)
        {
            EnsureLoaded();
            return _ignoredWords.Contains(word);
        }

        private static void EnsureLoaded()
        {
            if (!_loaded) Load();
        }

        /// <summary>
        /// A missing value gives the default dictionary. An empty value gives an empty dictionary.
        /// Missing trailing fields read as empty, and lines with an empty word are skipped.
        /// </summary>
        private static void Load()
        {
            string data = null;
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(REG_KEY))
                {
                    if (key != null) data = key.GetValue(REG_VALUE) as string;
                }
            }
            catch {}

            List<CustomKeywordItem> items;
            if (data == null)
            {
                items = GetDefaultElectricKeywords();
            }
            else
            {
                items = new List<CustomKeywordItem>();
                foreach (string line in data.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] f = line.Split('\t');
                    string word = f[0].Trim();
                    if (word.Length == 0) continue;
                    int type = 0;
                    if (f.Length > 1) int.TryParse(f[1], out type);
                    items.Add(new CustomKeywordItem(word, (KeywordRuleType)type,
                        f.Length > 3 ? f[3] : "", f.Length > 2 ? f[2] : ""));
                }
            }

            _items = items;
            RebuildIgnoredWords();
            _loaded = true;
        }

        private static void RebuildIgnoredWords()
        {
            HashSet<string> set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (CustomKeywordItem item in _items)
            {
                if (item.RuleType == KeywordRuleType.IgnoreSpelling && !string.IsNullOrWhiteSpace(item.Word))
                    set.Add(item.Word.Trim());
            }
            _ignoredWords = set;
        }

        private static List<CustomKeywordItem> CopyItems(List<CustomKeywordItem> source)
        {
            List<CustomKeywordItem> copy = new List<CustomKeywordItem>();
            foreach (CustomKeywordItem item in source)
            {
                copy.Add(new CustomKeywordItem(item.Word, item.RuleType, item.Note, item.WrongWords));
            }
            return copy;
        }
    }
}
