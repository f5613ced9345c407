using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    /// <summary>
    /// Công cụ chuyển mã phông chữ chuyên biệt phục vụ chuẩn hóa văn bản hành chính Việt Nam.
    /// Tính năng quan trọng:
    /// 1. Chuyển đổi mã chữ (TCVN3) sang Unicode.
    /// 2. Chuyển đổi mã chữ (VNI Windows) sang Unicode.
    /// 3. Chuyển đổi nội dung sang phông chữ Times New Roman sau khi đã chuyển sang bảng mã Unicode.
    /// </summary>
    public static class UnicodeConverter
    {
        // Bảng ánh xạ từ mã TCVN3 (.VnTime, .VnCommerce, v.v.) sang Unicode chuẩn
        private static readonly Dictionary<char, char> Tcvn3ToUnicodeMap = new Dictionary<char, char>
        {
            // Nhóm a
            {'¸', 'á'}, {'µ', 'à'}, {'¶', 'ả'}, {'·', 'ã'}, {'¹', 'ạ'},
            {'¨', 'ă'}, {'¾', 'ắ'}, {'»', 'ằ'}, {'¼', 'ẳ'}, {'½', 'ẵ'}, {'Æ', 'ặ'},
            {'©', 'â'}, {'Ê', 'ấ'}, {'Ç', 'ầ'}, {'È', 'ẩ'}, {'É', 'ẫ'}, {'Ë', 'ậ'},
            {'¡', 'Ă'}, {'¢', 'Â'},
            // Nhóm e
            {'Ð', 'é'}, {'Ì', 'è'}, {'Î', 'ẻ'}, {'Ï', 'ẽ'}, {'Ñ', 'ẹ'},
            {'ª', 'ê'}, {'Õ', 'ế'}, {'Ò', 'ề'}, {'Ó', 'ể'}, {'Ô', 'ễ'}, {'Ö', 'ệ'},
            {'£', 'Ê'},
            // Nhóm i
            {'Ý', 'í'}, {'×', 'ì'}, {'Ø', 'ỉ'}, {'Ü', 'ĩ'}, {'Þ', 'ị'},
            // Nhóm o
            {'ã', 'ó'}, {'ß', 'ò'}, {'á', 'ỏ'}, {'â', 'õ'}, {'ä', 'ọ'},
            {'«', 'ô'}, {'è', 'ố'}, {'å', 'ồ'}, {'æ', 'ổ'}, {'ç', 'ỗ'}, {'é', 'ộ'},
            {'¬', 'ơ'}, {'í', 'ớ'}, {'ê', 'ờ'}, {'ë', 'ở'}, {'ì', 'ỡ'}, {'î', 'ợ'},
            {'¤', 'Ô'}, {'¥', 'Ơ'},
            // Nhóm u
            {'ó', 'ú'}, {'ï', 'ù'}, {'ñ', 'ủ'}, {'ò', 'ũ'}, {'ô', 'ụ'},
            {'\u00AD', 'ư'}, {'ø', 'ứ'}, {'õ', 'ừ'}, {'ö', 'ử'}, {'÷', 'ữ'}, {'ù', 'ự'},
            {'¦', 'Ư'},
            // Nhóm y
            {'ý', 'ý'}, {'ú', 'ỳ'}, {'û', 'ỷ'}, {'ü', 'ỹ'}, {'þ', 'ỵ'},
            // Nhóm d/đ
            {'®', 'đ'}, {'§', 'Đ'}
        };

        // Bảng ánh xạ từ mã VNI chuẩn sang Unicode
        private static readonly Dictionary<string, string> VniToUnicodeMap = new Dictionary<string, string>
        {
            {"aù", "á"}, {"aø", "à"}, {"aû", "ả"}, {"aõ", "ã"}, {"aï", "ạ"},
            {"aê", "ă"}, {"aé", "ắ"}, {"aè", "ằ"}, {"aú", "ẳ"}, {"aü", "ẵ"}, {"aë", "ặ"},
            {"aâ", "â"}, {"aá", "ấ"}, {"aà", "ầ"}, {"aå", "ẩ"}, {"aã", "ẫ"}, {"aä", "ậ"},
            
            {"eù", "é"}, {"eø", "è"}, {"eû", "ẻ"}, {"eõ", "ẽ"}, {"eï", "ẹ"},
            {"eâ", "ê"}, {"eá", "ế"}, {"eà", "ề"}, {"eå", "ể"}, {"eã", "ễ"}, {"eä", "ệ"},

            {"í", "í"}, {"ì", "ì"}, {"æ", "ỉ"}, {"ó", "ĩ"}, {"ò", "ị"},

            {"où", "ó"}, {"oø", "ò"}, {"oû", "ỏ"}, {"oõ", "õ"}, {"oï", "ọ"},
            {"oâ", "ô"}, {"oá", "ố"}, {"oà", "ồ"}, {"oå", "ổ"}, {"oã", "ỗ"}, {"oä", "ộ"},
            {"ô", "ơ"}, {"ôù", "ớ"}, {"ôø", "ờ"}, {"ôû", "ở"}, {"ôõ", "ỡ"}, {"ôï", "ợ"},

            {"uù", "ú"}, {"uø", "ù"}, {"uû", "ủ"}, {"uõ", "ũ"}, {"uï", "ụ"},
            {"ö", "ư"}, {"öù", "ứ"}, {"öø", "ừ"}, {"öû", "ử"}, {"öõ", "ữ"}, {"öï", "ự"},

            {"yù", "ý"}, {"yø", "ỳ"}, {"yû", "ỷ"}, {"yõ", "ỹ"}, {"î", "ỵ"},

            {"ñ", "đ"}, {"Ñ", "Đ"},

            // Chữ hoa
            {"AÙ", "Á"}, {"AØ", "À"}, {"AÛ", "Ả"}, {"AÕ", "Ã"}, {"AÏ", "Ạ"},
            {"AÊ", "Ă"}, {"AÉ", "Ắ"}, {"AÈ", "Ằ"}, {"AÚ", "Ẳ"}, {"AÜ", "Ẵ"}, {"AË", "Ặ"},
            {"AÂ", "Â"}, {"AÁ", "Ấ"}, {"AÀ", "Ầ"}, {"AÅ", "Ẩ"}, {"AÃ", "Ẫ"}, {"AÄ", "Ậ"},

            {"EÙ", "É"}, {"EØ", "È"}, {"EÛ", "Ẻ"}, {"EÕ", "Ẽ"}, {"EÏ", "Ẹ"},
            {"EÂ", "Ê"}, {"EÁ", "Ế"}, {"EÀ", "Ề"}, {"EÅ", "Ể"}, {"EÃ", "Ễ"}, {"EÄ", "Ệ"},

            {"Í", "Í"}, {"Ì", "Ì"}, {"Æ", "Ỉ"}, {"Ó", "Ĩ"}, {"Ò", "Ị"},

            {"OÙ", "Ó"}, {"OØ", "Ò"}, {"OÛ", "Ỏ"}, {"OÕ", "Õ"}, {"OÏ", "Ọ"},
            {"OÂ", "Ô"}, {"OÁ", "Ố"}, {"OÀ", "Ồ"}, {"OÅ", "Ổ"}, {"OÃ", "Ỗ"}, {"OÄ", "Ộ"},
            {"Ô", "Ơ"}, {"ÔÙ", "Ớ"}, {"ÔØ", "Ờ"}, {"ÔÛ", "Ở"}, {"ÔÕ", "Ỡ"}, {"ÔÏ", "Ợ"},

            {"UÙ", "Ú"}, {"UØ", "Ù"}, {"UÛ", "Ủ"}, {"UÕ", "Ũ"}, {"UÏ", "Ụ"},
            {"Ö", "Ư"}, {"ÖÙ", "Ứ"}, {"ÖØ", "Ừ"}, {"ÖÛ", "Ử"}, {"ÖÕ", "Ữ"}, {"ÖÏ", "Ự"},

            {"YÙ", "Ý"}, {"YØ", "Ỳ"}, {"YÛ", "Ỷ"}, {"YÕ", "Ỹ"}, {"Î", "Ỵ"}
        };

        /// <summary>
        /// Maps one character at a time. Only characters listed in the table change; ASCII and any
        /// other character pass through as they are. Null or empty input is returned unchanged.
        /// </summary>
        public static string ConvertTcvn3ToUnicode(string input)
        {
            if (string.IsNullOrEmpty(input)) return input;

            // Every character maps to exactly one character, so the output length matches the
            // input length before normalization.
            StringBuilder sb = new StringBuilder(input.Length);
            foreach (char c in input)
            {
                if (Tcvn3ToUnicodeMap.ContainsKey(c))
                {
                    sb.Append(Tcvn3ToUnicodeMap[c]);
                }
                else
                {
                    sb.Append(c);
                }
            }
            // FormC also recomposes base-plus-combining sequences that were already in the input.
            // Callers compare the result with the original, so such text counts as changed even
            // when no table entry matched.
            return sb.ToString().Normalize(NormalizationForm.FormC);
        }

        /// <summary>
        /// Reads the input once, left to right, and at each position takes the longest VNI key
        /// that matches there (keys are one or two characters long). No output letter is read
        /// again, so "oâ" gives "ô" and is not then turned into "ơ" by the key "ô".
        /// </summary>
        public static string ConvertVniToUnicode(string input)
        {
            if (string.IsNullOrEmpty(input)) return input;

            StringBuilder sb = new StringBuilder(input.Length);
            int i = 0;
            while (i < input.Length)
            {
                // Keys compare ordinally, so case matters: "aù" and "AÙ" are separate keys.
                int len = Math.Min(2, input.Length - i);
                string value = null;
                while (len > 0 && !VniToUnicodeMap.TryGetValue(input.Substring(i, len), out value)) len--;
                if (len == 0)
                {
                    sb.Append(input[i]);
                    i++;
                }
                else
                {
                    sb.Append(value);
                    i += len;
                }
            }
            return sb.ToString().Normalize(NormalizationForm.FormC);
        }

        /// <summary>
        /// Nhận diện và chuyển đổi bảng mã của văn bản thường dựa vào tên phông chữ cũ.
        /// </summary>
        public static string ConvertToStandardUnicode(string text, string fontName)
        {
            // A null text is returned as null, not as an empty string.
            if (string.IsNullOrEmpty(text)) return text;

            // A null font name becomes empty and matches neither group. Lower-casing lets
            // ".VnTime" and "VNI-Times" match the lower-case patterns.
            string font = (fontName ?? "").ToLower().Trim();

            // Nhóm nhận diện phông chữ TCVN3
            if (font.StartsWith(".vn") || font.Contains("tcvn") || font.Contains("abc"))
            {
                // The TCVN3 group is tested first. A name matching both groups, or one merely
                // containing "abc", is treated as TCVN3.
                string unicode = ConvertTcvn3ToUnicode(text);
                // The capitals-only fonts (.VnTimeH, .VnArialH...) show every letter as a capital.
                return font.StartsWith(".vn") && font.EndsWith("h") ? unicode.ToUpper() : unicode;
            }
            // Nhóm nhận diện phông chữ VNI
            else if (font.StartsWith("vni-") || font.Contains("vni"))
            {
                // Any font name containing "vni" anywhere takes this branch.
                return ConvertVniToUnicode(text);
            }

            // Unrecognized fonts get no table mapping, only FormC normalization.
            return text.Normalize(NormalizationForm.FormC);
        }

        /// <summary>
        /// Chuyển mã từng từ trong vùng theo phông chữ cũ, để chữ đậm, nghiêng của từng từ được giữ nguyên.
        /// </summary>
        private static void ConvertWordsInRange(Range range, string fontName)
        {
            Words words = range.Words;
            // From the last word back, so a VNI word that gets shorter does not move those still to come.
            for (int i = words.Count; i >= 1; i--)
            {
                Range word = words[i];
                string oldText = word.Text;
                string newText = ConvertToStandardUnicode(oldText, fontName);
                if (newText != oldText) word.Text = newText;
            }
        }

        /// <summary>
        /// Chức năng chính thực hiện chuyển đổi toàn bộ nội dung trong Word Document sang phông Unicode
        /// </summary>
        public static void ConvertSelectionOrDocument(Microsoft.Office.Interop.Word.Application wordApp)
        {
            // Returns before ActiveDocument is read, so the finally block below never runs with a
            // null wordApp.
            if (wordApp == null || wordApp.Documents.Count == 0)
            {
                MessageBox.Show("Vui lòng mở một tài liệu Word để thực hiện chuyển mã.", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Document doc = wordApp.ActiveDocument;
            Selection selection = wordApp.Selection;
            // A collapsed selection (insertion point, Start == End) counts as no selection, and
            // the whole document is converted.
            bool hasSelection = (selection != null && selection.Range != null && selection.Range.Start != selection.Range.End);

            try
            {
                // Screen updates stay off during the bulk edits. The finally block turns them back
                // on even when an error is shown.
                wordApp.ScreenUpdating = false;

                if (hasSelection)
                {
                    // Chuyển đổi chỉ trên phần được chọn
                    string fontName = selection.Font.Name;
                    // One font name decides the encoding for the entire selection, so a single
                    // table is applied to all of it.
                    ConvertWordsInRange(selection.Range, fontName);
                    // The font is set after the text is replaced, so the new text ends up in Times
                    // New Roman.
                    selection.Font.Name = "Times New Roman";

                    // Đồng bộ chuyển mã cho toàn bộ ghi chú Comments trong tài liệu
                    int commentsConverted = 0;
                    // In selection mode, every comment in the document is processed, not only
                    // those inside the selection. The outer catch covers a failure while
                    // enumerating the collection.
                    try
                    {
                        foreach (Comment comment in doc.Comments)
                        {
                            // A failure on one comment skips only that comment.
                            try
                            {
                                if (comment.Range != null)
                                {
                                    string commentFont = comment.Range.Font.Name;
                                    string commentOldText = comment.Range.Text;
                                    string commentNewText = ConvertToStandardUnicode(commentOldText, commentFont);

                                    // Text is written back only when conversion changed it.
                                    if (commentNewText != commentOldText)
                                    {
                                        ConvertWordsInRange(comment.Range, commentFont);
                                    }
                                    comment.Range.Font.Name = "Times New Roman";
                                    // In this branch every processed comment is counted, changed
                                    // or not. The whole-document branch counts only changed ones.
                                    commentsConverted++;
                                }
                            }
                            catch { }
                        }
                    }
                    catch { }

                    string statusMsg = "Đã chuyển đổi mã vùng chọn sang Unicode chuẩn (Times New Roman) thành công!";
                    if (commentsConverted > 0)
                    {
                        statusMsg += $"\n(Đã đồng bộ chuyển mã cho {commentsConverted} ghi chú)";
                    }
                    MessageBox.Show(statusMsg, "DC Thể thức VB - Chuyển Mã Unicode", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // Chuyển đổi toàn bộ tài liệu (Tất cả đoạn văn, bảng biểu, header, footer)
                    // Bước 1: Tiến hành chuyển đổi bảng mã chữ cốt lõi nếu đoạn văn bản có dính mã TCVN3/VNI
                    int convertedCount = 0;
                    // Each paragraph chooses its encoding from its own font, so mixed TCVN3, VNI
                    // and Unicode paragraphs are each handled with their own table.
                    foreach (Paragraph p in doc.Paragraphs)
                    {
                        // A failing paragraph is skipped, and the loop continues.
                        try
                        {
                            string fontName = p.Range.Font.Name;
                            string oldText = p.Range.Text;
                            string newText = ConvertToStandardUnicode(oldText, fontName);
                            
                            // Only changed paragraphs are rewritten and counted. The font is
                            // forced on every paragraph either way.
                            if (newText != oldText)
                            {
                                ConvertWordsInRange(p.Range, fontName);
                                convertedCount++;
                            }
                            // Bước 2: Ép font chuẩn Times New Roman cho mọi đoạn văn bản trong tài liệu
                            p.Range.Font.Name = "Times New Roman";
                        }
                        catch { }
                    }

                    // Duyệt bảng biểu
                    foreach (Table table in doc.Tables)
                    {
                        try
                        {
                            // Tables only get the font here; this loop runs no text conversion.
                            table.Range.Font.Name = "Times New Roman";
                        }
                        catch { }
                    }

                    // Duyệt Header & Footer trong các phân trang
                    foreach (Section section in doc.Sections)
                    {
                        // A failure inside a section skips only that section's remaining headers
                        // and footers.
                        try
                        {
                            // Headers and footers are converted by the font of each, as comments are.
                            foreach (HeaderFooter header in section.Headers)
                            {
                                ConvertWordsInRange(header.Range, header.Range.Font.Name);
                                header.Range.Font.Name = "Times New Roman";
                            }
                            foreach (HeaderFooter footer in section.Footers)
                            {
                                ConvertWordsInRange(footer.Range, footer.Range.Font.Name);
                                footer.Range.Font.Name = "Times New Roman";
                            }
                        }
                        catch { }
                    }
                    

                    // Rà soát và chuyển mã cho toàn bộ ghi chú Comments trong tài liệu
                    int commentsConverted = 0;
                    try
                    {
                        foreach (Comment comment in doc.Comments)
                        {
                            try
                            {
                                // Same steps as the selection branch, but here only comments whose
                                // text changed are counted.
                                if (comment.Range != null)
                                {
                                    string commentFont = comment.Range.Font.Name;
                                    string commentOldText = comment.Range.Text;
                                    string commentNewText = ConvertToStandardUnicode(commentOldText, commentFont);

                                    if (commentNewText != commentOldText)
                                    {
                                        ConvertWordsInRange(comment.Range, commentFont);
                                        commentsConverted++;
                                    }
                                    comment.Range.Font.Name = "Times New Roman";
                                }
                            }
                            catch { }
                        }
                    }
                    catch { }
                    // Rà soát và chuyển mã cho Footnotes và Endnotes trong tài liệu
                    try
                    {
                        // Footnotes and endnotes share one outer try, so a failure while
                        // enumerating footnotes also skips all endnotes.
                        foreach (Footnote footnote in doc.Footnotes)
                        {
                            try
                            {
                                string fontName = footnote.Range.Font.Name;
                                string oldText = footnote.Range.Text;
                                string newText = ConvertToStandardUnicode(oldText, fontName);
                                if (newText != oldText)
                                {
                                    ConvertWordsInRange(footnote.Range, fontName);
                                }
                                footnote.Range.Font.Name = "Times New Roman";
                            }
                            catch { }
                        }

                        foreach (Endnote endnote in doc.Endnotes)
                        {
                            try
                            {
                                string fontName = endnote.Range.Font.Name;
                                string oldText = endnote.Range.Text;
                                string newText = ConvertToStandardUnicode(oldText, fontName);
                                if (newText != oldText)
                                {
                                    ConvertWordsInRange(endnote.Range, fontName);
                                }
                                endnote.Range.Font.Name = "Times New Roman";
                            }
                            catch { }
                        }
                    }
                    catch { }
                    // These figures are document totals read after conversion, not the number of
                    // items that changed.
                    MessageBox.Show($"Đã chuyển đổi toàn bộ tài liệu sang phông chữ chuẩn Unicode (Times New Roman).\n" +
                                    $"- Đã rà soát {doc.Paragraphs.Count} đoạn văn bản, toàn bộ bảng biểu.\n" +
                                    $"- Đã rà soát và chuyển mã cho {(doc.Comments.Count + doc.Footnotes.Count + doc.Endnotes.Count)} ghi chú (Comments/Footnotes/Endnotes).",
                        "DC Thể thức VB - Chuyển Mã Unicode Hoàn Tất",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                // Any error outside the inner try blocks stops the remaining steps and is shown
                // here.
                MessageBox.Show("Lỗi khi chuyển mã Unicode: " + ex.Message, "Lỗi", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                wordApp.ScreenUpdating = true;
            }
        }
    }
}
