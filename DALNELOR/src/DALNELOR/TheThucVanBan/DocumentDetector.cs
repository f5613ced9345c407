/*
 * Reads the active Word document and guesses three things: whether it belongs to the Party set or
 * the administrative set, what type of document it is, and what level issued it. It then stores
 * the matching RuleStandard in UserConfig, asks the ribbon to refresh, and shows a summary. All
 * work happens in the single DetectAndApply method, in a fixed order. The Party/administrative
 * flag is decided first and steers the type-name mapping, the level search and the saved standard.
 * Type and level are only reported, and the only state written outside the method is
 * UserConfig.CurrentStandard.
 */
using System;
using Word = Microsoft.Office.Interop.Word;
using Office = Microsoft.Office.Core;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace DALNELOR.TheThucVanBan
{
    // Nhận diện văn bản và tự động chọn bộ quy chuẩn (Hướng dẫn 05-HD/VPTW hoặc Nghị định 30/2020/NĐ-CP).
    public static class DocumentDetector
    {
        /// <summary>
        /// Runs the whole detection in one pass against app.ActiveDocument. The ribbon argument may
        /// be null; in that case the standard is still assigned and saved, but no ribbon refresh is
        /// requested. The outcome is the changed UserConfig.CurrentStandard plus a message box, not
        /// a return value.
        /// </summary>
        public static void DetectAndApply(Word.Application app, Office.IRibbonUI ribbon)
        {
            // The null test comes first, so app.Documents is never read through a null reference.
            // With no open document the method warns and exits before touching UserConfig.
            if (app == null || app.Documents.Count == 0)
            {
                MessageBox.Show("Vui lòng mở một tài liệu Word để nhận diện văn bản.", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Any exception thrown inside this block ends in the error box below, for example
            // while reading ActiveDocument or Content.Text. If it happens before step 4, the saved
            // standard is left unchanged.
            try
            {
                Word.Document doc = app.ActiveDocument;
                // fullText is the main body text of the document; it feeds both the Party keyword
                // test and the number-symbol fallback for the type.
                string fullText = doc.Content.Text;

                // 1. Phân loại Cơ quan Đảng hay Hành chính/Doanh nghiệp dựa trên từ khóa định danh cốt lõi
                bool isParty = false;
                // Default used when none of the keywords below appears; it is replaced only when a
                // keyword is found.
                string recommendedStandard = "Nghị định 30/2020/NĐ-CP (Hành chính Nhà nước / Doanh nghiệp)";
                string[] partyKeywords = new string[] { "ĐẢNG CỘNG SẢN VIỆT NAM", "TỈNH ỦY", "ĐẢNG ỦY", "CHI BỘ", "BAN THƯỜNG VỤ", "BAN CHẤP HÀNH" };
                
                foreach (string key in partyKeywords)
                {
                    // The search is a case-insensitive substring match over the whole body. A
                    // keyword anywhere, including body text that merely mentions such a body, sets
                    // isParty. The loop stops at the first hit because one is enough.
                    if (fullText.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        isParty = true;
                        recommendedStandard = "Hướng dẫn 05-HD/VPTW (Cơ quan của Đảng)";
                        break;
                    }
                }

                // 2. Nhận diện thể loại văn bản dựa trên các tiêu đề, loại phổ biến
                string detectedType = "";
                // When a paragraph could match two entries, the one listed earlier in this array
                // wins.
                string[] officialTypes = new string[] {
                    "QUYẾT ĐỊNH", "NGHỊ QUYẾT", "CHỈ THỊ", "TỜ TRÌNH", "KẾ HOẠCH", 
                    "BÁO CÁO", "THÔNG BÁO", "BIÊN BẢN", "CÔNG ĐIỆN", "GIẤY MỜI", "GIẤY GIỚI THIỆU",
                    "QUY ĐỊNH", "QUY CHẾ", "HƯỚNG DẪN", "ĐỀ ÁN", "DỰ ÁN", "PHƯƠNG ÁN", "PHỤ LỤC", "GIẤY NGHỈ PHÉP"
                };

                // Only the first 30 paragraphs are examined, or fewer if the document is shorter.
                // Word paragraph indexes start at 1, hence the 1..scanLimit loop.
                int scanLimit = Math.Min(doc.Paragraphs.Count, 30);
                for (int i = 1; i <= scanLimit; i++)
                {
                    // Range.Text of a paragraph ends with the paragraph mark. Trim removes it
                    // together with surrounding spaces, which lets Equals succeed on a line
                    // holding only the title.
                    string paraText = doc.Paragraphs[i].Range.Text.Trim();
                    bool stop = false;
                    foreach (string type in officialTypes)
                    {
                        // A paragraph counts as a title when it equals a type or starts with the
                        // type followed by a space or a colon. For example, "GIẤY MỜI Họp giao
                        // ban" yields GIẤY MỜI. "QUYẾT ĐỊNHX" matches nothing, because the
                        // character after the type is neither a space nor a colon.
                        if (paraText.Equals(type, StringComparison.OrdinalIgnoreCase) ||
                            paraText.StartsWith(type + " ", StringComparison.OrdinalIgnoreCase) ||
                            paraText.StartsWith(type + ":", StringComparison.OrdinalIgnoreCase))
                        {
                            detectedType = type;
                            stop = true;
                            break;
                        }
                    }
                    // stop carries the inner break out to the paragraph loop, so the earliest
                    // matching paragraph decides the type.
                    if (stop) break;
                }

                // Quét số hiệu nếu không tìm thấy loại ở dòng đầu
                if (string.IsNullOrEmpty(detectedType))
                {
                    // Fallback that looks for a number-symbol pattern such as "/BC-" or "-BC/"
                    // anywhere in the upper-cased text. The chain is ordered and the first hit
                    // wins: a report that also cites a "/QĐ-" number becomes BÁO CÁO because that
                    // test comes earlier. If nothing matches, detectedType stays empty and the
                    // default name applies.
                    string upperText = fullText.ToUpper();
                    if (upperText.Contains("/GM-") || upperText.Contains("-GM/")) detectedType = "GIẤY MỜI";
                    else if (upperText.Contains("/CĐ-") || upperText.Contains("/CD-") || upperText.Contains("-CĐ/")) detectedType = "CÔNG ĐIỆN";
                    else if (upperText.Contains("/GGT-") || upperText.Contains("-GGT/")) detectedType = "GIẤY GIỚI THIỆU";
                    else if (upperText.Contains("/BB-") || upperText.Contains("-BB/")) detectedType = "BIÊN BẢN";
                    else if (upperText.Contains("/BC-") || upperText.Contains("-BC/")) detectedType = "BÁO CÁO";
                    else if (upperText.Contains("/TTR-") || upperText.Contains("-TTR/")) detectedType = "TỜ TRÌNH";
                    else if (upperText.Contains("/QĐ-") || upperText.Contains("-QĐ/")) detectedType = "QUYẾT ĐỊNH";
                    else if (upperText.Contains("/TB-") || upperText.Contains("-TB/")) detectedType = "THÔNG BÁO";
                    else if (upperText.Contains("/CT-") || upperText.Contains("-CT/")) detectedType = "CHỈ THỊ";
                    else if (upperText.Contains("/KH-") || upperText.Contains("-KH/")) detectedType = "KẾ HOẠCH";
                }

                // Nếu chưa xác định được thể loại, mặc định là Công văn hành chính
                string mappedTypeName = "Công văn hành chính (Mẫu 1.5 - NĐ 30/2020/NĐ-CP)";
                // detectedType is always one of the officialTypes strings or empty, so the case
                // labels must spell them exactly as in that array. In the Party branch, NGHỊ
                // QUYẾT, ĐỀ ÁN, DỰ ÁN, PHƯƠNG ÁN, PHỤ LỤC, GIẤY NGHỈ PHÉP and the empty string all
                // fall to the default dispatch label.
                if (isParty)
                {
                    switch (detectedType)
                    {
                        case "QUYẾT ĐỊNH": mappedTypeName = "Quyết định của Đảng (Mẫu 2 - HD 05-HD/VPTW)"; break;
                        case "QUY ĐỊNH":
                        case "QUY CHẾ": mappedTypeName = "Quy định / Quy chế của Đảng (Mẫu 3 - HD 05-HD/VPTW)"; break;
                        case "BÁO CÁO": mappedTypeName = "Báo cáo của Đảng (HD số 05-HD/VPTW ngày 27/5/2026)"; break;
                        case "TỜ TRÌNH": mappedTypeName = "Tờ trình của Đảng (HD số 05-HD/VPTW ngày 27/5/2026)"; break;
                        case "GIẤY MỜI": mappedTypeName = "Giấy mời của Đảng (HD số 05-HD/VPTW ngày 27/5/2026)"; break;
                        case "CÔNG ĐIỆN": mappedTypeName = "Công điện của Đảng (HD số 05-HD/VPTW ngày 27/5/2026)"; break;
                        case "GIẤY GIỚI THIỆU": mappedTypeName = "Giấy giới thiệu của Đảng (HD số 05-HD/VPTW ngày 27/5/2026)"; break;
                        case "BIÊN BẢN": mappedTypeName = "Biên bản của Đảng (HD số 05-HD/VPTW ngày 27/5/2026)"; break;
                        case "THÔNG BÁO": mappedTypeName = "Thông báo của Đảng (HD số 05-HD/VPTW ngày 27/5/2026)"; break;
                        case "CHỈ THỊ": mappedTypeName = "Chỉ thị của Đảng (HD số 05-HD/VPTW ngày 27/5/2026)"; break;
                        case "KẾ HOẠCH": mappedTypeName = "Kế hoạch của Đảng (HD số 05-HD/VPTW ngày 27/5/2026)"; break;
                        case "HƯỚNG DẪN": mappedTypeName = "Hướng dẫn của Đảng (HD số 05-HD/VPTW ngày 27/5/2026)"; break;
                        default: mappedTypeName = "Công văn của Đảng (Mẫu 1 - HD số 05-HD/VPTW ngày 27/5/2026)"; break;
                    }
                }
                else
                {
                    // In the administrative branch, ĐỀ ÁN, DỰ ÁN, PHƯƠNG ÁN, GIẤY NGHỈ PHÉP and an
                    // empty result fall to the default dispatch label.
                    switch (detectedType)
                    {
                        case "QUYẾT ĐỊNH": mappedTypeName = "Quyết định (Mẫu 1.2 quy định trực tiếp / Mẫu 1.3 ban hành kèm theo - NĐ 30)"; break;
                        case "BÁO CÁO": mappedTypeName = "Báo cáo (Mẫu 1.4 văn bản có tên loại - NĐ 30)"; break;
                        case "TỜ TRÌNH": mappedTypeName = "Tờ trình (Mẫu 1.4 văn bản có tên loại - NĐ 30)"; break;
                        case "GIẤY MỜI": mappedTypeName = "Giấy mời (Mẫu 1.7 - NĐ 30)"; break;
                        case "CÔNG ĐIỆN": mappedTypeName = "Công điện (Mẫu 1.6 - NĐ 30)"; break;
                        case "GIẤY GIỚI THIỆU": mappedTypeName = "Giấy giới thiệu (Mẫu 1.8 - NĐ 30)"; break;
                        case "BIÊN BẢN": mappedTypeName = "Biên bản (Mẫu 1.9 - NĐ 30)"; break;
                        case "THÔNG BÁO": mappedTypeName = "Thông báo (Mẫu 1.4 - NĐ 30)"; break;
                        case "CHỈ THỊ": mappedTypeName = "Chỉ thị (Mẫu 1.4 - NĐ 30)"; break;
                        case "KẾ HOẠCH": mappedTypeName = "Kế hoạch (Mẫu 1.4 - NĐ 30)"; break;
                        case "QUY ĐỊNH":
                        case "QUY CHẾ": mappedTypeName = "Quy định / Quy chế (Mẫu 1.4 - NĐ 30)"; break;
                        case "HƯỚNG DẪN": mappedTypeName = "Hướng dẫn (Mẫu 1.4 - NĐ 30)"; break;
                        case "NGHỊ QUYẾT": mappedTypeName = "Nghị quyết (Mẫu 1.1 / Mẫu 1.4 - NĐ 30)"; break;
                        case "PHỤ LỤC": mappedTypeName = "Phụ lục văn bản"; break;
                        default: mappedTypeName = "Công văn hành chính (Mẫu 1.5 - NĐ 30)"; break;
                    }
                }

                // 3. Trích xuất cấp ban hành từ tiêu ngữ/cơ quan chủ quản
                string scanSource = "";
                // Builds scanSource from up to 3 tables, up to 35 paragraphs, the first section's
                // primary header and up to 4000 characters from the start. Each read has its own
                // try, so one failing read does not discard the others. If every read fails,
                // scanSource stays empty and level keeps its default. Overlapping text appended
                // twice is harmless, since later tests only check whether a phrase is present.
                try
                {
                    // Đọc bảng biểu tiêu ngữ/tiêu đề ở vài dòng đầu (ví dụ tiêu ngữ CNH-DCVN)
                    int tableCount = Math.Min(doc.Tables.Count, 3);
                    for (int t = 1; t <= tableCount; t++)
                    {
                        try
                        {
                            // Word collections are 1-based, so the loop starts at table 1. Table
                            // text carries cell markers, which the cleanup below turns into
                            // spaces.
                            scanSource += doc.Tables[t].Range.Text + "\n";
                        }
                        catch { }
                    }
                    // Đọc các đoạn văn bản ở trang đầu
                    int paraLimit = Math.Min(doc.Paragraphs.Count, 35);
                    for (int p = 1; p <= paraLimit; p++)
                    {
                        try
                        {
                            scanSource += doc.Paragraphs[p].Range.Text + "\n";
                        }
                        catch { }
                    }
                    // Đọc tiêu đề đầu trang
                    try
                    {
                        // Only the primary header of the first section is read; first-page and
                        // even-page headers are not included.
                        if (doc.Sections.Count > 0 && doc.Sections[1].Headers != null)
                        {
                            scanSource += doc.Sections[1].Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Text + "\n";
                        }
                    }
                    catch { }
                    // Quét giới hạn câu chữ trên trang đầu tiên
                    try
                    {
                        // Clamps the end to the document's content end, so Range is never asked
                        // for more than exists. For a document ending at position 2500, the range
                        // read is 0..2500.
                        int charLimit = Math.Min(4000, doc.Content.End);
                        scanSource += doc.Range(0, charLimit).Text + "\n";
                    }
                    catch { }
                }
                catch { }

                // Table text marks cell and row ends with "\r\a". The first replacement turns each
                // run of CR, LF, tab and bell into one space, and the second collapses any other
                // whitespace runs. So "TỈNH ỦY\r\a\r\a" becomes "TỈNH ỦY", and a name broken
                // across lines can be matched as one phrase.
                string sourceClean = Regex.Replace(scanSource, @"[\r\n\t\a]+", " ");
                sourceClean = Regex.Replace(sourceClean, @"\s+", " ").Trim();

                // Kept when no pattern in the matching branch is found.
                string level = "Cấp Cơ quan / Doanh nghiệp";
                // Each if/else chain stops at its first match, so broader bodies are tested before
                // narrower ones. A text naming both "TỈNH ỦY" and "CHI BỘ" yields the provincial
                // level. "ĐẢNG ỦY" is tested last because it appears at many levels.
                if (isParty)
                {
                    if (sourceClean.IndexOf("BAN CHẤP HÀNH TRUNG ƯƠNG", StringComparison.OrdinalIgnoreCase) >= 0 ||
                        sourceClean.IndexOf("BỘ CHÍNH TRỊ", StringComparison.OrdinalIgnoreCase) >= 0 ||
                        sourceClean.IndexOf("BAN BÍ THƯ", StringComparison.OrdinalIgnoreCase) >= 0 ||
                        sourceClean.IndexOf("VĂN PHÒNG TRUNG ƯƠNG ĐẢNG", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        level = "Ban Chấp hành Trung ương / Bộ Chính trị / Ban Bí thư";
                    }
                    else if (sourceClean.IndexOf("TỈNH ỦY", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("THÀNH ỦY", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        level = "Cấp Tỉnh ủy / Thành ủy trực thuộc TW";
                    }
                    else if (sourceClean.IndexOf("HUYỆN ỦY", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("QUẬN ỦY", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("THỊ ỦY", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        level = "Cấp Huyện ủy / Quận ủy / Thị ủy";
                    }
                    else if (sourceClean.IndexOf("CHI BỘ", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("CHI ỦY", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        level = "Cấp Chi bộ / Chi ủy cơ sở";
                    }
                    else if (sourceClean.IndexOf("ĐẢNG ỦY", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        level = "Cấp Đảng ủy cơ sở / cấp trên cơ sở";
                    }
                }
                else
                {
                    // Ưu tiên nhận diện riêng đơn vị điện lực địa phương
                    bool hasNinhBinh = sourceClean.IndexOf("Ninh Bình", StringComparison.OrdinalIgnoreCase) >= 0;
                    // hasDienLuc accepts any of several power-sector markers. It must be true
                    // together with hasNinhBinh for the first, most specific label to be chosen.
                    bool hasDienLuc = sourceClean.IndexOf("Điện lực", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                      sourceClean.IndexOf("DALNELOR", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                      sourceClean.IndexOf("PC Ninh Bình", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                      sourceClean.IndexOf("PC NinhBinh", StringComparison.OrdinalIgnoreCase) >= 0;

                    // "Tổng công ty" is blanked out so the company names below do not match inside it.
                    string companySource = Regex.Replace(sourceClean, "Tổng công ty", " ", RegexOptions.IgnoreCase);
                    // This pair is tested before every company and agency pattern, so such a
                    // document gets its own label even when it also names a corporation or the
                    // group.
                    if (hasNinhBinh && hasDienLuc)
                    {
                        level = "Công ty TNHH MTV Điện lực Hồng Lam (HLPC)";
                    }
                    else if (companySource.IndexOf("Công ty TNHH MTV Điện lực", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             companySource.IndexOf("Công ty Điện lực", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             companySource.IndexOf("Công ty CP Điện lực", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             companySource.IndexOf("Công ty Cổ phần Điện lực", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             companySource.IndexOf("Công ty Nhiệt điện", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             companySource.IndexOf("Công ty Thủy điện", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             companySource.IndexOf("Công ty Dịch vụ Điện lực", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             companySource.IndexOf("Công ty Thí nghiệm điện", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // Reached when companySource still holds a company phrase after "Tổng công
                        // ty" was blanked. For example, "Tổng công ty Điện lực miền Bắc" turns
                        // into "  Điện lực miền Bắc", no longer contains "Công ty Điện lực", and
                        // falls through to the corporation test below.
                        level = "Cấp Công ty / Đơn vị thành viên Điện lực";
                    }
                    else if (sourceClean.IndexOf("Tổng công ty Điện lực", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("Tổng công ty Phát điện", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("Tổng công ty Truyền tải điện", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("EVNNPC", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("EVNCPC", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("EVNSPC", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("EVNHANOI", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("EVNHCMC", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("EVNGENCO", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("GENCO", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("EVNNPT", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // These checks use sourceClean, where "Tổng công ty" is still present, so
                        // a text that names only a corporation lands here.
                        level = "Cấp Tổng công ty Điện lực (EVNNPC / EVNCPC...)";
                    }
                    else if (sourceClean.IndexOf("TẬP ĐOÀN ĐIỆN LỰC VIỆT NAM", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("Tập đoàn Điện lực", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // Tested after the corporation patterns, so a document naming both a
                        // corporation and the group gets the corporation level.
                        level = "Tập đoàn Điện lực Việt Nam (EVN)";
                    }
                    else if (sourceClean.IndexOf("ỦY BAN NHÂN DÂN TỈNH", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("UBND TỈNH", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("HỘI ĐỒNG NHÂN DÂN TỈNH", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("HĐND TỈNH", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // Provincial government is tested before ministries, departments and
                        // district or commune bodies, so a letter that mentions a province wins
                        // over those.
                        level = "Cấp Tỉnh / Thành phố trực thuộc TW";
                    }
                    else if (sourceClean.IndexOf("BỘ ", StringComparison.Ordinal) >= 0 ||
                             sourceClean.IndexOf("BỘ NỘI VỤ", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("BỘ TÀI CHÍNH", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("BỘ CÔNG THƯƠNG", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // "BỘ " is compared with Ordinal, which is case-sensitive. Only the
                        // upper-case word followed by a space counts, as in a ministry name
                        // printed in capitals.
                        level = "Cấp Bộ / Cơ quan ngang Bộ";
                    }
                    else if (sourceClean.IndexOf("TỔNG CỤC ", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("CỤC ", StringComparison.Ordinal) >= 0)
                    {
                        // "CỤC " is case-sensitive while "TỔNG CỤC " is not; both require the
                        // trailing space.
                        level = "Cấp Cục / Tổng cục trực thuộc Bộ";
                    }
                    else if (sourceClean.IndexOf("SỞ ", StringComparison.Ordinal) >= 0)
                    {
                        // Only upper-case "SỞ " followed by a space matches here.
                        level = "Cấp Sở / Ban / Ngành cấp Tỉnh";
                    }
                    else if (sourceClean.IndexOf("ỦY BAN NHÂN DÂN HUYỆN", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("UBND HUYỆN", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("ỦY BAN NHÂN DÂN QUẬN", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("UBND QUẬN", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("ỦY BAN NHÂN DÂN THÀNH PHỐ", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("UBND THÀNH PHỐ", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("ỦY BAN NHÂN DÂN THỊ XÃ", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("UBND THỊ XÃ", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // District-level names are tested only after every higher body has failed
                        // to match.
                        level = "Cấp Huyện / Quận / Thị xã / Thành phố thuộc Tỉnh";
                    }
                    else if (sourceClean.IndexOf("ỦY BAN NHÂN DÂN XÃ", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("UBND XÃ", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("ỦY BAN NHÂN DÂN PHƯỜNG", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("UBND PHƯỜNG", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("ỦY BAN NHÂN DÂN THỊ TRẤN", StringComparison.OrdinalIgnoreCase) >= 0 ||
                             sourceClean.IndexOf("UBND THỊ TRẤN", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // Lowest level in the chain; if even this fails, the default level set
                        // above remains.
                        level = "Cấp Xã / Phường / Thị trấn";
                    }
                }

                // 4. Tự động chuyển đổi và Áp dụng bộ quy chuẩn phù hợp
                UserConfig.CurrentStandard = isParty ? RuleStandard.HD05_Dang : RuleStandard.ND30;
                // Runs after CurrentStandard has been assigned. The standard depends only on
                // isParty; the detected type and level are shown to the user but not stored.
                UserConfig.SaveStandard();
                if (ribbon != null)
                {
                    // Invalidate makes Office drop its cached ribbon state and call the control
                    // callbacks again, so the ribbon can show the newly selected standard.
                    ribbon.Invalidate();
                }

                // 5. Hiển thị kết quả nhận diện
                string report = string.Format(
                    "🔍 KẾT QUẢ NHẬN DIỆN VĂN BẢN TỰ ĐỘNG:\n\n" +
                    "1. Bộ quy chuẩn áp dụng:  👉 {0}\n" +
                    "2. Thể loại văn bản:     👉 {1}\n" +
                    "3. Cấp ban hành:         👉 {2}\n\n" +
                    "Hệ thống đã tự động chuyển đổi Bộ quy tắc trên thanh công cụ về đúng chuẩn này!",
                    recommendedStandard, mappedTypeName, level);

                // Shown only when every step above completed. The placeholders are filled with
                // recommendedStandard, mappedTypeName and level, in that order.
                MessageBox.Show(report, "Nhận Diện Thể Thức Văn Bản Thành Công", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // Only the exception message is shown and nothing is rolled back. If the failure
                // happens after step 4, the new standard stays assigned.
                MessageBox.Show("Lỗi khi nhận diện văn bản: " + ex.Message, "Lỗi", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
