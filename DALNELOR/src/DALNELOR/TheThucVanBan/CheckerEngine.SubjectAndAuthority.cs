/*
 * Checks a Word document against Vietnamese administrative formatting rules for the
 * signing-authority prefix, the font face and the subject line, and adds each finding as an
 * ErrorInfo to a list the caller supplies. Every method reads the live document through Word
 * interop. Each chooses between Party-standard rules and Decree 30 rules using
 * UserConfig.IsDangStandard or IsDangDocument. Each swallows any exception, so a failing check
 * ends quietly and keeps the findings it already added. The subject-line checks look at no more
 * than the first 35 paragraphs and stop at the first one that opens with 'v/v' or 'về việc'.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using System.Web;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;
using Extensibility;
using word = Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    public partial class CheckerEngine
    {

        /// <summary>
        /// Reports signing-authority prefixes (KT, TM, TL, TUQ, Q) written in the wrong form, with
        /// a corrected suggestion built from the matched prefix and the role words after it. Under
        /// Party rules it flags dotted forms, bare forms with no slash, and TUQ, then returns.
        /// Otherwise it flags slashed forms and then runs a line-by-line check of spacing and
        /// letter case.
        /// </summary>
        private static void CheckQuyenHanKy(Microsoft.Office.Interop.Word.Document doc, List<ErrorInfo> errors)
        {
            try
            {
                string content = "";
                // If reading the text through interop throws, the check runs on an empty string,
                // so no pattern matches and nothing is reported.
                try { content = doc.Content.Text ?? ""; } catch { }

                // Either the global setting or detection on this document selects Party rules, so
                // a Party document is judged by Party rules even when the setting is off.
                bool isDang = UserConfig.IsDangStandard || IsDangDocument(doc);
                
                if (isDang)
                {
                    // Chuẩn Đảng dùng gạch chéo: bắt dạng viết tắt dùng dấu chấm
                    MatchCollection mcDot = Regex.Matches(content, @"\b(KT|TM|TL)\.\s*([A-ZÀ-Ỹ]+(?:\s+[A-ZÀ-Ỹ]+)*)");
                    // The pattern has no IgnoreCase, so only uppercase prefixes and uppercase role
                    // words match; "KT. GIÁM ĐỐC" gives pref "KT" and role "GIÁM ĐỐC".
                    foreach (Match m in mcDot)
                    {
                        string pref = m.Groups[1].Value;
                        string role = m.Groups[2].Value;
                        // A char concatenated with a string gives a string, so "KT" becomes "K/T"
                        // and the suggestion reads "K/T GIÁM ĐỐC".
                        string suggest = pref[0] + "/" + pref[1];
                        errors.Add(new ErrorInfo("TEXT", m.Value, "D_KY02", "Quyền hạn ký sai định dạng (chuẩn Đảng quy định dùng gạch chéo '" + suggest + "' thay vì '" + pref + ".' theo Mục 7.1.1 HD 05)",
                                                  suggest + " " + role, m.Value, "", -1, -1));
                    }

                    // Bắt thiếu dấu gạch chéo (KT ĐỒNG CHÍ) trên chuẩn Đảng
                    MatchCollection mcNoDot = Regex.Matches(content, @"\b(KT|TM|TL)\s+([A-ZÀ-Ỹ]+(?:\s+[A-ZÀ-Ỹ]+)*)");
                    foreach (Match m in mcNoDot)
                    {
                        string pref = m.Groups[1].Value;
                        string role = m.Groups[2].Value;
                        int idx = m.Index;
                        // The pattern needs whitespace right after the bare prefix, as in "KT GIÁM
                        // ĐỐC". A match that directly follows a '/' character is not reported.
                        bool hasSlashBefore = (idx > 0 && content[idx - 1] == '/');
                        if (!hasSlashBefore)
                        {
                            string suggest = pref[0] + "/" + pref[1];
                            errors.Add(new ErrorInfo("TEXT", m.Value, "D_KY02", "Quyền hạn ký thiếu dấu gạch chéo '/' theo chuẩn Đảng ('" + suggest + "')",
                                                      suggest + " " + role, m.Value, "", -1, -1));
                        }
                    }

                    // Bắt "TUQ." trên chuẩn Đảng
                    MatchCollection mcTUQ = Regex.Matches(content, @"\bTUQ[\.\s]+([A-ZÀ-Ỹ]+(?:\s+[A-ZÀ-Ỹ]+)*)");
                    // Any TUQ followed by dots or spaces and then uppercase words is reported,
                    // with "T/L" plus the captured role words as the replacement.
                    foreach (Match m in mcTUQ)
                    {
                        errors.Add(new ErrorInfo("TEXT", m.Value, "D_KY02", "Văn bản Đảng không dùng 'TUQ.' (uỷ quyền ký sử dụng thừa lệnh 'T/L' theo Mục 7.1.1 HD 05)",
                                                  "T/L " + m.Groups[1].Value, m.Value, "", -1, -1));
                    }

                    // Returning here stops the Party branch from also running the Decree 30 slash
                    // check and the spacing scan below, whose suggestions use the dotted form.
                    return;
                }

                // Other standards (NĐ 30): Dùng dấu chấm (không dùng gạch chéo)
                MatchCollection mc1 = Regex.Matches(content, @"\b(K/T|T/M|T/L)\s*([A-ZÀ-Ỹ]+(?:\s+[A-ZÀ-Ỹ]+)*)");
                // Removing the slash and adding a dot turns "T/M ỦY BAN" into the suggestion "TM.
                // ỦY BAN". Because of \s*, a prefix joined directly to the role, such as "T/MỦY
                // BAN", also matches.
                foreach (Match m in mc1)
                {
                    string pref = m.Groups[1].Value;
                    string role = m.Groups[2].Value;
                    string suggest = pref.Replace("/", "") + ".";
                    errors.Add(new ErrorInfo("TEXT", m.Value, "KY02", "Quyền hạn ký sai quy định Nghị định 30 (phải dùng dấu chấm '" + suggest + "', không dùng gạch chéo '" + pref + "')",
                                              suggest + " " + role, m.Value, "", -1, -1));
                }

                // Tránh lỗi gạch chéo bị kiểm tra nặng nếu không có nội dung
                if (content.IndexOf("KT.", StringComparison.OrdinalIgnoreCase) < 0 &&
                    content.IndexOf("TL.", StringComparison.OrdinalIgnoreCase) < 0 &&
                    content.IndexOf("TM.", StringComparison.OrdinalIgnoreCase) < 0 &&
                    content.IndexOf("TUQ.", StringComparison.OrdinalIgnoreCase) < 0 &&
                    content.IndexOf("Q.", StringComparison.OrdinalIgnoreCase) < 0 &&
                    content.IndexOf("KT ", StringComparison.OrdinalIgnoreCase) < 0 &&
                    content.IndexOf("TL ", StringComparison.OrdinalIgnoreCase) < 0 &&
                    content.IndexOf("TM ", StringComparison.OrdinalIgnoreCase) < 0 &&
                    content.IndexOf("TUQ ", StringComparison.OrdinalIgnoreCase) < 0)
                {
                    // This point is reached only when none of the listed marker substrings occurs
                    // anywhere in the text. The comparison ignores case, so a lowercase "kt."
                    // still lets the scan below run.
                    return;
                }

                // rW matches one or more Vietnamese letters in either case. Role words in the
                // patterns below can therefore be mixed or lowercase, unlike the uppercase-only
                // patterns above.
                string rW = "[A-ZÀÁẢÃẠĂẮẰẲẴẶÂẤẦẨẪẬĐÈÉẺẼẸÊẾỀỂỄỆÌÍỈĨỊÒÓỎÕỌÔỐỒỔỖỘƠỚỜỞỠỢÙÚỦŨỤƯỨỪỬỮỰỲÝỶỸỴa-zàáảãạăắằẳẵặâấầẩẫậđèéẻẽẹêếềểễệìíỉĩịòóỏõọôốồổỗộơớờởỡợùúủũụưứừửữựỳýỷỹỵ]+";
                // pChucVu lists position titles. The Q. pattern and the missing-dot pattern need
                // one of these titles right after the prefix, so "KT GIÁM ĐỐC" is reported but
                // "KT" followed by an arbitrary word is not. The \s* inside the titles also
                // accepts joined forms such as "GIÁMĐỐC".
                string pChucVu = @"(?:GIÁM\s*ĐỐC|TỔNG\s*GIÁM\s*ĐỐC|TRƯỞNG\s*PHÒNG|PHÓ\s*GIÁM\s*ĐỐC|CHỦ\s*TỊCH|TRƯỞNG\s*BAN|PHÓ\s*BAN|HỘI\s*ĐỒNG|ỦY\s*BAN|BAN\s*GIÁM\s*ĐỐC|CỤC\s*TRƯỞNG|CHI\s*CỤC\s*TRƯỞNG|HIỆU\s*TRƯỞNG|ĐỘI\s*TRƯỞNG)";

                // Matches a dot followed directly by a letter, as in "TL.CHÁNH VĂN PHÒNG".
                Regex rxStick = new Regex(@"\b(KT|TM|TL|TUQ)\.(" + rW + @"(?:\s+" + rW + @")*)");
                Regex rxStickQ = new Regex(@"\b(Q)\.(" + pChucVu + @"(?:\s+" + rW + @")*)");
                // Matches whitespace before the dot, as in "TM .ỦY BAN" or "TM . ỦY BAN".
                Regex rxSpaceBefore = new Regex(@"\b(KT|TM|TL|TUQ)\s+\.\s*(" + rW + @"(?:\s+" + rW + @")*)");
                // Matches two or more whitespace characters after the dot, as in "KT.  GIÁM ĐỐC".
                Regex rxMultiSpace = new Regex(@"\b(KT|TM|TL|TUQ|Q)\.\s{2,}(" + rW + @"(?:\s+" + rW + @")*)");
                // Lists the lowercase and title-case spellings one by one, because the prefix
                // group is uppercased later when the suggestion is built.
                Regex rxLowercase = new Regex(@"\b(kt|Kt|tm|Tm|tl|Tl|tuq|Tuq|q)\.\s*(" + rW + @"(?:\s+" + rW + @")*)");
                // Matches a bare prefix followed by a listed title, as in "TL CHÁNH VĂN PHÒNG"
                // only when the title is in pChucVu.
                Regex rxMissingDot = new Regex(@"\b(KT|TM|TL|TUQ)\s+(" + pChucVu + @"(?:\s+" + rW + @")*)");

                // One set is shared by all six patterns and all lines. Trimmed match text that was
                // already reported is skipped, so text caught by two patterns is reported once,
                // under the first pattern in the call order below.
                HashSet<string> seen = new HashSet<string>();

                Action<string, string> ScanRoleText = delegate(string rawText, string loc)
                {
                    if (string.IsNullOrEmpty(rawText)) return;
                    
                    // The text is split on carriage return, line feed and the bell character that
                    // Word uses to end table cells. Each cell line is then checked on its own, and
                    // no pattern can match across lines.
                    string[] lines = rawText.Split(new char[] { '\r', '\n', '\u0007' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string ln in lines)
                    {
                        string lineStr = ln.Trim();
                        if (string.IsNullOrEmpty(lineStr)) continue;

                        // Lọc bỏ dòng lưu dưới chữ ký
                        if (lineStr.StartsWith("-") || lineStr.StartsWith("–") || 
                            lineStr.Contains("Lưu: VT") || lineStr.Contains("Lưu : VT") ||
                            lineStr.Contains("Lưu:VT") || lineStr.Contains("Độc lập - Tự do - Hạnh phúc"))
                        {
                            // Lines that start with a hyphen or an en dash are skipped. So are
                            // lines holding the 'Lưu: VT' filing note in any of its three
                            // spacings, and the national motto line.
                            continue;
                        }

                        // This delegate is created again for each line and reads the current
                        // lineStr, together with the shared seen set, errors list and loc label.
                        Action<Regex, string, bool> ScanRegex = delegate(Regex rx, string desc, bool isQ)
                        {
                            foreach (Match m in rx.Matches(lineStr))
                            {
                                string val = m.Value.Trim();
                                if (seen.Contains(val)) continue;
                                seen.Add(val);

                                // Other prefixes are uppercased, so "kt." gives "KT". For the Q
                                // pattern, isQ fixes the prefix to "Q".
                                string pref = isQ ? "Q" : m.Groups[1].Value.ToUpper();
                                string role = (isQ ? m.Groups[2].Value : m.Groups[2].Value).Trim();
                                // The suggestion always has exactly one space after the dot, so
                                // "KT.GIÁM ĐỐC" becomes "KT. GIÁM ĐỐC".
                                string suggested = pref + ". " + role;
                                
                                errors.Add(new ErrorInfo("TEXT", val, "KY09", desc, suggested, val, loc, -1, -1));
                            }
                        };

                        ScanRegex(rxStick, "Quyền hạn ký dính liền chức vụ (thiếu dấu cách sau '.')", false);
                        ScanRegex(rxStickQ, "Quyền hạn ký dính liền chức vụ (thiếu dấu cách sau '.')", true);
                        ScanRegex(rxSpaceBefore, "Quyền hạn ký có khoảng trắng trước dấu '.'", false);
                        ScanRegex(rxMultiSpace, "Quyền hạn ký có nhiều hơn 1 dấu cách sau '.'", false);
                        ScanRegex(rxLowercase, "Quyền hạn ký viết thường (phải in hoa)", false);
                        ScanRegex(rxMissingDot, "Quyền hạn ký thiếu dấu '.' sau chữ viết tắt", false);
                    }
                };

                // The whole document text is scanned, and every finding from this scan carries
                // "Khối chữ ký" as its location label.
                ScanRoleText(content, "Khối chữ ký");
            }
            catch { }
        }

        /// <summary>
        /// Reports at most one font finding. It first tests the whole content, then walks
        /// paragraphs and reports the first qualifying one set in a font whose name lacks "times".
        /// </summary>
        private static void CheckAllFontTimesNewRoman(Microsoft.Office.Interop.Word.Document doc, List<ErrorInfo> errors)
        {
            try
            {
                // Kiểm tra font theo Document Default Font theo Mục 3.1 HD 05 (mặc định Times New Roman)
                try
                {
                    // Word returns an empty name when a range mixes fonts. This early exit
                    // therefore happens only when all content uses a single font whose name
                    // contains "times", ignoring case.
                    string docFont = doc.Content.Font.Name;
                    if (!string.IsNullOrEmpty(docFont) && docFont.IndexOf("times", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        return; // Đạt chuẩn TNR, bỏ qua quét chi tiết từng paragraph
                    }
                }
                catch { }

                // The position from GetSummaryTableStart marks where the per-paragraph scan stops
                // reporting.
                int tableStart = GetSummaryTableStart(doc);
                foreach (Paragraph p in doc.Paragraphs)
                {
                    try
                    {
                        // A paragraph that mixes fonts also gives an empty name and is passed
                        // over, so only paragraphs set entirely in one non-Times font are
                        // reported.
                        string fName = p.Range.Font.Name;
                        if (!string.IsNullOrEmpty(fName) && fName.IndexOf("times", StringComparison.OrdinalIgnoreCase) < 0)
                        {
                            Range r = p.Range;
                            // When tableStart is positive, paragraphs starting ten characters
                            // before it or later are skipped. With tableStart 500, a paragraph
                            // starting at 490 is ignored and one at 489 is checked. A value of 0
                            // or less turns this off.
                            if (tableStart > 0 && r.Start >= tableStart - 10)
                            {
                                continue;
                            }

                            string rawText = r.Text;
                            // A paragraph whose trimmed text is two characters or fewer, such as a
                            // bare paragraph mark, cannot be the reported example.
                            if (string.IsNullOrEmpty(rawText) || rawText.Trim().Length <= 2)
                            {
                                continue;
                            }

                            string normText = NormalizeVietnamese(rawText);
                            // The first 20 characters of the normalized text identify the
                            // paragraph. The expected value is Times New Roman and the found value
                            // is the actual font name.
                            errors.Add(new ErrorInfo("TEXT", normText.Length > 20 ? normText.Substring(0, 20) : normText, "F01",
                                                      "Font chữ không phải Times New Roman",
                                                      "Times New Roman", fName, "", -1, -1));
                            // Stopping after the first finding means a document with many
                            // non-Times paragraphs gets one F01 entry.
                            break; // Chỉ cần báo 1 lỗi tiêu biểu
                        }
                    }
                    catch { }
                }
            }
            catch { }
        }



        /// <summary>
        /// Applies Party rules to the subject line. The first paragraph among the first 35 that
        /// opens with 'v/v' or 'về việc' is checked for the abbreviation, a size of about 12pt,
        /// italic, not bold, and no closing dot.
        /// </summary>
        private static void CheckTrichYeu_Dang(Microsoft.Office.Interop.Word.Document doc, List<ErrorInfo> errors, string docAllText)
        {
            try
            {
                if (string.IsNullOrEmpty(docAllText)) return;
                
                // Both markers are tested case-insensitively on the whole text. If neither is
                // present, the paragraph walk is skipped entirely.
                bool hasVv = (docAllText.IndexOf("v/v", StringComparison.OrdinalIgnoreCase) >= 0 || docAllText.IndexOf("về việc", StringComparison.OrdinalIgnoreCase) >= 0);
                if (!hasVv) return;

                int paraCount = 0;
                foreach (Paragraph p in doc.Paragraphs)
                {
                    paraCount++;
                    // paraCount is increased before the test, so paragraphs 1 through 35 are
                    // examined.
                    if (paraCount > 35) break;

                    string pTextFull = NormalizeVietnamese(p.Range.Text).Trim();
                    if (string.IsNullOrEmpty(pTextFull)) continue;

                    string lowerP = pTextFull.ToLower();
                    // Because the text is lowercased first, "V/V", "V/v" and "v/v" all qualify,
                    // and only the first qualifying paragraph is handled.
                    if (lowerP.StartsWith("v/v") || lowerP.StartsWith("về việc"))
                    {
                        // 1. Bắt ĐẠNG V/v (Theo chuẩn Đảng phải viết: về việc...)
                        if (lowerP.StartsWith("v/v"))
                        {
                            errors.Add(new ErrorInfo("TEXT",
                                pTextFull.Length > 25 ? pTextFull.Substring(0, 25) : pTextFull,
                                "D_CV01", "Trích yếu công văn Đảng phải bắt đầu bằng 'về việc...', không được viết tắt 'V/v'",
                                "về việc...", pTextFull, "", -1, -1));
                        }

                        // 2. Kiểm tra cỡ chữ chuẩn Đảng 12pt nghiêng
                        float sz = GetEffectiveFontSize(p.Range, 12f);
                        // Sizes from 11.5 through 12.5 pass, with 12 given as
                        // GetEffectiveFontSize's fallback argument. A 13pt subject is reported
                        // with found value "13pt".
                        if (sz < 11.5f || sz > 12.5f)
                        {
                            errors.Add(new ErrorInfo("TEXT", pTextFull.Length > 25 ? pTextFull.Substring(0, 25) : pTextFull, "D_CV02",
                                                      "Trích yếu công văn Đảng phải cỡ chữ 12pt (chuẩn: 12pt nghiêng)",
                                                      "12pt", string.Format("{0:0.#}pt", sz), "", -1, -1));
                        }

                        // Word gives 0 for upright, -1 for italic and a separate undefined value
                        // for mixed formatting, so this fires only when the paragraph is upright
                        // throughout.
                        if (p.Range.Font.Italic == 0)
                        {
                            errors.Add(new ErrorInfo("TEXT", pTextFull.Length > 25 ? pTextFull.Substring(0, 25) : pTextFull, "D_CV02",
                                                      "Trích yếu công văn Đảng phải in nghiêng",
                                                      "In nghiêng", "In đứng", "", -1, -1));
                        }

                        // Testing for non-zero also treats the mixed-formatting value as bold, so
                        // partly bold text is reported.
                        if (p.Range.Font.Bold != 0)
                        {
                            errors.Add(new ErrorInfo("TEXT", pTextFull.Length > 25 ? pTextFull.Substring(0, 25) : pTextFull, "D_CV02",
                                                      "Trích yếu công văn Đảng không được in đậm (phải in thường nghiêng)",
                                                      "Không đậm", "Bị in đậm", "", -1, -1));
                        }

                        // 3. Trích yếu Đảng không có dấu chấm cuối câu
                        if (pTextFull.EndsWith("."))
                        {
                            // For a closing dot, the last 25 characters are shown so that the dot
                            // can be seen.
                            string displayP = pTextFull.Length > 25 ? pTextFull.Substring(pTextFull.Length - 25) : pTextFull;
                            errors.Add(new ErrorInfo("TEXT", displayP, "D_CV03",
                                                      "Trích yếu công văn không được có dấu chấm cuối câu",
                                                      "Không có dấu chấm ở cuối", displayP, "", -1, -1));
                        }

                        // Only the first subject paragraph is judged, whether or not faults were
                        // found in it.
                        break;
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Checks the subject line of an administrative letter. Documents with no 'v/v' or 'về
        /// việc' marker, introduction letters, and documents IsCongVanDocument rejects are skipped.
        /// The first qualifying paragraph among the first 35 is checked for the spelling of V/v, a
        /// closing dot, the case after V/v, and whether a document-type heading lies above it. If
        /// there is no heading, it is checked for cell column, font size, bold and italic under
        /// Party or Decree 30 rules.
        /// </summary>
        private static void CheckTrichYeu(Microsoft.Office.Interop.Word.Document doc, List<ErrorInfo> errors, string docAllText)
        {
            try
            {
                if (string.IsNullOrEmpty(docAllText)) return;
                
                bool hasVv = (docAllText.IndexOf("v/v", StringComparison.OrdinalIgnoreCase) >= 0 || docAllText.IndexOf("về việc", StringComparison.OrdinalIgnoreCase) >= 0);
                if (!hasVv) return;

                // Bỏ qua nếu tài liệu là Giấy giới thiệu
                if (docAllText.ToUpper().Contains("GIẤY GIỚI THIỆU")) return;

                // Bỏ qua nếu tài liệu không phải là Công văn hành chính (Ví dụ Công điện, Quyết định, Nghị quyết...)
                if (!IsCongVanDocument(doc, docAllText)) return;

                int paraCount = 0;
                foreach (Paragraph p in doc.Paragraphs)
                {
                    paraCount++;
                    if (paraCount > 35) break;

                    string pTextFull = NormalizeVietnamese(p.Range.Text).Trim();
                    if (string.IsNullOrEmpty(pTextFull)) continue;

                    string lowerP = pTextFull.ToLower();
                    if (lowerP.StartsWith("v/v") || lowerP.StartsWith("về việc"))
                    {
                        // 0. Kiểm tra định dạng v/v sai (phải viết V/v)
                        if (pTextFull.StartsWith("v/v"))
                        {
                            // Case matters here: a subject opening with lowercase "v/v" or
                            // all-caps "V/V" is reported, while "V/v" and either spelling of "về
                            // việc" pass.
                            errors.Add(new ErrorInfo("TEXT", 
                                pTextFull.Length > 25 ? pTextFull.Substring(0, 25) : pTextFull, 
                                "VV01", "Trích yếu sai định dạng 'v/v' (chữ V đầu phải viết hoa)", 
                                "V/v", pTextFull, "", -1, -1));
                        }
                        else if (pTextFull.StartsWith("V/V"))
                        {
                            errors.Add(new ErrorInfo("TEXT", 
                                pTextFull.Length > 25 ? pTextFull.Substring(0, 25) : pTextFull, 
                                "VV01", "Trích yếu sai định dạng 'V/V' (chữ v sau phải viết thường)", 
                                "V/v", pTextFull, "", -1, -1));
                        }

                        // 3. Trích yếu theo Điều 9 QĐ 739: KHÔNG dùng dấu chấm cuối câu (viết tắt v/v)
                        if (pTextFull.EndsWith("."))
                        {
                            // The last 25 characters are shown so that the closing dot is visible
                            // in the report.
                            string displayP = pTextFull.Length > 25 ? pTextFull.Substring(pTextFull.Length - 25) : pTextFull;
                            errors.Add(new ErrorInfo("TEXT", displayP, "VV03",
                                                      "Trích yếu không được có dấu chấm cuối câu",
                                                      "Không có dấu chấm ở cuối (Điều 9 QĐ 739)", displayP, "", -1, -1));
                        }

                        // 4. Đảm bảo chữ cái đầu sau 'v/v' viết thường (trừ tên cơ quan/tên riêng)
                        {
                            // contentKey is filled only for the exact spellings "V/v" (3
                            // characters) or "Về việc" (7 characters). Other spellings leave it
                            // empty, so VV04 is never raised for them.
                            string contentKey = "";
                            if (pTextFull.StartsWith("V/v"))
                                contentKey = pTextFull.Substring(3).Trim();
                            else if (pTextFull.StartsWith("Về việc"))
                                contentKey = pTextFull.Substring(7).Trim();

                            // A colon after the marker is removed, so "V/v: Tổ chức" and "V/v Tổ
                            // chức" both give "Tổ chức".
                            if (contentKey.StartsWith(":"))
                                contentKey = contentKey.Substring(1).Trim();

                            if (!string.IsNullOrEmpty(contentKey))
                            {
                                char firstCharOfContent = contentKey[0];
                                // Only an uppercase first letter can trigger VV04. "tổ chức hội
                                // nghị" passes at once.
                                if (char.IsUpper(firstCharOfContent))
                                {
                                    // Prefixes are compared ignoring case. "Quyết định" matches
                                    // "Quy" and is accepted, but "Tổ chức hội nghị" matches
                                    // nothing and is reported, since "Tổ" does not start with
                                    // "Tổng".
                                    string[] exceptions = new string[] { "Sở", "Công ty", "Ban", "UBND", "Bộ", "Tổng", "Quy", "Quyết", "Thông", "Chỉ", "Nghị", "EVN", "DALNELOR", "Hội đồng" };
                                    bool isException = false;
                                    foreach (string ex in exceptions)
                                    {
                                        if (contentKey.StartsWith(ex, StringComparison.OrdinalIgnoreCase))
                                        {
                                            isException = true;
                                            break;
                                        }
                                    }

                                    if (!isException)
                                    {
                                        errors.Add(new ErrorInfo("TEXT", contentKey.Length > 20 ? contentKey.Substring(0, 20) : contentKey,
                                                                  "VV04", "Sau 'V/v' chữ cái đầu phải viết thường (trừ tên riêng/cơ quan)",
                                                                  "Viết thường sau V/v (Điều 9)", contentKey.Length > 20 ? contentKey.Substring(0, 20) : contentKey, "", -1, -1));
                                    }
                                }
                            }
                        }

                        // 5. Kiểm tra dòng tên văn bản phía trên
                        bool foundLoaiVB = false;
                        // Document-type names whose heading, when found above the subject,
                        // switches the check to the bold-and-upright rule.
                        string[] loaiVBs = new string[] { "QUYẾT ĐỊNH", "NGHỊ QUYẾT", "CHỈ THỊ", "QUY CHẾ", "QUY ĐỊNH", "THÔNG BÁO", "HƯỚNG DẪN", "CHƯƠNG TRÌNH", "KẾ HOẠCH", "PHƯƠNG ÁN", "ĐỀ ÁN", "DỰ ÁN", "BÁO CÁO", "BIÊN BẢN", "TỜ TRÌNH", "HỢP ĐỒNG", "CÔNG ĐIỆN", "GIẤY MỜI" };
                        // Word collections start at 1, and the current paragraph is number
                        // paraCount, so this loop reads only the paragraphs above it.
                        for (int k = 1; k < paraCount; k++)
                        {
                            try
                            {
                                Paragraph pPrev = doc.Paragraphs[k];
                                string prevText = NormalizeVietnamese(pPrev.Range.Text).Trim().ToUpper();
                                foreach (string lvb in loaiVBs)
                                {
                                    // A heading qualifies when its uppercased text equals a type
                                    // name or starts with that name followed by a colon, such as
                                    // "QUYẾT ĐỊNH:".
                                    if (prevText == lvb || prevText.StartsWith(lvb + ":"))
                                    {
                                        foundLoaiVB = true;
                                        break;
                                    }
                                }
                                if (foundLoaiVB) break;
                            }
                            catch { }
                        }

                        if (foundLoaiVB)
                        {
                            // The bold rule uses a Party code or a Decree 30 code, chosen by the
                            // same setting-or-detection test used elsewhere.
                            if (p.Range.Font.Bold == 0)
                            {
                                errors.Add(new ErrorInfo("TEXT", pTextFull.Length > 25 ? pTextFull.Substring(0, 25) : pTextFull, 
                                    UserConfig.IsDangStandard || IsDangDocument(doc) ? "D_TY01" : "TL05", 
                                    "Trích yếu văn bản có tên loại phải in đậm", "In đậm (Bold)", "Không in đậm", "", -1, -1));
                            }
                            if (p.Range.Font.Italic != 0)
                            {
                                errors.Add(new ErrorInfo("TEXT", pTextFull.Length > 25 ? pTextFull.Substring(0, 25) : pTextFull, "TL06", 
                                    "Trích yếu văn bản có tên loại phải in đứng (không in nghiêng)", "In đứng", "In nghiêng", "", -1, -1));
                            }
                            // Leaving the loop here means a subject under a type heading is never
                            // given the cell-column, size or italic checks below.
                            break;
                        }

                        // 5.1 Vị trí ô Trích yếu (Cột 1 bên trái dưới Số văn bản, không được đặt ở cột 2 bên phải)
                        if (p.Range.Tables.Count > 0)
                        {
                            try
                            {
                                // The paragraph's first cell gives the column. A subject placed in
                                // column 2 or later is reported with its actual column number.
                                Microsoft.Office.Interop.Word.Cell c = p.Range.Cells[1];
                                if (c.ColumnIndex > 1)
                                {
                                    errors.Add(new ErrorInfo("TEXT", pTextFull.Length > 30 ? pTextFull.Substring(0, 30) : pTextFull,
                                        "VV05", "Trích yếu công văn phải nằm ở ô cột bên trái dưới Số văn bản, không được đặt ở cột bên phải",
                                        "Nằm ở cột 1 (bên trái) dưới Số văn bản", string.Format("Nằm ở Cột {0}", c.ColumnIndex), "", -1, -1));
                                }
                            }
                            catch { }
                        }

                        // 6. Kiểm tra cỡ chữ Trích yếu (Dành cho văn bản hành chính/ND 30; Chuẩn Đảng xử lý riêng 12pt)
                        if (UserConfig.IsDangStandard || IsDangDocument(doc))
                        {
                            // Party rules allow 11.5 through 12.5pt. Any failure to read the range
                            // is caught by the outer handler, which ends the whole check.
                            float sz = GetEffectiveFontSize(p.Range, 12f);
                            if (Math.Abs(sz - 12f) > 0.5f)
                            {
                                errors.Add(new ErrorInfo("TEXT", pTextFull.Length > 25 ? pTextFull.Substring(0, 25) : pTextFull, "D_CV01", "Cỡ chữ trích yếu công văn Đảng chưa chuẩn (phải 12pt)",
                                                          "12pt", string.Format("{0:0.#}pt", sz), "", -1, -1));
                            }

                            if (p.Range.Font.Bold != 0)
                            {
                                errors.Add(new ErrorInfo("TEXT", pTextFull.Length > 25 ? pTextFull.Substring(0, 25) : pTextFull, "D_CV03",
                                                          "Trích yếu công văn Đảng không được in đậm (phải in nghiêng, không đậm)",
                                                          "Không đậm", "Bị in đậm", "", -1, -1));
                            }

                            if (p.Range.Font.Italic == 0)
                            {
                                errors.Add(new ErrorInfo("TEXT", pTextFull.Length > 25 ? pTextFull.Substring(0, 25) : pTextFull, "D_CV02",
                                                          "Trích yếu công văn Đảng phải in nghiêng",
                                                          "In nghiêng (12pt)", "In đứng", "", -1, -1));
                            }
                        }
                        else
                        {
                            // A configured size of 0 or less falls back to 12pt.
                            float expectedSzTy = UserConfig.FontSize_ND30_Subject > 0 ? UserConfig.FontSize_ND30_Subject : 12f;
                            
                            float sz = GetEffectiveFontSize(p.Range, expectedSzTy);
                            // The tolerance here is 0.4. With an expected 13pt, a measured 12.5
                            // differs by 0.5 and is reported, while 13.3 differs by 0.3 and
                            // passes.
                            if (Math.Abs(sz - expectedSzTy) > 0.4f)
                            {
                                errors.Add(new ErrorInfo("TEXT", pTextFull.Length > 25 ? pTextFull.Substring(0, 25) : pTextFull, "VV02", string.Format("Cỡ chữ trích yếu công văn chưa chuẩn (phải {0:0.#}pt theo NĐ 30)", expectedSzTy),
                                                          string.Format("{0:0.#}pt", expectedSzTy), string.Format("{0:0.#}pt", sz), "", -1, -1));
                            }

                            if (p.Range.Font.Bold != 0)
                            {
                                errors.Add(new ErrorInfo("TEXT", pTextFull.Length > 25 ? pTextFull.Substring(0, 25) : pTextFull, "VV02",
                                                          "Trích yếu công văn không được in đậm (phải in đứng, không đậm)",
                                                          "Không đậm", "Bị in đậm", "", -1, -1));
                            }
                            // Italic is judged by IsParagraphInvalidItalic rather than by the raw
                            // Italic value, unlike the Party branch above.
                            if (IsParagraphInvalidItalic(p))
                            {
                                errors.Add(new ErrorInfo("TEXT", pTextFull.Length > 25 ? pTextFull.Substring(0, 25) : pTextFull, "VV02",
                                                          "Trích yếu công văn không được in nghiêng (phải in đứng)",
                                                          "Không nghiêng (in đứng)", "Bị in nghiêng", "", -1, -1));
                            }
                        }
                        // Only the first subject paragraph is judged; later paragraphs starting
                        // with V/v are not examined.
                        break;
                    }
                }
            }
            catch { }
        }
    }
}
