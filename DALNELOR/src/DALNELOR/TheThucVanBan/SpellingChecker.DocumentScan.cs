/*
 * Finds spelling, terminology, capitalization and punctuation-spacing problems in the text of a
 * Word document and appends one ErrorInfo per finding to the caller's list. The text is normalized
 * once, and the correction tables are cut down to the entries that occur somewhere in it. Each
 * line then goes through a fixed order of checks: phrase tables, hard-coded regex rules,
 * ChucVuMidSentence entries, NganhDienTerms, spacing and bracket rules, and finally per-word
 * syllable checks. seenErrors carries keys across all lines. occupiedIntervals is rebuilt for each
 * line, so a span claimed by an earlier check is skipped by later ones.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DALNELOR.TheThucVanBan
{
    public partial class SpellingChecker
    {
        /// <summary>
        /// Results are added to errors in place and nothing is returned. Entries already in errors
        /// when the call starts are read once to seed the suppression keys. progressCallback may be
        /// null; when it is given, it receives percentages between 30 and 90.
        /// </summary>
        private static void CheckSpellingInternal(Microsoft.Office.Interop.Word.Document doc, List<ErrorInfo> errors, bool isDeepMode, Action<string> statusCallback, Action<int, string> progressCallback = null)
        {
            // A null document or a null list ends the call without an error and adds nothing.
            if (doc == null || errors == null) return;

            // Every exception from here to the end of the method is caught and dropped. A failure
            // partway through, in a COM call or in a regex, ends the scan silently, and whatever
            // was already added to errors stays there.
            try
            {
                // Content.Text returns the main story as one string. Word ends paragraphs with
                // '\r' and table cells with '\a', and these become the line breaks used when the
                // text is split into lines.
                string fullText = doc.Content.Text;
                // Text shorter than 10 characters is not scanned at all; a document holding only a
                // short title adds no errors.
                if (string.IsNullOrEmpty(fullText) || fullText.Length < 10) return;

                // Chuẩn hóa toàn bộ văn bản về định dạng Unicode dựng sẵn (NFC) và các ký tự khoảng trắng tiêu chuẩn
                fullText = fullText.Normalize(NormalizationForm.FormC)
                                   .Replace('\u00A0', ' ')
                                   .Replace('\u200B', ' ')
                                   .Replace('\uFEFF', ' ');

                // The lower-cased copy is used only by the Contains pre-checks below, which run
                // once per document rather than once per line.
                string fullTextLower = fullText.ToLower();
                // The set holds two kinds of keys. One is "AI_" plus a lower-cased text that was
                // already reported before this call. The other is a per-finding key built from a
                // rule prefix, the 1-based line counter, the text and its index in the line. The
                // set ignores case, so keys that keep the original case of the found text still
                // collide with duplicates in other cases.
                HashSet<string> seenErrors = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                
                // Bộ lọc: Bỏ qua các từ đã được ghi nhận lỗi từ trước
                foreach (var err in errors)
                {
                    // Entries with a null or empty Actual produce no key.
                    if (!string.IsNullOrEmpty(err.Actual))
                    {
                        // Only the phrase-table, hard-pattern and NganhDienTerms checks test these
                        // keys, and they compare the whole matched text. An earlier report of "ab
                        // cd" suppresses a later match of exactly "ab cd", but not a longer match
                        // that contains it.
                        seenErrors.Add("AI_" + err.Actual.ToLower());
                    }
                }

                // ====================================================================================
                // 1. ÁNH XẠ RÀ QUÉT CỤM TỪ HÀNH CHÍNH (Cả Cá nhân và Cơ bản)
                // ====================================================================================
                var customPairs = CustomKeywordManager.GetCustomCorrectionPairs();
                // Collects every table entry whose key occurs anywhere in the lower-cased
                // document, custom entries first. The list is then sorted by key length, longest
                // first, so on each line a longer phrase claims its span before a shorter phrase
                // inside it can match. List.Sort is not stable, so entries of equal length end up
                // in no guaranteed order.
                List<KeyValuePair<string, string>> activeErrorPhrases = new List<KeyValuePair<string, string>>();

                // A null or empty custom table contributes nothing.
                if (customPairs != null && customPairs.Count > 0)
                {
                    foreach (var kvp in customPairs)
                    {
                        // This is a plain substring test, so a key found inside a longer word
                        // still keeps its entry. The word-boundary regex applied to each line
                        // decides whether the key really matches.
                        if (fullTextLower.Contains(kvp.Key.ToLower()))
                        {
                            // The key keeps its original case here; the per-line pattern built
                            // from it ignores case anyway.
                            activeErrorPhrases.Add(new KeyValuePair<string, string>(kvp.Key, kvp.Value));
                        }
                    }
                }

                // Built-in entries are added whenever their key occurs, even when a custom entry
                // has the same key. Both then reach the line scan, the first one to match claims
                // the span, and the second is skipped as overlapping.
                foreach (var kvp in ConfusionPairs)
                {
                    if (fullTextLower.Contains(kvp.Key.ToLower()))
                    {
                        activeErrorPhrases.Add(kvp);
                    }
                }
                // _sqliteConfusion entries are considered only after all the built-in ones.
                foreach (var kvp in _sqliteConfusion)
                {
                    // An entry is dropped when ConfusionPairs already has its key, so for a shared
                    // key the built-in correction is the one that is used.
                    if (!ConfusionPairs.ContainsKey(kvp.Key) && fullTextLower.Contains(kvp.Key.ToLower()))
                    {
                        activeErrorPhrases.Add(kvp);
                    }
                }

                // Ưu tiên cụm từ dài nhất
                activeErrorPhrases.Sort((a, b) => b.Key.Length.CompareTo(a.Key.Length));

                // ====================================================================================
                // 2. ÁNH XẠ CASE VIẾT HOA CHỨC VỤ & THUẬT NGỮ NGÀNH
                // ====================================================================================
                List<KeyValuePair<string, string>> activeChucVu = new List<KeyValuePair<string, string>>();
                // Presence is tested on the original-case text with an ordinal case-insensitive
                // search. The per-line match below is case-sensitive, so an entry kept here may
                // still find nothing on any line.
                foreach (var kvp in ChucVuMidSentence)
                {
                    if (fullText.IndexOf(kvp.Key, StringComparison.OrdinalIgnoreCase) >= 0)
                        activeChucVu.Add(kvp);
                }

                // NganhDienTerms entries are filtered the same way as ChucVuMidSentence entries.
                List<KeyValuePair<string, string>> activeNganh = new List<KeyValuePair<string, string>>();
                foreach (var kvp in NganhDienTerms)
                {
                    if (fullText.IndexOf(kvp.Key, StringComparison.OrdinalIgnoreCase) >= 0)
                        activeNganh.Add(kvp);
                }
                // Sorting longest first means a multi-word term is tried, and claims its span,
                // before any shorter term contained in it.
                activeNganh.Sort((a, b) => b.Key.Length.CompareTo(a.Key.Length));

                // ====================================================================================
                // 3. QUÉT TỪNG DÒNG VĂN BẢN
                // ====================================================================================
                string[] lines = fullText.Split(new[] { '\r', '\n', '\a' }, StringSplitOptions.RemoveEmptyEntries);
                // Counts every non-empty segment from the split, including lines that are later
                // skipped, so it is the line number used in every per-line key and in the progress
                // text. Empty entries are removed by the split, so blank paragraphs do not advance
                // it.
                int totalLinesCount = 0;

                // Kiểm tra thời gian thực: Tổng thời gian quét đạt 1 phút, hệ thống hỏi ý kiến
                Stopwatch userInterruptSw = Stopwatch.StartNew();
                // The flag is set before the dialog is shown, so the question is asked at most
                // once per scan, whatever the answer.
                bool hasAskedUser = false;
                // Once set, sampling stays on for the rest of the scan.
                bool useFastMode = false;

                foreach (string rawLine in lines)
                {
                    // The counter is incremented before any skip, so skipped and sampled-out lines
                    // keep their numbers.
                    totalLinesCount++;

                    // Elapsed time is checked only when a new line starts, so a slow line delays
                    // the question until the next line begins. The stopwatch measures the whole
                    // loop, including time spent in the progress callback.
                    if (!hasAskedUser && userInterruptSw.ElapsedMilliseconds > 60 * 1000)
                    {
                        hasAskedUser = true;
                        int currentPercent = (int)(((double)totalLinesCount / Math.Max(1, lines.Length)) * 100);
                        DialogResult res = MessageBox.Show(
                            string.Format("⏱️ THỜI GIAN RÀ SOÁT TỪNG DÒNG ĐÃ ĐẠT 1 PHÚT (Đã rà soát {0}/{1} dòng, đạt {2}% tài liệu).\n\n" +
                            "Tài liệu của bạn có khối lượng rất lớn. Bạn muốn tiếp tục theo phương thức nào?\n\n" +
                            "• Bấm [Yes]: TIẾP TỤC rà soát sâu 100% từng dòng toàn bộ các trang còn lại.\n" +
                            "• Bấm [No]: CHUYỂN SANG rà soát nhanh (quét xác suất/chọn lọc) các trang còn lại.\n" +
                            "• Bấm [Cancel]: DỪNG LẠI và xem ngay các lỗi đã phát hiện.",
                            totalLinesCount, lines.Length, currentPercent),
                            "DC Format Word - Tùy chọn rà soát tài liệu lớn",
                            MessageBoxButtons.YesNoCancel,
                            MessageBoxIcon.Question);

                        // Cancel is also what closing this dialog with its close button returns.
                        // It leaves the loop at once, and everything already added to errors stays
                        // in the list.
                        if (res == DialogResult.Cancel)
                        {
                            break; // Dừng ngay và xuất kết quả lỗi đã phát hiện
                        }
                        else if (res == DialogResult.No)
                        {
                            // No switches to sampling. Yes changes nothing, and the full scan goes
                            // on.
                            useFastMode = true;
                        }
                    }

                    if (useFastMode && (totalLinesCount % 3 != 0)) // Chế độ nhanh: chỉ rà soát 1 trong 3 dòng
                    {
                        continue; // Rút ngắn thời gian rà soát dòng còn lại thông qua chế độ chọn mẫu nhanh
                    }

                    if (progressCallback != null && (totalLinesCount % 2 == 0 || totalLinesCount == lines.Length))
                    {
                        int pct = 30 + (int)(((double)totalLinesCount / Math.Max(1, lines.Length)) * 60);
                        // The message shows the counter against the total number of split lines,
                        // for example "12/340".
                        progressCallback(pct, string.Format("Đang phân tích cấu trúc ngữ pháp & ngữ cảnh dòng {0}/{1}...", totalLinesCount, lines.Length));
                    }
                    // The segment is cleaned again and trimmed. Every match index below is an
                    // offset into this trimmed string, not into the document.
                    string lineText = rawLine.Replace('\u00A0', ' ').Replace('\u200B', ' ').Replace('\uFEFF', ' ').Trim().Normalize(NormalizationForm.FormC);
                    // Lines shorter than 3 characters after trimming are skipped, but they have
                    // already been counted.
                    if (lineText.Length < 3) continue;

                    // Dừng tại bảng tổng hợp lỗi và bỏ qua dòng quốc hiệu
                    if (lineText.IndexOf("BẢNG TỔNG HỢP LỖI", StringComparison.OrdinalIgnoreCase) >= 0) break;
                    // The check just above uses break, so it ends the whole scan and ignores every
                    // later line. This check uses continue, so it drops only the current line.
                    if (lineText.IndexOf("XÃ HỘI CHỦ NGHĨA VIỆT NAM", StringComparison.OrdinalIgnoreCase) >= 0) continue;

                    // Cơ chế bảo vệ & ghi nhận vùng đã xử lý
                    List<int[]> occupiedIntervals = new List<int[]>();

                    // A. DÒ QUÉT CỤM TỪ HÀNH CHÍNH
                    if (activeErrorPhrases.Count > 0)
                    {
                        // Phrases are tried in the longest-first order built earlier. Matches that
                        // overlap a span already claimed on this line are ignored.
                        foreach (var pair in activeErrorPhrases)
                        {
                            string errKey = pair.Key;
                            string errVal = pair.Value;
                            // A pair whose value equals its key apart from letter case never
                            // produces a report.
                            if (string.Equals(errKey, errVal, StringComparison.OrdinalIgnoreCase)) continue;

                            // Tách cụm từ theo khoảng trắng, hỗ trợ bỏ qua khoảng trắng lạ khi nhảy dòng
                            string[] words = errKey.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            // Each word is escaped so that characters such as '.' or '(' in a key
                            // match literally.
                            for (int i = 0; i < words.Length; i++)
                            {
                                words[i] = Regex.Escape(words[i]);
                            }
                            // The words are joined by \s+ so any run of whitespace between them
                            // matches, and \b keeps the match on word boundaries. A key "ab cd"
                            // becomes (?i)\bab\s+cd\b, which also matches "AB   cd". .NET counts
                            // letters with Vietnamese diacritics as word characters, so the
                            // boundaries work on them.
                            string flexiblePattern = @"(?i)\b" + string.Join(@"\s+", words) + @"\b";
                            
                            MatchCollection mPhrases = Regex.Matches(lineText, flexiblePattern);
                            foreach (Match m in mPhrases)
                            {
                                int startIdx = m.Index;
                                // The end index is exclusive, one past the last matched character.
                                int endIdx = m.Index + m.Length;

                                bool isDup = false;
                                foreach (var interval in occupiedIntervals)
                                {
                                    // Intervals are half-open [start, end), and two spans overlap
                                    // when each starts before the other ends. [5, 12) and [10, 15)
                                    // overlap, while [5, 10) and [10, 15) do not, so matches that
                                    // only touch are both allowed.
                                    if (startIdx < interval[1] && endIdx > interval[0])
                                    {
                                        isDup = true;
                                        break;
                                    }
                                }

                                if (!isDup)
                                {
                                    // foundText is the text as written in the line, including any
                                    // extra whitespace that \s+ let through. PreserveCase receives
                                    // it together with the table value.
                                    string foundText = m.Value;
                                    
                                    // Chuẩn hóa giữ nguyên phong cách viết hoa/thường nguyên bản
                                    string correctedText = PreserveCase(foundText, errVal);

                                    // A correction that differs only in letter case is not
                                    // reported, and neither is text that equals an "AI_" entry.
                                    if (!string.Equals(foundText, correctedText, StringComparison.OrdinalIgnoreCase) && 
                                        !seenErrors.Contains("AI_" + foundText.ToLower()))
                                    {
                                        // Tăng cường khóa an toàn bằng cách nhúng thêm cả vị trí vào khóa
                                        string dupKey = "CT01_" + totalLinesCount + "_" + foundText.ToLower() + "_" + m.Index;
                                        // The key joins the prefix, the line counter, the
                                        // lower-cased text and the match index, for example
                                        // "CT01_12_ab cd_4". The index differs for every match in
                                        // a line, so the key only blocks the same text at the same
                                        // position from being reported twice.
                                        if (!seenErrors.Contains(dupKey))
                                        {
                                            // The key and the interval are added only when an
                                            // error is actually recorded; a match that is filtered
                                            // out claims nothing.
                                            seenErrors.Add(dupKey);
                                            // The claimed span makes every later check on this
                                            // line that tests occupiedIntervals skip overlapping
                                            // matches. The ChucVuMidSentence check does not test
                                            // it.
                                            occupiedIntervals.Add(new int[] { startIdx, endIdx });

                                            // The label is chosen by looking up the text as it
                                            // appears in the line, so whether the
                                            // personal-configuration message is used follows
                                            // customPairs' own key comparison.
                                            bool isCustom = customPairs != null && customPairs.ContainsKey(foundText);
                                            string msgOut = isCustom 
                                                ? string.Format("Lỗi chính tả (theo Cấu hình cá nhân): '{0}' -> '{1}'", foundText, correctedText)
                                                : string.Format("Lỗi chính tả (Thư viện chuyên sâu): '{0}' -> '{1}'", foundText, correctedText);

                                            // Every finding in this method is recorded in the same
                                            // shape: "TEXT", the found text, a rule code, the
                                            // message, the suggested replacement, the found text
                                            // again, an empty string, and -1 for both numbers.
                                            errors.Add(new ErrorInfo("TEXT", foundText, "CT01", msgOut, correctedText, foundText, "", -1, -1));
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // B. DÒ QUÉT MẪU CHÍNH TẢ CỨNG
                    var hardPatterns = new[]
                    {
                        // Văn bản & thuật ngữ hành chính thông dụng
                        new { Pattern = @"\b(công)\s+(vặn|van|vằn|vắn|vẫn|vân|văng|vẳn|vãn|vảng|vẳng|vãng)\b", Correct = "công văn", Desc = "Lỗi chính tả cụm từ hành chính: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(tờ)\s+(trinh|trính|trỉnh|trịnh|trin)\b", Correct = "tờ trình", Desc = "Lỗi chính tả cụm từ hành chính: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(nghị|nghi)\s+(đinh|đính|đỉnh|đĩnh)\b", Correct = "nghị định", Desc = "Lỗi chính tả cụm từ hành chính: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(nghi)\s+(định)\b", Correct = "nghị định", Desc = "Lỗi chính tả cụm từ hành chính: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(quyết|quyêt)\s+(đinh|đính|đỉnh)\b", Correct = "quyết định", Desc = "Lỗi chính tả cụm từ hành chính: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(quyêt)\s+(định)\b", Correct = "quyết định", Desc = "Lỗi chính tả cụm từ hành chính: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(thông)\s+(tu|tử|tứ)\b", Correct = "thông tư", Desc = "Lỗi chính tả cụm từ hành chính: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(chỉ|chi)\s+(thi|thỉ|thĩ)\b", Correct = "chỉ thị", Desc = "Lỗi chính tả cụm từ hành chính: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(chi)\s+(thị)\b", Correct = "chỉ thị", Desc = "Lỗi chính tả cụm từ hành chính: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(biên)\s+(ban|bán|bạn|bãn|băn)\b", Correct = "biên bản", Desc = "Lỗi chính tả cụm từ hành chính: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(kế|kê)\s+(hoach|hoách)\b", Correct = "kế hoạch", Desc = "Lỗi chính tả cụm từ hành chính: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(kê)\s+(hoạch)\b", Correct = "kế hoạch", Desc = "Lỗi chính tả cụm từ hành chính: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(hướng|hưóng)\s+(dân|dấn|dận|đẫn|đẩn)\b", Correct = "hướng dẫn", Desc = "Lỗi chính tả cụm từ hành chính: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(thông)\s+(bao|bảo|bạo)\b", Correct = "thông báo", Desc = "Lỗi chính tả cụm từ hành chính: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(báo|bao)\s+(cao|cảo|cạo)\b", Correct = "báo cáo", Desc = "Lỗi chính tả cụm từ hành chính: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(bao)\s+(cáo)\b", Correct = "báo cáo", Desc = "Lỗi chính tả cụm từ hành chính: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(quy)\s+(đinh|đính|đỉnh)\b", Correct = "quy định", Desc = "Lỗi chính tả cụm từ hành chính: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(quy)\s+(chê|chể|chệ|trế)\b", Correct = "quy chế", Desc = "Lỗi chính tả cụm từ hành chính: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(tiêu)\s+(chuân|chuấn|chuận)\b", Correct = "tiêu chuẩn", Desc = "Lỗi chính tả cụm từ hành chính: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(quy)\s+(chuân|chuấn|chuận)\b", Correct = "quy chuẩn", Desc = "Lỗi chính tả cụm từ hành chính: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(văn)\s+(ban|bán|bạn)\b", Correct = "văn bản", Desc = "Lỗi chính tả cụm từ hành chính: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(hành)\s+(chinh|chín)\b", Correct = "hành chính", Desc = "Lỗi chính tả cụm từ hành chính: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(phê)\s+(duyet|duyêt|duyết)\b", Correct = "phê duyệt", Desc = "Lỗi chính tả cụm từ hành chính: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(nghiệm)\s+(thù|thừ)\b", Correct = "nghiệm thu", Desc = "Lỗi chính tả cụm từ hành chính: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(bàn)\s+(gỉao|giảo)\b", Correct = "bàn giao", Desc = "Lỗi chính tả cụm từ hành chính: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(chiển)\s+(khai)\b", Correct = "triển khai", Desc = "Lỗi chính tả: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(triển)\s+(khải)\b", Correct = "triển khai", Desc = "Lỗi chính tả: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(thực)\s+(hiên|hiền|hiến)\b", Correct = "thực hiện", Desc = "Lỗi chính tả: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(hoàn)\s+(thanh|thánh)\b", Correct = "hoàn thành", Desc = "Lỗi chính tả: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(sản)\s+(suất)\b", Correct = "sản xuất", Desc = "Lỗi chính tả ngữ cảnh: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(bổ)\s+(xung)\b", Correct = "bổ sung", Desc = "Lỗi chính tả: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(máy)\s+(căt)\b", Correct = "máy cắt", Desc = "Lỗi chính tả thuật ngữ: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(máy|trạm)\s+biến\s+(ấp)\b", Correct = "$1 biến áp", Desc = "Lỗi thuật ngữ kỹ thuật: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(công)\s+(to)(\s*(?:điện|điện\s+tử))?\b", Correct = "công tơ$3", Desc = "Lỗi thuật ngữ ngành điện: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(dơ)\s*[-]?\s*(le)\b", Correct = "rơ le", Desc = "Lỗi thuật ngữ ngành điện: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(sa)\s+(tải)(\s*phụ\s+tải)?\b", Correct = "sa thải$3", Desc = "Lỗi thuật ngữ ngành điện: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(áp\s*to\s*mát|áp\s*tô\s*mát|áptomát)\b", Correct = "aptomat", Desc = "Chuẩn hóa thuật ngữ: '{0}' -> '{1}'" },
                        
                        // Dựa vào sắc thái ngữ cảnh và văn phong báo cáo, nghị định lưu hành
                        new { Pattern = @"\b(nhất|nhât)\s+(tri|chí|chi)\b", Correct = "nhất trí", Desc = "Lỗi chính tả ngữ cảnh: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(nhât)\s+(trí)\b", Correct = "nhất trí", Desc = "Lỗi chính tả: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(thống|thông)\s+(nhất|nhât)\s+(tri|chí|chi)\b", Correct = "thống nhất trí", Desc = "Lỗi chính tả: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(thống|thông)\s+(nhât)\b", Correct = "thống nhất", Desc = "Lỗi chính tả: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(thông)\s+(nhất)\b", Correct = "thống nhất", Desc = "Lỗi chính tả: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(đồng)\s+(y|tri|chi)\b", Correct = "đồng ý", Desc = "Lỗi chính tả ngữ cảnh: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(đồng)\s+(thuan|thuân)\b", Correct = "đồng thuận", Desc = "Lỗi chính tả ngữ cảnh: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(nghiên)\s+(cưu|cừu|cựu)\b", Correct = "nghiên cứu", Desc = "Lỗi chính tả ngữ cảnh: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(ngiên)\s+(cứu)\b", Correct = "nghiên cứu", Desc = "Lỗi chính tả: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(dự|dư)\s+(thạo|tháo)\b", Correct = "dự thảo", Desc = "Lỗi chính tả ngữ cảnh: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(dư)\s+(thảo)\b", Correct = "dự thảo", Desc = "Lỗi chính tả: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(đề|đê)\s+(nghi|nghí|nghì)\b", Correct = "đề nghị", Desc = "Lỗi chính tả ngữ cảnh: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(đê)\s+(nghị)\b", Correct = "đề nghị", Desc = "Lỗi chính tả: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(đề|đê)\s+(suất|suât)\b", Correct = "đề xuất", Desc = "Lỗi chính tả ngữ cảnh: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(đê)\s+(xuất)\b", Correct = "đề xuất", Desc = "Lỗi chính tả: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(chủ)\s+(tri|chì|chi)\b", Correct = "chủ trì", Desc = "Lỗi chính tả ngữ cảnh: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(chủ)\s+(tich)\b", Correct = "chủ tịch", Desc = "Lỗi chính tả ngữ cảnh: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(trụ)\s+(sỡ)\b", Correct = "trụ sở", Desc = "Lỗi chính tả ngữ cảnh: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(chọng)\s+(tâm)\b", Correct = "trọng tâm", Desc = "Lỗi chính tả: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(chi)\s+(tiêt)\b", Correct = "chi tiết", Desc = "Lỗi chính tả: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(tri)\s+(tiết)\b", Correct = "chi tiết", Desc = "Lỗi chính tả: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(chính)\s+(xách)\b", Correct = "chính sách", Desc = "Lỗi chính tả: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(xem)\s+(sét|xet)\b", Correct = "xem xét", Desc = "Lỗi chính tả ngữ cảnh: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(giải)\s+(quyêt)\b", Correct = "giải quyết", Desc = "Lỗi chính tả ngữ cảnh: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(dải)\s+(quyết)\b", Correct = "giải quyết", Desc = "Lỗi chính tả: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(phối)\s+(hơp)\b", Correct = "phối hợp", Desc = "Lỗi chính tả: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(kết)\s+(qua)\b", Correct = "kết quả", Desc = "Lỗi chính tả: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(tiến)\s+(đố)\b", Correct = "tiến độ", Desc = "Lỗi chính tả: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(hiệu)\s+(qua)\b", Correct = "hiệu quả", Desc = "Lỗi chính tả: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(đảm)\s+(bao)\b", Correct = "đảm bảo", Desc = "Lỗi chính tả: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(chỉ)\s+(đao)\b", Correct = "chỉ đạo", Desc = "Lỗi chính tả: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(dào|đào)\s+(tao)\b", Correct = "đào tạo", Desc = "Lỗi chính tả: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(dào)\s+(tạo)\b", Correct = "đào tạo", Desc = "Lỗi chính tả ngữ cảnh: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(dào)\s+(bới|đất|hầm|mương|hào|giếng|rãnh|đường|đắp|móng|vét|ngũ|tẩu|thoát|thải|sâu|mỏ|vàng|xới|luyện|khoét|cát|hố|huyện|huyệt|ao|hồ)\b", Correct = "đào $2", Desc = "Lỗi chính tả d/đ: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(diều)\s+(hành|khiển|chỉnh|độ|tra|đình)\b", Correct = "điều $2", Desc = "Lỗi chính tả d/đ: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(dường)\s+(dây|bộ|sắt|thủy|hàng\s+không|lối|phố|sá)\b", Correct = "đường $2", Desc = "Lỗi chính tả d/đ: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(dầu)\s+(tư|mối|kỳ|vào|ra)\b", Correct = "đầu $2", Desc = "Lỗi chính tả d/đ: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(dơn)\s+(vị|giá|thuốc|từ|xin)\b", Correct = "đơn $2", Desc = "Lỗi chính tả d/đ: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(dổi)\s+(mới|thay|trác|bù|tiền)\b", Correct = "đổi $2", Desc = "Lỗi chính tả d/đ: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(dịa)\s+(phương|bàn|chỉ|điểm|chất|hình)\b", Correct = "địa $2", Desc = "Lỗi chính tả d/đ: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(dại)\s+(diện|biểu|học|hội|trà)\b", Correct = "đại $2", Desc = "Lỗi chính tả d/đ: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(dồng)\s+(chí|nghiệp|thuận|bộ|hồ|thời|loạt)\b", Correct = "đồng $2", Desc = "Lỗi chính tả d/đ: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(dánh)\s+(giá|thuế|giặc)\b", Correct = "đánh $2", Desc = "Lỗi chính tả d/đ: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(dăng)\s+(ký|tải|nhập|báo|quang)\b", Correct = "đăng $2", Desc = "Lỗi chính tả d/đ: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(dịnh)\s+(kỳ|hướng|mức|giá|lượng)\b", Correct = "định $2", Desc = "Lỗi chính tả d/đ: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(dột)\s+(xuất|biến|nhập|phá)\b", Correct = "đột $2", Desc = "Lỗi chính tả d/đ: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(dính)\s+(kèm)\b", Correct = "đính kèm", Desc = "Lỗi chính tả d/đ: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(diện)\s+(lực|báo)\b", Correct = "điện $2", Desc = "Lỗi chính tả d/đ: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(dúng)\s+(quy\s+định|pháp\s+luật|sự\s+thật)\b", Correct = "đúng $2", Desc = "Lỗi chính tả d/đ: '{0}' -> '{1}'" },
                        new { Pattern = @"\b(dủ)\s+(điều\s+kiện|tiêu\s+chuẩn)\b", Correct = "đủ $2", Desc = "Lỗi chính tả d/đ: '{0}' -> '{1}'" }
                    };

                    // The rule table is rebuilt for every line. Each rule has a regex, a
                    // replacement template that may hold $1, $2 or $3 for the rule's groups, and a
                    // message format in which {0} is the found text and {1} the correction.
                    foreach (var rule in hardPatterns)
                    {
                        // Matching ignores case, so a capitalized occurrence at the start of a
                        // sentence is caught as well.
                        MatchCollection matches = Regex.Matches(lineText, rule.Pattern, RegexOptions.IgnoreCase);
                        foreach (Match m in matches)
                        {
                            int startIdx = m.Index;
                            int endIdx = m.Index + m.Length;
                            bool isDup = false;
                            // This is the same overlap test as above, so a span claimed by the
                            // phrase tables wins over these rules.
                            foreach (var interval in occupiedIntervals)
                            {
                                if (startIdx < interval[1] && endIdx > interval[0])
                                {
                                    isDup = true;
                                    break;
                                }
                            }

                            if (!isDup)
                            {
                                // found keeps the spacing and case exactly as written in the line.
                                string found = m.Value;
                                string ruleTemplate = rule.Correct;
                                
                                // Khôi phục lại các nhóm Regex nội bộ an toàn
                                for (int i = 1; i < m.Groups.Count; i++)
                                {
                                    // Placeholders are filled by hand, one group at a time. For
                                    // "dào đất", matched by the rule whose template is "đào $2",
                                    // group 2 is "đất" and the template becomes "đào đất". A group
                                    // that took no part in the match, such as the optional third
                                    // group of the "công tơ$3" rule, has an empty value, so "$3"
                                    // simply disappears.
                                    string groupPlaceholder = "$" + i;
                                    if (ruleTemplate.Contains(groupPlaceholder))
                                    {
                                        ruleTemplate = ruleTemplate.Replace(groupPlaceholder, m.Groups[i].Value);
                                    }
                                }

                                // As in the phrase check, PreserveCase receives the matched text
                                // and the filled template.
                                string corrected = PreserveCase(found, ruleTemplate);

                                // The same filters as in the phrase check apply: differences only
                                // in case and exact "AI_" texts are not reported.
                                if (!string.Equals(found, corrected, StringComparison.OrdinalIgnoreCase) && 
                                    !seenErrors.Contains("AI_" + found.ToLower()))
                                {
                                    // Tăng cường khóa an toàn bằng cách nhúng thêm cả vị trí vào khóa
                                    string dupKey = "CT01B_" + totalLinesCount + "_" + found.ToLower() + "_" + m.Index;
                                    // The CT01B prefix keeps these keys apart from the phrase
                                    // keys, while the recorded rule code stays "CT01". The
                                    // word-level step later looks for this prefix.
                                    if (!seenErrors.Contains(dupKey))
                                    {
                                        seenErrors.Add(dupKey);
                                        occupiedIntervals.Add(new int[] { startIdx, endIdx });
                                        // Desc supplies the wording and is filled with the found
                                        // text and the correction.
                                        errors.Add(new ErrorInfo("TEXT", found, "CT01", string.Format(rule.Desc, found, corrected), corrected, found, "", -1, -1));
                                    }
                                }
                            }
                        }
                    }

                    // C. KIỂM TRA CHỨC VỤ BỊ VIẾT SAI CHỮ CÁI HOA GIỮA CÂU
                    if (activeChucVu.Count > 0)
                    {
                        // Key is the text searched for and Value the suggested replacement.
                        foreach (var pair in activeChucVu)
                        {
                            string chucVuLower = pair.Key;
                            string chucVuProper = pair.Value;

                            // Nếu chức vụ nằm giữa câu (đứng sau một từ khác và viết thường)
                            string pattern = @"(?<=[a-zà-ỹ]\s+)\b" + Regex.Escape(chucVuLower) + @"\b";
                            // Without IgnoreCase, only the key exactly as written matches. The
                            // lookbehind requires a letter from a-z or from the code-point range à
                            // to ỹ (U+00E0 to U+1EF9), followed by whitespace. An occurrence at
                            // the start of the line, or right after a digit or punctuation, is
                            // therefore not matched.
                            MatchCollection mWrong = Regex.Matches(lineText, pattern);
                            foreach (Match m in mWrong)
                            {
                                // found always equals the key as written, because the match is
                                // case-sensitive and the escaped key has no flexible whitespace.
                                string found = m.Value;
                                // Tăng cường khóa an toàn bằng cách nhúng thêm cả vị trí vào khóa
                                string dupKey = "CT02_" + totalLinesCount + "_" + found + "_" + m.Index;
                                // This check does not test or add occupied spans and does not
                                // consult "AI_" keys, so its findings can overlap those of other
                                // checks on the same text.
                                if (!seenErrors.Contains(dupKey))
                                {
                                    seenErrors.Add(dupKey);
                                    // The suggestion is the table's Value as it is, without
                                    // PreserveCase.
                                    errors.Add(new ErrorInfo("TEXT", found, "CT02", 
                                        string.Format("Viết hoa chức vụ sai: '{0}' (phải viết hoa đầu từ)", found), chucVuProper, found, "", -1, -1));
                                }
                            }
                        }
                    }

                    // D. KIỂM TRA THUẬT NGỮ NGÀNH ĐIỆN & KỸ THUẬT
                    if (activeNganh.Count > 0)
                    {
                        // Follows the same flow as the phrase check: a whitespace-flexible
                        // pattern, the overlap test, PreserveCase, the case-only and "AI_"
                        // filters, and then a position-based key.
                        foreach (var pair in activeNganh)
                        {
                            string wrongTerm = pair.Key;
                            string properTerm = pair.Value;
                            // Entries whose two sides differ only in case are skipped.
                            if (string.Equals(wrongTerm, properTerm, StringComparison.OrdinalIgnoreCase)) continue;

                            string[] wordsTerm = wrongTerm.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            for (int i = 0; i < wordsTerm.Length; i++)
                            {
                                wordsTerm[i] = Regex.Escape(wordsTerm[i]);
                            }
                            // A term "ab cd" becomes (?i)\bab\s+cd\b, so any whitespace between
                            // its words is accepted.
                            string flexPattern = @"(?i)\b" + string.Join(@"\s+", wordsTerm) + @"\b";
                            MatchCollection mTerms = Regex.Matches(lineText, flexPattern);
                            
                            foreach (Match m in mTerms)
                            {
                                int startIdx = m.Index;
                                int endIdx = m.Index + m.Length;

                                bool isDup = false;
                                foreach (var interval in occupiedIntervals)
                                {
                                    if (startIdx < interval[1] && endIdx > interval[0])
                                    {
                                        isDup = true;
                                        break;
                                    }
                                }

                                if (!isDup)
                                {
                                    string found = m.Value;
                                    // The correction is built from the text as written in the
                                    // line, including its spacing.
                                    string correctedTerm = PreserveCase(found, properTerm);
                                    
                                    if (!string.Equals(found, correctedTerm, StringComparison.OrdinalIgnoreCase) && 
                                        !seenErrors.Contains("AI_" + found.ToLower()))
                                    {
                                        // Tăng cường khóa an toàn bằng cách nhúng thêm cả vị trí vào khóa
                                        string dupKey = "CT03_" + totalLinesCount + "_" + found.ToLower() + "_" + m.Index;
                                        // CT03 is one of the prefixes the word-level step scans,
                                        // so words inside a reported term are not checked again
                                        // there.
                                        if (!seenErrors.Contains(dupKey))
                                        {
                                            seenErrors.Add(dupKey);
                                            // Claiming the span makes the punctuation and word
                                            // checks skip this term.
                                            occupiedIntervals.Add(new int[] { startIdx, endIdx });
                                            errors.Add(new ErrorInfo("TEXT", found, "CT03",
                                                string.Format("Lỗi thuật ngữ ngành điện (Thư viện chuyên sâu): '{0}' -> '{1}'", found, correctedTerm), correctedTerm, found, "", -1, -1));
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // E. KIỂM TRA THỂ THỨC DẤU: Thừa khoảng trắng trước dấu (ví dụ: "word ," -> "word,")
                    MatchCollection mSpaceBeforePunct = Regex.Matches(lineText, @"(?i)(\b[\wà-ỹÀ-Ỹ0-9_/-]+)[ ]+([,;:!\?])");
                    // Group 1 is a word, followed by one or more plain spaces (tabs do not count),
                    // then one of , ; : ! ?. "word ," becomes "word,". In a line "ab cd ," where
                    // "ab cd" was already claimed, nothing is reported here, because "cd ,"
                    // overlaps the claimed span.
                    foreach (Match m in mSpaceBeforePunct)
                    {
                        int startIdx = m.Index;
                        int endIdx = m.Index + m.Length;
                        bool isDup = false;
                        foreach (var interval in occupiedIntervals)
                        {
                            if (startIdx < interval[1] && endIdx > interval[0])
                            {
                                isDup = true;
                                break;
                            }
                        }

                        if (!isDup)
                        {
                            string found = m.Value;
                            string wordPart = m.Groups[1].Value;
                            string punctPart = m.Groups[2].Value;
                            // The correction removes all spaces between the word and the mark.
                            string corrected = wordPart + punctPart;

                            // Tăng cường khóa an toàn bằng cách nhúng thêm cả vị trí vào khóa
                            string dupKey = "CT06_" + totalLinesCount + "_" + found.ToLower() + "_" + m.Index;
                            if (!seenErrors.Contains(dupKey))
                            {
                                seenErrors.Add(dupKey);
                                occupiedIntervals.Add(new int[] { startIdx, endIdx });
                                errors.Add(new ErrorInfo("TEXT", found, "CT06",
                                    string.Format("Lỗi thể thức dấu câu: Thừa khoảng trắng trước dấu '{0}' ('{1}' -> '{2}')", punctPart, found, corrected), corrected, found, "", -1, -1));
                            }
                        }
                    }

                    // F. KIỂM TRA THỂ THỨC DẤU CHẤM ĐỨNG SAU TỪ (ví dụ: "word ." -> "word.")
                    MatchCollection mSpaceBeforeDot = Regex.Matches(lineText, @"(?i)(\b[\wà-ỹÀ-Ỹ0-9_/-]+)[ ]+\.(?!\.|\/)");
                    // Works like the previous check but for '.'. A dot followed by another dot or
                    // by '/' is left alone, so "word .." and "word ./x" are not reported, while
                    // "word ." becomes "word.".
                    foreach (Match m in mSpaceBeforeDot)
                    {
                        int startIdx = m.Index;
                        int endIdx = m.Index + m.Length;
                        bool isDup = false;
                        foreach (var interval in occupiedIntervals)
                        {
                            if (startIdx < interval[1] && endIdx > interval[0])
                            {
                                isDup = true;
                                break;
                            }
                        }

                        if (!isDup)
                        {
                            string found = m.Value;
                            string wordPart = m.Groups[1].Value;
                            string corrected = wordPart + ".";

                            // Tăng cường khóa an toàn bằng cách nhúng thêm cả vị trí vào khóa
                            string dupKey = "CT06_DOT_" + totalLinesCount + "_" + found.ToLower() + "_" + m.Index;
                            // The separate CT06_DOT_ prefix keeps these keys apart from those of
                            // the comma check, although both record code CT06.
                            if (!seenErrors.Contains(dupKey))
                            {
                                seenErrors.Add(dupKey);
                                occupiedIntervals.Add(new int[] { startIdx, endIdx });
                                errors.Add(new ErrorInfo("TEXT", found, "CT06",
                                    string.Format("Lỗi thể thức dấu câu: Thừa khoảng trắng trước dấu chấm '.' ('{0}' -> '{1}')", found, corrected), corrected, found, "", -1, -1));
                            }
                        }
                    }

                    // F.5 KIỂM TRA THỂ THỨC DẤU NGOẶC: Thừa khoảng trắng trong dấu ngoặc (ví dụ: "( word )" hoặc "“ word ”" -> "(word)" hoặc "“word”")
                    MatchCollection mSpaceInParen = Regex.Matches(lineText, @"(\(|\[|“|"")\s*([^“”"")\(\)\[\]\r\n]{1,80}?)\s*(\)|\]|”|"")");
                    // Group 1 is an opener ( [ “ or ", group 3 a closer ) ] ” or ", and group 2
                    // holds 1 to 80 characters with no brackets, quotes or line breaks. The
                    // leading \s* is greedy, and the lazy inner group stops as soon as trailing
                    // spaces and a closer follow, so in "( word )" group 2 is "word".
                    foreach (Match m in mSpaceInParen)
                    {
                        string found = m.Value;
                        string openDelim = m.Groups[1].Value;
                        string innerContent = m.Groups[2].Value;
                        string closeDelim = m.Groups[3].Value;

                        // Only a plain space right after the opener or right before the closer
                        // counts. For "(word)" both tests fail and nothing is reported.
                        bool hasError = found.StartsWith(openDelim + " ") || found.EndsWith(" " + closeDelim);

                        // The overlap test runs only for candidates that really have the extra
                        // space.
                        if (hasError)
                        {
                            int startIdx = m.Index;
                            int endIdx = m.Index + m.Length;
                            bool isDup = false;
                            foreach (var interval in occupiedIntervals)
                            {
                                if (startIdx < interval[1] && endIdx > interval[0])
                                {
                                    isDup = true;
                                    break;
                                }
                            }

                            if (!isDup)
                            {
                                // Trim removes any remaining whitespace at both ends of the inner
                                // text: "( word )" becomes "(word)".
                                string corrected = openDelim + innerContent.Trim() + closeDelim;
                                string dupKey = "CT07_" + totalLinesCount + "_" + found.ToLower() + "_" + m.Index;
                                if (!seenErrors.Contains(dupKey))
                                {
                                    seenErrors.Add(dupKey);
                                    // The claim also affects the missing-space-before-bracket
                                    // check below. In "x( a )" this check claims "( a )", so the
                                    // later match "x( a )" overlaps it and is not reported.
                                    occupiedIntervals.Add(new int[] { startIdx, endIdx });
                                    errors.Add(new ErrorInfo("TEXT", found, "CT07",
                                        string.Format("Lỗi thể thức dấu ngoặc: Thừa khoảng trắng bên trong dấu ngoặc ('{0}' -> '{1}')", found, corrected), corrected, found, "", -1, -1));
                                }
                            }
                        }
                    }

                    // G. KIỂM TRA THỂ THỨC KHOẢNG TRẮNG: Dấu cách thừa giữa 2 từ (ví dụ: "word  word" -> "word word")
                    MatchCollection mDoubleSpaces = Regex.Matches(lineText, @"(?i)(\b[\wà-ỹÀ-Ỹ0-9_/-]+)[ ]{2,}([\wà-ỹÀ-Ỹ0-9_/-]+)");
                    // Each match is a word, two or more plain spaces, then another word. "ab  cd"
                    // becomes "ab cd".
                    foreach (Match m in mDoubleSpaces)
                    {
                        // The test looks at the whole line. A line that holds a run of four or
                        // more spaces anywhere reports no double spaces at all: "ab  cd" is
                        // reported on its own, but not in a line that also contains "x    y".
                        if (!lineText.Contains("    "))
                        {
                            int startIdx = m.Index;
                            int endIdx = m.Index + m.Length;
                            bool isDup = false;
                            foreach (var interval in occupiedIntervals)
                            {
                                if (startIdx < interval[1] && endIdx > interval[0])
                                {
                                    isDup = true;
                                    break;
                                }
                            }

                            if (!isDup)
                            {
                                string found = m.Value;
                                string w1 = m.Groups[1].Value;
                                string w2 = m.Groups[2].Value;
                                // The correction always joins the two words with exactly one
                                // space.
                                string corrected = w1 + " " + w2;

                                // Tăng cường khóa an toàn bằng cách nhúng thêm cả vị trí vào khóa
                                string dupKey = "CT08_" + totalLinesCount + "_" + found.ToLower() + "_" + m.Index;
                                if (!seenErrors.Contains(dupKey))
                                {
                                    seenErrors.Add(dupKey);
                                    occupiedIntervals.Add(new int[] { startIdx, endIdx });
                                    errors.Add(new ErrorInfo("TEXT", found, "CT08",
                                        string.Format("Lỗi thể thức khoảng trắng: Nhiều dấu cách liên tiếp giữa 2 từ ('{0}' -> '{1}')", found, corrected), corrected, found, "", -1, -1));
                                }
                            }
                        }
                    }

                    // H. KIỂM TRA THỂ THỨC DẤU CÂU: Thiếu dấu cách sau dấu phẩy, chấm phẩy, hai chấm (ví dụ: "word,word" -> "word, word")
                    MatchCollection mMissingSpaceAfter = Regex.Matches(lineText, @"(?i)(\b[\wà-ỹÀ-Ỹ0-9_/-]+)([,;:])([a-zA-Zà-ỹÀ-Ỹ])");
                    // Each match is a word, then , ; or :, then a letter with no space between. A
                    // digit after the mark does not match, so "1,5" and "10:30" are not reported,
                    // while "ab,cd" is. Group 3 is one character, so the match is "ab,c" and the
                    // correction is "ab, c".
                    foreach (Match m in mMissingSpaceAfter)
                    {
                        int startIdx = m.Index;
                        int endIdx = m.Index + m.Length;
                        bool isDup = false;
                        foreach (var interval in occupiedIntervals)
                        {
                            if (startIdx < interval[1] && endIdx > interval[0])
                            {
                                isDup = true;
                                break;
                            }
                        }

                        if (!isDup)
                        {
                            string found = m.Value;
                            string wordPart = m.Groups[1].Value;
                            string punctPart = m.Groups[2].Value;
                            string nextChar = m.Groups[3].Value;
                            string corrected = wordPart + punctPart + " " + nextChar;

                            // Tăng cường khóa an toàn bằng cách nhúng thêm cả vị trí vào khóa
                            string dupKey = "CT09_" + totalLinesCount + "_" + found.ToLower() + "_" + m.Index;
                            if (!seenErrors.Contains(dupKey))
                            {
                                seenErrors.Add(dupKey);
                                occupiedIntervals.Add(new int[] { startIdx, endIdx });
                                errors.Add(new ErrorInfo("TEXT", found, "CT09",
                                    string.Format("Lỗi thể thức dấu câu: Thiếu dấu cách sau dấu '{0}' ('{1}' -> '{2}')", punctPart, found, corrected), corrected, found, "", -1, -1));
                            }
                        }
                    }

                    // I. KIỂM TRA THỂ THỨC DẤU NGOẶC ĐƠN: Thiếu dấu cách trước dấu ngoặc đơn mở (ví dụ: "word(content)" -> "word (content)")
                    MatchCollection mMissingSpaceBeforeParen = Regex.Matches(lineText, @"(?i)(\b[\wà-ỹÀ-Ỹ0-9_/-]+)\(([^\(\)\r\n]{1,80}?)\)");
                    // Each match is a word directly followed by a parenthesis holding 1 to 80
                    // characters with no nested parentheses or line breaks. "ab(cd)" becomes "ab
                    // (cd)"; longer or nested content does not match.
                    foreach (Match m in mMissingSpaceBeforeParen)
                    {
                        int startIdx = m.Index;
                        int endIdx = m.Index + m.Length;
                        bool isDup = false;
                        foreach (var interval in occupiedIntervals)
                        {
                            if (startIdx < interval[1] && endIdx > interval[0])
                            {
                                isDup = true;
                                break;
                            }
                        }

                        if (!isDup)
                        {
                            string found = m.Value;
                            string wordPart = m.Groups[1].Value;
                            string parenContent = m.Groups[2].Value;
                            // The content is kept as written, including any inner spaces.
                            string corrected = wordPart + " (" + parenContent + ")";

                            // Tăng cường khóa an toàn bằng cách nhúng thêm cả vị trí vào khóa
                            string dupKey = "CT10_" + totalLinesCount + "_" + found.ToLower() + "_" + m.Index;
                            if (!seenErrors.Contains(dupKey))
                            {
                                seenErrors.Add(dupKey);
                                occupiedIntervals.Add(new int[] { startIdx, endIdx });
                                errors.Add(new ErrorInfo("TEXT", found, "CT10",
                                    string.Format("Lỗi thể thức dấu ngoặc: Thiếu dấu cách trước dấu mở ngoặc ('{0}' -> '{1}')", found, corrected), corrected, found, "", -1, -1));
                            }
                        }
                    }

                    // ====================================================================================
                    // 4. KIỂM TRA CẤU TRÚC ÂM TIẾT (PHONOTACTIC) & DANH SÁCH ÂM TIẾT
                    // ====================================================================================
                    MatchCollection wordMatches = Regex.Matches(lineText, @"\b[a-zA-Zà-ỹÀ-Ỹ0-9_-]+\b");
                    // Tokens are runs of letters, digits, '_' and '-', so "a-b" is a single token.
                    // The previous and next tokens on the same line, or null at either end, are
                    // passed to SuggestCorrection as context.
                    for (int i = 0; i < wordMatches.Count; i++)
                    {
                        Match wordMatch = wordMatches[i];
                        // Normalizing to NFC keeps the token in precomposed form before it is
                        // lowered and compared.
                        string word = wordMatch.Value.Normalize(NormalizationForm.FormC);
                        string wordLower = word.ToLower();
                        
                        string prevWord = i > 0 ? wordMatches[i - 1].Value : null;
                        // A token is skipped when it is a single character, starts with or
                        // contains a digit, contains '-' or '_', is in Whitelist, is ignored by
                        // CustomKeywordManager.IsIgnored, or passes IsTechnicalOrElectricalTerm. A
                        // token equal to its own upper-case form, such as "ABC", is also skipped.
                        string nextWord = (i + 1 < wordMatches.Count) ? wordMatches[i + 1].Value : null;

                        // a. Bỏ qua từ 1 ký tự, số, từ trong danh sách bỏ qua, thuật ngữ kỹ thuật, từ có gạch nối/gạch dưới/gạch chéo hoặc có chứa số
                        if (wordLower.Length <= 1 || char.IsDigit(wordLower[0]) || Whitelist.Contains(wordLower) || CustomKeywordManager.IsIgnored(wordLower) ||
                            IsTechnicalOrElectricalTerm(word) || word.Contains("-") || word.Contains("_") || word.Contains("/") || Regex.IsMatch(word, @"\d"))
                            continue;

                        // Bỏ qua các từ viết tắt (toàn bộ chữ hoa)
                        if (word == word.ToUpper() && word.Length >= 2) continue;

                        // b. Bỏ qua hoàn toàn các từ nằm trong vùng đã nhận diện lỗi
                        bool isOccupied = false;
                        // Unlike the overlap tests above, a token is skipped only when it lies
                        // wholly inside a claimed span. With a span of [4, 12), a token at [6, 10)
                        // is skipped, but a token at [10, 14) is still checked.
                        foreach (var interval in occupiedIntervals)
                        {
                            if (wordMatch.Index >= interval[0] && wordMatch.Index + wordMatch.Length <= interval[1])
                            {
                                isOccupied = true;
                                break;
                            }
                        }
                        if (isOccupied) continue;

                        // c. Bỏ qua hoàn toàn các từ đã bị bắt lỗi và gợi ý sửa đổi trên dòng này
                        bool isAlreadyCaptured = false;
                        foreach (string err in seenErrors)
                        {
                            if (err.StartsWith("CT01_" + totalLinesCount + "_") || err.StartsWith("CT01B_" + totalLinesCount + "_") || 
                                err.StartsWith("CT01C_" + totalLinesCount + "_") || err.StartsWith("NC01_" + totalLinesCount + "_") ||
                                err.StartsWith("CT03_" + totalLinesCount + "_"))
                            {
                                if (err.Contains(wordLower))
                                {
                                    isAlreadyCaptured = true;
                                    break;
                                }
                            }
                        }

                        if (isAlreadyCaptured)
                        {
                            continue;
                        }

                        // d. Kiểm tra cấu trúc âm tiết Phonotactic
                        if (IsPhonotacticallyInvalid(word, out string structuralReason))
                        {
                            // SuggestCorrection receives the token and its neighbours, and its
                            // result decides whether anything is reported.
                            string corrSugg = SuggestCorrection(word, prevWord, nextWord);
                            // When the suggestion equals the token apart from case, the token is
                            // dropped here and never reaches the syllable-list check.
                            if (string.Equals(corrSugg, word, StringComparison.OrdinalIgnoreCase)) continue;

                            // Keys look like "CT04_3_abc_17": prefix, line counter, lower-cased
                            // token and index.
                            string dupKey = "CT04_" + totalLinesCount + "_" + wordLower + "_" + wordMatch.Index;
                            if (!seenErrors.Contains(dupKey))
                            {
                                seenErrors.Add(dupKey);
                                errors.Add(new ErrorInfo("TEXT", word, "CT04",
                                    string.Format("{0}: '{1}' -> Gợi ý: '{2}'", structuralReason, word, corrSugg), corrSugg, word, "", -1, -1));
                                // Once a CT04 error is recorded, the token does not go on to the
                                // CT05 check.
                                continue;
                            }
                        }

                        // e. Từ có dấu tiếng Việt nhưng không nằm trong danh sách âm tiết chuẩn
                        if (!GetSyllables().Contains(wordLower) && Regex.IsMatch(wordLower, "[à-ỹÀ-ỸđĐ]"))
                        {
                            // Only tokens that are not in GetSyllables() and that contain a letter
                            // from the à-ỹ or À-Ỹ ranges, or đ or Đ, reach this point. A token
                            // made only of plain a-z letters never gets a CT05 report.
                            string suggestion = SuggestCorrection(word, prevWord, nextWord);
                            if (!string.Equals(suggestion, word, StringComparison.OrdinalIgnoreCase))
                            {
                                // The key follows the same scheme as CT04, with its own prefix.
                                string dupKey = "CT05_" + totalLinesCount + "_" + wordLower + "_" + wordMatch.Index;
                                if (!seenErrors.Contains(dupKey))
                                {
                                    seenErrors.Add(dupKey);
                                    // The suggestion replaces the whole token, and the found text
                                    // is recorded as written, not lower-cased.
                                    errors.Add(new ErrorInfo("TEXT", word, "CT05",
                                        string.Format("Lỗi chính tả (từ không chuẩn tiếng Việt): '{0}' -> Gợi ý: '{1}'", word, suggestion), suggestion, word, "", -1, -1));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Bỏ qua lỗi để bảo đảm ứng dụng không bao giờ bị crash khi quét văn bản lớn
            }
        }
    }
}
