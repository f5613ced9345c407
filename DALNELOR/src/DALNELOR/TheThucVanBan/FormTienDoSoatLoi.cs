/*
 * Shows a progress dialog for a spell-check run. The caller pushes updates through SetHeader and
 * SetProgress, polls IsCancelled, and ends with SafeClose. Each update calls Application.DoEvents,
 * which pumps pending window messages so the form repaints and a Cancel click is handled while the
 * caller's work continues. Cancel only sets the flag, so stopping the work depends on the caller
 * checking IsCancelled.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DALNELOR.TheThucVanBan
{
    /// <summary>
    /// Hộp thoại hiển thị tiến độ soát lỗi chính tả, cho phép người dùng hủy bỏ tiến trình.
    /// </summary>
    public class FormTienDoSoatLoi : Form
    {
        private ProgressBar pbProgress;
        private Label lblTitle;
        private Label lblEngineInfo;
        private Label lblStatus;
        private Label lblPercent;
        private Label lblSubNote;
        private Button btnCancel;
        private Panel pnlHeader;
        
        /// <summary>
        /// Trạng thái cho biết người dùng có chọn hủy bỏ tiến trình hay không.
        /// </summary>
        public bool IsCancelled { get; private set; } = false;

        public FormTienDoSoatLoi()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ControlBox is false, so the title bar has no close button, and the Cancel button is the
        /// visible way to request a stop.
        /// </summary>
        private void InitializeComponent()
        {
            this.Text = "DC Format Word - Động cơ Soát Chính Tả Chuyên Sâu v1.1.9";
            this.ClientSize = new Size(660, 255);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ControlBox = false;
            this.TopMost = true;
            this.ShowInTaskbar = false;
            this.BackColor = Color.FromArgb(248, 250, 252);
            this.Font = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Regular);
            this.AutoScaleMode = AutoScaleMode.Dpi;

            // ─── Bảng Header (App Title & Engine Details) ───
            pnlHeader = new Panel();
            pnlHeader.Dock = DockStyle.Top;
            pnlHeader.Height = 72;
            pnlHeader.BackColor = Color.FromArgb(241, 245, 249); // Slate 100
            pnlHeader.Padding = new Padding(18, 12, 18, 8);

            lblTitle = new Label();
            lblTitle.Text = "ĐANG SOÁT CHÍNH TẢ & PHÂN TÍCH NGỮ CẢNH VĂN BẢN";
            lblTitle.Font = new System.Drawing.Font("Segoe UI", 10.5f, System.Drawing.FontStyle.Bold);
            lblTitle.ForeColor = Color.FromArgb(15, 23, 42); // Slate 900
            lblTitle.Location = new Point(18, 12);
            lblTitle.Size = new Size(624, 25);
            pnlHeader.Controls.Add(lblTitle);

            lblEngineInfo = new Label();
            lblEngineInfo.Text = "Thư viện lỗi chuyên sâu (Bộ ngữ liệu 1.2GB - Hoạt động 100% Offline trên máy)";
            lblEngineInfo.Font = new System.Drawing.Font("Segoe UI", 8.75f, System.Drawing.FontStyle.Regular);
            lblEngineInfo.ForeColor = Color.FromArgb(71, 85, 105); // Slate 600
            lblEngineInfo.Location = new Point(18, 40);
            lblEngineInfo.Size = new Size(624, 22);
            pnlHeader.Controls.Add(lblEngineInfo);

            this.Controls.Add(pnlHeader);

            // ─── Nhãn trạng thái hiển thị phần trăm & chữ ───
            lblStatus = new Label();
            lblStatus.Text = "Đang khởi động hệ thống phân tích đa tầng...";
            lblStatus.Font = new System.Drawing.Font("Segoe UI", 9.5f, System.Drawing.FontStyle.Regular);
            lblStatus.ForeColor = Color.FromArgb(30, 41, 59);
            lblStatus.Location = new Point(20, 88);
            lblStatus.Size = new Size(530, 24);
            lblStatus.AutoEllipsis = true;
            this.Controls.Add(lblStatus);

            lblPercent = new Label();
            lblPercent.Text = "0%";
            lblPercent.Font = new System.Drawing.Font("Segoe UI", 10.5f, System.Drawing.FontStyle.Bold);
            lblPercent.ForeColor = Color.FromArgb(37, 99, 235); // Blue 600
            lblPercent.TextAlign = ContentAlignment.MiddleRight;
            lblPercent.Location = new Point(560, 88);
            lblPercent.Size = new Size(80, 24);
            this.Controls.Add(lblPercent);

            // ─── Thanh tiến độ (ProgressBar) ───
            pbProgress = new ProgressBar();
            pbProgress.Location = new Point(20, 118);
            pbProgress.Size = new Size(620, 26);
            pbProgress.Minimum = 0;
            pbProgress.Maximum = 100;
            pbProgress.Value = 0;
            pbProgress.Style = ProgressBarStyle.Continuous;
            this.Controls.Add(pbProgress);

            lblSubNote = new Label();
            lblSubNote.Text = "Rà soát đa tầng: Ngữ âm học • 7.439 âm tiết • Ma trận ngữ cảnh EVN & Hành chính công";
            lblSubNote.Font = new System.Drawing.Font("Segoe UI", 8.5f, System.Drawing.FontStyle.Italic);
            lblSubNote.ForeColor = Color.FromArgb(100, 116, 139); // Slate 500
            lblSubNote.Location = new Point(20, 153);
            lblSubNote.Size = new Size(620, 22);
            lblSubNote.AutoEllipsis = true;
            this.Controls.Add(lblSubNote);

            // ─── Nút hủy bỏ (Cancel) ───
            btnCancel = new Button();
            btnCancel.Text = "Hủy bỏ";
            btnCancel.Size = new Size(100, 32);
            btnCancel.Location = new Point(540, 195);
            btnCancel.BackColor = Color.FromArgb(226, 232, 240); // Slate 200
            btnCancel.ForeColor = Color.FromArgb(51, 65, 85);    // Slate 700
            btnCancel.FlatStyle = FlatStyle.Flat;
            btnCancel.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            btnCancel.Cursor = Cursors.Hand;
            btnCancel.Click += (s, e) =>
            {
                IsCancelled = true;
                lblStatus.Text = "Đang dừng theo yêu cầu của bạn...";
                btnCancel.Enabled = false;
                System.Windows.Forms.Application.DoEvents();
            };
            this.Controls.Add(btnCancel);
        }

        /// <summary>
        /// Cập nhật tiêu đề, thông tin bộ máy và ghi chú của hộp thoại.
        /// </summary>
        public void SetHeader(string title, string engineInfo = null, string subNote = null)
        {
            // After SafeClose disposes the form, later updates return here instead of touching
            // disposed controls.
            if (this.IsDisposed) return;
            try
            {
                // A null or empty argument keeps the label's current text.
                if (!string.IsNullOrEmpty(title)) lblTitle.Text = title;
                if (!string.IsNullOrEmpty(engineInfo)) lblEngineInfo.Text = engineInfo;
                if (!string.IsNullOrEmpty(subNote)) lblSubNote.Text = subNote;
                System.Windows.Forms.Application.DoEvents();
            }
            catch { }
        }

        public void SetProgress(int percent, string statusText)
        {
            if (this.IsDisposed) return;
            try
            {
                // ProgressBar.Value throws outside Minimum..Maximum, so the value is clamped
                // first: 130 becomes 100 and -5 becomes 0.
                int p = Math.Max(0, Math.Min(100, percent));
                pbProgress.Value = p;
                lblPercent.Text = p.ToString() + "%";
                // A null or empty status keeps the previous message, so a caller can advance only
                // the percentage.
                if (!string.IsNullOrEmpty(statusText))
                {
                    lblStatus.Text = statusText;
                }
                System.Windows.Forms.Application.DoEvents();
            }
            catch { }
        }

        /// <summary>
        /// Ẩn hoặc hiện nút Cancel.
        /// </summary>
        public void SetCancelButtonVisible(bool visible)
        {
            if (this.IsDisposed) return;
            try
            {
                if (btnCancel != null)
                {
                    btnCancel.Visible = visible;
                }
                System.Windows.Forms.Application.DoEvents();
            }
            catch { }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // The form is hidden before the base closing logic runs.
                this.Visible = false;
                this.Hide();
            }
            catch { }
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Hàm đóng Form an toàn và giải phóng tài nguyên.
        /// </summary>
        public void SafeClose()
        {
            // Hides, closes and then disposes the form, so IsDisposed turns the update methods
            // into no-ops afterward.
            try
            {
                this.Visible = false;
                this.Hide();
                this.Close();
                this.Dispose();
            }
            catch { }
            System.Windows.Forms.Application.DoEvents();
        }
    }
}
