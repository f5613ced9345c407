/*
 * Checks the body text and signature area of an open Word document and appends each finding to the
 * caller's error list as an ErrorInfo. One method does all of it. It first locates the non-summary
 * tables, the recipients/signature table, the last body paragraph before that table, and the
 * heading lines near the top. It then walks every body paragraph once, running casing, spacing,
 * punctuation, ending-mark and layout checks, and collects the "Căn cứ" paragraphs that come
 * before the decision marker. After the walk, the collected paragraphs are checked under one of
 * three rule sets: Công văn, Đảng, or the NĐ 30 default. Several once-per-document warning flags
 * and a run counter are shared across the walk, so paragraph order affects which entries appear.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace DALNELOR.TheThucVanBan
{
    /// <summary>
    /// Lõi logic (core engine) kiểm tra thể thức văn bản
    /// </summary>
    public partial class CheckerEngine
    {
        /// <summary>
        /// Kiểm tra nội dung và chữ ký (Đoạn 6 & Đoạn 7)
        /// </summary>
        private static void CheckBodyAndSignature(Microsoft.Office.Interop.Word.Document doc, List<ErrorInfo> errors, Func<int, bool> isInsideTable = null, string docAllText = null)
        {
            // The whole check runs inside one try block whose empty catch ends it quietly on any
            // exception, and entries already added to errors stay in the list. A caller may pass
            // its own isInsideTable, and when it is null the delegate is built here. docAllText is
            // only passed on to IsCongVanDocument.
            try
            {
                // Cache locations of non-summary tables once to avoid repeated COM calls
                if (isInsideTable == null)
                {
                    // Each interval holds one table's Range.Start and Range.End as document
                    // character positions. Summary tables are left out, so the delegate built
                    // below never reports a position inside a summary table as being in a table;
                    // that area is handled through summaryStart instead.
                    List<Tuple<int, int>> intervals = new List<Tuple<int, int>>();
                    // If reading any table throws, the empty catch keeps the intervals gathered up
                    // to that point, and the remaining tables are simply not excluded.
                    try
                    {
                        for (int i = 1; i <= doc.Tables.Count; i++)
                        {
                            Microsoft.Office.Interop.Word.Table t = doc.Tables[i];
                            if (!IsSummaryTable(t))
                            {
                                intervals.Add(Tuple.Create(t.Range.Start, t.Range.End));
                            }
                        }
                    }
                    catch { }
                    // The test is half-open: a position is inside when Start <= pos < End. For
                    // example, a table spanning 100–250 makes 100 and 249 inside but 250 outside.
                    // The lookup scans the cached list, so no COM call is made per query.
                    isInsideTable = delegate (int pos)
                    {
                        for (int idx = 0; idx < intervals.Count; idx++)
                        {
                            if (pos >= intervals[idx].Item1 && pos < intervals[idx].Item2)
                            {
                                return true;
                            }
                        }
                        return false;
                    };
                }

                // Find all "Căn cứ..." paragraphs before Điều 1 (bỏ qua dòng tên loại văn bản)
                List<Microsoft.Office.Interop.Word.Paragraph> allDocParas = new List<Microsoft.Office.Interop.Word.Paragraph>();

                // Find the Despatch (Nơi nhận) table - scan backwards from the end of document
                // Exclude any summary tables by checking for typical signature role keywords and ensuring it's not a metadata table
                Microsoft.Office.Interop.Word.Table despatchTable = null;
                // Scanning from the last table backwards makes despatchTable the last qualifying
                // table in the document. A table qualifies only if it is not a summary table, has
                // at least two columns, and its normalized, upper-cased text contains one of the
                // role or recipient keywords anywhere. A table that throws while being read is
                // skipped.
                for (int i = doc.Tables.Count; i >= 1; i--)
                {
                    Microsoft.Office.Interop.Word.Table t = doc.Tables[i];
                    if (!IsSummaryTable(t))
                    {
                        try
                        {
                            if (t.Columns.Count >= 2)
                            {
                                string tText = NormalizeVietnamese(t.Range.Text).ToUpper();
                                if (tText.Contains("GIÁM ĐỐC") || tText.Contains("TRƯỞNG PHÒNG") || tText.Contains("CHỦ TỊCH") || 
                                    tText.Contains("TRƯỞNG BAN") || tText.Contains("ĐỘI TRƯỞNG") || tText.Contains("NƠI NHẬN") || 
                                    tText.Contains("KT.") || tText.Contains("TL.") || tText.Contains("TM."))
                                {
                                    despatchTable = t;
                                    break;
                                }
                            }
                        }
                        catch { }
                    }
                }

                // summaryStart is used throughout with a 10-character margin: any paragraph whose
                // start is at or after summaryStart - 10 counts as part of the summary area and is
                // skipped.
                int summaryStart = GetSummaryTableStart(doc);

                // The paragraphs are copied into a list once so they can be indexed, scanned
                // backwards and located with IndexOf, without enumerating doc.Paragraphs again.
                List<Microsoft.Office.Interop.Word.Paragraph> bodyParas = new List<Microsoft.Office.Interop.Word.Paragraph>();
                foreach (Microsoft.Office.Interop.Word.Paragraph p0 in doc.Paragraphs)
                {
                    bodyParas.Add(p0);
                }

                // Find signature tail paragraph
                Microsoft.Office.Interop.Word.Paragraph signatureTail = null;
                for (int i = bodyParas.Count - 1; i >= 0; i--)
                {
                    Microsoft.Office.Interop.Word.Paragraph p = bodyParas[i];
                    Microsoft.Office.Interop.Word.Range r = p.Range;
                    if (r.Start < summaryStart - 10 && !isInsideTable(r.Start))
                    {
                        if (despatchTable == null || r.Start < despatchTable.Range.Start)
                        {
                            string pText = r.Text != null ? r.Text.Replace("\r", "").Replace("\u0007", "").Replace("\n", "").Trim() : "";
                            if (pText.Length > 0)
                            {
                                signatureTail = p;
                                break;
                            }
                        }
                    }
                }

                int tailStart = signatureTail != null ? signatureTail.Range.Start : -1;
                // Holds the start positions of the document-type heading and the lines right after
                // it. Paragraphs whose start is in this set are exempt from the indentation,
                // spacing and justify checks further down.
                HashSet<int> thePreciseVHeadingStarts = new HashSet<int>();
                // Directly identify any valid document type headings at the top of the document
                int maxScan = Math.Min(bodyParas.Count, 30);
                for (int i0 = 0; i0 < maxScan; i0++)
                {
                    Microsoft.Office.Interop.Word.Paragraph p = bodyParas[i0];
                    Microsoft.Office.Interop.Word.Range pr = p.Range;
                    // A paragraph inside a non-summary table is never taken as a heading.
                    if (isInsideTable(pr.Start)) continue;

                    string ptRaw = NormalizeVietnamese(pr.Text).Trim();
                    if (string.IsNullOrEmpty(ptRaw)) continue;

                    // The comparisons are exact after normalizing, trimming and upper-casing, so
                    // "Quyết định" matches but "Quyết định số ..." does not. The only prefix match
                    // is "QUYẾT ĐỊNH:".
                    string ptU = ptRaw.ToUpper();
                    bool isHeadingDoc = ptU == "QUYẾT ĐỊNH" || ptU.StartsWith("QUYẾT ĐỊNH:") ||
                        ptU == "NGHỊ QUYẾT" || ptU == "TỜ TRÌNH" ||
                        ptU == "BÁO CÁO" || ptU == "THÔNG BÁO" ||
                        ptU == "CHỈ THỊ" || ptU == "KẾ HOẠCH" ||
                        ptU == "PHƯƠNG ÁN" || ptU == "BIÊN BẢN" ||
                        ptU == "QUY CHẾ" || ptU == "QUY ĐỊNH" ||
                        ptU == "HƯỚNG DẪN" || ptU == "CHƯƠNG TRÌNH" ||
                        ptU == "ĐỀ ÁN" || ptU == "KẾT LUẬN" ||
                        ptU == "THÔNG TRI" || ptU == "GIẤY GIỚI THIỆU" ||
                        ptU == "GIẤY MỜI" || ptU == "PHIẾU CHUYỂN" ||
                        ptU == "CÔNG ĐIỆN";
                    
                    if (isHeadingDoc)
                    {
                        thePreciseVHeadingStarts.Add(pr.Start);
                        int blanksSkipped = 0;
                        // After a heading, at most the next five paragraphs are examined, and each
                        // non-empty one is added to the set. The loop stops after a line starting
                        // with a hyphen or em dash, or once two non-empty lines are added.
                        // Example: "QUYẾT ĐỊNH", "", "Về việc ...", "—————" adds the heading, the
                        // subject line and the dash line, then stops.
                        for (int skip = i0 + 1; skip <= Math.Min(i0 + 5, bodyParas.Count - 1); skip++)
                        {
                            Microsoft.Office.Interop.Word.Paragraph nextPara = bodyParas[skip];
                            string nextTxt = NormalizeVietnamese(nextPara.Range.Text).Trim();
                            if (!string.IsNullOrEmpty(nextTxt))
                            {
                                thePreciseVHeadingStarts.Add(nextPara.Range.Start);
                                blanksSkipped++;
                                if (nextTxt.StartsWith("—") || nextTxt.StartsWith("-") || blanksSkipped >= 2)
                                    break;
                            }
                        }
                    }
                }

                // The four warned flags make each line-spacing and paragraph-spacing finding
                // appear at most once per document, kept separately for Đảng and NĐ 30 rules.
                // consecutiveNoSpaceParas counts adjacent checked paragraphs with no gap between
                // them. anyCanCuFound becomes true at the first decision marker, and after that
                // "Căn cứ" paragraphs are no longer collected.
                bool hasWarnedSpacingDang = false;
                bool hasWarnedSpacing = false;
                bool hasWarnedParaSpace = false;
                bool hasWarnedParaSpaceDang = false;
                int consecutiveNoSpaceParas = 0;
                bool anyCanCuFound = false;

                foreach (Microsoft.Office.Interop.Word.Paragraph p in bodyParas)
                {
                    Microsoft.Office.Interop.Word.Range pr = p.Range;
                    // Paragraphs in the summary margin or inside a non-summary table get none of
                    // the checks below, and they are not collected as "Căn cứ" either.
                    if (pr.Start >= summaryStart - 10 || isInsideTable(pr.Start))
                        continue;

                    // The raw text is kept for the case-sensitive "EVN" test. The normalized text
                    // pt is used for everything else.
                    string ptRaw = p.Range.Text;
                    if (string.IsNullOrEmpty(ptRaw)) continue;

                    string pt = NormalizeVietnamese(ptRaw);
                    // Normalized text shorter than three characters gets no checks.
                    if (pt.Length < 3) continue;

                    string ptU = pt.ToUpper();

                    // A decision marker is "QUYẾT ĐỊNH:" or "QUYẾT NGHỊ:" (alone or as a prefix),
                    // or a line starting with "Điều 1." or "Điều 1 ". Each of these meets one of
                    // the inner tests, either through the colon or the "Điều 1" prefix, so any
                    // marker sets anyCanCuFound.
                    if (ptU == "QUYẾT ĐỊNH:" || ptU.StartsWith("QUYẾT ĐỊNH:") ||
                        ptU == "QUYẾT NGHỊ:" || ptU.StartsWith("QUYẾT NGHỊ:") ||
                        pt.StartsWith("Điều 1.", StringComparison.OrdinalIgnoreCase) ||
                        pt.StartsWith("Điều 1 ", StringComparison.OrdinalIgnoreCase))
                    {
                        if (allDocParas.Count > 0 || ptU.Contains(":") || pt.StartsWith("Điều 1", StringComparison.OrdinalIgnoreCase))
                        {
                            anyCanCuFound = true;
                        }
                    }

                    // Leading hyphens, en and em dashes, spaces and tabs are stripped, so "- Căn
                    // cứ ..." and "– Căn cứ ..." are collected like "Căn cứ ...". The dash checks
                    // later read each collected paragraph's text again from its range.
                    string ptT = pt.TrimStart('-', '–', '—', ' ', '\t');
                    if (!anyCanCuFound && ptT.StartsWith("Căn cứ", StringComparison.OrdinalIgnoreCase))
                    {
                        allDocParas.Add(p);
                    }

                    // 1. Check Organization Name Capitalization
                    if (pt.IndexOf("miền bắc", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // The case-insensitive IndexOf only gates the regex. The regex then finds
                        // every casing and spacing of the full name, and only the exact title-case
                        // form or the all-caps form passes. For example, "Tổng công ty điện lực
                        // miền bắc", or the correct words with two spaces between them, is
                        // reported as CQ05 with the correct form as the expected value.
                        MatchCollection mNB = Regex.Matches(pt, @"\b(tổng\s+công\s+ty\s+điện\s+lực\s+miền\s+bắc)\b", RegexOptions.IgnoreCase);
                        foreach (Match mc in mNB)
                        {
                            string val = mc.Value;
                            if (val != "Tổng công ty Điện lực miền Bắc" && val != "TỔNG CÔNG TY ĐIỆN LỰC MIỀN BẮC")
                            {
                                errors.Add(new ErrorInfo("TEXT", val, "CQ05",
                                    "Tên Tổng công ty sai chữ hoa/thường (chữ 'Bắc' phải viết hoa)",
                                    "Tổng công ty Điện lực miền Bắc", val, "", -1, -1));
                            }
                        }
                    }

                    if (pt.IndexOf("công thương", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // Same scheme for the department name under CQ05b. "sở công thương" and
                        // "Sở công thương" are reported, while "Sở Công Thương" and "SỞ CÔNG
                        // THƯƠNG" pass.
                        MatchCollection mST = Regex.Matches(pt, @"\b(sở\s+công\s+thương)\b", RegexOptions.IgnoreCase);
                        foreach (Match mc in mST)
                        {
                            string val = mc.Value;
                            if (val != "Sở Công Thương" && val != "SỞ CÔNG THƯƠNG")
                            {
                                errors.Add(new ErrorInfo("TEXT", val, "CQ05b",
                                    "Tên Sở sai chữ hoa/thường (phải là 'Sở Công Thương')",
                                    "Sở Công Thương", val, "", -1, -1));
                            }
                        }
                    }

                    if (pt.IndexOf("ninh bình", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // Same scheme for the company name under CQ05c. Only the title-case and
                        // all-caps spellings pass.
                        MatchCollection mNB = Regex.Matches(pt, @"\b(công\s+ty\s+điện\s+lực\s+ninh\s+bình)\b", RegexOptions.IgnoreCase);
                        foreach (Match mc in mNB)
                        {
                            string val = mc.Value;
                            if (val != "Công ty Điện lực Ninh Bình" && val != "CÔNG TY ĐIỆN LỰC NINH BÌNH")
                            {
                                errors.Add(new ErrorInfo("TEXT", val, "CQ05c",
                                    "Tên Công ty sai chữ hoa/thường (phải là 'Công ty Điện lực Ninh Bình')",
                                    "Công ty Điện lực Ninh Bình", val, "", -1, -1));
                            }
                        }
                    }

                    if (pt.IndexOf("việt nam", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // Same scheme for the group name under CQ05d. Only the title-case and
                        // all-caps spellings pass.
                        MatchCollection mVN = Regex.Matches(pt, @"\b(tập\s+đoàn\s+điện\s+lực\s+việt\s+nam)\b", RegexOptions.IgnoreCase);
                        foreach (Match mc in mVN)
                        {
                            string val = mc.Value;
                            if (val != "Tập đoàn Điện lực Việt Nam" && val != "TẬP ĐOÀN ĐIỆN LỰC VIỆT NAM")
                            {
                                errors.Add(new ErrorInfo("TEXT", val, "CQ05d",
                                    "Tên Tập đoàn sai chữ hoa/thường (phải là 'Tập đoàn Điện lực Việt Nam')",
                                    "Tập đoàn Điện lực Việt Nam", val, "", -1, -1));
                            }
                        }
                    }

                    // Check custom enforced casing keywords dynamically
                    try
                    {
                        // The keyword list is fetched again for every paragraph, and a null or
                        // empty list skips this step. Any exception inside the step is swallowed,
                        // so the remaining checks for the paragraph still run.
                        List<CustomKeywordItem> casingKeywords = CustomKeywordManager.GetEnforcedCasingKeywords();
                        if (casingKeywords != null && casingKeywords.Count > 0)
                        {
                            foreach (CustomKeywordItem kw in casingKeywords)
                            {
                                if (!string.IsNullOrEmpty(kw.Word))
                                {
                                    string wordStr = kw.Word.Trim();
                                    // The four names with fixed rules above are skipped
                                    // case-insensitively, so they are not reported a second time
                                    // as CQ05.
                                    if (!wordStr.Equals("Tổng công ty Điện lực miền Bắc", StringComparison.OrdinalIgnoreCase) &&
                                        !wordStr.Equals("Sở Công Thương", StringComparison.OrdinalIgnoreCase) &&
                                        !wordStr.Equals("Công ty Điện lực Ninh Bình", StringComparison.OrdinalIgnoreCase) &&
                                        !wordStr.Equals("Tập đoàn Điện lực Việt Nam", StringComparison.OrdinalIgnoreCase))
                                    {
                                        if (pt.IndexOf(wordStr, StringComparison.OrdinalIgnoreCase) >= 0)
                                        {
                                            // Regex.Escape turns each space into "\ ", which is
                                            // then replaced with \s+ so a keyword still matches
                                            // across a wider run of whitespace. For example, the
                                            // keyword "Ban Kỹ thuật" becomes the pattern
                                            // Ban\s+Kỹ\s+thuật, matched with IgnoreCase inside
                                            // word boundaries.
                                            string pattern = Regex.Escape(wordStr).Replace("\\ ", "\\s+");
                                            MatchCollection mKw = Regex.Matches(pt, @"\b(" + pattern + @")\b", RegexOptions.IgnoreCase);
                                            foreach (Match mc in mKw)
                                            {
                                                string val = mc.Value;
                                                // A match passes when it equals the trimmed keyword
                                                // exactly or is entirely upper case. Any other
                                                // casing or spacing is a finding; for example, "ban
                                                // kỹ thuật" is reported with "Ban Kỹ thuật" as the
                                                // expected text.
                                                if (val != wordStr && val != val.ToUpper())
                                                {
                                                    // The scan for an existing entry covers all findings
                                                    // so far, including those from earlier paragraphs,
                                                    // so each distinct wrong form of a keyword is
                                                    // reported once per document.
                                                    bool alreadyReported = false;
                                                    foreach (ErrorInfo ex in errors)
                                                    {
                                                        if (ex.Code == "CQ05" && ex.Expected == wordStr && ex.Actual == val)
                                                        {
                                                            alreadyReported = true;
                                                            break;
                                                        }
                                                    }
                                                    if (!alreadyReported)
                                                    {
                                                        errors.Add(new ErrorInfo("TEXT", val, "CQ05",
                                                            string.Format("Từ khóa/Tên đơn vị sai chữ hoa/thường (chuẩn: '{0}')", wordStr),
                                                            wordStr, val, "", -1, -1));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch { }

                    // 2.1. Check EVN Brand Unit Names and Italic
                    if (ptRaw.Contains("EVN"))
                    {
                        // CheckEVNBrandUnitsItalic runs only when the raw paragraph text contains
                        // "EVN" in exactly that casing.
                        CheckEVNBrandUnitsItalic(p, errors);
                    }

                    // 3. Check Signature Authority Padding (missing space after dot)
                    if (pt.IndexOf("KT.", StringComparison.OrdinalIgnoreCase) >= 0 ||
                        pt.IndexOf("TM.", StringComparison.OrdinalIgnoreCase) >= 0 ||
                        pt.IndexOf("TL.", StringComparison.OrdinalIgnoreCase) >= 0 ||
                        pt.IndexOf("TUQ.", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // The prefilter above is case-insensitive, but this regex runs without
                        // IgnoreCase. It matches only an upper-case prefix followed directly by a
                        // dot and an upper-case title with no space, so "KT. GIÁM ĐỐC" does not
                        // match. Only the first match in the paragraph is reported; for example,
                        // "KT.GIÁM ĐỐC" gets "KT. GIÁM ĐỐC" as the expected text.
                        Match mSignAuth = Regex.Match(pt, @"\b(KT|TM|TL|TUQ)\.([A-ZÀ-Ỹ]+(?:\s+[A-ZÀ-Ỹ]+)*)", RegexOptions.None);
                        if (mSignAuth.Success)
                        {
                            string val = mSignAuth.Value;
                            string authPrefix = mSignAuth.Groups[1].Value;
                            string titleAfter = mSignAuth.Groups[2].Value;
                            string expectedVal = authPrefix + ". " + titleAfter;
                            errors.Add(new ErrorInfo("TEXT", val, "KY09",
                                "Quyền hạn ký dính liền chức vụ (thiếu dấu cách sau '.')",
                                expectedVal, val, "", -1, -1));
                        }
                    }

                    // 4. Check multiple spaces between words (excluding tables/appendices)
                    if (Regex.IsMatch(pt, @"\S\s{2,}\S"))
                    {
                        // Any run of two or more whitespace characters between non-space
                        // characters adds one SKIP entry for the whole paragraph, with no
                        // position. Pattern 6 further down adds separate ND05 TEXT entries for
                        // each occurrence, under narrower conditions.
                        errors.Add(new ErrorInfo("SKIP", "  ", "ND05",
                            "Nhiều dấu cách liên tiếp",
                            "Chỉ 1 dấu cách giữa các từ", "1 đoạn có 2+ dấu cách", "", -1, -1));
                    }

                    // 5. Check ending ./. pattern
                    string trimmedAll = pt.Replace("\r", "").Replace("\u0007", "").Replace("\n", "").Trim();
                    // has5Patterns marks a paragraph that ends with some form of the closing mark.
                    // The exclusions for "../", ".../", "../." and ".../." apply only to the bare
                    // "./" and "/." suffix tests, because "../." already passes the first "./."
                    // test.
                    bool has5Patterns = false;
                    if (trimmedAll.EndsWith("./.") || trimmedAll.EndsWith(". /.") ||
                        trimmedAll.EndsWith(". / .") || trimmedAll.EndsWith("/./") ||
                        (trimmedAll.EndsWith("./") && !trimmedAll.EndsWith("../") && !trimmedAll.EndsWith(".../")) ||
                        (trimmedAll.EndsWith("/.") && !trimmedAll.EndsWith("../.") && !trimmedAll.EndsWith(".../.")))
                    {
                        has5Patterns = true;
                    }
                    else if (Regex.IsMatch(trimmedAll, @"(?<!\.)\.\s*/\s*\.(?!\w)"))
                    {
                        // The regex fallback accepts a single dot, optional spaces, a slash,
                        // optional spaces and a dot anywhere in the text, provided the first dot
                        // does not follow another dot and the last dot is not followed by a word
                        // character.
                        has5Patterns = true;
                    }
                    if (has5Patterns)
                    {
                        // hasNoiNhanAfter becomes true only when a later paragraph contains a
                        // letter or digit before any recipients or signature-role line is reached.
                        // That later paragraph must be outside the summary margin and tables, and
                        // before the despatch table. Reaching a role line, the despatch table or
                        // the end of the document leaves it false.
                        bool hasNoiNhanAfter = false;
                        // p comes from bodyParas itself, so IndexOf finds its position by
                        // reference.
                        int currentPosIdx = bodyParas.IndexOf(p);
                        if (currentPosIdx >= 0)
                        {
                            for (int x = currentPosIdx + 1; x < bodyParas.Count; x++)
                            {
                                Microsoft.Office.Interop.Word.Range nextR = bodyParas[x].Range;
                                if (nextR.Start >= summaryStart - 10 || isInsideTable(nextR.Start))
                                    continue;
                                if (despatchTable != null && nextR.Start >= despatchTable.Range.Start)
                                    break;

                                string nxtTxt = NormalizeVietnamese(nextR.Text ?? "").Replace("\r", "").Replace("\u0007", "").Replace("\n", "").Trim();
                                if (string.IsNullOrEmpty(nxtTxt))
                                    continue;
                                string nxtTxtUpper = nxtTxt.ToUpper();
                                if (nxtTxtUpper.StartsWith("NƠI NHẬN") ||
                                    nxtTxtUpper.StartsWith("TM.") ||
                                    nxtTxtUpper.StartsWith("KT.") ||
                                    nxtTxtUpper.StartsWith("TL.") ||
                                    nxtTxtUpper.StartsWith("TUQ.") ||
                                    nxtTxtUpper.StartsWith("CHỦ TỊCH") ||
                                    nxtTxtUpper.StartsWith("GIÁM ĐỐC") ||
                                    nxtTxtUpper.StartsWith("TỔNG GIÁM ĐỐC") ||
                                    nxtTxtUpper.StartsWith("TRƯỞNG BAN") ||
                                    nxtTxtUpper.StartsWith("BÍ THƯ") ||
                                    nxtTxtUpper.StartsWith("PHÓ BÍ THƯ"))
                                {
                                    break;
                                }

                                if (Regex.IsMatch(nxtTxt, @"[a-zA-ZÀ-ỹ0-9]"))
                                {
                                    hasNoiNhanAfter = true;
                                    break;
                                }
                            }
                        }

                        // This scan applies no summary or table filter. Any later paragraph
                        // starting with "Điều ", "Chương " or "Mục " sets the flag.
                        bool aftersAnyChapterOrArticle = false;
                        if (currentPosIdx >= 0)
                        {
                            for (int x = currentPosIdx + 1; x < bodyParas.Count; x++)
                            {
                                string afterTxt = NormalizeVietnamese(bodyParas[x].Range.Text ?? "").Trim();
                                if (afterTxt.StartsWith("Điều ", StringComparison.OrdinalIgnoreCase) ||
                                    afterTxt.StartsWith("Chương ", StringComparison.OrdinalIgnoreCase) ||
                                    afterTxt.StartsWith("Mục ", StringComparison.OrdinalIgnoreCase))
                                {
                                    aftersAnyChapterOrArticle = true;
                                    break;
                                }
                            }
                        }

                        string lowerPt = pt.ToLower();
                        // These are effective-date and execution phrases. With one of them, a
                        // paragraph still counts as final when more text follows, unless an
                        // article, chapter or section heading also follows.
                        bool hasExecutiveKeyword = lowerPt.Contains("thi hành") ||
                                                  lowerPt.Contains("kể từ ngày") ||
                                                  lowerPt.Contains("hiệu lực") ||
                                                  lowerPt.Contains("trách nhiệm") ||
                                                  lowerPt.Contains("thực hiện") ||
                                                  lowerPt.Contains("thay thế") ||
                                                  lowerPt.Contains("này./.") ||
                                                  lowerPt.Contains("ký./.") ||
                                                  lowerPt.Contains("hành./.") ||
                                                  lowerPt.Contains("hiện./.");

                        // The paragraph chosen as signatureTail always counts as final. Any other
                        // paragraph stays final unless more text follows and either a heading
                        // follows or no closing phrase is present; in that case it counts as final
                        // only when no heading follows and it is among the last six paragraphs.
                        // For example, in a 40-paragraph document, index 34 or later qualifies but
                        // index 33 does not.
                        bool isRealSignatoryParagraph = (tailStart >= 0 && p.Range.Start == tailStart);
                        bool isFinalSignatory = true;
                        if (!isRealSignatoryParagraph && hasNoiNhanAfter && (aftersAnyChapterOrArticle || !hasExecutiveKeyword))
                        {
                            isFinalSignatory = !aftersAnyChapterOrArticle && currentPosIdx >= bodyParas.Count - 6;
                        }

                        // A correct "./." ending is never reported. Otherwise, only the listed
                        // malformed suffixes add KT02, so a paragraph flagged only by the regex
                        // fallback without such a suffix gets no entry. For example, text ending
                        // in "ký./" is reported with "./." as the expected text.
                        if (isFinalSignatory && !trimmedAll.EndsWith("./."))
                        {
                            if (trimmedAll.EndsWith(". /.") || trimmedAll.EndsWith(". / .") ||
                                trimmedAll.EndsWith("/./") || (trimmedAll.EndsWith("./") && !trimmedAll.EndsWith("./.")) ||
                                (trimmedAll.EndsWith("/.") && !trimmedAll.EndsWith("./.")) || trimmedAll.EndsWith(". /"))
                            {
                                errors.Add(new ErrorInfo("TEXT", "./", "KT02",
                                    "Ký hiệu kết thúc văn bản sai định dạng (phải là './.')",
                                    "./.", trimmedAll, "", -1, -1));
                            }
                        }
                    }

                    // Indentation & Spacing are exempt for headings and introductory lines
                    bool isHeadingOrController = thePreciseVHeadingStarts.Contains(pr.Start) ||
                                                 ptT.StartsWith("Căn cứ", StringComparison.OrdinalIgnoreCase) ||
                                                 pt.StartsWith("Kính gửi", StringComparison.OrdinalIgnoreCase) ||
                                                 pt.StartsWith("Kính trình", StringComparison.OrdinalIgnoreCase) ||
                                                 pt.StartsWith("Nơi nhận", StringComparison.OrdinalIgnoreCase) ||
                                                 pt.StartsWith("V/v", StringComparison.OrdinalIgnoreCase) ||
                                                 pt.StartsWith("Về việc", StringComparison.OrdinalIgnoreCase) ||
                                                 pt.StartsWith("Điều ", StringComparison.OrdinalIgnoreCase) ||
                                                 pt.StartsWith("Chương ", StringComparison.OrdinalIgnoreCase) ||
                                                 pt.StartsWith("Mục ", StringComparison.OrdinalIgnoreCase) ||
                                                 pt.StartsWith("Phần ", StringComparison.OrdinalIgnoreCase);

                    // Đảng rules apply when the user setting asks for them or IsDangDocument
                    // recognizes the document. This is evaluated again for every paragraph that
                    // reaches this point.
                    bool isDangDoc = UserConfig.IsDangStandard || IsDangDocument(doc);
                    bool isHeadingNDDang = Regex.IsMatch(pt, @"^(I|II|III|IV|V|VI|VII|VIII|IX|X|XI|XII)\.\s+", RegexOptions.IgnoreCase) ||
                                           Regex.IsMatch(pt, @"^\d+\.\s+") ||
                                           Regex.IsMatch(pt, @"^[a-zđ]\)\s+");

                    // Layout checks apply to paragraphs longer than 45 characters, and to numbered
                    // lead-ins of at least five characters. Paragraphs in the heading set, or
                    // starting with one of the "Căn cứ", salutation, recipient, subject or
                    // structural prefixes, are exempt.
                    if (pt.Length > 45 || (isHeadingNDDang && pt.Length >= 5))
                    {
                        if (!isHeadingOrController)
                        {
                            if (isDangDoc)
                            {
                                // 1. Kích thước chữ nội dung văn bản Đảng (14-15pt)
                                string cleanMsg = pt.Trim();
                                // Dotted fill-in lines and lines wrapped entirely in parentheses
                                // are left out of the font-size check.
                                bool containsDots = cleanMsg.Contains("..........") || cleanMsg.Contains(". . . . .");
                                bool isSig = cleanMsg.StartsWith("(") && cleanMsg.EndsWith(")");
                                
                                if (pt.Length > 45 && !containsDots && !isSig)
                                {
                                    // The allowed band of 13.5–15.5 pt leaves half a point of
                                    // tolerance around 14–15 pt. A non-positive size from
                                    // GetEffectiveFontSize skips the check. For example, 13 pt is
                                    // reported as "13.0pt", while 15.5 pt passes.
                                    float effSize = GetEffectiveFontSize(p.Range, 14.0f);
                                    if (effSize > 0 && (effSize < 13.5f || effSize > 15.5f))
                                    {
                                        // Layout entries carry the first 25 characters of the
                                        // paragraph as their text, or the whole text if it is
                                        // shorter.
                                        errors.Add(new ErrorInfo("SKIP", pt.Length > 25 ? pt.Substring(0, 25) : pt, "D_ND01",
                                            "Cỡ chữ nội dung văn bản Đảng phải từ 14 - 15pt",
                                            "14 - 15pt", string.Format("{0:F1}pt", effSize), "", -1, -1));
                                    }
                                }

                                // 2. Thụt lùi đầu dòng 1.0cm (Điều 5, 6 HD 05)
                                if (p.Alignment != Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter)
                                {
                                    // Centered paragraphs are not indent-checked. FirstLineIndent
                                    // is in points, and dividing by 28.3465 points per centimetre
                                    // (72 / 2.54) gives centimetres. For example, 28.35 pt is 1.00
                                    // cm and passes, while 36 pt is 1.27 cm and fails the Đảng
                                    // band [0.95, 1.05]; 1 pt or less, including a hanging indent,
                                    // is shown as not indented.
                                    float indentCm = p.FirstLineIndent / 28.3465f;
                                    // Allowed [0.95cm, 1.05cm]
                                    if (p.FirstLineIndent <= 1f || indentCm < 0.95f || indentCm > 1.05f)
                                    {
                                        // Indent and Đảng line-spacing entries pass the
                                        // paragraph's start and end positions. The other entries
                                        // here pass -1 for both.
                                        errors.Add(new ErrorInfo("SKIP", pt.Length > 25 ? pt.Substring(0, 25) : pt, "D_IND01",
                                            "Chữ đầu dòng văn bản Đảng phải lùi vào khoảng 10 mm (chuẩn 1.0 cm theo Mục 6.2.2 HD 05)",
                                            "10 mm (1.0 cm)", p.FirstLineIndent <= 1f ? "Chưa lùi đầu dòng" : string.Format("{0:F2} cm", indentCm), "Nội dung", p.Range.Start, p.Range.End));
                                    }
                                }

                                // 3. Khoảng cách giữa các dòng: Exactly [18pt, 22pt] (Điều 5, 6 HD 05)
                                if (pt.Length > 45)
                                {
                                    // Only Exactly spacing between 17.5 and 22.5 pt passes, which
                                    // is half a point of tolerance around 18–22 pt. The first
                                    // failing paragraph produces the single D_DS01 entry for the
                                    // document.
                                    bool isExactlyOK = p.LineSpacingRule == Microsoft.Office.Interop.Word.WdLineSpacing.wdLineSpaceExactly &&
                                                       p.LineSpacing >= 17.5f && p.LineSpacing <= 22.5f;

                                    if (!isExactlyOK && !hasWarnedSpacingDang)
                                    {
                                        hasWarnedSpacingDang = true;
                                        // For Multiple spacing, Word gives LineSpacing in points
                                        // with 12 meaning single, so 15 pt is shown as "Multiple
                                        // 1.25". Rules other than Exactly, Single and Multiple
                                        // fall back to the enum name.
                                        string actualSpacing = p.LineSpacingRule == Microsoft.Office.Interop.Word.WdLineSpacing.wdLineSpaceExactly ? string.Format("Exactly {0:F1}pt", p.LineSpacing) :
                                                               (p.LineSpacingRule == Microsoft.Office.Interop.Word.WdLineSpacing.wdLineSpaceSingle ? "Single" :
                                                               (p.LineSpacingRule == Microsoft.Office.Interop.Word.WdLineSpacing.wdLineSpaceMultiple ? string.Format("Multiple {0:F2}", p.LineSpacing / 12f) : p.LineSpacingRule.ToString()));
                                        errors.Add(new ErrorInfo("SKIP", pt.Length > 25 ? pt.Substring(0, 25) : pt, "D_DS01",
                                            "Khoảng cách giữa các dòng (Line spacing) văn bản Đảng phải từ 18pt đến 22pt (chế độ Exactly theo Mục 6.2.2 HD 05)",
                                            "Exactly 18pt - 22pt", actualSpacing, "Nội dung", p.Range.Start, p.Range.End));
                                    }
                                }
                            }
                            else
                            {
                                // NĐ 30 general indentation & spacing checks
                                if (p.Alignment != Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter)
                                {
                                    // Uses the same points-to-centimetre conversion with the NĐ 30
                                    // band [0.98, 1.28] around 1.0–1.27 cm. For example, 36 pt
                                    // (1.27 cm) passes, while 40 pt (1.41 cm) is reported as "1.41
                                    // cm".
                                    float indentCm = p.FirstLineIndent / 28.3465f;
                                    if (p.FirstLineIndent <= 1f || indentCm < 0.98f || indentCm > 1.28f)
                                    {
                                        errors.Add(new ErrorInfo("SKIP", pt.Length > 25 ? pt.Substring(0, 25) : pt, "N03",
                                            "Thụt lùi đầu dòng sai quy định (phải từ 1.0cm đến 1.27cm theo Nghị định 30)",
                                            "1.0cm - 1.27cm", p.FirstLineIndent <= 1f ? "Chưa lùi đầu dòng" : string.Format("{0:F2} cm", indentCm), "Nội dung", p.Range.Start, p.Range.End));
                                    }
                                }

                                // Multiple spacing outside 11–18.5 pt (about 0.92 to 1.54 lines),
                                // Double spacing, or Exactly spacing below 12 pt is a finding.
                                // Single, 1.5 lines and At least pass this test, and only the
                                // first failing paragraph is reported.
                                if ((p.LineSpacingRule == Microsoft.Office.Interop.Word.WdLineSpacing.wdLineSpaceMultiple && (p.LineSpacing < 11f || p.LineSpacing > 18.5f)) ||
                                    p.LineSpacingRule == Microsoft.Office.Interop.Word.WdLineSpacing.wdLineSpaceDouble ||
                                    (p.LineSpacingRule == Microsoft.Office.Interop.Word.WdLineSpacing.wdLineSpaceExactly && p.LineSpacing < 12f))
                                {
                                    if (!hasWarnedSpacing)
                                    {
                                        hasWarnedSpacing = true;
                                        errors.Add(new ErrorInfo("SKIP", pt.Length > 25 ? pt.Substring(0, 25) : pt, "DS01",
                                            "Khoảng cách giữa các dòng (Line spacing) phải từ dòng đơn đến 1.5 dòng theo Nghị định 30 (chuẩn 1.15 - 1.25 lines)",
                                            "1.15 - 1.25 lines", string.Format("{0:F2} lines", p.LineSpacing / 12f), "", -1, -1));
                                    }
                                }
                            }

                            // NĐ 30 / Đảng paragraph spacing (Đoạn 8). Allowed minimum is 2.5pt (handles 6pt, 8pt, etc., ignoring trivial float variations).
                            bool insufficientSpace = (p.SpaceBefore < 2.5f && p.SpaceAfter < 2.5f);
                            // A paragraph counts as having no gap when both its before and after
                            // spacing are under 2.5 pt. Only paragraphs that reach this layout
                            // branch touch the counter, so skipped short lines neither count nor
                            // reset it. The third paragraph in a row triggers a single warning for
                            // the rule set in force; for example, three body paragraphs at 0 pt
                            // give one DC01, while 6 pt after the second one resets the run.
                            if (insufficientSpace)
                            {
                                consecutiveNoSpaceParas++;
                                if (consecutiveNoSpaceParas >= 3)
                                {
                                    if (isDangDoc && !hasWarnedParaSpaceDang)
                                    {
                                        hasWarnedParaSpaceDang = true;
                                        errors.Add(new ErrorInfo("SKIP", pt.Length > 25 ? pt.Substring(0, 25) : pt, "D_DC01",
                                            "Khoảng cách giữa các đoạn văn bản (Spacing) văn bản Đảng phải tối thiểu là 6pt theo Mục 6.2.2 HD 05 (các đoạn văn đang bị dính sát nhau 0pt)",
                                            "Spacing tối thiểu 6pt (After hoặc Before >= 6pt)", "0pt (dính sát dòng)", "", -1, -1));
                                    }
                                    else if (!isDangDoc && !hasWarnedParaSpace)
                                    {
                                        hasWarnedParaSpace = true;
                                        errors.Add(new ErrorInfo("SKIP", pt.Length > 25 ? pt.Substring(0, 25) : pt, "DC01",
                                            "Khoảng cách giữa các đoạn văn bản (Spacing) phải tối thiểu là 6pt theo Nghị định 30 (các đoạn văn đang bị dính sát nhau 0pt)",
                                            "Spacing tối thiểu 6pt (After hoặc Before >= 6pt)", "0pt (dính sát dòng)", "", -1, -1));
                                    }
                                }
                            }
                            else
                            {
                                consecutiveNoSpaceParas = 0;
                            }

                            // 6. Check Justify
                            if (p.Alignment != Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphJustify)
                            {
                                // Unlike the spacing warnings, this adds an N04 entry for every
                                // checked paragraph that is not justified.
                                errors.Add(new ErrorInfo("SKIP", pt.Length > 25 ? pt.Substring(0, 25) : pt, "N04",
                                    "Đoạn văn nội dung không căn đều 2 bên (Justify)",
                                    "Căn đều (Justify)", "Chưa căn đều", "", -1, -1));
                            }
                        }
                    }

                    // The punctuation patterns run on every paragraph that passed the filters at
                    // the top of the loop, including headings and "Căn cứ" lines. The length test
                    // always holds here, because shorter text was already skipped.
                    if (!string.IsNullOrEmpty(pt) && pt.Length >= 2)
                    {
                        // Pattern 1: space before punctuation (comma, semicolon, colon, exclamation, question)
                        MatchCollection mPrePunc = Regex.Matches(pt, @"([^\s\r\n]+)[ ]+([,;:!\?])");
                        // Only spaces count, not tabs, and every match is reported with those
                        // spaces removed. For example, "ngày ," becomes "ngày,".
                        foreach (Match mc in mPrePunc)
                        {
                            string val = mc.Value;
                            string wordPart = mc.Groups[1].Value;
                            string puncPart = mc.Groups[2].Value;
                            string fixedVal = wordPart + puncPart;
                            errors.Add(new ErrorInfo("TEXT", val, "N05a",
                                string.Format("Thừa khoảng trắng trước dấu '{0}' ('{1}' -> '{2}')", puncPart, val, fixedVal),
                                fixedVal, val, "", -1, -1));
                        }

                        // Pattern 2: space before dot (.), but exclude ellipses
                        MatchCollection mPreDot = Regex.Matches(pt, @"([^\s\r\n\.]+)[ ]+\.(?!\.|\/|\s*\.)");
                        // The lookahead skips a dot that is followed by another dot, a slash, or
                        // spaces and a dot, so "...", ". . ." and " ./." are not reported. For
                        // example, "thực hiện ." yields "hiện ." corrected to "hiện.".
                        foreach (Match mc in mPreDot)
                        {
                            string val = mc.Value;
                            string wordPart = mc.Groups[1].Value;
                            string fixedVal = wordPart + ".";
                            errors.Add(new ErrorInfo("TEXT", val, "N05a",
                                string.Format("Thừa khoảng trắng trước dấu chấm '.' ('{0}' -> '{1}')", val, fixedVal),
                                fixedVal, val, "", -1, -1));
                        }

                        // Pattern 3: missing space after punctuation (comma, semicolon, colon)
                        MatchCollection mPostPunc = Regex.Matches(pt, @"(?i)([^\s\r\n0-9]+)([,;:])([a-zA-Zà-ỹÀ-Ỹ])");
                        // Group 1 excludes digits and group 3 must be a letter, so "10:30" and
                        // "1,5" are never matched. The reported text ends with that single letter;
                        // for example, "Hà Nội,ngày" yields "Nội,n" corrected to "Nội, n".
                        foreach (Match mc in mPostPunc)
                        {
                            string val = mc.Value;
                            string part1 = mc.Groups[1].Value;
                            string punc = mc.Groups[2].Value;
                            string letter = mc.Groups[3].Value;
                            string fixedVal = part1 + punc + " " + letter;
                            errors.Add(new ErrorInfo("TEXT", val, "N05b",
                                string.Format("Thiếu khoảng trắng sau dấu '{0}' ('{1}' -> '{2}')", punc, val, fixedVal),
                                fixedVal, val, "", -1, -1));
                        }

                        // Pattern 4: space just inside parentheses/brackets/quotes
                        MatchCollection mLeadTrail = Regex.Matches(pt, @"(\(|\[|“|"")\s*([^“”""\(\)\[\]\r\n]{1,80}?)\s*(\)|\]|”|"")");
                        // Any listed opener can pair with any listed closer within 80 characters
                        // that contain no bracket or quote, and the straight quote serves as both.
                        // A finding is added only when a space sits right after the opener or
                        // right before the closer. For example, "( kèm theo )" becomes "(kèm
                        // theo)".
                        foreach (Match mc in mLeadTrail)
                        {
                            string val = mc.Value;
                            string lead = mc.Groups[1].Value;
                            string content = mc.Groups[2].Value;
                            string trail = mc.Groups[3].Value;

                            if (val.StartsWith(lead + " ") || val.EndsWith(" " + trail))
                            {
                                string fixedVal = lead + content.Trim() + trail;
                                errors.Add(new ErrorInfo("TEXT", val, "N05c",
                                    string.Format("Thừa khoảng trắng bên trong dấu ngoặc ('{0}' -> '{1}')", val, fixedVal),
                                    fixedVal, val, "", -1, -1));
                            }
                        }

                        // Pattern 5: missing space before opening bracket/parenthesis/brace/quote
                        MatchCollection mPreLead = Regex.Matches(pt, @"(?i)([^\s\r\n\(\[\{“""]+)\(([^\(\)\r\n]{1,80}?)\)");
                        // Group 1 is the whole run of non-space characters directly before "(", so
                        // the reported text includes that run. The content is limited to 80
                        // characters with no nested parentheses. For example, "số 15(bản sao)"
                        // yields "15(bản sao)" corrected to "15 (bản sao)".
                        foreach (Match mc in mPreLead)
                        {
                            string val = mc.Value;
                            string part1 = mc.Groups[1].Value;
                            string content = mc.Groups[2].Value;
                            string fixedVal = part1 + " (" + content + ")";
                            errors.Add(new ErrorInfo("TEXT", val, "N05d",
                                string.Format("Thiếu khoảng trắng trước dấu mở ngoặc ('{0}' -> '{1}')", val, fixedVal),
                                fixedVal, val, "", -1, -1));
                        }

                        // Pattern 6: multiple spaces between words
                        if (!pt.Contains("    ") && !pt.Contains("...") && !pt.Contains("…"))
                        {
                            // The guard skips paragraphs that contain four spaces in a row or any
                            // ellipsis. The pattern matches only runs of exactly two or three
                            // spaces, so wider gaps are covered only by the paragraph-level SKIP
                            // entry above. For example, "văn  bản" becomes "văn bản".
                            MatchCollection mMulti = Regex.Matches(pt, @"([^\s\r\n]+)[ ]{2,3}([^\s\r\n]+)");
                            foreach (Match mc in mMulti)
                            {
                                string val = mc.Value;
                                string part1 = mc.Groups[1].Value;
                                string part2 = mc.Groups[2].Value;
                                string fixedVal = part1 + " " + part2;

                                errors.Add(new ErrorInfo("TEXT", val, "ND05",
                                    string.Format("Nhiều khoảng trắng liên tiếp giữa các từ ('{0}' -> '{1}')", val, fixedVal),
                                    fixedVal, val, "", -1, -1));
                            }
                        }
                    }
                }

                // Check Body Decision Preamble (Căn cứ) paragraphs
                if (allDocParas.Count > 0)
                {
                    // The collected "Căn cứ" paragraphs are checked under exactly one rule set:
                    // Công văn first, then Đảng, then NĐ 30 as the default.
                    bool isCongVan = IsCongVanDocument(doc, docAllText);
                    if (isCongVan)
                    {
                        for (int cci = 0; cci < allDocParas.Count; cci++)
                        {
                            Microsoft.Office.Interop.Word.Paragraph cp = allDocParas[cci];
                            string cpTxt = NormalizeVietnamese(cp.Range.Text).Replace("\r", "").Replace("\u0007", "").Trim();

                            // In a Công văn, a "Căn cứ" paragraph that IsParagraphInvalidItalic
                            // rejects is reported as CV_CC01, with its first 25 characters as the
                            // text.
                            if (IsParagraphInvalidItalic(cp))
                            {
                                string cMsg = cpTxt.Length > 25 ? cpTxt.Substring(0, 25) : cpTxt;
                                errors.Add(new ErrorInfo("TEXT", cMsg, "CV_CC01",
                                    "Đoạn căn cứ trong Công văn thuộc nội dung văn bản, phải in thường ĐỨNG (không được in nghiêng như Quyết định)",
                                    "Chữ in thường, ĐỨNG", "Chữ in nghiêng", "", -1, -1));
                            }

                            // In a Công văn, a leading hyphen, en dash or em dash on a "Căn cứ"
                            // paragraph is reported as CC03.
                            if (cpTxt.StartsWith("-") || cpTxt.StartsWith("–") || cpTxt.StartsWith("—"))
                            {
                                string cMsg = cpTxt.Length > 25 ? cpTxt.Substring(0, 25) : cpTxt;
                                errors.Add(new ErrorInfo("TEXT", cMsg, "CC03",
                                    "Đoạn căn cứ trong Công văn không có dấu gạch ngang '-' đầu dòng (phải lùi đầu dòng từ 1.0cm đến 1.27cm)",
                                    "Căn cứ...", cMsg, "", -1, -1));
                            }

                            bool isLast = (cci == allDocParas.Count - 1);
                            // In the Công văn branch, end punctuation is checked only when there
                            // are at least two "Căn cứ" paragraphs, so a lone one is never checked
                            // for it here.
                            if (allDocParas.Count > 1)
                            {
                                string core;
                                char punc;
                                string suffix;
                                // The core from TrySplitCanCuParagraph is used when the split
                                // succeeds, otherwise the whole text. The last character is then
                                // found by skipping trailing whitespace, cell marks and straight
                                // or curly closing quotes, so "... Luật;”" yields ';'. An empty
                                // core leaves '\0'.
                                bool split = TrySplitCanCuParagraph(cpTxt, out core, out punc, out suffix);
                                string coreTrim = split ? core.Trim() : cpTxt.Trim();
                                char lastCore = '\0';
                                for (int ci = coreTrim.Length - 1; ci >= 0; ci--)
                                {
                                    char cc = coreTrim[ci];
                                    if (cc != ' ' && cc != '\t' && cc != '\r' && cc != '\n' && cc != '\u0007' &&
                                        cc != '"' && cc != '\u201d' && cc != '\u2019' && cc != '\'')
                                    {
                                        lastCore = cc;
                                        break;
                                    }
                                }

                                if (!isLast)
                                {
                                    if (lastCore != ';')
                                    {
                                        string valStr = "";
                                        // For a non-last paragraph without ";", the shown text
                                        // prefers a trailing token that ends in a dot; for
                                        // example, "số 05/QĐ." shows "05/QĐ." with "05/QĐ;" as the
                                        // expected text. Otherwise it shows the last 15 characters
                                        // of a text longer than 20, or the whole text.
                                        Match matchDocNum = Regex.Match(coreTrim, @"(\b[\wà-ỹÀ-Ỹ0-9_/-]+\s*\.)$");
                                        if (matchDocNum.Success)
                                        {
                                            valStr = matchDocNum.Value.Trim();
                                        }
                                        else
                                        {
                                            valStr = coreTrim.Length > 20 ? coreTrim.Substring(coreTrim.Length - 15) : coreTrim;
                                        }
                                        string expectedStr = valStr.TrimEnd('.') + ";";
                                        errors.Add(new ErrorInfo("TEXT", valStr, "CV_CC02",
                                            "Đoạn căn cứ trước căn cứ cuối cùng trong Công văn phải kết thúc bằng dấu chấm phẩy ';'",
                                            expectedStr, valStr, "", -1, -1));
                                    }
                                }
                                else
                                {
                                    // The last paragraph passes when it ends with ".", ";" or ",".
                                    // Anything else, including '\0', is reported with a dot
                                    // appended to the shown text as the expected value.
                                    switch (lastCore)
                                    {
                                        case '.':
                                        case ';':
                                        case ',':
                                            break;
                                        default:
                                            string valStr = coreTrim.Length > 20 ? coreTrim.Substring(coreTrim.Length - 15) : coreTrim;
                                            errors.Add(new ErrorInfo("TEXT", valStr, "CV_CC02",
                                                "Đoạn căn cứ cuối cùng trong Công văn phải kết thúc bằng dấu chấm '.' (hoặc ';'/',' tùy ngữ cảnh nối tiếp)",
                                                valStr + ".", valStr, "", -1, -1));
                                            break;
                                    }
                                }
                            }
                        }
                    }
                    else if (UserConfig.IsDangStandard || IsDangDocument(doc))
                    {
                        // Văn bản Đảng: Căn cứ phải bắt đầu bằng dấu gạch ngang, in đứng
                        for (int ci = 0; ci < allDocParas.Count; ci++)
                        {
                            Microsoft.Office.Interop.Word.Paragraph cp = allDocParas[ci];
                            string cpTxt = NormalizeVietnamese(cp.Range.Text).Replace("\r", "").Replace("\u0007", "").Trim();
                            bool isLast = (ci == allDocParas.Count - 1);

                            // 1. Thành phần và kiểu chữ đứng cho QĐ/NQ Đảng
                            if (IsParagraphInvalidItalic(cp))
                            {
                                string cMsg = cpTxt.Length > 25 ? cpTxt.Substring(0, 25) : cpTxt;
                                errors.Add(new ErrorInfo("TEXT", cMsg, "D_CC01",
                                    "Căn cứ ban hành văn bản Đảng phải in thường ĐỨNG (không in nghiêng như chuẩn NĐ 30 theo Phụ lục 2 HD 05)",
                                    "Chữ in thường, ĐỨNG", "Chữ in nghiêng", "", -1, -1));
                            }

                            // In Đảng documents the line must start with a hyphen or an en dash.
                            // An em dash is not accepted by this test.
                            if (!cpTxt.StartsWith("-") && !cpTxt.StartsWith("–"))
                            {
                                string cMsg = cpTxt.Length > 25 ? cpTxt.Substring(0, 25) : cpTxt;
                                errors.Add(new ErrorInfo("TEXT", cMsg, "D_ND02",
                                    "Căn cứ ban hành văn bản Đảng phải có dấu gạch ngang '-' ở đầu dòng",
                                    "- Căn cứ...", cMsg, "", -1, -1));
                            }

                            string coreD;
                            char puncD;
                            string suffixD;
                            bool splitD = TrySplitCanCuParagraph(cpTxt, out coreD, out puncD, out suffixD);

                            if (!isLast)
                            {
                                // Without a split, the last character of the trimmed text is
                                // compared as it stands, with no quote skipping as in the Công văn
                                // branch. An empty text gives '\0'.
                                char lastCoreD = splitD ? puncD : (cpTxt.Length > 0 ? cpTxt[cpTxt.Length - 1] : '\0');
                                if (lastCoreD != ';')
                                {
                                    string valStr = splitD ? coreD : cpTxt;
                                    // The shown text is cut to its last 25 characters, so the
                                    // message displays the ending that failed the test.
                                    if (valStr.Length > 25) valStr = valStr.Substring(valStr.Length - 25);
                                    errors.Add(new ErrorInfo("TEXT", valStr, "D_ND03",
                                        "Căn cứ ban hành văn bản Đảng phải kết thúc bằng dấu ;",
                                        "Kết thúc bằng dấu ;", "'" + valStr + "' không có dấu ;", "", -1, -1));
                                }
                            }
                            else
                            {
                                char lastCoreD = splitD ? puncD : (cpTxt.Length > 0 ? cpTxt[cpTxt.Length - 1] : '\0');

                                // The last paragraph may also end with ";" when the next paragraph
                                // starts with "Theo đề nghị" or "Xét đề nghị", and otherwise it
                                // must end with ".". Any failure while reading the next paragraph
                                // leaves the flag false, so the stricter "." rule applies.
                                bool isFollowedByDecision = false;
                                try
                                {
                                    Microsoft.Office.Interop.Word.Paragraph nextP = cp.Next();
                                    if (nextP != null)
                                    {
                                        string nextPTxt = NormalizeVietnamese(nextP.Range.Text).Trim();
                                        if (nextPTxt.StartsWith("Theo đề nghị", StringComparison.OrdinalIgnoreCase) ||
                                            nextPTxt.StartsWith("Xét đề nghị", StringComparison.OrdinalIgnoreCase))
                                        {
                                            isFollowedByDecision = true;
                                        }
                                    }
                                }
                                catch { }

                                if (isFollowedByDecision)
                                {
                                    if (lastCoreD != ';' && lastCoreD != '.')
                                    {
                                        string valStr = splitD ? coreD : cpTxt;
                                        if (valStr.Length > 25) valStr = valStr.Substring(valStr.Length - 25);
                                        errors.Add(new ErrorInfo("TEXT", valStr, "D_ND03",
                                            "Căn cứ phải kết thúc bằng dấu ; hoặc .",
                                            "Kết thúc bằng dấu ; hoặc .", "'" + valStr + "' không có dấu ; hoặc .", "", -1, -1));
                                    }
                                }
                                else
                                {
                                    if (lastCoreD != '.')
                                    {
                                        string valStr = splitD ? coreD : cpTxt;
                                        if (valStr.Length > 25) valStr = valStr.Substring(valStr.Length - 25);
                                        errors.Add(new ErrorInfo("TEXT", valStr, "D_ND03",
                                            "Căn cứ cuối cùng phải kết thúc bằng dấu .",
                                            "Kết thúc bằng dấu .", "'" + valStr + "' không có dấu .", "", -1, -1));
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // NĐ 30: Căn cứ phải in nghiêng và kết thúc bằng dấu ; hoặc .
                        for (int ci = 0; ci < allDocParas.Count; ci++)
                        {
                            Microsoft.Office.Interop.Word.Paragraph cp = allDocParas[ci];
                            string cpTxt = NormalizeVietnamese(cp.Range.Text).Replace("\r", "").Replace("\u0007", "").Trim();
                            bool isLast = (ci == allDocParas.Count - 1);

                            // Font.Italic is 0 only when the whole range is upright. Word reports
                            // -1 for a fully italic range and an undefined value for a mixed one,
                            // so a partly italic paragraph passes this test.
                            if (cp.Range.Font.Italic == 0)
                            {
                                string cMsg = cpTxt.Length > 25 ? cpTxt.Substring(0, 25) : cpTxt;
                                errors.Add(new ErrorInfo("TEXT", cMsg, "CC02",
                                    "Căn cứ ban hành văn bản phải in nghiêng theo quy định Nghị định 30",
                                    "Chữ in nghiêng", "Chữ in đứng", "", -1, -1));
                            }

                            // Under NĐ 30, any leading hyphen, en dash or em dash on a "Căn cứ"
                            // paragraph is reported as CC03.
                            if (cpTxt.StartsWith("-") || cpTxt.StartsWith("–") || cpTxt.StartsWith("—"))
                            {
                                string cMsg = cpTxt.Length > 25 ? cpTxt.Substring(0, 25) : cpTxt;
                                errors.Add(new ErrorInfo("TEXT", cMsg, "CC03",
                                    "Căn cứ theo NĐ 30 không có dấu gạch ngang '-' đầu dòng (dấu gạch ngang chỉ dùng cho văn bản Đảng)",
                                    "Căn cứ...", cMsg, "", -1, -1));
                            }

                            string core;
                            char punc;
                            string suffix;
                            bool split = TrySplitCanCuParagraph(cpTxt, out core, out punc, out suffix);

                            if (!isLast)
                            {
                                // For every paragraph except the last, the split punctuation, or
                                // else the literal last character, must be ";". Otherwise CC01 is
                                // added with up to the last 25 characters shown.
                                char lastCore = split ? punc : (cpTxt.Length > 0 ? cpTxt[cpTxt.Length - 1] : '\0');
                                if (lastCore != ';')
                                {
                                    string valStr = split ? core : cpTxt;
                                    if (valStr.Length > 25) valStr = valStr.Substring(valStr.Length - 25);
                                    errors.Add(new ErrorInfo("TEXT", valStr, "CC01",
                                        "Căn cứ phải kết thúc bằng dấu ;",
                                        "Kết thúc bằng dấu ; (QĐ 739 / NĐ 30)",
                                        "'" + valStr + "' không có dấu ;", "", -1, -1));
                                }
                            }
                            else
                            {
                                // The last paragraph uses the same split-or-last-character value
                                // as the non-last ones, so a failed split compares the final
                                // character of the trimmed text.
                                char lastCore = split ? punc : (cpTxt.Length > 0 ? cpTxt[cpTxt.Length - 1] : '\0');

                                bool isFollowedByDecision = false;
                                try
                                {
                                    Microsoft.Office.Interop.Word.Paragraph nextP = cp.Next();
                                    if (nextP != null)
                                    {
                                        string nextPTxt = NormalizeVietnamese(nextP.Range.Text).Trim();
                                        if (nextPTxt.StartsWith("Theo đề nghị", StringComparison.OrdinalIgnoreCase) ||
                                            nextPTxt.StartsWith("Xét đề nghị", StringComparison.OrdinalIgnoreCase))
                                        {
                                            isFollowedByDecision = true;
                                        }
                                    }
                                }
                                catch { }

                                // When a "Theo đề nghị" or "Xét đề nghị" paragraph follows, ";" or
                                // "." is accepted. Otherwise only "." passes, and a failure adds a
                                // CC01 entry with the matching message.
                                if (isFollowedByDecision)
                                {
                                    if (lastCore != ';' && lastCore != '.')
                                    {
                                        string valStr = split ? core : cpTxt;
                                        if (valStr.Length > 25) valStr = valStr.Substring(valStr.Length - 25);
                                        errors.Add(new ErrorInfo("TEXT", valStr, "CC01",
                                            "Căn cứ phải kết thúc bằng dấu ; hoặc .",
                                            "Kết thúc bằng dấu ; hoặc . (QĐ 739 / NĐ 30)",
                                            "'" + valStr + "' không có dấu ; hoặc .", "", -1, -1));
                                    }
                                }
                                else
                                {
                                    if (lastCore != '.')
                                    {
                                        string valStr = split ? core : cpTxt;
                                        if (valStr.Length > 25) valStr = valStr.Substring(valStr.Length - 25);
                                        errors.Add(new ErrorInfo("TEXT", valStr, "CC01",
                                            "Căn cứ cuối cùng phải kết thúc bằng dấu .",
                                            "Kết thúc bằng dấu . (QĐ 739 / NĐ 30)",
                                            "'" + valStr + "' không có dấu .", "", -1, -1));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }
    }
}
