/*
 * Dialog that converts a number typed by the user into words through DocUtilities, then lets the
 * user copy the result or insert it into the active Word document. It has two modes, chosen by
 * radio buttons: the rbTien mode parses a whole number and the rbDienTich mode parses a decimal.
 * Every edit of the input and every change of mode re-runs UpdateResult. UpdateResult writes
 * either the converted text or an error message into txtOutput, and records in _hasResult which of
 * the two it wrote. InsertToWord checks that flag so a message is never inserted.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using DALNELOR.TheThucVanBan;
using _Application = Microsoft.Office.Interop.Word._Application;
using Font = System.Drawing.Font;

namespace DALNELOR.TheThucVanBan
{
    /// <summary>
    /// Hộp thoại Đọc Số Ra Chữ (Tiếng Việt) - Cả số tiền và diện tích.
    /// </summary>
    public class FormDocSo : Form
    {
        private TextBox txtInput;
        private TextBox txtOutput;
        private RadioButton rbTien;
        private RadioButton rbDienTich;
        private Button btnInsert;
        private Button btnCopy;
        private Button btnClose;
        private Microsoft.Office.Interop.Word.Application _wordApp;
        /// <summary>
        /// True only while txtOutput holds converted text rather than a message or an empty string.
        /// </summary>
        private bool _hasResult;

        /// <summary>
        /// InitializeComponent must run before any control is touched. Setting the radio button or
        /// the text raises events that already call UpdateResult, but the explicit final call still
        /// refreshes the output when neither setter fires.
        /// </summary>
        public FormDocSo(Microsoft.Office.Interop.Word.Application app, string initialText = "", bool isDienTich = false)
        {
            _wordApp = app;
            InitializeComponent();
            if (isDienTich)
            {
                rbDienTich.Checked = true;
            }
            else
            {
                rbTien.Checked = true;
            }
            if (!string.IsNullOrEmpty(initialText))
            {
                txtInput.Text = initialText.Trim();
            }
            UpdateResult();
        }

        private void InitializeComponent()
        {
            this.Text = "Đọc Số Ra Chữ (VNĐ & Diện Tích m²) - DC Word";
            this.ClientSize = new Size(580, 400);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Font = new Font("Segoe UI", 9.5f, FontStyle.Regular);
            this.BackColor = Color.White;

            // Tiêu đề nền xanh đậm
            Panel panelHeader = new Panel { Dock = DockStyle.Top, Height = 62, BackColor = Color.FromArgb(24, 76, 120), Padding = new Padding(15, 8, 15, 8) };
            Label lblTitle = new Label { Text = "CÔNG CỤ ĐỌC SỐ RA CHỮ TIẾNG VIỆT", ForeColor = Color.White, Font = new Font("Segoe UI", 11.5f, FontStyle.Bold), AutoSize = true, Location = new Point(15, 8) };
            Label lblSubTitle = new Label { Text = "Tự động chuyển đổi số tiền (VNĐ) và diện tích đất đai (m²) sang chuỗi chữ chuẩn ngữ pháp", ForeColor = Color.FromArgb(200, 225, 245), Font = new Font("Segoe UI", 8.5f), AutoSize = true, Location = new Point(15, 34) };
            panelHeader.Controls.Add(lblTitle);
            panelHeader.Controls.Add(lblSubTitle);
            this.Controls.Add(panelHeader);

            // Nhãn Nhập số
            Label lblInput = new Label { Text = "Nhập số cần đọc (hỗ trợ cả dấu chấm và dấu phẩy):", Location = new Point(25, 75), AutoSize = true, Font = new Font("Segoe UI", 9.5f, FontStyle.Bold) };
            this.Controls.Add(lblInput);

            txtInput = new TextBox { Location = new Point(25, 100), Size = new Size(530, 28), Font = new Font("Segoe UI", 11f, FontStyle.Bold), ForeColor = Color.FromArgb(16, 80, 160) };
            txtInput.TextChanged += (s, e) => UpdateResult();
            this.Controls.Add(txtInput);

            // Chọn loại đơn vị
            Panel panelRadio = new Panel { Location = new Point(25, 138), Size = new Size(530, 32) };
            rbTien = new RadioButton { Text = "Đọc số tiền (VNĐ - ... đồng chẵn)", Location = new Point(5, 4), AutoSize = true, Checked = true, Font = new Font("Segoe UI", 9.5f, FontStyle.Bold), ForeColor = Color.FromArgb(20, 110, 40) };
            rbTien.CheckedChanged += (s, e) => UpdateResult();
            rbDienTich = new RadioButton { Text = "Đọc diện tích (... mét vuông)", Location = new Point(285, 4), AutoSize = true, Font = new Font("Segoe UI", 9.5f, FontStyle.Bold), ForeColor = Color.FromArgb(180, 70, 20) };
            rbDienTich.CheckedChanged += (s, e) => UpdateResult();
            panelRadio.Controls.Add(rbTien);
            panelRadio.Controls.Add(rbDienTich);
            this.Controls.Add(panelRadio);

            // Nhãn Kết quả
            Label lblOutput = new Label { Text = "Kết quả đọc bằng chữ:", Location = new Point(25, 180), AutoSize = true, Font = new Font("Segoe UI", 9.5f, FontStyle.Bold) };
            this.Controls.Add(lblOutput);

            txtOutput = new TextBox
            {
                Location = new Point(25, 205),
                Size = new Size(530, 105),
                Multiline = true,
                ReadOnly = true,
                BackColor = Color.FromArgb(245, 248, 252),
                ForeColor = Color.FromArgb(30, 30, 30),
                Font = new Font("Segoe UI", 10.5f, FontStyle.Regular),
                ScrollBars = ScrollBars.Vertical
            };
            this.Controls.Add(txtOutput);

            // Các nút bấm
            btnInsert = new Button
            {
                Text = "✍️ Chèn vào văn bản",
                Location = new Point(175, 335),
                Size = new Size(175, 40),
                BackColor = Color.FromArgb(24, 76, 120),
                ForeColor = Color.White,
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            btnInsert.Click += (s, e) => InsertToWord();
            this.Controls.Add(btnInsert);

            btnCopy = new Button
            {
                Text = "📋 Sao chép",
                Location = new Point(360, 335),
                Size = new Size(110, 40),
                BackColor = Color.FromArgb(240, 245, 250),
                Font = new Font("Segoe UI", 9.5f, FontStyle.Regular),
                Cursor = Cursors.Hand
            };
            btnCopy.Click += (s, e) =>
            {
                if (!string.IsNullOrEmpty(txtOutput.Text))
                {
                    Clipboard.SetText(txtOutput.Text);
                    MessageBox.Show("Đã sao chép chuỗi đọc số vào bộ nhớ tạm!", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            };
            this.Controls.Add(btnCopy);

            btnClose = new Button
            {
                Text = "Đóng",
                Location = new Point(480, 335),
                Size = new Size(75, 40),
                Font = new Font("Segoe UI", 9.5f, FontStyle.Regular),
                DialogResult = DialogResult.Cancel,
                Cursor = Cursors.Hand
            };
            this.Controls.Add(btnClose);
            this.CancelButton = btnClose;
        }

        /// <summary>
        /// The flag is cleared first, so every early return, failed parse or exception leaves it
        /// false.
        /// </summary>
        private void UpdateResult()
        {
            _hasResult = false;
            string raw = txtInput.Text != null ? txtInput.Text.Trim() : "";
            if (string.IsNullOrEmpty(raw))
            {
                txtOutput.Text = "";
                return;
            }

            try
            {
                string cleanStr = raw.Replace(" ", "");
                if (rbTien.Checked)
                {
                    // In this mode both '.' and ',' are dropped as separators, so "1.250.000"
                    // becomes 1250000 and "12,5" becomes 125. Values outside the long range fail
                    // TryParse and show the message.
                    cleanStr = cleanStr.Replace(".", "").Replace(",", "");
                    long val;
                    if (long.TryParse(cleanStr, out val))
                    {
                        txtOutput.Text = DocUtilities.DocSoTienRaChu(val);
                        _hasResult = true;
                    }
                    else
                    {
                        txtOutput.Text = "Số tiền không hợp lệ hoặc quá lớn!";
                    }
                }
                else
                {
                    // Here ',' is read as the decimal point, so "12,5" becomes 12.5. "1.250,5"
                    // turns into "1.250.5", which fails to parse under the invariant culture.
                    cleanStr = cleanStr.Replace(",", ".");
                    double val;
                    if (double.TryParse(cleanStr, NumberStyles.Any, CultureInfo.InvariantCulture, out val))
                    {
                        txtOutput.Text = DocUtilities.DocDienTichRaChu(val);
                        _hasResult = true;
                    }
                    else
                    {
                        txtOutput.Text = "Diện tích không hợp lệ!";
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown by the conversion are shown as text and leave _hasResult
                // false.
                txtOutput.Text = "Lỗi đọc số: " + ex.Message;
            }
        }

        private void InsertToWord()
        {
            string textToInsert = txtOutput.Text;
            if (!_hasResult || string.IsNullOrEmpty(textToInsert))
            {
                MessageBox.Show("Chưa có kết quả đọc số để chèn!", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            try
            {
                // With no Word application or no active document nothing is inserted, yet the
                // dialog still closes below.
                if (_wordApp != null && _wordApp.ActiveDocument != null)
                {
                    Selection selection = _wordApp.Selection;
                    if (selection != null)
                    {
                        // Chèn ngay sau từ hoặc dòng đang được bôi đen/đặt trỏ chuột
                        string finalText = string.Format(" ({0})", textToInsert);
                        // The result is wrapped in parentheses with a leading space, after the
                        // current selection. InsertAfter extends the selection over the new text,
                        // so collapsing to its end leaves the cursor after the inserted words.
                        selection.InsertAfter(finalText);
                        selection.Collapse(WdCollapseDirection.wdCollapseEnd);
                    }
                }
                // The dialog closes only when no exception occurred; on failure it stays open
                // behind the error box.
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Lỗi khi chèn vào Word: " + ex.Message, "Lỗi", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
