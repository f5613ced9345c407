using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace DALNELOR.TheThucVanBan
{
    public partial class SpellingChecker
    {
        // =================================================================
        // KHÓA GIẢI MÃ THƯ VIỆN CHUYÊN SÂU
        // =================================================================
        /// <summary>
        /// Secret and salt that DeriveKey turns into the AES key of TuDienChuyenSau.db. Neither
        /// the encrypted corpus nor its key ships with the source, so both stay empty and no corpus
        /// is decrypted: EnsureSqliteLoaded then runs on the built-in tables (ConfusionPairs and
        /// its bigram list) and the syllable list.
        /// </summary>
        private const string SQLCIPHER_SECRET_KEY = "";
        private const string SQLCIPHER_SALT = "";

        // =================================================================
        // NGUYÊN ÂM TIẾNG VIỆT (ĐỦ 6 THANH)
        // =================================================================
        /// <summary>
        /// One entry per vowel: the bare vowel first, then sắc, huyền, hỏi, ngã and nặng. The first
        /// four rows (e, ê, i, y) are the vowels that take "k", "gh" and "ngh" before them; the
        /// other rows take "c", "g" and "ng".
        /// </summary>
        private static readonly string[] VowelToneRows =
        {
            "eéèẻẽẹ", "êếềểễệ", "iíìỉĩị", "yýỳỷỹỵ",
            "aáàảãạ", "ăắằẳẵặ", "âấầẩẫậ", "oóòỏõọ", "ôốồổỗộ", "ơớờởỡợ", "uúùủũụ", "ưứừửữự"
        };

        /// <summary>
        /// Number of rows at the start of VowelToneRows that hold e, ê, i and y.
        /// </summary>
        private const int EIY_ROW_COUNT = 4;

        /// <summary>
        /// Row of VowelToneRows holding the letter, in either case, or -1 when it is not a vowel.
        /// </summary>
        private static int FindVowelRow(char c)
        {
            char lc = char.ToLower(c);
            for (int i = 0; i < VowelToneRows.Length; i++)
            {
                if (VowelToneRows[i].IndexOf(lc) >= 0) return i;
            }
            return -1;
        }

        /// <summary>
        /// True for e, ê, i and y with any tone mark, in either case. These are the vowels that
        /// must follow "k", "gh" and "ngh" (kế, ghi, nghề) and never "c", "g" or "ng".
        /// </summary>
        private static bool IsEIY_Vowel(char c)
        {
            int row = FindVowelRow(c);
            return row >= 0 && row < EIY_ROW_COUNT;
        }

        /// <summary>
        /// True for a, ă, â, o, ô, ơ, u and ư with any tone mark, in either case. These vowels
        /// follow "c", "g" and "ng" (cà, gỗ, ngành), never "k", "gh" or "ngh". A consonant or any
        /// other character gives false, as it does for IsEIY_Vowel.
        /// </summary>
        private static bool IsNonEIY_Vowel(char c)
        {
            return FindVowelRow(c) >= EIY_ROW_COUNT;
        }

        /// <summary>
        /// The first vowel of the word, lower-cased and without its tone mark, so "tốt" and "tôt"
        /// both give 'ô' while "tát" gives 'a'. Returns '\0' when the word has no vowel.
        /// </summary>
        private static char GetFirstVowel(string word)
        {
            if (string.IsNullOrEmpty(word)) return '\0';
            foreach (char c in word)
            {
                int row = FindVowelRow(c);
                if (row >= 0) return VowelToneRows[row][0];
            }
            return '\0';
        }

        // =================================================================
        // GIỮ KIỂU CHỮ HOA/THƯỜNG CỦA TỪ GỐC
        // =================================================================
        /// <summary>
        /// Gives the replacement the casing pattern of the original text:
        /// all capitals with at least two letters ("CÔNG VẶN" -> "CÔNG VĂN"); every word starting
        /// with a capital when there are two words or more ("Công Vặn" -> "Công Văn"); a capital
        /// first letter ("Nghành" -> "Ngành"). Otherwise the replacement is returned as written,
        /// so capitals that it holds itself are kept. A null or empty argument returns the
        /// replacement unchanged.
        /// </summary>
        public static string PreserveCase(string original, string replacement)
        {
            if (string.IsNullOrEmpty(original) || string.IsNullOrEmpty(replacement)) return replacement;

            // Toàn bộ chữ in hoa
            int letterCount = original.Count(char.IsLetter);
            if (letterCount >= 2 && original == original.ToUpper())
            {
                return replacement.ToUpper();
            }

            // Viết hoa chữ cái đầu mọi từ (từ 2 từ trở lên)
            string[] words = original.Split(new[] { ' ', '\t', '\r', '\n', '\u00A0' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length >= 2 && words.All(w => char.IsUpper(w[0])))
            {
                char[] chars = replacement.ToCharArray();
                for (int i = 0; i < chars.Length; i++)
                {
                    if (i == 0 || char.IsWhiteSpace(chars[i - 1]))
                    {
                        chars[i] = char.ToUpper(chars[i]);
                    }
                }
                return new string(chars);
            }

            // Viết hoa chữ cái đầu
            if (char.IsUpper(original[0]))
            {
                return char.ToUpper(replacement[0]) + replacement.Substring(1);
            }

            return replacement;
        }

        // =================================================================
        // LỚP NGỮ CẢNH CHUYÊN SÂU (100% OFFLINE)
        // =================================================================
        /// <summary>
        /// Context check on the corpus that EnsureSqliteLoaded loaded. For two neighbouring words
        /// separated only by whitespace, a word that is a misspelling in the corpus confusion
        /// pairs is reported when swapping in its correct form gives a bigram with a higher
        /// frequency than the pair as written (an unknown bigram counts as 0). For example, with
        /// the pair "suất" -> "xuất", "sản suất" is reported as "sản xuất" because "sản_xuất" is a
        /// known bigram, while "năng suất" is left alone. The second word is tried before the
        /// first. Pairs that are also in ConfusionPairs are left to the rule-based scan, so with no
        /// corpus loaded (only the built-in tables) nothing is found. Whitelisted and ignored
        /// words are never replaced. Findings use the code NC01 with the two words as Target and
        /// Actual.
        /// </summary>
        private static List<ErrorInfo> CheckCorpusContext(string text)
        {
            List<ErrorInfo> results = new List<ErrorInfo>();
            if (string.IsNullOrEmpty(text)) return results;

            // Chỉ dùng các cặp nhầm lẫn đến từ thư viện chuyên sâu
            Dictionary<string, string> corpusPairs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var kvp in _sqliteConfusion)
            {
                if (!ConfusionPairs.ContainsKey(kvp.Key))
                {
                    corpusPairs[kvp.Key] = kvp.Value;
                }
            }
            if (corpusPairs.Count == 0) return results;

            text = text.Normalize(NormalizationForm.FormC).Replace('\u00A0', ' ');
            string[] lines = text.Split(new[] { '\r', '\n', '\a' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in lines)
            {
                MatchCollection wordMatches = Regex.Matches(line, @"\b[a-zA-Zà-ỹÀ-Ỹ]+\b");
                for (int i = 0; i + 1 < wordMatches.Count; i++)
                {
                    Match m1 = wordMatches[i];
                    Match m2 = wordMatches[i + 1];
                    int gapStart = m1.Index + m1.Length;
                    string gap = line.Substring(gapStart, m2.Index - gapStart);
                    // Hai từ phải đứng liền nhau, chỉ cách nhau bởi khoảng trắng
                    if (gap.Trim().Length > 0) continue;

                    string w1 = m1.Value.ToLower();
                    string w2 = m2.Value.ToLower();
                    int actualFreq;
                    _sqliteBigrams.TryGetValue(w1 + "_" + w2, out actualFreq);

                    string corrected = null;
                    string fix;
                    int fixFreq;
                    if (corpusPairs.TryGetValue(w2, out fix) && !Whitelist.Contains(w2) && !CustomKeywordManager.IsIgnored(w2) &&
                        _sqliteBigrams.TryGetValue(w1 + "_" + fix.ToLower(), out fixFreq) && fixFreq > actualFreq)
                    {
                        corrected = m1.Value + gap + PreserveCase(m2.Value, fix);
                    }
                    else if (corpusPairs.TryGetValue(w1, out fix) && !Whitelist.Contains(w1) && !CustomKeywordManager.IsIgnored(w1) &&
                        _sqliteBigrams.TryGetValue(fix.ToLower() + "_" + w2, out fixFreq) && fixFreq > actualFreq)
                    {
                        corrected = PreserveCase(m1.Value, fix) + gap + m2.Value;
                    }

                    string found = line.Substring(m1.Index, m2.Index + m2.Length - m1.Index);
                    // Cặp chỉ khác chữ hoa/thường thì không báo lỗi
                    if (corrected == null || string.Equals(found, corrected, StringComparison.OrdinalIgnoreCase)) continue;

                    results.Add(new ErrorInfo("TEXT", found, "NC01",
                        string.Format("Lỗi chính tả ngữ cảnh (Thư viện chuyên sâu): '{0}' -> '{1}'", found, corrected), corrected, found, "", -1, -1));
                }
            }
            return results;
        }

        // =================================================================
        // CHUẨN BỊ THƯ VIỆN CHUYÊN SÂU (CHẠY NỀN)
        // =================================================================
        /// <summary>
        /// Run on the thread pool when EnsureSqliteLoaded finds no TuDienChuyenSau.db over
        /// 10,000,000 bytes. The only source besides the searched folders is a copy embedded in the
        /// assembly (a manifest resource whose name ends in "TuDienChuyenSau.db"); when there is
        /// one, it is written to %AppData%\DALNELOR\templates, one of the folders the loader
        /// searches, unless a large enough file is already there. The loader has already marked
        /// itself done, so the file is read from the next session on. With no embedded copy this
        /// does nothing. _isDownloadingDb, tested and set under _lockDownload, keeps two calls
        /// from writing at the same time.
        /// </summary>
        private static void EnsureDatabaseAvailableSilently()
        {
            lock (_lockDownload)
            {
                if (_isDownloadingDb) return;
                _isDownloadingDb = true;
            }
            try
            {
                Assembly asm = Assembly.GetExecutingAssembly();
                string resName = asm.GetManifestResourceNames()
                    .FirstOrDefault(n => n.EndsWith("TuDienChuyenSau.db", StringComparison.OrdinalIgnoreCase));
                if (resName == null) return;

                string targetDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DALNELOR", "templates");
                string targetPath = Path.Combine(targetDir, "TuDienChuyenSau.db");
                if (File.Exists(targetPath) && new FileInfo(targetPath).Length > 10000000) return;

                using (Stream src = asm.GetManifestResourceStream(resName))
                {
                    Directory.CreateDirectory(targetDir);
                    using (FileStream dst = new FileStream(targetPath, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        src.CopyTo(dst);
                    }
                }
            }
            finally
            {
                lock (_lockDownload)
                {
                    _isDownloadingDb = false;
                }
            }
        }
    }
}
