/*
 * A Windows Forms dialog that drives an open Word instance through COM interop and offers two
 * tools on separate tabs: it renumbers the leading number of heading paragraphs in the active
 * document, and it merges a list of Word files into one new file. Both tools match each paragraph
 * against the same heading pattern (optional whitespace, an optional Mục/Phần/Chương/Khoản label,
 * a dotted number, a separator, then the rest). Both can pass over table paragraphs and text that
 * starts like a number followed by a unit, and then overwrite only the characters of the number.
 * The shift tab reads its prefixes, offset, scope and protection options from the controls, and
 * UpdatePreview mirrors those settings as sample lines. The merge tab follows the list view order:
 * the first file becomes the base document, and each later file is appended after a section break
 * with its top-level 1 renumbered to its list position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Word = Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    public class FormDoiTienToDeMuc : Form
    {
        /// <summary>
        /// Word instance supplied by the caller. Every document read, edit, open and save on both
        /// tabs goes through it. The shift handler refuses to run when it is null or has no open
        /// documents.
        /// </summary>
        private Word.Application _wordApp;
        private TabControl tabMain;
        private TextBox txtOldPrefix, txtNewPrefix;
        /// <summary>
        /// These two radio buttons sit in different FlowLayoutPanels, so WinForms does not group
        /// them as one set. Their CheckedChanged handlers uncheck each other by hand to keep
        /// exactly one mode selected.
        /// </summary>
        private RadioButton radModeFixed, radModeOffset;
        private NumericUpDown numOffset;
        /// <summary>
        /// Both scope buttons share one GroupBox, so WinForms keeps them mutually exclusive without
        /// extra code.
        /// </summary>
        private RadioButton radScopeSelection, radScopeDocument;
        private CheckBox chkSkipTables;
        private CheckBox chkProtectTechSpecs;
        private CheckBox chkOnlyBoldOrHeadings;
        private ListBox lstPreview;
        private Button btnApplyShift, btnClose1;
        /// <summary>
        /// Three columns: the 1-based position, the file name and the full path. The merge reads
        /// the path from SubItems[2], and row order is the merge order.
        /// </summary>
        private ListView lvFiles;
        private Button btnAddFiles, btnRemoveFile, btnMoveUp, btnMoveDown, btnMergeFiles, btnClose2;
        private ProgressBar prgMerge;
        private Label lblMergeStatus;

        /// <summary>
        /// Builds every control, then fills the preview once. The change handlers are attached only
        /// after each control gets its starting value, so none of them has fired by this point.
        /// </summary>
        public FormDoiTienToDeMuc(Word.Application wordApp)
        {
            _wordApp = wordApp;
            InitializeComponent();
            UpdatePreview();
        }

        /// <summary>
        /// Builds a header panel docked to the top and a tab control docked to fill, with one tab
        /// per tool. The final BringToFront on the tab control puts it at the front of the z-order.
        /// WinForms docks controls from the back of the z-order forward, so the fill control is
        /// laid out last and takes only the space left below the 72-pixel header.
        /// </summary>
        private void InitializeComponent()
        {
            this.Text = "DC Format Word - Chuyển Tiền Tố Đề Mục & Ghép Hồ Sơ Thầu (v1.1.9)";
            this.ClientSize = new Size(860, 660);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.AutoScaleMode = AutoScaleMode.None;
            this.Font = new Font("Segoe UI", 9.5f, FontStyle.Regular);
            this.BackColor = Color.White;

            Panel pnlHeader = new Panel() { Dock = DockStyle.Top, Height = 72, BackColor = Color.FromArgb(16, 110, 190) };
            Label lblTitle = new Label() { Text = "CHUYỂN TIỀN TỐ ĐỀ MỤC & GHÉP HỒ SƠ THẦU TỰ ĐỘNG", Font = new Font("Segoe UI", 12f, FontStyle.Bold), ForeColor = Color.White, Location = new Point(18, 12), AutoSize = true };
            Label lblSub = new Label() { Text = "Tự động đổi cấp số thứ tự (1.x -> 2.x, 3.x...) khi ghép hồ sơ thầu, không lỗi bảng và số kỹ thuật.", Font = new Font("Segoe UI", 9f, FontStyle.Regular), ForeColor = Color.FromArgb(220, 235, 252), Location = new Point(19, 40), AutoSize = true };
            pnlHeader.Controls.Add(lblTitle);
            pnlHeader.Controls.Add(lblSub);
            this.Controls.Add(pnlHeader);

            tabMain = new TabControl() { Dock = DockStyle.Fill, Font = new Font("Segoe UI", 9.5f, FontStyle.Bold) };

            // === TAB 1: CHUYỂN TIỀN TỐ ĐỀ MỤC ===
            TabPage tabShift = new TabPage("⚡ 1. Chuyển Tiền Tố Đề Mục (Vùng chọn / File)");
            tabShift.BackColor = Color.White;
            tabShift.Font = new Font("Segoe UI", 9.5f, FontStyle.Regular);
            BuildTabShift(tabShift);

            // === TAB 2: GHÉP FILE HỒ SƠ THẦU ===
            TabPage tabMerge = new TabPage("📑 2. Ghép File Thành Hồ Sơ Thầu Tổng");
            tabMerge.BackColor = Color.White;
            tabMerge.Font = new Font("Segoe UI", 9.5f, FontStyle.Regular);
            BuildTabMerge(tabMerge);

            tabMain.TabPages.Add(tabShift);
            tabMain.TabPages.Add(tabMerge);
            this.Controls.Add(tabMain);
            tabMain.BringToFront();
        }

        /// <summary>
        /// Lays out the shift tab at fixed pixel positions inside a scrolling panel: the prefix and
        /// offset settings, then the scope and protection options, then the preview list, then the
        /// buttons. It assigns the control fields that UpdatePreview, UpdateModeControls and
        /// BtnApplyShift_Click later read.
        /// </summary>
        private void BuildTabShift(TabPage page)
        {
            Panel pnlMain = new Panel() { Dock = DockStyle.Fill, Padding = new Padding(12), AutoScroll = true };

            GroupBox grpPrefix = new GroupBox() { Text = "1. Thiết lập tiền tố chuyển đổi", Location = new Point(15, 10), Size = new Size(810, 118), Font = new Font("Segoe UI", 9.5f, FontStyle.Bold) };
            
            // WrapContents is off, so all ten controls in this row stay on one line inside the
            // 780-pixel strip.
            FlowLayoutPanel flowPrefix = new FlowLayoutPanel() { Location = new Point(15, 25), Size = new Size(780, 36), FlowDirection = FlowDirection.LeftToRight, WrapContents = false, AutoSize = false };
            radModeFixed = new RadioButton() { Text = "Đổi tiền tố cố định:", AutoSize = true, Checked = true, Font = new Font("Segoe UI", 9.5f, FontStyle.Bold), ForeColor = Color.FromArgb(16, 110, 190), Margin = new Padding(0, 4, 10, 0) };
            // Unchecking the offset button also raises its own CheckedChanged. Both handlers end
            // by refreshing the enabled state and the preview, so the form settles whichever
            // button the user clicks.
            radModeFixed.CheckedChanged += (s, e) => { if (radModeFixed.Checked) radModeOffset.Checked = false; UpdateModeControls(); UpdatePreview(); };

            Label lblFromOld = new Label() { Text = "Từ đầu:", AutoSize = true, Font = new Font("Segoe UI", 9.5f), Margin = new Padding(0, 6, 4, 0) };
            // The starting "1" to "2" pair matches the fallback values UpdatePreview uses while
            // these boxes are still null.
            txtOldPrefix = new TextBox() { Text = "1", Width = 45, Font = new Font("Segoe UI", 9.5f, FontStyle.Bold), TextAlign = HorizontalAlignment.Center, Margin = new Padding(0, 3, 14, 0) };
            txtOldPrefix.TextChanged += (s, e) => { UpdatePreview(); };

            Label lblToNew = new Label() { Text = "Thành đầu:", AutoSize = true, Font = new Font("Segoe UI", 9.5f), Margin = new Padding(0, 6, 4, 0) };
            txtNewPrefix = new TextBox() { Text = "2", Width = 45, Font = new Font("Segoe UI", 9.5f, FontStyle.Bold), TextAlign = HorizontalAlignment.Center, Margin = new Padding(0, 3, 14, 0) };
            txtNewPrefix.TextChanged += (s, e) => { UpdatePreview(); };

            Label lblQuick = new Label() { Text = "(Nhanh:", AutoSize = true, ForeColor = Color.Gray, Font = new Font("Segoe UI", 9f), Margin = new Padding(0, 6, 6, 0) };
            Button btnQ2 = new Button() { Text = "-> 2", Size = new Size(54, 28), FlatStyle = FlatStyle.Flat, Margin = new Padding(0, 1, 4, 0) };
            // Setting Text raises txtNewPrefix.TextChanged, so the preview refreshes without an
            // explicit call here.
            btnQ2.Click += (s, e) => { txtNewPrefix.Text = "2"; };
            Button btnQ3 = new Button() { Text = "-> 3", Size = new Size(54, 28), FlatStyle = FlatStyle.Flat, Margin = new Padding(0, 1, 4, 0) };
            btnQ3.Click += (s, e) => { txtNewPrefix.Text = "3"; };
            Button btnQ4 = new Button() { Text = "-> 4", Size = new Size(54, 28), FlatStyle = FlatStyle.Flat, Margin = new Padding(0, 1, 4, 0) };
            btnQ4.Click += (s, e) => { txtNewPrefix.Text = "4"; };
            Label lblQuickEnd = new Label() { Text = ")", AutoSize = true, ForeColor = Color.Gray, Font = new Font("Segoe UI", 9f), Margin = new Padding(0, 6, 0, 0) };

            flowPrefix.Controls.Add(radModeFixed);
            flowPrefix.Controls.Add(lblFromOld);
            flowPrefix.Controls.Add(txtOldPrefix);
            flowPrefix.Controls.Add(lblToNew);
            flowPrefix.Controls.Add(txtNewPrefix);
            flowPrefix.Controls.Add(lblQuick);
            flowPrefix.Controls.Add(btnQ2);
            flowPrefix.Controls.Add(btnQ3);
            flowPrefix.Controls.Add(btnQ4);
            flowPrefix.Controls.Add(lblQuickEnd);

            FlowLayoutPanel flowOffset = new FlowLayoutPanel() { Location = new Point(15, 68), Size = new Size(780, 36), FlowDirection = FlowDirection.LeftToRight, WrapContents = false, AutoSize = false };
            radModeOffset = new RadioButton() { Text = "Tịnh tiến cộng thêm (Offset):", AutoSize = true, Font = new Font("Segoe UI", 9.5f, FontStyle.Bold), ForeColor = Color.Black, Margin = new Padding(0, 4, 10, 0) };
            radModeOffset.CheckedChanged += (s, e) => { if (radModeOffset.Checked) radModeFixed.Checked = false; UpdateModeControls(); UpdatePreview(); };

            // Starts disabled because fixed mode is checked by default. UpdateModeControls flips
            // this whenever the mode changes. The range allows negative shifts: -1 turns 3.2 into
            // 2.2.
            numOffset = new NumericUpDown() { Minimum = -10, Maximum = 50, Value = 1, Width = 55, Enabled = false, Font = new Font("Segoe UI", 9.5f, FontStyle.Bold), TextAlign = HorizontalAlignment.Center, Margin = new Padding(0, 3, 10, 0) };
            numOffset.ValueChanged += (s, e) => { UpdatePreview(); };

            Label lblOffsetNote = new Label() { Text = "đơn vị cho cấp đầu tiên (Ví dụ: +1 sẽ đổi 1.x -> 2.x, 2.x -> 3.x...)", AutoSize = true, Font = new Font("Segoe UI", 9f), ForeColor = Color.FromArgb(80, 80, 80), Margin = new Padding(0, 6, 0, 0) };

            flowOffset.Controls.Add(radModeOffset);
            flowOffset.Controls.Add(numOffset);
            flowOffset.Controls.Add(lblOffsetNote);

            grpPrefix.Controls.Add(flowPrefix);
            grpPrefix.Controls.Add(flowOffset);
            pnlMain.Controls.Add(grpPrefix);

            GroupBox grpScope = new GroupBox() { Text = "2. Phạm vi & Bảo vệ dữ liệu kỹ thuật", Location = new Point(15, 134), Size = new Size(810, 142), Font = new Font("Segoe UI", 9.5f, FontStyle.Bold) };
            radScopeSelection = new RadioButton() { Text = "Chỉ áp dụng trong ĐOẠN ĐANG CHỌN (Bôi đen) - Khuyên dùng khi vừa dán phần mới", Location = new Point(15, 26), AutoSize = true, Checked = true, Font = new Font("Segoe UI", 9.5f, FontStyle.Bold), ForeColor = Color.FromArgb(0, 100, 0) };
            radScopeDocument = new RadioButton() { Text = "Áp dụng cho TOÀN BỘ VĂN BẢN (Thay thế tất cả đề mục bắt đầu bằng tiền tố trên)", Location = new Point(15, 52), AutoSize = true, Font = new Font("Segoe UI", 9.5f, FontStyle.Regular), ForeColor = Color.Black };
            // When checked, BtnApplyShift_Click skips any paragraph whose range contains a table,
            // so numbered cells such as a TT column keep their numbers.
            chkSkipTables = new CheckBox() { Text = "BỎ QUA CÁC Ô TRONG BẢNG BIỂU (Bảo vệ cột số thứ tự TT 1, 2, 3... trong bảng)", Location = new Point(15, 80), AutoSize = true, Checked = true, Font = new Font("Segoe UI", 9.5f, FontStyle.Bold), ForeColor = Color.FromArgb(180, 40, 20) };
            // When checked, the shift handler skips a paragraph if its text, or the part from the
            // number onward, matches the number-plus-unit pattern, for example "22 kV" or "1.5 A".
            chkProtectTechSpecs = new CheckBox() { Text = "Bảo vệ thông số kỹ thuật (22 kV, 50 Hz, 1.5 A...) và tiêu chuẩn (TCVN, IEC, ASTM...)", Location = new Point(15, 108), AutoSize = true, Checked = true, Font = new Font("Segoe UI", 9.5f, FontStyle.Regular), ForeColor = Color.FromArgb(40, 40, 40) };

            grpScope.Controls.Add(radScopeSelection);
            grpScope.Controls.Add(radScopeDocument);
            grpScope.Controls.Add(chkSkipTables);
            grpScope.Controls.Add(chkProtectTechSpecs);
            pnlMain.Controls.Add(grpScope);

            GroupBox grpPreview = new GroupBox() { Text = "3. Xem trước quy tắc biến đổi đề mục", Location = new Point(15, 282), Size = new Size(810, 145), Font = new Font("Segoe UI", 9.5f, FontStyle.Bold) };
            // Fixed-width font keeps the "->" arrows of the sample lines roughly aligned.
            lstPreview = new ListBox() { Location = new Point(15, 24), Size = new Size(780, 108), Font = new Font("Consolas", 10f), BackColor = Color.FromArgb(248, 250, 252), ForeColor = Color.FromArgb(30, 40, 50) };
            grpPreview.Controls.Add(lstPreview);
            pnlMain.Controls.Add(grpPreview);

            Panel pnlBtnShift = new Panel() { Location = new Point(15, 435), Size = new Size(810, 56) };
            btnApplyShift = new Button() { 
                Text = "⚡ THỰC HIỆN CHUYỂN TIỀN TỐ", 
                Location = new Point(410, 4), 
                Size = new Size(280, 46), 
                BackColor = Color.FromArgb(16, 110, 190), 
                ForeColor = Color.White, 
                Font = new Font("Segoe UI", 10.5f, FontStyle.Bold), 
                FlatStyle = FlatStyle.Flat, 
                Cursor = Cursors.Hand 
            };
            btnApplyShift.FlatAppearance.BorderSize = 0;
            // All renumbering on this tab happens in BtnApplyShift_Click. Changing the other
            // controls only updates the preview.
            btnApplyShift.Click += BtnApplyShift_Click;

            btnClose1 = new Button() { Text = "Đóng", Location = new Point(700, 4), Size = new Size(100, 46), BackColor = Color.FromArgb(230, 235, 240), Font = new Font("Segoe UI", 10f), FlatStyle = FlatStyle.Flat, Cursor = Cursors.Hand };
            btnClose1.FlatAppearance.BorderColor = Color.FromArgb(200, 210, 220);
            btnClose1.Click += (s, e) => { this.Close(); };

            pnlBtnShift.Controls.Add(btnApplyShift);
            pnlBtnShift.Controls.Add(btnClose1);
            pnlMain.Controls.Add(pnlBtnShift);

            page.Controls.Add(pnlMain);
        }

        /// <summary>
        /// Fixed mode uses only the two prefix text boxes, and offset mode uses only the numeric
        /// box. Disabling the unused inputs shows which values the next apply will read.
        /// </summary>
        private void UpdateModeControls()
        {
            bool fixedMode = radModeFixed.Checked;
            txtOldPrefix.Enabled = fixedMode;
            txtNewPrefix.Enabled = fixedMode;
            numOffset.Enabled = !fixedMode;
        }

        /// <summary>
        /// Rebuilds the sample list from the current settings. lstPreview is created after the
        /// inputs it reads, and the other fields fall back to "1", "2" and 1 when null, so this can
        /// run at any point during construction. Prefixes are trimmed and stripped of trailing dots
        /// the same way BtnApplyShift_Click does, so "3." previews as "3".
        /// </summary>
        private void UpdatePreview()
        {
            if (lstPreview == null) return;
            lstPreview.Items.Clear();
            string oldP = txtOldPrefix != null ? txtOldPrefix.Text.Trim().TrimEnd('.') : "1";
            string newP = txtNewPrefix != null ? txtNewPrefix.Text.Trim().TrimEnd('.') : "2";
            int offset = numOffset != null ? (int)numOffset.Value : 1;

            // In fixed mode each sample keeps its sub-levels and swaps only the prefix: with old 1
            // and new 3, "1.2.1" shows as "3.2.1".
            if (radModeFixed != null && radModeFixed.Checked)
            {
                lstPreview.Items.Add(string.Format("✓ {0}. Tiêu chuẩn áp dụng          ->  {1}. Tiêu chuẩn áp dụng", oldP, newP));
                lstPreview.Items.Add(string.Format("✓ {0}.1. Yêu cầu kỹ thuật chung      ->  {1}.1. Yêu cầu kỹ thuật chung", oldP, newP));
                lstPreview.Items.Add(string.Format("✓ {0}.2. Đặc tính kỹ thuật          ->  {1}.2. Đặc tính kỹ thuật", oldP, newP));
                lstPreview.Items.Add(string.Format("✓ {0}.2.1. Thử nghiệm điển hình     ->  {1}.2.1. Thử nghiệm điển hình", oldP, newP));
                lstPreview.Items.Add(string.Format("✓ {0}.2.1.1. Thử nghiệm phóng điện   ->  {1}.2.1.1. Thử nghiệm phóng điện", oldP, newP));
                lstPreview.Items.Add("🛡️ Bảng biểu, thông số 22kV, 50Hz, TCVN 5408: Giữ nguyên 100%");
            }
            else
            {
                // In offset mode the offset is added to the top-level number only. With offset 2,
                // "1.1" shows as "3.1" and "2." shows as "4.".
                lstPreview.Items.Add(string.Format("✓ 1. Tiêu chuẩn áp dụng          ->  {0}. Tiêu chuẩn áp dụng", 1 + offset));
                lstPreview.Items.Add(string.Format("✓ 1.1. Yêu cầu kỹ thuật chung      ->  {0}.1. Yêu cầu kỹ thuật chung", 1 + offset));
                lstPreview.Items.Add(string.Format("✓ 2. Đặc tính kỹ thuật          ->  {0}. Đặc tính kỹ thuật", 2 + offset));
                lstPreview.Items.Add(string.Format("✓ 2.1. Thử nghiệm xuất xưởng     ->  {0}.1. Thử nghiệm xuất xưởng", 2 + offset));
                lstPreview.Items.Add("🛡️ Bảng biểu, thông số 22kV, 50Hz, TCVN 5408: Giữ nguyên 100%");
            }
        }

        /// <summary>
        /// Lays out the merge tab: the file list with add, remove, reorder and clear buttons beside
        /// it, a status label and progress bar that BtnMergeFiles_Click updates, a tip label, and
        /// the merge and close buttons.
        /// </summary>
        private void BuildTabMerge(TabPage page)
        {
            Panel pnlMain = new Panel() { Dock = DockStyle.Fill, Padding = new Padding(12), AutoScroll = true };

            Label lblInstr = new Label() {
                Text = "Chọn danh sách các file tiêu chuẩn kỹ thuật (DOCX) cần ghép vào hồ sơ thầu.\nPhần mềm sẽ tự động dán nối tiếp, chèn ngắt trang và tự động đánh lại số thứ tự (Mục 1, Mục 2, Mục 3...):",
                Location = new Point(15, 10),
                AutoSize = true,
                ForeColor = Color.FromArgb(30, 40, 50)
            };
            pnlMain.Controls.Add(lblInstr);

            lvFiles = new ListView() {
                Location = new Point(15, 52),
                Size = new Size(645, 240),
                View = View.Details,
                FullRowSelect = true,
                GridLines = true,
                Font = new Font("Segoe UI", 9.5f),
            };
            lvFiles.Columns.Add("Mục", 55, HorizontalAlignment.Center);
            lvFiles.Columns.Add("Tên File Thiết Bị", 295, HorizontalAlignment.Left);
            lvFiles.Columns.Add("Đường Dẫn Đầy Đủ", 285, HorizontalAlignment.Left);
            pnlMain.Controls.Add(lvFiles);

            btnAddFiles = new Button() { Text = "+ Thêm file...", Location = new Point(675, 52), Size = new Size(130, 34), FlatStyle = FlatStyle.Flat, Font = new Font("Segoe UI", 9.5f, FontStyle.Bold), BackColor = Color.FromArgb(235, 243, 252), ForeColor = Color.FromArgb(16, 110, 190) };
            btnAddFiles.FlatAppearance.BorderColor = Color.FromArgb(16, 110, 190);
            btnAddFiles.Click += BtnAddFiles_Click;
            pnlMain.Controls.Add(btnAddFiles);

            btnRemoveFile = new Button() { Text = "Xóa chọn", Location = new Point(675, 92), Size = new Size(130, 32), FlatStyle = FlatStyle.Flat };
            btnRemoveFile.Click += BtnRemoveFile_Click;
            pnlMain.Controls.Add(btnRemoveFile);

            btnMoveUp = new Button() { Text = "▲ Lên trên", Location = new Point(675, 130), Size = new Size(130, 32), FlatStyle = FlatStyle.Flat };
            btnMoveUp.Click += BtnMoveUp_Click;
            pnlMain.Controls.Add(btnMoveUp);

            btnMoveDown = new Button() { Text = "▼ Xuống dưới", Location = new Point(675, 168), Size = new Size(130, 32), FlatStyle = FlatStyle.Flat };
            btnMoveDown.Click += BtnMoveDown_Click;
            pnlMain.Controls.Add(btnMoveDown);

            Button btnClearAll = new Button() { Text = "Xóa hết", Location = new Point(675, 206), Size = new Size(130, 32), FlatStyle = FlatStyle.Flat };
            // Renumbering an empty list does nothing, but the call keeps every list change going
            // through RefreshListIndices.
            btnClearAll.Click += (s, e) => { lvFiles.Items.Clear(); RefreshListIndices(); };
            pnlMain.Controls.Add(btnClearAll);

            lblMergeStatus = new Label() { Text = "Sẵn sàng ghép hồ sơ...", Location = new Point(15, 305), AutoSize = true, ForeColor = Color.Gray, Font = new Font("Segoe UI", 9f) };
            pnlMain.Controls.Add(lblMergeStatus);

            // Hidden until a merge starts. BtnMergeFiles_Click sets its maximum to the number of
            // files.
            prgMerge = new ProgressBar() { Location = new Point(15, 328), Size = new Size(790, 20), Visible = false };
            pnlMain.Controls.Add(prgMerge);

            Label lblMerTip = new Label() { 
                Text = "📌 Mẹo: File ở vị trí số 1 sẽ giữ nguyên đầu mục 1.x. File số 2 sẽ tự động tịnh tiến thành đầu mục 2.x, file số 3 thành 3.x... Toàn bộ bảng biểu và định dạng được giữ nguyên 100%!",
                Location = new Point(15, 356),
                Size = new Size(790, 48),
                ForeColor = Color.FromArgb(0, 110, 50),
                Font = new Font("Segoe UI", 9.5f, FontStyle.Italic)
            };
            pnlMain.Controls.Add(lblMerTip);

            Panel pnlBtnMerge = new Panel() { Location = new Point(15, 415), Size = new Size(810, 56) };
            btnMergeFiles = new Button() { 
                Text = "📑 TIẾN HÀNH GHÉP HỒ SƠ THẦU", 
                Location = new Point(410, 4), 
                Size = new Size(280, 46), 
                BackColor = Color.FromArgb(0, 130, 60), 
                ForeColor = Color.White, 
                Font = new Font("Segoe UI", 10.5f, FontStyle.Bold), 
                FlatStyle = FlatStyle.Flat, 
                Cursor = Cursors.Hand 
            };
            btnMergeFiles.FlatAppearance.BorderSize = 0;
            btnMergeFiles.Click += BtnMergeFiles_Click;

            btnClose2 = new Button() { Text = "Đóng", Location = new Point(700, 4), Size = new Size(100, 46), BackColor = Color.FromArgb(230, 235, 240), Font = new Font("Segoe UI", 10f), FlatStyle = FlatStyle.Flat, Cursor = Cursors.Hand };
            btnClose2.FlatAppearance.BorderColor = Color.FromArgb(200, 210, 220);
            btnClose2.Click += (s, e) => { this.Close(); };

            pnlBtnMerge.Controls.Add(btnMergeFiles);
            pnlBtnMerge.Controls.Add(btnClose2);
            pnlMain.Controls.Add(pnlBtnMerge);

            page.Controls.Add(pnlMain);
        }

        /// <summary>
        /// Lets the user pick several Word files at once and appends them to the end of the list in
        /// the order the dialog returns them. The filter also allows any file type. Cancelling the
        /// dialog leaves the list unchanged.
        /// </summary>
        private void BtnAddFiles_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Title = "Chọn các file Tiêu chuẩn kỹ thuật / YCKT Word";
                ofd.Filter = "Tài liệu Word (*.docx;*.doc)|*.docx;*.doc|Tất cả tệp (*.*)|*.*";
                ofd.Multiselect = true;
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    foreach (string filePath in ofd.FileNames)
                    {
                        // The first column starts empty. RefreshListIndices fills in the position
                        // numbers once all new rows are added.
                        ListViewItem item = new ListViewItem("");
                        item.SubItems.Add(Path.GetFileName(filePath));
                        item.SubItems.Add(filePath);
                        lvFiles.Items.Add(item);
                    }
                    RefreshListIndices();
                }
            }
        }

        /// <summary>
        /// Removes every selected row and then renumbers the rows that are left, so the position
        /// column stays a gapless 1..n sequence.
        /// </summary>
        private void BtnRemoveFile_Click(object sender, EventArgs e)
        {
            if (lvFiles.SelectedItems.Count > 0)
            {
                foreach (ListViewItem item in lvFiles.SelectedItems)
                {
                    item.Remove();
                }
                RefreshListIndices();
            }
        }

        /// <summary>
        /// Works only with exactly one row selected. The row is taken out and put back one slot
        /// higher: a row at index 2 ends up at index 1 and shows as 2. The first row does not move.
        /// </summary>
        private void BtnMoveUp_Click(object sender, EventArgs e)
        {
            if (lvFiles.SelectedItems.Count == 1)
            {
                int idx = lvFiles.SelectedIndices[0];
                if (idx > 0)
                {
                    ListViewItem item = lvFiles.Items[idx];
                    lvFiles.Items.RemoveAt(idx);
                    lvFiles.Items.Insert(idx - 1, item);
                    // Removing and reinserting the row can lose its selection. Selecting it again
                    // lets the user press the button repeatedly to keep moving the same file.
                    item.Selected = true;
                    RefreshListIndices();
                }
            }
        }

        /// <summary>
        /// Mirror of BtnMoveUp_Click. The selected row moves one slot down, and the last row does
        /// not move.
        /// </summary>
        private void BtnMoveDown_Click(object sender, EventArgs e)
        {
            if (lvFiles.SelectedItems.Count == 1)
            {
                int idx = lvFiles.SelectedIndices[0];
                if (idx < lvFiles.Items.Count - 1)
                {
                    ListViewItem item = lvFiles.Items[idx];
                    lvFiles.Items.RemoveAt(idx);
                    lvFiles.Items.Insert(idx + 1, item);
                    item.Selected = true;
                    RefreshListIndices();
                }
            }
        }

        /// <summary>
        /// Writes each row's 1-based position into the first column. For every file after the
        /// first, this number is the top-level heading number the merge assigns: the row showing 3
        /// has its 1.x headings turned into 3.x.
        /// </summary>
        private void RefreshListIndices()
        {
            for (int i = 0; i < lvFiles.Items.Count; i++)
            {
                lvFiles.Items[i].Text = (i + 1).ToString();
            }
        }

        /// <summary>
        /// Applies the prefix change to the active document. It checks scope and input, collects
        /// the paragraphs, and tests each one against the heading pattern. It then works out the
        /// new number in fixed or offset mode and writes it back over only the old digits. The
        /// count of changed headings decides whether the form closes with OK or reports that
        /// nothing matched.
        /// </summary>
        private void BtnApplyShift_Click(object sender, EventArgs e)
        {
            if (_wordApp == null || _wordApp.Documents.Count == 0)
            {
                MessageBox.Show("Vui lòng mở một tài liệu Word để thực hiện chức năng này.", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                Word.Document doc = _wordApp.ActiveDocument;
                Word.Selection sel = _wordApp.Selection;
                bool scopeSelection = radScopeSelection.Checked;

                if (scopeSelection)
                {
                    // Selection scope needs a real selection. A collapsed cursor (insertion point)
                    // would cover at most one paragraph, so the user is sent back to highlight the
                    // pasted block first.
                    if (sel == null || sel.Paragraphs.Count == 0 || sel.Type == Word.WdSelectionType.wdSelectionIP)
                    {
                        MessageBox.Show("Bạn đang chọn phạm vi 'Chỉ áp dụng trong đoạn đang chọn (bôi đen)', nhưng bạn chưa bôi đen đoạn nào.\n\nVui lòng bôi đen phần văn bản vừa dán (ví dụ phần Cầu chì hoặc MBA) rồi bấm lại nút này!", "Chưa bôi đen văn bản", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }

                bool modeFixed = radModeFixed.Checked;
                // Same normalisation as the preview: surrounding spaces and trailing dots are
                // removed, so "1." and "1" both match the number block "1".
                string oldPrefix = txtOldPrefix.Text.Trim().TrimEnd('.');
                string newPrefix = txtNewPrefix.Text.Trim().TrimEnd('.');
                int offsetVal = (int)numOffset.Value;

                // Only fixed mode needs the prefix texts. Offset mode ignores them, so empty boxes
                // are allowed there.
                if (modeFixed && string.IsNullOrEmpty(oldPrefix))
                {
                    MessageBox.Show("Vui lòng nhập tiền tố cũ cần đổi (ví dụ: '1').", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (modeFixed && string.IsNullOrEmpty(newPrefix))
                {
                    MessageBox.Show("Vui lòng nhập tiền tố mới (ví dụ: '2' hoặc '3').", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                bool skipTables = chkSkipTables.Checked;
                bool protectTech = chkProtectTechSpecs.Checked;

                // Screen redraw is turned off while paragraphs are edited. The inner finally
                // restores the saved value even if collection or editing throws.
                bool oldUpdating = _wordApp.ScreenUpdating;
                _wordApp.ScreenUpdating = false;
                int shiftedCount = 0;

                try
                {
                    IEnumerable<Word.Paragraph> paragraphsToProcess;
                    if (scopeSelection)
                    {
                        // The paragraphs are copied into a list before any text changes, so the
                        // loop works through the set of paragraphs found at the start.
                        List<Word.Paragraph> paras = new List<Word.Paragraph>();
                        foreach (Word.Paragraph p in sel.Paragraphs) paras.Add(p);
                        paragraphsToProcess = paras;
                    }
                    else
                    {
                        List<Word.Paragraph> paras = new List<Word.Paragraph>();
                        foreach (Word.Paragraph p in doc.Paragraphs) paras.Add(p);
                        paragraphsToProcess = paras;
                    }

                    // Regex to match heading starting number like "1", "1.1", "Mục 1", "Chương 2", "2.3.1."
                    Regex headingRegex = new Regex(@"^(\s*)(Mục\s+|Phần\s+|Chương\s+|Khoản\s+)?(\d+(?:\.\d+)*)([\.\)\:\-\s]+)(.*)$", RegexOptions.Compiled);
                    // Regex to protect technical specs like "22 kV", "50 Hz", "1.5 A", "0.4 MVA"
                    Regex techRegex = new Regex(@"^\s*(\d+(?:\.\d+)*)\s*(kV|V|A|mA|kA|Hz|kVA|MVA|mm|cm|m|m2|kg|°C|%|s|ms|kvar)\b", RegexOptions.IgnoreCase | RegexOptions.Compiled);

                    // Each paragraph is handled in its own try, and the empty catch skips any
                    // paragraph whose COM call or edit fails. A failed paragraph is not counted
                    // and does not stop the rest.
                    foreach (Word.Paragraph para in paragraphsToProcess)
                    {
                        try
                        {
                            if (skipTables)
                            {
                                try
                                {
                                    // A table check that throws is ignored, and the paragraph then
                                    // goes on to the text tests as if it were outside a table.
                                    if (para.Range.Tables != null && para.Range.Tables.Count > 0)
                                        continue;
                                }
                                catch { }
                            }

                            string fullText = para.Range.Text ?? "";
                            // Word paragraph text ends with a paragraph mark, so an empty
                            // paragraph reads as "\r". Blank paragraphs are skipped before any
                            // pattern runs.
                            if (string.IsNullOrWhiteSpace(fullText) || fullText == "\r" || fullText == "\n")
                                continue;

                            // First tech check, on the raw text. It only catches text that begins,
                            // after optional whitespace, with a number and a unit, such as "22 kV
                            // cáp".
                            if (protectTech && techRegex.IsMatch(fullText))
                                continue;

                            Match m = headingRegex.Match(fullText);
                            if (!m.Success) continue;

                            // Groups by position: 1 leading whitespace, 2 optional label with its
                            // trailing space, 3 the dotted number, 4 the run of dots, brackets,
                            // colons, dashes or spaces after it, 5 the remainder. For "Mục 2.3.1.
                            // Thử" these are "", "Mục ", "2.3.1", ". ", "Thử…".
                            string leadingWhitespace = m.Groups[1].Value;
                            string label = m.Groups[2].Value;
                            string numberBlock = m.Groups[3].Value;
                            string separator = m.Groups[4].Value;
                            string restOfText = m.Groups[5].Value;

                            if (protectTech)
                            {
                                // Second tech check, without the leading whitespace and label.
                                // "Mục 22 kV" fails the first check because it begins with a word,
                                // but here "22 kV" matches and the paragraph is left alone.
                                string combinedForms = numberBlock + separator + restOfText;
                                if (techRegex.IsMatch(combinedForms))
                                    continue;
                            }

                            string[] nums = numberBlock.Split('.');
                            if (nums.Length == 0) continue;

                            string newNumberBlock = numberBlock;

                            if (modeFixed)
                            {
                                // An exact match replaces the whole block, so with old 1 and new 2
                                // the block "1" becomes "2".
                                if (numberBlock == oldPrefix)
                                {
                                    newNumberBlock = newPrefix;
                                }
                                else if (numberBlock.StartsWith(oldPrefix + "."))
                                {
                                    newNumberBlock = newPrefix + numberBlock.Substring(oldPrefix.Length);
                                }
                                else
                                {
                                    // Blocks that start with a different number are left untouched
                                    // and not counted.
                                    continue;
                                }
                            }
                            else
                            {
                                int firstNum;
                                // Offset mode shifts only the first segment: "2.1" with offset 1
                                // becomes "3.1". A first segment too long to fit in an int fails
                                // TryParse, and the paragraph is skipped.
                                if (int.TryParse(nums[0], out firstNum))
                                {
                                    nums[0] = (firstNum + offsetVal).ToString();
                                    newNumberBlock = string.Join(".", nums);
                                }
                                else continue;
                            }

                            // A change that produces the same text, such as offset 0 or equal
                            // prefixes, is skipped so it neither edits the document nor adds to
                            // the count.
                            if (newNumberBlock == numberBlock) continue;

                            // The number's document position is the paragraph start plus the
                            // lengths of groups 1 and 2. Only those characters are replaced, so
                            // the formatting of the label and heading text around them stays in
                            // place.
                            int startIdx = para.Range.Start + leadingWhitespace.Length + label.Length;
                            int endIdx = startIdx + numberBlock.Length;
                            
                            Word.Range targetRange = doc.Range(startIdx, endIdx);
                            // The text at the computed range is compared with the matched number
                            // before writing. If it differs, the else branch writes the whole
                            // paragraph text rebuilt from the five matched parts instead.
                            if (targetRange != null && targetRange.Text == numberBlock)
                            {
                                targetRange.Text = newNumberBlock;
                                shiftedCount++;
                            }
                            else
                            {
                                string replacedHeading = leadingWhitespace + label + newNumberBlock + separator + restOfText;
                                para.Range.Text = replacedHeading;
                                shiftedCount++;
                            }
                        }
                        catch { }
                    }
                }
                finally
                {
                    _wordApp.ScreenUpdating = oldUpdating;
                }

                if (shiftedCount > 0)
                {
                    MessageBox.Show(string.Format(
                        "🎉 ĐÃ CHUYỂN ĐỔI THÀNH CÔNG CHO {0} ĐỀ MỤC!\n\n" +
                        "• Tiền tố: {1} -> {2}\n" +
                        "• Phạm vi: {3}\n\n" +
                        "Toàn bộ các cấp mục con (x., x.1, x.2, x.2.1...) đã được tịnh tiến chuẩn xác. Bảng biểu và thông số kỹ thuật được giữ nguyên vẹn 100%!",
                        shiftedCount,
                        modeFixed ? oldPrefix : "(Gốc)",
                        modeFixed ? newPrefix : string.Format("(Offset +{0})", offsetVal),
                        scopeSelection ? "Đoạn đang chọn" : "Toàn bộ tài liệu"
                    ), "DC Format Word - Thành Công", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Closing with OK happens only when at least one heading changed. When nothing
                    // changed, the form stays open so the user can adjust the prefix or the
                    // selection.
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    MessageBox.Show("Không tìm thấy đề mục nào bắt đầu bằng tiền tố '" + oldPrefix + "' trong phạm vi đã chọn để thay đổi.\n\nVui lòng kiểm tra lại đoạn bôi đen hoặc tiền tố đầu mục.", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the per-paragraph loop, such as reading ActiveDocument
                // or Selection, and shows them without closing the form.
                MessageBox.Show("Lỗi khi chuyển tiền tố đề mục: " + ex.Message, "Lỗi", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Builds one combined document. It copies the first listed file to the chosen save path,
        /// opens that copy in Word, and appends each later file at the end after a next-page
        /// section break. In each appended part it renumbers headings whose top level is 1 to the
        /// file's list position, then saves and offers to show the result. The source files are
        /// never opened for editing.
        /// </summary>
        private void BtnMergeFiles_Click(object sender, EventArgs e)
        {
            // A merge needs a base file plus at least one file to append.
            if (lvFiles.Items.Count < 2)
            {
                MessageBox.Show("Vui lòng thêm ít nhất 2 file Word vào danh sách để thực hiện ghép hồ sơ thầu.", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            string savePath = "";
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Title = "Lưu File Hồ Sơ Thầu Tổng Hợp Mới";
                sfd.Filter = "Tài liệu Word (*.docx)|*.docx";
                // The suggested file name carries the current date and time to the minute, so
                // repeated merges get distinct default names.
                sfd.FileName = "Ho_So_Moi_Thau_Tong_Hop_" + DateTime.Now.ToString("yyyyMMdd_HHmm") + ".docx";
                if (sfd.ShowDialog() != DialogResult.OK) return;
                savePath = sfd.FileName;
            }

            prgMerge.Visible = true;
            prgMerge.Minimum = 0;
            // One progress step per file. Copying and opening the base file counts as the first
            // step.
            prgMerge.Maximum = lvFiles.Items.Count;
            prgMerge.Value = 0;

            Word.Document mergedDoc = null;
            bool oldUpdating = true;
            // Reading or setting ScreenUpdating is wrapped so a COM failure here does not stop the
            // merge. oldUpdating stays true in that case.
            try { oldUpdating = _wordApp.ScreenUpdating; _wordApp.ScreenUpdating = false; } catch { }

            try
            {
                lblMergeStatus.Text = "Đang khởi tạo tài liệu hồ sơ thầu tổng hợp...";
                // The merge runs on the UI thread, so DoEvents lets the status label repaint
                // before the next long Word call.
                Application.DoEvents();

                string firstFilePath = lvFiles.Items[0].SubItems[2].Text;
                // Overwrites any existing file at the save path. The first file's own headings are
                // never renumbered, so its 1.x numbering carries into the result unchanged.
                File.Copy(firstFilePath, savePath, true);
                mergedDoc = _wordApp.Documents.Open(savePath, ReadOnly: false);
                prgMerge.Value = 1;

                // Same heading and number-plus-unit patterns as the shift tab, with the same group
                // layout.
                Regex headingRegex = new Regex(@"^(\s*)(Mục\s+|Phần\s+|Chương\s+|Khoản\s+)?(\d+(?:\.\d+)*)([\.\)\:\-\s]+)(.*)$", RegexOptions.Compiled);
                Regex techRegex = new Regex(@"^\s*(\d+(?:\.\d+)*)\s*(kV|V|A|mA|kA|Hz|kVA|MVA|mm|cm|m|m2|kg|°C|%|s|ms|kvar)\b", RegexOptions.IgnoreCase | RegexOptions.Compiled);

                for (int i = 1; i < lvFiles.Items.Count; i++)
                {
                    string subPath = lvFiles.Items[i].SubItems[2].Text;
                    string subName = lvFiles.Items[i].SubItems[1].Text;
                    // List index i is 0-based and the base file is index 0, so the file shown in
                    // row 2 (i = 1) gets top-level number 2.
                    int targetHeadingIdx = i + 1;

                    lblMergeStatus.Text = string.Format("Đang ghép file {0}/{1}: {2} (Chuyển thành Mục {3})...", i + 1, lvFiles.Items.Count, subName, targetHeadingIdx);
                    Application.DoEvents();

                    Word.Range endRange = mergedDoc.Content;
                    object colEnd = Word.WdCollapseDirection.wdCollapseEnd;
                    // Content is collapsed to the end so the section break lands after everything
                    // already merged.
                    endRange.Collapse(ref colEnd);
                    
                    object brkType = Word.WdBreakType.wdSectionBreakNextPage;
                    endRange.InsertBreak(ref brkType);

                    // Taken after the break is inserted, one character before the end. The scanned
                    // range therefore starts just before the spot where InsertFile places the next
                    // file's content.
                    int startPos = mergedDoc.Content.End - 1;
                    endRange = mergedDoc.Content;
                    endRange.Collapse(ref colEnd);
                    
                    object missing = System.Reflection.Missing.Value;
                    // The optional range, link and attachment arguments are passed as Missing so
                    // Word uses its defaults and inserts the whole file.
                    endRange.InsertFile(subPath, ref missing, ref missing, ref missing, ref missing);

                    int endPos = mergedDoc.Content.End;
                    // Spans from the recorded start to the new document end, so only paragraphs
                    // from the file just inserted are checked for renumbering.
                    Word.Range insertedRange = mergedDoc.Range(startPos, endPos);

                    if (insertedRange != null)
                    {
                        List<Word.Paragraph> insertedParas = new List<Word.Paragraph>();
                        foreach (Word.Paragraph p in insertedRange.Paragraphs) insertedParas.Add(p);
                        foreach (Word.Paragraph para in insertedParas)
                        {
                            try
                            {
                                // Unlike the shift tab, the merge has no options here: table
                                // paragraphs and number-plus-unit text are always skipped.
                                if (para.Range.Tables != null && para.Range.Tables.Count > 0)
                                    continue;

                                string fullText = para.Range.Text ?? "";
                                if (string.IsNullOrWhiteSpace(fullText) || fullText == "\r" || fullText == "\n")
                                    continue;

                                if (techRegex.IsMatch(fullText))
                                    continue;

                                Match m = headingRegex.Match(fullText);
                                if (!m.Success) continue;

                                string leadingWhitespace = m.Groups[1].Value;
                                string label = m.Groups[2].Value;
                                string numberBlock = m.Groups[3].Value;
                                string separator = m.Groups[4].Value;
                                string restOfText = m.Groups[5].Value;

                                if (techRegex.IsMatch(numberBlock + separator + restOfText))
                                    continue;

                                string[] nums = numberBlock.Split('.');
                                if (nums.Length == 0) continue;

                                // Only top-level 1 is renumbered: in the third file "1.2.3"
                                // becomes "3.2.3", while "2.1" or "3" stay as written.
                                if (nums[0] == "1")
                                {
                                    nums[0] = targetHeadingIdx.ToString();
                                    string newNumberBlock = string.Join(".", nums);
                                    int startIdx = para.Range.Start + leadingWhitespace.Length + label.Length;
                                    // Same targeted write as the shift tab: only the digits are
                                    // replaced after checking that the computed range holds them,
                                    // with a whole-paragraph rewrite as the fallback.
                                    Word.Range targetRange = mergedDoc.Range(startIdx, startIdx + numberBlock.Length);
                                    if (targetRange != null && targetRange.Text == numberBlock)
                                    {
                                        targetRange.Text = newNumberBlock;
                                    }
                                    else
                                    {
                                        string replacedHeading = leadingWhitespace + label + newNumberBlock + separator + restOfText;
                                        para.Range.Text = replacedHeading;
                                    }
                                }
                            }
                            catch { }
                        }
                    }

                    // Advances one step per appended file, so the bar is full after the last one.
                    prgMerge.Value = i + 1;
                }

                // The combined document was opened from the save path, so Save writes it there.
                mergedDoc.Save();
                lblMergeStatus.Text = "Đã ghép hồ sơ hoàn tất!";
                Application.DoEvents();

                // Redraw is restored before the result message so Word repaints normally if the
                // user chooses to view the document.
                try { _wordApp.ScreenUpdating = oldUpdating; } catch { }

                DialogResult dr = MessageBox.Show(
                    string.Format(
                        "🎉 ĐÃ GHÉP NỐI THÀNH CÔNG {0} FILE VÀO HỒ SƠ THẦU TỔNG HỢP!\n\n" +
                        "📁 File mới: {1}\n\n" +
                        "Toàn bộ các file con đã được dán nối tiếp, chèn ngắt trang chuẩn xác và tự động đổi đầu mục theo thứ tự (Mục 1, Mục 2, Mục 3...).\n\nBạn có muốn mở ngay tài liệu hồ sơ thầu này không?",
                        lvFiles.Items.Count,
                        savePath
                    ), "DC Format Word - Ghép Hồ Sơ Hoàn Tất", MessageBoxButtons.YesNo, MessageBoxIcon.Information);

                if (dr == DialogResult.Yes)
                {
                    // Opening a document through COM may leave Word hidden, so it is made visible
                    // before the merged document is activated.
                    _wordApp.Visible = true;
                    mergedDoc.Activate();
                }

                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                // Any failure during copy, open, insert or save restores screen updating and
                // reports the message. The form stays open.
                try { _wordApp.ScreenUpdating = oldUpdating; } catch { }
                MessageBox.Show("Lỗi khi ghép hồ sơ thầu: " + ex.Message, "Lỗi", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
