/*
 * Shows a fixed-size WinForms dialog that adds a sequential label (prefix, number in one of five
 * styles, then a separator) to the start of each selected paragraph in the active Word document.
 * Every input change calls UpdatePreview, which builds the first three labels through
 * GetFormattedNumber and GetSuffixCode. ApplyNumber reads the same controls and can strip Word
 * list numbering. It then filters each selected paragraph and inserts the label at the paragraph's
 * start. The constructor must run InitializeUI before UpdatePreview, because GetSuffixCode reads
 * the separator box without a null check.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using Font = System.Drawing.Font;
using CheckBox = System.Windows.Forms.CheckBox;

namespace App.Formatting
{
    public class NumberingForm : Form
    {
        /// <summary>
        /// The Word instance this dialog edits; ApplyNumber refuses to run when it is null or has
        /// no open documents.
        /// </summary>
        private Microsoft.Office.Interop.Word.Application _wordApp;
        
        private TextBox txtPrefix;
        private NumericUpDown nudStart;
        private ComboBox cbType;
        private ComboBox cbSeparator;
        private Label lblPreview;
        
        private CheckBox chkBold;
        private CheckBox chkItalic;
        private CheckBox chkOutline;
        private CheckBox chkSkipHeaderFooter;
        private CheckBox chkRemoveOld;
        
        private Button btnApply;
        private Button btnClose;

        public NumberingForm(Microsoft.Office.Interop.Word.Application app)
        {
            _wordApp = app;
            InitializeUI();
            UpdatePreview();
        }

        /// <summary>
        /// Builds every control at absolute pixel positions. AutoScaleMode.None keeps those
        /// positions unscaled, so moving or resizing one control means adjusting its neighbours by
        /// hand.
        /// </summary>
        private void InitializeUI()
        {
            this.Text = "Phiên bản tùy biến đánh số";
            this.ClientSize = new System.Drawing.Size(680, 550);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.AutoScaleMode = AutoScaleMode.None;
            this.Font = new Font("Arial", 9.5f, FontStyle.Regular);
            this.BackColor = Color.White;

            Panel pnlHeader = new Panel { Dock = DockStyle.Top, Height = 72, BackColor = Color.FromArgb(16, 110, 190) };
            Label lblApp = new Label { Text = "Công Cụ Đánh Số Word", UseMnemonic = false, Font = new Font("Arial", 12f, FontStyle.Bold), ForeColor = Color.White, Location = new Point(18, 12), AutoSize = true };
            Label lblTip = new Label { Text = "Tùy biến kiểu đánh số văn bản chuyên nghiệp", Font = new Font("Arial", 9f), ForeColor = Color.FromArgb(230, 240, 255), Location = new Point(18, 42), AutoSize = true };
            pnlHeader.Controls.Add(lblApp);
            pnlHeader.Controls.Add(lblTip);
            this.Controls.Add(pnlHeader);

            GroupBox grpF = new GroupBox { Text = "Cấu hình đánh số", Font = new Font("Arial", 9.5f, FontStyle.Bold), ForeColor = Color.FromArgb(16, 54, 115), Location = new Point(18, 82), Size = new Size(644, 160) };
            
            Label lblP = new Label { Text = "Tiền tố (ví dụ \"Câu\"):", Location = new Point(15, 28), AutoSize = true, Font = new Font("Arial", 9.5f, FontStyle.Regular), ForeColor = Color.Black };
            txtPrefix = new TextBox { Text = "Câu", Location = new Point(140, 25), Size = new Size(130, 25), Font = new Font("Arial", 9.5f, FontStyle.Bold) };
            // The prefix, style, start and separator controls each re-render the preview on
            // change, so the label shows the values ApplyNumber will read.
            txtPrefix.TextChanged += (s, ev) => UpdatePreview();

            Label lblFmt = new Label { Text = "Kiểu định dạng:", Location = new Point(295, 28), AutoSize = true, Font = new Font("Arial", 9.5f, FontStyle.Regular), ForeColor = Color.Black };
            cbType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(430, 25), Size = new Size(195, 25), Font = new Font("Arial", 9.5f, FontStyle.Regular) };
            // Item order is the style index that GetFormattedNumber switches on: 0 digits, 1
            // lowercase letters, 2 uppercase letters, 3 Roman, 4 lowercase Roman. Reordering these
            // items changes the output.
            cbType.Items.AddRange(new object[] { "Chữ số (1, 2, 3...)", "Chữ cái thường (a, b, c...)", "Chữ cái hoa (A, B, C...)", "Số La Mã (I, II, III...)", "Số La Mã thường (i, ii, iii...)" });
            // The index is set before the handler is attached, so setting it does not run a
            // preview while the form is still being built.
            cbType.SelectedIndex = 0;
            cbType.SelectedIndexChanged += (s, ev) => UpdatePreview();
            
            Label lblSt = new Label { Text = "Bắt đầu từ số:", Location = new Point(15, 65), AutoSize = true, Font = new Font("Arial", 9.5f, FontStyle.Regular), ForeColor = Color.Black };
            // The minimum of 1 keeps the first number at the start of the letter styles' 1 to 26
            // range and gives Roman a non-empty result, since ToRoman returns an empty string for
            // zero.
            nudStart = new NumericUpDown { Minimum = 1, Maximum = 9999, Value = 1, Location = new Point(140, 62), Size = new Size(130, 25), Font = new Font("Arial", 9.5f, FontStyle.Bold), TextAlign = HorizontalAlignment.Center };
            nudStart.ValueChanged += (s, ev) => UpdatePreview();

            Label lblLv = new Label { Text = "Ký tự ngăn cấp:", Location = new Point(295, 65), AutoSize = true, Font = new Font("Arial", 9.5f, FontStyle.Regular), ForeColor = Color.Black };
            cbSeparator = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(430, 62), Size = new Size(195, 25), Font = new Font("Arial", 9.5f, FontStyle.Regular) };
            // Item order maps to GetSuffixCode's cases, so reordering items here must be mirrored
            // there.
            cbSeparator.Items.AddRange(new object[] { ". (Dấu chấm)", " (Dấu cách)", "-  (Dấu gạch ngang)", ")  (Dấu ngoặc đơn)", "  (Không cách)" });
            cbSeparator.SelectedIndex = 0;
            cbSeparator.SelectedIndexChanged += (s, ev) => UpdatePreview();

            lblPreview = new Label
            {
                Text = "Ví dụ hiển thị: Câu1: ... - Câu2: ... - Câu3: ...",
                Location = new Point(15, 105),
                Size = new Size(610, 36),
                Font = new Font("Arial", 10f, FontStyle.Bold),
                ForeColor = Color.FromArgb(16, 110, 190),
                BackColor = Color.FromArgb(240, 245, 255),
                TextAlign = ContentAlignment.MiddleLeft,
                Padding = new Padding(8, 0, 0, 0)
            };

            grpF.Controls.Add(lblP); grpF.Controls.Add(txtPrefix);
            grpF.Controls.Add(lblFmt); grpF.Controls.Add(cbType);
            grpF.Controls.Add(lblSt); grpF.Controls.Add(nudStart);
            grpF.Controls.Add(lblLv); grpF.Controls.Add(cbSeparator);
            grpF.Controls.Add(lblPreview);
            this.Controls.Add(grpF);

            GroupBox grpO = new GroupBox { Text = "Tùy chọn bổ sung (Chỉ tìm dòng:)", Font = new Font("Arial", 9.5f, FontStyle.Bold), ForeColor = Color.FromArgb(16, 54, 115), Location = new Point(18, 252), Size = new Size(644, 215) };
            
            chkBold = new CheckBox { Text = "Chữ Bold (Đậm)", Location = new Point(15, 26), AutoSize = true, Font = new Font("Arial", 9.5f, FontStyle.Regular), ForeColor = Color.Black };
            chkItalic = new CheckBox { Text = "Chữ Italic (Nghiêng)", Location = new Point(15, 56), AutoSize = true, Font = new Font("Arial", 9.5f, FontStyle.Regular), ForeColor = Color.Black };
            chkOutline = new CheckBox { Text = "Riêng cấp Heading (Outline)", Location = new Point(15, 86), AutoSize = true, Font = new Font("Arial", 9.5f, FontStyle.Regular), ForeColor = Color.Black };
            chkSkipHeaderFooter = new CheckBox { Text = "Bỏ dòng thuộc Header/Footer", Checked = true, Location = new Point(15, 116), AutoSize = true, Font = new Font("Arial", 9.5f, FontStyle.Regular), ForeColor = Color.Black };
            // Like the header/footer option, this starts checked, so a default run strips existing
            // Word list numbering before inserting text.
            chkRemoveOld = new CheckBox { Text = "Xóa sạch số cũ trước khi chạy", Checked = true, Location = new Point(15, 146), AutoSize = true, Font = new Font("Arial", 9.5f, FontStyle.Bold), ForeColor = Color.FromArgb(180, 40, 20) };

            grpO.Controls.Add(chkBold); grpO.Controls.Add(chkItalic); grpO.Controls.Add(chkOutline); 
            grpO.Controls.Add(chkSkipHeaderFooter); grpO.Controls.Add(chkRemoveOld);
            this.Controls.Add(grpO);

            Panel pnlBtn = new Panel { Dock = DockStyle.Bottom, Height = 60, BackColor = Color.FromArgb(245, 247, 250) };

            btnApply = new Button { Text = "Áp dụng đánh số (Enter)", Size = new Size(180, 36), Location = new Point(340, 12), BackColor = Color.FromArgb(16, 110, 190), ForeColor = Color.White, FlatStyle = FlatStyle.Flat, Font = new Font("Arial", 9.5f, FontStyle.Bold), Cursor = Cursors.Hand };
            btnApply.FlatAppearance.BorderSize = 0;
            btnApply.Click += ApplyNumber;

            btnClose = new Button { Text = "Đóng", Size = new Size(110, 36), Location = new Point(535, 12), BackColor = Color.FromArgb(225, 230, 235), FlatStyle = FlatStyle.Flat, Font = new Font("Arial", 9.5f), Cursor = Cursors.Hand };
            btnClose.FlatAppearance.BorderColor = Color.FromArgb(190, 200, 210);
            btnClose.Click += (s, ev) => this.Close();

            pnlBtn.Controls.Add(btnApply); pnlBtn.Controls.Add(btnClose);
            this.Controls.Add(pnlBtn);

            // Enter triggers ApplyNumber and Escape closes the dialog.
            this.AcceptButton = btnApply;
            this.CancelButton = btnClose;
        }

        /// <summary>
        /// Returns the text placed after the number. Every choice except index 4 ends with a space,
        /// and index -1 (nothing selected) falls back to the first choice.
        /// </summary>
        private string GetSuffixCode()
        {
            switch (cbSeparator.SelectedIndex)
            {
                case 0: return ". ";
                case 1: return " ";
                case 2: return "- ";
                case 3: return ") ";
                case 4: return "";
                default: return ". ";
            }
        }

        /// <summary>
        /// Converts num to the chosen style; for example, num 3 gives "3", "c", "C", "III" or "iii"
        /// for indices 0 to 4. Letter styles cover only 1 to 26 and return plain digits beyond
        /// that, so 27 stays "27".
        /// </summary>
        private string GetFormattedNumber(int num, int typeIdx)
        {
            switch (typeIdx)
            {
                case 0: // 1, 2, 3
                    return num.ToString();
                case 1: // a, b, c...
                    if (num >= 1 && num <= 26)
                    {
                        // 97 is the code of 'a', so num 1 maps to 'a' and 26 to 'z'.
                        char c = (char)(97 + num - 1);
                        return c.ToString();
                    }
                    return num.ToString();
                case 2: // A, B, C...
                    if (num >= 1 && num <= 26)
                    {
                        char c = (char)(65 + num - 1);
                        return c.ToString();
                    }
                    return num.ToString();
                case 3: // I, II, III...
                    return ToRoman(num);
                case 4: // i, ii, iii...
                    return ToRoman(num).ToLower();
                default:
                    return num.ToString();
            }
        }

        /// <summary>
        /// Builds the numeral greedily: each call emits the largest symbol or subtractive pair that
        /// fits and recurses on the remainder. For example, 1994 becomes M, CM, XC, IV, giving
        /// "MCMXCIV". Values of 4000 or more repeat M, so the form's maximum of 9999 starts with
        /// nine Ms.
        /// </summary>
        private string ToRoman(int number)
        {
            // Negatives are returned as digits; zero ends the recursion with the empty string below.
            if (number < 0) return number.ToString();
            if (number >= 1000) return "M" + ToRoman(number - 1000);
            if (number >= 900) return "CM" + ToRoman(number - 900);
            if (number >= 500) return "D" + ToRoman(number - 500);
            if (number >= 400) return "CD" + ToRoman(number - 400);
            if (number >= 100) return "C" + ToRoman(number - 100);
            if (number >= 90) return "XC" + ToRoman(number - 90);
            if (number >= 50) return "L" + ToRoman(number - 50);
            if (number >= 40) return "XL" + ToRoman(number - 40);
            if (number >= 10) return "X" + ToRoman(number - 10);
            if (number >= 9) return "IX" + ToRoman(number - 9);
            if (number >= 5) return "V" + ToRoman(number - 5);
            if (number >= 4) return "IV" + ToRoman(number - 4);
            if (number >= 1) return "I" + ToRoman(number - 1);
            return string.Empty;
        }

        /// <summary>
        /// Renders three consecutive labels starting from the start value. The controls are
        /// null-checked because this may run before InitializeUI assigns them, but GetSuffixCode is
        /// not, so cbSeparator must already exist. With the defaults (prefix "Câu", start 1,
        /// digits, dot), the first label is "Câu1. ".
        /// </summary>
        private void UpdatePreview()
        {
            string p = txtPrefix != null ? txtPrefix.Text : "Câu";
            int s = nudStart != null ? (int)nudStart.Value : 1;
            int tIdx = cbType != null ? cbType.SelectedIndex : 0;
            string suf = GetSuffixCode();

            string p1 = p + GetFormattedNumber(s, tIdx) + suf;
            string p2 = p + GetFormattedNumber(s + 1, tIdx) + suf;
            string p3 = p + GetFormattedNumber(s + 2, tIdx) + suf;
            
            if (lblPreview != null)
            {
                lblPreview.Text = "Ví dụ hiển thị: " + p1 + " ... - " + p2 + " ... - " + p3;
            }
        }

        /// <summary>
        /// Triệt tiêu hoàn toàn Auto Number List của Word mà không xóa mất số text do người dùng gõ manual.
        /// </summary>
        private void ApplyNumber(object sender, EventArgs e)
        {
            // Either case stops with a warning before the selection is read.
            if (_wordApp == null || _wordApp.Documents.Count == 0)
            {
                MessageBox.Show("Word chưa mở hoặc chưa có tài liệu nào được kích hoạt!", "Thông Báo", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Selection sel = _wordApp.Selection;
            // Stops when there is nothing to iterate, since paragraphs are the unit numbered
            // below.
            if (sel == null || sel.Paragraphs.Count == 0)
            {
                MessageBox.Show("Vui lòng bôi đen phạm vi đoạn văn ở Word trước khi sử dụng!", "Thông Báo", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                // Screen redraw is suspended for the bulk edit and restored both after the loop
                // and in the outer catch, so Word's display is not left frozen after an error.
                _wordApp.ScreenUpdating = false;

                // Bước 1: Dọn sạch số cũ autogen kiểu Multilevel Word nếu có
                if (chkRemoveOld.Checked)
                {
                    try
                    {
                        // Step 1 clears paragraph numbering across the whole selection at once;
                        // any failure is swallowed so labelling still proceeds.
                        if (sel.Range.ListFormat != null)
                        {
                            sel.Range.ListFormat.RemoveNumbers(WdNumberType.wdNumberParagraph);
                        }
                    }
                    catch { }
                }

                // Settings are read once before the loop, so every paragraph uses the same
                // options; s is the next number to assign.
                string p = txtPrefix.Text;
                int s = (int)nudStart.Value;
                int tIdx = cbType.SelectedIndex;
                string suf = GetSuffixCode();
                bool isB = chkBold.Checked;
                bool isI = chkItalic.Checked;
                bool isO = chkOutline.Checked;
                bool skipHeaderFooter = chkSkipHeaderFooter.Checked;

                int count = 0;
                // Each paragraph is filtered, cleaned and labelled on its own. An exception inside
                // one paragraph is swallowed, which skips that paragraph without consuming a
                // number or adding to count.
                foreach (Paragraph pObj in sel.Paragraphs)
                {
                    try
                    {
                        // Bước 2: Gỡ Number List cục bộ (Local Paragraph)
                        if (chkRemoveOld.Checked)
                        {
                            // A second, per-paragraph removal runs even after step 1; its errors
                            // are ignored so the paragraph is still processed.
                            try { pObj.Range.ListFormat.RemoveNumbers(); } catch { }
                        }

                        string oldTxt = pObj.Range.Text;
                        // Empty paragraphs are skipped: whitespace only, a bare paragraph mark, or
                        // a lone "\a", which Word uses as the end-of-cell mark in tables.
                        if (string.IsNullOrWhiteSpace(oldTxt) || oldTxt == "\r" || oldTxt == "\a")
                            continue;

                        if (skipHeaderFooter && oldTxt.Contains("Footer"))
                            continue;

                        // Word reports Bold as 0 only when no character is bold. Fully or partly
                        // bold text returns a non-zero value and passes this filter.
                        if (isB && pObj.Range.Font.Bold == 0)
                            continue;

                        // The italic filter works the same way, and it can be combined with the
                        // bold and heading filters.
                        if (isI && pObj.Range.Font.Italic == 0)
                            continue;

                        if (isO)
                        {
                            // Style comes back as an untyped object and is cast to Style. A
                            // missing style yields an empty name, which then fails the heading
                            // test.
                            string sName = (pObj.Style != null) ? ((Microsoft.Office.Interop.Word.Style)pObj.Style).NameLocal : "";
                            // The test is case-insensitive on the localized style name and accepts
                            // either the English or the Vietnamese heading wording.
                            if (!sName.ToLower().Contains("heading") && !sName.ToLower().Contains("tiêu đề"))
                                continue;
                        }

                        // Bước 3: Dọn sạch TAB / Space thừa thãi ở đầu đoạn văn của người dùng
                        string cleaned = System.Text.RegularExpressions.Regex.Replace(oldTxt, @"^[\s\t]+", "");

                        // Bước 4: Ghi text mới (Sẽ thay thế tự nhiên đoạn văn chứ không mất chữ)
                        string header = p + GetFormattedNumber(s, tIdx) + suf;
                        // lead counts the characters the regex stripped; for example, "\t  Text\r"
                        // leaves "Text\r" and gives lead 3.
                        int lead = oldTxt.Length - cleaned.Length;

                        // Only the leading whitespace is deleted and the header is inserted before
                        // the remaining content, so character formatting, fields and pictures stay.
                        if (lead > 0)
                        {
                            Microsoft.Office.Interop.Word.Range leadRange = pObj.Range;
                            // Narrows this Range to the first lead characters, so only the leading
                            // whitespace is deleted.
                            leadRange.SetRange(leadRange.Start, leadRange.Start + lead);
                            leadRange.Delete();
                        }
                        // InsertBefore puts the label at the paragraph's new start, ahead of its
                        // existing content.
                        pObj.Range.InsertBefore(header);

                        // Numbers advance only for paragraphs that received a label, so filtered
                        // paragraphs leave no gaps in the sequence.
                        s++;
                        count++;
                    }
                    catch { }
                }

                // Reached after the loop; per-paragraph errors are caught inside it and do not
                // skip this line.
                _wordApp.ScreenUpdating = true;

                if (count > 0)
                {
                    MessageBox.Show(string.Format("Hoàn tất đánh số chuyên biệt cho {0} mục!", count), "Hoàn Thành", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // When at least one paragraph was labelled, the dialog closes with OK.
                    // Otherwise it stays open so the filters can be changed and Apply tried again.
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    MessageBox.Show("Không có đoạn văn nào đáp ứng điều kiện bôi đen/bộ lọc!", "Thông Báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (System.Exception ex)
            {
                // Restores redraw before reporting, because the try block may have thrown after
                // disabling it.
                _wordApp.ScreenUpdating = true;
                MessageBox.Show("Lỗi khi xử lý đánh số: " + ex.Message, "Lỗi Hệ Thống", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
