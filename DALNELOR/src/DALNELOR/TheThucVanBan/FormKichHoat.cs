/*
 * Shows a licence activation dialog with the machine identifier and current licence state, five
 * fixed price tiers, a payment QR code for the chosen amount and a transfer code built from the
 * machine identifier, plus a box for typing a key. When the form opens it runs one online licence
 * check in the background and starts a four-second UI timer that repeats the check. The first
 * result received becomes a baseline of status, expiry and last-update values. A later active
 * result that differs from that baseline counts as a completed payment: it stops the timer and
 * closes the form with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DALNELOR.TheThucVanBan
{
    /// <summary>
    /// The form sets DialogResult.OK only after a key activation succeeds or polling detects a
    /// licence change.
    /// </summary>
    public class FormKichHoat : Form
    {
        private TextBox txtMachineId;
        private Label lblStatus;
        private Label lblCustomer;
        private Label lblExpire;
        private TextBox txtOfflineKey;
        private Button btnCopy;
        private Button btnVerifyOnline;
        private Button btnActivateOffline;
        private Button btnOpenWeb;
        private Button btnClose;

        // Các mốc gói bản quyền cố định
        private Button[] _tierButtons;
        /// <summary>
        /// Tiers in display order. Their index is what SelectTier and the tier buttons share, and
        /// Amount is passed unchanged to both QR generators.
        /// </summary>
        private readonly TierItem[] _tiers = new TierItem[]
        {
            new TierItem { ShortLabel = "1 Tháng — 10.000đ", FullName = "Gói 1 Tháng (10K)", Amount = 10000, BenefitText = "Quyền lợi: +30 ngày sử dụng đầy đủ tính năng (Gói trải nghiệm / Ngắn hạn)", IsHighlight = false },
            new TierItem { ShortLabel = "6 Tháng — 60.000đ", FullName = "Gói 6 Tháng (60K)", Amount = 60000, BenefitText = "Quyền lợi: +180 ngày sử dụng đầy đủ mọi tính năng", IsHighlight = false },
            new TierItem { ShortLabel = "1 Năm — 100.000đ", FullName = "Gói 1 Năm (100K)", Amount = 100000, BenefitText = "Quyền lợi: +365 ngày sử dụng đầy đủ mọi tính năng", IsHighlight = false },
            new TierItem { ShortLabel = "★ Gói Vĩnh Viễn — 300.000đ", FullName = "Gói Vĩnh Viễn (300K)", Amount = 300000, BenefitText = "Quyền lợi: Bản quyền trọn đời máy (Không giới hạn thời gian)", IsHighlight = true },
            new TierItem { ShortLabel = "Đồng Hành Riêng — 500.000đ", FullName = "Đồng Hành Riêng (500K)", Amount = 500000, BenefitText = "Quyền lợi: Bản quyền trọn đời máy + Hỗ trợ kỹ thuật riêng", IsHighlight = false }
        };

        /// <summary>
        /// Index 3 is the entry with IsHighlight set. The constructor passes this value to
        /// SelectTier, so its amount drives the first QR code.
        /// </summary>
        private int _selectedTierIndex = 3; // Mặc định chọn Gói Vĩnh Viễn 300.000đ

        private Label lblSelectedTierTitle;
        private Label lblSelectedTierBenefit;
        private Label lblBankInfo;
        private Label lblTransferContent;
        private Button btnCopyTransferContent;
        private Label lblAutoUnlockNote;
        private PictureBox picQr;
        private Label lblQrCaption;
        private Label lblPollStatus;

        // Tự động làm mới, kiểm tra thay đổi bản quyền ngầm (Polling 4 giây) trong lúc treo QR
        private System.Windows.Forms.Timer _pollTimer;
        /// <summary>
        /// Set on the UI thread before a background check is queued and cleared in the worker's
        /// finally block, so a tick that arrives during a running check is skipped.
        /// </summary>
        private bool _isPollingBusy = false;
        /// <summary>
        /// These three values are compared against new poll results only once _baselineCaptured is
        /// true.
        /// </summary>
        private string _initialStatus = "";
        private string _initialExpireDate = "";
        private string _initialUpdatedAt = "";
        /// <summary>
        /// Becomes true from whichever sets the baseline first: the manual verify button (when its
        /// status is non-empty), the startup check, or a poll tick. The last two keep an existing
        /// baseline.
        /// </summary>
        private bool _baselineCaptured = false;
        private int _pollTickCount = 0;
        /// <summary>
        /// Incremented once per SelectTier call. A background QR result is applied only while its
        /// captured id still equals this field, so a slower result for an earlier tier cannot
        /// replace the QR of a later one.
        /// </summary>
        private int _qrRequestId = 0;

        /// <summary>
        /// InitializeComponent must run first because it creates the labels, tier buttons and
        /// picture box that RefreshLicenseInfo and SelectTier write to. Polling starts last.
        /// </summary>
        public FormKichHoat()
        {
            InitializeComponent();
            RefreshLicenseInfo();
            SelectTier(_selectedTierIndex);
            StartAutoSyncAndPolling();
        }

        /// <summary>
        /// Trims and upper-cases MachineID, drops a leading DCW- prefix, removes dashes and spaces,
        /// then adds the DCW prefix again. For example, " dcw-ab12-cd34 " becomes DCW-AB12-CD34,
        /// then AB12-CD34, then AB12CD34, giving DCWAB12CD34. A null, blank or dash-only identifier
        /// falls back to a fixed demo code, so the result is never just the prefix.
        /// </summary>
        private string GetTransferCodeForMachine()
        {
            string code = (LicenseManager.MachineID ?? "").Trim().ToUpper();
            if (code.StartsWith("DCW-"))
            {
                code = code.Substring(4);
            }
            string clean = code.Replace("-", "").Replace(" ", "");
            if (string.IsNullOrEmpty(clean))
            {
                clean = "DEMO00000001";
            }
            return "DCW" + clean;
        }

        /// <summary>
        /// Builds every control at fixed pixel positions. isOffline is false here, so every
        /// conditional picks the online text and colours and leaves the verify button enabled. Tier
        /// buttons 0–2 sit at x 18, 254 and 490 (228 wide plus an 8-pixel gap), and buttons 3–4 sit
        /// at x 18 and 372. _tiers therefore needs exactly five entries to fill every slot of
        /// _tierButtons. The manual verify handler copies a non-empty result into the baseline so
        /// that polling does not report that same state as a new payment.
        /// </summary>
        private void InitializeComponent()
        {
            bool isOffline = false;
            this.Text = isOffline ? "DC Format Word v1.1.9 Off - Kích Hoạt Bản Quyền Theo Máy" : "DC Format Word v1.1.9 On - Kích Hoạt Bản Quyền Tự Động Qua QR (tools-portal.example)";
            this.ClientSize = new Size(1100, 746);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.AutoScaleMode = AutoScaleMode.None;
            this.Font = new Font("Segoe UI", 9.5F, FontStyle.Regular);
            this.BackColor = Color.FromArgb(248, 250, 252);

            Panel headerPanel = new Panel
            {
                Dock = DockStyle.Top,
                Height = 76,
                BackColor = isOffline ? Color.FromArgb(15, 82, 87) : Color.FromArgb(24, 76, 120)
            };

            Label lblTitle = new Label
            {
                Text = isOffline ? "KÍCH HOẠT BẢN QUYỀN ĐỘC LẬP - DC FORMAT WORD v1.1.9 OFF" : "KÍCH HOẠT BẢN QUYỀN TỰ ĐỘNG - DC FORMAT WORD v1.1.9 ON",
                ForeColor = Color.White,
                Font = new Font("Segoe UI", 12F, FontStyle.Bold),
                Location = new Point(22, 12),
                Size = new Size(1050, 28),
                UseMnemonic = false
            };

            Label lblSubtitle = new Label
            {
                Text = isOffline ? "Phiên bản: v1.1.9 Off  •  Chọn mốc gói & Quét mã VietQR hoặc Nhập Mã Key kích hoạt theo máy" : "Phiên bản: v1.1.9 On  •  Chọn mốc gói bên dưới  •  Quét mã VietQR  •  Hệ thống nhận tiền và tự mở khóa sau 3–5 giây",
                ForeColor = Color.FromArgb(215, 238, 255),
                Font = new Font("Segoe UI", 9F, FontStyle.Regular),
                Location = new Point(22, 44),
                Size = new Size(1050, 22),
                UseMnemonic = false
            };

            headerPanel.Controls.Add(lblTitle);
            headerPanel.Controls.Add(lblSubtitle);
            this.Controls.Add(headerPanel);

            GroupBox grpHardware = new GroupBox
            {
                Text = "1. Mã Định Danh Phần Cứng (Hardware ID) && Trạng Thái Bản Quyền Hiện Tại",
                Font = new Font("Segoe UI", 9.5F, FontStyle.Bold),
                ForeColor = Color.FromArgb(30, 41, 59),
                BackColor = Color.White,
                Location = new Point(18, 86),
                Size = new Size(1064, 124)
            };

            Label lblMachineLabel = new Label
            {
                Text = "Mã thiết bị của máy này:",
                Font = new Font("Segoe UI", 9F, FontStyle.Regular),
                ForeColor = Color.FromArgb(71, 85, 105),
                Location = new Point(18, 25),
                Size = new Size(280, 22),
                UseMnemonic = false
            };

            txtMachineId = new TextBox
            {
                ReadOnly = true,
                BackColor = Color.FromArgb(241, 245, 249),
                ForeColor = Color.FromArgb(185, 28, 28),
                Font = new Font("Consolas", 12.5F, FontStyle.Bold),
                Text = LicenseManager.MachineID,
                Location = new Point(18, 50),
                Size = new Size(265, 32),
                TextAlign = HorizontalAlignment.Center
            };

            btnCopy = new Button
            {
                Text = "Sao chép mã",
                Font = new Font("Segoe UI", 9F, FontStyle.Bold),
                Location = new Point(293, 49),
                Size = new Size(138, 33),
                BackColor = Color.FromArgb(226, 232, 240),
                ForeColor = Color.FromArgb(15, 23, 42),
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand
            };
            btnCopy.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            btnCopy.Click += delegate {
                try {
                    Clipboard.SetText(txtMachineId.Text);
                    MessageBox.Show("Đã sao chép Mã thiết bị: " + txtMachineId.Text, "Sao chép thành công", MessageBoxButtons.OK, MessageBoxIcon.Information);
                } catch { }
            };

            Label lblHardNote = new Label
            {
                Text = "* Khóa Kép Phần Cứng: Tự động giữ nguyên hạn dùng khi cập nhật bản mới",
                Font = new Font("Segoe UI", 8.5F, FontStyle.Italic),
                ForeColor = Color.FromArgb(100, 116, 139),
                Location = new Point(18, 88),
                Size = new Size(480, 26),
                UseMnemonic = false
            };

            lblStatus = new Label
            {
                Text = "Trạng thái: Đang kiểm tra...",
                Font = new Font("Segoe UI", 9.5F, FontStyle.Bold),
                ForeColor = Color.FromArgb(2, 132, 199),
                Location = new Point(505, 24),
                Size = new Size(410, 26),
                UseMnemonic = false
            };

            lblCustomer = new Label
            {
                Text = "Phiên bản: --",
                Font = new Font("Segoe UI", 9F, FontStyle.Regular),
                ForeColor = Color.FromArgb(51, 65, 85),
                Location = new Point(505, 54),
                Size = new Size(410, 24),
                UseMnemonic = false
            };

            lblExpire = new Label
            {
                Text = "Hạn sử dụng: --",
                Font = new Font("Segoe UI", 9F, FontStyle.Bold),
                ForeColor = Color.FromArgb(30, 41, 59),
                Location = new Point(505, 82),
                Size = new Size(410, 24),
                UseMnemonic = false
            };

            btnVerifyOnline = new Button
            {
                Text = isOffline ? "Bản 1.1.9 Off" : "Kiểm Tra\nOnline",
                Font = new Font("Segoe UI", 9F, FontStyle.Bold),
                Location = new Point(922, 30),
                Size = new Size(124, 66),
                BackColor = isOffline ? Color.FromArgb(148, 163, 184) : Color.FromArgb(22, 163, 74),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Enabled = !isOffline,
                Cursor = isOffline ? Cursors.Default : Cursors.Hand
            };
            btnVerifyOnline.FlatAppearance.BorderSize = 0;
            btnVerifyOnline.Click += delegate {
                btnVerifyOnline.Enabled = false;
                btnVerifyOnline.Text = "Đang kiểm tra...";
                string st, cu, ex, n, upd;
                bool v = LicenseManager.VerifyOnline(out st, out cu, out ex, out n, out upd);
                // Cập nhật ngay trạng thái nền tảng khi kích hoạt thủ công để khóa polling chính xác
                if (!string.IsNullOrEmpty(n)) {
                    _initialStatus = n;
                    _initialExpireDate = ex;
                    _initialUpdatedAt = upd;
                    _baselineCaptured = true;
                }
                btnVerifyOnline.Enabled = true;
                btnVerifyOnline.Text = "Kiểm Tra\nOnline";
                RefreshLicenseInfo();
                if (v) {
                    MessageBox.Show("Xác thực trực tuyến thành công!\n\n• Gói hiện tại: " + cu + "\n• Thời hạn: " + (ex == "2099-12-31" ? "Vĩnh viễn (Trọn đời máy)" : ex), "Trạng thái Bản quyền - DC Format Word v1.1.9 On", MessageBoxButtons.OK, MessageBoxIcon.Information);
                } else {
                    MessageBox.Show("Thông báo: " + (string.IsNullOrEmpty(st) ? "Thiết bị chưa được kích hoạt hoặc đã hết hạn." : st), "Trạng thái Bản quyền - DC Format Word v1.1.9 On", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            };

            grpHardware.Controls.Add(lblMachineLabel);
            grpHardware.Controls.Add(txtMachineId);
            grpHardware.Controls.Add(btnCopy);
            grpHardware.Controls.Add(lblHardNote);
            grpHardware.Controls.Add(lblStatus);
            grpHardware.Controls.Add(lblCustomer);
            grpHardware.Controls.Add(lblExpire);
            grpHardware.Controls.Add(btnVerifyOnline);
            this.Controls.Add(grpHardware);

            GroupBox grpOrder = new GroupBox
            {
                Text = isOffline ? "2. Chọn Mốc Gói Cố Định && Quét Mã VietQR (Bản 1.1.9 Off)" : "2. Chọn Mốc Gói Cố Định && Quét Mã VietQR (Tự Động Mở Khóa Sau 3–5 Giây)",
                Font = new Font("Segoe UI", 9.5F, FontStyle.Bold),
                ForeColor = Color.FromArgb(30, 41, 59),
                BackColor = Color.White,
                Location = new Point(18, 218),
                Size = new Size(1064, 354)
            };

            Label lblChoose = new Label
            {
                Text = "► Bước 1: Nhấn chọn một mốc gói bản quyền cố định bên dưới:",
                Font = new Font("Segoe UI", 9F, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42),
                Location = new Point(18, 25),
                Size = new Size(700, 24),
                UseMnemonic = false
            };
            grpOrder.Controls.Add(lblChoose);

            _tierButtons = new Button[_tiers.Length];
            int[] row1Widths = { 228, 228, 228 };
            int left = 18;
            for (int i = 0; i < 3; i++)
            {
                int idx = i;
                Button b = new Button
                {
                    Text = _tiers[i].ShortLabel,
                    Font = new Font("Segoe UI", 9F, FontStyle.Bold),
                    Location = new Point(left, 50),
                    Size = new Size(row1Widths[i], 40),
                    FlatStyle = FlatStyle.Flat,
                    Cursor = Cursors.Hand,
                    UseMnemonic = false
                };
                b.Click += delegate { SelectTier(idx); };
                _tierButtons[i] = b;
                grpOrder.Controls.Add(b);
                left += row1Widths[i] + 8;
            }

            int[] row2Widths = { 346, 346 };
            left = 18;
            for (int i = 3; i < 5; i++)
            {
                int idx = i;
                Button b = new Button
                {
                    Text = _tiers[i].ShortLabel,
                    Font = new Font("Segoe UI", 9.2F, FontStyle.Bold),
                    Location = new Point(left, 96),
                    Size = new Size(row2Widths[i - 3], 42),
                    FlatStyle = FlatStyle.Flat,
                    Cursor = Cursors.Hand,
                    UseMnemonic = false
                };
                b.Click += delegate { SelectTier(idx); };
                _tierButtons[i] = b;
                grpOrder.Controls.Add(b);
                left += row2Widths[i - 3] + 8;
            }

            Panel pnlSelected = new Panel
            {
                Location = new Point(18, 146),
                Size = new Size(700, 192),
                BackColor = Color.FromArgb(240, 253, 244),
                BorderStyle = BorderStyle.FixedSingle
            };

            lblSelectedTierTitle = new Label
            {
                Text = "Gói đang chọn: Gói Vĩnh Viễn (300K)  —  Số tiền: 300.000 VNĐ",
                Font = new Font("Segoe UI", 9.8F, FontStyle.Bold),
                ForeColor = Color.FromArgb(21, 128, 61),
                Location = new Point(14, 10),
                Size = new Size(672, 26),
                UseMnemonic = false
            };

            lblSelectedTierBenefit = new Label
            {
                Text = "Quyền lợi: Bản quyền trọn đời máy (Không giới hạn thời gian)",
                Font = new Font("Segoe UI", 9F, FontStyle.Bold),
                ForeColor = Color.FromArgb(30, 64, 175),
                Location = new Point(14, 38),
                Size = new Size(672, 24),
                UseMnemonic = false
            };

            lblBankInfo = new Label
            {
                Text = "Ngân hàng: TPBank   |   Số TK: 1234567890   |   Chủ TK: NGUYỄN VĂN AN",
                Font = new Font("Segoe UI", 9.2F, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42),
                Location = new Point(14, 64),
                Size = new Size(672, 26),
                UseMnemonic = false
            };

            lblTransferContent = new Label
            {
                Text = "Nội dung CK (mẫu tự động): " + GetTransferCodeForMachine(),
                Font = new Font("Segoe UI", 9.8F, FontStyle.Bold),
                ForeColor = Color.FromArgb(185, 28, 28),
                Location = new Point(14, 94),
                Size = new Size(525, 28),
                UseMnemonic = false
            };

            btnCopyTransferContent = new Button
            {
                Text = "Sao chép ND",
                Font = new Font("Segoe UI", 8.8F, FontStyle.Bold),
                Location = new Point(546, 91),
                Size = new Size(136, 30),
                BackColor = Color.White,
                ForeColor = Color.FromArgb(30, 64, 175),
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand,
                UseMnemonic = false
            };
            btnCopyTransferContent.Click += delegate {
                try {
                    string code = GetTransferCodeForMachine();
                    Clipboard.SetText(code);
                    MessageBox.Show("Đã sao chép nội dung chuyển khoản: " + code, "Đã sao chép", MessageBoxButtons.OK, MessageBoxIcon.Information);
                } catch { }
            };

            lblAutoUnlockNote = new Label
            {
                Text = isOffline ? "* Mã QR bên phải đã khóa sẵn đúng Số tiền và Mã máy của bạn.\n  Sau khi quét QR chuyển khoản, vui lòng liên hệ hotro@support-mail.example hoặc Nhóm Zalo để nhận Mã Key kích hoạt!" : "* Tự động mở khóa 100%: Mã QR bên phải đã khóa sẵn đúng Số tiền và Mã máy của bạn.\n  Giữ cửa sổ này mở khi quét QR; ngay sau khi chuyển khoản 3–5 giây, hệ thống tự động báo về máy và mở khóa!",
                Font = new Font("Segoe UI", 8.6F, FontStyle.Regular),
                ForeColor = Color.FromArgb(51, 65, 85),
                Location = new Point(14, 128),
                Size = new Size(672, 56),
                UseMnemonic = false
            };

            pnlSelected.Controls.Add(lblSelectedTierTitle);
            pnlSelected.Controls.Add(lblSelectedTierBenefit);
            pnlSelected.Controls.Add(lblBankInfo);
            pnlSelected.Controls.Add(lblTransferContent);
            pnlSelected.Controls.Add(btnCopyTransferContent);
            pnlSelected.Controls.Add(lblAutoUnlockNote);
            grpOrder.Controls.Add(pnlSelected);

            Panel pnlQrPanel = new Panel
            {
                Location = new Point(734, 22),
                Size = new Size(312, 316),
                BackColor = Color.FromArgb(248, 250, 252),
                BorderStyle = BorderStyle.FixedSingle
            };

            lblQrCaption = new Label
            {
                Text = "► Bước 2: Quét mã VietQR (300.000đ)",
                Font = new Font("Segoe UI", 9F, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42),
                Location = new Point(6, 7),
                Size = new Size(298, 24),
                TextAlign = ContentAlignment.MiddleCenter,
                UseMnemonic = false
            };

            picQr = new PictureBox
            {
                Location = new Point(33, 34),
                Size = new Size(244, 244),
                BackColor = Color.White,
                BorderStyle = BorderStyle.FixedSingle,
                SizeMode = PictureBoxSizeMode.Zoom
            };

            lblPollStatus = new Label
            {
                Text = isOffline ? "● Chuẩn Napas247 VietQR (Quét không cần mạng)" : "● Đang chờ nhận thanh toán tự động...",
                Font = new Font("Segoe UI", 8.5F, FontStyle.Bold),
                ForeColor = isOffline ? Color.FromArgb(15, 118, 110) : Color.FromArgb(22, 163, 74),
                Location = new Point(6, 282),
                Size = new Size(298, 26),
                TextAlign = ContentAlignment.MiddleCenter,
                UseMnemonic = false
            };

            pnlQrPanel.Controls.Add(lblQrCaption);
            pnlQrPanel.Controls.Add(picQr);
            pnlQrPanel.Controls.Add(lblPollStatus);
            grpOrder.Controls.Add(pnlQrPanel);
            this.Controls.Add(grpOrder);

            GroupBox grpOffline = new GroupBox
            {
                Text = isOffline ? "3. Kích Hoạt Bằng Mã Key (DCW-...) Được Cấp Theo Máy (Bản 1.1.9 Off)" : "3. Kích Hoạt Bằng Mã Key (DCW-...) Hoặc Nạp Bán Tự Động Trên Web tools-portal.example",
                Font = new Font("Segoe UI", 9.5F, FontStyle.Bold),
                ForeColor = Color.FromArgb(30, 41, 59),
                BackColor = Color.White,
                Location = new Point(18, 580),
                Size = new Size(1064, 98)
            };

            Label lblKeyLabel = new Label
            {
                Text = "Nhập Mã Key:",
                Font = new Font("Segoe UI", 9F, FontStyle.Regular),
                ForeColor = Color.FromArgb(51, 65, 85),
                Location = new Point(18, 30),
                Size = new Size(122, 26),
                UseMnemonic = false
            };

            txtOfflineKey = new TextBox
            {
                Font = new Font("Consolas", 11F, FontStyle.Bold),
                Location = new Point(142, 27),
                Size = new Size(480, 30),
                CharacterCasing = CharacterCasing.Upper
            };

            btnActivateOffline = new Button
            {
                Text = "Kích Hoạt Bằng Mã Key",
                Font = new Font("Segoe UI", 9F, FontStyle.Bold),
                Location = new Point(634, 25),
                Size = new Size(205, 34),
                BackColor = Color.FromArgb(14, 116, 144),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand,
                UseMnemonic = false
            };
            btnActivateOffline.FlatAppearance.BorderSize = 0;
            btnActivateOffline.Click += delegate {
                string msg;
                bool ok = LicenseManager.ActivateOffline(txtOfflineKey.Text, out msg);
                RefreshLicenseInfo();
                MessageBox.Show(msg, ok ? "Kích hoạt thành công" : "Lỗi kích hoạt", MessageBoxButtons.OK, ok ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
                if (ok) { StopPollingTimer(); this.DialogResult = DialogResult.OK; }
            };

            btnOpenWeb = new Button
            {
                Text = "Nạp Riêng Trên Web",
                Font = new Font("Segoe UI", 9F, FontStyle.Bold),
                Location = new Point(848, 25),
                Size = new Size(198, 34),
                BackColor = Color.FromArgb(239, 246, 255),
                ForeColor = Color.FromArgb(29, 78, 216),
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand,
                UseMnemonic = false
            };
            btnOpenWeb.FlatAppearance.BorderColor = Color.FromArgb(147, 197, 253);
            btnOpenWeb.Click += delegate {
                try { System.Diagnostics.Process.Start("https://tools-portal.example/check-doffice"); } catch { }
            };

            Label lblOfflineNote = new Label
            {
                Text = isOffline ? "* Sau khi chuyển khoản, vui lòng liên hệ hotro@support-mail.example hoặc trong Nhóm Zalo để nhận Mã Key kích hoạt!" : "* Nếu nạp bán tự động trên web tools-portal.example: Vui lòng liên hệ hotro@support-mail.example hoặc trong Nhóm Zalo để được kích hoạt!",
                Font = new Font("Segoe UI", 8.6F, FontStyle.Italic),
                ForeColor = Color.FromArgb(30, 64, 175),
                Location = new Point(18, 66),
                Size = new Size(1030, 24),
                UseMnemonic = false
            };

            grpOffline.Controls.Add(lblKeyLabel);
            grpOffline.Controls.Add(txtOfflineKey);
            grpOffline.Controls.Add(btnActivateOffline);
            grpOffline.Controls.Add(btnOpenWeb);
            grpOffline.Controls.Add(lblOfflineNote);
            this.Controls.Add(grpOffline);

            LinkLabel linkContact = new LinkLabel
            {
                Text = "Hỗ trợ Kỹ thuật & Bản quyền: Nguyễn Văn An   |   Email: hotro@support-mail.example   |   Nhóm Zalo & Web: tools-portal.example",
                Font = new Font("Segoe UI", 8.8F, FontStyle.Regular),
                ForeColor = Color.FromArgb(71, 85, 105),
                LinkColor = Color.FromArgb(2, 132, 199),
                Location = new Point(18, 692),
                Size = new Size(740, 34),
                TextAlign = ContentAlignment.MiddleLeft,
                UseMnemonic = false
            };
            int start = linkContact.Text.IndexOf("tools-portal.example");
            if (start >= 0)
            {
                linkContact.Links.Add(start, "tools-portal.example".Length, "https://tools-portal.example/check-doffice");
            }
            linkContact.LinkClicked += delegate (object sender, LinkLabelLinkClickedEventArgs e) {
                try {
                    if (e.Link != null && e.Link.LinkData != null) System.Diagnostics.Process.Start(e.Link.LinkData.ToString());
                } catch { }
            };
            this.Controls.Add(linkContact);

            Button btnOpenZalo = new Button
            {
                Text = "Liên Hệ / Nhóm Zalo",
                Font = new Font("Segoe UI", 9F, FontStyle.Regular),
                Location = new Point(768, 690),
                Size = new Size(165, 36),
                BackColor = Color.White,
                Cursor = Cursors.Hand,
                UseMnemonic = false
            };
            btnOpenZalo.Click += delegate {
                try { System.Diagnostics.Process.Start("https://tools-portal.example/lien-he"); } catch { }
            };
            this.Controls.Add(btnOpenZalo);

            btnClose = new Button
            {
                Text = "Đóng",
                Font = new Font("Segoe UI", 9.5F, FontStyle.Bold),
                Location = new Point(944, 690),
                Size = new Size(138, 36),
                BackColor = Color.White,
                Cursor = Cursors.Hand,
                UseMnemonic = false
            };
            btnClose.Click += delegate { this.Close(); };

            this.Controls.Add(btnClose);
        }

        /// <summary>
        /// Indices outside the table are ignored, which keeps the previous selection and QR image.
        /// </summary>
        private void SelectTier(int index)
        {
            if (index < 0 || index >= _tiers.Length) return;
            _selectedTierIndex = index;
            TierItem t = _tiers[index];

            // Hiệu ứng giao diện active/inactive
            for (int i = 0; i < _tierButtons.Length; i++)
            {
                // The selected button gets a green fill and a 2-pixel border. The others get
                // 1-pixel borders, and the highlighted tier stays yellow even when it is not
                // chosen.
                bool isOn = (i == index);
                if (isOn)
                {
                    _tierButtons[i].BackColor = Color.FromArgb(22, 163, 74);
                    _tierButtons[i].ForeColor = Color.White;
                    _tierButtons[i].FlatAppearance.BorderColor = Color.FromArgb(21, 128, 61);
                    _tierButtons[i].FlatAppearance.BorderSize = 2;
                }
                else
                {
                    if (_tiers[i].IsHighlight)
                    {
                        _tierButtons[i].BackColor = Color.FromArgb(254, 249, 195);
                        _tierButtons[i].ForeColor = Color.FromArgb(161, 98, 7);
                        _tierButtons[i].FlatAppearance.BorderColor = Color.FromArgb(234, 179, 8);
                        _tierButtons[i].FlatAppearance.BorderSize = 1;
                    }
                    else
                    {
                        _tierButtons[i].BackColor = Color.FromArgb(241, 245, 249);
                        _tierButtons[i].ForeColor = Color.FromArgb(30, 41, 59);
                        _tierButtons[i].FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
                        _tierButtons[i].FlatAppearance.BorderSize = 1;
                    }
                }
            }

            // The label and both QR images use this same code, so the text the user copies matches
            // what they scan.
            string transferCode = GetTransferCodeForMachine();

            // Cập nhật các nhãn mô tả gói cố định tương ứng
            lblSelectedTierTitle.Text = string.Format("Gói đang chọn: {0}  —  Số tiền: {1:N0} VNĐ", t.FullName, t.Amount);
            lblSelectedTierBenefit.Text = t.BenefitText;
            lblTransferContent.Text = "Nội dung CK (mẫu tự động): " + transferCode;
            lblQrCaption.Text = string.Format("► Bước 2: Quét mã VietQR ({0:N0}đ)", t.Amount);

            // Sinh mã QR VietQR nhanh, không bị đứng UI
            int reqId = System.Threading.Interlocked.Increment(ref _qrRequestId);
            // Copied into a local so the background delegate keeps this call's amount even if
            // another tier is picked meanwhile.
            int amt = t.Amount;

            // The offline QR is generated synchronously and shown at once. If generation fails,
            // the previous image stays.
            try
            {
                // 1. Hiển thị QR OFFLINE ngay lập tức để người dùng quét không cần đợi internet
                Bitmap offlineBmp = QrCodeHelper.GenerateVietQrPaymentBitmap(amt, transferCode, 250, false);
                SetQrImageSafe(offlineBmp);
            }
            catch { }

            // 2. Tạo QR trực tuyến ở luồng nền và thay thế nếu yêu cầu vẫn còn hiệu lực
            System.Threading.ThreadPool.QueueUserWorkItem(delegate {
                try
                {
                    // The final argument true asks for the online variant. It runs on a
                    // thread-pool thread so the form stays responsive.
                    Bitmap onlineBmp = QrCodeHelper.GenerateVietQrPaymentBitmap(amt, transferCode, 250, true);
                    // The request id is checked on the worker to avoid marshalling a result that
                    // is already stale, and checked again on the UI thread because another tier
                    // may be picked before BeginInvoke runs.
                    if (onlineBmp != null && reqId == _qrRequestId && !this.IsDisposed)
                    {
                        this.BeginInvoke((MethodInvoker)delegate {
                            if (reqId == _qrRequestId && !this.IsDisposed)
                            {
                                SetQrImageSafe(onlineBmp);
                            }
                            else
                            {
                                // A stale bitmap was never attached to the picture box, so it is
                                // disposed here.
                                onlineBmp.Dispose();
                            }
                        });
                    }
                }
                catch { }
            });
        }

        /// <summary>
        /// Assigns the new image before disposing the old one, so the control never holds a
        /// disposed image.
        /// </summary>
        private void SetQrImageSafe(Bitmap bmp)
        {
            if (picQr == null || picQr.IsDisposed) return;
            Image oldImg = picQr.Image;
            picQr.Image = bmp;
            if (oldImg != null)
            {
                try { oldImg.Dispose(); } catch { }
            }
        }

        /// <summary>
        /// Maps IsLicenseValid to three states, each with its own colour: trial (status or customer
        /// text contains the trial marker), activated, or not activated.
        /// </summary>
        private void RefreshLicenseInfo()
        {
            string s, e, c;
            bool valid = LicenseManager.IsLicenseValid(out s, out e, out c);
            if (valid)
            {
                if (s.Contains("Dùng thử") || c.Contains("Dùng thử"))
                {
                    lblStatus.Text = "[DÙNG THỬ] " + s;
                    lblStatus.ForeColor = Color.FromArgb(217, 119, 6);
                }
                else
                {
                    lblStatus.Text = "[ĐÃ KÍCH HOẠT] Bản quyền hợp lệ";
                    lblStatus.ForeColor = Color.FromArgb(22, 163, 74);
                }
            }
            else
            {
                lblStatus.Text = "[CHƯA KÍCH HOẠT] " + s;
                lblStatus.ForeColor = Color.FromArgb(220, 38, 38);
            }
            
            string tenPhienBan = "Bản 1.1.9 On";
            
            lblCustomer.Text = "Phiên bản: " + tenPhienBan + " • " + (string.IsNullOrEmpty(c) ? "Chưa kích hoạt" : c);
            // An empty expiry shows dashes, and the far-future sentinel string compared here is
            // shown as a lifetime licence.
            lblExpire.Text = "Hạn sử dụng: " + (string.IsNullOrEmpty(e) ? "--" : (e == "2099-12-31" ? "Vĩnh viễn (Trọn đời máy)" : e));
        }

        /// <summary>
        /// The timer is a WinForms timer, so its ticks run on the UI thread alongside the
        /// BeginInvoke callbacks.
        /// </summary>
        private void StartAutoSyncAndPolling()
        {
            // 1. Luôn chạy ngay 1 lần kiểm tra khi mở form để cập nhật trạng thái bản quyền
            System.Threading.ThreadPool.QueueUserWorkItem(delegate {
                try
                {
                    string st, cu, ex, n, upd;
                    LicenseManager.VerifyOnline(out st, out cu, out ex, out n, out upd);
                    if (!this.IsDisposed)
                    {
                        this.BeginInvoke((MethodInvoker)delegate {
                            // Keeps a baseline the manual verify button may already have set.
                            if (!_baselineCaptured)
                            {
                                _initialStatus = n ?? "";
                                _initialExpireDate = ex ?? "";
                                _initialUpdatedAt = upd ?? "";
                                _baselineCaptured = true;
                            }
                            RefreshLicenseInfo();
                        });
                    }
                }
                catch { }
            });

            // 2. Bật vòng lặp Polling 4 giây kiểm tra thay đổi bản quyền liên tiếp ngầm để mở khóa tự động khi quét QR xong
            _pollTimer = new System.Windows.Forms.Timer();
            _pollTimer.Interval = 4000; // 4 giây
            _pollTimer.Tick += new EventHandler(OnPollTimerTick);
            _pollTimer.Start();
        }

        /// <summary>
        /// Each tick updates the waiting text, runs VerifyOnline on a worker thread, and handles
        /// the result back on the UI thread.
        /// </summary>
        private void OnPollTimerTick(object sender, EventArgs e)
        {
            if (_isPollingBusy || this.IsDisposed) return;
            
            _pollTickCount++;
            // Cycles through one to three dots: tick 1 gives 2 dots, tick 2 gives 3, and tick 3
            // gives 1.
            string dots = new string('.', (_pollTickCount % 3) + 1);
            if (lblPollStatus != null && !lblPollStatus.IsDisposed)
            {
                lblPollStatus.Text = "● Đang chờ nhận thanh toán tự động" + dots;
            }

            _isPollingBusy = true;
            System.Threading.ThreadPool.QueueUserWorkItem(delegate {
                try
                {
                    try
                    {
                        string st, cu, ex, n, upd;
                        bool valid = LicenseManager.VerifyOnline(out st, out cu, out ex, out n, out upd);
                        
                        if (!this.IsDisposed)
                        {
                            this.BeginInvoke((MethodInvoker)delegate {
                                // The form may have closed between queueing this callback and
                                // running it.
                                if (this.IsDisposed) return;
                                
                                // Lấy ảnh chụp khởi điểm (Baseline) nếu chưa có (để không nhầm lẫn dữ liệu cũ trên server)
                                if (!_baselineCaptured)
                                {
                                    // A result that arrives before any baseline only becomes the
                                    // baseline. This way a licence that was already active when
                                    // the form opened is not announced as a payment.
                                    _initialStatus = n ?? "";
                                    _initialExpireDate = ex ?? "";
                                    _initialUpdatedAt = upd ?? "";
                                    _baselineCaptured = true;
                                    RefreshLicenseInfo();
                                    return;
                                }

                                // So sánh xem bản quyền đã thay đổi so với thời điểm mở form chưa
                                bool changed = false;
                                // Only a valid, active result can count as a change. It counts
                                // when the baseline was not active, or when a non-empty expiry or
                                // update stamp differs from the baseline. For example, a locked
                                // baseline followed by an active result triggers it, while an
                                // identical active result does not.
                                if (valid && n == "active")
                                {
                                    if (_initialStatus != "active") changed = true; // Chuyển từ locked (khóa) sang active (mở)
                                    else if (!string.IsNullOrEmpty(ex) && ex != _initialExpireDate) changed = true; // Gia hạn ngày tháng
                                    else if (!string.IsNullOrEmpty(upd) && upd != _initialUpdatedAt) changed = true; // Cập nhật bản ghi
                                }

                                if (changed)
                                {
                                    // Khóa mốc mới để không lặp thông báo
                                    _initialStatus = n;
                                    _initialExpireDate = ex;
                                    _initialUpdatedAt = upd;

                                    // Stopped before the modal MessageBox, because timer ticks
                                    // would otherwise keep firing while it is open.
                                    StopPollingTimer();
                                    RefreshLicenseInfo();
                                    
                                    if (lblPollStatus != null)
                                    {
                                        lblPollStatus.Text = "✓ ĐÃ NHẬN THANH TOÁN & MỞ KHÓA THÀNH CÔNG!";
                                        lblPollStatus.ForeColor = Color.FromArgb(21, 128, 61); // Màu xanh đậm thành công
                                    }

                                    string tenGoi = (ex == "2099-12-31") ? "Vĩnh viễn (Trọn đời máy)" : ex;
                                    MessageBox.Show(
                                        "ĐÃ NHẬN THANH TOÁN & KÍCH HOẠT BẢN QUYỀN TỰ ĐỘNG!\n\n" +
                                        "• Mã thiết bị: " + LicenseManager.MachineID + "\n" +
                                        "• Gói bản quyền: " + cu + "\n" +
                                        "• Thời hạn sử dụng: " + tenGoi + "\n\n" +
                                        "Cảm ơn bạn đã đồng hành! Bạn có thể sử dụng toàn bộ tính năng ngay bây giờ.",
                                        "Kích Hoạt Tự Động Thành Công - DC Format Word v1.1.9 On",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Information
                                    );

                                    // The caller sees OK. OnFormClosing calls StopPollingTimer
                                    // again, which does nothing because the timer is already null.
                                    this.DialogResult = DialogResult.OK;
                                    this.Close();
                                }
                            });
                        }
                    }
                    catch { }
                }
                finally
                {
                    // Runs even if VerifyOnline throws, so one failed check does not block later
                    // ticks.
                    _isPollingBusy = false;
                }
            });
        }

        /// <summary>
        /// Repeat calls do nothing once _pollTimer is null. Key activation, a detected change and
        /// form closing all call this.
        /// </summary>
        private void StopPollingTimer()
        {
            try
            {
                if (_pollTimer != null)
                {
                    _pollTimer.Stop();
                    _pollTimer.Dispose();
                    _pollTimer = null;
                }
            }
            catch { }
        }

        /// <summary>
        /// Stops the timer on every close path, including the Close button and the title bar.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            StopPollingTimer();
            base.OnFormClosing(e);
        }

        /// <summary>
        /// ShortLabel is the button text, FullName and Amount fill the selected-tier title, and
        /// BenefitText fills the line below it.
        /// </summary>
        private class TierItem
        {
            public string ShortLabel;
            public string FullName;
            public int Amount;
            public string BenefitText;
            public bool IsHighlight;
        }
    }
}
