using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DALNELOR.TheThucVanBan;
using Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    public partial class CheckerEngine
    {
        public class RangeFontAnalysis
        {
            public float ExpectedSize { get; set; }
            public bool IsUniform { get; set; }
            public bool MatchesExpected { get; set; }
            public List<float> DistinctSizes { get; set; }
            public string ActualDisplay { get; set; }
            public string ExpectedDisplay { get; set; }
            public string ErrorDescription { get; set; }
        }

        private static readonly string[] EVN_BRAND_UNITS = new string[] {
            "EVNNPC", "EVNNPT", "EVNCPC", "EVNSPC", "EVNHCMC", "EVNHANOI",
            "EVNGENCO1", "EVNGENCO2", "EVNGENCO3", "EVNICT"
        };

        public static bool IsParagraphInvalidItalic(Paragraph cp)
        {
            if (cp == null) return false;

            try
            {
                // 1. Kiểm tra định dạng in nghiêng của toàn bộ đoạn (Paragraph Range)
                int paraItalic = cp.Range.Font.Italic;
                // Word reports -1 when the whole range is italic and 0 when none of it is. Any
                // other value means the paragraph is partly italic and falls through to the finer
                // checks below.
                if (paraItalic == 0) return false; // Toàn đoạn không in nghiêng
                if (paraItalic == -1) return true;   // Toàn đoạn in nghiêng

                string paraText = cp.Range.Text != null ? cp.Range.Text.Trim() : "";
                if (string.IsNullOrEmpty(paraText)) return false;

                // 2. Bỏ qua khoảng trắng và gạch đầu dòng, kiểm tra tối đa 8 ký tự đầu đoạn
                int leadIndex = 0;
                // Skips leading spaces and dash bullets. For "– Căn cứ", leadIndex is 2 and the
                // head checked is "Căn cứ", which is 6 characters because the text is shorter than
                // 8.
                while (leadIndex < paraText.Length &&
                       (char.IsWhiteSpace(paraText[leadIndex]) || paraText[leadIndex] == '-' || paraText[leadIndex] == '–' || paraText[leadIndex] == '—'))
                {
                    leadIndex++;
                }

                int headLength = Math.Min(8, paraText.Length - leadIndex);
                if (headLength > 0)
                {
                    int headStart = cp.Range.Start + leadIndex;
                    object rangeStart = headStart;
                    object rangeEnd = Math.Min(headStart + headLength, cp.Range.End);
                    Range headRange = cp.Range.Document.Range(ref rangeStart, ref rangeEnd);
                    // Only a head that is wholly italic counts here. A partly italic head moves on
                    // to the per-word scan.
                    if (headRange.Font.Italic == -1)
                    {
                        return true; // Đầu đoạn in nghiêng
                    }
                }
                
                // Kiểm tra bảng từ khóa nghiêng tùy biến người dùng nhập
                var italicKw = UserConfig.GetItalicKeywordSet();
                // Tự động cập nhật bảng từ khóa viết tắt của tất cả các đơn vị trong hệ thống EVN vào bảng in nghiêng cho phép
                italicKw.Add("NPC");
                italicKw.Add("NPT");
                italicKw.Add("CPC");
                italicKw.Add("SPC");
                italicKw.Add("HANOI");
                italicKw.Add("HCMC");
                italicKw.Add("GENCO");
                italicKw.Add("GENCO1");
                italicKw.Add("GENCO2");
                italicKw.Add("GENCO3");
                italicKw.Add("ICT");
                italicKw.Add("EVNNPC");
                italicKw.Add("EVNNPT");
                italicKw.Add("EVNCPC");
                italicKw.Add("EVNSPC");
                italicKw.Add("EVNHCMC");
                italicKw.Add("EVNHANOI");

                // Quét và kiểm tra từng từ trong đoạn
                int invalidWords = 0;
                foreach (Range wordRange in cp.Range.Words)
                {
                    try
                    {
                        int wItalic = wordRange.Font.Italic;
                        // Any non-zero value counts, so a word that is only partly italic is still
                        // examined.
                        if (wItalic != 0)
                        {
                            string wText = wordRange.Text != null ? wordRange.Text.Trim() : "";
                            if (string.IsNullOrEmpty(wText)) continue;

                            // Bỏ qua các ký tự ngăn cách, dấu câu
                            string cleanWord = wText.Trim(new char[] { ' ', '\t', '\r', '\n', (char)7, ',', ';', '.', ':', '(', ')', '"', '\'', '-', '/', '\\', '–', '—' });
                            if (string.IsNullOrEmpty(cleanWord)) continue;

                            // 1. Tất cả các từ bắt đầu bằng "EVN" được phép in nghiêng.
                            // 2. Các từ viết tắt riêng lẻ NPC, NPT, CPC, SPC, HCMC, HANOI, ICT và các từ chứa GENCO được phép in nghiêng.
                            bool isEvn = cleanWord.StartsWith("EVN", StringComparison.OrdinalIgnoreCase) ||
                                         string.Equals(cleanWord, "NPC", StringComparison.OrdinalIgnoreCase) ||
                                         string.Equals(cleanWord, "NPT", StringComparison.OrdinalIgnoreCase) ||
                                         string.Equals(cleanWord, "CPC", StringComparison.OrdinalIgnoreCase) ||
                                         string.Equals(cleanWord, "SPC", StringComparison.OrdinalIgnoreCase) ||
                                         string.Equals(cleanWord, "HANOI", StringComparison.OrdinalIgnoreCase) ||
                                         string.Equals(cleanWord, "HCMC", StringComparison.OrdinalIgnoreCase) ||
                                         string.Equals(cleanWord, "ICT", StringComparison.OrdinalIgnoreCase) ||
                                         cleanWord.IndexOf("GENCO", StringComparison.OrdinalIgnoreCase) >= 0;

                            if (isEvn)
                            {
                                continue; // Bỏ qua bước kiểm tra nghiêng lỗi
                            }

                            if (!italicKw.Contains(cleanWord))
                            {
                                invalidWords++;
                            }
                        }
                    }
                    catch { }
                }

                // A single stray italic word is tolerated. It takes at least two non-exempt italic
                // words to flag the paragraph.
                return invalidWords >= 2;
            }
            catch { return false; }
        }

        public static void ClearHighlights(Document doc)
        {
            if (doc == null) return;
            try
            {
                // If clearing the highlight throws, the summary table is left in place.
                doc.Content.HighlightColorIndex = WdColorIndex.wdNoHighlight;
                ClearOldSummaryTable(doc);
            }
            catch { }
        }

        private static bool IsAuthorityText(string t)
        {
            return IsAuthorityLine(t);
        }
    }

}
