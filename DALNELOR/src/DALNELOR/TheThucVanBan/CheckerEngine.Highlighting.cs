using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using Word = Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    // ================================================================
    //  CHECKER ENGINE
    // ================================================================
    // Class chứa toàn bộ logic check tài liệu.
    // ============================================================
    //  Checker Engine: class chứa toàn bộ logic kiểm tra thể thức
    // ============================================================
    public partial class CheckerEngine
    {
        // ================================================================
        //  BÔI MÀU NỀN TRONG FILE GỐC
        // ================================================================
        /// <summary>
        /// Bôi màu nền vàng (Yellow) trong file gốc cho các lỗi tìm được vị trí.
        /// </summary>
        public static int HighlightErrorsInDoc(Document doc, List<ErrorInfo> errors)
        {
            // The return value counts highlight operations, not errors. Whitespace runs and
            // multi-match targets add one per match.
            if (doc == null || errors == null || errors.Count == 0) return 0;
            int count = 0;
            try
            {
                // Each distinct TEXT target is searched once, whatever its code. A later error
                // with the same target string is ignored, even if the first one was skipped by the
                // brand or "./." checks.
                var textBolded = new HashSet<string>();

                foreach (var err in errors)
                {
                    string type = err.Type;
                    string target = err.Target;
                    // SKIP entries and entries without a target are never highlighted, even if
                    // they carry a range.
                    if (type == "SKIP" || string.IsNullOrEmpty(target)) continue;

                    // PRIORITY: Dùng RangeStart/RangeEnd để highlight chính xác vị trí lỗi
                    if (err.RangeStart >= 0 && err.RangeEnd > err.RangeStart && err.RangeEnd <= doc.Content.End)
                    {
                        // If building or colouring the stored range throws, the catch falls
                        // through to the text searches below, so the error is not dropped.
                        try
                        {
                            int rs = err.RangeStart;
                            int re = err.RangeEnd;
                            // A span longer than one character loses its last position, so
                            // RangeStart 10 and RangeEnd 15 highlight 10..14. A one-character span
                            // (RangeEnd = RangeStart + 1) is kept whole, so the range is never
                            // empty.
                            if (re > rs + 1) re--;

                            Range errRange = doc.Range(rs, re);
                            errRange.HighlightColorIndex = WdColorIndex.wdYellow;
                            count++;
                            continue;
                        }
                        catch { }
                    }

                    // TEXT error rỗng (trailing spaces / invalid char)
                    if (type == "TEXT" && target.Trim().Length == 0 && target.Length > 0)
                    {
                        // Do dai dau cach/ky tu khong hop le - mo dung chi chinh xac cac ky tu dau cach lien tiep
                        Range searchRange = doc.Content;
                        searchRange.Find.ClearFormatting();
                        searchRange.Find.Text = "  "; // Tìm 2 dấu cách liên tiếp
                        searchRange.Find.Forward = true;
                        searchRange.Find.Wrap = WdFindWrap.wdFindStop;
                        int safetyCounter = 0;
                        // Only the first 50 runs are highlighted. The search ignores the target's
                        // content and always looks for two spaces anywhere in the document.
                        while (searchRange.Find.Execute() && safetyCounter < 50)
                        {
                            int foundStart = searchRange.Start;
                            int foundEnd = searchRange.End;
                            int paraStart = searchRange.Paragraphs[1].Range.Start;
                            // -1 leaves out the paragraph mark.
                            int paraEnd = searchRange.Paragraphs[1].Range.End - 1;
                            // Up to 3 characters of context are added on each side, clipped to the
                            // paragraph. A run at 100..102 in paragraph 80..150 highlights
                            // 97..105.
                            int subStart = Math.Max(paraStart, foundStart - 3);
                            int subEnd = Math.Min(paraEnd, foundEnd + 3);
                            Range subRange = doc.Range(subStart, subEnd);
                            subRange.HighlightColorIndex = WdColorIndex.wdYellow;
                            count++;
                            safetyCounter++;
                            // Collapsing to the end makes the next Execute resume after this run
                            // instead of finding it again.
                            searchRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                        }
                        // Whitespace errors never reach the HEADER or TEXT branches, whether or
                        // not any run was found.
                        continue;
                    }

                    // Xử lý HEADER (Đường dẫn/Tổ chức) - check trước khi chạy TABLE/TEXT
                    if (type == "HEADER" && doc.Tables.Count >= 1)
                    {
                        // 1. SVCQ: chỉ kiểm tra Ô tổ chức ban hành (Cell(1,1) của bảng 1), không phải cả bảng
                        if (err.Code.StartsWith("CQ") || err.Code.StartsWith("D_CQ"))
                        {
                            bool svcqFound = false;
                            try
                            {
                                // Cell(1,1) của bảng đầu tiên là ô tổ chức ban hành.
                                Cell svcqCell = doc.Tables[1].Cell(1, 1);
                                foreach (Paragraph svcqPara in svcqCell.Range.Paragraphs)
                                {
                                    string paraText = NormalizeVietnamese(svcqPara.Range.Text).Trim();
                                    // The whole normalized paragraph must equal the target,
                                    // ignoring case. A substring does not match.
                                    if (string.Equals(paraText, target, StringComparison.OrdinalIgnoreCase))
                                    {
                                        int paraStart = svcqPara.Range.Start;
                                        // End - 1 drops the paragraph or cell mark. Max keeps the
                                        // end from falling before the start on an empty paragraph.
                                        int paraEnd = Math.Max(paraStart, svcqPara.Range.End - 1);
                                        Range svcqParaRange = doc.Range(paraStart, paraEnd);
                                        svcqParaRange.HighlightColorIndex = WdColorIndex.wdYellow;
                                        count++;
                                        svcqFound = true;
                                        // Only the first matching paragraph in the cell is
                                        // highlighted.
                                        break;
                                    }
                                }
                            }
                            catch { }

                            // If no paragraph matched, or the cell could not be read, the whole
                            // first table is searched instead.
                            if (svcqFound) continue; // Nếu đã tô được SVCQ chính xác, bỏ qua bước sau
                        }

                        // 2. Logic tô màu bảng chung (fallback cho các loại lỗi khác hoặc nếu SVCQ tìm gán phần tử khác)
                        Range hdrRange = doc.Tables[1].Range;
                        hdrRange.Find.ClearFormatting();
                        hdrRange.Find.Text = target;
                        hdrRange.Find.MatchCase = true;
                        hdrRange.Find.Forward = true;
                        hdrRange.Find.Wrap = WdFindWrap.wdFindStop;
                        // A successful Find shrinks hdrRange to the match, so only the first
                        // matching text in table 1 is coloured.
                        if (hdrRange.Find.Execute())
                        {
                            hdrRange.HighlightColorIndex = WdColorIndex.wdYellow;
                            count++;
                        }
                        // HEADER errors never fall through to the document-wide search, even when
                        // nothing was found.
                        continue;
                    }

                    // Xử lý TEXT (Sai Font, Sai Kích thước, Chấm câu, Viết thường, Khoảng cách, Khác)
                    if (type != "TABLE" && type == "TEXT" && !textBolded.Contains(target))
                    {
                        textBolded.Add(target);
                        // These codes bypass the prefix and keyword exclusions and the
                        // 30-character limit below. A target of exactly "QUYẾT ĐỊNH" is still
                        // never searched.
                        bool isSensitiveQuote = (err.Code == "CV_CC02" || err.Code.StartsWith("CT") || err.Code.StartsWith("N05") || err.Code == "ND05" || err.Code.StartsWith("SK01") || err.Code.StartsWith("SK05"));
                        if ((isSensitiveQuote || (!err.Code.StartsWith("KY") && !err.Code.StartsWith("D_KY") && !err.Code.StartsWith("KC")
                            && !err.Code.StartsWith("P0") && !err.Code.StartsWith("CC") && !err.Code.StartsWith("D_CC") && !err.Code.StartsWith("D_ND") && err.Code != "NN00"
                            && target.Length <= 30 && !target.Contains("Điện lực") && !target.Contains("Công ty") && !target.Contains("GIÁM ĐỐC") && !target.Contains("Bí thư") && !target.Contains("Nguyễn Văn An")))
                            && !(target == "QUYẾT ĐỊNH"))
                            // ^ Bỏ qua lỗi ký + chức vụ/tên đơn vị/tên người + các đặc thù khác để tránh tô nhầm
                        {
                            // NHÁNH A: Tô màu/Highlight khu vực tìm thấy text trong văn bản chính
                            Range mainRange = doc.Content;
                            mainRange.Find.ClearFormatting();
                            mainRange.Find.Text = target;
                            mainRange.Find.MatchCase = true;
                            mainRange.Find.Forward = true;
                            mainRange.Find.Wrap = WdFindWrap.wdFindStop;

                            // NC codes reach this loop only if they passed the exclusion filter,
                            // because NC is not in isSensitiveQuote.
                            if (err.Code.StartsWith("CT") || err.Code.StartsWith("NC") || err.Code.StartsWith("N05") || err.Code == "ND05" || err.Code == "CV_CC02" || err.Code.StartsWith("SK01") || err.Code.StartsWith("SK05"))
                            {
                                // Whole-word matching is used only for a single word of word
                                // characters. "abc" is matched as a whole word; "a b" and "x." are
                                // matched anywhere.
                                mainRange.Find.MatchWholeWord = !target.Contains(" ") && !System.Text.RegularExpressions.Regex.IsMatch(target, @"[^\w\s]");
                                int matchCount = 0;
                                while (mainRange.Find.Execute())
                                {
                                    mainRange.HighlightColorIndex = WdColorIndex.wdYellow;
                                    count++;
                                    matchCount++;
                                    mainRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                                    // At most 50 occurrences of one target are highlighted.
                                    if (matchCount >= 50) break;
                                }
                            }
                            else
                            {
                                // Chỉ tìm 1 lần duy nhất đầu tiên để an toàn tối đa!
                                if (mainRange.Find.Execute())
                                {
                                    // FIX DRIFT: bảo vệ từ khóa thương hiệu EVN (luôn nghiêng)
                                    if (target.Contains("EVN"))
                                    {
                                        string foundText = mainRange.Text ?? "";
                                        bool skipBecauseBrand = false;
                                        foreach (string brand in EVN_BRAND_UNITS)
                                        {
                                            int brandIdx = foundText.IndexOf(brand, System.StringComparison.Ordinal);
                                            if (brandIdx >= 0)
                                            {
                                                try
                                                {
                                                    Range nChar = doc.Range(mainRange.Start + brandIdx, mainRange.Start + brandIdx + 3);
                                                    Range hieuChars = doc.Range(mainRange.Start + brandIdx + 3, mainRange.Start + brandIdx + brand.Length);
                                                    // Mixed formatting is not 0 either, so the first
                                                    // three characters of the brand must all be
                                                    // non-italic.
                                                    bool nNormal = nChar.Font.Italic == 0;
                                                    // 9999999 is Word's value for mixed formatting. This
                                                    // test passes only when every character after the
                                                    // first three of the brand is italic.
                                                    bool hieuItalic = hieuChars.Font.Italic != 0 && hieuChars.Font.Italic != 9999999;
                                                    if (nNormal && hieuItalic) { skipBecauseBrand = true; break; }
                                                }
                                                catch { }
                                            }
                                        }
                                        // The error is skipped without highlighting or counting.
                                        // Its target is already in textBolded, so later errors
                                        // with the same target are skipped too.
                                        if (skipBecauseBrand) continue;
                                    }

                                    // FIX DRIFT: dấu "./." thường là italic hợp lệ ở cuối văn bản -> bỏ qua
                                    // Điều kiện bỏ qua: error code khác KY08 và dấu ./. nằm ngay sau "báo cáo/kính báo/..."
                                    if (target == "./." || target == "./")
                                    {
                                        try
                                        {
                                            // KY08 errors are always highlighted. For other codes
                                            // the paragraph holding the first match is checked.
                                            if (err.Code != "KY08")
                                            {
                                                // So sánh text trực tiếp: nếu dấu ./. nằm sau "báo cáo" thì là nghiêng chuẩn ở cuối thư
                                                string curPara = mainRange.Paragraphs[1].Range.Text ?? "";
                                                // "\a" is the end-of-cell marker Word includes in
                                                // cell text. It and the line breaks are removed
                                                // before the comparison.
                                                string curText = curPara.Replace("\r", "").Replace("\a", "").Replace("\n", "").Trim();
                                                // For target "./" the paragraph must still end with
                                                // "./.". A paragraph that is only "./." is skipped
                                                // without any phrase.
                                                if (curText.EndsWith("./.") && (curText.Contains("báo cáo") || curText.Contains("kính báo") || curText.Contains("cảm ơn") || curText == "./."))
                                                {
                                                    // Dấu ./. nằm đẳng sau đoạn cảuối báo cáo -> là italic hợp lệ -> bỏ qua
                                                    continue;
                                                }
                                            }
                                        }
                                        catch { }
                                    }


                                    mainRange.HighlightColorIndex = WdColorIndex.wdYellow;
                                    count++;
                                }
                            }


                        }
                    }
                }
            }
            catch { }
            // An exception outside the inner catches ends processing. The count reached so far is
            // returned.
            return count;
        }

        // ================================================================
        // CHÈN BẢNG TỔNG HỢP LỖI - BỎ QUA (tránh corrupt file)
        // Bảng cũ vẫn dọn sạch, nhưng không chèn mới.
        // ================================================================
        public static void InsertErrorSummaryTable(Document doc, List<ErrorInfo> errors)
        {
            // Only an old summary table is cleared. The error list is not used and nothing new is
            // inserted. Failures while clearing are swallowed.
            if (doc == null) return;
            try
            {
                ClearOldSummaryTable(doc);
            }
            catch { }
        }

        private static void InsertErrorSummaryTable_Legacy(Document doc, List<ErrorInfo> errors)
        {
            // With no errors, nothing is done, and an old table is not cleared either.
            if (doc == null || errors == null || errors.Count == 0) return;
            // Any failure stops the routine partway, and content already inserted stays in the
            // document.
            try
            {
                // 1. Xóa bảng cũ
                ClearOldSummaryTable(doc);

                // 2. Chèn Page Break ở CUỐI doc. doc.Content.End luôn trỏ cuối doc, không bị Find().Execute() đẩy vị trí!
                Range endRange = doc.Content;
                endRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                // The position is taken before the page break, so the bookmark added at the end
                // covers the break and everything appended after it.
                int insertPos = endRange.Start;
                endRange.InsertBreak(WdBreakType.wdPageBreak);

                // After each insertion the end of doc.Content is taken again, so the next block
                // goes after the text just added. InsertAfter widens insLoc to the new text, so
                // the formatting lines below apply only to it.
                Range insLoc = doc.Content;
                insLoc.Collapse(WdCollapseDirection.wdCollapseEnd);

                // -- Dòng 1: Tiêu đề Chương trả để thường, in đậm, Times New Roman 13pt (QUY TẮC 4) --
                // KHÔNG dùng Heading 1.
                string h1Text = UserConfig.IsDangStandard ? "BẢNG TỔNG HỢP LỖI THỂ THỨC (THEO HƯỚNG DẪN SỐ 05-HD/VPTW NGÀY 27/5/2026)\r" : "BẢNG TỔNG HỢP LỖI THỂ THỨC (THEO NGHỊ ĐỊNH 30/2020/NĐ-CP)\r";
                insLoc.InsertAfter(h1Text);
                insLoc.Font.Name = "Times New Roman"; insLoc.Font.Size = 13f;
                insLoc.Font.Bold = 1; insLoc.Font.Color = WdColor.wdColorDarkBlue;
                insLoc.Font.Scaling = 100;
                insLoc.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                insLoc.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                insLoc.ParagraphFormat.SpaceBefore = 12f; insLoc.ParagraphFormat.SpaceAfter = 3f;
                insLoc.ParagraphFormat.LineUnitBefore = 0f; insLoc.ParagraphFormat.LineUnitAfter = 0f;

                // -- Dòng 2: Timestamp canh giữa, Times New Roman 10pt, không đậm (QUY TẮC 5) --
                insLoc = doc.Content; insLoc.Collapse(WdCollapseDirection.wdCollapseEnd);
                // The double "\r" leaves an empty paragraph between the timestamp and the table.
                string tsText = "Quy chuẩn áp dụng: {0}  |  Ngày kiểm tra: {1}\r\r";
                string standardDisplay = UserConfig.StandardDisplayName;
                // Local time, day first, 24-hour clock.
                string dateDisplay = DateTime.Now.ToString("dd/MM/yyyy HH:mm");
                string fullTimestamp = string.Format(tsText, standardDisplay, dateDisplay);

                insLoc.InsertAfter(fullTimestamp);
                insLoc.Font.Name = "Times New Roman"; insLoc.Font.Size = 10f;
                insLoc.Font.Bold = 0; insLoc.Font.Color = WdColor.wdColorBlack;
                insLoc.Font.Scaling = 100;
                insLoc.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                insLoc.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                insLoc.ParagraphFormat.SpaceBefore = 0f; insLoc.ParagraphFormat.SpaceAfter = 6f;
                insLoc.ParagraphFormat.LineUnitBefore = 0f; insLoc.ParagraphFormat.LineUnitAfter = 0f;

                // -- Dòng 3: Bảng Tổng Hợp Lỗi (5 Cột × N Rows) --
                insLoc = doc.Content; insLoc.Collapse(WdCollapseDirection.wdCollapseEnd);
                // One header row plus one row per error: 3 errors give 4 rows.
                int totalRows = errors.Count + 1;
                // BẢNG TỔNG HỢP LỖI: Chèn bảng độc lập ngay tại cuối văn bản (không dùng Caption/SEQ field)
                Table summaryTable = doc.Tables.Add(insLoc, totalRows, 5);

                // -- 3. THIẾT LẬP THUỘC TÍNH BẢNG: PreferredWidthType=wdPreferredWidthPoints, AllowAutoFit=false --
                // Dùng page margins để tính độ rộng (points)
                PageSetup tblPageSetup = summaryTable.Range.Sections[1].PageSetup;
                float usablePCW = tblPageSetup.PageWidth - tblPageSetup.LeftMargin - tblPageSetup.RightMargin;
                // Usable widths under 350pt are replaced by 16cm (453.54pt).
                if (usablePCW < 350f) usablePCW = 453.54f; // Fallback: 16cm ≈ 453.54 pt

                summaryTable.Rows.Alignment = WdRowAlignment.wdAlignRowCenter;
                summaryTable.Rows.LeftIndent = 0f;
                // Autofit is off and the width is fixed in points, so Word does not resize columns
                // to fit their content.
                summaryTable.AllowAutoFit = false;
                summaryTable.PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints;
                summaryTable.PreferredWidth = usablePCW;
                summaryTable.Rows.HeightRule = WdRowHeightRule.wdRowHeightAuto;

                // 4. Format chữ và paragraph trong bảng — SINGLE spacing tuyệt đối theo QS 30/2020/NĐ-CP
                summaryTable.Range.Font.Name = "Times New Roman";
                summaryTable.Range.Font.Size = 10f;
                summaryTable.Range.Font.Scaling = 100;
                summaryTable.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                summaryTable.Range.ParagraphFormat.SpaceBefore = 2f;
                summaryTable.Range.ParagraphFormat.SpaceAfter = 2f;
                summaryTable.Range.ParagraphFormat.LineUnitBefore = 0f;
                summaryTable.Range.ParagraphFormat.LineUnitAfter = 0f;
                summaryTable.Range.ParagraphFormat.LeftIndent = 0f;
                summaryTable.Range.ParagraphFormat.RightIndent = 0f;
                summaryTable.Range.ParagraphFormat.FirstLineIndent = 0f;
                summaryTable.Range.ParagraphFormat.CharacterUnitFirstLineIndent = 0f;

                // Phân bổ độ rộng cột theo TỈ LỆ PHẦN TRĂM — đảm bảo văn bản LUÔN nằm gọn trong lề trái/phải:
                // STT 6.5% | Mã lỗi 11.5% | Mô tả 35% | Yêu cầu 23.5% | Thực tế = phần còn lại
                float wSTT = (float)Math.Round(usablePCW * 0.065f, 1);
                float wCode = (float)Math.Round(usablePCW * 0.115f, 1);
                float wDesc = (float)Math.Round(usablePCW * 0.35f, 1);
                float wExp = (float)Math.Round(usablePCW * 0.235f, 1);
                // The last column takes what remains, so the columns sum exactly to usablePCW. At
                // 453.54pt: 29.5 + 52.2 + 158.7 + 106.6 + 106.54.
                float wAct = usablePCW - (wSTT + wCode + wDesc + wExp);

                float[] wArr = new float[] { wSTT, wCode, wDesc, wExp, wAct };
                for (int c = 1; c <= 5; c++)
                {
                    try
                    {
                        summaryTable.Columns[c].PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints;
                        summaryTable.Columns[c].PreferredWidth = wArr[c - 1];
                        // Preferred and actual width are both set. A column that throws keeps
                        // Word's width and the loop continues.
                        summaryTable.Columns[c].Width = wArr[c - 1];
                    }
                    catch { }
                }
                summaryTable.Cell(1, 1).Range.Text = "STT";
                summaryTable.Cell(1, 2).Range.Text = "Mã lỗi";
                summaryTable.Cell(1, 3).Range.Text = "Mô tả lỗi";
                summaryTable.Cell(1, 4).Range.Text = "Yêu cầu chuẩn";
                summaryTable.Cell(1, 5).Range.Text = "Nội dung thực tế";
                // -1 is True: the header row repeats at the top of each page the table spans.
                try { summaryTable.Rows[1].HeadingFormat = -1; } catch { }
                try { summaryTable.Rows[1].HeightRule = WdRowHeightRule.wdRowHeightAuto; } catch { }

                // Định dạng hàng tiêu đề (Row 1)
                for (int c = 1; c <= 5; c++)
                {
                    Cell hdr = summaryTable.Cell(1, c);
                    hdr.Range.Font.Bold = 1;
                    hdr.Range.Font.Name = "Times New Roman";
                    hdr.Range.Font.Size = 10f;
                    hdr.Range.Font.Scaling = 100;
                    hdr.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                    hdr.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                    hdr.Range.Shading.BackgroundPatternColor = (WdColor)0xF5EBE1; // Xanh rất nhạt
                    try
                    {
                        hdr.PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints;
                        hdr.PreferredWidth = wArr[c - 1];
                        hdr.Width = wArr[c - 1];
                    }
                    catch { }
                }

                // ---------------------------------------------------------------
                // Fill data rows -- Word special chars: dùng safe unicode
                // ---------------------------------------------------------------
                try { summaryTable.Range.ListFormat.RemoveNumbers(); } catch { }
                for (int i = 0; i < errors.Count; i++)
                {
                    ErrorInfo err = errors[i];
                    // Data starts at row 2, because row 1 is the header.
                    int r = i + 2;
                    // FIX PAGEBREAK: cấm ngắt trang giữa dòng lỗi
                    try
                    {
                        // Each error row is kept whole on one page.
                        summaryTable.Rows[r].AllowBreakAcrossPages = 0;
                        summaryTable.Rows[r].HeightRule = WdRowHeightRule.wdRowHeightAuto;
                    }
                    catch { }
                    // Cells are limited to 80 characters for the description and 60 for expected
                    // and actual, including the "...".
                    string desc = TruncateStr(err.Desc, 80);
                    string expDisplay = TruncateStr(err.Expected, 60);
                    string actDisplay = TruncateStr(err.Actual, 60);

                    Cell colSTT = summaryTable.Cell(r, 1);
                    colSTT.Range.Text = (i + 1).ToString();
                    // Any list numbering on the cell is removed, so only the typed number shows.
                    try { colSTT.Range.ListFormat.RemoveNumbers(); } catch { }
                    Cell colCode = summaryTable.Cell(r, 2);
                    colCode.Range.Text = err.Code ?? "";
                    try { colCode.Range.ListFormat.RemoveNumbers(); } catch { }
                    summaryTable.Cell(r, 3).Range.Text = desc;
                    summaryTable.Cell(r, 4).Range.Text = expDisplay;
                    summaryTable.Cell(r, 5).Range.Text = actDisplay;

                    // Canh giữa cột STT và Mã lỗi, canh trái cột Mô tả/chuẩn/thực tế
                    colSTT.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                    colCode.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                    summaryTable.Cell(r, 3).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                    summaryTable.Cell(r, 4).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                    summaryTable.Cell(r, 5).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;

                    // Bold + màu theo loại lỗi
                    Range codeCell = summaryTable.Cell(r, 2).Range;
                    codeCell.Font.Bold = 1;
                    // Only TEXT, TABLE and HEADER codes are red. Every other type gets the second
                    // colour named in the note below.
                    if (err.Type == "TEXT" || err.Type == "TABLE" || err.Type == "HEADER")
                        codeCell.Font.Color = WdColor.wdColorRed;       // Màu đỏ = lỗi thực tế
                    else
                        codeCell.Font.Color = (WdColor)13107200; // Màu xanh = chỉ là chỉ báo/gợi ý
                }

                // Yêu cầu 9: Viền bảng (borders) và chiều cao dòng mặc định tối thiểu (padding) 4pt
                summaryTable.Borders.Enable = 1;
                try
                {
                    summaryTable.TopPadding = 4.0f;
                    summaryTable.BottomPadding = 4.0f;
                    summaryTable.LeftPadding = 6.0f;
                    summaryTable.RightPadding = 6.0f;
                }
                catch { }

                // -- Dòng chú thích SAU bảng --
                insLoc = doc.Content;
                insLoc.Collapse(WdCollapseDirection.wdCollapseEnd);
                // The leading "\r" puts the note in its own paragraph after the table.
                insLoc.InsertAfter("\rChú thích màu: ĐỎ = Bôi màu trực tiếp  |  XANH = Chỉ báo trong bảng\r");
                insLoc.Font.Name = "Times New Roman"; insLoc.Font.Size = 9.5f;
                insLoc.Font.Bold = 0; insLoc.Font.Scaling = 100;
                insLoc.Font.Color = WdColor.wdColorBlack;
                insLoc.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                insLoc.ParagraphFormat.SpaceBefore = 4f; insLoc.ParagraphFormat.SpaceAfter = 12f;
                insLoc.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;

                // -- Bookmark (dùng object không trung gian) --
                int endPos = doc.Content.End;
                // The bookmark runs from before the page break to the current document end.
                Range bmRange = doc.Range(insertPos, endPos);
                Bookmarks bms = doc.Bookmarks;
                object bmRef = bmRange;
                bms.Add(SUMMARY_BOOKMARK, ref bmRef);
            }
            catch { }
        }

        /// <summary>
        /// Null or empty gives "". Longer text is cut to maxLen - 3 characters plus "...", so a
        /// 75-character string at maxLen 60 becomes 57 + 3 = 60. maxLen must be at least 3.
        /// </summary>
        private static string TruncateStr(string s, int maxLen)
        {
            if (string.IsNullOrEmpty(s)) return "";
            if (s.Length <= maxLen) return s;
            return s.Substring(0, maxLen - 3) + "...";
        }
    }
}
