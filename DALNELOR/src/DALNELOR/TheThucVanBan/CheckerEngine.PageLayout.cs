using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Drawing;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Core;
using System.Reflection; namespace DALNELOR.TheThucVanBan
{
    public partial class CheckerEngine
    {
        /// <summary>
        /// Tính toán chính xác biên bên trái (Left), biên bên phải (Right) và độ rộng (Width) 
        /// của dòng CHỮ THỰC SỰ khác trống của đoạn văn, loại trừ hoàn toàn khoảng trắng/dòng trống.
        /// Duyệt token, bỏ qua ký tự Tab (\t), dấu xuống hàng (\r, \n).
        /// </summary>
        public static bool TryMeasureTieuNguBounds(Paragraph pTN, out float leftPt, out float rightPt, out float widthPt)
        {
            float lp, rp;
            // Shorthand that drops the page-relative edges.
            return TryMeasureTieuNguBounds(pTN, out leftPt, out rightPt, out widthPt, out lp, out rp);
        }

        /// <summary>
        /// Hàm nâng cao tính biên bên trái (Left), biên bên phải (Right), độ rộng (Width) và cả biên tuyệt đối trên mép giấy (leftPagePt, rightPagePt) của dòng chữ thực sự.
        /// Loại trừ dòng trống, khoảng trắng, \t.
        /// </summary>
        public static bool TryMeasureTieuNguBounds(Paragraph pTN, out float leftPt, out float rightPt, out float widthPt, out float leftPagePt, out float rightPagePt)
        {
            leftPt = 0f;
            rightPt = 0f;
            widthPt = 0f;
            leftPagePt = 0f;
            rightPagePt = 0f;
            if (pTN == null) return false;

            try
            {
                Characters chars = pTN.Range.Characters;
                if (chars == null || chars.Count <= 0)
                {
                    return false;
                }

                Range firstVisibleChar = null;
                // Word collections are 1-based. Each read is wrapped so that one failing character
                // is skipped instead of ending the scan.
                for (int i = 1; i <= chars.Count; i++)
                {
                    try
                    {
                        string t = chars[i].Text;
                        if (IsVisibleChar(t))
                        {
                            firstVisibleChar = chars[i];
                            break;
                        }
                    }
                    catch { }
                }
                if (firstVisibleChar == null) return false;

                Range lastVisibleChar = null;
                for (int i = chars.Count; i >= 1; i--)
                {
                    try
                    {
                        string t = chars[i].Text;
                        if (IsVisibleChar(t))
                        {
                            lastVisibleChar = chars[i];
                            break;
                        }
                    }
                    catch { }
                }
                if (lastVisibleChar == null) return false;

                float leftLine = Convert.ToSingle(firstVisibleChar.get_Information(WdInformation.wdHorizontalPositionRelativeToTextBoundary));
                Range endOfLastChar = lastVisibleChar.Duplicate;
                // Collapsing to the end puts the measured point after the last glyph, so the right
                // edge includes that glyph's width.
                endOfLastChar.Collapse(WdCollapseDirection.wdCollapseEnd);
                float rightLine = Convert.ToSingle(endOfLastChar.get_Information(WdInformation.wdHorizontalPositionRelativeToTextBoundary));

                // Extract absolute page margins safely
                try
                {
                    leftPagePt = Convert.ToSingle(firstVisibleChar.get_Information(WdInformation.wdHorizontalPositionRelativeToPage));
                    rightPagePt = Convert.ToSingle(endOfLastChar.get_Information(WdInformation.wdHorizontalPositionRelativeToPage));
                }
                catch { }

                // Page positions are read before this test, so on a false return leftPagePt and
                // rightPagePt may already hold values while the other outs stay zero. Both
                // boundary positions must be positive, and the right edge must lie past the left.
                if (leftLine > 0 && rightLine > leftLine)
                {
                    leftPt = leftLine;
                    rightPt = rightLine;
                    widthPt = (rightLine - leftLine);
                    return true;
                }
            }
            catch { }
            return false;
        }
        /// <summary>
        /// Tính toán biên trái (leftPt), phải (rightPt) và rộng (widthPt) của dòng CUỐI CÙNG có chữ thực sự của đoạn.
        /// </summary>
        public static bool TryMeasureParagraphLastLineBounds(Paragraph p, out float leftPt, out float rightPt, out float widthPt, out float leftPagePt, out float rightPagePt, out float bottomPagePt, out float centerPagePt)
        {
            leftPt = 0f;
            rightPt = 0f;
            widthPt = 0f;
            leftPagePt = 0f;
            rightPagePt = 0f;
            bottomPagePt = 0f;
            centerPagePt = 0f;
            if (p == null) return false;

            try
            {
                Characters chars = p.Range.Characters;
                if (chars == null || chars.Count <= 0)
                {
                    return false;
                }

                Range lastVisibleChar = null;
                for (int i = chars.Count; i >= 1; i--)
                {
                    try
                    {
                        string t = chars[i].Text;
                        if (IsVisibleChar(t))
                        {
                            lastVisibleChar = chars[i];
                            break;
                        }
                    }
                    catch { }
                }
                if (lastVisibleChar == null) return false;

                float lastY = Convert.ToSingle(lastVisibleChar.get_Information(WdInformation.wdVerticalPositionRelativeToPage));

                // Default for when no earlier character matches, so a one-character last line
                // measures from that character.
                Range firstVisibleInLastLine = lastVisibleChar;
                // Scans forward for the first visible character whose top lies within 4pt of the
                // last one and takes it as the start of the last line. Example: lastY 512.0 and a
                // character at 509.5 differ by 2.5pt, so they count as the same line.
                for (int i = 1; i <= chars.Count; i++)
                {
                    try
                    {
                        string t = chars[i].Text;
                        if (!IsVisibleChar(t)) continue;
                        float py = Convert.ToSingle(chars[i].get_Information(WdInformation.wdVerticalPositionRelativeToPage));
                        if (Math.Abs(py - lastY) < 4.0f)
                        {
                            firstVisibleInLastLine = chars[i];
                            break;
                        }
                    }
                    catch { }
                }

                float leftLine = Convert.ToSingle(firstVisibleInLastLine.get_Information(WdInformation.wdHorizontalPositionRelativeToTextBoundary));
                Range endOfLastChar = lastVisibleChar.Duplicate;
                endOfLastChar.Collapse(WdCollapseDirection.wdCollapseEnd);
                float rightLine = Convert.ToSingle(endOfLastChar.get_Information(WdInformation.wdHorizontalPositionRelativeToTextBoundary));

                // Extract absolute page margins safely
                try
                {
                    leftPagePt = Convert.ToSingle(firstVisibleInLastLine.get_Information(WdInformation.wdHorizontalPositionRelativeToPage));
                    rightPagePt = Convert.ToSingle(endOfLastChar.get_Information(WdInformation.wdHorizontalPositionRelativeToPage));
                    // Approximates the line bottom as the character's top plus its font size, e.g.
                    // a top at 700pt with 13pt type gives 713pt.
                    bottomPagePt = lastY + Convert.ToSingle(lastVisibleChar.Font.Size);
                    // Midpoint of the line on the page, e.g. 100pt and 400pt give 250pt.
                    centerPagePt = (leftPagePt + rightPagePt) / 2f;
                }
                catch { }

                if (leftLine > 0 && rightLine > leftLine)
                {
                    leftPt = leftLine;
                    rightPt = rightLine;
                    widthPt = (rightLine - leftLine);
                    return true;
                }
                else if (rightPagePt > leftPagePt)
                {
                    widthPt = rightPagePt - leftPagePt;
                    leftPt = leftPagePt;
                    rightPt = rightPagePt;
                    return true;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Xác định Shape có phải là đường kẻ (đường thẳng hoặc hình khối mảnh dạng gạch ngang/dọc) hay không.
        /// </summary>
        public static bool IsRulerLineShape(Microsoft.Office.Interop.Word.Shape s)
        {
            if (s == null) return false;
            try
            {
                // Trực tiếp: Đường kẻ (msoLine = 9)
                if (s.Type == MsoShapeType.msoLine) return true;
                
                // Đối tượng OLE liên kết (msoLinkedOLEObject = 10)
                if (s.Type == MsoShapeType.msoLinkedOLEObject) return true;
                
                // Hình khối (msoAutoShape = 1) có chiều cao cực thấp (<= 8pt) và bề ngang cực dài (>= 15pt) dùng làm gạch chân
                if (s.Type == MsoShapeType.msoAutoShape)
                {
                    // Thin in one direction (8pt or less) and long in the other (15pt or more), so
                    // horizontal and vertical bars both qualify. For example, 0.75 x 120pt passes
                    // and 10 x 120pt does not. Freeforms below qualify only when horizontal.
                    if ((s.Height <= 8.0f && s.Width >= 15.0f) || (s.Width <= 8.0f && s.Height >= 15.0f))
                        return true;
                }
                // Freeform (msoFreeform = 5) có dải kích thước siêu ngang
                if (s.Type == MsoShapeType.msoFreeform && s.Height <= 8.0f && s.Width >= 15.0f)
                    return true;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Kiểm tra các gạch ngang chèn bằng text dash thuần (như "────────" hoặc "—— ——") do soạn thảo.
        /// </summary>
        public static bool IsPureTextDividerString(string t)
        {
            if (string.IsNullOrEmpty(t)) return false;
            int dashCount = 0;
            for (int i = 0; i < t.Length; i++)
            {
                char c = t[i];
                if (char.IsWhiteSpace(c)) continue;
                if (c == '—' || c == '–' || c == '-' || c == '_' || c == '=' || c == '*' || c == '\u2015' || c == '─' || c == '‒' || c == '·' || c == '•' || c == '.' || c == '…')
                {
                    dashCount++;
                    continue;
                }
                return false;
            }
            // Whitespace is ignored and any non-divider character rejects the whole string. At
            // least two marks are needed, so "-" alone fails while "- -" and "……" pass.
            return dashCount >= 2;
        }

        /// <summary>
        /// Kiểm tra xem đoạn có phải là gạch ngang chèn bằng text dash thuần (thủ công) hay không.
        /// </summary>
        public static bool IsPureTextDividerPara(Paragraph p)
        {
            if (p == null) return false;
            try
            {
                // Trim also removes the trailing paragraph mark that Range.Text carries.
                string t = NormalizeVietnamese(p.Range.Text).Trim();
                return IsPureTextDividerString(t);
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Xác định đoạn văn có phải bắt đầu của Nội dung chính hay không:
        /// - Thụt lề đầu dòng (> 8pt) hoặc thụt lề trái (> 20pt)
        /// - Kết thúc bằng dấu ":" hoặc ";"
        /// - Bắt đầu bằng tiêu đề La Mã (I., II.), Số (1., 2.), Chữ (A., a))
        /// - Bắt đầu bằng các cụm từ hành chính/tiêu đề thông dụng
        /// </summary>
        public static bool IsLikelyBodyStartAfterTrichYeu(string text, float firstLineIndent = 0f, float leftIndent = 0f)
        {
            if (string.IsNullOrWhiteSpace(text)) return false;
            string s = text.Trim();
            string s2 = NormalizeVietnamese(s).ToUpper();
            
            // Indent alone decides, before any text test, so an indented paragraph counts as body
            // start whatever it says. Values are in points.
            if (firstLineIndent > 8.0f || leftIndent > 20.0f)
                return true;
            
            if (s.EndsWith(":") || s.EndsWith(";"))
                return true;
            
            // These patterns run on the trimmed original text, while the marker list below is
            // matched against the normalized upper-case copy. The marker must be followed directly
            // by its dot or bracket, e.g. "II. " or "b)".
            if (Regex.IsMatch(s, @"^(I|II|III|IV|V|VI|VII|VIII|IX|X|XI|XII)\.\s*", RegexOptions.IgnoreCase)
                || Regex.IsMatch(s, @"^\d+\.\s*")
                || Regex.IsMatch(s, @"^[A-ZĐ]\.\s*")
                || Regex.IsMatch(s, @"^[a-zđ]\)\s*"))
                return true;
            
            // Entries ending in a space need a following word, so "ĐIỀU 1" matches and a bare
            // "ĐIỀU" does not. The dash and bullet entries catch list items.
            string[] commonMarkers = {
                "CĂN CỨ", "THEO ĐỀ NGHỊ", "XÉT ĐỀ NGHỊ", "XÉT BÁO CÁO", "ĐIỀU ", "CHƯƠNG ", "PHẦN THỨ", "MỤC ",
                "CHỦ TỊCH", "GIÁM ĐỐC", "THỦ TRƯỞNG", "BỘ TRƯỞNG", "TRƯỞNG BAN", "TỔNG GIÁM ĐỐC", "HIỆU TRƯỞNG",
                "KÍNH GỬI", "KÍNH TRÌNH", "ĐỒNG KÍNH GỬI", "QUYẾT ĐỊNH:", "QUYẾT NGHỊ:", "HÔM NAY,", "VÀO HỒI ",
                "BAN THƯỜNG VỤ ", "BAN CHẤP HÀNH ", "ỦY BAN NHÂN DÂN ", "HỘI ĐỒNG NHÂN DÂN ", "- ", "– ", "— ", "+ ", "* "
            };
            foreach (var m in commonMarkers)
            {
                if (s2.StartsWith(m))
                    return true;
            }
            
            return false;
        }

        /// <summary>
        /// Ước tính chiều rộng hiển thị của chuỗi gạch ngang thuần và khoảng trống.
        /// </summary>
        public static float EstimateTextDividerWidth(Paragraph p)
        {
            if (p == null) return 0f;
            try
            {
                float fs = GetEffectiveFontSize(p.Range, 12f);
                // Sizes outside (0, 50] points fall back to 12pt.
                if (fs <= 0f || fs > 50f) fs = 12f;
                
                string t = NormalizeVietnamese(p.Range.Text).Trim();
                float estWidth = 0f;
                // Each character adds a share of the font size: 0.95 for wide marks, 0.55 for an
                // en dash, 0.45 for a hyphen or underscore, 0.25 for whitespace and 0.6 for
                // anything else. Example at 13pt: three em dashes give 3 x 0.95 x 13 = 37.05pt.
                foreach (char c in t)
                {
                    if (c == '—' || c == '=' || c == '*' || c == '\u2015' || c == '─' || c == '‒' || c == '·' || c == '•' || c == '.' || c == '…')
                    {
                        estWidth += fs * 0.95f;
                    }
                    else if (c == '–')
                    {
                        estWidth += fs * 0.55f;
                    }
                    else if (c == '-' || c == '_')
                    {
                        estWidth += fs * 0.45f;
                    }
                    else if (char.IsWhiteSpace(c))
                    {
                        estWidth += fs * 0.25f;
                    }
                    else
                    {
                        estWidth += fs * 0.6f;
                    }
                }
                return estWidth;
            }
            catch { }
            return 0f;
        }

        /// <summary>
        /// Kiểm tra xem ký tự có phải là nội dung hiển thị thực sự hay không
        /// (Loại trừ Tab (\t), dấu xuống dòng (\r), khoảng trắng)
        /// </summary>
        public static bool IsVisibleChar(string t)
        {
            if (string.IsNullOrEmpty(t)) return false;
            // Returns on the first decisive character. A string that starts with a control mark is
            // invisible even if later characters are visible, and whitespace decides nothing.
            foreach (char c in t)
            {
                // Gặp dấu xuống hàng, Tab, ký tự kết thúc ô bảng thì coi là không hiển thị
                if (c == '\r' || c == '\n' || c == '\x07' || c == '\t' || c == (char)7 || c == '\r')
                    return false;
                
                // Letters, digits, punctuation and symbols count as visible. Any other character,
                // such as a space, moves on to the next one.
                if (char.IsLetterOrDigit(c) || char.IsPunctuation(c) || char.IsSymbol(c))
                    return true;
            }
            return false;
        }

/// <summary>
/// Kiểm tra 1: Khổ giấy & lề trang (chỉ báo thông tin chung dạng SKIP, không gắn với vị trí trong văn bản)
/// </summary>
private static void CheckPageSetup(Document doc, List<ErrorInfo> errors)
{
    // One exception ends the whole check, so later sections go unchecked.
    try
    {
        UserConfig.EnsureLoaded(true);
        // The party standard uses fixed margins of 20/20/30/15 mm and ignores the user config.
        bool isDang = UserConfig.IsDangStandard || IsDangDocument(doc);
        float cfgT = isDang ? 20f : UserConfig.TopMarginMm;
        float cfgB = isDang ? 20f : UserConfig.BottomMarginMm;
        float cfgL = isDang ? 30f : UserConfig.LeftMarginMm;
        float cfgR = isDang ? 15f : UserConfig.RightMarginMm;

        int idx = 0;
        foreach (Section sec in doc.Sections)
        {
            idx++;
            PageSetup ps = sec.PageSetup;
            // Width and height are ordered by orientation, so a page whose dimensions are swapped
            // against its orientation setting still compares with the right A4 side.
            bool isLandscape = (ps.Orientation == WdOrientation.wdOrientLandscape) || (ps.PageWidth > ps.PageHeight);
            float actualW = isLandscape ? Math.Max(ps.PageWidth, ps.PageHeight) : Math.Min(ps.PageWidth, ps.PageHeight);
            float actualH = isLandscape ? Math.Min(ps.PageWidth, ps.PageHeight) : Math.Max(ps.PageWidth, ps.PageHeight);
            // There are 2.83465 points per millimetre (72 / 25.4), e.g. 595.3pt / 2.83465 =
            // 210.0mm.
            float mmW = actualW / MM_TO_PT;
            float mmH = actualH / MM_TO_PT;
            float t_mm = ps.TopMargin / MM_TO_PT;
            float b_mm = ps.BottomMargin / MM_TO_PT;
            float l_mm = ps.LeftMargin / MM_TO_PT;
            float r_mm = ps.RightMargin / MM_TO_PT;

            // A4 is accepted within 6mm on each side.
            bool is_A4P = (!isLandscape && Math.Abs(mmW - 210f) <= 6f && Math.Abs(mmH - 297f) <= 6f);
            bool is_A4L = (isLandscape && Math.Abs(mmW - 297f) <= 6f && Math.Abs(mmH - 210f) <= 6f);

            string secNo = (doc.Sections.Count > 1) ? $" (Phần {idx})" : "";
            string stdSource = isDang ? "HD 05 Đảng" : "Nghị định 30";

            if (!is_A4P && !is_A4L)
            {
                // Page-level findings use type "SKIP" with empty context and -1 positions, since
                // they are not tied to a place in the text.
                errors.Add(new ErrorInfo("SKIP", "", "P01", $"Sai khổ giấy{secNo} (phải là A4 dọc 210x297mm hoặc A4 ngang 297x210mm theo {stdSource})", "A4 (210 x 297mm hoặc 297 x 210mm)", $"{mmW:F0} x {mmH:F0}mm", "Khổ giấy", -1, -1));
            }

            // Nghị định 30/2020 standard margins (±0.1cm tolerance), or custom config
            bool okLeft = isDang ? (Math.Abs(l_mm - 30.0f) <= 1.0f) : ((l_mm >= 29.0f && l_mm <= 36.0f) || (Math.Abs(l_mm - cfgL) <= 1.0f));
            // The party standard needs 30mm within 1mm. Otherwise 29-36mm passes (30-35mm with 1mm
            // slack), as does anything within 1mm of the configured value. The other three margins
            // follow the same pattern.
            if (!okLeft)
            {
                string cond = isDang ? "30.0mm (3.0cm)" : $"30 - 35mm (3.0 - 3.5cm) [Cấu hình: {cfgL / 10f:F1}cm]";
                errors.Add(new ErrorInfo("SKIP", "", "P02", $"Sai lề trái{secNo} (quy chuẩn {stdSource})", cond, $"{l_mm:F1}mm ({l_mm/10f:F1}cm)", "Lề trang", -1, -1));
            }

            bool okRight = isDang ? (Math.Abs(r_mm - 15.0f) <= 1.0f) : ((r_mm >= 14.0f && r_mm <= 21.0f) || (Math.Abs(r_mm - cfgR) <= 1.0f));
            if (!okRight)
            {
                // Party-standard right-margin errors carry their own code.
                string secNo2 = isDang ? "D_P03" : "P03";
                string cond = isDang ? "15.0mm (1.5cm)" : $"15 - 20mm (1.5 - 2.0cm) [Cấu hình: {cfgR / 10f:F1}cm]";
                errors.Add(new ErrorInfo("SKIP", "", secNo2, $"Sai lề phải{secNo} (quy chuẩn {stdSource})", cond, $"{r_mm:F1}mm ({r_mm/10f:F1}cm)", "Lề trang", -1, -1));
            }

            bool okTop = isDang ? (Math.Abs(t_mm - 20.0f) <= 1.0f) : ((t_mm >= 19.0f && t_mm <= 26.0f) || (Math.Abs(t_mm - cfgT) <= 1.0f));
            if (!okTop)
            {
                string cond = isDang ? "20.0mm (2.0cm)" : $"20 - 25mm (2.0 - 2.5cm) [Cấu hình: {cfgT / 10f:F1}cm]";
                errors.Add(new ErrorInfo("SKIP", "", "P04", $"Sai lề trên{secNo} (quy chuẩn {stdSource})", cond, $"{t_mm:F1}mm ({t_mm/10f:F1}cm)", "Lề trang", -1, -1));
            }

            bool okBottom = isDang ? (Math.Abs(b_mm - 20.0f) <= 1.0f) : ((b_mm >= 19.0f && b_mm <= 26.0f) || (Math.Abs(b_mm - cfgB) <= 1.0f));
            if (!okBottom)
            {
                string cond = isDang ? "20.0mm (2.0cm)" : $"20 - 25mm (2.0 - 2.5cm) [Cấu hình: {cfgB / 10f:F1}cm]";
                errors.Add(new ErrorInfo("SKIP", "", "P05", $"Sai lề dưới{secNo} (quy chuẩn {stdSource})", cond, $"{b_mm:F1}mm ({b_mm/10f:F1}cm)", "Lề trang", -1, -1));
            }
        }
    }
    catch { }
}

/// <summary>
/// Quét kiểm tra trang trắng bị thừa ở cuối văn bản
/// </summary>
private static void CheckTrailingEmptyPage(Document doc, List<ErrorInfo> errors)
{
    try
    {
        if (doc == null || doc.Paragraphs == null || doc.Paragraphs.Count == 0) return;
        
        int totalPages = 0;
        // A failed page count leaves 0, which ends the check below.
        try { totalPages = doc.ComputeStatistics(WdStatistic.wdStatisticPages); } catch { }
        if (totalPages <= 1) return;

        bool hasVisibleContent = false;
        int emptyTailParas = 0;

        // Walks backwards and stops at the first paragraph that does not end on the last page, so
        // only that page's paragraphs are judged.
        for (int i = doc.Paragraphs.Count; i >= 1; i--)
        {
            Paragraph p = doc.Paragraphs[i];
            int pageNo = 0;
            // If the page number can't be read, 0 never equals totalPages and the walk stops
            // there.
            try { pageNo = (int)p.Range.get_Information(WdInformation.wdActiveEndPageNumber); } catch { }

            if (pageNo != totalPages) break;

            // If paragraph has a table or inline shape, it has visible content
            try
            {
                if ((bool)p.Range.get_Information(WdInformation.wdWithInTable) || p.Range.Tables.Count > 0 || p.Range.InlineShapes.Count > 0)
                {
                    hasVisibleContent = true;
                    break;
                }
            }
            catch { }

            // Page breaks, cell marks, tabs and spaces are stripped, so a paragraph holding only a
            // page break counts as empty.
            string txt = (p.Range.Text != null) ? p.Range.Text.Replace("\r", "").Replace("\x07", "").Replace("\n", "").Replace("\t", "").Replace(" ", "").Replace("\f", "").Trim() : "";
            if (!string.IsNullOrEmpty(txt))
            {
                hasVisibleContent = true;
                break;
            }
            emptyTailParas++;
        }

        // Reported only when at least one paragraph on the last page was examined and every one
        // examined was empty.
        if (!hasVisibleContent && emptyTailParas > 0)
        {
            errors.Add(new ErrorInfo("SKIP", "", "TR01", $"Trang cuối là trang trống (thừa trang trắng sau bảng nơi nhận, ký tên)", "Không có trang trắng thừa", $"Trang {totalPages} bị trống", "Trang cuối", -1, -1));
        }
    }
    catch { }
}

/// <summary>
/// Quét kiểm tra dòng trống thừa
/// </summary>
private static void CheckExcessiveLineBreaks(Document doc, List<ErrorInfo> errors, Func<int, bool> isInsideTable, string docAllText)
{
    try
    {
        int summaryTableStart = GetSummaryTableStart(doc);
        var bodyParasList = new List<Paragraph>();
        foreach (Paragraph para in doc.Paragraphs)
        {
            // Break rather than continue, so everything after this point is left out.
            if (para.Range.Start >= summaryTableStart - 10) break; // Skip paragraphs inside or near Nơi nhận table
            if (isInsideTable(para.Range.Start)) continue;
            if (para.Range.Tables.Count > 0) continue;
            bodyParasList.Add(para);
        }

        Paragraph prevP = null;
        int consecutiveEmpty = 0;

        for (int i = 0; i < bodyParasList.Count; i++)
        {
            Paragraph p = bodyParasList[i];
            // Trim does not remove '\x07', which is why it is replaced explicitly. Tabs and spaces
            // go with Trim.
            string txt = (p.Range.Text ?? "").Replace("\r", "").Replace("\x07", "").Replace("\n", "").Trim();
            bool isEmpty = string.IsNullOrEmpty(txt);

            if (isEmpty)
            {
                consecutiveEmpty++;
            }
            else
            {
                if (consecutiveEmpty > 0)
                {
                    Paragraph nextP = p;
                    EvaluateEmptyParagraphs(errors, consecutiveEmpty, prevP, nextP);
                    consecutiveEmpty = 0;
                }
                // prevP moves only on text paragraphs. It is the last non-empty paragraph before
                // the run, or null at the start.
                prevP = p;
            }
        }
        
        if (consecutiveEmpty > 0)
        {
            // A trailing run passes a null next paragraph. Its empty text makes the run count as
            // before closing, which allows up to two blanks.
            EvaluateEmptyParagraphs(errors, consecutiveEmpty, prevP, null);
        }
    }
    catch { }
}

/// <summary>
/// Rules are checked in order. Before the closing mark or at the end, up to 2 blank lines are
/// allowed. In a spacing zone, 1 is allowed. Elsewhere, 2 or more are reported as KC03 and a single
/// blank between two text paragraphs as KC02. A single blank with no text on one side is not
/// reported.
/// </summary>
private static void EvaluateEmptyParagraphs(List<ErrorInfo> errors, int consecutiveEmpty, Paragraph prevP, Paragraph nextP)
{
    string prevTxt = prevP != null ? (prevP.Range.Text ?? "").Replace("\r", "").Replace("\x07", "").Replace("\n", "").Trim() : "";
    string nextTxt = nextP != null ? (nextP.Range.Text ?? "").Replace("\r", "").Replace("\x07", "").Replace("\n", "").Trim() : "";

    string pNorm = NormalizeVietnamese(prevTxt).Trim();
    // An empty next paragraph also counts as before closing.
    bool isBeforeClosing = pNorm == "./." || pNorm == "./" || pNorm.EndsWith("./.") || pNorm.EndsWith("./") || pNorm.Contains("./.") || pNorm.Contains("Trân trọng") || string.IsNullOrEmpty(nextTxt);

    bool isSpecialZone = isBeforeClosing || IsAllowedSpacingZoneText(prevTxt, nextTxt);
    string context = "";
    // Context is the first 25 characters of the following text, or else of the preceding text.
    // With neither, the error gets type "SKIP".
    if (!string.IsNullOrEmpty(nextTxt))
    {
        string cleanTxt = nextTxt.Replace("\t", " ").Trim();
        context = cleanTxt.Length > 25 ? cleanTxt.Substring(0, 25) : cleanTxt;
    }
    else if (!string.IsNullOrEmpty(prevTxt))
    {
        string cleanTxt = prevTxt.Replace("\t", " ").Trim();
        context = cleanTxt.Length > 25 ? cleanTxt.Substring(0, 25) : cleanTxt;
    }

    if (isBeforeClosing)
    {
        if (consecutiveEmpty > 2)
        {
            string actualStr = string.Format("Có {0} dòng trống liên tiếp sau ./. (nhiều hơn 2 lần xuống dòng)", consecutiveEmpty);
            errors.Add(new ErrorInfo(string.IsNullOrEmpty(context) ? "SKIP" : "TEXT", context, "KC03", "Có nhiều hơn 2 lần xuống dòng liên tiếp sau ./. (cách quãng quá xa trước bảng nơi nhận)", "Tối đa 2 lần xuống dòng (1 - 2 dòng trống) sau ./. trước bảng nơi nhận", actualStr, "", -1, -1));
        }
        return;
    }

    if (isSpecialZone)
    {
        if (consecutiveEmpty >= 2)
        {
            string actualStr = string.Format("Có {0} dòng trống liên tiếp (nhiều hơn 2 lần xuống dòng)", consecutiveEmpty);
            errors.Add(new ErrorInfo(string.IsNullOrEmpty(context) ? "SKIP" : "TEXT", context, "KC03", "Có nhiều hơn 2 lần xuống dòng liên tiếp (khoảng cách giữa các đoạn quá xa)", "Tối đa 1 lần xuống dòng (1 dòng trống) tại vị trí này", actualStr, "", -1, -1));
        }
        return;
    }

    if (consecutiveEmpty >= 2)
    {
        string actualStr = string.Format("Có {0} dòng trống liên tiếp (nhiều hơn 2 lần xuống dòng)", consecutiveEmpty);
        errors.Add(new ErrorInfo(string.IsNullOrEmpty(context) ? "SKIP" : "TEXT", context, "KC03", "Có nhiều hơn 2 lần xuống dòng liên tiếp (khoảng cách giữa các đoạn quá xa)", "Không để dòng trống thừa trong khung nội dung văn bản", actualStr, "", -1, -1));
        return;
    }
    else if (consecutiveEmpty == 1 && !string.IsNullOrEmpty(prevTxt) && !string.IsNullOrEmpty(nextTxt))
    {
        errors.Add(new ErrorInfo(string.IsNullOrEmpty(context) ? "SKIP" : "TEXT", context, "KC02", "Dòng trống thừa ngăn cách trong khung nội dung văn bản (sai khoảng cách đoạn)", "Các đoạn văn bản liền mạch (dùng Spacing After/Before 6pt, không bấm Enter tạo dòng trống)", "1 dòng trống ngăn cách", "", -1, -1));
        return;
    }
}

/// <summary>
/// Kiểm tra xem hai dòng văn bản có thuộc khu vực cho phép có dòng trống thừa ngăn cách hay không
/// </summary>
public static bool IsAllowedSpacingZoneText(string prevTxt, string nextTxt)
{
    // A match on either neighbour makes the whole gap allowed. Unaccented spellings such as "KINH
    // GUI" and "DIEU " are listed beside the accented ones.
    string pNorm = NormalizeVietnamese(prevTxt).Trim();
    string nNorm = NormalizeVietnamese(nextTxt).Trim();
    string pUpper = pNorm.ToUpper();
    string nUpper = nNorm.ToUpper();

    // 1. Kính gửi / Kính trình / Đồng kính gửi blocks
    if (pUpper.StartsWith("KÍNH GỬI") || nUpper.StartsWith("KÍNH GỬI") || pUpper.StartsWith("KÍNH TRÌNH") || nUpper.StartsWith("KÍNH TRÌNH") || pUpper.StartsWith("KINH GUI") || nUpper.StartsWith("KINH GUI") || pUpper.StartsWith("ĐỒNG KÍNH GỬI") || nUpper.StartsWith("ĐỒNG KÍNH GỬI"))
        return true;

    // 2. Tên loại văn bản (Quyết định / Tờ trình / Thông báo / Báo cáo / Chỉ thị / Kế hoạch / Nghị quyết...)
    string[] keywords = { "QUYẾT ĐỊNH", "TỜ TRÌNH", "THÔNG BÁO", "BÁO CÁO", "CHỈ THỊ", "KẾ HOẠCH", "PHƯƠNG ÁN", "BIÊN BẢN", "QUY CHẾ", "QUY ĐỊNH", "HƯỚNG DẪN", "CHƯƠNG TRÌNH", "ĐỀ ÁN", "DỰ ÁN", "CÔNG ĐIỆN", "GIẤY MỜI", "GIẤY TRIỆU TẬP", "GIẤY GIỚI THIỆU", "GIẤY NGHỈ PHÉP", "NGHỊ QUYẾT", "KẾT LUẬN", "BẢN CAM KẾT", "BIÊN BẢN GHI NHỚ" };
    foreach (var kw in keywords)
    {
        // A document-type name must be the whole text or be followed by a space or colon, so
        // "THÔNG BÁO KẾT QUẢ" matches and "THÔNG BÁOS" does not.
        if (pUpper == kw || pUpper.StartsWith(kw + " ") || pUpper.StartsWith(kw + ":") || nUpper == kw || nUpper.StartsWith(kw + " ") || nUpper.StartsWith(kw + ":"))
            return true;
    }

    // 3. Trích yếu chữ in thường (v/v...) hoặc (V/V...)
    if (pNorm.StartsWith("V/v") || nNorm.StartsWith("V/v") || pNorm.StartsWith("v/v") || nNorm.StartsWith("v/v") || pUpper.Contains("VỀ VIỆC") || nUpper.Contains("VỀ VIỆC") || pUpper.StartsWith("V/V") || nUpper.StartsWith("V/V"))
        return true;

    // 4. Tên cơ quan ban hành hoặc Ký hiệu Ký tên
    string[] signerKeywords = { "CHỦ TỊCH", "GIÁM ĐỐC", "THỦ TRƯỞNG", "BỘ TRƯỞNG", "THỦ TƯỚNG", "ỦY BAN NHÂN DÂN", "HỘI ĐỒNG NHÂN DÂN", "BAN THƯỜNG VỤ", "BAN CHẤP HÀNH", "ĐOÀN CHỦ TỊCH", "HIỆU TRƯỞNG", "TỔNG GIÁM ĐỐC", "TRƯỞNG PHÒNG", "VIỆN TRƯỞNG", "CHÁNH ÁN" };
    foreach (var sk in signerKeywords)
    {
        // Signer titles match by prefix, so any text starting with one qualifies.
        if (pUpper.StartsWith(sk) || nUpper.StartsWith(sk))
            return true;
    }

    // 5. Căn cứ / Theo đề nghị / Thực hiện
    if (pUpper.StartsWith("CĂN CỨ") || nUpper.StartsWith("CĂN CỨ") || pUpper.StartsWith("THEO ĐỀ NGHỊ") || nUpper.StartsWith("THEO ĐỀ NGHỊ") || pUpper.StartsWith("THỰC HIỆN") || nUpper.StartsWith("THỰC HIỆN"))
        return true;

    // 6. Quyết định: / Điều / Chương / Mục
    if (pUpper.Contains("QUYẾT ĐỊNH:") || nUpper.Contains("QUYẾT ĐỊNH:") || pUpper.StartsWith("ĐIỀU ") || nUpper.StartsWith("ĐIỀU ") || pUpper.StartsWith("DIEU ") || nUpper.StartsWith("DIEU ") || pUpper.StartsWith("CHƯƠNG ") || nUpper.StartsWith("CHƯƠNG ") || pUpper.StartsWith("MỤC ") || nUpper.StartsWith("MỤC "))
        return true;

    // 7. Trân trọng ./. or empty next paragraph (pre-Signature area)
    if (pNorm == "./." || pNorm == "./" || pNorm.EndsWith("./.") || pNorm.EndsWith("./") || pNorm.Contains("Trân trọng./.") || pNorm.Contains("Tran trong./.") || pNorm.Contains("./.") || string.IsNullOrEmpty(nextTxt))
        return true;

    return false;
}

/// <summary>
/// Kiểm tra bảng đè lấn lề phải hoặc vượt canh lề bảng dài
/// </summary>
private static void CheckTableOverflow(Document doc, List<ErrorInfo> errors)
{
    try
    {
        if (doc.Tables == null || doc.Tables.Count == 0) return;

        // Lấy default page setup của document
        PageSetup pgDefault = doc.PageSetup;

        for (int i = 1; i <= doc.Tables.Count; i++)
        {
            Table t = doc.Tables[i];
            if (IsSummaryTable(t)) continue; // Bỏ qua bảng tóm lược trích yếu nội bộ

            // Mỗi bảng sử dụng lề và khổ của Section chứa chính nó
            PageSetup ps = pgDefault;
            try
            {
                // Falls back to the document's PageSetup when the section can't be read.
                ps = t.Range.Sections[1].PageSetup;
            }
            catch { }

            float pw = ps.PageWidth;
            // Usable width in points. Example: a 595.3pt page minus 85.05pt and 56.7pt margins
            // gives 453.55pt, about 16.0cm at 28.35pt per cm.
            float tableW = pw - ps.LeftMargin - ps.RightMargin;
            bool isLandscapeSec = (ps.Orientation == WdOrientation.wdOrientLandscape || ps.PageWidth > ps.PageHeight);

            // Convert usable page width point -> Cm = /28.35
            float maxCmW = tableW / 28.35f;

            // Tổng độ rộng của các cột
            float totalColsW = 0;
            bool colWidthFailed = false;
            for (int c = 1; c <= t.Columns.Count; c++)
            {
                // A column whose width can't be read switches the total to the widest row's cell sum.
                try { totalColsW += t.Columns[c].Width; } catch { colWidthFailed = true; };
            }
            if (colWidthFailed)
            {
                var rowWidths = new Dictionary<int, float>();
                try
                {
                    foreach (Cell cell in t.Range.Cells)
                    {
                        int ri = cell.RowIndex;
                        float cw;
                        rowWidths.TryGetValue(ri, out cw);
                        rowWidths[ri] = cw + cell.Width;
                    }
                }
                catch { }
                foreach (float rw in rowWidths.Values)
                {
                    if (rw > totalColsW) totalColsW = rw;
                }
            }
            float overlappedPt = totalColsW - tableW;
            if (overlappedPt > 3.0f) // Cho phép lỗi dung sai từ 3pt (~1mm) trở lên
            {
                float tableCmW = totalColsW / 28.35f;
                float overlappedCm = overlappedPt / 28.35f;

                string cond = isLandscapeSec ? "khổ ngang" : "khổ dọc";

                // === PHÂN TẦNG QUY TẮC QUỐC HIỆU VÀ BẢNG NGẮT TRANG ===
                string errorMessage = i == 1
                                    ? "Bảng Quốc hiệu/Cơ quan (Bảng 1)"
                                    : "Bảng " + i;

                // Table 1 is reported as a page-level "SKIP" with no context, and the others as
                // "TABLE" with their index. The index also counts skipped summary tables, so it
                // matches doc.Tables.
                string errorType = i == 1 ? "SKIP" : "TABLE";
                string errorCtx = i == 1 ? "" : i.ToString();

                // Shares code P03 with the right-margin check.
                errors.Add(new ErrorInfo(
                    errorType, errorCtx, "P03",
                    $"{errorMessage} bị lấn lề phải trên trang {cond}",
                    $"Rộng tối đa {maxCmW:F2}cm ({cond})",
                    $"Rộng {tableCmW:F2}cm (vượt {overlappedCm:F2}cm)",
                    $"Bảng {i}",
                    -1, -1
                ));
            }
        }
    }
    catch { }
}
    }
}
