/*
 * Checks the header of a Word document against the Đảng (HD05) layout and appends one ErrorInfo
 * per finding to a list the caller owns. CheckCoQuanHeader_Dang reads the agency lines down to the
 * star separator. It asks DetermineFirstAgencyIndex where the issuing agency starts, then checks
 * the earlier lines as the superior agency and the rest as the issuing one.
 * DetermineFirstAgencyIndex scores every split against the user's configured names; if no split
 * scores at least 4000, it falls back to IsDirectAgencyKeyword and IsParentAgencyKeyword.
 * CheckSoKyHieu_Dang checks the number/symbol line and CheckDateParagraph_Dang checks the date
 * line. Every check swallows exceptions, so findings added before a failure stay in the list.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    public partial class CheckerEngine
    {
        /// <summary>
        /// Finds the first paragraph in the range whose text contains "ngày", "tháng" and "năm" in
        /// any case. It checks that paragraph's digits, italics, underline, size and alignment and
        /// returns it. It returns null when no paragraph matches or when Word throws.
        /// </summary>
        private static Paragraph CheckDateParagraph_Dang(Range rng, List<ErrorInfo> errors)
        {
            try
            {
                // Only the first matching paragraph is checked, because the return inside the loop
                // ends the scan there.
                foreach (Paragraph p in rng.Paragraphs)
                {
                    string text = NormalizeVietnamese(p.Range.Text).Trim();
                    if (string.IsNullOrEmpty(text)) continue;
                    
                    if (text.ToLower().Contains("ngày") && text.ToLower().Contains("tháng") && text.ToLower().Contains("năm"))
                    {
                        // A single digit between "ngày" and "tháng" is flagged, e.g. "ngày 5
                        // tháng" gets the suggestion "ngày 05". Only the first match in the
                        // paragraph is reported.
                        Match mSingleDay = Regex.Match(text, @"ngày\s+(\d)\s+tháng", RegexOptions.IgnoreCase);
                        if (mSingleDay.Success)
                        {
                            errors.Add(new ErrorInfo("HEADER", mSingleDay.Value, "SK02",
                                $"Ngày < 10 thiếu số 0 đứng trước (phải là 'ngày 0{mSingleDay.Groups[1].Value}')",
                                "ngày 0" + mSingleDay.Groups[1].Value, mSingleDay.Value, "", -1, -1));
                        }
                        // Only months 1 and 2 are flagged: "tháng 2 năm" gets the suggestion
                        // "tháng 02", while "tháng 7 năm" passes.
                        Match mSingleMonth = Regex.Match(text, @"tháng\s+([12])\s+năm", RegexOptions.IgnoreCase);
                        if (mSingleMonth.Success)
                        {
                            errors.Add(new ErrorInfo("HEADER", mSingleMonth.Value, "SK03",
                                $"Tháng 1, 2 thiếu số 0 đứng trước (phải là 'tháng 0{mSingleMonth.Groups[1].Value}')",
                                "tháng 0" + mSingleMonth.Groups[1].Value, mSingleMonth.Value, "", -1, -1));
                        }

                        // Word reports mixed formatting as a value other than 0, so only a
                        // paragraph with no italic text at all is flagged here.
                        if (p.Range.Font.Italic == 0)
                        {
                            errors.Add(new ErrorInfo("HEADER", text, "SK05",
                                "Địa danh, ngày tháng phải in nghiêng toàn bộ",
                                "In nghiêng", "Không in nghiêng",
                                "Ô (2,2) Ngày tháng", p.Range.Start, p.Range.End));
                        }

                        // Any underline style is flagged, and so is a paragraph that is only
                        // partly underlined.
                        if (p.Range.Font.Underline != WdUnderline.wdUnderlineNone)
                        {
                            errors.Add(new ErrorInfo("HEADER", text, "SK06",
                                "Địa danh, ngày tháng không được gạch chân (Ctrl+U)",
                                "Không gạch chân", "Đang bị gạch chân",
                                "Ô (2,2) Ngày tháng", p.Range.Start, p.Range.End));
                        }

                        // The accepted band is 13.5 to 14.5 pt, so 14 passes, while 13 or 15 is
                        // reported along with the measured size.
                        float sizeD = GetEffectiveFontSize(p.Range, 14f);
                        if (sizeD < 13.5f || sizeD > 14.5f)
                        {
                            errors.Add(new ErrorInfo("HEADER", text, "D_DD01",
                                $"Cỡ chữ ngày tháng chưa chuẩn (chuẩn Đảng quy định 14pt)",
                                "14pt", $"{sizeD}pt",
                                "Ô (2,2) Ngày tháng", p.Range.Start, p.Range.End));
                        }

                        // Centred text is accepted as well as right-aligned text; left-aligned and
                        // justified paragraphs are flagged.
                        if (p.Alignment != WdParagraphAlignment.wdAlignParagraphRight && p.Alignment != WdParagraphAlignment.wdAlignParagraphCenter)
                        {
                            errors.Add(new ErrorInfo("HEADER", text, "SK07",
                                "Địa danh, ngày tháng chưa căn lề phải (hoặc căn giữa)",
                                "Căn lề phải", "Chưa căn phải",
                                "Ô (2,2) Ngày tháng", p.Range.Start, p.Range.End));
                        }
                        // The paragraph is returned even when errors were added, so a non-null
                        // result only means the date line was found.
                        return p;
                    }
                }
            }
            catch { }
            // Reached when no paragraph matched or when an exception was swallowed; errors already
            // added stay in the list.
            return null;
        }

        /// <summary>
        /// Returns the index in paras where the issuing agency begins; the lines before it are
        /// treated as the superior agency. It scores each split point i against the configured
        /// parent and child names for the chosen standard and accepts the best split if it scores
        /// at least 4000. Otherwise it applies keyword fallbacks in a fixed order.
        /// </summary>
        public static int DetermineFirstAgencyIndex(List<Paragraph> paras, bool isDang)
        {
            // With no lines or a single line there is nothing to split, so index 0 makes every
            // line part of the issuing agency.
            if (paras == null || paras.Count == 0) return 0;
            if (paras.Count == 1) return 0;

            // 1. Thu thập cấu hình thực tế từ UI/Config người dùng
            string customParent = isDang ? UserConfig.CustomParentAgency_HD05 : UserConfig.CustomParentAgency_ND30;
            string customChild = isDang ? UserConfig.CustomAgencyName_HD05 : UserConfig.CustomAgencyName_ND30;

            // A config value may hold several lines. Blank lines, and lines that normalise to
            // empty, are dropped so the line counts compare with real header lines.
            string[] pLines = (customParent ?? "").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            string[] cLines = (customChild ?? "").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            List<string> uiParentLines = new List<string>();
            foreach (string l in pLines)
            {
                string norm = NormalizeVietnamese(l).Trim();
                if (norm.Length > 0) uiParentLines.Add(norm);
            }

            List<string> uiChildLines = new List<string>();
            foreach (string l in cLines)
            {
                string norm = NormalizeVietnamese(l).Trim();
                if (norm.Length > 0) uiChildLines.Add(norm);
            }

            // 2. Lấy nội dung các dòng Ô (1,1)
            List<string> headerLines = new List<string>();
            // Header lines are kept even when empty, so their indexes stay aligned with paras.
            foreach (Paragraph p in paras)
            {
                string txt = NormalizeVietnamese(p.Range.Text).Trim();
                headerLines.Add(txt);
            }

            int headerLineCount = headerLines.Count;

            // Signatures join the lines, strip spaces and upper-case the result, so differences in
            // line breaks and spacing do not affect the whole-block comparisons.
            string customParentSigUn = string.Concat(uiParentLines).Replace(" ", "").ToUpperInvariant();
            string customChildSigUn = string.Concat(uiChildLines).Replace(" ", "").ToUpperInvariant();

            int bestCandidateIndex = -1;
            int maxScore = -1;

            // Each i splits the header into bParts (the lines before i) and aParts (line i
            // onward). Example with lines "A","B", parent "A" and child "B": i=0 scores 800, and
            // i=1 scores 5000+4000+10000+5000=24000, so 1 is returned.
            for (int i = 0; i < headerLineCount; i++)
            {
                var bParts = new List<string>();
                for (int k = 0; k < i; k++) bParts.Add(headerLines[k]);
                var aParts = new List<string>();
                for (int k = i; k < headerLineCount; k++) aParts.Add(headerLines[k]);

                string bSigUn = string.Concat(bParts).Replace(" ", "").ToUpperInvariant();
                string aSigUn = string.Concat(aParts).Replace(" ", "").ToUpperInvariant();

                int score = 0;

                // (A) So khớp khối tên cơ quan ban hành (nếu người dùng có khai cấu hình)
                if (!string.IsNullOrEmpty(customChildSigUn))
                {
                    // An exact match of the whole block weighs 5000. A containment match weighs
                    // 1000 and also requires the same number of lines.
                    if (aSigUn == customChildSigUn) score += 5000;
                    else if (aParts.Count == uiChildLines.Count)
                    {
                        if (aSigUn.Contains(customChildSigUn) || customChildSigUn.Contains(aSigUn)) score += 1000;
                    }
                }

                // (B) Khối phía trước trùng với tên cơ quan ban hành cấu hình
                if (i > 0 && !string.IsNullOrEmpty(customChildSigUn) && bSigUn == customChildSigUn)
                {
                    // Adds 5500 when the lines before i equal the configured child name, which
                    // outweighs an exact parent match (4000).
                    score += 5500;
                }

                // (C) Cạnh tranh khối mẹ (Parent):
                if (!string.IsNullOrEmpty(customParentSigUn))
                {
                    // At i=0 bSigUn is empty, and every string contains the empty string. So the
                    // first split gets 800 whenever a parent name is configured but not matched
                    // exactly.
                    if (bSigUn == customParentSigUn) score += 4000;
                    else if (bSigUn.Contains(customParentSigUn) || customParentSigUn.Contains(bSigUn)) score += 800;
                }
                else
                {
                    // Không khai báo cấu hình
                    if (i == 0)
                    {
                        // Without a parent config only i=0 is scored here. It loses 5000 if any
                        // later line starts with a direct-agency keyword, and gains 500 otherwise.
                        bool hasSubsequentDirect = false;
                        for (int j = 1; j < headerLineCount; j++)
                        {
                            if (IsDirectAgencyKeyword(headerLines[j].ToUpperInvariant()))
                            {
                                hasSubsequentDirect = true; break;
                            }
                        }
                        if (hasSubsequentDirect) score -= 5000;
                        else score += 500;
                    }
                }

                // (D) Thưởng thêm khi từng dòng khớp chính xác cấu hình
                if (uiChildLines.Count > 0 && aParts.Count == uiChildLines.Count)
                {
                    // The line-by-line bonuses need equal line counts and compare the normalised
                    // lines in order, ignoring case.
                    bool isChildMatch = true;
                    for (int k = 0; k < aParts.Count; k++)
                    {
                        if (!string.Equals(aParts[k], uiChildLines[k], StringComparison.OrdinalIgnoreCase)) { isChildMatch = false; break; }
                    }
                    if (isChildMatch) score += 10000;
                }

                if (uiParentLines.Count > 0 && bParts.Count == uiParentLines.Count)
                {
                    bool isParentMatch = true;
                    for (int k = 0; k < bParts.Count; k++)
                    {
                        if (!string.Equals(bParts[k], uiParentLines[k], StringComparison.OrdinalIgnoreCase)) { isParentMatch = false; break; }
                    }
                    if (isParentMatch) score += 5000;
                }

                // The strict comparison keeps the earliest index when two splits tie.
                if (score > maxScore)
                {
                    maxScore = score;
                    bestCandidateIndex = i;
                }
            }

            // The threshold equals the score of an exact parent signature match; the 500, 800 and
            // 1000 scores, even added together, fall below it.
            if (maxScore >= 4000 && bestCandidateIndex >= 0) return bestCandidateIndex;

            // 3. Fallback cưỡng chế cuối cùng nếu không đủ điểm số tốt
            if (uiChildLines.Count > 0)
            {
                // Takes the first non-empty line that equals the first configured child line,
                // equals no parent line, and is followed by no direct-keyword line.
                for (int j = 0; j < headerLineCount; j++)
                {
                    string text = headerLines[j];
                    if (string.IsNullOrEmpty(text)) continue;
                    bool mDangParts = string.Equals(uiChildLines[0], text, StringComparison.OrdinalIgnoreCase);
                    bool mNhaNuocParts = uiParentLines.Exists(cl => string.Equals(cl, text, StringComparison.OrdinalIgnoreCase));
                    if (mDangParts && !mNhaNuocParts)
                    {
                        bool next_has_direct = false;
                        for (int k = j + 1; k < headerLineCount; k++)
                        {
                            if (IsDirectAgencyKeyword(headerLines[k].ToUpperInvariant())) { next_has_direct = true; break; }
                        }
                        if (!next_has_direct) return j;
                    }
                }
            }

            // Applies only to the non-Đảng standard. The agency start is 0 if the first line is
            // exactly "ỦY BAN NHÂN DÂN", "UBND", "HỘI ĐỒNG NHÂN DÂN" or "HĐND". It is also 0 if
            // the first line starts with one of these and the second line starts with a locality
            // word such as "TỈNH " or "XÃ ".
            if (!isDang && headerLineCount >= 2)
            {
                string text0 = headerLines[0].ToUpperInvariant();
                string text1 = headerLines[1].ToUpperInvariant();
                bool isUBND = (text0.StartsWith("ỦY BAN NHÂN DÂN") || text0.StartsWith("UBND") || text0.StartsWith("HỘI ĐỒNG NHÂN DÂN") || text0.StartsWith("HĐND"))
                              && (text0 == "ỦY BAN NHÂN DÂN" || text0 == "UBND" || text0 == "HỘI ĐỒNG NHÂN DÂN" || text0 == "HĐND"
                                  || text1.StartsWith("TỈNH ") || text1.StartsWith("THÀNH PHỐ ") || text1.StartsWith("TP ") || text1.StartsWith("TP.")
                                  || text1.StartsWith("HUYỆN ") || text1.StartsWith("QUẬN ") || text1.StartsWith("THỊ XÃ ") || text1.StartsWith("TX ") || text1.StartsWith("TX.")
                                  || text1.StartsWith("XÃ ") || text1.StartsWith("PHƯỜNG ") || text1.StartsWith("THỊ TRẤN "));
                if (isUBND) return 0;
            }

            // Scans upward from the last line and returns the bottom-most line that has a direct
            // keyword; for example, lines "BỘ ...", "SỞ ...", "PHÒNG ..." give 2.
            for (int i = headerLineCount - 1; i >= 1; i--)
            {
                string text = headerLines[i].ToUpperInvariant();
                if (IsDirectAgencyKeyword(text)) return i;
            }
            string lastText = headerLines[0].ToUpperInvariant();
            bool isLastDirect = IsDirectAgencyKeyword(lastText);
            bool isLastParent = IsParentAgencyKeyword(lastText);
            if (isLastDirect && !isLastParent) return 0;
            // With no signal at all, only the last line is treated as the issuing agency.
            return headerLineCount - 1;
        }

        /// <summary>
        /// Tells whether a trimmed line starts with a keyword for a unit that sits under a superior
        /// body. The test is case-sensitive and the keywords are upper case, so callers pass
        /// upper-cased text. The "BAN " prefix also covers the longer "BAN ..." entries.
        /// </summary>
        public static bool IsDirectAgencyKeyword(string text)
        {
            if (string.IsNullOrEmpty(text)) return false;
            text = text.Trim();

            // QUAN TRỌNG: Bỏ chữ "BỘ " ra khỏi danh sách Direct vì nó là từ khóa mẹ!
            return text.StartsWith("SỞ ") || text.StartsWith("SỞ\t") || text.Equals("SỞ")
                || text.StartsWith("CỤC ") || text.StartsWith("CỤC\t") || text.Equals("CỤC")
                || text.StartsWith("CHI CỤC")
                || text.StartsWith("CÔNG TY") || text.StartsWith("TỔNG CÔNG TY")
                || text.StartsWith("ĐIỆN LỰC") || text.StartsWith("THANH TRA")
                || text.StartsWith("VĂN PHÒNG") || text.StartsWith("BAN QUẢN LÝ") || text.StartsWith("BAN CHỈ ĐẠO") || text.StartsWith("BAN ")
                || text.StartsWith("TRUNG TÂM") || text.StartsWith("TRƯỜNG")
                || text.StartsWith("VIỆN") || text.StartsWith("PHÒNG") || text.StartsWith("ĐỘI")
                || text.StartsWith("PHÂN XƯỞNG") || text.StartsWith("BỆNH VIỆN")
                || text.StartsWith("XÍ NGHIỆP") || text.StartsWith("KHO BẠC") || text.StartsWith("NGÂN HÀNG");
        }

        /// <summary>
        /// Unlike IsDirectAgencyKeyword, most tests here use Contains, so a keyword anywhere in the
        /// line counts; for example, any line containing "BỘ " followed by more text matches. The
        /// test is case-sensitive, so callers pass upper-cased text.
        /// </summary>
        public static bool IsParentAgencyKeyword(string text)
        {
            if (string.IsNullOrEmpty(text)) return false;
            text = text.Trim();

            // Khối mẹ nhà nước, chính phủ, UBND, HĐND, Quốc hội & Tập đoàn/Tổng cục
            return text.Contains("BỘ ") || text.StartsWith("BỘ\t") || text.Contains("ỦY BAN NHÂN DÂN") || text.Contains("UBND")
                || text.Contains("HỘI ĐỒNG NHÂN DÂN") || text.Contains("HĐND")
                || text.Contains("TẬP ĐOÀN") || text.Contains("TỔNG CỤC")
                || text.Contains("CHÍNH PHỦ") || text.Contains("QUỐC HỘI");
        }

        /// <summary>
        /// Reads the agency lines at the top of the range and reports a missing star separator. It
        /// then splits the lines with DetermineFirstAgencyIndex and checks bold, upper case and
        /// font size for each part.
        /// </summary>
        private static void CheckCoQuanHeader_Dang(Range rng, List<ErrorInfo> errors)
        {
            try
            {
                List<Paragraph> headerParas = new List<Paragraph>();
                bool foundStar = false;

                // Empty paragraphs are skipped without ending the block, so blank lines between
                // agency lines are allowed.
                foreach (Paragraph p in rng.Paragraphs)
                {
                    string text = NormalizeVietnamese(p.Range.Text).Trim();
                    if (string.IsNullOrEmpty(text)) continue;
                    
                    // Any line containing a star ends the block, even if it also holds text; that
                    // line itself is not checked.
                    if (text == "*" || text.Contains("*"))
                    {
                        foundStar = true;
                        break; // Đã thấy dấu sao là dừng đọc phần Cơ quan
                    }
                    else
                    {
                        // When there is no star, the block ends at the number line ("Số"), a
                        // subject line ("về việc", "v/v"), a rule of underscores or dashes, or a
                        // line with no letter or digit.
                        if (text.StartsWith("Số", StringComparison.OrdinalIgnoreCase) ||
                            text.StartsWith("SỐ", StringComparison.OrdinalIgnoreCase) ||
                            text.ToLower().StartsWith("về việc") ||
                            text.ToLower().StartsWith("v/v") ||
                            text.Contains("___") || text.Contains("---") || text.Contains("–––") || text.Contains("———") ||
                            !Regex.IsMatch(text, @"[\p{L}\p{N}]"))
                        {
                            break; // Gặp Số/ký hiệu, đường kẻ hoặc dòng không có chữ -> Dừng đọc phần Cơ quan
                        }
                        else
                        {
                            headerParas.Add(p);
                        }
                    }
                }

                // 1. Kiểm tra sự hiện diện của dấu sao (*)
                if (!foundStar)
                {
                    // The finding quotes the last agency line, or a fixed label when no line was
                    // read, and spans the whole range.
                    errors.Add(new ErrorInfo("HEADER", headerParas.Count > 0 ? NormalizeVietnamese(headerParas[headerParas.Count - 1].Range.Text).Trim() : "Cơ quan ban hành", "D_CQ03",
                        "Thiếu dấu sao (*) ngăn cách tên cơ quan ban hành với Số/ký hiệu văn bản", "*",
                        "Không có dấu *", "Ô (1,1) Cơ quan", rng.Start, rng.End));
                }

                // 2. Kiểm tra chi tiết các dòng khối Cơ quan
                int firstAgencyIdx = DetermineFirstAgencyIndex(headerParas, true);
                // With no collected lines the index is 0 and the loop does nothing. With one line,
                // that line is checked as the issuing agency.
                for (int i = 0; i < headerParas.Count; i++)
                {
                    Paragraph p = headerParas[i];
                    string text = NormalizeVietnamese(p.Range.Text).Trim();
                    if (string.IsNullOrEmpty(text)) continue;

                    // Dựa động vào chỉ số Index vừa bóc tách
                    bool isTrunc = (i >= firstAgencyIdx);

                    // Spelling is checked for every line, whichever part it belongs to.
                    CheckAgencySpelling(text, p, errors);

                    if (isTrunc)
                    {
                        // Phần tên cơ quan ban hành (Trực diện đơn vị)
                        if (p.Range.Font.Bold == 0)
                        {
                            // Only a line with no bold text at all is flagged; mixed bold reads as
                            // a non-zero value and passes.
                            errors.Add(new ErrorInfo("HEADER", text, "D_CQ02",
                                "Tên cơ quan ban hành văn bản phải in đậm",
                                "Chữ in hoa, đậm, đứng, 14pt",
                                text, "Ô (1,1) Cơ quan", p.Range.Start, p.Range.End));
                        }

                        // \p{Ll} matches any lower-case letter, so a single lower-case character
                        // flags the line. The suggestion is the whole line upper-cased.
                        if (Regex.IsMatch(text, @"\p{Ll}"))
                        {
                            errors.Add(new ErrorInfo("HEADER", text, "D_CQ03_CASE",
                                $"Tên cơ quan Đảng ban hành ('{text}') phải viết IN HOA toàn bộ theo Hướng dẫn 05",
                                text.ToUpper(),
                                text, "Ô (1,1) Cơ quan", p.Range.Start, p.Range.End));
                        }

                        float sizeT = GetEffectiveFontSize(p.Range, UserConfig.FontSize_HD05_PartyAgency);
                        float expectedT = UserConfig.FontSize_HD05_PartyAgency;
                        // A size is reported only when it is outside 13.5–14.5 and also more than
                        // 0.4 pt from the configured size. With 13 configured, 13 and 14 pass but
                        // 12 is reported.
                        if ((sizeT < 13.5f || sizeT > 14.5f) && Math.Abs(sizeT - expectedT) > 0.4f)
                        {
                            errors.Add(new ErrorInfo("HEADER", text, "D_CQ01",
                                $"Cỡ chữ cơ quan ban hành chưa đúng cấu hình ({expectedT:F0}pt)",
                                $"{expectedT:F0}pt", $"{sizeT:0.#}pt", "Ô (1,1) Cơ quan", p.Range.Start, p.Range.End));
                        }
                    }
                    else
                    {
                        // Phần tên cơ quan chủ quản đẩy lên (Mẹ)
                        if (p.Range.Font.Bold != 0)
                        {
                            // For the superior part, any bold, including mixed bold, is flagged.
                            // This reuses code D_CQ01, which the size findings also use.
                            errors.Add(new ErrorInfo("HEADER", text, "D_CQ01",
                                "Tên cơ quan cấp trên trực tiếp không in đậm (chuẩn Đảng: In hoa, đứng)",
                                "Chữ in hoa, đứng, không đậm",
                                text, "Ô (1,1) Cơ quan cấp trên", p.Range.Start, p.Range.End));
                        }

                        if (Regex.IsMatch(text, @"\p{Ll}"))
                        {
                            errors.Add(new ErrorInfo("HEADER", text, "D_CQ03_CASE",
                                $"Tên cơ quan Đảng cấp trên ('{text}') phải viết IN HOA toàn bộ theo Hướng dẫn 05",
                                text.ToUpper(),
                                text, "Ô (1,1) Cơ quan cấp trên", p.Range.Start, p.Range.End));
                        }

                        float expectedP = UserConfig.FontSize_HD05_ParentParty;
                        float sizeP = GetEffectiveFontSize(p.Range, expectedP);
                        // Applies the same two-part rule as the issuing part, with the configured
                        // parent size as the second allowed value.
                        if (sizeP < 13.5f || sizeP > 14.5f)
                        {
                            if (Math.Abs(sizeP - expectedP) > 0.4f)
                            {
                                errors.Add(new ErrorInfo("HEADER", text, "D_CQ01",
                                    $"Cỡ chữ cơ quan cấp trên chưa đúng cấu hình ({expectedP:F0}pt)",
                                    $"{expectedP:F0}pt", $"{sizeP:0.#}pt", "Ô (1,1) Cơ quan cấp trên", p.Range.Start, p.Range.End));
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Checks the number and symbol paragraph: a colon after "Số", the order of the separators,
        /// a missing leading zero, font size, and italic or bold.
        /// </summary>
        private static void CheckSoKyHieu_Dang(Paragraph sp, List<ErrorInfo> errors)
        {
            try
            {
                string text = NormalizeVietnamese(sp.Range.Text).Trim();
                
                // Kiểm tra dư dấu hai chấm sau chữ Số
                if (text.StartsWith("Số:", StringComparison.OrdinalIgnoreCase) ||
                    text.StartsWith("SỐ:", StringComparison.OrdinalIgnoreCase) ||
                    text.StartsWith("Số :", StringComparison.OrdinalIgnoreCase))
                {
                    // The quoted text is cut to its first 20 characters.
                    errors.Add(new ErrorInfo("HEADER", text.Length > 20 ? text.Substring(0, 20) : text, "D_SK01",
                        "Chữ 'Số' thừa dấu hai chấm (:) (chuẩn Đảng quy định 'Số ...' không có dấu hai chấm)", "Số ...",
                        text, "Ô (2,1) Số ký hiệu", sp.Range.Start, sp.Range.End));
                }

                // Kiểm tra gạch nối / gạch chéo
                Match mKH = Regex.Match(text, @"\b(\d+)/([A-Za-zÀ-ỹ]+)-([A-Za-zÀ-ỹ]+)\b");
                // The pattern finds the number/type-agency order, e.g. "12/AB-CD", and the
                // suggestion rebuilds it as number-type/agency, "12-AB/CD". Text already in the
                // expected order does not match.
                if (mKH.Success)
                {
                    string num = mKH.Groups[1].Value;
                    string typ = mKH.Groups[2].Value;
                    string ag = mKH.Groups[3].Value;
                    string correct = string.Format("{0}-{1}/{2}", num, typ, ag);
                    errors.Add(new ErrorInfo("HEADER", mKH.Value, "D_SK02",
                        "Ký hiệu văn bản Đảng phải dùng gạch nối (-) giữa số và loại, gạch chéo (/) giữa loại và cơ quan (Ví dụ: 'Số " + correct + "')", correct,
                        mKH.Value, "Ô (2,1) Số ký hiệu", sp.Range.Start, sp.Range.End));
                }

                // Kiểm tra số < 10 thiếu số 0
                Match mSingle = Regex.Match(text, @"\bSố\s+([1-9])\s*[-/]", RegexOptions.IgnoreCase);
                // The pattern needs whitespace right after "Số", so "Số 5-AB/CD" is flagged but
                // "Số: 5-AB/CD" is not. It matches digits 1 to 9 only; "Số 12-..." does not match
                // because [-/] must follow the single digit.
                if (mSingle.Success)
                {
                    errors.Add(new ErrorInfo("HEADER", mSingle.Value, "D_SK03",
                        "Số văn bản nhỏ hơn 10 thiếu số không (0) phía trước (phải là 'Số 0" + mSingle.Groups[1].Value + "')",
                        "Số 0" + mSingle.Groups[1].Value, mSingle.Value, "Ô (2,1) Số ký hiệu", sp.Range.Start, sp.Range.End));
                }

                // Uses the same 13.5–14.5 band as the date line, with 14 as the second argument.
                float sizeSK = GetEffectiveFontSize(sp.Range, 14f);
                if (sizeSK < 13.5f || sizeSK > 14.5f)
                {
                    errors.Add(new ErrorInfo("HEADER", text, "D_SK04",
                        "Cỡ chữ Số và ký hiệu chưa chuẩn (chuẩn Đảng quy định 14pt)",
                        "14pt", $"{sizeSK:0.#}pt", "Ô (2,1) Số ký hiệu", sp.Range.Start, sp.Range.End));
                }

                // Kiểm tra in nghiêng / in đậm của Số ký hiệu
                if (sp.Range.Font.Italic != 0 || sp.Range.Font.Bold != 0)
                {
                    // Any italic or bold, including mixed formatting, is flagged. This finding
                    // shares code D_SK04 with the size check.
                    errors.Add(new ErrorInfo("HEADER", text, "D_SK04",
                        "Số và ký hiệu văn bản phải in thường, đứng (không in nghiêng, không in đậm)",
                        "In thường, đứng", "In đậm/nghiêng",
                        "Ô (2,1) Số ký hiệu", sp.Range.Start, sp.Range.End));
                }
            }
            catch { }
        }
    }
}
