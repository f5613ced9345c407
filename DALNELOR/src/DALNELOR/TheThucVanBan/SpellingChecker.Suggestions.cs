/*
 * Suggests a replacement for one misspelled Vietnamese word, and provides the document-level
 * spelling check entry points. SuggestCorrection first normalizes the word and its neighbours. It
 * returns the word untouched when it looks like a code, an abbreviation or a technical term, or
 * when it is already a known syllable. Otherwise it tries a fixed sequence of rules and returns at
 * the first hit: context rules for word pairs, tone-mark placement in "ia", initial-consonant
 * rules, a trailing Telex key, a doubled consonant, single deletions, adjacent swaps, a confusion
 * table, and last a scored edit-distance search. The check methods pass a Word Document and a
 * shared error list to CheckSpellingInternal, and the deep variant first loads offline data and
 * merges context errors found in the whole text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    public partial class SpellingChecker
    {
        /// <summary>
        /// Returns the suggested spelling, or wrongWord itself when no rule fires. prevWord and
        /// nextWord are the neighbouring words, are read only by the context rules and may be null.
        /// Each suggestion goes through PreserveCase with the original word so the output follows
        /// the input's casing. Rules run in a fixed order and the first match wins, so moving a
        /// block changes which correction is offered.
        /// </summary>
        public static string SuggestCorrection(string wrongWord, string prevWord = null, string nextWord = null)
        {
            if (string.IsNullOrEmpty(wrongWord)) return wrongWord;
            // FormC composes base letters and diacritics into single characters, so input typed
            // with combining marks compares equal to the precomposed literals and syllable-set
            // entries used below.
            wrongWord = wrongWord.Normalize(NormalizationForm.FormC);
            // Neighbours are lowercased, composed and trimmed here so the later equality tests
            // against lowercase literals need no further handling; a null neighbour never matches
            // any test.
            if (prevWord != null) prevWord = prevWord.ToLower().Normalize(NormalizationForm.FormC).Trim();
            if (nextWord != null) nextWord = nextWord.ToLower().Normalize(NormalizationForm.FormC).Trim();

            // BỎ QUA THUẬT NGỮ KỸ THUẬT ĐIỆN VÀ TỪ VIẾT TẮT
            if (wrongWord.Contains("-") || wrongWord.Contains("_") || wrongWord.Contains("/") || Regex.IsMatch(wrongWord, @"\d"))
            {
                return wrongWord;
            }
            // A word of two or more characters that has no lowercase letters is treated as an
            // abbreviation and kept; a single capital letter still goes on to the rules.
            if (wrongWord == wrongWord.ToUpper() && wrongWord.Length >= 2)
            {
                return wrongWord;
            }
            if (IsTechnicalOrElectricalTerm(wrongWord))
            {
                return wrongWord;
            }

            string lower = wrongWord.ToLower();

            // NẾU TỪ ĐÚNG SẴN TRONG TỪ ĐIỂN -> TRẢ VỀ LUÔN
            if (GetSyllables().Contains(lower)) return wrongWord;

            // 1. TỪ LỖI THÔNG DỤNG VÀ QUY TẮC CHÍNH TẢ ĐẶC TRƯNG
            if (lower == "nghành" || lower.StartsWith("nghành"))
            {
                // Whichever list matches, and also when none does, this branch returns "ngành"
                // with the original casing; for example "Nghành" before "điện" becomes "Ngành".
                string[] partnerWords = { "điện", "nghề", "dọc", "y", "luật", "kinh", "tế", "công", "nông", "xây", "dựng", "giao", "thông", "giáo", "dục", "chức", "năng", "quản", "lý", "lí", "hoạt", "động", "lãnh", "đạo", "hàng", "trọng", "điểm", "ngang", "nghệ", "nghiệp" };
                string[] prefixWords = { "trong", "các", "ngoài", "toàn", "đầu", "chuyên", "đa", "liên", "thuộc", "cùng", "theo", "mọi", "từng", "giữa", "phân", "chuyển", "ngành", "vào" };
                if (!string.IsNullOrEmpty(nextWord))
                {
                    foreach (var pw in partnerWords)
                    {
                        if (nextWord == pw) return PreserveCase(wrongWord, "ngành");
                    }
                }
                if (!string.IsNullOrEmpty(prevWord))
                {
                    foreach (var pw in prefixWords)
                    {
                        if (prevWord == pw) return PreserveCase(wrongWord, "ngành");
                    }
                }
                return PreserveCase(wrongWord, "ngành");
            }

            // These variants become "văn" only when the previous word is "công"; with any other
            // neighbour they fall through to the general rules.
            if (lower == "vặn" || lower == "van" || lower == "vằn" || lower == "vắn" || lower == "vấn" || lower == "vẫn" || lower == "vân" || lower == "văng" || lower == "vẳn" || lower == "vãn")
            {
                if (prevWord == "công") return PreserveCase(wrongWord, "văn");
            }
            // Handles a two-word input that already contains the space, so "công vẫn" passed as
            // one string becomes "công văn" without needing prevWord.
            if (lower.StartsWith("công "))
            {
                if (lower.EndsWith("vặn") || lower.EndsWith("van") || lower.EndsWith("vằn") || lower.EndsWith("vắn") || lower.EndsWith("vấn") || lower.EndsWith("vẫn") || lower.EndsWith("vân") || lower.EndsWith("văng") || lower.EndsWith("vẳn") || lower.EndsWith("vãn"))
                {
                    return PreserveCase(wrongWord, "công văn");
                }
            }

            // QUY TẮC XUẤT/SUẤT
            if (lower == "suất")
            {
                // Multi-word neighbours such as "kế hoạch" can only match when the caller passes a
                // neighbour string that contains the space.
                if (prevWord == "sản" || prevWord == "kế hoạch" || prevWord == "tổ chức" || prevWord == "trực ban" || prevWord == "điều hành")
                {
                    return PreserveCase(wrongWord, "xuất");
                }
            }
            if (lower == "xuất")
            {
                // The reverse direction: after "năng", "sơ", "xác" or "suất", the word "xuất" is
                // rewritten to "suất", so "năng xuất" yields "năng suất".
                if (prevWord == "năng" || prevWord == "sơ" || prevWord == "xác" || prevWord == "suất")
                {
                    return PreserveCase(wrongWord, "suất");
                }
            }
            if (lower == "sản suất")
            {
                return PreserveCase(wrongWord, "sản xuất");
            }

            // QUY TẮC SỬ/XỬ
            if (lower == "sử")
            {
                // "sử" before "lý" or "lí" becomes "xử", and in the next block "xử" before "dụng"
                // becomes "sử"; both rules depend only on the next word.
                if (nextWord == "lý" || nextWord == "lí")
                {
                    return PreserveCase(wrongWord, "xử");
                }
            }
            if (lower == "xử")
            {
                if (nextWord == "dụng")
                {
                    return PreserveCase(wrongWord, "sử");
                }
            }

            // QUY TẮC SỬA CHỮA/XỬA CHỮA
            if (lower == "xửa")
            {
                if (nextWord == "chữa" || nextWord == "sang" || nextWord == "đổi")
                {
                    return PreserveCase(wrongWord, "sửa");
                }
            }

            // QUY TẮC BỔ SUNG/BỔ XUNG
            if (lower == "xung")
            {
                // With prevWord "bổ", "xung" gives "sung", producing "bổ sung".
                if (prevWord == "bổ")
                {
                    return PreserveCase(wrongWord, "sung");
                }
            }

            // SỬA VỊ TRÍ DẤU THANH TRONG VẦN "IA"
            if (lower == "điạ")
            {
                // nextWord is checked against the địa list and then the đại list before prevWord
                // is tested, so a match on the next word wins; with no match the default is "địa".
                // Example: "điạ" before "hội" gives "đại", and after "tại" it gives "địa".
                string[] tailWords = { "bàn", "phương", "điểm", "chỉ", "lý", "lí", "phận", "hình", "chất", "tầng", "ốc", "hạt", "chấn", "cầu", "giới", "thế", "đồ", "danh", "trấn", "đạo", "lao" };
                string[] prefixWords = { "tiếp", "trên", "tại", "thuộc", "toàn", "vùng", "khu", "bản", "dân", "thổ", "xứ" };
                string[] daiTailWords = { "hội", "biểu", "học", "diện", "số", "gia", "sứ", "tá", "tướng", "đồng", "đoàn", "trà", "dương", "nạn", "hạn", "thắng", "sự", "bộ", "ngàn", "cuộc", "chiến", "trượng", "phúc", "lễ", "lượng", "đao" };
                string[] daiPrefixWords = { "cực", "vĩ", "quang", "rộng", "tham", "dự", "tổng", "phó" };
                if (!string.IsNullOrEmpty(nextWord))
                {
                    foreach (var tw in tailWords)
                    {
                        if (nextWord == tw) return PreserveCase(wrongWord, "địa");
                    }
                    foreach (var daiTw in daiTailWords)
                    {
                        if (nextWord == daiTw) return PreserveCase(wrongWord, "đại");
                    }
                }
                if (!string.IsNullOrEmpty(prevWord))
                {
                    foreach (var pw in prefixWords)
                    {
                        if (prevWord == pw) return PreserveCase(wrongWord, "địa");
                    }
                    foreach (var daiPw in daiPrefixWords)
                    {
                        if (prevWord == daiPw) return PreserveCase(wrongWord, "đại");
                    }
                }
                return PreserveCase(wrongWord, "địa");
            }

            // Each block moves the tone mark from the a onto the i in every "ia" occurrence. It
            // keeps the result only if that spelling is a known syllable, and otherwise lets
            // processing continue.
            if (lower.Contains("iạ"))
            {
                string withSharp = lower.Replace("iạ", "ịa");
                if (GetSyllables().Contains(withSharp)) return PreserveCase(wrongWord, withSharp);
            }
            if (lower.Contains("iả"))
            {
                string withGrave = lower.Replace("iả", "ỉa");
                if (GetSyllables().Contains(withGrave)) return PreserveCase(wrongWord, withGrave);
            }
            if (lower.Contains("iá"))
            {
                string withTwoDots = lower.Replace("iá", "ía");
                if (GetSyllables().Contains(withTwoDots)) return PreserveCase(wrongWord, withTwoDots);
            }
            if (lower.Contains("ià"))
            {
                string withOneDot = lower.Replace("ià", "ìa");
                if (GetSyllables().Contains(withOneDot)) return PreserveCase(wrongWord, withOneDot);
            }
            if (lower.Contains("iã"))
            {
                string withTilde = lower.Replace("iã", "ĩa");
                if (GetSyllables().Contains(withTilde)) return PreserveCase(wrongWord, withTilde);
            }

            // Quy tắc chính tả cứng của ngh-, ng-, gh-, g-, k-, c-
            if (lower.StartsWith("ngh") && lower.Length >= 4)
            {
                // Vietnamese writes ngh only before e, ê and i. When IsNonEIY_Vowel accepts the
                // letter after ngh, the h is dropped, so "nghàn" becomes "ngàn" if that is a known
                // syllable.
                char v = lower[3];
                if (IsNonEIY_Vowel(v))
                {
                    string replaced = "ng" + lower.Substring(3);
                    if (GetSyllables().Contains(replaced)) return PreserveCase(wrongWord, replaced);
                }
            }
            // The opposite case: ng before a letter accepted by IsEIY_Vowel gains an h, so "ngĩ"
            // becomes "nghĩ" when that is known. The ngh exclusion keeps both rules from applying
            // to one word.
            if (lower.StartsWith("ng") && !lower.StartsWith("ngh") && lower.Length >= 3)
            {
                char v = lower[2];
                if (IsEIY_Vowel(v))
                {
                    string replaced = "ngh" + lower.Substring(2);
                    if (GetSyllables().Contains(replaced)) return PreserveCase(wrongWord, replaced);
                }
            }
            // The same pair of rules for gh and g. The g branch skips "gi" because gi is a
            // separate initial, so "gió" is never tried as "ghió".
            if (lower.StartsWith("gh") && lower.Length >= 3)
            {
                char v = lower[2];
                if (IsNonEIY_Vowel(v))
                {
                    string replaced = "g" + lower.Substring(2);
                    if (GetSyllables().Contains(replaced)) return PreserveCase(wrongWord, replaced);
                }
            }
            if (lower.StartsWith("g") && !lower.StartsWith("gh") && !lower.StartsWith("gi") && lower.Length >= 2)
            {
                char v = lower[1];
                if (IsEIY_Vowel(v))
                {
                    string replaced = "gh" + lower.Substring(1);
                    if (GetSyllables().Contains(replaced)) return PreserveCase(wrongWord, replaced);
                }
            }
            // c before a letter accepted by IsEIY_Vowel becomes k, for example "cem" to "kem" if
            // known; "ch" is excluded because it is its own initial.
            if (lower.StartsWith("c") && !lower.StartsWith("ch") && lower.Length >= 2)
            {
                char v = lower[1];
                if (IsEIY_Vowel(v))
                {
                    string replaced = "k" + lower.Substring(1);
                    if (GetSyllables().Contains(replaced)) return PreserveCase(wrongWord, replaced);
                }
            }

            // Lỗi vi phạm Telex dấu kép (dư 1 ký tự dấu ở cuối)
            if (lower.Length >= 3 && "sfrxjw".IndexOf(lower[lower.Length - 1]) >= 0)
            {
                // s, f, r, x, j and w are Telex keys for tones and vowel marks. A leftover key at
                // the end, as in "nhàf", is dropped to give "nhà" when that is a known syllable.
                // The minimum length of three keeps two-letter words out of this rule.
                string replaced = lower.Substring(0, lower.Length - 1);
                if (GetSyllables().Contains(replaced)) return PreserveCase(wrongWord, replaced);
            }

            // Phụ âm lặp bất thường
            Match matchRepeated = RegexRepeatedConsonant.Match(lower);
            if (matchRepeated.Success)
            {
                // Only the first match of RegexRepeatedConsonant is used, and one character is
                // removed at the match's start index; later repeats are not tried.
                string replaced = lower.Remove(matchRepeated.Index, 1);
                if (GetSyllables().Contains(replaced)) return PreserveCase(wrongWord, replaced);
            }

            // Thêm/bớt 1 ký tự lạ
            for (int i = 0; i < lower.Length; i++)
            {
                // Deletes each character in turn from left to right and returns the first result
                // found in the syllable set, so with several candidates the leftmost removal wins.
                // Only deletions are tried here.
                string removed = lower.Remove(i, 1);
                if (GetSyllables().Contains(removed))
                {
                    // Đừng để gh/ngh bị xóa chéo
                    if (removed.StartsWith("ngh") && removed.Length >= 4 && IsNonEIY_Vowel(removed[3])) continue;
                    if (removed.StartsWith("gh") && removed.Length >= 3 && IsNonEIY_Vowel(removed[2])) continue;
                    return PreserveCase(wrongWord, removed);
                }
            }

            // Gõ sai thứ tự chữ cái
            for (int i = 0; i < lower.Length - 1; i++)
            {
                // The array is rebuilt from lower on every pass, so each attempt swaps exactly one
                // adjacent pair of the original word; for example "hcào" tries "chào" at i = 0.
                char[] arr = lower.ToCharArray();
                char temp = arr[i]; arr[i] = arr[i + 1]; arr[i + 1] = temp;
                string swapped = new string(arr);
                if (GetSyllables().Contains(swapped)) return PreserveCase(wrongWord, swapped);
            }

            // Đối chiếu ma trận nhầm lẫn ngữ âm phổ biến
            if (_sqliteConfusion.ContainsKey(lower))
            {
                // The confusion table maps a lowercase wrong form directly to its replacement,
                // which is returned with its casing adjusted.
                return PreserveCase(wrongWord, _sqliteConfusion[lower]);
            }

            // Tìm kiếm Levenshtein distance trong tập hợp âm tiết
            string bestMatch = null;
            // Starting at int.MaxValue makes the first scored candidate the bestMatch. Because the
            // comparison is strict, a tie keeps the syllable that came earlier in enumeration
            // order.
            int minDistance = int.MaxValue;

            foreach (var syl in GetSyllables())
            {
                // Only syllables whose length differs from the word by at most one are scored,
                // which limits the Damerau-Levenshtein work.
                if (Math.Abs(syl.Length - lower.Length) <= 1)
                {
                    int dist = DamerauLevenshteinDistance(lower, syl);
                    // Phạt thêm nếu khác ký tự đầu tiên hoặc khác nguyên âm đầu tiên
                    if (syl.Length > 0 && lower.Length > 0 && syl[0] != lower[0])
                    {
                        dist += 2;
                    }
                    if (syl.Length > 0 && lower.Length > 0)
                    {
                        char l1 = GetFirstVowel(lower);
                        char l2 = GetFirstVowel(syl);
                        if (l1 != '\0' && l2 != '\0' && l1 != l2)
                        {
                            dist += 2;
                        }
                    }
                    // Each letter of the candidate that occurs nowhere in the word adds 3. With
                    // the acceptance limit of 2 below, a candidate can only be offered if all its
                    // letters appear in the word, it starts with the same letter and its first
                    // vowel matches or is not found. Worked: "ngàn" against "ngàm" has distance 1,
                    // but the missing 'm' adds 3, so the score of at least 4 is rejected.
                    int missingLetters = 0;
                    foreach (char c in syl)
                    {
                        if (lower.IndexOf(c) < 0)
                        {
                            missingLetters++;
                        }
                    }
                    dist += missingLetters * 3;

                    if (dist < minDistance)
                    {
                        minDistance = dist;
                        bestMatch = syl;
                        // A score of zero cannot be beaten, so the search stops early.
                        if (minDistance == 0) break;
                    }
                }
            }

            // A score above 2 counts as too far to suggest, and the word comes back unchanged.
            if (bestMatch != null && minDistance <= 2)
            {
                return PreserveCase(wrongWord, bestMatch);
            }

            return wrongWord;
        }

        /// <summary>
        /// Runs the non-deep pass with no status or progress reporting, and appends any problems
        /// found to errors.
        /// </summary>
        public static void CheckSpellingFast(Document doc, List<ErrorInfo> errors)
        {
            CheckSpellingInternal(doc, errors, false, null, null);
        }

        public static void CheckSpellingDeep(Document doc, List<ErrorInfo> errors, Action<string> statusCallback = null)
        {
            // Adapts a text-only status callback to the progress overload by discarding the
            // percentage; a null callback stays a no-op through the null-conditional call.
            CheckSpellingDeep(doc, errors, (p, s) => statusCallback?.Invoke(s));
        }

        public static void CheckSpellingDeep(Document doc, List<ErrorInfo> errors, Action<int, string> progressCallback)
        {
            progressCallback?.Invoke(10, "Đang nạp Thư viện Lỗi & Ngữ cảnh Chuyên sâu (Hoạt động 100% Offline)...");
            // Loading comes before the context check and the deep pass, and the callback is passed
            // on to it.
            EnsureSqliteLoaded(progressCallback);

            progressCallback?.Invoke(20, "Đang kiểm tra Thư viện Lỗi Ngữ cảnh Chuyên sâu...");
            try
            {
                // The whole document text is read once and checked as a single string.
                string text = doc.Content.Text;
                var corpusErrors = CheckCorpusContext(text);
                if (corpusErrors != null && corpusErrors.Count > 0)
                {
                    foreach (var ae in corpusErrors)
                    {
                        // A context error is skipped when any error already in the list, including
                        // one added earlier in this loop, has the same Target ignoring case, so
                        // the same phrase is reported once.
                        bool duplicated = false;
                        foreach (var ex in errors)
                        {
                            if (string.Equals(ex.Target, ae.Target, StringComparison.OrdinalIgnoreCase))
                            {
                                duplicated = true;
                                break;
                            }
                        }
                        if (!duplicated)
                        {
                            errors.Add(ae);
                        }
                    }
                }
            }
            catch
            {
                // Ignore semantic AI offline failures
            }

            progressCallback?.Invoke(30, "Đang rà soát đa tầng: Ngữ âm Telex, Từ điển âm tiết & Ma trận nhầm lẫn...");
            // Runs after the merge with the deep flag and the progress callback, so the list it
            // receives already holds the merged context errors. Any failure while reading the text
            // or checking context is swallowed above, so this pass runs in either case.
            CheckSpellingInternal(doc, errors, true, null, progressCallback);
        }

        /// <summary>
        /// Plain entry point that uses the fast check.
        /// </summary>
        public static void CheckSpelling(Document doc, List<ErrorInfo> errors)
        {
            CheckSpellingFast(doc, errors);
        }
    }
}
