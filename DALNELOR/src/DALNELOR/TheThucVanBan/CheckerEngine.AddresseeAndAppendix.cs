/*
 * Checks the addressee line ("Kính gửi" or "Kính trình") and the appendix headings ("Phụ lục") of
 * a Word document through Office Interop, and adds each finding as an ErrorInfo to a list the
 * caller passes in. Both checks first search the whole-document text in docAllText and return
 * early when the keyword is absent, so most documents are never walked paragraph by paragraph.
 * CheckKinhGui finds the addressee paragraph and checks the keyword's font. It then judges the
 * recipients in one of three layouts: on the same line, as one following paragraph, or as a dashed
 * block of two or more. GetAlignmentName supplies the alignment text shown in those entries.
 * Exceptions inside either check are swallowed, so entries added before a failure stay in the
 * list.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DALNELOR.TheThucVanBan
{
    public partial class CheckerEngine
    {
        /// <summary>
        /// Party-document rules (italic, size about 14pt, and "Kính trình:" in submissions) replace
        /// the default rules (13–14pt, not bold, upright) when the user setting or IsDangDocument
        /// marks the document as Party-standard.
        /// </summary>
        private static void CheckKinhGui(Document doc, List<ErrorInfo> errors, string docAllText)
        {
            try
            {
                // A null or empty text, or text with neither phrase, ends the check before any
                // paragraph is enumerated.
                if (string.IsNullOrEmpty(docAllText) || (docAllText.IndexOf("Kính gửi", StringComparison.OrdinalIgnoreCase) < 0 && docAllText.IndexOf("Kính trình", StringComparison.OrdinalIgnoreCase) < 0))
                    return;

                // Xác định xem đây có phải văn bản Đảng (05-HD/VPTW) không để áp dụng quy tắc in nghiêng + "Kính trình:"
                bool isDangStandard = UserConfig.IsDangStandard || IsDangDocument(doc);
                bool isDangTrinh = false;
                if (isDangStandard)
                {
                    // Uppercasing once lets all three submission markers be found with plain
                    // Contains: the title word "TỜ TRÌNH", or "/TTR-" or "-TTR/" inside a document
                    // number.
                    var quickUp = docAllText.ToUpper();
                    isDangTrinh = quickUp.Contains("TỜ TRÌNH") || quickUp.Contains("/TTR-") || quickUp.Contains("-TTR/");
                }

                // Thu thập danh sách các đoạn văn bản (Paragraphs) không nằm trong bảng biểu (Tables)
                var parList = new List<Paragraph>();
                int cnt = 0;
                // Only the first 50 paragraphs outside tables are collected, so an addressee line
                // further down the document is never found.
                foreach (Paragraph p in doc.Paragraphs)
                {
                    // If reading a paragraph's Tables throws, the catch falls through and the
                    // paragraph is kept.
                    try { if (p.Range.Tables.Count > 0) continue; } catch { }
                    parList.Add(p);
                    cnt++;
                    if (cnt >= 50) break;
                }

                Paragraph kinhGuiPara = null;
                int index = -1;
                bool isKinhTrinh = false;
                // The first collected paragraph that starts with either phrase is used, so
                // whichever phrase appears earlier wins. The trailing-space form accepts "Kính gửi
                // Bộ X" without a colon.
                for (int i = 0; i < parList.Count; i++)
                {
                    var p = parList[i];
                    var txt = NormalizeVietnamese(p.Range.Text).Trim();
                    // Dò tìm 3 cách viết thông dụng: "Kính gửi:" / "Kính gửi :" (sai dấu cách) / "Kính gửi"
                    if (txt.StartsWith("Kính gửi:", StringComparison.OrdinalIgnoreCase)
                        || txt.StartsWith("Kính gửi :", StringComparison.OrdinalIgnoreCase)
                        || txt.Equals("Kính gửi", StringComparison.OrdinalIgnoreCase)
                        || txt.StartsWith("Kính gửi ", StringComparison.OrdinalIgnoreCase))
                    {
                        kinhGuiPara = p;
                        index = i;
                        isKinhTrinh = false;
                        break;
                    }
                    else if (txt.StartsWith("Kính trình:", StringComparison.OrdinalIgnoreCase)
                        || txt.StartsWith("Kính trình :", StringComparison.OrdinalIgnoreCase)
                        || txt.Equals("Kính trình", StringComparison.OrdinalIgnoreCase)
                        || txt.StartsWith("Kính trình ", StringComparison.OrdinalIgnoreCase))
                    {
                        kinhGuiPara = p;
                        index = i;
                        isKinhTrinh = true;
                        break;
                    }
                }

                if (kinhGuiPara == null) return;

                var fullText = NormalizeVietnamese(kinhGuiPara.Range.Text).Trim();
                // colonIdx comes from the normalized, trimmed text. A missing colon adds KG00 but
                // does not stop the check, and colonIdx is reused below to split off a recipient
                // written on the same line.
                int colonIdx = fullText.IndexOf(":");
                if (colonIdx < 0)
                {
                    string shortName = isKinhTrinh ? "Kính trình" : "Kính gửi";
                    errors.Add(new ErrorInfo("TEXT", fullText.Length > 30 ? fullText.Substring(0, 30) : fullText, "KG00", $"Từ '{shortName}' thiếu dấu hai chấm ':' phía sau", $"{shortName}:", shortName, "", -1, -1));
                }

                // Kiểm tra Font chữ của cụm từ "Kính gửi:" / "Kính trình:"
                string rawPara = kinhGuiPara.Range.Text ?? "";
                // Raw Range.Text is used here, not the normalized text, because the index is added
                // to Range.Start to build a document range.
                int kgKeywordIdx = rawPara.IndexOf("Kính", StringComparison.OrdinalIgnoreCase);
                if (kgKeywordIdx >= 0)
                {
                    int colonRel = rawPara.IndexOf(':', kgKeywordIdx);
                    // The span runs from "Kính" through the colon. For "Kính gửi: Bộ X" with
                    // precomposed letters, the keyword is at index 0 and the colon at 8, so the
                    // length is 9 and the span covers "Kính gửi:". Without a colon, the bare
                    // keyword length is used: 8 for "gửi" and 10 for "trình".
                    int kgKeywordLen = colonRel >= 0 ? colonRel - kgKeywordIdx + 1 : (isKinhTrinh ? 10 : 8);
                    object kgKeywordStart = kinhGuiPara.Range.Start + kgKeywordIdx;
                    object kgKeywordEnd = (int)kgKeywordStart + kgKeywordLen;
                    Range kgRange = doc.Range(ref kgKeywordStart, ref kgKeywordEnd);
                    string kgText = kgRange.Text;

                    if (isDangStandard)
                    {
                        // Quy tắc Đảng (05-HD/VPTW Mục 3): "Kính trình:" phải dùng "Kính trình:" (không "Kính gửi:")
                        if (isDangTrinh && !isKinhTrinh)
                        {
                            errors.Add(new ErrorInfo("TEXT", "Kính gửi:", "D_KG02", "Văn bản dạng Tờ trình của Đảng phải dùng từ 'Kính trình:', không dùng 'Kính gửi:'", "Kính trình:", "Kính gửi:", "", -1, -1));
                        }
                        // Kính gửi/trình phải in nghiêng, cỡ chữ 14pt
                        float szDang = kgRange.Font.Size;
                        // The accepted range is 13.5–15.5pt, so 14 and 15 pass and 13 fails. When
                        // the range mixes sizes, Word returns its undefined value, which falls
                        // outside the range and is reported.
                        if (szDang < 13.5f || szDang > 15.5f)
                        {
                            errors.Add(new ErrorInfo("FONT", kgText, "D_KG01", $"Từ '{kgText}' trong văn bản Đảng phải cỡ chữ 14pt (hoặc 14-15pt)", "14pt", $"{szDang}pt", "", -1, -1));
                        }
                        // Italic is 0 only when the whole span is upright. A span that mixes
                        // italic and upright text is therefore not reported here.
                        if (kgRange.Font.Italic == 0)
                        {
                            errors.Add(new ErrorInfo("FONT", kgText, "D_KG01", $"Từ '{kgText}' trong văn bản Đảng phải in nghiêng theo Hướng dẫn 05-HD/VPTW", "In nghiêng", "In đứng", "", -1, -1));
                        }
                    }
                    else
                    {
                        // Custom check size: must be between 12.5pt and 14.5pt
                        float sz = kgRange.Font.Size;
                        // The accepted range is 12.5–14.5pt, so 13 and 14 pass and 12 or 15 fail,
                        // matching the 13–14pt in the message.
                        if (sz < 12.5f || sz > 14.5f)
                        {
                            errors.Add(new ErrorInfo("FONT", kgText, "KG_SZ01", $"Cụm từ '{kgText}' phải có cỡ chữ từ 13pt đến 14pt", "13-14pt", $"{sz}pt", "", -1, -1));
                        }
                        // Any non-zero value, including Word's undefined value for a partly bold
                        // span, counts as bold.
                        if (kgRange.Font.Bold != 0)
                        {
                            errors.Add(new ErrorInfo("FONT", kgText, "KG01", $"Cụm từ '{kgText}' không in đậm (chữ in thường đứng theo mẫu chuẩn)", "In thường đứng (không đậm)", "In đậm", "", -1, -1));
                        }
                        if (kgRange.Font.Italic != 0)
                        {
                            errors.Add(new ErrorInfo("FONT", kgText, "KG01B", $"Cụm từ '{kgText}' phải in đứng", "In đứng", "In nghiêng", "", -1, -1));
                        }
                    }
                }

                string restOfFirst = "";
                // restOfFirst holds the text after the colon. It stays empty when the colon is
                // missing or is the last character.
                if (colonIdx >= 0 && colonIdx < fullText.Length - 1)
                    restOfFirst = fullText.Substring(colonIdx + 1).Trim();

                // More than three characters after the colon means the recipient shares the
                // addressee line. This branch returns, so the multi-line block checks never run
                // for such a line.
                if (!string.IsNullOrEmpty(restOfFirst) && restOfFirst.Length > 3)
                {
                    // Kính gửi and first unit on SAME paragraph
                    float leftInd = kinhGuiPara.Format.LeftIndent / 28.3465f;
                    float rightInd = kinhGuiPara.Format.RightIndent / 28.3465f;
                    bool isAlignedCenter = (kinhGuiPara.Alignment == WdParagraphAlignment.wdAlignParagraphCenter);
                    bool isIndented = (leftInd > 0.2f || rightInd > 0.2f);

                    if (!isAlignedCenter || isIndented)
                    {
                        // When the line is centred but indented, the reported value shows only the
                        // left indent, even if the right indent triggered the entry.
                        string alignName = !isAlignedCenter ? GetAlignmentName(kinhGuiPara.Alignment) : $"Thụt lề {leftInd:F1}cm";
                        errors.Add(new ErrorInfo("ALIGN", fullText.Length > 35 ? fullText.Substring(0, 35) : fullText, "KG02", "Dòng 'Kính gửi:' chưa căn giữa — yêu cầu căn giữa cân đối giữa 2 lề trang", "Căn giữa (Center)", alignName, "", -1, -1));
                    }

                    // Micro advisory: rest ends with period on single line
                    if (restOfFirst.EndsWith(".") && !restOfFirst.EndsWith("...") && !restOfFirst.EndsWith("…"))
                    {
                        errors.Add(new ErrorInfo("TEXT", fullText.Length > 35 ? fullText.Substring(fullText.Length - 35) : fullText, "KG_REC01", "Gợi ý: Khi Kính gửi 01 cơ quan, khuyến nghị không dùng dấu '.' ở cuối dòng", "Không dùng dấu '.'", (fullText.Length > 35 ? fullText.Substring(fullText.Length - 35) : fullText), "", -1, -1));
                    }
                    return;
                }

                // Multi-line: subsequent lines starting with "-"
                var kgBlock = new List<Paragraph>();
                // Up to 15 collected paragraphs after the addressee are scanned. Blank ones are
                // skipped but still use up the window. The scan stops before body or closing
                // phrases, "./.", or any paragraph over 80 characters that does not start with a
                // dash. A paragraph ending in "." is kept and then ends the block.
                for (int i = index + 1; i <= Math.Min(index + 15, parList.Count - 1); i++)
                {
                    var p = parList[i];
                    var t = NormalizeVietnamese(p.Range.Text).Trim();
                    if (string.IsNullOrEmpty(t)) continue;
                    var tl = t.ToLower();

                    // Stop conditions: "căn cứ", "thực hiện", "nơi nhận", "./." or a long text paragraph (body text)
                    if (tl.Contains("căn cứ") || tl.Contains("thực hiện") || tl.Contains("nơi nhận") || tl.Contains("./.") || (t.Length > 80 && !t.StartsWith("-") && !t.StartsWith("–")))
                        break;

                    kgBlock.Add(p);
                    if (t.EndsWith(".")) break;
                }

                // With one recipient paragraph, both it and the addressee paragraph must be
                // centred. The reported alignment is always the addressee's, even when only the
                // recipient is off.
                if (kgBlock.Count == 1)
                {
                    // Kính gửi to một cơ quan nhận
                    var firstP = kgBlock[0];
                    var firstT = NormalizeVietnamese(firstP.Range.Text).Trim();

                    if (kinhGuiPara.Alignment != WdParagraphAlignment.wdAlignParagraphCenter ||
                        firstP.Alignment != WdParagraphAlignment.wdAlignParagraphCenter)
                    {
                        string alignName = GetAlignmentName(kinhGuiPara.Alignment);
                        errors.Add(new ErrorInfo("ALIGN", firstT.Length > 35 ? firstT.Substring(0, 35) : firstT, "KG02", $"Khối 'Kính gửi:' chưa căn giữa — yêu cầu căn giữa cân đối giữa 2 lề", "Căn giữa (Center)", alignName, "", -1, -1));
                    }

                    if (firstT.EndsWith(".") && !firstT.EndsWith("...") && !firstT.EndsWith("…"))
                    {
                        errors.Add(new ErrorInfo("TEXT", firstT.Length > 35 ? firstT.Substring(firstT.Length - 35) : firstT, "KG_REC01", "Gợi ý: Khi Kính gửi 01 cơ quan, khuyến nghị không dùng dấu '.' ở cuối dòng", "Không dùng dấu '.'", firstT.Length > 35 ? firstT.Substring(firstT.Length - 35) : firstT, "", -1, -1));
                    }
                    return;
                }

                // An empty block, for example when the next non-blank paragraph starts with "Căn
                // cứ", ends the check with no recipient checks.
                if (kgBlock.Count >= 2)
                {
                    // Bullets are aligned and matching
                    float expectedLeft = (kinhGuiPara.Format.LeftIndent > 10f) ? kinhGuiPara.Format.LeftIndent : 56.7f;
                    float expectedHanging = 53.3f; // 1.88cm
                    try
                    {
                        // Before measuring, the hanging width is estimated as 3.82 times a
                        // plausible font size, so 14pt gives 53.48pt.
                        float gFont = kinhGuiPara.Range.Font.Size;
                        if (gFont > 8f && gFont < 30f)
                        {
                            expectedHanging = gFont * 3.82f;
                        }
                        string gText = kinhGuiPara.Range.Text ?? "";
                        int startSpace = 0;
                        while (startSpace < gText.Length && (gText[startSpace] == ' ' || gText[startSpace] == '\t')) startSpace++;
                        int colonIndex2 = gText.IndexOf(':');
                        if (colonIndex2 > startSpace)
                        {
                            // Two collapsed ranges mark the first non-blank character and the
                            // point just after the colon. Their horizontal positions in points
                            // differ by the rendered width of "Kính gửi:".
                            object lineStartPos = startSpace + kinhGuiPara.Range.Start;
                            object lineStartEnd = startSpace + kinhGuiPara.Range.Start;
                            float lineStart = (float)doc.Range(ref lineStartPos, ref lineStartEnd).get_Information(WdInformation.wdHorizontalPositionRelativeToTextBoundary);
                            object afterColonPos = colonIndex2 + kinhGuiPara.Range.Start + 1;
                            object afterColonEnd = colonIndex2 + kinhGuiPara.Range.Start + 1;
                            float afterColon = (float)doc.Range(ref afterColonPos, ref afterColonEnd).get_Information(WdInformation.wdHorizontalPositionRelativeToTextBoundary);

                            // The measurement replaces the estimate only if it looks sane: start
                            // within 0–5000pt, and width positive and under 150pt. If a COM call
                            // throws, the catch keeps the estimate instead.
                            if (lineStart >= 0f && lineStart < 5000f && afterColon > lineStart && (afterColon - lineStart) < 150f)
                            {
                                expectedHanging = afterColon - lineStart;
                            }
                        }
                    }
                    catch { }
                    // Recipient text should start at left plus hanging, for example 56.7 + 53.48 =
                    // 110.18pt.
                    float expectedFirstLine = expectedLeft + expectedHanging;

                    for (int i = 0; i < kgBlock.Count; i++)
                    {
                        var p = kgBlock[i];
                        string raw = p.Range.Text ?? "";
                        string t = NormalizeVietnamese(raw).Trim();
                        bool isLast = (i == kgBlock.Count - 1);

                        // Check Tab/Space alignment corrosion
                        bool hasTab = raw.StartsWith("\t") || raw.StartsWith(" \t") || (raw.Length > 2 && raw.Substring(0, 3).Contains("\t"));
                        // FirstLineIndent is measured from LeftIndent, so their sum is where the
                        // first line starts. A start more than 4pt from the target is reported. So
                        // is any first-line or hanging indent beyond 1.5pt, even when the start
                        // matches.
                        bool mismatchIndent = System.Math.Abs((p.Format.LeftIndent + p.Format.FirstLineIndent) - expectedFirstLine) > 4f || System.Math.Abs(p.Format.FirstLineIndent) > 1.5f;
                        
                        if (hasTab || mismatchIndent)
                        {
                            string actual = hasTab ? "Dùng ký tự Tab làm lệch hàng" : $"Thụt lề {(p.Format.LeftIndent / 28.3465f):F1}cm (chưa thẳng hàng)";
                            errors.Add(new ErrorInfo("ALIGN", t.Length > 25 ? t.Substring(0, 25) : t, "KG04", "Các dòng Kính gửi chưa thẳng hàng nhau (yêu cầu thụt lề đồng nhất và không dùng Tab thủ công)", $"Thụt lề thẳng hàng {(expectedFirstLine / 28.3465f):F1}cm", actual, "", -1, -1));
                        }

                        // Check AlignmentY Justify
                        if (p.Alignment != WdParagraphAlignment.wdAlignParagraphJustify)
                        {
                            errors.Add(new ErrorInfo("ALIGN", t.Length > 25 ? t.Substring(0, 25) : t, "KG02", "Dòng cơ quan nhận chưa căn giữ lề 2 bên (Justify)", "Căn giữ lề 2 bên (Justify)", GetAlignmentName(p.Alignment), "", -1, -1));
                        }

                        // Check bullet list standards
                        if (!t.StartsWith("-") && !t.StartsWith("–") && !t.StartsWith("—"))
                        {
                            errors.Add(new ErrorInfo("TEXT", t.Length > 25 ? t.Substring(0, 25) : t, "KG03", "Dòng Kính gửi thiếu dấu gạch đầu dòng '-' (khi có từ 2 đơn vị trở lên)", "- [Tên đơn vị]", t, "", -1, -1));
                        }

                        // Check punctuation
                        if (!isLast)
                        {
                            if (!t.EndsWith(";"))
                            {
                                errors.Add(new ErrorInfo("TEXT", t.Length > 25 ? t.Substring(t.Length - 25) : t, "KG01", "Dòng Kính gửi phải kết thúc bằng dấu ';'", "- [Tên đơn vị];", t, "", -1, -1));
                            }
                        }
                        else
                        {
                            if (!t.EndsWith("."))
                            {
                                errors.Add(new ErrorInfo("TEXT", t.Length > 25 ? t.Substring(t.Length - 25) : t, "KG05", "Dòng cuối cùng Kính gửi phải kết thúc bằng dấu '.'", "- [Tên đơn vị cuối].", t, "", -1, -1));
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Any alignment outside the four listed, such as distributed, gets the default text.
        /// </summary>
        private static string GetAlignmentName(WdParagraphAlignment align)
        {
            switch (align)
            {
                case WdParagraphAlignment.wdAlignParagraphLeft: return "Căn trái (Left)";
                case WdParagraphAlignment.wdAlignParagraphCenter: return "Căn giữa (Center)";
                case WdParagraphAlignment.wdAlignParagraphRight: return "Căn phải (Right)";
                case WdParagraphAlignment.wdAlignParagraphJustify: return "Căn giữ lề 2 bên (Justify)";
                default: return "Chưa căn giữ lề 2 bên";
            }
        }

        /// <summary>
        /// Unlike the addressee check, every paragraph in the document is checked, including those
        /// inside tables, and every heading found is checked, not just the first.
        /// </summary>
        private static void CheckPhuLuc(Document doc, List<ErrorInfo> errors, string docAllText)
        {
            try
            {
                if (string.IsNullOrEmpty(docAllText) || (docAllText.IndexOf("Phụ lục", StringComparison.OrdinalIgnoreCase) < 0 && docAllText.IndexOf("PHỤ LỤC", StringComparison.OrdinalIgnoreCase) < 0))
                    return;

                var paragraphs = new List<Paragraph>();
                foreach (Paragraph p in doc.Paragraphs)
                {
                    paragraphs.Add(p);
                }

                for (int i = 0; i < paragraphs.Count; i++)
                {
                    var p = paragraphs[i];
                    var t = NormalizeVietnamese(p.Range.Text).Trim();
                    if (string.IsNullOrEmpty(t)) continue;

                    var tl = t.ToLower();
                    // The lowercase test finds the heading in any casing. The case-sensitive test
                    // below then reports only the all-capital form "PHỤ LỤC".
                    if (tl.StartsWith("phụ lục"))
                    {
                        // 1. Phụ lục đứng một mình phải viết IN HOA
                        if (t.StartsWith("PHỤ LỤC"))
                        {
                            errors.Add(new ErrorInfo("TEXT", t.Length > 20 ? t.Substring(0, 20) : t, "PL05", "'Phụ lục' viết IN HOA toàn bộ (chỉ viết hoa chữ cái đầu: 'Phụ lục')", "Phụ lục", t, "", -1, -1));
                        }

                        // 2. Chữ "Phụ lục" phải đặt ở giữa trang (Align Center)
                        if (p.Alignment != WdParagraphAlignment.wdAlignParagraphCenter)
                        {
                            errors.Add(new ErrorInfo("TEXT", t.Length > 25 ? t.Substring(0, 25) : t, "PL01", "'Phụ lục' không căn giữa (phải căn giữa)", "Căn giữa (Center)", "Không căn giữa", "", -1, -1));
                        }

                        // 3. Chữ "Phụ lục" không có dấu hai chấm
                        if (t.Contains(":"))
                        {
                            errors.Add(new ErrorInfo("TEXT", t.Length > 25 ? t.Substring(0, 25) : t, "PL02", "'Phụ lục' có dấu ':' (không được dùng dấu hai chấm)", "Không có dấu :", t, "", -1, -1));
                        }

                        // 4. Chữ "Phụ lục" phải in đậm
                        if (p.Range.Font.Bold == 0)
                        {
                            errors.Add(new ErrorInfo("TEXT", t.Length > 25 ? t.Substring(0, 25) : t, "PL04", "'Phụ lục' chưa in đậm (phải in đậm đứng)", "In đậm (Bold)", "Không in đậm", "", -1, -1));
                        }

                        // 5. Tiêu đề Phụ lục phải IN HOA TOÀN BỘ (kiểm tra dòng tiếp theo)
                        for (int j = i + 1; j <= Math.Min(i + 3, paragraphs.Count - 1); j++)
                        {
                            var nextP = paragraphs[j];
                            var nextT = NormalizeVietnamese(nextP.Range.Text).Trim();
                            if (string.IsNullOrEmpty(nextT)) continue;

                            // Comparing with its uppercase form reports only lowercase letters, so
                            // digits and punctuation do not matter: "BẢNG 1" passes and "Bảng 1"
                            // is reported.
                            if (nextT != nextT.ToUpper())
                            {
                                errors.Add(new ErrorInfo("TEXT", nextT.Length > 30 ? nextT.Substring(0, 30) : nextT, "PL03", "Tiêu đề Phụ lục không IN HOA toàn bộ (phải viết IN HOA)", "IN HOA TOÀN BỘ", nextT, "", -1, -1));
                            }
                            break;
                        }
                    }
                }
            }
            catch { }
        }
    }
}
