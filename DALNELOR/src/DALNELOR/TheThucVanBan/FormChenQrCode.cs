/*
 * Builds a fixed-size dialog that collects QR text, a print size and a placement choice, shows a
 * live preview, and passes the choice to QrCodeHelper for insertion into Word. The constructor
 * builds the controls, fills the text box from the active document, then draws the preview. Each
 * edit to the text box redraws the preview through its TextChanged handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Word = Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    public class FormChenQrCode : Form
    {
        private Word.Application _wordApp;
        private TextBox txtContent;
        private NumericUpDown numSize;
        private RadioButton rbCursor;
        private RadioButton rbTopRight;
        private PictureBox picPreview;
        private Button btnInsert;
        private Button btnCancel;

        public FormChenQrCode(Word.Application wordApp)
        {
            // Used both for the default text and for the final insertion. It may be null, which
            // LoadDefaultDocumentInfo checks for.
            _wordApp = wordApp;
            // Must run before the next two calls, because they read txtContent and picPreview,
            // which are created here.
            InitializeComponent();
            LoadDefaultDocumentInfo();
            UpdatePreview();
        }

        /// <summary>
        /// Khởi tạo các điều khiển giao diện của Form
        /// </summary>
        private void InitializeComponent()
        {
            this.Text = "DC Word - Chèn Mã QR Code Văn Bản Điện Tử";
            this.ClientSize = new Size(520, 420);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.Font = new Font("Segoe UI", 9.5f, FontStyle.Regular);
            this.BackColor = Color.White;

            // Panel header màu xanh
            Panel panelHeader = new Panel()
            {
                Dock = DockStyle.Top,
                Height = 65,
                BackColor = Color.FromArgb(16, 110, 190)
            };
            Label lblHeader = new Label()
            {
                Text = "TẠO VÀ CHÈN MÃ QR CODE VĂN BẢN ĐIỆN TỬ",
                Font = new Font("Segoe UI", 11.5f, FontStyle.Bold),
                ForeColor = Color.White,
                Location = new Point(18, 12),
                AutoSize = true
            };
            Label lblSubHeader = new Label()
            {
                Text = "Chèn mã tra cứu, đường link văn bản điện tử hoặc thông tin chứng thực số",
                Font = new Font("Segoe UI", 9f),
                ForeColor = Color.FromArgb(230, 240, 255),
                Location = new Point(18, 36),
                AutoSize = true
            };
            panelHeader.Controls.Add(lblHeader);
            panelHeader.Controls.Add(lblSubHeader);
            this.Controls.Add(panelHeader);

            // Nhãn nhập nội dung QR
            Label lblContentTitle = new Label()
            {
                Text = "Nội dung mã QR (Link tra cứu / Số hiệu văn bản / Thông tin):",
                Location = new Point(20, 80),
                AutoSize = true,
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold),
                ForeColor = Color.FromArgb(16, 54, 115)
            };
            this.Controls.Add(lblContentTitle);

            // Ô nhập liệu nội dung QR
            txtContent = new TextBox()
            {
                Location = new Point(20, 105),
                Size = new Size(330, 80),
                Multiline = true,
                ScrollBars = ScrollBars.Vertical,
                Font = new Font("Segoe UI", 9.5f)
            };
            txtContent.TextChanged += (s, e) => UpdatePreview();
            this.Controls.Add(txtContent);

            // Ô xem trước mã QR tức thời
            picPreview = new PictureBox()
            {
                Location = new Point(365, 105),
                Size = new Size(130, 130),
                BorderStyle = BorderStyle.FixedSingle,
                SizeMode = PictureBoxSizeMode.Zoom,
                BackColor = Color.FromArgb(248, 250, 252)
            };
            this.Controls.Add(picPreview);

            // Nhãn kích thước QR
            Label lblSizeTitle = new Label()
            {
                Text = "Kích thước in (cm):",
                Location = new Point(20, 200),
                AutoSize = true,
                Font = new Font("Segoe UI", 9.5f, FontStyle.Regular)
            };
            this.Controls.Add(lblSizeTitle);

            // Chọn kích thước QR
            numSize = new NumericUpDown()
            {
                DecimalPlaces = 1,
                Increment = 0.5M,
                Minimum = 1.0M,
                Maximum = 15.0M,
                Value = 3.0M,
                Location = new Point(145, 198),
                Size = new Size(80, 25),
                TextAlign = HorizontalAlignment.Center,
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold)
            };
            this.Controls.Add(numSize);

            // Nhóm vị trí chèn
            GroupBox grpPosition = new GroupBox()
            {
                Text = " Vị trí chèn trong tài liệu ",
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold),
                ForeColor = Color.FromArgb(16, 54, 115),
                Location = new Point(20, 245),
                Size = new Size(475, 95)
            };

            rbCursor = new RadioButton()
            {
                Text = "Chèn tại vị trí con trỏ chuột hiện tại (Inline Shape)",
                Checked = true,
                Location = new Point(15, 26),
                Size = new Size(440, 24),
                Font = new Font("Segoe UI", 9.5f, FontStyle.Regular),
                ForeColor = Color.Black
            };
            rbTopRight = new RadioButton()
            {
                Text = "Chèn góc trên bên phải trang 1 (Chuẩn vị trí ký số / văn bản điện tử)",
                Location = new Point(15, 56),
                Size = new Size(440, 24),
                Font = new Font("Segoe UI", 9.5f, FontStyle.Regular),
                ForeColor = Color.Black
            };

            grpPosition.Controls.Add(rbCursor);
            grpPosition.Controls.Add(rbTopRight);
            this.Controls.Add(grpPosition);

            // Footer Panel
            Panel panelFooter = new Panel()
            {
                Dock = DockStyle.Bottom,
                Height = 55,
                BackColor = Color.FromArgb(245, 247, 250)
            };

            btnInsert = new Button()
            {
                Text = "Chèn Mã QR Vào Word",
                Size = new Size(180, 36),
                Location = new Point(205, 9),
                BackColor = Color.FromArgb(16, 110, 190),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            btnInsert.FlatAppearance.BorderSize = 0;
            btnInsert.Click += new EventHandler(BtnInsert_Click);

            btnCancel = new Button()
            {
                Text = "Đóng",
                Size = new Size(100, 36),
                Location = new Point(395, 9),
                BackColor = Color.FromArgb(225, 230, 235),
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9.5f, FontStyle.Regular),
                Cursor = Cursors.Hand
            };
            btnCancel.FlatAppearance.BorderColor = Color.FromArgb(190, 200, 210);
            btnCancel.Click += (s, e) => this.Close();

            panelFooter.Controls.Add(btnInsert);
            panelFooter.Controls.Add(btnCancel);
            this.Controls.Add(panelFooter);

            this.AcceptButton = btnInsert;
            this.CancelButton = btnCancel;
        }

        /// <summary>
        /// Tự động lấy URL cổng thông tin và tên văn bản đang mở gán vào ô nhập liệu mặc định
        /// </summary>
        private void LoadDefaultDocumentInfo()
        {
            try
            {
                // Count is checked first so that ActiveDocument is not read when no document is
                // open. Any COM failure goes to the catch, which sets the base link.
                if (_wordApp != null && _wordApp.Documents.Count > 0)
                {
                    Word.Document doc = _wordApp.ActiveDocument;
                    string docName = doc.Name;
                    // The name is escaped so that spaces and accented letters stay valid in the
                    // query, e.g. "Bao cao.docx" becomes "Bao%20cao.docx".
                    txtContent.Text = "https://docs-portal.example/vanban?doc=" + Uri.EscapeDataString(docName);
                }
                else
                {
                    txtContent.Text = "https://docs-portal.example";
                }
            }
            catch
            {
                txtContent.Text = "https://docs-portal.example";
            }
        }

        /// <summary>
        /// Tạo ảnh bản đồ bit mã QR theo thời gian thực trên ngay PictureBox xem trước
        /// </summary>
        private void UpdatePreview()
        {
            try
            {
                string text = txtContent.Text.Trim();
                if (string.IsNullOrEmpty(text))
                {
                    // The placeholder only feeds the preview; BtnInsert_Click still rejects empty
                    // text.
                    text = "DC_WORD";
                }

                Bitmap bmp = QrCodeHelper.GenerateQrBitmapOffline(text, 150);
                // Frees the previous bitmap before replacing it, since every keystroke creates a
                // new one.
                if (picPreview.Image != null) picPreview.Image.Dispose();
                picPreview.Image = bmp;
            }
            catch
            {
                // Bỏ qua khi nhập đang dở dang
            }
        }

        private void BtnInsert_Click(object sender, EventArgs e)
        {
            string text = txtContent.Text.Trim();
            if (string.IsNullOrEmpty(text))
            {
                MessageBox.Show("Vui lòng nhập nội dung cần tạo mã QR.", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtContent.Focus();
                return;
            }

            // The NumericUpDown keeps this between 1.0 and 15.0, in steps of 0.5.
            float sizeCm = (float)numSize.Value;
            bool isTopRight = rbTopRight.Checked;

            QrCodeHelper.InsertQrCodeToWord(_wordApp, text, sizeCm, isTopRight);
            this.Close();
        }
    }
}
