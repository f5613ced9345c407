/*
 * Checks the agency-name lines at the top of a Word document, decides whether a document is an
 * official letter, and splits legal-basis paragraphs. CheckCoQuanHeader collects header paragraphs
 * from a range until it meets a number line, a subject line, a separator rule or a symbol-only
 * line. It then treats them as one issuing agency, as a two-line canonical name, or as parent
 * lines above issuer lines, and appends ErrorInfo records for bold, letter case and font size.
 * IsCongVanDocument rules out documents that show decision wording, article headings or a
 * document-type title in the first 35 paragraphs, and accepts those with salutation or subject
 * markers. TrySplitCanCuParagraph separates a leading 'Căn cứ' clause from text merged after it.
 * The first two swallow exceptions, so a failure stops the check or yields false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Word;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions; // <--- KHAI BÁO NAMESPACE CHO REGEX

namespace DALNELOR.TheThucVanBan
{
    public partial class CheckerEngine
    {
        /// <summary>
        /// Appends header errors to the caller's list. If an exception occurs partway, the outer
        /// catch discards only the failure, so errors already added stay in the list.
        /// </summary>
        private static void CheckCoQuanHeader(Microsoft.Office.Interop.Word.Range rng, List<ErrorInfo> errors)
        {
            if (rng == null) return;
            try
            {
                // If the party-document test or its handler throws, the exception is swallowed
                // here and the general rules below still run.
                if (IsDangDocument(rng.Document))
                {
                    CheckCoQuanHeader_Dang(rng, errors);
                    return;
                }
            }
            catch { }
            try
            {
                // Collects consecutive agency lines. Empty paragraphs and those of one or two
                // characters are skipped, while the first stop marker ends the block, so nothing
                // after it is examined.
                List<Paragraph> agencyParagraphs = new List<Paragraph>();
                foreach (Paragraph p in rng.Paragraphs)
                {
                    string pText = NormalizeVietnamese(p.Range.Text).Trim();
                    if (string.IsNullOrEmpty(pText)) continue;
                    if (pText.Length < 3) continue;
                    // Stop markers are a number line, a subject line starting with v/v, a summary
                    // label, a dash or underscore rule, or a paragraph with no letter or digit.
                    // Example: 'BỘ TÀI CHÍNH', 'CỤC THUẾ', '-----' collects two lines and stops at
                    // the rule.
                    if (pText.StartsWith("Số:", StringComparison.OrdinalIgnoreCase) ||
                        pText.StartsWith("SỐ:", StringComparison.OrdinalIgnoreCase) ||
                        pText.ToLower().StartsWith("v/v") ||
                        pText.ToUpper().Contains("TRÍCH YẾU") ||
                        pText.Contains("___") || pText.Contains("---") ||
                        pText.Contains("–––") || pText.Contains("———") ||
                        !System.Text.RegularExpressions.Regex.IsMatch(pText, @"[\p{L}\p{N}]"))
                    {
                        break;
                    }
                    agencyParagraphs.Add(p);
                }

                // A single line is always treated as the issuing agency, never as a parent agency.
                if (agencyParagraphs.Count == 1)
                {
                    Paragraph para = agencyParagraphs[0];
                    string agencyText = NormalizeVietnamese(para.Range.Text).Trim();
                    CheckAgencySpelling(agencyText, para, errors);

                    // Font.Bold is 0 only when the whole range is not bold. A mixed range returns
                    // wdUndefined, so partly bold text is not reported here.
                    if (para.Range.Font.Bold == 0)
                    {
                        errors.Add(new ErrorInfo("HEADER", agencyText, "CQ02", "Tên cơ quan ban hành phải in đậm", "Chữ in hoa, đậm, đứng", agencyText, "Ô (1,1) Cơ quan", para.Range.Start, para.Range.End));
                    }
                    // \p{Ll} matches any lowercase letter, including accented Vietnamese ones, so
                    // one lowercase character triggers the case error; the suggested value is the
                    // upper-cased text.
                    if (System.Text.RegularExpressions.Regex.IsMatch(agencyText, @"\p{Ll}"))
                    {
                        errors.Add(new ErrorInfo("HEADER", agencyText, "CQ03_CASE", $"Tên cơ quan ban hành ('{agencyText}') phải viết IN HOA toàn bộ theo NĐ 30", agencyText.ToUpper(), agencyText, "Ô (1,1) Cơ quan", para.Range.Start, para.Range.End));
                    }

                    // The configured agency size is passed as the second argument to
                    // GetEffectiveFontSize and also serves as the expected size.
                    float currFont = GetEffectiveFontSize(para.Range, UserConfig.FontSize_ND30_AgencyName);
                    float expectedFont = UserConfig.FontSize_ND30_AgencyName;
                    // Sizes from 11.5 to 13.5pt pass whatever the configuration is. Outside that
                    // band, a size still passes when it is within 0.4pt of the configured size.
                    // Example: with 14 configured, 14.2 passes, while 10 fails (outside the band
                    // and 4pt off) and is reported as '10pt'.
                    if ((currFont < 11.5f || currFont > 13.5f) && Math.Abs(currFont - expectedFont) > 0.4f)
                    {
                        errors.Add(new ErrorInfo("HEADER", agencyText, "G02", $"Cỡ chữ cơ quan ban hành sai (chuẩn {expectedFont:F0}pt)", $"{expectedFont:F0}pt", $"{currFont:0.#}pt", "Ô (1,1) Cơ quan", para.Range.Start, para.Range.End));
                    }
                }
                else if (agencyParagraphs.Count >= 2)
                {
                    // PARSE NỘI DUNG DÒNG 1 VÀ DÒNG 2 TỔNG QUÁT
                    bool isEvnEvnVietNam = (agencyParagraphs.Count == 2 &&
                                            NormalizeVietnamese(agencyParagraphs[0].Range.Text).Trim().ToUpper() == "TẬP ĐOÀN" &&
                                            NormalizeVietnamese(agencyParagraphs[1].Range.Text).Trim().ToUpper().StartsWith("ĐIỆN LỰC VIỆT NAM"));

                    // row2Up is always filled here because this branch needs at least two lines.
                    // Both rows are compared after normalisation and upper-casing.
                    string row1Up = NormalizeVietnamese(agencyParagraphs[0].Range.Text).Trim().ToUpper();
                    string row2Up = agencyParagraphs.Count >= 2 ? NormalizeVietnamese(agencyParagraphs[1].Range.Text).Trim().ToUpper() : "";

                    // Kiểm tra xem dòng 2 có phải là đơn vị trực thuộc của cơ quan ở dòng 1 không
                    // (Ví dụ: BAN Tuyên giáo, SỞ Y tế, PHÒNG Tổ chức, CÔNG AN TỈNH...)
                    bool isRow2Department = row2Up.StartsWith("BAN ") || row2Up.StartsWith("SỞ ") || row2Up.StartsWith("PHÒNG ") ||
                                            row2Up.StartsWith("CỤC ") || row2Up.StartsWith("CHI CỤC ") || row2Up.StartsWith("TRUNG TÂM ") ||
                                            row2Up.StartsWith("VĂN PHÒNG ") || row2Up.StartsWith("THANH TRA ") || row2Up.StartsWith("CÔNG AN ") ||
                                            row2Up.StartsWith("HỘI ĐỒNG ") || row2Up.StartsWith("ĐỘI ") || row2Up.StartsWith("CHI ĐỘI ") ||
                                            row2Up.StartsWith("TRƯỜNG ") || row2Up.StartsWith("VIỆN ") || row2Up.StartsWith("BỆNH VIỆN ");

                    bool isStandardLocalGov = false;
                    if (agencyParagraphs.Count == 2 && !isRow2Department)
                    {
                        // Dòng 1 là UBND hoặc HĐND
                        if (row1Up.StartsWith("ỦY BAN NHÂN DÂN") || row1Up.StartsWith("UBND") ||
                            row1Up.StartsWith("HỘI ĐỒNG NHÂN DÂN") || row1Up.StartsWith("HĐND"))
                        {
                            // Dòng 1 đúng bằng tên UBND/HĐND, hoặc dòng 2 là tên cấp hợp lệ (TỈNH, THÀNH PHỐ, TP, QUẬN, HUYỆN, THỊ XÃ, TX, XÃ, PHƯỜNG, THỊ TRẤN...)
                            if (row1Up == "ỦY BAN NHÂN DÂN" || row1Up == "UBND" ||
                                row1Up == "HỘI ĐỒNG NHÂN DÂN" || row1Up == "HĐND" ||
                                (row2Up.StartsWith("TỈNH ") || row2Up.StartsWith("THÀNH PHỐ ") || row2Up.StartsWith("TP ") || row2Up.StartsWith("TP.") ||
                                 row2Up.StartsWith("HUYỆN ") || row2Up.StartsWith("QUẬN ") || row2Up.StartsWith("THỊ XÃ ") || row2Up.StartsWith("TX ") || row2Up.StartsWith("TX.") ||
                                 row2Up.StartsWith("XÃ ") || row2Up.StartsWith("PHƯỜNG ") || row2Up.StartsWith("THỊ TRẤN ")))
                            {
                                isStandardLocalGov = true;
                            }
                        }
                    }

                    // Canonical means either the local-government pair above or the fixed two-line
                    // group name compared word for word just above.
                    bool isBothCanonical = isEvnEvnVietNam || isStandardLocalGov;

                    // Both lines get the issuing-agency rules (bold, upper case, configured agency
                    // size); the label only changes the message text.
                    if (isBothCanonical)
                    {
                        // Cả hai dòng đều là tên chuẩn: áp dụng kiểm tra in đậm và font chuẩn NĐ 30 cho mỗi dòng
                        string agencyLabel = isEvnEvnVietNam ? "Tập đoàn Điện lực Việt Nam" : "Ủy ban nhân dân / Hội đồng nhân dân";
                        foreach (Paragraph p in agencyParagraphs)
                        {
                            string pText = NormalizeVietnamese(p.Range.Text).Trim();
                            CheckAgencySpelling(pText, p, errors);
                            
                            if (p.Range.Font.Bold == 0)
                            {
                                errors.Add(new ErrorInfo("HEADER", pText, "CQ02", $"Tên {agencyLabel} phải in đậm", "Chữ in hoa, đậm, đứng", pText, "Ô (1,1) Cơ quan", p.Range.Start, p.Range.End));
                            }
                            if (System.Text.RegularExpressions.Regex.IsMatch(pText, @"\p{Ll}"))
                            {
                                errors.Add(new ErrorInfo("HEADER", pText, "CQ03_CASE", $"Tên {agencyLabel} ('{pText}') phải viết IN HOA toàn bộ theo NĐ 30", pText.ToUpper(), pText, "Ô (1,1) Cơ quan", p.Range.Start, p.Range.End));
                            }
                            float curF = UserConfig.FontSize_ND30_AgencyName;
                            float fSz = GetEffectiveFontSize(p.Range, curF);
                            // Same band and 0.4pt tolerance as the single-line case, written as
                            // nested conditions.
                            if (fSz < 11.5f || fSz > 13.5f)
                            {
                                if (Math.Abs(fSz - curF) > 0.4f)
                                {
                                    errors.Add(new ErrorInfo("HEADER", pText, "G02", $"Cỡ chữ tên {agencyLabel} sai (chuẩn {curF:F0}pt)", $"{curF:F0}pt", $"{fSz:0.#}pt", "Ô (1,1) Cơ quan", p.Range.Start, p.Range.End));
                                }
                            }
                        }
                    }
                    else
                    {
                        // Lines before the returned index are checked as parent agencies and the
                        // rest as the issuing agency; the index comes from
                        // DetermineFirstAgencyIndex, called with false.
                        int firstAgencyIdx = DetermineFirstAgencyIndex(agencyParagraphs, false);

                        for (int i = 0; i < agencyParagraphs.Count; i++)
                        {
                            Paragraph para = agencyParagraphs[i];
                            string agencyText = NormalizeVietnamese(para.Range.Text).Trim();
                            if (string.IsNullOrEmpty(agencyText)) continue;
                            CheckAgencySpelling(agencyText, para, errors);

                            bool isCurrentAgency = (i >= firstAgencyIdx);
                            if (isCurrentAgency)
                            {
                                if (para.Range.Font.Bold == 0)
                                {
                                    errors.Add(new ErrorInfo("HEADER", agencyText, "CQ02", "Tên cơ quan ban hành phải in đậm", "Chữ in hoa, đậm, đứng", agencyText, "Ô (1,1) Cơ quan", para.Range.Start, para.Range.End));
                                }
                                if (System.Text.RegularExpressions.Regex.IsMatch(agencyText, @"\p{Ll}"))
                                {
                                    errors.Add(new ErrorInfo("HEADER", agencyText, "CQ03_CASE", $"Tên cơ quan ban hành ('{agencyText}') phải viết IN HOA toàn bộ theo NĐ 30", agencyText.ToUpper(), agencyText, "Ô (1,1) Cơ quan", para.Range.Start, para.Range.End));
                                }
                                float currFont = GetEffectiveFontSize(para.Range, UserConfig.FontSize_ND30_AgencyName);
                                float expectedFont = UserConfig.FontSize_ND30_AgencyName;
                                if ((currFont < 11.5f || currFont > 13.5f) && Math.Abs(currFont - expectedFont) > 0.4f)
                                {
                                    errors.Add(new ErrorInfo("HEADER", agencyText, "G02", $"Cỡ chữ cơ quan ban hành sai (chuẩn {expectedFont:F0}pt)", $"{expectedFont:F0}pt", $"{currFont:0.#}pt", "Ô (1,1) Cơ quan", para.Range.Start, para.Range.End));
                                }
                            }
                            else
                            {
                                // A parent line must not be bold. Because wdUndefined is also
                                // non-zero, a partly bold parent line is reported too, unlike in
                                // the issuing-agency check.
                                if (para.Range.Font.Bold != 0)
                                {
                                    errors.Add(new ErrorInfo("HEADER", agencyText, "CQ01", "Tên cơ quan chủ quản không được in đậm (phải in thường, đứng)", "Chữ in hoa, đứng, không đậm", agencyText, "Ô (1,1) Cơ quan cấp trên", para.Range.Start, para.Range.End));
                                }
                                if (System.Text.RegularExpressions.Regex.IsMatch(agencyText, @"\p{Ll}"))
                                {
                                    errors.Add(new ErrorInfo("HEADER", agencyText, "CQ03_CASE", $"Tên cơ quan cấp trên ('{agencyText}') phải viết IN HOA toàn bộ theo NĐ 30", agencyText.ToUpper(), agencyText, "Ô (1,1) Cơ quan cấp trên", para.Range.Start, para.Range.End));
                                }
                                // Parent lines are measured against the separate parent-agency
                                // size, using the same 11.5–13.5pt band and 0.4pt tolerance.
                                float parentFont = UserConfig.FontSize_ND30_ParentAgency;
                                float currFont = GetEffectiveFontSize(para.Range, parentFont);
                                if (currFont < 11.5f || currFont > 13.5f)
                                {
                                    if (Math.Abs(currFont - parentFont) > 0.4f)
                                    {
                                        errors.Add(new ErrorInfo("HEADER", agencyText, "G01", $"Cỡ chữ cơ quan chủ quản sai (chuẩn {parentFont:F0}pt)", $"{parentFont:F0}pt", $"{currFont:0.#}pt", "Ô (1,1) Cơ quan cấp trên", para.Range.Start, para.Range.End));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Overload that reads the whole document text, using an empty string when it is null; any
        /// failure while reading yields false.
        /// </summary>
        public static bool IsCongVanDocument(Microsoft.Office.Interop.Word.Document doc)
        {
            try
            {
                return IsCongVanDocument(doc, doc.Content.Text ?? "");
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Works first by elimination and then by confirmation. Decision or resolution markers and
        /// type titles near the top rule the document out, and only after that can salutation or
        /// subject markers make the result true. Any exception returns false.
        /// </summary>
        public static bool IsCongVanDocument(Microsoft.Office.Interop.Word.Document doc, string docAllText)
        {
            try
            {
                if (string.IsNullOrEmpty(docAllText)) return false;

                // HARD BLOCK: Nếu có chữ "QUYẾT ĐỊNH:" hoặc "QUYẾT NGHỊ:" hoặc "Điều N:" ở bất kỳ đâu (100% là Quyết định/Nghị quyết), loại bỏ Công văn NGAY LẬP TỨC
                if (docAllText.IndexOf("QUYẾT ĐỊNH:", StringComparison.OrdinalIgnoreCase) >= 0 ||
                    docAllText.IndexOf("QUYẾT NGHỊ:", StringComparison.OrdinalIgnoreCase) >= 0 ||
                    System.Text.RegularExpressions.Regex.IsMatch(docAllText, @"\bĐiều\s+\d+[\.:]"))
                {
                    return false;
                }

                // Titles of other document types; a heading made of one of these means the
                // document is not a letter.
                string[] typeKeywords = new string[] { "QUYẾT ĐỊNH", "NGHỊ QUYẾT", "CHỈ THỊ", "QUY CHẾ", "QUY ĐỊNH", "THÔNG BÁO", "HƯỚNG DẪN", "CHƯƠNG TRÌNH", "KẾ HOẠCH", "PHƯƠNG ÁN", "ĐỀ ÁN", "DỰ ÁN", "BÁO CÁO", "BIÊN BẢN", "TỜ TRÌNH", "HỢP ĐỒNG", "CÔNG ĐIỆN", "GIẤY MỜI", "GIẤY GIỚI THIỆU", "GIẤY NGHỈ PHÉP", "GIẤY ỦY QUYỀN", "PHIẾU CHUYỂN", "PHIẾU GỬI", "PHIẾU BÁO", "THƯ CÔNG", "THÔNG TRI", "KẾT LUẬN", "BẢN SAO", "BẢN GHI NHỚ", "BẢN THỎA THUẬN", "BẢN CAM KẾT" };

                // Only the first 35 paragraphs are inspected. The counter rises before the table
                // test, so paragraphs inside tables use up that budget too.
                int pCount = 0;
                foreach (Paragraph p in doc.Paragraphs)
                {
                    pCount++;
                    if (pCount > 35) break;
                    try
                    {
                        // Paragraphs inside tables are skipped; if the table lookup throws, the
                        // paragraph is examined anyway.
                        if (p.Range.Tables.Count > 0) continue;
                    }
                    catch { }

                    string txt = NormalizeVietnamese(p.Range.Text).Trim().ToUpper();
                    if (string.IsNullOrEmpty(txt)) continue;

                    foreach (string kw in typeKeywords)
                    {
                        // A paragraph equal to a keyword, or starting with the keyword followed by
                        // a colon, is taken as a type title.
                        if (txt == kw || txt.StartsWith(kw + ":"))
                        {
                            return false;
                        }
                        // A longer line that starts with a keyword counts only when it does not
                        // read as a back-reference ('... NÀY', '... ĐÓ', '... TRÊN') or as a
                        // sentence about adoption or effect, and when it does not end with the
                        // './.' closing mark.
                        if (txt.StartsWith(kw + " ") && !txt.StartsWith(kw + " NÀY") && !txt.StartsWith(kw + " ĐÓ") && !txt.StartsWith(kw + " TRÊN") &&
                            !txt.EndsWith("./.") && !txt.EndsWith("./") && !txt.Contains("ĐÃ ĐƯỢC") && !txt.Contains("THÔNG QUA") && !txt.Contains("CÓ HIỆU LỰC") && !txt.Contains("KỂ TỪ NGÀY"))
                        {
                            // Such a line is then accepted as a title when it is short (at most 60
                            // characters past the keyword), bold or centred. Example: 'KẾ HOẠCH TỔ
                            // CHỨC HỘI NGHỊ' has 25 characters, within 8+60, so the document is
                            // rejected even if the line is plain and left-aligned.
                            if (txt.Length <= kw.Length + 60 || p.Range.Font.Bold != 0 || p.Alignment == WdParagraphAlignment.wdAlignParagraphCenter)
                            {
                                return false;
                            }
                        }
                    }
                }

                // Reached only when nothing above ruled the document out. A salutation or subject
                // marker anywhere in the text, matched case-insensitively, confirms a letter;
                // otherwise the result is false.
                if (docAllText.IndexOf("Kính gửi", StringComparison.OrdinalIgnoreCase) >= 0 ||
                    docAllText.IndexOf("Kính trình", StringComparison.OrdinalIgnoreCase) >= 0 ||
                    docAllText.IndexOf("V/v", StringComparison.OrdinalIgnoreCase) >= 0 ||
                    docAllText.IndexOf("Về việc", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return true;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// On false, canCuPart holds the input unchanged (or empty for null), delimiter is '\0' and
        /// restPart is empty. On true, all three come from the cleaned text.
        /// </summary>
        public static bool TrySplitCanCuParagraph(string text, out string canCuPart, out char delimiter, out string restPart)
        {
            canCuPart = text ?? "";
            delimiter = '\0';
            restPart = "";

            if (string.IsNullOrEmpty(text)) return false;

            // Carriage returns, line feeds and the \a cell-end mark found in Word table text are
            // removed first, so the offsets below refer to cleanText, not the input.
            string cleanText = NormalizeVietnamese(text).Replace("\r", "").Replace("\a", "").Replace("\n", "").Trim();
            if (!cleanText.StartsWith("Căn cứ", StringComparison.OrdinalIgnoreCase))
                return false;

            // Tìm dấu chấm hoặc chấm phẩy đầu tiên theo sau Căn cứ đi đến đoạn văn tiếp theo bắt đầu bằng từ chuẩn
            Match m = Regex.Match(cleanText, @"^(?<cancu>Căn cứ[\s\S]+?)(?<delim>[\.;])\s+(?<rest>(?:Sau khi|Để|Thực hiện|Theo đó|Nhằm|Xét|Nay|Công ty|Tổng công ty|Ban|Kính đề nghị|Đề nghị|Chúng tôi|[A-ZÀ-Ỹ][^\r\n]*[:]))", RegexOptions.IgnoreCase);
            if (m.Success)
            {
                string cancu = m.Groups["cancu"].Value.Trim();
                // A prefix ending in TP, GS or TS means the period belongs to that abbreviation.
                // The regex result is then dropped, and only the colon fallback below can still
                // split.
                if (!cancu.EndsWith("TP", StringComparison.OrdinalIgnoreCase) && 
                    !cancu.EndsWith("GS", StringComparison.OrdinalIgnoreCase) && 
                    !cancu.EndsWith("TS", StringComparison.OrdinalIgnoreCase))
                {
                    canCuPart = cancu;
                    delimiter = m.Groups["delim"].Value[0];
                    // The cancu group starts at index 0 because of the ^ anchor, and its untrimmed
                    // length is used, so the substring begins right after the delimiter.
                    restPart = cleanText.Substring(m.Groups["cancu"].Length + m.Groups["delim"].Length).Trim();
                    return true;
                }
            }

            // Xử lý trường hợp đoạn Căn cứ dính chung với dòng "Xét ... nhu cầu thực tế và yêu cầu nhiệm vụ :"
            if (cleanText.EndsWith(":"))
            {
                int lastSplitIdx = -1;
                char lastDelim = '\0';
                // The scan skips the final colon and stops at index 6, the length of 'Căn cứ'; a
                // delimiter right after 'TP' is passed over. Example: 'Căn cứ Luật A.Xét nhu cầu:'
                // has no space after the period, so the regex fails and the split falls at that
                // period.
                for (int i = cleanText.Length - 2; i >= 6; i--)
                {
                    if (cleanText[i] == '.' || cleanText[i] == ';')
                    {
                        if (i >= 2 && cleanText.Substring(i - 2, 2).Equals("TP", StringComparison.OrdinalIgnoreCase))
                            continue;
                        lastSplitIdx = i;
                        lastDelim = cleanText[i];
                        break;
                    }
                }

                // Any index found is at least 6, so this only tests whether a delimiter was found
                // at all.
                if (lastSplitIdx > 0)
                {
                    canCuPart = cleanText.Substring(0, lastSplitIdx).Trim();
                    delimiter = lastDelim;
                    restPart = cleanText.Substring(lastSplitIdx + 1).Trim();
                    return true;
                }
            }

            return false;
        }
    }
}
