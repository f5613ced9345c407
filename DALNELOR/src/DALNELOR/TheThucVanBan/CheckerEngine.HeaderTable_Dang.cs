/*
 * Validates the header block of Party-style Word documents through Word interop. IsDangDocument
 * decides whether Party rules apply by looking at table 1, the first 25 paragraphs and the last
 * table. CheckHeaderTable_Dang then inspects table 1 (column widths, the title cell, the date,
 * issuing-body and number cells) and falls back to a scan of the first 25 paragraphs for anything
 * it did not find. Findings are appended as ErrorInfo entries to a caller-owned list instead of
 * being thrown. GetEffectiveFontSize and AnalyzeRangeFontSize read a range's font size, and fall
 * back to per-character sampling when Word reports a mixed size. CheckAgencySpelling adds CQ_SPELL
 * entries for misspelled agency names, deduplicated against the list it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Word;
using Office = Microsoft.Office.Core;

namespace DALNELOR.TheThucVanBan
{
    public partial class CheckerEngine
    {
        /// <summary>
        /// Returns the range's single font size when Word reports one in (0, 100). A mixed-format
        /// range reports a value outside that range (wdUndefined), so the loop then takes the size
        /// of the first letter or digit among the first 60 characters. Whitespace and punctuation
        /// are skipped because their size need not match the visible text. A null range, no usable
        /// character or any COM exception all yield defaultSize, so callers cannot tell a real
        /// reading from the fallback.
        /// </summary>
        public static float GetEffectiveFontSize(Range rng, float defaultSize = 14f)
        {
            if (rng == null) return defaultSize;
            try
            {
                float total = rng.Font.Size;
                if (total > 0 && total < 100)
                {
                    return total;
                }
                int count = 0;
                foreach (Range r in rng.Characters)
                {
                    count++;
                    if (count > 60) break; // Safety limit to prevent slowdown on excessively long mixed-formatting ranges
                    string txt = r.Text;
                    if (!string.IsNullOrEmpty(txt) && char.IsLetterOrDigit(txt[0]))
                    {
                        float s = r.Font.Size;
                        if (s > 0 && s < 100)
                        {
                            return s;
                        }
                    }
                }
            }
            catch { }
            return defaultSize;
        }

        /// <summary>
        /// Builds a RangeFontAnalysis that says whether a range's font size is uniform and within
        /// 0.4pt of expectedSize. It also fills display strings and a Vietnamese message naming
        /// roleTitle, the trimmed range text and standardName. Sizes are rounded to the nearest
        /// half point before any comparison. A null range, no sampled letters or any exception all
        /// produce a passing, uniform result showing the expected size, so a failure to read never
        /// reports an error.
        /// </summary>
        public static RangeFontAnalysis AnalyzeRangeFontSize(Range rng, float expectedSize, string roleTitle = "", string standardName = "Cấu hình cá nhân")
        {
            RangeFontAnalysis result = new RangeFontAnalysis();
            result.ExpectedSize = expectedSize;
            // ExpectedDisplay is set before any early return, so every path carries it.
            result.ExpectedDisplay = string.Format("{0:0.#}pt (theo {1})", expectedSize, standardName);
            // Starts as an empty list so callers can read DistinctSizes even on the null and
            // no-sample paths.
            result.DistinctSizes = new List<float>();

            if (rng == null)
            {
                result.IsUniform = true;
                result.MatchesExpected = true;
                result.ActualDisplay = string.Format("{0:0.#}pt", expectedSize);
                return result;
            }

            try
            {
                float total = rng.Font.Size;
                if (total > 0 && total < 100)
                {
                    // Half-point rounding doubles, rounds and halves: 10.3 gives
                    // Math.Round(20.6)/2 = 10.5. Math.Round rounds midpoints to even, so 14.25
                    // gives 14 and 14.75 gives 15.
                    float roundedTotal = (float)Math.Round(total * 2.0f) / 2.0f;
                    result.DistinctSizes.Add(roundedTotal);
                    result.IsUniform = true;
                    result.ActualDisplay = string.Format("{0:0.#}pt", roundedTotal);
                    // Sizes are already on a 0.5 grid, so a 0.4 tolerance passes only an exact
                    // match when expectedSize is a multiple of 0.5: 14 passes for 14, but 14.5
                    // does not.
                    result.MatchesExpected = Math.Abs(roundedTotal - expectedSize) <= 0.4f;
                    if (!result.MatchesExpected)
                    {
                        result.ErrorDescription = string.Format("Cỡ chữ {0}('{1}') là {2:0.#}pt, chưa đúng theo {3} ({4:0.#}pt)",
                            string.IsNullOrEmpty(roleTitle) ? "" : roleTitle + " ",
                            rng.Text != null ? rng.Text.Trim() : "",
                            roundedTotal, standardName, expectedSize);
                    }
                    return result;
                }

                // Reached only when Word reports a mixed size. It collects the rounded size of
                // each letter or digit among the first 100 characters, and the dictionary keys
                // become the set of distinct sizes.
                var sizeCounts = new Dictionary<float, int>();
                int count = 0;
                foreach (Range r in rng.Characters)
                {
                    count++;
                    if (count > 100) break;
                    string txt = r.Text;
                    if (!string.IsNullOrEmpty(txt) && char.IsLetterOrDigit(txt[0]))
                    {
                        float s = r.Font.Size;
                        if (s > 0 && s < 100)
                        {
                            // Round to nearest 0.5
                            float roundedS = (float)Math.Round(s * 2.0f) / 2.0f;
                            if (!sizeCounts.ContainsKey(roundedS))
                                sizeCounts[roundedS] = 0;
                            sizeCounts[roundedS]++;
                        }
                    }
                }

                // Every sampled character was punctuation or space, or had an out-of-range size,
                // so the range passes as if it had the expected size.
                if (sizeCounts.Count == 0)
                {
                    result.IsUniform = true;
                    result.MatchesExpected = true;
                    result.ActualDisplay = string.Format("{0:0.#}pt", expectedSize);
                    return result;
                }

                // Sorted ascending so the joined display reads from smallest to largest, e.g.
                // '13pt và 14pt (không đồng nhất)'.
                List<float> sizes = new List<float>(sizeCounts.Keys);
                sizes.Sort();
                result.DistinctSizes = sizes;

                // A single rounded size can come from mixed raw sizes that round to the same half
                // point, e.g. 13.9 and 14.1 both give 14, and the range is then treated as
                // uniform.
                if (sizes.Count == 1)
                {
                    float actualSize = sizes[0];
                    result.IsUniform = true;
                    result.ActualDisplay = string.Format("{0:0.#}pt", actualSize);
                    result.MatchesExpected = Math.Abs(actualSize - expectedSize) <= 0.4f;
                    if (!result.MatchesExpected)
                    {
                        result.ErrorDescription = string.Format("Cỡ chữ {0}('{1}') là {2:0.#}pt, chưa đúng theo {3} ({4:0.#}pt)",
                            string.IsNullOrEmpty(roleTitle) ? "" : roleTitle + " ",
                            rng.Text != null ? rng.Text.Trim() : "",
                            actualSize, standardName, expectedSize);
                    }
                }
                else
                {
                    // Two or more distinct rounded sizes always fail, even when one of them equals
                    // expectedSize.
                    result.IsUniform = false;
                    result.MatchesExpected = false;
                    List<string> memberStrings = new List<string>();
                    foreach (float s in sizes)
                    {
                        memberStrings.Add(string.Format("{0:0.#}pt", s));
                    }
                    result.ActualDisplay = string.Join(" và ", memberStrings) + " (không đồng nhất)";
                    result.ErrorDescription = string.Format("Cỡ chữ {0}('{1}') không đồng nhất trên cùng một dòng ({2}) và chưa đúng theo {3} ({4:0.#}pt)",
                        string.IsNullOrEmpty(roleTitle) ? "" : roleTitle + " ",
                        rng.Text != null ? rng.Text.Trim() : "",
                        result.ActualDisplay, standardName, expectedSize);
                }
            }
            catch
            {
                // An interop failure counts as a pass, so a COM error never adds a font finding.
                result.IsUniform = true;
                result.MatchesExpected = true;
                result.ActualDisplay = string.Format("{0:0.#}pt", expectedSize);
            }

            return result;
        }

        /// <summary>
        /// Scans agency-name text for misspellings in order: the user's custom correction pairs, a
        /// fixed 'dào/đào tao' pattern, SpellingChecker.ConfusionPairs, and finally a standalone
        /// 'dào'. Each finding becomes a CQ_SPELL ErrorInfo at the whole paragraph p, with the
        /// correction cased by SpellingChecker.PreserveCase except in the last pass. Before adding,
        /// the errors list is searched for an existing CQ_SPELL with the same actual text, ignoring
        /// case, so earlier passes win and repeated matches are reported once. Empty text, null p
        /// or null errors return without changes.
        /// </summary>
        public static void CheckAgencySpelling(string text, Paragraph p, List<ErrorInfo> errors)
        {
            if (string.IsNullOrEmpty(text) || p == null || errors == null) return;

            // Lowercased copy, used only for the Contains prefilter in pass 3 and the tests in
            // pass 4. Reported text always comes from matches against the original text.
            string tlow = text.ToLower();

            // 1. Kiểm tra từ điển tùy chỉnh cá nhân (dò động lực kháng lỗi, hỗ trợ elastic khoảng trắng ngăn dòng)
            var customPairs = CustomKeywordManager.GetCustomCorrectionPairs();
            if (customPairs != null && customPairs.Count > 0)
            {
                foreach (var kvp in customPairs)
                {
                    string wrong = kvp.Key.Trim();
                    string correct = kvp.Value.Trim();
                    if (string.IsNullOrEmpty(wrong) || string.IsNullOrEmpty(correct)) continue;

                    // Each wrong word is escaped and the words are joined with \s+, so 'dao tao'
                    // matches across any run of spaces, tabs or line breaks. The \b anchors stop
                    // it matching inside a longer word.
                    string[] wrongWords = wrong.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < wrongWords.Length; i++)
                    {
                        wrongWords[i] = Regex.Escape(wrongWords[i]);
                    }
                    string pattern = @"(?i)\b" + string.Join(@"\s+", wrongWords) + @"\b";

                    MatchCollection matches = Regex.Matches(text, pattern);
                    foreach (Match m in matches)
                    {
                        string actual = m.Value;
                        string preservedCorrect = SpellingChecker.PreserveCase(actual, correct);
                        // A match that differs from the correction only by letter case is not
                        // reported, because the comparison ignores case.
                        if (!string.Equals(actual, preservedCorrect, StringComparison.OrdinalIgnoreCase))
                        {
                            bool exists = false;
                            foreach (var err in errors)
                            {
                                if (err.Code == "CQ_SPELL" && string.Equals(err.Actual, actual, StringComparison.OrdinalIgnoreCase))
                                {
                                    exists = true;
                                    break;
                                }
                            }
                            if (!exists)
                            {
                                // The reported location is the whole paragraph's start and end,
                                // not the match offsets, so every finding from one paragraph
                                // shares the same span.
                                errors.Add(new ErrorInfo("HEADER", actual, "CQ_SPELL",
                                    string.Format("Tên cơ quan/đơn vị chứa lỗi chính tả (theo Cấu hình cá nhân): '{0}' -> '{1}'", actual, preservedCorrect),
                                    preservedCorrect, actual, "Ô (1,1) Cơ quan", p.Range.Start, p.Range.End));
                            }
                        }
                    }
                }
            }

            // 2. Fallback đơn vị lỗi đào tạo phổ biến nhất
            Match haiM = Regex.Match(text, @"\b(dào|đào)\s+(tao)\b", RegexOptions.IgnoreCase);
            // Only the first occurrence of this pattern is reported; later occurrences in the same
            // text are ignored.
            if (haiM.Success)
            {
                string actual = haiM.Value;
                string correct = SpellingChecker.PreserveCase(actual, "đào tạo");
                bool exists = false;
                foreach (var err in errors)
                {
                    if (err.Code == "CQ_SPELL" && string.Equals(err.Actual, actual, StringComparison.OrdinalIgnoreCase))
                    {
                        exists = true;
                        break;
                    }
                }
                if (!exists)
                {
                    errors.Add(new ErrorInfo("HEADER", actual, "CQ_SPELL",
                        string.Format("Tên cơ quan/đơn vị chứa lỗi chính tả: '{0}' -> '{1}'", actual, correct),
                        correct, actual, "Ô (1,1) Cơ quan", p.Range.Start, p.Range.End));
                }
            }

            // 3. Dò các từ lỗi phổ biến khác
            if (SpellingChecker.ConfusionPairs != null && SpellingChecker.ConfusionPairs.Count > 0)
            {
                foreach (var kvp in SpellingChecker.ConfusionPairs)
                {
                    // The substring test on the lowercased text skips building a regex for pairs
                    // that cannot occur. The regex that follows still enforces word boundaries, so
                    // a prefilter hit may yield no match.
                    if (tlow.Contains(kvp.Key.ToLower()))
                    {
                        // Tìm đúng vị trí của từ sai trong text để cung cấp cho auto-fix
                        string[] wrongWords = kvp.Key.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        for (int i = 0; i < wrongWords.Length; i++)
                        {
                            wrongWords[i] = Regex.Escape(wrongWords[i]);
                        }
                        string pattern = @"(?i)\b" + string.Join(@"\s+", wrongWords) + @"\b";

                        MatchCollection matches = Regex.Matches(text, pattern);
                        foreach (Match m in matches)
                        {
                            string actual = m.Value;
                            string correct = SpellingChecker.PreserveCase(actual, kvp.Value);

                            if (!string.Equals(actual, correct, StringComparison.OrdinalIgnoreCase))
                            {
                                bool exists = false;
                                foreach (var err in errors)
                                {
                                    if (err.Code == "CQ_SPELL" && string.Equals(err.Actual, actual, StringComparison.OrdinalIgnoreCase))
                                    {
                                        exists = true;
                                        break;
                                    }
                                }
                                if (!exists)
                                {
                                    errors.Add(new ErrorInfo("HEADER", actual, "CQ_SPELL",
                                        string.Format("Tên cơ quan/đơn vị chứa lỗi chính tả: '{0}' -> '{1}'", actual, correct),
                                        correct, actual, "Ô (1,1) Cơ quan", p.Range.Start, p.Range.End));
                                }
                            }
                        }
                    }
                }
            }

            // 4. Dò lỗi dính "Dào" (thiếu chữ "Tạo")
            if (Regex.IsMatch(tlow, @"\b(dào)\b") && !tlow.Contains("dạt dào") && !tlow.Contains("dào dạt"))
            {
                // Pass 4 runs only when no 'dạt dào' or 'dào dạt' phrase appears anywhere in the
                // text, since one such phrase suppresses it everywhere. Its dedupe is looser than
                // the others: any CQ_SPELL whose actual text contains 'dào' blocks it, so a hit
                // from the earlier passes such as 'dào tao' is not reported twice.
                bool exists = false;
                foreach (var err in errors)
                {
                    if (err.Code == "CQ_SPELL" && err.Actual.IndexOf("dào", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        exists = true;
                        break;
                    }
                }
                if (!exists)
                {
                    Match m = Regex.Match(text, @"\b(dào)\b", RegexOptions.IgnoreCase);
                    string actual = m.Value;
                    // The correction's case is picked by hand instead of through PreserveCase: an
                    // all-uppercase match gives 'ĐÀO', a leading capital gives 'Đào', and anything
                    // else gives 'đào'.
                    string correct = actual.ToUpper() == actual ? "ĐÀO" : (char.IsUpper(actual[0]) ? "Đào" : "đào");

                    errors.Add(new ErrorInfo("HEADER", actual, "CQ_SPELL",
                        string.Format("Tên cơ quan/đơn vị chứa lỗi chính tả: '{0}' -> '{1}'", actual, correct),
                        correct, actual, "Ô (1,1) Cơ quan", p.Range.Start, p.Range.End));
                }
            }
        }

        /// <summary>
        /// Returns true at once when UserConfig.IsDangStandard is set. Otherwise it looks for a
        /// fixed list of Party markers: body names in accented or unaccented capitals, or number
        /// suffixes such as '-NQ/CB'. It checks table 1 when that table starts within the first
        /// 1500 characters, then each of the first 25 paragraphs. A last table holding both a
        /// signing prefix and a Party body name also qualifies. A null doc or any COM failure gives
        /// false.
        /// </summary>
        public static bool IsDangDocument(Document doc)
        {
            if (UserConfig.IsDangStandard) return true;
            if (doc == null) return false;
            try
            {
                // 1. Kiểm tra Bảng 1 (Đảng chuẩn)
                if (doc.Tables != null && doc.Tables.Count >= 1)
                {
                    Table tbl1 = doc.Tables[1];
                    // Table 1 counts as a header only if it begins within the first 1500 character
                    // positions of the document.
                    if (tbl1.Range.Start < 1500)
                    {
                        // The text is passed through NormalizeVietnamese and uppercased so the
                        // Contains tests compare capital forms. Both accented and unaccented
                        // spellings are listed to catch text typed without diacritics.
                        string text1 = NormalizeVietnamese(tbl1.Range.Text ?? "").ToUpper();
                        if (text1.Contains("ĐẢNG CỘNG SẢN VIỆT NAM")) return true;
                        if (text1.Contains("CHI BỘ") || text1.Contains("CHI BO")) return true;
                        if (text1.Contains("ĐẢNG BỘ") || text1.Contains("DANG BO")) return true;
                        if (text1.Contains("ĐẢNG ỦY") || text1.Contains("ĐẢNG UỶ") || text1.Contains("DANG UY")) return true;
                        if (text1.Contains("BAN BÍ THƯ") || text1.Contains("BAN BI THU")) return true;
                        if (text1.Contains("BAN CHẤP HÀNH TRUNG ƯƠNG")) return true;
                        if (text1.Contains("-NQ/CB") || text1.Contains("-CV/ĐU") || text1.Contains("-CV/DU") || text1.Contains("-QĐ/TW") || text1.Contains("-QD/TW") || text1.Contains("-HD/VPTW")) return true;
                    }
                }

                // 2. Kiểm tra đoạn văn đầu trang
                int maxParas = Math.Min(doc.Paragraphs.Count, 25);
                // Word collections are 1-based, so the loop runs from 1 to maxParas inclusive.
                // These paragraphs can include text inside table 1, overlapping the table check
                // above.
                for (int i = 1; i <= maxParas; i++)
                {
                    string text2 = doc.Paragraphs[i].Range.Text ?? "";
                    string norm = NormalizeVietnamese(text2).ToUpper();
                    if (norm.Contains("ĐẢNG CỘNG SẢN VIỆT NAM")) return true;
                    if (norm.Contains("CHI BỘ") || norm.Contains("CHI BO")) return true;
                    if (norm.Contains("ĐẢNG BỘ") || norm.Contains("DANG BO")) return true;
                    if (norm.Contains("ĐẢNG ỦY") || norm.Contains("ĐẢNG UỶ") || norm.Contains("DANG UY")) return true;
                    if (norm.Contains("BAN BÍ THƯ") || norm.Contains("BAN BI THU")) return true;
                    if (norm.Contains("BAN CHẤP HÀNH TRUNG ƯƠNG")) return true;
                    if (norm.Contains("-NQ/CB") || norm.Contains("-CV/ĐU") || norm.Contains("-CV/DU") || norm.Contains("-QĐ/TW") || norm.Contains("-QD/TW") || norm.Contains("-HD/VPTW")) return true;
                }

                // 3. Kiểm tra Bảng chữ ký
                if (doc.Tables != null && doc.Tables.Count >= 2)
                {
                    // Index Count is the last table, read as the signature block. Requiring at
                    // least two tables keeps table 1, already checked as the header, from being
                    // read a second time here.
                    Table tblSign = doc.Tables[doc.Tables.Count];
                    string textSign = NormalizeVietnamese(tblSign.Range.Text ?? "").ToUpper();
                    // Both conditions must hold: a signing prefix alone is not enough without a
                    // Party body name in the same table.
                    if (textSign.Contains("T/M") || textSign.Contains("K/T") || textSign.Contains("T/L") || textSign.Contains("BÍ THƯ") || textSign.Contains("BI THU"))
                    {
                        if (textSign.Contains("CHI BỘ") || textSign.Contains("ĐẢNG") || textSign.Contains("BAN THƯỜNG VỤ") || textSign.Contains("BAN CHAP HANH")) return true;
                    }
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Checks one title range against three rules. Its NormalizeVietnamese-trimmed text must
        /// equal the capitalized title exactly, its effective size must lie in [14.5, 15.5], and it
        /// must not be unbolded. Exceptions are swallowed, so a failing COM call simply leaves
        /// fewer findings.
        /// </summary>
        private static void VerifyTieuDeDangFormat(Range rng, string pText, List<ErrorInfo> errors, Document doc)
        {
            try
            {
                if (string.IsNullOrEmpty(pText)) return;
                string pNorm = NormalizeVietnamese(pText).Trim();

                // Kiem tra in hoa toan bo
                if (pNorm != "ĐẢNG CỘNG SẢN VIỆT NAM")
                {
                    errors.Add(new ErrorInfo("HEADER", pNorm, "D_QH03", "Tiêu đề Đảng phải viết in hoa toàn bộ", "ĐẢNG CỘNG SẢN VIỆT NAM", pNorm, "Ô (1,2) Tiêu đề Đảng", rng.Start, rng.End));
                }

                // Kiem tra co chu 15pt
                float sz = GetEffectiveFontSize(rng, 14f);
                // The fallback passed above is 14, so a size that cannot be read is reported as
                // wrong rather than skipped. A mixed-size title is judged by the first letter's
                // size.
                if (sz < 14.5f || sz > 15.5f)
                {
                    errors.Add(new ErrorInfo("HEADER", "ĐẢNG CỘNG SẢN VIỆT NAM", "D_QH02", "Cỡ chữ Tiêu đề Đảng chưa chuẩn (phải 15pt)", "15pt", string.Format("{0}pt", sz), "Ô (1,2) Tiêu đề Đảng", rng.Start, rng.End));
                }

                // Kiem tra in dam dung
                if (rng.Font.Bold == 0)
                {
                    // Word reports 0 for not bold, -1 for bold and wdUndefined for mixed, so only
                    // a fully unbolded title is reported and a partly bold one passes.
                    errors.Add(new ErrorInfo("HEADER", "ĐẢNG CỘNG SẢN VIỆT NAM", "D_QH03", "Tiêu đề Đảng phải in đậm, đứng", "In đậm, đứng", "Không in đậm", "Ô (1,2) Tiêu đề Đảng", rng.Start, rng.End));
                }
            }
            catch { }
        }

        /// <summary>
        /// Runs the Party header checks against table 1, then against the first 25 paragraphs for
        /// whatever was not found there, appending findings to errors. It returns early with no
        /// findings when one of the first five paragraphs looks like an appendix or attachment
        /// ('Phụ lục', 'Kèm theo ...'). If the title or the document number is still missing at the
        /// end, a D_QH01 or D_SK01 entry is added. Any exception ends the method quietly.
        /// </summary>
        private static void CheckHeaderTable_Dang(Document doc, List<ErrorInfo> errors, bool checkRuler)
        {
            try
            {
                // Skip strict Dang validations if document looks like standard DOCX inserts (Phu luc, Ke hoach)
                int maxP = Math.Min(doc.Paragraphs.Count, 5);
                // Only the first five paragraphs are tested for attachment markers. The 'Kèm theo'
                // tests are case-sensitive Contains calls, while the 'Phụ lục' tests ignore case.
                for (int i = 1; i <= maxP; i++)
                {
                    string pText = NormalizeVietnamese(doc.Paragraphs[i].Range.Text).Trim();
                    if (pText.StartsWith("Phụ lục", StringComparison.OrdinalIgnoreCase) || pText.StartsWith("PHỤ LỤC", StringComparison.OrdinalIgnoreCase) || 
                        pText.Contains("Kèm theo Quyết định") || pText.Contains("Kèm theo Nghị quyết") || 
                        pText.Contains("Kèm theo Quy định") || pText.Contains("Kèm theo Thông báo") || 
                        pText.Contains("Kèm theo Kế hoạch"))
                    {
                        return; // Skip Dang header validation to prevent false errors on false positives!
                    }
                }

                // These flags are set by the table 1 pass and read by the paragraph scan, so an
                // item found in the table is neither re-checked nor reported missing.
                bool foundTieuDe = false;
                bool foundSoKyHieu = false;

                // 1. Dò chính xác tại Bảng 1
                if (doc.Tables.Count >= 1)
                {
                    Table tbl1 = doc.Tables[1];
                    
                    // Kiem tra kich thuoc bang tieu de (cot 2 rong 13.7 cm)
                    if (tbl1.Columns.Count >= 2)
                    {
                        try
                        {
                            // Page geometry comes from the section that holds table 1. A landscape
                            // orientation setting and a page wider than tall both count as
                            // landscape.
                            Microsoft.Office.Interop.Word.Section sec = tbl1.Range.Sections[1];
                            bool isLandscape = sec.PageSetup.Orientation == WdOrientation.wdOrientLandscape || sec.PageSetup.PageWidth > sec.PageSetup.PageHeight;
                            
                            float usableW = sec.PageSetup.PageWidth - sec.PageSetup.LeftMargin - sec.PageSetup.RightMargin;
                            // A computed usable width under 300pt is replaced with a fixed value
                            // for each orientation. usableW feeds only the expected text of the
                            // messages, never the width tests.
                            if (usableW < 300)
                            {
                                usableW = isLandscape ? 700.16f : 453.54f;
                            }
                            
                            // Widths come from the row 1 cells. tblW sums only columns 1 and 2, so
                            // any third column is ignored.
                            float col1W = tbl1.Cell(1, 1).Width;
                            float col2W = tbl1.Cell(1, 2).Width;
                            float tblW = col1W + col2W;
                            
                            if (isLandscape)
                            {
                                // Khổ ngang: Cột 2 chuẩn phải là 388.345 pt (13.7 cm)
                                if (tblW < 550 || Math.Abs(col2W - 388.34705f) > 30f)
                                {
                                    // In landscape the table fails when its two columns total
                                    // under 550pt or column 2 is more than 30pt from 388.347pt.
                                    // Dividing by 28.35 converts points to centimetres, e.g.
                                    // 388.347 / 28.35 ≈ 13.7.
                                    errors.Add(new ErrorInfo("TABLE", "1", "D_QH09_WIDTH", 
                                        "Bảng Tiêu đề Đảng chưa chuẩn kích thước khổ ngang (đang ở khổ dọc, tiêu đề bị co vào trong chưa sát lề phải)", 
                                        string.Format("Rộng {0:F1}cm (Cột 2: 13.7cm)", usableW / 28.35f), 
                                        string.Format("Rộng {0:F1}cm (Cột 2: {1:F1}cm)", tblW / 28.35f, col2W / 28.35f), 
                                        "Bảng 1 (Tiêu đề)", -1, -1));
                                }
                            }
                            else
                            {
                                // Khổ dọc:
                                if (tblW > 550)
                                {
                                    // The portrait check tests only the opposite case: a table
                                    // wider than 550pt is reported as still sized for landscape,
                                    // and narrow tables pass.
                                    errors.Add(new ErrorInfo("TABLE", "1", "D_QH09_WIDTH", 
                                        "Bảng Tiêu đề Đảng vượt khổ dọc (đang ở kích thước khổ ngang)", 
                                        string.Format("Rộng {0:F1}cm (chuẩn A4 dọc)", usableW / 28.35f), 
                                        string.Format("Rộng {0:F1}cm", tblW / 28.35f), 
                                        "Bảng 1 (Tiêu đề)", -1, -1));
                                }
                            }
                        }
                        catch { }
                    }

                    // Kiem tra o (1, 2)
                    try
                    {
                        // Each non-empty paragraph in cell (1,2) is examined. The Party title
                        // triggers format checks on that paragraph's range, and any state
                        // national-title wording adds D_QH04; both can fire for the same
                        // paragraph.
                        Cell c12 = tbl1.Cell(1, 2);
                        foreach (Paragraph para in c12.Range.Paragraphs)
                        {
                            string pText = NormalizeVietnamese(para.Range.Text).Trim();
                            if (!string.IsNullOrEmpty(pText))
                            {
                                string pTextUp = pText.ToUpper();
                                if (pTextUp.Contains("ĐẢNG CỘNG SẢN VIỆT NAM"))
                                {
                                    foundTieuDe = true;
                                    VerifyTieuDeDangFormat(para.Range, pText, errors, doc);
                                }
                                if (pTextUp.Contains("XÃ HỘI CHỦ NGHĨA VIỆT NAM") || pTextUp.Contains("CỘNG HÒA") || pTextUp.Contains("CỘNG HOÀ") ||
                                    (pTextUp.Contains("ĐỘC LẬP") && pTextUp.Contains("HẠNH PHÚC")))
                                {
                                    errors.Add(new ErrorInfo("HEADER", pText, "D_QH04", "Văn bản Đảng không sử dụng Quốc hiệu và Tiêu ngữ Nhà nước (phải dùng tiêu đề 'ĐẢNG CỘNG SẢN VIỆT NAM')", "ĐẢNG CỘNG SẢN VIỆT NAM", pText, "", -1, -1));
                                }
                            }
                        }
                    }
                    catch { }

                    // Kiem tra ngay thang o Cot 2
                    try
                    {
                        // The date is read from row 2, column 2 when the table has a second row,
                        // and otherwise from the title cell itself.
                        if (tbl1.Rows.Count >= 2)
                        {
                            Cell cDate = tbl1.Cell(2, 2);
                            CheckDateParagraph_Dang(cDate.Range, errors);
                        }
                        else
                        {
                            CheckDateParagraph_Dang(tbl1.Cell(1, 2).Range, errors);
                        }
                    }
                    catch { }

                    // Kiem tra Co quan noi ban
                    try
                    {
                        Cell cCqnb = tbl1.Cell(1, 1);
                        // Cell (1,1) holds the issuing body; its rules are applied by
                        // CheckCoQuanHeader_Dang.
                        CheckCoQuanHeader_Dang(cCqnb.Range, errors);
                    }
                    catch { }

                    // Kiem tra So ky hieu van ban (o row 1 hoac row 2 cot 1)
                    try
                    {
                        // The number line is looked for in column 1 of rows 1 and 2 only. A cell
                        // qualifies when 'Số' appears anywhere in it, but only a paragraph
                        // starting with 'Số' goes to CheckSoKyHieu_Dang, and the search stops at
                        // the first one.
                        for (int r = 1; r <= Math.Min(tbl1.Rows.Count, 2); r++)
                        {
                            string cellText = NormalizeVietnamese(tbl1.Cell(r, 1).Range.Text);
                            if (cellText.IndexOf("Số", StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                foreach (Paragraph para in tbl1.Cell(r, 1).Range.Paragraphs)
                                {
                                    string pText = NormalizeVietnamese(para.Range.Text).Trim();
                                    if (pText.StartsWith("Số", StringComparison.OrdinalIgnoreCase) || pText.StartsWith("SỐ", StringComparison.OrdinalIgnoreCase))
                                    {
                                        foundSoKyHieu = true;
                                        CheckSoKyHieu_Dang(para, errors);
                                        break;
                                    }
                                }
                                if (foundSoKyHieu) break;
                            }
                        }
                    }
                    catch { }
                }

                // 2. Quet toan tai lieu neu chua tim thay trong Bảng 1
                if (!foundTieuDe || !foundSoKyHieu)
                {
                    // Fallback scan over the first 25 paragraphs. Once an item is found here,
                    // later paragraphs are not checked for it.
                    int maxScan = Math.Min(doc.Paragraphs.Count, 25);
                    for (int i = 1; i <= maxScan; i++)
                    {
                        Paragraph p = doc.Paragraphs[i];
                        string pText = p.Range.Text ?? "";
                        string pNorm = NormalizeVietnamese(pText).ToUpper();

                        if (!foundTieuDe && pNorm.Contains("ĐẢNG CỘNG SẢN VIỆT NAM"))
                        {
                            foundTieuDe = true;
                            try
                            {
                                // Find runs on a duplicate so the paragraph's own range is not
                                // moved. On success the duplicate shrinks to the title characters,
                                // so size and bold are judged on the title alone rather than on
                                // surrounding text. wdFindStop keeps the search from wrapping.
                                Range snippetRng = p.Range.Duplicate;
                                snippetRng.Find.ClearFormatting();
                                snippetRng.Find.Text = "ĐẢNG CỘNG SẢN VIỆT NAM";
                                snippetRng.Find.Forward = true;
                                snippetRng.Find.Wrap = WdFindWrap.wdFindStop;
                                if (snippetRng.Find.Execute())
                                {
                                    // The title constant, rather than the paragraph's own text, is
                                    // passed as pText.
                                    VerifyTieuDeDangFormat(snippetRng, "ĐẢNG CỘNG SẢN VIỆT NAM", errors, doc);
                                }
                                else
                                {
                                    VerifyTieuDeDangFormat(p.Range, "ĐẢNG CỘNG SẢN VIỆT NAM", errors, doc);
                                }
                            }
                            catch { VerifyTieuDeDangFormat(p.Range, "ĐẢNG CỘNG SẢN VIỆT NAM", errors, doc); }
                        }
                        if (!foundSoKyHieu)
                        {
                            // A paragraph counts as the number line if its uppercased text starts
                            // with 'SỐ', or contains 'SỐ' followed by a dash, a tab and dash, or a
                            // colon.
                            if (pNorm.StartsWith("SỐ") || pNorm.Contains("SỐ -") || pNorm.Contains("SỐ-") || pNorm.Contains("SỐ\t-") || pNorm.Contains("SỐ:"))
                            {
                                foundSoKyHieu = true;
                                CheckSoKyHieu_Dang(p, errors);
                            }
                        }
                    }
                }

                // Missing items are reported under the SKIP category instead of HEADER, with -1
                // for both positions.
                if (!foundTieuDe)
                {
                    errors.Add(new ErrorInfo("SKIP", "", "D_QH01", "Thiếu Tiêu đề 'ĐẢNG CỘNG SẢN VIỆT NAM'", "ĐẢNG CỘNG SẢN VIỆT NAM", "Không tìm thấy", "", -1, -1));
                }
                if (!foundSoKyHieu)
                {
                    errors.Add(new ErrorInfo("SKIP", "", "D_SK01", "Thiếu Số ký hiệu văn bản (chuẩn Đảng: 'Số ...-.../...')", "Có dòng 'Số ...-.../...'", "Không tìm thấy 'Số'", "", -1, -1));
                }
            }
            catch { }
        }
    }
}
