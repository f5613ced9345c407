/*
 * Classifies a Word document by its type title and checks that title and the parts each type must
 * or must not have, appending an ErrorInfo to the caller's list for every breach. A cheap
 * substring gate on docAllText runs first. The first 35 paragraphs are then searched for a title
 * paragraph, whose format is checked and whose index goes to CheckTrichYeuVaDuongKe; when none is
 * found, the type is guessed from the number symbol. A per-type block then scans the whole
 * uppercased text, and decisions get a further paragraph pass over articles, clauses and spacing.
 * UserConfig.IsDangStandard switches patterns, size windows and codes between two rule sets.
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
        /// Takes the open Word document, the shared error list it appends to, and docAllText. Every
        /// whole-text search here reads docAllText rather than the document, while the paragraph
        /// checks read doc directly, so both must describe the same document. Nothing is returned:
        /// results exist only as entries added to errors, and nothing is ever removed from that
        /// list.
        /// </summary>
        private static void CheckTheLoaiVaQuyetDinh(Document doc, List<ErrorInfo> errors, string docAllText)
        {
            // Every step sits inside this try. Its empty catch means any exception from Word
            // interop or a helper ends the remaining checks without a report, and entries appended
            // before the throw stay in errors.
            try
            {
                // Null or empty text means nothing can be classified, so the method returns
                // without adding any error.
                if (string.IsNullOrEmpty(docAllText))
                    return;

                // Chỉ kiểm tra khi văn bản có chứa tên loại hoặc ký hiệu của một loại văn bản hành chính.
                bool isQD_doc = docAllText.IndexOf("QUYẾT ĐỊNH", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                docAllText.IndexOf("TỜ TRÌNH", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                docAllText.IndexOf("BÁO CÁO", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                docAllText.IndexOf("THÔNG BÁO", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                docAllText.IndexOf("CHỈ THỊ", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                docAllText.IndexOf("KẾ HOẠCH", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                docAllText.IndexOf("PHƯƠNG ÁN", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                docAllText.IndexOf("BIÊN BẢN", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                docAllText.IndexOf("QUY CHẾ", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                docAllText.IndexOf("QUY ĐỊNH", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                docAllText.IndexOf("HƯỚNG DẪN", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                docAllText.IndexOf("CHƯƠNG TRÌNH", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                docAllText.IndexOf("ĐỀ ÁN", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                docAllText.IndexOf("DỰ ÁN", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                docAllText.IndexOf("CÔNG ĐIỆN", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                docAllText.IndexOf("GIẤY MỜI", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                docAllText.IndexOf("GIẤY GIỚI THIỆU", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                docAllText.IndexOf("GIẤY NGHỈ PHÉP", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                docAllText.IndexOf("/GM-", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                docAllText.IndexOf("/CĐ-", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                docAllText.IndexOf("/GGT-", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                docAllText.IndexOf("/BB-", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                docAllText.IndexOf("/BC-", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                docAllText.IndexOf("/TTR-", StringComparison.OrdinalIgnoreCase) >= 0;

                // The method runs no check unless one of the words or symbol fragments above
                // appears somewhere in the text. The match is a plain substring test, so a type
                // word inside ordinary body text is enough to pass. A title missing from this
                // list, such as NGHỊ QUYẾT or KẾT LUẬN, stops here even though the paragraph loop
                // below would recognise it.
                if (!isQD_doc) return;

                // Only the QUYẾT ĐỊNH title branch sets isQD, and only isQD enables section 2.
                // currentDocType stays empty until a title or symbol names a type; while it is
                // empty, the per-type block is skipped.
                bool isQD = false;
                string currentDocType = "";

                // 1. Kiểm định tên loại & Trích yếu ở 35 đoạn đầu
                List<Paragraph> topParagraphs = new List<Paragraph>();
                // Word paragraphs are copied into a list, stopping after the 35th. The title
                // search below can then index them and pass the found position to
                // CheckTrichYeuVaDuongKe along with the same list.
                int pCount = 0;
                foreach (Paragraph p in doc.Paragraphs)
                {
                    topParagraphs.Add(p);
                    pCount++;
                    if (pCount >= 35) break;
                }

                for (int i = 0; i < topParagraphs.Count; i++)
                {
                    Paragraph p = topParagraphs[i];
                    // Each paragraph's text goes through NormalizeVietnamese and is trimmed before
                    // any comparison, and paragraphs that end up empty are skipped. ptUpper is the
                    // uppercase copy used for matching, so a title typed in lowercase still
                    // matches and can be reported.
                    string pt = NormalizeVietnamese(p.Range.Text).Trim();
                    if (string.IsNullOrEmpty(pt)) continue;
                    string ptUpper = pt.ToUpper();

                    // A decision title is a paragraph that is exactly QUYẾT ĐỊNH or continues
                    // after a space, e.g. 'QUYẾT ĐỊNH VỀ VIỆC ...'. The command line 'QUYẾT ĐỊNH:'
                    // fails both tests because a colon follows directly. It is therefore never
                    // taken as the title; it falls to the branch below and matches none of its
                    // names.
                    if (ptUpper == "QUYẾT ĐỊNH" || (ptUpper.StartsWith("QUYẾT ĐỊNH ") && !ptUpper.StartsWith("QUYẾT ĐỊNH:")))
                    {
                        isQD = true;
                        currentDocType = "QUYẾT ĐỊNH";

                        // Quyết định: Căn giữa, in đậm
                        if (p.Alignment != WdParagraphAlignment.wdAlignParagraphCenter)
                        {
                            // Errors in this method pass -1 for both trailing offsets. The
                            // article, clause and QD12 checks in section 2 are the exceptions:
                            // they pass the real character offsets of the text they flag.
                            errors.Add(new ErrorInfo("TEXT", "QUYẾT ĐỊNH", UserConfig.IsDangStandard ? "D_TL01" : "QD05", "Tên loại 'QUYẾT ĐỊNH' phải căn giữa", "Căn giữa (Center)", "Không căn giữa", "", -1, -1));
                        }
                        // Word reports Font.Bold as 0 only when no character in the range is bold.
                        // A fully bold range gives -1 and a mixed range gives wdUndefined, so a
                        // title bold in only some words passes this test.
                        if (p.Range.Font.Bold == 0)
                        {
                            errors.Add(new ErrorInfo("TEXT", "QUYẾT ĐỊNH", UserConfig.IsDangStandard ? "D_TL01" : "QD05", "Tên loại 'QUYẾT ĐỊNH' phải in đậm", "In đậm (Bold)", "Không in đậm", "", -1, -1));
                        }
                        // Cỡ chữ
                        float size = GetEffectiveFontSize(p.Range, 14f);
                        // Each size window allows half a point on either side. Under the Đảng
                        // rules 15 and 16 pass while 14 or 17 fail; otherwise 13 and 14 pass while
                        // 12 or 15 fail. A size of exactly 14.5 passes both windows, because each
                        // edge is tested with a strict comparison.
                        if (UserConfig.IsDangStandard)
                        {
                            if (size < 14.5f || size > 16.5f)
                            {
                                errors.Add(new ErrorInfo("TEXT", "QUYẾT ĐỊNH", "D_TL01", "Cỡ chữ tên loại văn bản Đảng phải 15-16pt in hoa đứng đậm", "15 - 16pt", size.ToString("0.#") + "pt", "", -1, -1));
                            }
                        }
                        else if (size < 12.5f || size > 14.5f)
                        {
                            errors.Add(new ErrorInfo("TEXT", "QUYẾT ĐỊNH", "TL03", "Cỡ chữ tên loại 'QUYẾT ĐỊNH' không chuẩn (phải 13-14pt)", "13 hoặc 14pt", size.ToString("0.#") + "pt", "", -1, -1));
                        }

                        // The title's index in topParagraphs tells CheckTrichYeuVaDuongKe where
                        // the title sits in the list it also receives. The break means only the
                        // first title paragraph found is checked.
                        CheckTrichYeuVaDuongKe(doc, errors, docAllText, topParagraphs, i, currentDocType);
                        break;
                    }
                    else if (ptUpper == "TỜ TRÌNH" || ptUpper.StartsWith("TỜ TRÌNH") ||
                             ptUpper == "BÁO CÁO" || ptUpper.StartsWith("BÁO CÁO") ||
                             ptUpper == "GIẤY MỜI" || ptUpper.StartsWith("GIẤY MỜI") ||
                             ptUpper == "CÔNG ĐIỆN" || ptUpper.StartsWith("CÔNG ĐIỆN") ||
                             ptUpper == "GIẤY GIỚI THIỆU" || ptUpper.StartsWith("GIẤY GIỚI THIỆU") ||
                             ptUpper == "BIÊN BẢN" || ptUpper.StartsWith("BIÊN BẢN") ||
                             ptUpper == "THÔNG BÁO" || ptUpper.StartsWith("THÔNG BÁO") ||
                             ptUpper == "CHỈ THỊ" || ptUpper.StartsWith("CHỈ THỊ") ||
                             ptUpper == "KẾ HOẠCH" || ptUpper.StartsWith("KẾ HOẠCH") ||
                             ptUpper == "PHƯƠNG ÁN" || ptUpper.StartsWith("PHƯƠNG ÁN") ||
                             ptUpper == "QUY CHẾ" || ptUpper.StartsWith("QUY CHẾ") ||
                             ptUpper == "QUY ĐỊNH" || ptUpper.StartsWith("QUY ĐỊNH") ||
                             ptUpper == "HƯỚNG DẪN" || ptUpper.StartsWith("HƯỚNG DẪN") ||
                             ptUpper == "CHƯƠNG TRÌNH" || ptUpper.StartsWith("CHƯƠNG TRÌNH") ||
                             ptUpper == "ĐỀ ÁN" || ptUpper.StartsWith("ĐỀ ÁN") ||
                             ptUpper == "DỰ ÁN" || ptUpper.StartsWith("DỰ ÁN") ||
                             ptUpper == "NGHỊ QUYẾT" || ptUpper.StartsWith("NGHỊ QUYẾT") ||
                             ptUpper == "GIẤY NGHỈ PHÉP" || ptUpper.StartsWith("GIẤY NGHỈ PHÉP") ||
                             ptUpper == "KẾT LUẬN" || ptUpper == "BẢN CAM KẾT" || ptUpper == "BIÊN BẢN GHI NHỚ")
                    {
                        // This branch is entered when the paragraph equals or starts with one of
                        // the listed names, so any paragraph opening with, say, 'BÁO CÁO' counts.
                        // Ten names are reduced to a base form: 'TỜ TRÌNH VỀ VIỆC ...' becomes TỜ
                        // TRÌNH, and 'BIÊN BẢN GHI NHỚ' becomes BIÊN BẢN. Every other match keeps
                        // the whole uppercased paragraph, which matches none of the per-type
                        // blocks below but still blocks the symbol fallback.
                        if (ptUpper.StartsWith("BÁO CÁO")) currentDocType = "BÁO CÁO";
                        else if (ptUpper.StartsWith("TỜ TRÌNH")) currentDocType = "TỜ TRÌNH";
                        else if (ptUpper.StartsWith("GIẤY MỜI")) currentDocType = "GIẤY MỜI";
                        else if (ptUpper.StartsWith("CÔNG ĐIỆN")) currentDocType = "CÔNG ĐIỆN";
                        else if (ptUpper.StartsWith("GIẤY GIỚI THIỆU")) currentDocType = "GIẤY GIỚI THIỆU";
                        else if (ptUpper.StartsWith("BIÊN BẢN")) currentDocType = "BIÊN BẢN";
                        else if (ptUpper.StartsWith("THÔNG BÁO")) currentDocType = "THÔNG BÁO";
                        else if (ptUpper.StartsWith("CHỈ THỊ")) currentDocType = "CHỈ THỊ";
                        else if (ptUpper.StartsWith("KẾ HOẠCH")) currentDocType = "KẾ HOẠCH";
                        else if (ptUpper.StartsWith("GIẤY NGHỈ PHÉP")) currentDocType = "GIẤY NGHỈ PHÉP";
                        else currentDocType = ptUpper;

                        // The same center and bold rules as for a decision apply here. Outside the
                        // Đảng rules the code is TL01 instead of QD05, and the reported text is
                        // the uppercased paragraph.
                        if (p.Alignment != WdParagraphAlignment.wdAlignParagraphCenter)
                        {
                            errors.Add(new ErrorInfo("TEXT", ptUpper, UserConfig.IsDangStandard ? "D_TL01" : "TL01", "Tên loại văn bản phải căn giữa", "Căn giữa (Center)", "Không căn giữa", "", -1, -1));
                        }
                        if (p.Range.Font.Bold == 0)
                        {
                            errors.Add(new ErrorInfo("TEXT", ptUpper, UserConfig.IsDangStandard ? "D_TL01" : "TL01", "Tên loại văn bản phải in đậm", "In đậm (Bold)", "Không in đậm", "", -1, -1));
                        }
                        // Matching used the uppercase copy, so a title typed as 'Tờ trình' is
                        // still found here. It then differs from its uppercase form, which gives
                        // TL02 with 'TỜ TRÌNH' as the expected value.
                        if (pt != ptUpper)
                        {
                            errors.Add(new ErrorInfo("TEXT", pt, UserConfig.IsDangStandard ? "D_TL01" : "TL02", "Tên loại văn bản phải viết in hoa toàn bộ", ptUpper, pt, "", -1, -1));
                        }
                        float size = GetEffectiveFontSize(p.Range, 14f);
                        // The size windows are the same as for the decision title, with code
                        // D_TL01 or TL03. The measured size is formatted with at most one decimal,
                        // so a 15.5 pt title outside the Đảng rules is reported as '15.5pt'.
                        if (UserConfig.IsDangStandard)
                        {
                            if (size < 14.5f || size > 16.5f)
                            {
                                errors.Add(new ErrorInfo("TEXT", ptUpper, "D_TL01", "Cỡ chữ tên loại văn bản Đảng '" + ptUpper + "' sai (phải 15-16pt in hoa đứng đậm)", "15 - 16pt", size.ToString("0.#") + "pt", "", -1, -1));
                            }
                        }
                        else if (size < 12.5f || size > 14.5f)
                        {
                            errors.Add(new ErrorInfo("TEXT", ptUpper, "TL03", "Cỡ chữ tên loại văn bản không chuẩn (phải 13-14pt)", "13 hoặc 14pt", size.ToString("0.#") + "pt", "", -1, -1));
                        }

                        // This is the same hand-off as for a decision. The break ends the search,
                        // so later paragraphs that start with a type word, such as a 'BÁO CÁO'
                        // heading in the body, are ignored.
                        CheckTrichYeuVaDuongKe(doc, errors, docAllText, topParagraphs, i, currentDocType);
                        break;
                    }
                }

                // When the first 35 paragraphs hold no title, the type is guessed from the number
                // symbol in either the '/XX-' or the '-XX/' order. The order of the tests decides
                // ties, so text containing both '/GM-' and '/BC-' is treated as GIẤY MỜI. This
                // path leaves isQD false, so neither the decision checks nor
                // CheckTrichYeuVaDuongKe follow, and only these six types can be guessed.
                if (string.IsNullOrEmpty(currentDocType))
                {
                    string upperText = docAllText.ToUpper();
                    if (upperText.Contains("/GM-") || upperText.Contains("-GM/")) currentDocType = "GIẤY MỜI";
                    else if (upperText.Contains("/CĐ-") || upperText.Contains("/CD-") || upperText.Contains("-CĐ/")) currentDocType = "CÔNG ĐIỆN";
                    else if (upperText.Contains("/GGT-") || upperText.Contains("-GGT/")) currentDocType = "GIẤY GIỚI THIỆU";
                    else if (upperText.Contains("/BB-") || upperText.Contains("-BB/")) currentDocType = "BIÊN BẢN";
                    else if (upperText.Contains("/TTR-") || upperText.Contains("-TTR/")) currentDocType = "TỜ TRÌNH";
                    else if (upperText.Contains("/BC-") || upperText.Contains("-BC/")) currentDocType = "BÁO CÁO";
                }

                // Quét toàn bộ số ký hiệu & Kính gửi trong văn bản (không bị giới hạn bởi topParagraphs)
                if (!string.IsNullOrEmpty(currentDocType))
                {
                    // Each check below searches all of docAllText, so a label or symbol anywhere
                    // in it is enough. Exactly one block runs, chosen by exact comparison with
                    // currentDocType; a type kept as a full title line therefore runs none of
                    // them.
                    string fullUpper = docAllText.ToUpper();
                    bool isDang = UserConfig.IsDangStandard;
                    // hasKinhGui accepts 'KÍNH GỬI:' with or without one space before the colon,
                    // and under the Đảng rules also 'KÍNH TRÌNH:'. Only the THÔNG BÁO and CHỈ THỊ
                    // blocks read it, and for them its presence is the error.
                    bool hasKinhGui = fullUpper.Contains("KÍNH GỬI:") || fullUpper.Contains("KÍNH GỬI :") || (isDang && (fullUpper.Contains("KÍNH TRÌNH:") || fullUpper.Contains("KÍNH TRÌNH :")));

                    // Under the Đảng rules the type code sits between a hyphen and a slash. The
                    // regex allows spaces around BC, so 'SỐ 01-BC/TU' and '01 - BC / TU' both
                    // pass. Otherwise the literal '/BC-' or '/BC -' must appear somewhere in the
                    // text.
                    if (currentDocType == "BÁO CÁO")
                    {
                        if (isDang)
                        {
                            if (!Regex.IsMatch(fullUpper, @"-\s*BC\s*/"))
                            {
                                errors.Add(new ErrorInfo("HEADER", "Báo cáo", "SP01", "Số ký hiệu Báo cáo của Đảng thiếu chữ viết tắt '-BC/' (chuẩn Đảng ví dụ: Số 01-BC/TU)", "Chứa '-BC/'", "Không có -BC/", "", -1, -1));
                            }
                        }
                        else if (!fullUpper.Contains("/BC-") && !fullUpper.Contains("/BC -"))
                        {
                            errors.Add(new ErrorInfo("HEADER", "Báo cáo", "SP01", "Số ký hiệu Báo cáo thiếu chữ viết tắt '/BC-' theo Mẫu 1.4 NĐ 30 (ví dụ: Số: .../BC-DALNELOR)", "Chứa '/BC-'", "Không có /BC-", "", -1, -1));
                        }
                    }
                    else if (currentDocType == "TỜ TRÌNH")
                    {
                        // The Đảng form of a submission needs '-TTR/', the uppercase of '-TTr/',
                        // and a 'KÍNH TRÌNH:' line. A 'KÍNH GỬI:' line does not count here.
                        if (isDang)
                        {
                            if (!Regex.IsMatch(fullUpper, @"-\s*TTR\s*/"))
                            {
                                errors.Add(new ErrorInfo("HEADER", "Tờ trình", "SP01", "Số ký hiệu Tờ trình của Đảng thiếu chữ viết tắt '-TTr/' (chuẩn Đảng ví dụ: Số 01-TTr/TW)", "Chứa '-TTr/'", "Không có -TTr/", "", -1, -1));
                            }
                            if (!fullUpper.Contains("KÍNH TRÌNH:") && !fullUpper.Contains("KÍNH TRÌNH :"))
                            {
                                errors.Add(new ErrorInfo("TEXT", "TỜ TRÌNH", "SP02", "Tờ trình của Đảng bắt buộc phải có mục 'Kính trình:' (theo Hướng dẫn 05-HD/VPTW, không dùng 'Kính gửi:')", "Có 'Kính trình:'", "Không tìm thấy", "", -1, -1));
                            }
                        }
                        else
                        {
                            if (!fullUpper.Contains("/TTR-") && !fullUpper.Contains("/TTR -"))
                            {
                                errors.Add(new ErrorInfo("HEADER", "Tờ trình", "SP01", "Số ký hiệu Tờ trình thiếu chữ viết tắt '/TTr-' theo Mẫu 1.4 NĐ 30 (ví dụ: Số: .../TTr-DALNELOR)", "Chứa '/TTr-'", "Không có /TTr-", "", -1, -1));
                            }
                            // Outside the Đảng rules the submission needs '/TTR-' and accepts
                            // either addressing line, so 'KÍNH TRÌNH:' or 'KÍNH GỬI:' clears SP02.
                            bool ttr_ok = fullUpper.Contains("KÍNH TRÌNH:") || fullUpper.Contains("KÍNH TRÌNH :") || fullUpper.Contains("KÍNH GỬI:") || fullUpper.Contains("KÍNH GỬI :");
                            if (!ttr_ok)
                            {
                                errors.Add(new ErrorInfo("TEXT", "TỜ TRÌNH", "SP02", "Văn bản loại 'TỜ TRÌNH' bắt buộc phải có mục 'Kính trình:' (hoặc 'Kính gửi:') gửi cấp có thẩm quyền phê duyệt", "Có 'Kính trình:' hoặc 'Kính gửi:'", "Không tìm thấy", "", -1, -1));
                            }
                        }
                    }
                    else if (currentDocType == "GIẤY MỜI")
                    {
                        // The invitation symbol is checked with the same two patterns as the other
                        // types. The time, place, bold-label and invitation-line checks after it
                        // apply under both rule sets.
                        if (isDang)
                        {
                            if (!Regex.IsMatch(fullUpper, @"-\s*GM\s*/"))
                            {
                                errors.Add(new ErrorInfo("HEADER", "Giấy mời", "GM01", "Số ký hiệu Giấy mời của Đảng thiếu chữ viết tắt '-GM/' (ví dụ: Số 01-GM/TU)", "Chứa '-GM/'", "Không có -GM/", "", -1, -1));
                            }
                        }
                        else if (!fullUpper.Contains("/GM-") && !fullUpper.Contains("/GM -"))
                        {
                            errors.Add(new ErrorInfo("HEADER", "Giấy mời", "GM01", "Số ký hiệu Giấy mời thiếu chữ viết tắt '/GM-' theo Mẫu 1.7 NĐ 30 (ví dụ: Số: .../GM-DALNELOR)", "Chứa '/GM-'", "Không có /GM-", "", -1, -1));
                        }
                        
                        // Time is accepted as a 'THỜI GIAN:' label, as the phrase 'VÀO HỒI', or as
                        // the words 'TỪ ' and 'GIỜ' appearing anywhere. The last two need not be
                        // together: one sentence containing 'từ' and another containing 'giờ' is
                        // enough.
                        bool hasThoiGian = fullUpper.Contains("THỜI GIAN:") || fullUpper.Contains("THỜI GIAN :") || fullUpper.Contains("VÀO HỒI") || (fullUpper.Contains("TỪ ") && fullUpper.Contains("GIỜ"));
                        if (!hasThoiGian)
                        {
                            errors.Add(new ErrorInfo("TEXT", "GIẤY MỜI", "GM02", "Giấy mời thiếu thông tin 'Thời gian' tổ chức cuộc họp/hội nghị theo Mẫu 1.7 NĐ 30", "Có 'Thời gian:'", "Thiếu thời gian họp", "", -1, -1));
                        }

                        // Place is accepted as a 'ĐỊA ĐIỂM:' label, as 'TẠI:', or as one of three
                        // 'TẠI ...' phrases. The minutes block below reuses the same list.
                        bool hasDiaDiem = fullUpper.Contains("ĐỊA ĐIỂM:") || fullUpper.Contains("ĐỊA ĐIỂM :") || fullUpper.Contains("TẠI PHÒNG") || fullUpper.Contains("TẠI HỘI TRƯỜNG") || fullUpper.Contains("TẠI TRỤ SỞ") || fullUpper.Contains("TẠI:");
                        if (!hasDiaDiem)
                        {
                            errors.Add(new ErrorInfo("TEXT", "GIẤY MỜI", "GM03", "Giấy mời thiếu thông tin 'Địa điểm' tổ chức cuộc họp/hội nghị theo Mẫu 1.7 NĐ 30", "Có 'Địa điểm:'", "Thiếu địa điểm họp", "", -1, -1));
                        }

                        // Kiểm tra định dạng các đề mục: "Thời gian:", "Địa điểm:", "Chủ trì:" phải in đậm
                        foreach (Paragraph p in doc.Paragraphs)
                        {
                            // Unlike the whole-text checks, this loop walks every paragraph and
                            // compares the start of each trimmed text case-insensitively. Only
                            // paragraphs that begin with one of the three labels are examined.
                            string ptext = NormalizeVietnamese(p.Range.Text).Trim();
                            if (ptext.StartsWith("Thời gian:", StringComparison.OrdinalIgnoreCase) ||
                                ptext.StartsWith("Địa điểm:", StringComparison.OrdinalIgnoreCase) ||
                                ptext.StartsWith("Chủ trì:", StringComparison.OrdinalIgnoreCase))
                            {
                                // A label paragraph fails only when none of it is bold, so a bold
                                // 'Thời gian:' followed by a plain time is mixed and passes. The
                                // first failure adds one GM04 quoting the first 20 characters and
                                // ends the loop, so at most one such error is reported.
                                if (p.Range.Font.Bold == 0)
                                {
                                    string snippet = ptext.Length > 20 ? ptext.Substring(0, 20) : ptext;
                                    errors.Add(new ErrorInfo("TEXT", snippet, "GM04", "Các đề mục quan trọng trong Giấy mời ('Thời gian:', 'Địa điểm:', 'Chủ trì:') phải in đậm", "In đậm (Bold)", "Không in đậm", "", -1, -1));
                                    break;
                                }
                            }
                        }

                        // Any occurrence of 'KÍNH MỜI', which also covers 'TRÂN TRỌNG KÍNH MỜI',
                        // or of 'KÍNH GỬI:' counts as the invitation line.
                        bool hasKinhMoi = fullUpper.Contains("TRÂN TRỌNG KÍNH MỜI") || fullUpper.Contains("KÍNH MỜI") || fullUpper.Contains("KÍNH GỬI:");
                        if (!hasKinhMoi)
                        {
                            errors.Add(new ErrorInfo("TEXT", "GIẤY MỜI", "GM05", "Giấy mời thiếu dòng mời trân trọng ('trân trọng kính mời:' hoặc 'Kính gửi:')", "Có dòng kính mời", "Không tìm thấy", "", -1, -1));
                        }
                    }
                    else if (currentDocType == "CÔNG ĐIỆN")
                    {
                        // The telegram symbol accepts both the Vietnamese 'CĐ' and the plain 'CD'.
                        // The non-Đảng test accepts '/CĐ-', '/CD-' and '/CĐ -'.
                        if (isDang)
                        {
                            if (!Regex.IsMatch(fullUpper, @"-\s*CĐ\s*/") && !Regex.IsMatch(fullUpper, @"-\s*CD\s*/"))
                            {
                                errors.Add(new ErrorInfo("HEADER", "Công điện", "CD01_SK", "Số ký hiệu Công điện của Đảng thiếu chữ viết tắt '-CĐ/' (ví dụ: Số 01-CĐ/TW)", "Chứa '-CĐ/'", "Không có -CĐ/", "", -1, -1));
                            }
                        }
                        else if (!fullUpper.Contains("/CĐ-") && !fullUpper.Contains("/CD-") && !fullUpper.Contains("/CĐ -"))
                        {
                            errors.Add(new ErrorInfo("HEADER", "Công điện", "CD01_SK", "Số ký hiệu Công điện thiếu chữ viết tắt '/CĐ-' theo Mẫu 1.6 NĐ 30 (ví dụ: Số: .../CĐ-ELTATIA)", "Chứa '/CĐ-'", "Không có /CĐ-", "", -1, -1));
                        }
                        
                        // Quét 30 đoạn đầu tới tìm dòng nóc "... ĐIỆN:"
                        Paragraph nocDienParagraph = null;
                        // Word's Paragraphs collection is 1-based, and Math.Min keeps k in range
                        // for documents shorter than 30 paragraphs. The ending test ignores case
                        // and also accepts a space before the colon. The first hit wins.
                        for (int k = 1; k <= Math.Min(doc.Paragraphs.Count, 30); k++)
                        {
                            Paragraph p = doc.Paragraphs[k];
                            string ptext = NormalizeVietnamese(p.Range.Text).Trim();
                            if (ptext.EndsWith("ĐIỆN:", StringComparison.OrdinalIgnoreCase) || ptext.EndsWith("ĐIỆN :", StringComparison.OrdinalIgnoreCase))
                            {
                                nocDienParagraph = p;
                                break;
                            }
                        }
                        
                        if (nocDienParagraph == null)
                        {
                            errors.Add(new ErrorInfo("TEXT", "CÔNG ĐIỆN", "CD02", "Công điện thiếu dòng phát điện '[Tên cơ quan/Chức danh] ĐIỆN:' theo quy định Mẫu 1.6 NĐ 30", "Có dòng '... ĐIỆN:'", "Không tìm thấy", "", -1, -1));
                        }
                        else
                        {
                            string noiDungText = NormalizeVietnamese(nocDienParagraph.Range.Text).Trim();
                            string upperText = noiDungText.ToUpper();
                            // CD03 fires when the sender line is not entirely uppercase or has no
                            // bold character at all. The expected value shown is the uppercased
                            // line, and the snippet keeps at most 30 characters.
                            if (noiDungText != upperText || nocDienParagraph.Range.Font.Bold == 0)
                            {
                                string snippet = noiDungText.Length > 30 ? noiDungText.Substring(0, 30) : noiDungText;
                                errors.Add(new ErrorInfo("TEXT", snippet, "CD03", "Dòng phát điện '[Tên cơ quan/Chức danh] ĐIỆN:' trong Công điện phải viết in hoa toàn bộ và in đậm", upperText, snippet, "", -1, -1));
                            }
                        }

                        // Công điện không có "Kính gửi:"
                        if (fullUpper.Contains("KÍNH GỬI:") || fullUpper.Contains("KÍNH GỬI :"))
                        {
                            // A telegram must not carry 'KÍNH GỬI:'. Unlike hasKinhGui, this test
                            // ignores 'KÍNH TRÌNH:' under either rule set.
                            errors.Add(new ErrorInfo("TEXT", "CÔNG ĐIỆN", "CD04", "Công điện không sử dụng mục 'Kính gửi:', phải dùng dòng '[Cơ quan/Chức danh] ĐIỆN:' gửi đến các đơn vị nhận điện", "Dùng dòng '... ĐIỆN:'", "Đang có 'Kính gửi:'", "", -1, -1));
                        }
                    }
                    else if (currentDocType == "GIẤY GIỚI THIỆU")
                    {
                        // The introduction-letter symbol check, GT01, uses the same two forms as
                        // the other types.
                        if (isDang)
                        {
                            if (!Regex.IsMatch(fullUpper, @"-\s*GGT\s*/"))
                            {
                                errors.Add(new ErrorInfo("HEADER", "Giấy giới thiệu", "GT01", "Số ký hiệu Giấy giới thiệu của Đảng thiếu chữ viết tắt '-GGT/' (ví dụ: Số 01-GGT/TU)", "Chứa '-GGT/'", "Không có -GGT/", "", -1, -1));
                            }
                        }
                        else if (!fullUpper.Contains("/GGT-") && !fullUpper.Contains("/GGT -"))
                        {
                            errors.Add(new ErrorInfo("HEADER", "Giấy giới thiệu", "GT01", "Số ký hiệu Giấy giới thiệu thiếu chữ viết tắt '/GGT-' theo Mẫu 1.8 NĐ 30 (ví dụ: Số: .../GGT-DALNELOR)", "Chứa '/GGT-'", "Không có /GGT-", "", -1, -1));
                        }

                        // Each of the next three checks accepts any one of four phrases anywhere
                        // in the text. For example, 'ĐẾN LÀM VIỆC' alone satisfies GT02, and 'CÓ
                        // GIÁ TRỊ ĐẾN' alone satisfies GT04.
                        bool hasDuocCuDen = fullUpper.Contains("ĐƯỢC CỬ ĐẾN") || fullUpper.Contains("CỬ ĐẾN:") || fullUpper.Contains("ĐẾN LIÊN HỆ") || fullUpper.Contains("ĐẾN LÀM VIỆC");
                        if (!hasDuocCuDen)
                        {
                            errors.Add(new ErrorInfo("TEXT", "GIẤY GIỚI THIỆU", "GT02", "Giấy giới thiệu thiếu mục 'Được cử đến:' (tên cơ quan, tổ chức đến làm việc) theo Mẫu 1.8 NĐ 30", "Có 'Được cử đến:'", "Không tìm thấy", "", -1, -1));
                        }

                        bool hasVeViec = fullUpper.Contains("VỀ VIỆC:") || fullUpper.Contains("VỀ VIỆC :") || fullUpper.Contains("NỘI DUNG CÔNG TÁC") || fullUpper.Contains("VỀ NỘI DUNG");
                        if (!hasVeViec)
                        {
                            errors.Add(new ErrorInfo("TEXT", "GIẤY GIỚI THIỆU", "GT03", "Giấy giới thiệu thiếu mục 'Về việc:' (nội dung công tác) theo Mẫu 1.8 NĐ 30", "Có 'Về việc:'", "Không tìm thấy", "", -1, -1));
                        }

                        bool hasGiaTriDen = fullUpper.Contains("CÓ GIÁ TRỊ ĐẾN") || fullUpper.Contains("GIÁ TRỊ ĐẾN HẾT NGÀY") || fullUpper.Contains("HẾT HẠN NGÀY") || fullUpper.Contains("GIÁ TRỊ ĐẾN NGÀY");
                        if (!hasGiaTriDen)
                        {
                            errors.Add(new ErrorInfo("TEXT", "GIẤY GIỚI THIỆU", "GT04", "Giấy giới thiệu thiếu thời hạn giá trị ('Giấy này có giá trị đến hết ngày...') theo Mẫu 1.8 NĐ 30", "Có dòng giá trị đến hết ngày", "Thiếu thời hạn giá trị", "", -1, -1));
                        }
                    }
                    else if (currentDocType == "BIÊN BẢN")
                    {
                        // Minutes get no symbol check; seven content checks run instead. The start
                        // time is accepted as a 'THỜI GIAN BẮT ĐẦU:' label, as 'VÀO HỒI', or as
                        // 'THỜI GIAN:' together with 'BẮT ĐẦU' anywhere in the text.
                        bool hasThoiGian = fullUpper.Contains("THỜI GIAN BẮT ĐẦU:") || fullUpper.Contains("THỜI GIAN BẮT ĐẦU :") || fullUpper.Contains("VÀO HỒI") || (fullUpper.Contains("THỜI GIAN:") && fullUpper.Contains("BẮT ĐẦU"));
                        if (!hasThoiGian)
                        {
                            errors.Add(new ErrorInfo("TEXT", "BIÊN BẢN", "BB01", "Biên bản thiếu thông tin 'Thời gian bắt đầu' cuộc họp/làm việc theo Mẫu 1.9 NĐ 30", "Có 'Thời gian bắt đầu:'", "Không tìm thấy", "", -1, -1));
                        }

                        bool hasDiaDiem = fullUpper.Contains("ĐỊA ĐIỂM:") || fullUpper.Contains("ĐỊA ĐIỂM :") || fullUpper.Contains("TẠI PHÒNG") || fullUpper.Contains("TẠI HỘI TRƯỜNG") || fullUpper.Contains("TẠI TRỤ SỞ") || fullUpper.Contains("TẠI:");
                        if (!hasDiaDiem)
                        {
                            errors.Add(new ErrorInfo("TEXT", "BIÊN BẢN", "BB02", "Biên bản thiếu thông tin 'Địa điểm' cuộc họp/làm việc theo Mẫu 1.9 NĐ 30", "Có 'Địa điểm:'", "Không tìm thấy", "", -1, -1));
                        }

                        // Attendees, chair and secretary are each found by their label followed by
                        // a colon, with or without one space before it. For the chair, both 'TỌA'
                        // and 'TOẠ' are listed because the tone mark on a different vowel makes
                        // them different character sequences.
                        bool hasThanhPhan = fullUpper.Contains("THÀNH PHẦN THAM DỰ:") || fullUpper.Contains("THÀNH PHẦN THAM DỰ :") || fullUpper.Contains("THÀNH PHẦN:") || fullUpper.Contains("THÀNH PHẦN :");
                        if (!hasThanhPhan)
                        {
                            errors.Add(new ErrorInfo("TEXT", "BIÊN BẢN", "BB03", "Biên bản thiếu mục 'Thành phần tham dự' theo Mẫu 1.9 NĐ 30", "Có 'Thành phần tham dự:'", "Không tìm thấy", "", -1, -1));
                        }

                        bool hasChuTri = fullUpper.Contains("CHỦ TRÌ:") || fullUpper.Contains("CHỦ TRÌ :") || fullUpper.Contains("CHỦ TỌA:") || fullUpper.Contains("CHỦ TỌA :") || fullUpper.Contains("CHỦ TOẠ:") || fullUpper.Contains("CHỦ TOẠ :");
                        if (!hasChuTri)
                        {
                            errors.Add(new ErrorInfo("TEXT", "BIÊN BẢN", "BB04", "Biên bản thiếu thông tin người 'Chủ trì' (chủ tọa) cuộc họp theo Mẫu 1.9 NĐ 30", "Có 'Chủ trì:'", "Không tìm thấy", "", -1, -1));
                        }

                        bool hasThuKy = fullUpper.Contains("THƯ KÝ:") || fullUpper.Contains("THƯ KÝ :") || fullUpper.Contains("NGƯỜI GHI BIÊN BẢN:") || fullUpper.Contains("NGƯỜI GHI BIÊN BẢN :");
                        if (!hasThuKy)
                        {
                            errors.Add(new ErrorInfo("TEXT", "BIÊN BẢN", "BB05", "Biên bản thiếu thông tin 'Thư ký' (người ghi biên bản) theo Mẫu 1.9 NĐ 30", "Có 'Thư ký:'", "Không tìm thấy", "", -1, -1));
                        }

                        // The closing sentence is detected by 'KẾT THÚC' or 'BẾ MẠC' followed by
                        // 'VÀO' or 'LÚC'.
                        bool hasKetThucGioNgay = fullUpper.Contains("KẾT THÚC VÀO") || fullUpper.Contains("KẾT THÚC LÚC") || fullUpper.Contains("BẾ MẠC VÀO") || fullUpper.Contains("BẾ MẠC LÚC");
                        if (!hasKetThucGioNgay)
                        {
                            errors.Add(new ErrorInfo("TEXT", "BIÊN BẢN", "BB06", "Biên bản thiếu câu kết thúc ghi rõ thời gian kết thúc ('Cuộc họp kết thúc vào ... giờ ... ngày ...') theo Mẫu 1.9 NĐ 30", "Có câu kết thúc cuộc họp", "Thiếu thời gian kết thúc", "", -1, -1));
                        }

                        // The two-signature test needs a secretary word and a chair or
                        // representative word anywhere in the text, without colons. The 'Thư ký:'
                        // and 'Chủ trì:' labels required above therefore already satisfy it. The
                        // table check below runs only when this test passes.
                        bool hasKyKep = (fullUpper.Contains("THƯ KÝ") || fullUpper.Contains("NGƯỜI GHI BIÊN BẢN")) && 
                                        (fullUpper.Contains("CHỦ TỌA") || fullUpper.Contains("CHỦ TOẠ") || fullUpper.Contains("CHỦ TRÌ") || fullUpper.Contains("ĐẠI DIỆN"));
                        if (!hasKyKep)
                        {
                            errors.Add(new ErrorInfo("TEXT", "BIÊN BẢN", "BB07", "Biên bản bắt buộc phải có chữ ký kép của 'THƯ KÝ' (bên trái) và 'CHỦ TỌA' (hoặc 'CHỦ TRÌ' bên phải) theo Mẫu 1.9 NĐ 30", "Có chữ ký kép THƯ KÝ - CHỦ TỌA", "Thiếu chữ ký kép", "", -1, -1));
                        }
                        else
                        {
                            // Kiểm tra phần ký tên kép in hoa đậm trong bảng chữ ký
                            for (int tIndex = doc.Tables.Count; tIndex >= 1; tIndex--)
                            {
                                // Tables are scanned from the last to the first, so the qualifying
                                // table nearest the end is the one examined. Indexes run from
                                // Count down to 1 because the collection is 1-based. A table
                                // qualifies when its raw range text contains one of the signing
                                // titles in any case.
                                Table tbl = doc.Tables[tIndex];
                                try
                                {
                                    string tblText = tbl.Range.Text;
                                    if (tblText.IndexOf("Thư ký", StringComparison.OrdinalIgnoreCase) >= 0 || 
                                        tblText.IndexOf("Chủ tọa", StringComparison.OrdinalIgnoreCase) >= 0 || 
                                        tblText.IndexOf("Chủ toạ", StringComparison.OrdinalIgnoreCase) >= 0 || 
                                        tblText.IndexOf("Chủ trì", StringComparison.OrdinalIgnoreCase) >= 0)
                                    {
                                        // Duyệt từng ô của bảng
                                        for (int r = 1; r <= tbl.Rows.Count; r++)
                                        {
                                            for (int c = 1; c <= tbl.Columns.Count; c++)
                                            {
                                                try
                                                {
                                                    // Word's Cell(r, c) throws for positions that do not
                                                    // exist in tables with merged or uneven rows, so the
                                                    // inner catch skips only that cell. The outer catch
                                                    // skips the whole table if reading its range or its
                                                    // counts fails.
                                                    Cell cell = tbl.Cell(r, c);
                                                    foreach (Paragraph p in cell.Range.Paragraphs)
                                                    {
                                                        string cellPText = NormalizeVietnamese(p.Range.Text).Trim();
                                                        string cellPUpper = cellPText.ToUpper();
                                                        // Only a paragraph whose whole text is a signing
                                                        // title is checked. 'Thư ký' uppercases to 'THƯ KÝ',
                                                        // differs from its original and fails. 'THƯ KÝ' with
                                                        // no bold character also fails, while a bold 'THƯ
                                                        // KÝ' passes.
                                                        if (cellPUpper == "THƯ KÝ" || cellPUpper == "CHỦ TỌA" || cellPUpper == "CHỦ TOẠ" || cellPUpper == "CHỦ TRÌ" || cellPUpper == "NGƯỜI GHI BIÊN BẢN")
                                                        {
                                                            if (cellPText != cellPUpper || p.Range.Font.Bold == 0)
                                                            {
                                                                errors.Add(new ErrorInfo("TEXT", cellPText, "BB08", "Chức danh ký trong Biên bản ('" + cellPUpper + "') phải viết IN HOA TOÀN BỘ và IN ĐẬM theo Mẫu 1.9 NĐ 30", cellPUpper + " (In hoa đậm)", cellPText, "", -1, -1));
                                                                // This break leaves only the paragraph loop of the
                                                                // current cell, so at most one BB08 is added per
                                                                // cell and the other cells are still checked.
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                                catch { }
                                            }
                                        }
                                        // Once the first qualifying table has been checked,
                                        // whether or not it produced errors, no earlier table is
                                        // examined.
                                        break;
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                    else if (currentDocType == "THÔNG BÁO")
                    {
                        // Notices and directives follow the same symbol pattern using TB and CT,
                        // and both forbid an addressing line.
                        if (isDang)
                        {
                            if (!Regex.IsMatch(fullUpper, @"-\s*TB\s*/"))
                            {
                                errors.Add(new ErrorInfo("HEADER", "Thông báo", "SP01", "Số ký hiệu Thông báo của Đảng thiếu chữ viết tắt '-TB/' (chuẩn Đảng ví dụ: Số 01-TB/TW)", "Chứa '-TB/'", "Không có -TB/", "", -1, -1));
                            }
                        }
                        else if (!fullUpper.Contains("/TB-") && !fullUpper.Contains("/TB -"))
                        {
                            errors.Add(new ErrorInfo("HEADER", "Thông báo", "SP01", "Số ký hiệu Thông báo thiếu chữ viết tắt '/TB-'", "Chứa '/TB-'", "Không có /TB-", "", -1, -1));
                        }
                        // THÔNG BÁO không có Kính gửi
                        if (hasKinhGui)
                        {
                            // hasKinhGui is true for 'KÍNH GỬI:', and under the Đảng rules also
                            // for 'KÍNH TRÌNH:', so either line triggers SP03.
                            errors.Add(new ErrorInfo("TEXT", "THÔNG BÁO", "SP03", "Văn bản loại 'THÔNG BÁO' không được có mục 'Kính gửi:'", "Không có 'Kính gửi:'", "Đang có 'Kính gửi:'", "", -1, -1));
                        }
                    }
                    else if (currentDocType == "CHỈ THỊ")
                    {
                        if (isDang)
                        {
                            if (!Regex.IsMatch(fullUpper, @"-\s*CT\s*/"))
                            {
                                errors.Add(new ErrorInfo("HEADER", "Chỉ thị", "SP01", "Số ký hiệu Chỉ thị của Đảng thiếu chữ viết tắt '-CT/' (chuẩn Đảng ví dụ: Số 01-CT/TW)", "Chứa '-CT/'", "Không có -CT/", "", -1, -1));
                            }
                        }
                        else if (!fullUpper.Contains("/CT-") && !fullUpper.Contains("/CT -"))
                        {
                            errors.Add(new ErrorInfo("HEADER", "Chỉ thị", "SP01", "Số ký hiệu Chỉ thị thiếu chữ viết tắt '/CT-'", "Chứa '/CT-'", "Không có /CT-", "", -1, -1));
                        }
                        // CHỈ THỊ không có Kính gửi
                        if (hasKinhGui)
                        {
                            errors.Add(new ErrorInfo("TEXT", "CHỈ THỊ", "SP03", "Văn bản loại 'CHỈ THỊ' không được có mục 'Kính gửi:'", "Không có 'Kính gửi:'", "Đang có 'Kính gửi:'", "", -1, -1));
                        }
                    }
                }

                // 2. Kiểm định lỗi riêng Quyết định
                if (isQD)
                {
                    // bodyStart is the character offset where the decision checks stop. It
                    // defaults to the end of the document, so when no qualifying table is found
                    // every paragraph is scanned.
                    int bodyStart = doc.Content.End;
                    try
                    {
                        foreach (Table tbl in doc.Tables)
                        {
                            // Only tables starting after character 250 are considered, so a table
                            // at the very top of the document cannot cut the scan short. The first
                            // later table containing a recipient, title or signing-authority
                            // marker, matched case-insensitively as a substring, sets the end. If
                            // reading the tables throws, bodyStart keeps whatever value it already
                            // holds.
                            if (tbl.Range.Start > 250)
                            {
                                string tTxt = tbl.Range.Text;
                                if (tTxt.IndexOf("Nơi nhận", StringComparison.OrdinalIgnoreCase) >= 0 || 
                                    tTxt.IndexOf("GIÁM ĐỐC", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                    tTxt.IndexOf("CHỦ TỊCH", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                    tTxt.IndexOf("TỔNG GIÁM ĐỐC", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                    tTxt.IndexOf("TM.", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                    tTxt.IndexOf("KT.", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                    tTxt.IndexOf("TL.", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                    tTxt.IndexOf("T/M", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                    tTxt.IndexOf("K/T", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                    tTxt.IndexOf("T/L", StringComparison.OrdinalIgnoreCase) >= 0)
                                {
                                    bodyStart = tbl.Range.Start;
                                    break;
                                }
                            }
                        }
                    }
                    catch { }

                    // Matches an article heading at the start of the trimmed text: a number
                    // followed by a dot or a colon, ignoring case. For 'Điều 3. Hiệu lực', group 1
                    // is '3' and the match 'Điều 3.' is 7 characters long, which sets the range
                    // attached to the errors.
                    Regex rgxDieu = new Regex(@"^Điều\s+(\d+)[\.:]", RegexOptions.IgnoreCase);
                    bool isStartBody = false;
                    int quyetDinhCount = 0;
                    
                    // First pass: checks the formatting of article headings and clause numbers
                    // from the top of the document up to bodyStart.
                    foreach (Paragraph p in doc.Paragraphs)
                    {
                        if (p.Range.Start >= bodyStart) break;
                        string pText = NormalizeVietnamese(p.Range.Text).Trim();
                        if (string.IsNullOrEmpty(pText)) continue;
                        string pUpper = pText.ToUpper();

                        // isStartBody turns on at the first paragraph starting with 'Căn cứ', 'Về
                        // việc', 'Theo đề nghị' or 'Xét đề nghị'. After that, a paragraph opening
                        // with CHƯƠNG, QUY ĐỊNH, QUY CHẾ, PHỤ LỤC or a similar heading ends the
                        // pass, so a document attached after the decision is not checked as part
                        // of it. The stop test runs before the flag is set, so the paragraph that
                        // sets the flag can never stop the pass.
                        if (isStartBody && (pUpper.StartsWith("CHƯƠNG ") || pUpper.StartsWith("QUY ĐỊNH") || pUpper.StartsWith("QUY CHẾ") || pUpper.StartsWith("PHỤ LỤC") || pUpper.StartsWith("ĐIỀU LỆ") || pUpper.StartsWith("HƯỚNG DẪN") || pUpper.StartsWith("QUY TRÌNH"))) break;
                        if (pText.StartsWith("Căn cứ", StringComparison.OrdinalIgnoreCase) || pText.StartsWith("Về việc", StringComparison.OrdinalIgnoreCase) || pText.StartsWith("Theo đề nghị", StringComparison.OrdinalIgnoreCase) || pText.StartsWith("Xét đề nghị", StringComparison.OrdinalIgnoreCase))
                        {
                            isStartBody = true;
                        }

                        if (pText.Equals("QUYẾT ĐỊNH", StringComparison.OrdinalIgnoreCase)) quyetDinhCount++;
                        
                        Match match = rgxDieu.Match(pText);
                        if (match.Success)
                        {
                            // FirstLineIndent is measured in points, and 1 cm is 28.3465 points.
                            // The accepted window of 0.98 to 1.28 cm is therefore about 27.8 to
                            // 36.3 pt. A 36 pt indent gives 1.27 cm and passes; a zero indent
                            // gives 0.00 cm and fails.
                            float indentCm = p.FirstLineIndent / 28.3465f;
                            if (indentCm < 0.98f || indentCm > 1.28f)
                            {
                                errors.Add(new ErrorInfo("TEXT", pText.Length > 15 ? pText.Substring(0, 15) : pText, "QD01", 
                                    "Lùi đầu dòng 'Điều' sai quy định (phải từ 1.0cm đến 1.27cm theo Nghị định 30)", 
                                    "1.0cm - 1.27cm", indentCm.ToString("F2") + "cm", "Điều", p.Range.Start, p.Range.Start + match.Length));
                            }

                            // The regex accepts either separator, so the colon form is caught here
                            // instead. This test is case-sensitive and expects exactly one space,
                            // so it fires for 'Điều 2:' but not for 'ĐIỀU 2:' or 'Điều  2:'.
                            if (pText.StartsWith("Điều " + match.Groups[1].Value + ":"))
                            {
                                errors.Add(new ErrorInfo("TEXT", pText.Length > 15 ? pText.Substring(0, 15) : pText, "QD02", 
                                    "Sau số thứ tự Điều phải dùng dấu chấm '.' (không dùng dấu ':')", "Điều X.", pText, "Điều", p.Range.Start, p.Range.Start + match.Length));
                            }

                            try
                            {
                                Range rDieu = doc.Range(p.Range.Start, p.Range.Start + match.Length);
                                // rDieu covers only the matched 'Điều X.' text. The bold test
                                // fails only when no character of it is bold, but the italic test
                                // fails on any value other than 0. A heading that is partly
                                // italic, which Word reports as wdUndefined, is therefore reported
                                // too.
                                if (rDieu.Font.Bold == 0)
                                {
                                    errors.Add(new ErrorInfo("TEXT", pText.Length > 15 ? pText.Substring(0, 15) : pText, "QD03", 
                                        "Tiêu đề 'Điều' chưa in đậm (cụm từ 'Điều X.' phải in đậm đứng)", 
                                        "In đậm, đứng", "Không in đậm", "Điều", p.Range.Start, p.Range.Start + match.Length));
                                }
                                if (rDieu.Font.Italic != 0)
                                {
                                    errors.Add(new ErrorInfo("TEXT", pText.Length > 15 ? pText.Substring(0, 15) : pText, "QD03", 
                                        "Tiêu đề 'Điều' không được in nghiêng", 
                                        "Đứng thẳng", "In nghiêng", "Điều", p.Range.Start, p.Range.Start + match.Length));
                                }
                            }
                            catch { }
                        }

                        // A clause is any paragraph starting with digits, a dot and whitespace,
                        // e.g. '2. Giao ...'. Group 1 is '2.', and only those two characters are
                        // checked for italics. The check applies to every such paragraph in the
                        // range, not only to those under an article.
                        Match matchKhoan = Regex.Match(pText, @"^(\d+\.)\s+");
                        if (matchKhoan.Success)
                        {
                            try
                            {
                                Range rKhoan = doc.Range(p.Range.Start, p.Range.Start + matchKhoan.Groups[1].Length);
                                if (rKhoan.Font.Italic != 0)
                                {
                                    errors.Add(new ErrorInfo("TEXT", pText.Length > 10 ? pText.Substring(0, 10) : pText, "QD04", 
                                        "Số thứ tự Khoản không được in nghiêng", 
                                        "Đứng thẳng", "In nghiêng", "Khoản", p.Range.Start, p.Range.Start + matchKhoan.Groups[1].Length));
                                }
                            }
                            catch { }
                        }
                    }

                    // Second pass over the same range: it locates the decision's parts in order,
                    // namely the title, summary, issuing authority, first and last basis
                    // paragraphs, command line and article headings. These feed the spacing checks
                    // QD11 and QD12.
                    Paragraph pQD = null;
                    Paragraph pTrichYeu = null;
                    Paragraph pThamQuyen = null;
                    Paragraph pCanCuStart = null;
                    Paragraph pCanCuEnd = null;
                    Paragraph pLenh = null;
                    List<Paragraph> dieus = new List<Paragraph>();

                    isStartBody = false;
                    foreach (Paragraph p in doc.Paragraphs)
                    {
                        if (p.Range.Start >= bodyStart) break;
                        string pText = NormalizeVietnamese(p.Range.Text).Trim();
                        if (string.IsNullOrEmpty(pText)) continue;

                        string pUpper = pText.ToUpper();

                        if (isStartBody && (pUpper.StartsWith("CHƯƠNG ") || pUpper.StartsWith("QUY ĐỊNH") || pUpper.StartsWith("QUY CHẾ") || pUpper.StartsWith("PHỤ LỤC") || pUpper.StartsWith("ĐIỀU LỆ") || pUpper.StartsWith("HƯỚNG DẪN") || pUpper.StartsWith("QUY TRÌNH"))) break;
                        if (pText.StartsWith("Căn cứ", StringComparison.OrdinalIgnoreCase) || pText.StartsWith("Về việc", StringComparison.OrdinalIgnoreCase) || pText.StartsWith("Theo đề nghị", StringComparison.OrdinalIgnoreCase) || pText.StartsWith("Xét đề nghị", StringComparison.OrdinalIgnoreCase)) isStartBody = true;

                        // pQD is the first paragraph that is exactly QUYẾT ĐỊNH. The next
                        // non-empty paragraph that starts with neither a basis phrase nor one of
                        // seven authority titles becomes the summary. Every later paragraph goes
                        // to the else branch.
                        if (pUpper == "QUYẾT ĐỊNH" && pQD == null) pQD = p;
                        else if (pQD != null && pTrichYeu == null && !pUpper.StartsWith("CĂN CỨ") && !pUpper.StartsWith("- CĂN CỨ") && 
                                 !pUpper.StartsWith("BAN THƯỜNG VỤ") && !pUpper.StartsWith("THỦ TƯỚNG") && !pUpper.StartsWith("BÍ THƯ") && 
                                 !pUpper.StartsWith("GIÁM ĐỐC") && !pUpper.StartsWith("TỔNG GIÁM ĐỐC") && !pUpper.StartsWith("CHỦ TỊCH") && !pUpper.StartsWith("BỘ TRƯỞNG"))
                        {
                            pTrichYeu = p;
                        }
                        else
                        {
                            // The first authority paragraph after the title, such as one starting
                            // with 'CHỦ TỊCH' or 'ỦY BAN', becomes pThamQuyen, and the remaining
                            // tests are skipped for that paragraph.
                            if (pThamQuyen == null && pQD != null && (pUpper.StartsWith("BAN THƯỜNG VỤ") || pUpper.StartsWith("THỦ TƯỚNG") || pUpper.StartsWith("BÍ THƯ") || pUpper.StartsWith("GIÁM ĐỐC") || pUpper.StartsWith("TỔNG GIÁM ĐỐC") || pUpper.StartsWith("CHỦ TỊCH") || pUpper.StartsWith("BỘ TRƯỞNG") || pUpper.StartsWith("ỦY BAN") || pUpper.StartsWith("UỶ BAN") || pUpper.StartsWith("HỘI ĐỒNG")))
                            {
                                pThamQuyen = p;
                                continue;
                            }

                            // Leading hyphens, dashes, spaces and tabs are stripped so that '- Căn
                            // cứ ...' is recognised. pCanCuStart keeps the first basis paragraph,
                            // and pCanCuEnd moves to each later one, so it ends on the last.
                            string pt = pText.TrimStart('-', '–', '—', ' ', '\t');
                            if (pt.StartsWith("Căn cứ", StringComparison.OrdinalIgnoreCase) || pt.StartsWith("Theo đề nghị", StringComparison.OrdinalIgnoreCase) || pt.StartsWith("Xét đề nghị", StringComparison.OrdinalIgnoreCase))
                            {
                                if (pCanCuStart == null) pCanCuStart = p;
                                pCanCuEnd = p;
                            }
                            else if (pUpper.StartsWith("QUYẾT ĐỊNH:") || (pUpper == "QUYẾT ĐỊNH" && isStartBody != false))
                            {
                                // The command line is either 'QUYẾT ĐỊNH:' or a second bare 'QUYẾT
                                // ĐỊNH' seen once the basis has started. A bare title that arrives
                                // while the summary is still unset becomes the summary instead.
                                // pLenh is overwritten on each match, so it ends on the last one.
                                pLenh = p;
                            }
                            else if (rgxDieu.IsMatch(pText))
                            {
                                // Article headings are collected in document order. Only the first
                                // two are used, by the last spacing pair.
                                dieus.Add(p);
                            }
                        }
                    }

                    // QD11: Dãn cách đoạn Spacing tối thiểu giữa các phần của Quyết định
                    int microSpacingRisks = 0;
                    // Each of six neighbouring pairs counts as cramped when the upper paragraph's
                    // SpaceAfter and the lower one's SpaceBefore are both under 2.5 pt; a pair
                    // with a missing part is skipped. For example, a title with 0 pt after it and
                    // a summary with 0 pt before it add 1, while 6 pt on either side adds nothing.
                    if (pQD != null && pTrichYeu != null && pQD.SpaceAfter < 2.5f && pTrichYeu.SpaceBefore < 2.5f) microSpacingRisks++;
                    if (pTrichYeu != null && pThamQuyen != null && pTrichYeu.SpaceAfter < 2.5f && pThamQuyen.SpaceBefore < 2.5f) microSpacingRisks++;
                    if (pThamQuyen != null && pCanCuStart != null && pThamQuyen.SpaceAfter < 2.5f && pCanCuStart.SpaceBefore < 2.5f) microSpacingRisks++;
                    if (pCanCuEnd != null && pLenh != null && pCanCuEnd.SpaceAfter < 2.5f && pLenh.SpaceBefore < 2.5f) microSpacingRisks++;
                    if (pLenh != null && dieus.Count > 0 && pLenh.SpaceAfter < 2.5f && dieus[0].SpaceBefore < 2.5f) microSpacingRisks++;
                    if (dieus.Count >= 2 && dieus[0].SpaceAfter < 2.5f && dieus[1].SpaceBefore < 2.5f) microSpacingRisks++;

                    // QD11 is added only under the Đảng rules and only when at least two pairs are
                    // cramped. It carries category SKIP and no document range.
                    if (microSpacingRisks >= 2 && UserConfig.IsDangStandard)
                    {
                        errors.Add(new ErrorInfo("SKIP", "Quyết định", "QD11", "Các phần trong Quyết định bị dính sát dòng (khuyến nghị dãn cách đoạn Spacing tối thiểu 6pt giữa Tên loại, Thẩm quyền, Căn cứ và Lệnh QUYẾT ĐỊNH:)", "Dãn cách Spacing tối thiểu 6pt", "Dính sát dòng (Spacing 0pt)", "", -1, -1));
                    }

                    // QD12: Giữa chức danh ban hành và Căn cứ phải cách 1 dòng trống
                    if (pThamQuyen != null && pCanCuStart != null)
                    {
                        // Counts paragraphs that are empty after normalizing and trimming and that
                        // lie strictly between the authority line and the first basis paragraph,
                        // judged by comparing range starts. The loop walks from the first
                        // paragraph of the document and breaks when it reaches the basis
                        // paragraph.
                        int actualEmptyCount = 0;
                        foreach (Paragraph p in doc.Paragraphs)
                        {
                            if (p.Range.Start > pThamQuyen.Range.Start)
                            {
                                if (p.Range.Start >= pCanCuStart.Range.Start) break;
                                string text = NormalizeVietnamese(p.Range.Text).Trim();
                                if (string.IsNullOrEmpty(text)) actualEmptyCount++;
                            }
                        }

                        // With no blank paragraph between them, QD12 is added with a range running
                        // from the start of the authority line to the end of the first basis
                        // paragraph.
                        if (actualEmptyCount == 0)
                        {
                            string pThamQuyenText = NormalizeVietnamese(pThamQuyen.Range.Text).Trim();
                            errors.Add(new ErrorInfo("TEXT", pThamQuyenText.Length > 25 ? pThamQuyenText.Substring(0, 25) : pThamQuyenText, "QD12", 
                                "Giữa chức danh ban hành và Căn cứ cần cách 1 dòng trống", 
                                "Cách 1 dòng trống (trên dưới = 0pt)", "Chưa cách dòng", "Thẩm quyền", pThamQuyen.Range.Start, pCanCuStart.Range.End));
                        }
                        else if (pThamQuyen.SpaceAfter > 3f)
                        {
                            // SpaceAfter is checked only when at least one blank paragraph is
                            // already present. A value above 3 pt on the authority line is then
                            // reported as too much distance: 6 pt fails, while 3 pt passes.
                            string pThamQuyenText = NormalizeVietnamese(pThamQuyen.Range.Text).Trim();
                            errors.Add(new ErrorInfo("TEXT", pThamQuyenText.Length > 25 ? pThamQuyenText.Substring(0, 25) : pThamQuyenText, "QD12", 
                                "Chức danh ban hành có khoảng cách dưới (SpaceAfter > 0pt) khi đã cách 1 dòng làm dãn quá xa", 
                                "SpaceAfter = 0pt", "SpaceAfter = " + pThamQuyen.SpaceAfter.ToString("0.#") + "pt", "Thẩm quyền", pThamQuyen.Range.Start, pThamQuyen.Range.End));
                        }
                    }
                }
            }
            catch { }
        }
    }
}
