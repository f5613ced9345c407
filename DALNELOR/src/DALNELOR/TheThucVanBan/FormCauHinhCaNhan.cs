/*
 * Builds and runs a modal settings dialog that edits the per-user values held by the static
 * UserConfig and CustomKeywordManager, spread over six tabs: margins and the active rule set (ND30
 * or HD05), font sizes for both rule sets, header and signature texts for each rule set, a keyword
 * dictionary, and words allowed in italic or bold. The constructor builds every control first and
 * only then calls LoadCurrentConfig, because loading writes into fields the builders create. Edits
 * stay in the controls and in the working list _localKeywords until BtnSave_Click stores each
 * group and calls UserConfig.Reload. BtnDefault_Click resets the controls and stores most groups
 * at once, but leaves the rule set, margins and line-check options unsaved until the user saves.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DALNELOR.TheThucVanBan
{
    /// <summary>
    /// Form Cấu hình cá nhân cho từng cán bộ.
    /// Gồm căn lề & quy chuẩn, cỡ chữ, thông tin Cấp 5 & ký tên theo Nghị định 30/2020/NĐ-CP
    /// và Hướng dẫn số 05-HD/VPTW, từ điển chuyên ngành và ngoại lệ nghiêng/đậm.
    /// </summary>
    public class FormCauHinhCaNhan : Form
    {
        /// <summary>
        /// Holds the pages in a fixed order: margins 0, font sizes 1, ND30 texts 2, HD05 texts 3,
        /// dictionary 4, italic/bold exceptions 5. LoadCurrentConfig selects index 3 directly, so
        /// adding or reordering pages means updating that index.
        /// </summary>
        private TabControl tabControl;

        // Tab: Căn lề
        private RadioButton rbND30;
        /// <summary>
        /// Checking rbDang forces the fixed HD05 margins and locks the margin boxes. Both radio
        /// buttons share RbStandard_CheckedChanged.
        /// </summary>
        private RadioButton rbDang;
        /// <summary>
        /// Margin boxes in centimetres, each made by CreateNumericBox with a 0.0–10.0 range and one
        /// decimal. BtnSave_Click stores them as floats in the UserConfig margin properties.
        /// </summary>
        private NumericUpDown numTop, numBottom, numLeft, numRight;
        /// <summary>
        /// Kept as a field because its text switches between the ND30 range note and the fixed HD05
        /// note whenever the rule set changes.
        /// </summary>
        private Label noteRight;
        /// <summary>
        /// Kept as a field because its title is rewritten for the selected rule set.
        /// </summary>
        private GroupBox grpMargins;
        private Button btnPresetDefault, btnPresetCompact;
        /// <summary>
        /// Enables or disables numSaiSoDuongKe through its CheckedChanged handler. It is saved as
        /// UserConfig.KiemTraDuongKe.
        /// </summary>
        private CheckBox chkKiemTraDuongKe;
        /// <summary>
        /// Whole-number tolerance from 0 to 100 percent, where 0 means the exact length. It is cast
        /// to int on save.
        /// </summary>
        private NumericUpDown numSaiSoDuongKe;
        /// <summary>
        /// Page-number font size in points, 8.0–24.0 in 0.5 steps. It is stored through
        /// UserConfig.SavePageNumberFontSize rather than through a property.
        /// </summary>
        private NumericUpDown numPageNumberSize;
        /// <summary>
        /// Notice line under the margins tab. The HD05 branch of RbStandard_CheckedChanged writes a
        /// notice here, and any change to a margin box clears it again.
        /// </summary>
        private Label lblError;

        // Tab: Font NĐ 30
        private NumericUpDown numND30_QuocHieu, numND30_TieuNgu, numND30_ParentAgency, numND30_AgencyName;
        /// <summary>
        /// These fourteen ND30 size boxes are the ones BtnSave_Click reads. Five of them (body,
        /// signer title, signer name, the decision title and its agency) are mirrored by the *_Tab3
        /// boxes on the ND30 text tab.
        /// </summary>
        private NumericUpDown numND30_Code, numND30_LocationDate, numND30_Subject, numND30_Body;
        private NumericUpDown numND30_RecTitle, numND30_RecContent, numND30_SignerTitle, numND30_SignerName;
        private NumericUpDown numND30_QuyetDinh, numND30_QuyetDinhAgency;

        // Tab: Font Đảng 05
        private NumericUpDown numHD05_TieuDeDang, numHD05_ParentParty, numHD05_PartyAgency;
        /// <summary>
        /// Eleven HD05 size boxes. All of them live on the font-size tab and have no mirror
        /// elsewhere.
        /// </summary>
        private NumericUpDown numHD05_Code, numHD05_LocationDate, numHD05_Subject, numHD05_Body;
        private NumericUpDown numHD05_RecTitle, numHD05_RecContent, numHD05_SignerTitle, numHD05_SignerName;

        // Tab: Tùy chỉnh Livetext NĐ 30
        private TextBox txtND30_Parent, txtND30_Agency, txtND30_Location, txtND30_Code;
        /// <summary>
        /// ND30 header and signature texts. On load their line breaks are normalised to CRLF so the
        /// multiline boxes show them correctly.
        /// </summary>
        private TextBox txtND30_Subject, txtND30_SigTitle, txtND30_SigName, txtND30_Recipients;
        /// <summary>
        /// Mirrors of five font-size-tab boxes, kept equal by paired ValueChanged handlers in
        /// BuildTabND30. Saving reads only the originals, and the pairing keeps both sides
        /// identical.
        /// </summary>
        private NumericUpDown numND30_SigTitle_Tab3, numND30_SigName_Tab3, numND30_Body_Tab3;
        private NumericUpDown numND30_QuyetDinh_Tab3, numND30_QDAgency_Tab3;

        // Tab: Tùy chỉnh Livetext Đảng 05
        private TextBox txtHD05_Parent, txtHD05_Agency, txtHD05_Location, txtHD05_Code;
        /// <summary>
        /// HD05 counterparts of the ND30 texts. On load and on save, a leading "Số:" in the code
        /// loses its colon, and in the recipients "Lưu:" loses its colon.
        /// </summary>
        private TextBox txtHD05_Subject, txtHD05_SigTitle, txtHD05_SigName, txtHD05_Recipients;

        // Tab: Từ điển (Bắt lỗi & Sửa lỗi chữ viết tay)
        private TextBox txtKeywordSearch;
        /// <summary>
        /// Filter indices are 0 all, 1 casing, 2 ignore spelling and 3 correction pairs. Each is
        /// one higher than the matching cboInputType index.
        /// </summary>
        private ComboBox cboKeywordFilter;
        private Label lblKeywordCount;
        /// <summary>
        /// Read-only grid. Each row's Tag holds the CustomKeywordItem it shows, and selection,
        /// update and delete use that reference to reach the list entry.
        /// </summary>
        private DataGridView dgvKeywords;
        private TextBox txtInputWord;
        /// <summary>
        /// Rule-type chooser using indices 0 casing, 1 ignore spelling and 2 correction pair. The
        /// same mapping is repeated in DgvKeywords_SelectionChanged and BtnAddKeyword_Click, so all
        /// three must change together.
        /// </summary>
        private ComboBox cboInputType;
        /// <summary>
        /// Wrong spellings for a correction pair. It is enabled only while the correction type is
        /// selected.
        /// </summary>
        private TextBox txtInputWrongWords;
        private TextBox txtInputNote;
        private Button btnAddKeyword;
        private Button btnDeleteKeyword;
        private Button btnResetKeywords;
        /// <summary>
        /// Working list for the dictionary tab. Load, reset and restore-defaults replace it
        /// wholesale; the editor buttons add to it, edit it in place or remove from it.
        /// CustomKeywordManager.SetItems receives it only on save or restore-defaults, so until
        /// then every change lives only in this form.
        /// </summary>
        private System.Collections.Generic.List<CustomKeywordItem> _localKeywords = new System.Collections.Generic.List<CustomKeywordItem>();

        // Tab: Custom Bold & Italic
        private TextBox txtItalicKeywords;
        /// <summary>
        /// Semicolon-separated words allowed in bold. It is stored trimmed by
        /// UserConfig.SaveCustomKeywords.
        /// </summary>
        private TextBox txtBoldKeywords;
        /// <summary>
        /// Stored as UserConfig.AllowCustomKeywordsInContent. Restore-defaults turns it on.
        /// </summary>
        private CheckBox chkAllowCustomKeywords;
        private Button btnPresetItalicEVN;
        private Button btnPresetBoldDefault;

        /// <summary>
        /// Footer buttons. btnSave is the form's AcceptButton and btnCancel its CancelButton, so
        /// Enter and Escape reach them.
        /// </summary>
        private Button btnSave, btnDefault, btnCancel;

        /// <summary>
        /// Builds all controls, then loads stored values into them. An exception from either step
        /// is shown with its stack trace and then swallowed, so the form still opens with
        /// everything built and loaded up to the failing line. For example, a stored margin above
        /// 10 cm throws when assigned to its box, and every setting loaded after it keeps its
        /// built-in default.
        /// </summary>
        public FormCauHinhCaNhan()
        {
            try
            {
                // Must come first, because LoadCurrentConfig assigns to fields that exist only
                // after the Build* methods run.
                InitializeComponent();
                LoadCurrentConfig();
            }
            catch (Exception ex)
            {
                // Both the message and the stack trace are shown, because the form would otherwise
                // open silently half-filled.
                MessageBox.Show("Lỗi khởi tạo Cấu hình cá nhân: " + ex.Message + "\n" + ex.StackTrace,
                    "Lỗi Form", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Lays out a fixed 950×660 dialog with no automatic scaling: a header panel, the tab
        /// control, and a footer with save, restore-defaults and close. Tabs are built in index
        /// order, and BuildTabFontSizes must run before BuildTabND30 because the latter hooks
        /// ValueChanged on ND30 size boxes the former creates; in reverse order those fields would
        /// still be null. Enter in a single-line box triggers save through AcceptButton, while
        /// multiline boxes with AcceptsReturn keep Enter as a line break.
        /// </summary>
        private void InitializeComponent()
        {
            this.Text = "RALNEZO Format Word - Cài Đặt Cá Nhân Hóa Dữ Liệu & Quy Chuẩn (NĐ 30 & Đảng 05)";
            this.ClientSize = new Size(950, 660);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.AutoScaleMode = AutoScaleMode.None;
            this.Font = new Font("Segoe UI", 9.5F, FontStyle.Regular);
            this.BackColor = Color.White;

            // 1. Banner Header (Blue theme)
            Panel pnlHeader = new Panel { Dock = DockStyle.Top, Height = 70, BackColor = Color.FromArgb(16, 110, 190) };
            Label lblTitle = new Label { Text = "CÀI ĐẶT CÁ NHÂN HÓA DỮ LIỆU & BỘ QUY CHUẨN THỂ THỨC", UseMnemonic = false, Font = new Font("Segoe UI", 12F, FontStyle.Bold), ForeColor = Color.White, Location = new Point(18, 12), AutoSize = true };
            Label lblSub = new Label { Text = "Thiết lập độc lập Cấp 5 & Chữ ký cho 2 bộ quy tắc: Nghị định 30 (Hành chính) và Hướng dẫn Đảng 05 (Đảng)", UseMnemonic = false, Font = new Font("Segoe UI", 9.25F, FontStyle.Regular), ForeColor = Color.FromArgb(230, 240, 255), Location = new Point(18, 38), AutoSize = true };
            
            pnlHeader.Controls.Add(lblTitle);
            pnlHeader.Controls.Add(lblSub);
            this.Controls.Add(pnlHeader);

            // 2. Tab Control
            tabControl = new TabControl
            {
                Location = new Point(15, 78),
                Size = new Size(920, 520),
                Font = new Font("Segoe UI", 9.5F, FontStyle.Regular)
            };

            // --- TAB 1: Căn lề & Quy chuẩn ---
            TabPage tabMargins = new TabPage("Căn lề & Quy chuẩn");
            BuildTabMargins(tabMargins);
            tabControl.TabPages.Add(tabMargins);

            // --- TAB: Cỡ chữ Quy định (NĐ 30 & Đảng 05) ---
            TabPage tabFontSizes = new TabPage("Quy chuẩn Cỡ chữ (NĐ 30 & Đảng 05)");
            BuildTabFontSizes(tabFontSizes);
            tabControl.TabPages.Add(tabFontSizes);

            // --- TAB: Nghị định 30 ---
            TabPage tabND30 = new TabPage("Cấp 5 & Ký tên (NĐ 30)");
            BuildTabND30(tabND30);
            tabControl.TabPages.Add(tabND30);

            // --- TAB: Đảng 05 ---
            TabPage tabHD05 = new TabPage("Cấp 5 & Ký tên (Đảng 05)");
            BuildTabHD05(tabHD05);
            tabControl.TabPages.Add(tabHD05);

            // --- TAB: Chuẩn chữ & Từ điển chuyên ngành ---
            TabPage tabKeywords = new TabPage("Chuẩn chữ & Từ điển chuyên ngành");
            BuildTabKeywords(tabKeywords);
            tabControl.TabPages.Add(tabKeywords);

            // --- TAB: Tuỳ chỉnh Custom Bold & Italic ---
            TabPage tabCustomStyle = new TabPage("Ngoại lệ Nghiêng / Đậm (EVN)");
            BuildTabCustomStyle(tabCustomStyle);
            tabControl.TabPages.Add(tabCustomStyle);

            this.Controls.Add(tabControl);

            // 3. Footer Toolbar
            Panel pnlFooter = new Panel { Dock = DockStyle.Bottom, Height = 55, BackColor = Color.FromArgb(245, 247, 250) };
            
            btnSave = new Button
            {
                Text = "LƯU DỮ LIỆU",
                Size = new Size(150, 36),
                Location = new Point(480, 9),
                BackColor = Color.FromArgb(40, 140, 30),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9.5F, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            btnSave.FlatAppearance.BorderSize = 0;
            btnSave.Click += BtnSave_Click;

            btnDefault = new Button
            {
                Text = "Khôi phục mặc định",
                Size = new Size(160, 36),
                Location = new Point(645, 9),
                BackColor = Color.FromArgb(240, 242, 245),
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9.5F, FontStyle.Regular),
                Cursor = Cursors.Hand
            };
            btnDefault.FlatAppearance.BorderColor = Color.FromArgb(190, 200, 210);
            btnDefault.Click += BtnDefault_Click;

            btnCancel = new Button
            {
                Text = "Đóng",
                Size = new Size(110, 36),
                Location = new Point(820, 9),
                BackColor = Color.FromArgb(225, 230, 235),
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9.5F, FontStyle.Regular),
                Cursor = Cursors.Hand
            };
            btnCancel.FlatAppearance.BorderColor = Color.FromArgb(190, 200, 210);
            btnCancel.Click += (s, e) => this.Close();

            pnlFooter.Controls.Add(btnSave);
            pnlFooter.Controls.Add(btnDefault);
            pnlFooter.Controls.Add(btnCancel);
            this.Controls.Add(pnlFooter);

            this.AcceptButton = btnSave;
            this.CancelButton = btnCancel;
        }

        /// <summary>
        /// Builds the dictionary tab in three bands: a search and filter strip, the read-only grid,
        /// and an editor group. Typing in the search box or changing the filter rebuilds the grid
        /// through RefreshKeywordGrid. Selecting a row copies its item into the editor, and the
        /// three buttons add or update, delete, or reset entries in _localKeywords. Nothing here
        /// writes to storage.
        /// </summary>
        private void BuildTabKeywords(TabPage tp)
        {
            tp.BackColor = Color.White;

            // 1. Thanh Công cụ Tìm kiếm & Lọc (Cao 36px, Y: 10)
            Panel pnlSearch = new Panel { Location = new Point(12, 10), Size = new Size(890, 36), BackColor = Color.FromArgb(240, 245, 255) };
            Label lblSearch = new Label { Text = "🔍 Tìm kiếm nhanh:", Font = new Font("Segoe UI", 9.5f, FontStyle.Bold), ForeColor = Color.FromArgb(16, 54, 115), Location = new Point(10, 8), AutoSize = true };
            txtKeywordSearch = new TextBox { Location = new Point(155, 6), Size = new Size(310, 24), Font = new Font("Segoe UI", 9.5f) };
            // Every keystroke rebuilds the whole grid by scanning the full list, so the cost grows
            // with the list's length.
            txtKeywordSearch.TextChanged += (s, e) => RefreshKeywordGrid();

            Label lblFilter = new Label { Text = "Bộ lọc:", Font = new Font("Segoe UI", 9.5f, FontStyle.Bold), ForeColor = Color.FromArgb(16, 54, 115), Location = new Point(480, 8), AutoSize = true };
            cboKeywordFilter = new ComboBox { Location = new Point(540, 6), Size = new Size(165, 24), DropDownStyle = ComboBoxStyle.DropDownList, Font = new Font("Segoe UI", 9.5f) };
            // Keep this item order: RefreshKeywordGrid compares SelectedIndex against 1, 2 and 3
            // to pick the rule type.
            cboKeywordFilter.Items.AddRange(new object[] { "Tất cả quy tắc", "Chuẩn viết hoa", "Bỏ qua lỗi chính tả", "Sửa lỗi chính tả" });
            // Starts on "all" so the first refresh lists every rule.
            cboKeywordFilter.SelectedIndex = 0;
            cboKeywordFilter.SelectedIndexChanged += (s, e) => RefreshKeywordGrid();

            // Placeholder text only. RefreshKeywordGrid replaces it with the shown and total
            // counts.
            lblKeywordCount = new Label { Text = "Tổng: 0 mục", Font = new Font("Segoe UI", 9f, FontStyle.Italic), ForeColor = Color.FromArgb(80, 80, 80), Location = new Point(715, 9), Size = new Size(165, 20), TextAlign = ContentAlignment.MiddleRight };

            pnlSearch.Controls.Add(lblSearch);
            pnlSearch.Controls.Add(txtKeywordSearch);
            pnlSearch.Controls.Add(lblFilter);
            pnlSearch.Controls.Add(cboKeywordFilter);
            pnlSearch.Controls.Add(lblKeywordCount);
            tp.Controls.Add(pnlSearch);

            // 2. Lưới hiển thị danh sách từ khóa (Nằm trên, Y: 52)
            dgvKeywords = new DataGridView
            {
                Location = new Point(12, 52),
                Size = new Size(890, 255),
                BackgroundColor = Color.White,
                BorderStyle = BorderStyle.FixedSingle,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                ReadOnly = true,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = false,
                RowHeadersVisible = false,
                Font = new Font("Segoe UI", 9F)
            };

            // Định nghĩa các cột bảng chuyên nghiệp
            dgvKeywords.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Từ / Cụm từ chuẩn", Width = 190, SortMode = DataGridViewColumnSortMode.Automatic });
            // Clicking a sortable header reorders rows in the grid only. _localKeywords keeps its
            // order, and each row keeps its Tag, so selection still points at the right item.
            dgvKeywords.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Phân loại quy tắc", Width = 160, SortMode = DataGridViewColumnSortMode.Automatic });
            dgvKeywords.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Các từ sai cần bắt lỗi", Width = 230, SortMode = DataGridViewColumnSortMode.Automatic });
            // The note column cannot be sorted; the other three can.
            dgvKeywords.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Ghi chú chuyên môn / Diễn giải", Width = 290, SortMode = DataGridViewColumnSortMode.NotSortable });

            // Header visual styles are turned off so the header colours and font set below take
            // effect.
            dgvKeywords.EnableHeadersVisualStyles = false;
            dgvKeywords.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(235, 240, 250);
            dgvKeywords.ColumnHeadersDefaultCellStyle.ForeColor = Color.FromArgb(16, 54, 115);
            dgvKeywords.ColumnHeadersDefaultCellStyle.Font = new Font("Segoe UI", 9.5f, FontStyle.Bold);
            dgvKeywords.ColumnHeadersHeight = 32;
            dgvKeywords.RowTemplate.Height = 26;
            dgvKeywords.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(248, 250, 252);

            // Selection drives the editor fields; see DgvKeywords_SelectionChanged.
            dgvKeywords.SelectionChanged += DgvKeywords_SelectionChanged;
            tp.Controls.Add(dgvKeywords);

            // 3. Khung nhập liệu thiết lập từ khóa (Nằm dưới lưới, Y: 315)
            GroupBox grpEditor = new GroupBox
            {
                Text = " Thao tác thêm mới hoặc sửa từ khóa (Tránh nhập trùng lặp) ",
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold),
                ForeColor = Color.FromArgb(16, 54, 115),
                Location = new Point(12, 315),
                Size = new Size(890, 162)
            };

            // Hàng 1: Nhập Từ đúng
            Label lblWord = new Label { Text = "Từ chuẩn:", Location = new Point(15, 23), Size = new Size(85, 20), Font = new Font("Segoe UI", 9f, FontStyle.Regular), ForeColor = Color.Black };
            // The standard word. BtnAddKeyword_Click trims it and rejects it when empty.
            txtInputWord = new TextBox { Location = new Point(105, 20), Size = new Size(270, 24), Font = new Font("Segoe UI", 9.5f) };

            Label lblType = new Label { Text = "Phân loại:", Location = new Point(390, 23), Size = new Size(70, 20), Font = new Font("Segoe UI", 9f, FontStyle.Regular), ForeColor = Color.Black };
            cboInputType = new ComboBox
            {
                Location = new Point(465, 20),
                Size = new Size(410, 24),
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = new Font("Segoe UI", 9.5f)
            };
            // Item order defines the type index used elsewhere: 0 casing, 1 ignore spelling, 2
            // correction pair.
            cboInputType.Items.Add("⭐ Chuẩn viết hoa (Báo lỗi nếu sai hoa/thường)");
            cboInputType.Items.Add("🛡️ Bỏ qua lỗi chính tả (Từ được phép, Tỉnh thành, Viết tắt)");
            cboInputType.Items.Add("✏️ Cặp từ sửa lỗi chính tả (Bắt các từ sai -> Sửa thành từ chuẩn)");
            // Defaults to ignore spelling. This is set before the SelectedIndexChanged handler
            // below is attached, so the wrong-words box keeps its built-in enabled, white state
            // until the selection next changes.
            cboInputType.SelectedIndex = 1;

            // Hàng 2: Nhập Từ sai & Tùy chọn hiển thị (Toggle Visibility)
            Label lblWrongWords = new Label { Text = "Các từ sai:", Location = new Point(15, 53), Size = new Size(85, 20), Font = new Font("Segoe UI", 9f, FontStyle.Regular), ForeColor = Color.Black };
            // Holds the wrong spellings. Its enabled state and highlight follow the selected rule
            // type.
            txtInputWrongWords = new TextBox { Location = new Point(105, 50), Size = new Size(770, 24), Font = new Font("Segoe UI", 9.5f) };

            // Cập nhật hiển thị ô Từ sai cần bắt lỗi phù hợp thông minh theo phân loại chọn
            cboInputType.SelectedIndexChanged += (s, e) =>
            {
                // Only correction pairs use this box, so the other two types disable it. Its text
                // is not cleared when it is disabled.
                bool isCorrection = (cboInputType.SelectedIndex == 2);
                txtInputWrongWords.Enabled = isCorrection;
                // The pale yellow hint appears only if the box is empty at the moment the type
                // switches to correction. Typing afterwards does not reset the colour until the
                // type changes again.
                if (isCorrection && string.IsNullOrEmpty(txtInputWrongWords.Text))
                    txtInputWrongWords.BackColor = Color.FromArgb(255, 255, 235); // Nổi bật gợi ý điền từ sai
                else
                    txtInputWrongWords.BackColor = SystemColors.Window;
            };

            // Hàng 3: Ghi chú diễn giải
            Label lblNote = new Label { Text = "Ghi chú:", Location = new Point(15, 83), Size = new Size(85, 20), Font = new Font("Segoe UI", 9f, FontStyle.Regular), ForeColor = Color.Black };
            // Free-text note stored with the item and included in the search.
            txtInputNote = new TextBox { Location = new Point(105, 80), Size = new Size(770, 24), Font = new Font("Segoe UI", 9.5f) };

            // Cụm nút thao tác từ điển
            btnAddKeyword = new Button
            {
                Text = "➕ Thêm / Cập nhật",
                Location = new Point(105, 115),
                Size = new Size(160, 34),
                BackColor = Color.FromArgb(16, 110, 190),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9f, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            btnAddKeyword.FlatAppearance.BorderSize = 0;
            // Adds a new entry or updates the one whose word matches ignoring case.
            btnAddKeyword.Click += BtnAddKeyword_Click;

            btnDeleteKeyword = new Button
            {
                Text = "❌ Xóa mục đã chọn",
                Location = new Point(275, 115),
                Size = new Size(160, 34),
                BackColor = Color.FromArgb(240, 242, 245),
                ForeColor = Color.FromArgb(180, 30, 30),
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9f, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            btnDeleteKeyword.FlatAppearance.BorderColor = Color.FromArgb(200, 210, 220);
            // Deletes the selected row's entry after a yes/no confirmation.
            btnDeleteKeyword.Click += BtnDeleteKeyword_Click;

            btnResetKeywords = new Button
            {
                Text = "🔄 Khôi phục từ điển EVN mặc định",
                Location = new Point(445, 115),
                Size = new Size(250, 34),
                BackColor = Color.FromArgb(240, 242, 245),
                ForeColor = Color.FromArgb(30, 80, 160),
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9f, FontStyle.Regular),
                Cursor = Cursors.Hand
            };
            btnResetKeywords.FlatAppearance.BorderColor = Color.FromArgb(200, 210, 220);
            // Replaces the working list with the built-in defaults after confirmation. The change
            // is stored only on save.
            btnResetKeywords.Click += BtnResetKeywords_Click;

            grpEditor.Controls.Add(lblWord);
            grpEditor.Controls.Add(txtInputWord);
            grpEditor.Controls.Add(lblType);
            grpEditor.Controls.Add(cboInputType);
            grpEditor.Controls.Add(lblWrongWords);
            grpEditor.Controls.Add(txtInputWrongWords);
            grpEditor.Controls.Add(lblNote);
            grpEditor.Controls.Add(txtInputNote);
            grpEditor.Controls.Add(btnAddKeyword);
            grpEditor.Controls.Add(btnDeleteKeyword);
            grpEditor.Controls.Add(btnResetKeywords);

            tp.Controls.Add(grpEditor);
        }

        /// <summary>
        /// Rebuilds the grid from _localKeywords, applying the type filter and then the search
        /// text, and updates the count label. The per-type totals are counted before either filter,
        /// so they always describe the whole list, while the shown figure counts only the rows that
        /// passed. Example: 60 items split 40 casing, 15 ignore and 5 correction, with filter index
        /// 3, give "Hiển thị 5/60 (40 hoa, 15 tắt, 5 sửa)". Returns at once if the grid has not
        /// been built yet.
        /// </summary>
        private void RefreshKeywordGrid()
        {
            if (dgvKeywords == null) return;
            dgvKeywords.Rows.Clear();

            // Search is case-insensitive: both sides are lower-cased with the invariant culture,
            // and surrounding spaces in the box are dropped. Missing controls count as an empty
            // search and the "all" filter.
            string keyword = (txtKeywordSearch != null ? txtKeywordSearch.Text : "").Trim().ToLowerInvariant();
            int filterIndex = (cboKeywordFilter != null ? cboKeywordFilter.SelectedIndex : 0);

            // Totals by rule type across the whole list, whatever the filters.
            int totalHoa = 0, totalTat = 0, totalSua = 0;

            foreach (var item in _localKeywords)
            {
                // An item whose type is none of the three is counted in no total, yet it still
                // passes filter 0 and is labelled as casing by the switch below.
                if (item.RuleType == KeywordRuleType.EnforceCasing) totalHoa++;
                else if (item.RuleType == KeywordRuleType.IgnoreSpelling) totalTat++;
                else if (item.RuleType == KeywordRuleType.CorrectionPair) totalSua++;

                // Lọc theo loại quy tắc từ cột filter
                if (filterIndex == 1 && item.RuleType != KeywordRuleType.EnforceCasing) continue;
                // Filter index n keeps only the rule type at cboInputType index n−1. Index 0 skips
                // all three checks.
                if (filterIndex == 2 && item.RuleType != KeywordRuleType.IgnoreSpelling) continue;
                if (filterIndex == 3 && item.RuleType != KeywordRuleType.CorrectionPair) continue;

                // An empty or all-space search matches everything.
                if (!string.IsNullOrEmpty(keyword))
                {
                    // A hit is a substring of the word, the wrong-word list, the note or
                    // RuleTypeName. The emoji label shown in the type column is not searched, and
                    // null fields never match.
                    bool match = (item.Word != null && item.Word.ToLowerInvariant().Contains(keyword)) ||
                                 (item.WrongWords != null && item.WrongWords.ToLowerInvariant().Contains(keyword)) ||
                                 (item.Note != null && item.Note.ToLowerInvariant().Contains(keyword)) ||
                                 (item.RuleTypeName != null && item.RuleTypeName.ToLowerInvariant().Contains(keyword));
                    if (!match) continue;
                }

                // Display label for the type column, built here rather than taken from
                // RuleTypeName.
                string ruleStr = "";
                switch (item.RuleType)
                {
                    case KeywordRuleType.IgnoreSpelling: ruleStr = "🛡️ Bỏ qua lỗi chính tả"; break;
                    case KeywordRuleType.CorrectionPair: ruleStr = "✏️ Sửa lỗi chính tả"; break;
                    default: ruleStr = "⭐ Chuẩn viết hoa"; break;
                }

                // Nulls in the two text columns become empty strings. Rows.Add returns the new
                // row's index, which is used to attach the Tag.
                int rowIndex = dgvKeywords.Rows.Add(item.Word, ruleStr, item.WrongWords ?? "", item.Note ?? "");
                dgvKeywords.Rows[rowIndex].Tag = item; // Lưu reference đối tượng gốc
            }

            // Rows.Count equals the number of items that passed both filters, because
            // AllowUserToAddRows is off and no blank new-row is counted.
            if (lblKeywordCount != null)
                lblKeywordCount.Text = string.Format("Hiển thị {0}/{1} ({2} hoa, {3} tắt, {4} sửa)",
                    dgvKeywords.Rows.Count, _localKeywords.Count, totalHoa, totalTat, totalSua);
        }

        /// <summary>
        /// Copies the selected row's item into the editor so BtnAddKeyword_Click can update it. The
        /// grid allows one selected row at most. Setting cboInputType.SelectedIndex fires its
        /// handler, which enables or disables the wrong-words box to match the type. An item of an
        /// unknown type leaves the type box on its previous choice.
        /// </summary>
        private void DgvKeywords_SelectionChanged(object sender, EventArgs e)
        {
            if (dgvKeywords != null && dgvKeywords.SelectedRows.Count > 0)
            {
                DataGridViewRow row = dgvKeywords.SelectedRows[0];
                // Rows without a CustomKeywordItem tag leave the editor unchanged.
                CustomKeywordItem item = row.Tag as CustomKeywordItem;
                if (item != null)
                {
                    txtInputWord.Text = item.Word ?? "";
                    if (item.RuleType == KeywordRuleType.EnforceCasing)
                        cboInputType.SelectedIndex = 0;
                    else if (item.RuleType == KeywordRuleType.IgnoreSpelling)
                        cboInputType.SelectedIndex = 1;
                    else if (item.RuleType == KeywordRuleType.CorrectionPair)
                        cboInputType.SelectedIndex = 2;

                    // Written after the type index, so the type handler's empty-text check saw the
                    // previous entry's wrong words, not these.
                    txtInputWrongWords.Text = item.WrongWords ?? "";
                    txtInputNote.Text = item.Note ?? "";
                }
            }
        }

        /// <summary>
        /// Adds a new item or updates an existing one in _localKeywords, then rebuilds the grid and
        /// confirms. An item counts as existing when its Word equals the typed word under ordinal
        /// case-insensitive comparison, so this button never adds a second entry that differs from
        /// an existing one only in letter case. Updating also replaces the stored casing: existing
        /// "abc" becomes "ABC" when "ABC" is typed. Nothing is stored until LƯU DỮ LIỆU.
        /// </summary>
        private void BtnAddKeyword_Click(object sender, EventArgs e)
        {
            // Surrounding spaces are dropped, so an all-space entry counts as empty and is
            // rejected.
            string w = (txtInputWord.Text ?? "").Trim();
            if (string.IsNullOrEmpty(w))
            {
                MessageBox.Show("Vui lòng nhập Từ khóa / Cụm từ cần thiết lập!", "Thiếu thông tin", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtInputWord.Focus();
                return;
            }

            // Ignore spelling is the fallback when the selected index is outside 0–2.
            KeywordRuleType type = KeywordRuleType.IgnoreSpelling;
            if (cboInputType.SelectedIndex == 0)
                type = KeywordRuleType.EnforceCasing;
            else if (cboInputType.SelectedIndex == 1)
                type = KeywordRuleType.IgnoreSpelling;
            else if (cboInputType.SelectedIndex == 2)
                type = KeywordRuleType.CorrectionPair;

            // The trimmed wrong-words text is stored with the item whatever its rule type.
            string wrongWords = (txtInputWrongWords != null ? txtInputWrongWords.Text : "").Trim();
            // A correction pair needs some non-blank wrong-words text. The content is not split or
            // checked here.
            if (type == KeywordRuleType.CorrectionPair && string.IsNullOrEmpty(wrongWords))
            {
                MessageBox.Show("Đối với quy tắc 'Cặp từ sửa lỗi chính tả', vui lòng nhập ít nhất một từ viết sai (cách nhau bởi dấu phẩy)!\nVí dụ: Đào tao, Dào tạo, Dào tao, dao tao", "Thiếu từ sai", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtInputWrongWords.Focus();
                return;
            }

            // The note is trimmed; an empty note is allowed.
            string note = (txtInputNote.Text ?? "").Trim();

            // Kiểm tra trùng lặp trong danh sách hiện tại
            int existingIdx = _localKeywords.FindIndex(x => string.Equals(x.Word, w, StringComparison.OrdinalIgnoreCase));
            // FindIndex returns the first match, or −1 when there is none. string.Equals accepts a
            // null Word without throwing.
            if (existingIdx >= 0)
            {
                // The existing object is edited in place, so any other holder of this same item
                // sees the change. The grid is rebuilt below anyway.
                _localKeywords[existingIdx].Word = w;
                _localKeywords[existingIdx].RuleType = type;
                _localKeywords[existingIdx].WrongWords = wrongWords;
                _localKeywords[existingIdx].Note = note;
            }
            else
            {
                // New entries go to the front, so they appear first while the grid is unsorted.
                _localKeywords.Insert(0, new CustomKeywordItem(w, type, note, wrongWords));
            }

            // Cập nhật bảng
            RefreshKeywordGrid();
            // The message reads existingIdx to say whether the entry was updated or added, and
            // reminds the user that saving is still needed.
            MessageBox.Show(string.Format("Đã {0} từ khóa '{1}' vào danh sách! (Nhớ bấm nút 'LƯU DỮ LIỆU' để hoàn tất)", 
                existingIdx >= 0 ? "cập nhật" : "thêm mới", w), "Thành công", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Removes the selected row's entry from _localKeywords after confirmation. Storage is
        /// untouched until save.
        /// </summary>
        private void BtnDeleteKeyword_Click(object sender, EventArgs e)
        {
            // Without a selected row the user is told to pick one, and nothing changes.
            if (dgvKeywords == null || dgvKeywords.SelectedRows.Count == 0)
            {
                MessageBox.Show("Vui lòng chọn một dòng từ khóa trong bảng để xóa!", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            DataGridViewRow row = dgvKeywords.SelectedRows[0];
            CustomKeywordItem item = row.Tag as CustomKeywordItem;
            // A row without a CustomKeywordItem tag is ignored silently.
            if (item != null)
            {
                if (MessageBox.Show(string.Format("Bạn có chắc muốn xóa từ khóa '{0}' khỏi danh sách?", item.Word), "Xác nhận xóa", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // The Tag reference identifies which list entry to remove. The grid is rebuilt
                    // right after.
                    _localKeywords.Remove(item);
                    RefreshKeywordGrid();
                }
            }
        }

        /// <summary>
        /// Confirms, then swaps the working list for the default dictionary. Unsaved additions and
        /// edits are discarded, and the defaults are stored only if the dialog is then saved.
        /// </summary>
        private void BtnResetKeywords_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Bạn có chắc chắn muốn khôi phục lại danh sách từ khóa mặc định chuyên ngành Điện (hơn 55 thuật ngữ & đơn vị EVN chuẩn)?", "Xác nhận khôi phục", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                _localKeywords = CustomKeywordManager.GetDefaultElectricKeywords();
                RefreshKeywordGrid();
            }
        }


        /// <summary>
        /// Builds the first tab: the rule-set radio pair, four margin boxes with two preset
        /// buttons, the line-length check with its tolerance, the page-number size, and the
        /// lblError notice. The radio handler and the presets drive the margin boxes through
        /// ApplyPreset, and every margin change clears lblError.
        /// </summary>
        private void BuildTabMargins(TabPage tp)
        {
            tp.BackColor = Color.White;

            GroupBox grpStandard = new GroupBox
            {
                Text = " 1. Bộ Quy chuẩn thể thức áp dụng ",
                Font = new Font("Segoe UI", 9.5F, FontStyle.Bold),
                Location = new Point(12, 10),
                Size = new Size(890, 80),
                ForeColor = Color.FromArgb(16, 54, 115)
            };

            // Checked here so ND30 is the rule set until LoadCurrentConfig applies the stored one.
            rbND30 = new RadioButton
            {
                Text = "Nghị định 30/2020/NĐ-CP (Hành chính Nhà nước / Doanh nghiệp EVN)",
                Location = new Point(20, 22),
                Size = new Size(700, 24),
                Font = new Font("Segoe UI", 9.5F, FontStyle.Regular),
                ForeColor = Color.FromArgb(30, 30, 30),
                Checked = true
            };
            // Both radios share one handler, so switching fires it twice: once for the radio
            // losing its check and once for the one gaining it. Each call reads rbDang.Checked, so
            // the second call decides the final state.
            rbND30.CheckedChanged += RbStandard_CheckedChanged;

            rbDang = new RadioButton
            {
                Text = "Hướng dẫn số 05-HD/VPTW ngày 27/5/2026 (Cơ quan của Đảng)",
                Location = new Point(20, 48),
                Size = new Size(700, 24),
                Font = new Font("Segoe UI", 9.5F, FontStyle.Regular),
                ForeColor = Color.FromArgb(30, 30, 30)
            };
            rbDang.CheckedChanged += RbStandard_CheckedChanged;

            grpStandard.Controls.Add(rbND30);
            grpStandard.Controls.Add(rbDang);
            tp.Controls.Add(grpStandard);

            grpMargins = new GroupBox
            {
                Text = " 2. Khoảng cách căn lề trang (cm) ",
                Font = new Font("Segoe UI", 9.5F, FontStyle.Bold),
                Location = new Point(12, 95),
                Size = new Size(890, 180),
                ForeColor = Color.FromArgb(16, 54, 115)
            };

            Label lblTop = new Label { Text = "Lề Trên (Top):", Location = new Point(20, 26), Size = new Size(130, 22), Font = new Font("Segoe UI", 9.5F, FontStyle.Regular), ForeColor = Color.Black };
            // Starts at 2.0 cm. The box accepts 0.0 to 10.0 (see CreateNumericBox); the range in
            // the note beside it is display text.
            numTop = CreateNumericBox(2.0f, 2.5f, 2.0m, new Point(155, 23));
            Label noteTop = new Label { Text = "Quy định NĐ 30: 2.0 đến 2.5 cm", Location = new Point(265, 26), Size = new Size(470, 22), ForeColor = Color.DimGray };

            Label lblBottom = new Label { Text = "Lề Dưới (Bottom):", Location = new Point(20, 56), Size = new Size(130, 22), Font = new Font("Segoe UI", 9.5F, FontStyle.Regular), ForeColor = Color.Black };
            numBottom = CreateNumericBox(2.0f, 2.5f, 2.0m, new Point(155, 53));
            Label noteBottom = new Label { Text = "Quy định NĐ 30: 2.0 đến 2.5 cm", Location = new Point(265, 56), Size = new Size(470, 22), ForeColor = Color.DimGray };

            Label lblLeft = new Label { Text = "Lề Trái (Left):", Location = new Point(20, 86), Size = new Size(130, 22), Font = new Font("Segoe UI", 9.5F, FontStyle.Regular), ForeColor = Color.Black };
            // Left margin starts at 3.0 cm, the value both presets use.
            numLeft = CreateNumericBox(3.0f, 3.5f, 3.0m, new Point(155, 83));
            Label noteLeft = new Label { Text = "Quy định NĐ 30: 3.0 đến 3.5 cm", Location = new Point(265, 86), Size = new Size(470, 22), ForeColor = Color.DimGray };

            Label lblRight = new Label { Text = "Lề Phải (Right):", Location = new Point(20, 116), Size = new Size(130, 22), Font = new Font("Segoe UI", 9.5F, FontStyle.Regular), ForeColor = Color.Black };
            // Starts at 2.0 cm, which is the ND30 preset. HD05 forces 1.5 instead.
            numRight = CreateNumericBox(1.5f, 2.0f, 2.0m, new Point(155, 113));
            // Kept as a field because RbStandard_CheckedChanged and LoadCurrentConfig rewrite its
            // text.
            noteRight = new Label { Text = "Quy định NĐ 30: 1.5 đến 2.0 cm", Location = new Point(265, 116), Size = new Size(470, 22), ForeColor = Color.DimGray };

            btnPresetDefault = new Button
            {
                Text = "Chuẩn NĐ 30: 2 - 2 - 3 - 2 cm",
                Size = new Size(230, 28),
                Location = new Point(20, 144),
                BackColor = Color.FromArgb(240, 245, 255),
                ForeColor = Color.FromArgb(16, 54, 115),
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9F, FontStyle.Regular),
                Cursor = Cursors.Hand
            };
            btnPresetDefault.FlatAppearance.BorderColor = Color.FromArgb(180, 205, 240);
            // ND30 preset: top 2, bottom 2, left 3, right 2 cm.
            btnPresetDefault.Click += (s, e) => ApplyPreset(2.0f, 2.0f, 3.0f, 2.0f);

            btnPresetCompact = new Button
            {
                Text = "Chuẩn Hướng dẫn 05: 2 - 2 - 3 - 1.5 cm",
                Size = new Size(330, 28),
                Location = new Point(265, 144),
                BackColor = Color.FromArgb(255, 245, 245),
                ForeColor = Color.FromArgb(160, 20, 20),
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9F, FontStyle.Regular),
                Cursor = Cursors.Hand
            };
            btnPresetCompact.FlatAppearance.BorderColor = Color.FromArgb(240, 180, 180);
            // HD05 preset, the same as ND30 except a 1.5 cm right margin. The same values are
            // forced whenever rbDang is checked.
            btnPresetCompact.Click += (s, e) => ApplyPreset(2.0f, 2.0f, 3.0f, 1.5f);

            grpMargins.Controls.Add(lblTop);
            grpMargins.Controls.Add(numTop);
            grpMargins.Controls.Add(noteTop);

            grpMargins.Controls.Add(lblBottom);
            grpMargins.Controls.Add(numBottom);
            grpMargins.Controls.Add(noteBottom);

            grpMargins.Controls.Add(lblLeft);
            grpMargins.Controls.Add(numLeft);
            grpMargins.Controls.Add(noteLeft);

            grpMargins.Controls.Add(lblRight);
            grpMargins.Controls.Add(numRight);
            grpMargins.Controls.Add(noteRight);

            grpMargins.Controls.Add(btnPresetDefault);
            grpMargins.Controls.Add(btnPresetCompact);

            tp.Controls.Add(grpMargins);

            GroupBox grpLines = new GroupBox
            {
                Text = " 3. Tùy chọn kiểm tra đường kẻ & Độ chính xác ",
                Font = new Font("Segoe UI", 9.5F, FontStyle.Bold),
                Location = new Point(12, 280),
                Size = new Size(890, 75),
                ForeColor = Color.FromArgb(16, 54, 115)
            };

            // Off by default. Its handler keeps the tolerance box's enabled state equal to
            // Checked.
            chkKiemTraDuongKe = new CheckBox
            {
                Text = "Kiểm tra độ dài đường kẻ Quốc hiệu, Tiêu ngữ và Tên cơ quan (Mặc định tắt)",
                Location = new Point(20, 22),
                Size = new Size(700, 24),
                Font = new Font("Segoe UI", 9.5F, FontStyle.Regular),
                ForeColor = Color.FromArgb(30, 30, 30),
                Checked = false
            };
            // numSaiSoDuongKe does not exist yet when this lambda is attached. It is read only
            // when the event fires, after the box is created below.
            chkKiemTraDuongKe.CheckedChanged += (s, e) => numSaiSoDuongKe.Enabled = chkKiemTraDuongKe.Checked;

            Label lblTolerance = new Label { Text = "Sai số % cho phép (0% = tuyệt đối chuẩn):", Location = new Point(20, 48), Size = new Size(260, 22), Font = new Font("Segoe UI", 9.5F, FontStyle.Regular), ForeColor = Color.FromArgb(60, 60, 60) };
            // Starts disabled to match the unchecked box above.
            numSaiSoDuongKe = new NumericUpDown
            {
                Minimum = 0m, Maximum = 100m, Value = 0m,
                Location = new Point(285, 46),
                Size = new Size(65, 25),
                Font = new Font("Segoe UI", 9.5F, FontStyle.Bold),
                TextAlign = HorizontalAlignment.Center,
                Enabled = false
            };
            Label lblTolUnit = new Label { Text = "%", Location = new Point(355, 48), Size = new Size(25, 22), ForeColor = Color.FromArgb(60, 60, 60) };

            grpLines.Controls.Add(chkKiemTraDuongKe);
            grpLines.Controls.Add(lblTolerance);
            grpLines.Controls.Add(numSaiSoDuongKe);
            grpLines.Controls.Add(lblTolUnit);
            tp.Controls.Add(grpLines);

            // 4. Quản lý Format Số trang Header
            GroupBox grpPageNumber = new GroupBox
            {
                Text = " 4. Quy chuẩn cỡ chữ số trang Header ",
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold),
                Location = new Point(12, 360),
                Size = new Size(740, 52),
                ForeColor = Color.FromArgb(16, 54, 115)
            };

            Label lblPageNumSize = new Label { Text = "Cỡ chữ số trang:", Location = new Point(20, 20), Size = new Size(130, 22), Font = new Font("Segoe UI", 9.5f, FontStyle.Regular), ForeColor = Color.Black };
            // Starts at 13.0 pt. LoadCurrentConfig also falls back to 13 when the stored size is
            // zero or less.
            numPageNumberSize = new NumericUpDown
            {
                Minimum = 8.0m, Maximum = 24.0m, DecimalPlaces = 1, Increment = 0.5m, Value = 13.0m,
                Location = new Point(155, 18),
                Size = new Size(65, 25),
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold),
                TextAlign = HorizontalAlignment.Center
            };
            Label lblPageNumNote = new Label { Text = "pt  (Nghị định 30 quy định từ 13.0 đến 14.0 pt, đặt ở giữa phần đầu trang)", Location = new Point(225, 20), Size = new Size(500, 22), ForeColor = Color.DimGray, Font = new Font("Segoe UI", 9f) };

            grpPageNumber.Controls.Add(lblPageNumSize);
            grpPageNumber.Controls.Add(numPageNumberSize);
            grpPageNumber.Controls.Add(lblPageNumNote);
            tp.Controls.Add(grpPageNumber);

            // Starts empty. RbStandard_CheckedChanged writes the HD05 notice here, and
            // CreateNumericBox's handler clears it on any margin change.
            lblError = new Label
            {
                ForeColor = Color.FromArgb(16, 54, 115),
                Location = new Point(15, 418),
                Size = new Size(730, 25),
                Font = new Font("Segoe UI", 9.0f, FontStyle.Italic),
                Text = ""
            };
            tp.Controls.Add(lblError);
        }

        /// <summary>
        /// Creates a margin box accepting 0.0 to 10.0 cm in 0.1 steps, one decimal, starting at
        /// defaultVal. Any value change clears lblError, so a notice there lasts only until the
        /// next margin edit, including edits made by ApplyPreset. Assigning a value outside 0–10
        /// throws ArgumentOutOfRangeException, which can happen when stored margins are copied in.
        /// </summary>
        private NumericUpDown CreateNumericBox(float min, float max, decimal defaultVal, Point loc)
        {
            NumericUpDown box = new NumericUpDown
            {
                DecimalPlaces = 1,
                Increment = 0.1m,
                Minimum = 0.0m,
                Maximum = 10.0m,
                Value = defaultVal,
                Size = new Size(95, 25),
                Location = loc,
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold),
                TextAlign = HorizontalAlignment.Center
            };
            // Checked for null because these boxes are created before lblError in BuildTabMargins.
            box.ValueChanged += (s, e) => { if (lblError != null) lblError.Text = ""; };
            return box;
        }

        /// <summary>
        /// Writes the four margins in the order top, bottom, left, right. The float-to-decimal
        /// casts are exact for the values used here (2.0, 3.0, 1.5). A box whose value actually
        /// changes raises ValueChanged and clears lblError; a box already holding the value raises
        /// nothing.
        /// </summary>
        private void ApplyPreset(float top, float bottom, float left, float right)
        {
            numTop.Value = (decimal)top;
            numBottom.Value = (decimal)bottom;
            numLeft.Value = (decimal)left;
            numRight.Value = (decimal)right;
        }

        /// <summary>
        /// Applies the selected rule set to the margins tab. For HD05 the preset is applied before
        /// lblError is set, because each margin change clears lblError and the reverse order would
        /// wipe the notice. For ND30 the boxes are reloaded from the stored UserConfig margins, so
        /// unsaved margin edits and the HD05 preset are replaced by the last saved values.
        /// </summary>
        private void RbStandard_CheckedChanged(object sender, EventArgs e)
        {
            if (rbDang.Checked)
            {
                if (grpMargins != null) grpMargins.Text = " 2. Khoảng cách căn lề trang (Cố định bắt buộc theo Hướng dẫn số 05-HD/VPTW ngày 27/5/2026) ";
                ApplyPreset(2.0f, 2.0f, 3.0f, 1.5f);
                // Disables the four boxes and both preset buttons so the fixed HD05 values cannot
                // be edited.
                SetMarginControlsEnabled(false);
                noteRight.Text = "Cố định bắt buộc: 1.5 cm";
                lblError.Text = "ℹ Thể thức Hướng dẫn số 05-HD/VPTW ngày 27/5/2026 quy định cố định: Trên 2.0cm, Dưới 2.0cm, Trái 3.0cm, Phải 1.5cm (Không cho phép tùy chỉnh độ rộng căn lề).";
            }
            else
            {
                if (grpMargins != null) grpMargins.Text = " 2. Khoảng cách căn lề trang (cm - Cho phép tùy chỉnh theo Nghị định 30) ";
                // Re-enables editing before the stored values are written back.
                SetMarginControlsEnabled(true);
                noteRight.Text = "Quy định NĐ 30: 1.5 đến 2.0 cm";
                lblError.Text = "";
                // Stored values outside 0–10 throw here.
                numTop.Value = (decimal)UserConfig.TopMarginCm;
                numBottom.Value = (decimal)UserConfig.BottomMarginCm;
                numLeft.Value = (decimal)UserConfig.LeftMarginCm;
                numRight.Value = (decimal)UserConfig.RightMarginCm;
            }
        }

        /// <summary>
        /// Turns the four margin boxes and both preset buttons on or off as one unit.
        /// </summary>
        private void SetMarginControlsEnabled(bool enabled)
        {
            numTop.Enabled = enabled;
            numBottom.Enabled = enabled;
            numLeft.Enabled = enabled;
            numRight.Enabled = enabled;
            if (btnPresetDefault != null) btnPresetDefault.Enabled = enabled;
            if (btnPresetCompact != null) btnPresetCompact.Enabled = enabled;
        }

        /// <summary>
        /// Adds one row (label, size box and "pt" unit) to grp at height y and returns the box so
        /// the caller can keep it in a field. The box allows min to max in 0.5-point steps with one
        /// decimal and starts at defVal. defVal must lie within min..max or the Value assignment
        /// throws. Example: 8, 24 and 14 give a box from 8.0 to 24.0 starting at 14.0.
        /// </summary>
        private NumericUpDown AddFontSizeRow(GroupBox grp, string labelText, float min, float max, float defVal, int y)
        {
            Label lbl = new Label
            {
                Text = labelText,
                Location = new Point(16, y + 2),
                Size = new Size(295, 20),
                Font = new Font("Segoe UI", 9F, FontStyle.Regular),
                ForeColor = Color.Black
            };

            NumericUpDown num = new NumericUpDown
            {
                Minimum = (decimal)min,
                Maximum = (decimal)max,
                DecimalPlaces = 1,
                Increment = 0.5m,
                Value = (decimal)defVal,
                Location = new Point(315, y),
                Size = new Size(70, 24),
                Font = new Font("Segoe UI", 9F, FontStyle.Bold),
                TextAlign = HorizontalAlignment.Center
            };

            Label ptNote = new Label
            {
                Text = "pt",
                Location = new Point(390, y + 2),
                Size = new Size(30, 20),
                Font = new Font("Segoe UI", 9F, FontStyle.Regular),
                ForeColor = Color.DimGray
            };

            // The row's three controls belong to grp, so they move and show with that group.
            grp.Controls.Add(lbl);
            grp.Controls.Add(num);
            grp.Controls.Add(ptNote);
            return num;
        }

        /// <summary>
        /// Builds two side-by-side columns: fourteen ND30 rows and eleven HD05 rows, all through
        /// AddFontSizeRow with an 8–24 pt range. Each row sits d pixels below the last. ND30 starts
        /// at 20 with d = 32, so its fourteenth row is at 20 + 13×32 = 436 inside a 480-pixel
        /// group; HD05 starts at 22 with d = 37, its eleventh row at 22 + 10×37 = 392. The defaults
        /// passed here are the same numbers BtnDefault_Click restores.
        /// </summary>
        private void BuildTabFontSizes(TabPage tp)
        {
            tp.BackColor = Color.White;
            // Scrolls if the two 480-pixel groups do not fit the page.
            tp.AutoScroll = true;

            // 1. Khung cỡ chữ Nghị định 30
            GroupBox grpFontND30 = new GroupBox
            {
                Text = " 1. Cỡ chữ chuẩn Nghị định 30 (Hành chính) ",
                Font = new Font("Segoe UI", 9.5F, FontStyle.Bold),
                Location = new Point(12, 10),
                Size = new Size(440, 480),
                ForeColor = Color.FromArgb(16, 54, 115)
            };

            // Row position and spacing for the ND30 column.
            int y = 20;
            int d = 32;
            numND30_QuocHieu = AddFontSizeRow(grpFontND30, "1. Quốc hiệu (CỘNG HÒA...):", 8f, 24f, 12f, y);
            y += d; numND30_TieuNgu = AddFontSizeRow(grpFontND30, "2. Tiêu ngữ (Độc lập - ...):", 8f, 24f, 13f, y);
            y += d; numND30_ParentAgency = AddFontSizeRow(grpFontND30, "3. Cơ quan cấp trên:", 8f, 24f, 12f, y);
            y += d; numND30_AgencyName = AddFontSizeRow(grpFontND30, "4. Cơ quan ban hành:", 8f, 24f, 12f, y);
            y += d; numND30_Code = AddFontSizeRow(grpFontND30, "5. Số và ký hiệu văn bản:", 8f, 24f, 13f, y);
            y += d; numND30_LocationDate = AddFontSizeRow(grpFontND30, "6. Địa danh, ngày tháng:", 8f, 24f, 13f, y);
            y += d; numND30_Subject = AddFontSizeRow(grpFontND30, "7. Trích yếu công văn (V/v):", 8f, 24f, 12f, y);
            // numND30_Body and four boxes below it are mirrored on the ND30 text tab. BuildTabND30
            // hooks their ValueChanged events, so they must exist before it runs.
            y += d; numND30_Body = AddFontSizeRow(grpFontND30, "8. Thân nội dung văn bản:", 8f, 24f, 14f, y);
            y += d; numND30_RecTitle = AddFontSizeRow(grpFontND30, "9. Tiêu đề 'Nơi nhận:':", 8f, 24f, 12f, y);
            y += d; numND30_RecContent = AddFontSizeRow(grpFontND30, "10. Danh sách Nơi nhận:", 8f, 24f, 11f, y);
            y += d; numND30_SignerTitle = AddFontSizeRow(grpFontND30, "11. Chức danh người ký:", 8f, 24f, 14f, y);
            y += d; numND30_SignerName = AddFontSizeRow(grpFontND30, "12. Họ và tên người ký:", 8f, 24f, 14f, y);
            y += d; numND30_QuyetDinh = AddFontSizeRow(grpFontND30, "13. Tên loại 'QUYẾT ĐỊNH':", 8f, 24f, 14f, y);
            y += d; numND30_QuyetDinhAgency = AddFontSizeRow(grpFontND30, "14. Cơ quan ban hành QĐ:", 8f, 24f, 14f, y);

            tp.Controls.Add(grpFontND30);

            // 2. Khung cỡ chữ Hướng dẫn Đảng 05
            GroupBox grpFontHD05 = new GroupBox
            {
                Text = " 2. Cỡ chữ chuẩn Hướng dẫn Đảng 05 ",
                Font = new Font("Segoe UI", 9.5F, FontStyle.Bold),
                Location = new Point(462, 10),
                Size = new Size(440, 480),
                ForeColor = Color.FromArgb(160, 20, 20)
            };

            // Reused for the HD05 column with a larger spacing, because it has three fewer rows in
            // the same height.
            y = 22;
            d = 37;
            numHD05_TieuDeDang = AddFontSizeRow(grpFontHD05, "1. Tiêu đề ĐẢNG CỘNG SẢN...:", 8f, 24f, 15f, y);
            y += d; numHD05_ParentParty = AddFontSizeRow(grpFontHD05, "2. Cơ quan Đảng cấp trên:", 8f, 24f, 14f, y);
            y += d; numHD05_PartyAgency = AddFontSizeRow(grpFontHD05, "3. Cơ quan Đảng ban hành:", 8f, 24f, 14f, y);
            y += d; numHD05_Code = AddFontSizeRow(grpFontHD05, "4. Số và ký hiệu VB Đảng:", 8f, 24f, 14f, y);
            y += d; numHD05_LocationDate = AddFontSizeRow(grpFontHD05, "5. Địa danh, ngày tháng:", 8f, 24f, 14f, y);
            y += d; numHD05_Subject = AddFontSizeRow(grpFontHD05, "6. Trích yếu văn bản Đảng:", 8f, 24f, 12f, y);
            y += d; numHD05_Body = AddFontSizeRow(grpFontHD05, "7. Nội dung văn bản (Thân):", 8f, 24f, 14f, y);
            y += d; numHD05_RecTitle = AddFontSizeRow(grpFontHD05, "8. Tiêu đề 'Nơi nhận:':", 8f, 24f, 14f, y);
            y += d; numHD05_RecContent = AddFontSizeRow(grpFontHD05, "9. Danh sách Nơi nhận:", 8f, 24f, 12f, y);
            y += d; numHD05_SignerTitle = AddFontSizeRow(grpFontHD05, "10. Chức danh người ký:", 8f, 24f, 14f, y);
            y += d; numHD05_SignerName = AddFontSizeRow(grpFontHD05, "11. Họ và tên người ký:", 8f, 24f, 14f, y);

            tp.Controls.Add(grpFontHD05);
        }

        /// <summary>
        /// Builds the ND30 text tab. The left group holds the parent agency, issuing agency, place,
        /// document code and subject; the right group holds the signer title and name, the
        /// recipients, and a small group of size boxes. Those five size boxes mirror boxes on the
        /// font-size tab through paired ValueChanged handlers, which is why this method must run
        /// after BuildTabFontSizes.
        /// </summary>
        private void BuildTabND30(TabPage tp)
        {
            // Group titles here use "&&" because a GroupBox treats a single "&" as a mnemonic
            // marker; the doubled form shows one "&".
            tp.BackColor = Color.White;

            // Panel Trái
            GroupBox grpLeft = new GroupBox
            {
                Text = " 1. Thông tin Cơ quan && Địa danh Cấp 5 (NĐ 30) ",
                Font = new Font("Segoe UI", 9.5F, FontStyle.Bold),
                Location = new Point(12, 10),
                Size = new Size(440, 465),
                ForeColor = Color.FromArgb(16, 54, 115)
            };

            // Cơ quan cấp trên
            Label lblParentELan = new Label { Text = "Cơ quan cấp trên / chủ quản:", Location = new Point(15, 22), AutoSize = true, Font = new Font("Segoe UI", 9.0f, FontStyle.Bold), ForeColor = Color.Black };
            // Multiline with AcceptsReturn, so Enter inserts a line break here instead of
            // triggering save. The line breaks are stored as typed.
            txtND30_Parent = new TextBox { Location = new Point(15, 42), Size = new Size(410, 44), Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical, Font = new Font("Segoe UI", 9.5f) };
            Label lblParentNote = new Label { Text = "💡 Bấm Enter xuống dòng nếu tên dài (vd: CƠ QUAN CHỦ QUẢN [Enter] MẪU B). Để trống nếu không có cấp trên.", Location = new Point(15, 88), Size = new Size(410, 32), ForeColor = Color.DimGray, Font = new Font("Segoe UI", 8.25f, FontStyle.Italic) };

            Label lblAgencyELan = new Label { Text = "Cơ quan ban hành trực tiếp (in đậm):", Location = new Point(15, 122), AutoSize = true, Font = new Font("Segoe UI", 9.0f, FontStyle.Bold), ForeColor = Color.Black };
            txtND30_Agency = new TextBox { Location = new Point(15, 142), Size = new Size(410, 44), Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical, Font = new Font("Segoe UI", 9.5f) };
            Label lblAgencyNote = new Label { Text = "💡 Cơ quan ban hành trực tiếp (IN HOA, ĐỨNG, ĐẬM). Bấm Enter xuống dòng theo ý muốn nếu tên dài.", Location = new Point(15, 188), Size = new Size(410, 20), ForeColor = Color.DimGray, Font = new Font("Segoe UI", 8.25f, FontStyle.Italic) };

            // Địa danh & Ký hiệu số VB
            Label lblLoc = new Label { Text = "Địa danh hành chính:", Location = new Point(15, 212), AutoSize = true, Font = new Font("Segoe UI", 9.0f, FontStyle.Bold), ForeColor = Color.Black };
            txtND30_Location = new TextBox { Location = new Point(15, 232), Size = new Size(195, 25), Font = new Font("Segoe UI", 9.5f) };
            Label lblCodePrefix = new Label { Text = "Ký hiệu số VB:", Location = new Point(220, 212), AutoSize = true, Font = new Font("Segoe UI", 9.0f, FontStyle.Bold), ForeColor = Color.Black };
            // The ND30 code keeps whatever prefix is typed, colon included. Only the HD05 code has
            // a "Số:" colon removed.
            txtND30_Code = new TextBox { Location = new Point(220, 232), Size = new Size(205, 25), Font = new Font("Segoe UI", 9.5f) };
            Label lblLocCodeNote = new Label { Text = "💡 Vd: Địa danh A  |  Số:       /DALNELOR-KT", Location = new Point(15, 260), Size = new Size(410, 18), ForeColor = Color.DimGray, Font = new Font("Segoe UI", 8.25f, FontStyle.Italic) };

            // Trích yếu
            Label lblSubject = new Label { Text = "Trích yếu nội dung văn bản:", Location = new Point(15, 282), AutoSize = true, Font = new Font("Segoe UI", 9.0f, FontStyle.Bold), ForeColor = Color.Black };
            // Multiline subject. It is trimmed on save, like the other ND30 texts.
            txtND30_Subject = new TextBox { Location = new Point(15, 302), Size = new Size(410, 64), Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical, Font = new Font("Segoe UI", 9.5f) };
            Label lblSubNote = new Label { Text = "💡 Vd: V/v góp ý dự thảo yêu cầu kỹ thuật mua sắm thiết bị", Location = new Point(15, 370), Size = new Size(410, 32), ForeColor = Color.DimGray, Font = new Font("Segoe UI", 8.25f, FontStyle.Italic) };

            grpLeft.Controls.Add(lblParentELan);
            grpLeft.Controls.Add(txtND30_Parent);
            grpLeft.Controls.Add(lblParentNote);
            grpLeft.Controls.Add(lblAgencyELan);
            grpLeft.Controls.Add(txtND30_Agency);
            grpLeft.Controls.Add(lblAgencyNote);
            grpLeft.Controls.Add(lblLoc);
            grpLeft.Controls.Add(txtND30_Location);
            grpLeft.Controls.Add(lblCodePrefix);
            grpLeft.Controls.Add(txtND30_Code);
            grpLeft.Controls.Add(lblLocCodeNote);
            grpLeft.Controls.Add(lblSubject);
            grpLeft.Controls.Add(txtND30_Subject);
            grpLeft.Controls.Add(lblSubNote);

            tp.Controls.Add(grpLeft);

            // Panel Phải
            GroupBox grpRight = new GroupBox
            {
                Text = " 2. Chức danh ký && Nơi nhận (NĐ 30) ",
                Font = new Font("Segoe UI", 9.5F, FontStyle.Bold),
                Location = new Point(462, 10),
                Size = new Size(440, 465),
                ForeColor = Color.FromArgb(16, 54, 115)
            };

            // Chức vụ người ký
            Label lblSigTitle = new Label { Text = "Chức vụ / Quyền hạn người ký:", Location = new Point(15, 18), AutoSize = true, Font = new Font("Segoe UI", 9.0f, FontStyle.Bold), ForeColor = Color.Black };
            Label lblSigTitleFont = new Label { Text = "Cỡ chữ:", Location = new Point(285, 18), AutoSize = true, Font = new Font("Segoe UI", 9.0f, FontStyle.Bold), ForeColor = Color.FromArgb(16, 54, 115) };
            // Mirror of numND30_SignerTitle with the same 8–24 range, so copying values either way
            // never throws.
            numND30_SigTitle_Tab3 = new NumericUpDown { Minimum = 8.0m, Maximum = 24.0m, DecimalPlaces = 1, Increment = 0.5m, Value = 14.0m, Location = new Point(340, 15), Size = new Size(58, 23), Font = new Font("Segoe UI", 9.0f, FontStyle.Bold), TextAlign = HorizontalAlignment.Center };
            Label lblSigTitlePt = new Label { Text = "pt", Location = new Point(402, 18), AutoSize = true, ForeColor = Color.DimGray };
            txtND30_SigTitle = new TextBox { Location = new Point(15, 40), Size = new Size(410, 42), Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical, Font = new Font("Segoe UI", 9.5f) };
            Label lblSigTitleNote = new Label { Text = "💡 Vd: KT. GIÁM ĐỐC [Enter] PHÓ GIÁM ĐỐC (In hoa, đứng, in đậm, chuẩn 14pt)", Location = new Point(15, 84), Size = new Size(410, 18), ForeColor = Color.DimGray, Font = new Font("Segoe UI", 8.25f, FontStyle.Italic) };

            // Họ và tên người ký
            Label lblSigName = new Label { Text = "Họ và tên người ký:", Location = new Point(15, 104), AutoSize = true, Font = new Font("Segoe UI", 9.0f, FontStyle.Bold), ForeColor = Color.Black };
            Label lblSigNameFont = new Label { Text = "Cỡ chữ:", Location = new Point(285, 104), AutoSize = true, Font = new Font("Segoe UI", 9.0f, FontStyle.Bold), ForeColor = Color.FromArgb(16, 54, 115) };
            // Mirror of numND30_SignerName, same range.
            numND30_SigName_Tab3 = new NumericUpDown { Minimum = 8.0m, Maximum = 24.0m, DecimalPlaces = 1, Increment = 0.5m, Value = 14.0m, Location = new Point(340, 101), Size = new Size(58, 23), Font = new Font("Segoe UI", 9.0f, FontStyle.Bold), TextAlign = HorizontalAlignment.Center };
            Label lblSigNamePt = new Label { Text = "pt", Location = new Point(402, 104), AutoSize = true, ForeColor = Color.DimGray };
            txtND30_SigName = new TextBox { Location = new Point(15, 124), Size = new Size(410, 24), Font = new Font("Segoe UI", 9.5f) };
            Label lblSigNameNote = new Label { Text = "💡 Vd: Đào Văn A (in hoa chữ cái đầu, in đậm, đứng, chuẩn 14pt)", Location = new Point(15, 150), Size = new Size(410, 18), ForeColor = Color.DimGray, Font = new Font("Segoe UI", 8.25f, FontStyle.Italic) };

            // Nơi nhận
            Label lblRecNoi = new Label { Text = "Danh sách Nơi nhận:", Location = new Point(15, 170), AutoSize = true, Font = new Font("Segoe UI", 9.0f, FontStyle.Bold), ForeColor = Color.Black };
            // Recipients are passed to storage without trimming, unlike the other ND30 texts.
            txtND30_Recipients = new TextBox { Location = new Point(15, 188), Size = new Size(410, 78), Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical, Font = new Font("Segoe UI", 9.5f) };
            Label lblRecNote = new Label { Text = "💡 Tiêu đề 'Nơi nhận:' 12pt đậm nghiêng, các dòng danh sách 11pt đứng.", Location = new Point(15, 268), Size = new Size(410, 18), ForeColor = Color.DimGray, Font = new Font("Segoe UI", 8.25f, FontStyle.Italic) };

            // Quản lý Cỡ chữ riêng biệt cho Tab Nghị định 30 (Thân & QĐ)
            GroupBox grpFTab2 = new GroupBox
            {
                Text = " 3. Cỡ chữ Thân văn bản && Mẫu Quyết định (NĐ 30) ",
                Location = new Point(12, 290),
                Size = new Size(416, 165),
                Font = new Font("Segoe UI", 9.0f, FontStyle.Bold),
                ForeColor = Color.FromArgb(160, 20, 20)
            };
            Label lblBodyF = new Label { Text = "• Thân nội dung văn bản (NĐ 30):", Location = new Point(12, 22), Size = new Size(245, 20), Font = new Font("Segoe UI", 9f, FontStyle.Regular), ForeColor = Color.Black };
            // Mirror of numND30_Body. The two boxes below mirror numND30_QuyetDinhAgency and
            // numND30_QuyetDinh.
            numND30_Body_Tab3 = new NumericUpDown { Minimum = 8.0m, Maximum = 24.0m, DecimalPlaces = 1, Increment = 0.5m, Value = 14.0m, Location = new Point(265, 20), Size = new Size(60, 23), Font = new Font("Segoe UI", 9f, FontStyle.Bold), TextAlign = HorizontalAlignment.Center };
            Label lblBodyFNote = new Label { Text = "pt (14pt chuẩn)", Location = new Point(330, 22), Size = new Size(80, 20), ForeColor = Color.DimGray, Font = new Font("Segoe UI", 8.5f) };

            Label lblQDA = new Label { Text = "• Cơ quan ban hành Quyết định:", Location = new Point(12, 54), Size = new Size(245, 20), Font = new Font("Segoe UI", 9f, FontStyle.Regular), ForeColor = Color.Black };
            numND30_QDAgency_Tab3 = new NumericUpDown { Minimum = 8.0m, Maximum = 24.0m, DecimalPlaces = 1, Increment = 0.5m, Value = 14.0m, Location = new Point(265, 52), Size = new Size(60, 23), Font = new Font("Segoe UI", 9f, FontStyle.Bold), TextAlign = HorizontalAlignment.Center };
            Label lblQDANote = new Label { Text = "pt (14pt chuẩn)", Location = new Point(330, 54), Size = new Size(80, 20), ForeColor = Color.DimGray, Font = new Font("Segoe UI", 8.5f) };

            Label lblQD = new Label { Text = "• Tên loại 'QUYẾT ĐỊNH':", Location = new Point(12, 86), Size = new Size(245, 20), Font = new Font("Segoe UI", 9f, FontStyle.Regular), ForeColor = Color.Black };
            numND30_QuyetDinh_Tab3 = new NumericUpDown { Minimum = 8.0m, Maximum = 24.0m, DecimalPlaces = 1, Increment = 0.5m, Value = 14.0m, Location = new Point(265, 84), Size = new Size(60, 23), Font = new Font("Segoe UI", 9f, FontStyle.Bold), TextAlign = HorizontalAlignment.Center };
            Label lblQDNote = new Label { Text = "pt (14pt chuẩn)", Location = new Point(330, 86), Size = new Size(80, 20), ForeColor = Color.DimGray, Font = new Font("Segoe UI", 8.5f) };
            
            Label lblFNote = new Label { Text = "💡 NĐ 30: Thân văn bản 13-14pt; Tên loại QUYẾT ĐỊNH 13-14pt; Cơ quan ban hành QĐ 14pt (chuẩn đẹp 14pt).", Location = new Point(12, 114), Size = new Size(395, 45), ForeColor = Color.FromArgb(120, 40, 40), Font = new Font("Segoe UI", 8.25f, FontStyle.Italic) };

            grpFTab2.Controls.Add(lblBodyF);
            grpFTab2.Controls.Add(numND30_Body_Tab3);
            grpFTab2.Controls.Add(lblBodyFNote);
            grpFTab2.Controls.Add(lblQDA);
            grpFTab2.Controls.Add(numND30_QDAgency_Tab3);
            grpFTab2.Controls.Add(lblQDANote);
            grpFTab2.Controls.Add(lblQD);
            grpFTab2.Controls.Add(numND30_QuyetDinh_Tab3);
            grpFTab2.Controls.Add(lblQDNote);
            grpFTab2.Controls.Add(lblFNote);

            // Đồng bộ giá trị 2 chiều giữa tab này và tab Cỡ chữ
            numND30_Body_Tab3.ValueChanged += (s, e) => {
                // Trace: setting this box to 13.5 copies 13.5 into numND30_Body; its handler below
                // then finds both equal and writes nothing, so each change makes a single round
                // trip.
                if (numND30_Body.Value != numND30_Body_Tab3.Value) numND30_Body.Value = numND30_Body_Tab3.Value;
            };
            // Reverse direction: edits on the font-size tab, and values LoadCurrentConfig or
            // BtnDefault_Click put into numND30_Body, show up here too.
            numND30_Body.ValueChanged += (s, e) => {
                if (numND30_Body_Tab3.Value != numND30_Body.Value) numND30_Body_Tab3.Value = numND30_Body.Value;
            };
            // Same two-way pairing for the signer title size.
            numND30_SigTitle_Tab3.ValueChanged += (s, e) => {
                if (numND30_SignerTitle.Value != numND30_SigTitle_Tab3.Value) numND30_SignerTitle.Value = numND30_SigTitle_Tab3.Value;
            };
            numND30_SignerTitle.ValueChanged += (s, e) => {
                if (numND30_SigTitle_Tab3.Value != numND30_SignerTitle.Value) numND30_SigTitle_Tab3.Value = numND30_SignerTitle.Value;
            };
            // Same two-way pairing for the signer name size.
            numND30_SigName_Tab3.ValueChanged += (s, e) => {
                if (numND30_SignerName.Value != numND30_SigName_Tab3.Value) numND30_SignerName.Value = numND30_SigName_Tab3.Value;
            };
            numND30_SignerName.ValueChanged += (s, e) => {
                if (numND30_SigName_Tab3.Value != numND30_SignerName.Value) numND30_SigName_Tab3.Value = numND30_SignerName.Value;
            };
            // Same two-way pairing for the decision title size.
            numND30_QuyetDinh_Tab3.ValueChanged += (s, e) => {
                if (numND30_QuyetDinh.Value != numND30_QuyetDinh_Tab3.Value) numND30_QuyetDinh.Value = numND30_QuyetDinh_Tab3.Value;
            };
            numND30_QuyetDinh.ValueChanged += (s, e) => {
                if (numND30_QuyetDinh_Tab3.Value != numND30_QuyetDinh.Value) numND30_QuyetDinh_Tab3.Value = numND30_QuyetDinh.Value;
            };
            // Same two-way pairing for the decision agency size.
            numND30_QDAgency_Tab3.ValueChanged += (s, e) => {
                if (numND30_QuyetDinhAgency.Value != numND30_QDAgency_Tab3.Value) numND30_QuyetDinhAgency.Value = numND30_QDAgency_Tab3.Value;
            };
            numND30_QuyetDinhAgency.ValueChanged += (s, e) => {
                if (numND30_QDAgency_Tab3.Value != numND30_QuyetDinhAgency.Value) numND30_QDAgency_Tab3.Value = numND30_QuyetDinhAgency.Value;
            };

            grpRight.Controls.Add(lblSigTitle);
            grpRight.Controls.Add(lblSigTitleFont);
            grpRight.Controls.Add(numND30_SigTitle_Tab3);
            grpRight.Controls.Add(lblSigTitlePt);
            grpRight.Controls.Add(txtND30_SigTitle);
            grpRight.Controls.Add(lblSigTitleNote);
            grpRight.Controls.Add(lblSigName);
            grpRight.Controls.Add(lblSigNameFont);
            grpRight.Controls.Add(numND30_SigName_Tab3);
            grpRight.Controls.Add(lblSigNamePt);
            grpRight.Controls.Add(txtND30_SigName);
            grpRight.Controls.Add(lblSigNameNote);

            grpRight.Controls.Add(lblRecNoi);
            grpRight.Controls.Add(txtND30_Recipients);
            grpRight.Controls.Add(lblRecNote);
            // The size group is nested inside the right group, below the recipients.
            grpRight.Controls.Add(grpFTab2);

            tp.Controls.Add(grpRight);
        }

        /// <summary>
        /// Builds the HD05 text tab with the same two-group layout as ND30 but without size boxes,
        /// since HD05 sizes live only on the font-size tab. The multiline boxes accept Enter as a
        /// line break.
        /// </summary>
        private void BuildTabHD05(TabPage tp)
        {
            tp.BackColor = Color.White;

            // Panel Trái
            GroupBox grpLeft = new GroupBox
            {
                Text = " 1. Cơ quan Đảng && Địa danh Cấp 5 (Đảng 05) ",
                Font = new Font("Segoe UI", 9.5F, FontStyle.Bold),
                Location = new Point(12, 10),
                Size = new Size(440, 465),
                ForeColor = Color.FromArgb(160, 20, 20)
            };

            // Cơ quan Đảng cấp trên
            Label lblParentELan = new Label { Text = "Cơ quan Đảng cấp trên:", Location = new Point(15, 22), AutoSize = true, Font = new Font("Segoe UI", 9.0f, FontStyle.Bold), ForeColor = Color.Black };
            // Multiline parent agency. Unlike ND30, LoadCurrentConfig fills it with a two-line
            // sample only when the stored value is null.
            txtHD05_Parent = new TextBox { Location = new Point(15, 42), Size = new Size(410, 44), Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical, Font = new Font("Segoe UI", 9.5f) };
            Label lblParentNote = new Label { Text = "💡 Bấm Enter xuống dòng chủ động nếu tên dài (vd: ĐẢNG BỘ CƠ QUAN CHỦ QUẢN [Enter] MẪU B). Không đậm.", Location = new Point(15, 88), Size = new Size(410, 30), ForeColor = Color.DimGray, Font = new Font("Segoe UI", 8.25f, FontStyle.Italic) };

            Label lblAgencyELan = new Label { Text = "Cơ quan Đảng ban hành trực tiếp (in đậm):", Location = new Point(15, 122), AutoSize = true, Font = new Font("Segoe UI", 9.0f, FontStyle.Bold), ForeColor = Color.Black };
            txtHD05_Agency = new TextBox { Location = new Point(15, 142), Size = new Size(410, 44), Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical, Font = new Font("Segoe UI", 9.5f) };
            Label lblAgencyNote = new Label { Text = "💡 Vd: ĐẢNG ỦY ĐƠN VỊ MẪU A hoặc CHI BỘ... (IN HOA, ĐỨNG, ĐẬM). Bấm Enter xuống dòng theo ý muốn.", Location = new Point(15, 188), Size = new Size(410, 20), ForeColor = Color.DimGray, Font = new Font("Segoe UI", 8.25f, FontStyle.Italic) };

            // Địa danh & Ký hiệu số VB
            Label lblLoc = new Label { Text = "Địa danh:", Location = new Point(15, 212), AutoSize = true, Font = new Font("Segoe UI", 9.0f, FontStyle.Bold), ForeColor = Color.Black };
            txtHD05_Location = new TextBox { Location = new Point(15, 232), Size = new Size(195, 25), Font = new Font("Segoe UI", 9.5f) };
            Label lblCodePrefix = new Label { Text = "Ký hiệu số VB Đảng:", Location = new Point(220, 212), AutoSize = true, Font = new Font("Segoe UI", 9.0f, FontStyle.Bold), ForeColor = Color.Black };
            // Any "Số:" prefix typed here loses its colon on save, for example "Số: 12-CV/ĐU"
            // becomes "Số 12-CV/ĐU".
            txtHD05_Code = new TextBox { Location = new Point(220, 232), Size = new Size(205, 25), Font = new Font("Segoe UI", 9.5f) };
            Label lblLocCodeNote = new Label { Text = "💡 Vd: Địa danh A  |  Số       -CV/ĐU (hoặc -NQ/CB)", Location = new Point(15, 260), Size = new Size(410, 18), ForeColor = Color.DimGray, Font = new Font("Segoe UI", 8.25f, FontStyle.Italic) };

            // Trích yếu
            Label lblSubject = new Label { Text = "Trích yếu nội dung văn bản Đảng:", Location = new Point(15, 282), AutoSize = true, Font = new Font("Segoe UI", 9.0f, FontStyle.Bold), ForeColor = Color.Black };
            txtHD05_Subject = new TextBox { Location = new Point(15, 302), Size = new Size(410, 64), Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical, Font = new Font("Segoe UI", 9.5f) };
            Label lblSubNote = new Label { Text = "💡 Vd: V/v triển khai công tác Đảng năm 2026 (12pt nghiêng)", Location = new Point(15, 370), Size = new Size(410, 32), ForeColor = Color.DimGray, Font = new Font("Segoe UI", 8.25f, FontStyle.Italic) };

            grpLeft.Controls.Add(lblParentELan);
            grpLeft.Controls.Add(txtHD05_Parent);
            grpLeft.Controls.Add(lblParentNote);
            grpLeft.Controls.Add(lblAgencyELan);
            grpLeft.Controls.Add(txtHD05_Agency);
            grpLeft.Controls.Add(lblAgencyNote);
            grpLeft.Controls.Add(lblLoc);
            grpLeft.Controls.Add(txtHD05_Location);
            grpLeft.Controls.Add(lblCodePrefix);
            grpLeft.Controls.Add(txtHD05_Code);
            grpLeft.Controls.Add(lblLocCodeNote);
            grpLeft.Controls.Add(lblSubject);
            grpLeft.Controls.Add(txtHD05_Subject);
            grpLeft.Controls.Add(lblSubNote);

            tp.Controls.Add(grpLeft);

            // Panel Phải
            GroupBox grpRight = new GroupBox
            {
                Text = " 2. Chức danh ký Đảng && Nơi nhận (Đảng 05) ",
                Font = new Font("Segoe UI", 9.5F, FontStyle.Bold),
                Location = new Point(462, 10),
                Size = new Size(440, 465),
                ForeColor = Color.FromArgb(160, 20, 20)
            };

            // Chức danh người ký Đảng
            Label lblSigTitle = new Label { Text = "Chức vụ người ký Đảng:", Location = new Point(15, 18), AutoSize = true, Font = new Font("Segoe UI", 9.0f, FontStyle.Bold), ForeColor = Color.Black };
            txtHD05_SigTitle = new TextBox { Location = new Point(15, 38), Size = new Size(410, 44), Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical, Font = new Font("Segoe UI", 9.5f) };
            // The hint uses CRLF inside the label text to break over two lines.
            Label lblSigTitleNote = new Label { Text = "💡 Có T/M, K/T, T/L (in đậm) -> chức vụ dòng 2 KHÔNG in đậm.\r\n   Ký trực tiếp: in đậm cả chức vụ. Có 'kiêm': viết chữ thường, không đậm.", Location = new Point(15, 84), Size = new Size(410, 32), ForeColor = Color.DimGray, Font = new Font("Segoe UI", 8.25f, FontStyle.Italic) };

            // Tên người ký Đảng
            Label lblSigName = new Label { Text = "Họ và tên người ký Đảng:", Location = new Point(15, 120), AutoSize = true, Font = new Font("Segoe UI", 9.0f, FontStyle.Bold), ForeColor = Color.Black };
            txtHD05_SigName = new TextBox { Location = new Point(15, 140), Size = new Size(410, 24), Font = new Font("Segoe UI", 9.5f) };
            Label lblSigNameNote = new Label { Text = "💡 Vd: Đào Văn A (14pt, chữ thường đứng đậm)", Location = new Point(15, 166), Size = new Size(410, 18), ForeColor = Color.DimGray, Font = new Font("Segoe UI", 8.25f, FontStyle.Italic) };

            // Nơi nhận Đảng
            Label lblRecNoi = new Label { Text = "Danh sách Nơi nhận Đảng:", Location = new Point(15, 188), AutoSize = true, Font = new Font("Segoe UI", 9.0f, FontStyle.Bold), ForeColor = Color.Black };
            // Recipients get the "Lưu:" to "Lưu " rewrite on save, and the box is updated to
            // match.
            txtHD05_Recipients = new TextBox { Location = new Point(15, 208), Size = new Size(410, 160), Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical, Font = new Font("Segoe UI", 9.5f) };
            Label lblRecNote = new Label { Text = "💡 Vd: (Lưu ý: từ Lưu KHÔNG có dấu hai chấm :)\r\n- Ban Thường vụ Đảng ủy cấp trên (để b/c);\r\n- Các chi bộ trực thuộc;\r\n- Lưu VP ĐU.", Location = new Point(15, 372), Size = new Size(410, 60), ForeColor = Color.DimGray, Font = new Font("Segoe UI", 8.25f, FontStyle.Italic) };

            grpRight.Controls.Add(lblSigTitle);
            grpRight.Controls.Add(txtHD05_SigTitle);
            grpRight.Controls.Add(lblSigTitleNote);
            grpRight.Controls.Add(lblSigName);
            grpRight.Controls.Add(txtHD05_SigName);
            grpRight.Controls.Add(lblSigNameNote);
            grpRight.Controls.Add(lblRecNoi);
            grpRight.Controls.Add(txtHD05_Recipients);
            grpRight.Controls.Add(lblRecNote);

            tp.Controls.Add(grpRight);
        }

        /// <summary>
        /// Builds the exceptions tab: a semicolon-separated list of words allowed in italic, one of
        /// words allowed in bold, and a check box for keeping them during automatic fixing. The
        /// boxes start from UserConfig values here, and LoadCurrentConfig assigns the same values
        /// again. The text is stored trimmed but is not split or validated in this form.
        /// </summary>
        private void BuildTabCustomStyle(TabPage tp)
        {
            tp.BackColor = Color.White;

            GroupBox grpItalic = new GroupBox
            {
                Text = " 1. Danh sách từ khóa / ký hiệu ĐƯỢC PHÉP IN NGHIÊNG (Ngoại lệ thể thức) ",
                Font = new Font("Segoe UI", 9.5F, FontStyle.Bold),
                Location = new Point(12, 10),
                Size = new Size(890, 195),
                ForeColor = Color.FromArgb(16, 54, 115)
            };

            Label lblIHint = new Label { Text = "Hệ thống sẽ KHÔNG báo lỗi thể thức khi gặp các từ khóa/ký hiệu này được in nghiêng trong căn cứ, trích yếu hoặc nội dung văn bản.\n(Đặc biệt: Chữ NPC trong EVNNPC theo Quy chế 739 EVN. Các từ phân tách nhau bằng dấu chấm phẩy ';'):",
                Font = new Font("Segoe UI", 9F, FontStyle.Regular), ForeColor = Color.FromArgb(60, 60, 60), Location = new Point(15, 24), Size = new Size(860, 36) };

            // Not AcceptsReturn, so Enter here triggers the dialog's save button.
            txtItalicKeywords = new TextBox
            {
                Location = new Point(15, 65),
                Size = new Size(860, 75),
                Multiline = true,
                ScrollBars = ScrollBars.Vertical,
                Font = new Font("Segoe UI", 9.5F),
                Text = UserConfig.CustomItalicKeywords
            };

            btnPresetItalicEVN = new Button
            {
                Text = "🔄 Điền danh sách ngoại lệ chuẩn EVN (NPC; NPT; CPC; SPC; HANOI; HCMC...)",
                Size = new Size(520, 32),
                Location = new Point(15, 148),
                BackColor = Color.FromArgb(240, 245, 255),
                ForeColor = Color.FromArgb(16, 54, 115),
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9F, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            btnPresetItalicEVN.FlatAppearance.BorderColor = Color.FromArgb(180, 205, 240);
            // Overwrites the italic list with a fixed preset. It is stored only on save or
            // restore-defaults.
            btnPresetItalicEVN.Click += (s, e) => {
                txtItalicKeywords.Text = "NPC; NPT; CPC; SPC; HANOI; HCMC; GENCO; GENCO1; GENCO2; GENCO3; ICT";
            };

            grpItalic.Controls.Add(lblIHint);
            grpItalic.Controls.Add(txtItalicKeywords);
            grpItalic.Controls.Add(btnPresetItalicEVN);
            tp.Controls.Add(grpItalic);

            GroupBox grpBold = new GroupBox
            {
                Text = " 2. Danh sách từ khóa ĐƯỢC PHÉP / BẢO TOÀN IN ĐẬM (Ngoại lệ thể thức) ",
                Font = new Font("Segoe UI", 9.5F, FontStyle.Bold),
                Location = new Point(12, 215),
                Size = new Size(890, 195),
                ForeColor = Color.FromArgb(16, 54, 115)
            };

            Label lblBHint = new Label { Text = "Các từ khóa này được phép in đậm trong nội dung văn bản (Phân tách nhau bằng dấu chấm phẩy ';'):",
                Font = new Font("Segoe UI", 9F, FontStyle.Regular), ForeColor = Color.FromArgb(60, 60, 60), Location = new Point(15, 24), Size = new Size(860, 20) };

            txtBoldKeywords = new TextBox
            {
                Location = new Point(15, 50),
                Size = new Size(860, 90),
                Multiline = true,
                ScrollBars = ScrollBars.Vertical,
                Font = new Font("Segoe UI", 9.5F),
                Text = UserConfig.CustomBoldKeywords
            };

            btnPresetBoldDefault = new Button
            {
                Text = "🔄 Xóa trống danh sách in đậm (Không ép in đậm mặc định)",
                Size = new Size(450, 32),
                Location = new Point(15, 148),
                BackColor = Color.FromArgb(240, 245, 255),
                ForeColor = Color.FromArgb(16, 54, 115),
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9F, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            btnPresetBoldDefault.FlatAppearance.BorderColor = Color.FromArgb(180, 205, 240);
            // Empties the bold list; stored on save.
            btnPresetBoldDefault.Click += (s, e) => {
                txtBoldKeywords.Text = "";
            };

            grpBold.Controls.Add(lblBHint);
            grpBold.Controls.Add(txtBoldKeywords);
            grpBold.Controls.Add(btnPresetBoldDefault);
            tp.Controls.Add(grpBold);

            // Starts from the stored option. Restore-defaults sets it to true.
            chkAllowCustomKeywords = new CheckBox
            {
                Text = "Tự động bảo toàn các từ khóa nghiêng/đậm ngoại lệ trên khi thực hiện Sửa Lỗi Thể Thức",
                Location = new Point(20, 422),
                Size = new Size(860, 26),
                Font = new Font("Segoe UI", 9.5F, FontStyle.Bold),
                ForeColor = Color.FromArgb(16, 110, 190),
                Checked = UserConfig.AllowCustomKeywordsInContent
            };
            tp.Controls.Add(chkAllowCustomKeywords);
        }

        // --- 4. Logic Load & Save ---
        private void LoadCurrentConfig()
        {
            // Copies stored settings into every control, tab by tab, after EnsureLoaded(force:
            // false). Empty stored texts fall back to sample texts. Numbers are assigned directly,
            // so a value outside a box's range throws and stops the rest of the load, which the
            // constructor then reports. At the end, when HD05 is active and at least four tabs
            // exist, index 3, the HD05 text tab, is selected.
            UserConfig.EnsureLoaded(force: false);

            // Load Tab 1
            rbND30.Checked = !UserConfig.IsDangStandard;
            // Setting rbND30 first can fire RbStandard_CheckedChanged while rbDang is still false,
            // briefly loading the ND30 margins. This line then fires it again and applies the HD05
            // preset and notice. The branch below repeats that state, and since the preset values
            // already match, no ValueChanged clears the notice.
            rbDang.Checked = UserConfig.IsDangStandard;

            if (UserConfig.IsDangStandard)
            {
                if (grpMargins != null) grpMargins.Text = " 2. Khoảng cách căn lề trang (Cố định bắt buộc theo Hướng dẫn số 05-HD/VPTW ngày 27/5/2026) ";
                ApplyPreset(2.0f, 2.0f, 3.0f, 1.5f);
                SetMarginControlsEnabled(false);
                noteRight.Text = "Cố định bắt buộc: 1.5 cm";
            }
            else
            {
                if (grpMargins != null) grpMargins.Text = " 2. Khoảng cách căn lề trang (cm - Cho phép tùy chỉnh theo Nghị định 30) ";
                SetMarginControlsEnabled(true);
                noteRight.Text = "Quy định NĐ 30: 1.5 đến 2.0 cm";
                // Stored margins outside 0–10 cm throw here.
                numTop.Value = (decimal)UserConfig.TopMarginCm;
                numBottom.Value = (decimal)UserConfig.BottomMarginCm;
                numLeft.Value = (decimal)UserConfig.LeftMarginCm;
                numRight.Value = (decimal)UserConfig.RightMarginCm;
            }

            // The tolerance line below must lie in 0–100.
            chkKiemTraDuongKe.Checked = UserConfig.KiemTraDuongKe;
            numSaiSoDuongKe.Value = UserConfig.DuongKeSaiSoPercent;
            // Set explicitly because the check box's handler runs only when Checked actually
            // changes, which it may not do here.
            numSaiSoDuongKe.Enabled = chkKiemTraDuongKe.Checked;
            // A stored size of zero or less falls back to 13 pt. Any other value must be within
            // 8–24.
            numPageNumberSize.Value = (decimal)(UserConfig.PageNumberFontSize > 0f ? UserConfig.PageNumberFontSize : 13.0f);

            // Load Tab 2
            // Chuẩn hóa mọi kiểu xuống dòng ('\r', '\n', '\r\n') về '\r\n' để TextBox nhiều dòng hiển thị đúng.
            txtND30_Parent.Text = (UserConfig.CustomParentAgency_ND30 ?? "").Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "\r\n");
            // Unlike the parent agency, an empty issuing agency is replaced by a sample.
            txtND30_Agency.Text = string.IsNullOrEmpty(UserConfig.CustomAgencyName_ND30) ? "ĐƠN VỊ MẪU A" : UserConfig.CustomAgencyName_ND30.Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "\r\n");
            txtND30_Location.Text = string.IsNullOrEmpty(UserConfig.CustomLocation_ND30) ? "Địa danh A" : UserConfig.CustomLocation_ND30;
            txtND30_Code.Text = string.IsNullOrEmpty(UserConfig.CustomCodePrefix_ND30) ? "Số:       /DALNELOR-KT" : UserConfig.CustomCodePrefix_ND30;
            txtND30_Subject.Text = string.IsNullOrEmpty(UserConfig.CustomSubject_ND30) ? "V/v góp ý dự thảo yêu cầu kỹ thuật" : UserConfig.CustomSubject_ND30;
            txtND30_SigTitle.Text = string.IsNullOrEmpty(UserConfig.CustomSignerTitle_ND30) ? "GIÁM ĐỐC" : UserConfig.CustomSignerTitle_ND30.Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "\r\n");
            string nd30Name = UserConfig.CustomSignerName_ND30;
            // Besides empty, the stored name is replaced by the default sample when it equals
            // either of two fixed sample names.
            if (string.IsNullOrEmpty(nd30Name) || nd30Name == "Nguyễn Văn B" || nd30Name == "Lê Thị C")
                nd30Name = "Đào Văn A";
            txtND30_SigName.Text = nd30Name;
            // An empty stored list falls back to a five-line sample that starts with the "Nơi
            // nhận:" title.
            txtND30_Recipients.Text = string.IsNullOrEmpty(UserConfig.CustomRecipients_ND30) ? "Nơi nhận:\r\n- Như trên;\r\n- Giám đốc Công ty (để b/c);\r\n- Các Phó Giám đốc Công ty (để p/h c/đ);\r\n- Lưu: VT, KT." : UserConfig.CustomRecipients_ND30.Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "\r\n");

            // Load Tab 3
            txtHD05_Parent.Text = (UserConfig.CustomParentAgency_HD05 ?? "ĐẢNG BỘ CƠ QUAN CHỦ QUẢN\r\nMẪU B").Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "\r\n");
            // The line above defaults the HD05 parent only when the stored value is null, so an
            // empty string stays empty. This agency field also defaults when empty.
            txtHD05_Agency.Text = string.IsNullOrEmpty(UserConfig.CustomAgencyName_HD05) ? "ĐẢNG ỦY ĐƠN VỊ MẪU A" : UserConfig.CustomAgencyName_HD05.Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "\r\n");
            txtHD05_Location.Text = string.IsNullOrEmpty(UserConfig.CustomLocation_HD05) ? "Địa danh A" : UserConfig.CustomLocation_HD05;
            string loadedCode05 = string.IsNullOrEmpty(UserConfig.CustomCodePrefix_HD05) ? "Số       -CV/ĐU" : UserConfig.CustomCodePrefix_HD05;
            // A leading "Số:", in any case, becomes "Số": "Số: 12-CV/ĐU" turns into "Số 12-CV/ĐU".
            // Substring(3) drops the three characters the prefix matched.
            if (loadedCode05.StartsWith("Số:", StringComparison.OrdinalIgnoreCase))
                loadedCode05 = "Số" + loadedCode05.Substring(3);
            txtHD05_Code.Text = loadedCode05;
            txtHD05_Subject.Text = string.IsNullOrEmpty(UserConfig.CustomSubject_HD05) ? "V/v triển khai công tác Đảng" : UserConfig.CustomSubject_HD05;
            txtHD05_SigTitle.Text = string.IsNullOrEmpty(UserConfig.CustomSignerTitle_HD05) ? "T/M BAN THƯỜNG VỤ\r\nBÍ THƯ" : UserConfig.CustomSignerTitle_HD05.Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "\r\n");
            string hd05Name = UserConfig.CustomSignerName_HD05;
            if (string.IsNullOrEmpty(hd05Name) || hd05Name == "Nguyễn Văn B" || hd05Name == "Lê Thị C")
                hd05Name = "Đào Văn A";
            txtHD05_SigName.Text = hd05Name;
            string hd05Rec = string.IsNullOrEmpty(UserConfig.CustomRecipients_HD05) ? "Nơi nhận:\r\n- Ban Thường vụ Đảng ủy cấp trên (để b/c);\r\n- Các chi bộ trực thuộc;\r\n- Lưu VP ĐU." : UserConfig.CustomRecipients_HD05.Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "\r\n");
            // Only text containing "Lưu:" written exactly is rewritten. The regex replaces "Lưu",
            // optional spaces, the colon and the following spaces with "Lưu ", so "- Lưu: VP ĐU."
            // becomes "- Lưu VP ĐU.". BtnSave_Click applies the same regex.
            if (hd05Rec.Contains("Lưu:"))
                hd05Rec = System.Text.RegularExpressions.Regex.Replace(hd05Rec, @"\bLưu\s*:\s*", "Lưu ");
            txtHD05_Recipients.Text = hd05Rec;

            // Load Font Sizes ND30
            numND30_QuocHieu.Value = (decimal)UserConfig.FontSize_ND30_QuocHieu;
            // Each stored size must lie within 8–24 or the assignment throws. Setting the five
            // mirrored boxes here already updates their copies on the ND30 tab.
            numND30_TieuNgu.Value = (decimal)UserConfig.FontSize_ND30_TieuNgu;
            numND30_ParentAgency.Value = (decimal)UserConfig.FontSize_ND30_ParentAgency;
            numND30_AgencyName.Value = (decimal)UserConfig.FontSize_ND30_AgencyName;
            numND30_Code.Value = (decimal)UserConfig.FontSize_ND30_Code;
            numND30_LocationDate.Value = (decimal)UserConfig.FontSize_ND30_LocationDate;
            numND30_Subject.Value = (decimal)UserConfig.FontSize_ND30_Subject;
            numND30_Body.Value = (decimal)UserConfig.FontSize_ND30_Body;
            numND30_RecTitle.Value = (decimal)UserConfig.FontSize_ND30_RecTitle;
            numND30_RecContent.Value = (decimal)UserConfig.FontSize_ND30_RecContent;
            numND30_SignerTitle.Value = (decimal)UserConfig.FontSize_ND30_SignerTitle;
            numND30_SignerName.Value = (decimal)UserConfig.FontSize_ND30_SignerName;
            numND30_QuyetDinh.Value = (decimal)UserConfig.FontSize_ND30_QuyetDinh;
            numND30_QuyetDinhAgency.Value = (decimal)UserConfig.FontSize_ND30_QuyetDinhAgency;

            // Load Tùy chỉnh Cỡ chữ tab NĐ30
            if (numND30_SigTitle_Tab3 != null) numND30_SigTitle_Tab3.Value = (decimal)UserConfig.FontSize_ND30_SignerTitle;
            // These boxes already follow the originals through the sync handlers, so assigning the
            // same value raises no further event.
            if (numND30_SigName_Tab3 != null) numND30_SigName_Tab3.Value = (decimal)UserConfig.FontSize_ND30_SignerName;
            if (numND30_Body_Tab3 != null) numND30_Body_Tab3.Value = (decimal)UserConfig.FontSize_ND30_Body;
            if (numND30_QuyetDinh_Tab3 != null) numND30_QuyetDinh_Tab3.Value = (decimal)UserConfig.FontSize_ND30_QuyetDinh;
            if (numND30_QDAgency_Tab3 != null) numND30_QDAgency_Tab3.Value = (decimal)UserConfig.FontSize_ND30_QuyetDinhAgency;

            // Load Font Sizes Đảng 05
            numHD05_TieuDeDang.Value = (decimal)UserConfig.FontSize_HD05_TieuDeDang;
            // HD05 sizes have no mirrors. The same 8–24 range applies.
            numHD05_ParentParty.Value = (decimal)UserConfig.FontSize_HD05_ParentParty;
            numHD05_PartyAgency.Value = (decimal)UserConfig.FontSize_HD05_PartyAgency;
            numHD05_Code.Value = (decimal)UserConfig.FontSize_HD05_Code;
            numHD05_LocationDate.Value = (decimal)UserConfig.FontSize_HD05_LocationDate;
            numHD05_Subject.Value = (decimal)UserConfig.FontSize_HD05_Subject;
            numHD05_Body.Value = (decimal)UserConfig.FontSize_HD05_Body;
            numHD05_RecTitle.Value = (decimal)UserConfig.FontSize_HD05_RecTitle;
            numHD05_RecContent.Value = (decimal)UserConfig.FontSize_HD05_RecContent;
            numHD05_SignerTitle.Value = (decimal)UserConfig.FontSize_HD05_SignerTitle;
            numHD05_SignerName.Value = (decimal)UserConfig.FontSize_HD05_SignerName;

            // Load Tab Từ điển Chuyên ngành
            try
            {
                // The working list becomes whatever CustomKeywordManager.Items returns. Any
                // failure in this block is ignored, leaving the tab empty or partly filled without
                // a message.
                _localKeywords = CustomKeywordManager.Items;
                RefreshKeywordGrid();
            }
            catch
            {
            }

            // Load Custom Bold & Italic
            txtItalicKeywords.Text = UserConfig.CustomItalicKeywords;
            // Repeats what BuildTabCustomStyle set, so the values reflect EnsureLoaded above.
            txtBoldKeywords.Text = UserConfig.CustomBoldKeywords;
            chkAllowCustomKeywords.Checked = UserConfig.AllowCustomKeywordsInContent;

            // Nếu đang Đảng thì tự động chuyển sang tab Đảng 05
            if (UserConfig.IsDangStandard && tabControl.TabPages.Count >= 4)
                tabControl.SelectedIndex = 3; // Tab Đảng 05 là index 3
        }

        /// <summary>
        /// Writes every tab back in a fixed order: rule set, margins and line check, page-number
        /// size, ND30 and HD05 texts, both size sets, the dictionary, and the italic/bold lists. It
        /// then calls UserConfig.Reload, shows a summary, and closes with DialogResult.OK. Each
        /// save step writes on its own, so if one throws, the message box reports it, the groups
        /// already written stay written, and the dialog stays open.
        /// </summary>
        private void BtnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // The rule set and margins are first assigned to UserConfig properties, then
                // stored by SaveStandard and SaveMargins below.
                UserConfig.CurrentStandard = rbDang.Checked ? RuleStandard.HD05_Dang : RuleStandard.ND30;
                // Under HD05 the locked boxes hold 2/2/3/1.5, so those are the margins stored in
                // that case.
                UserConfig.TopMarginCm = (float)numTop.Value;
                UserConfig.BottomMarginCm = (float)numBottom.Value;
                UserConfig.LeftMarginCm = (float)numLeft.Value;
                UserConfig.RightMarginCm = (float)numRight.Value;
                UserConfig.KiemTraDuongKe = chkKiemTraDuongKe.Checked;
                // The tolerance is cast from decimal to int.
                UserConfig.DuongKeSaiSoPercent = (int)numSaiSoDuongKe.Value;

                UserConfig.SaveStandard();
                UserConfig.SaveMargins();
                // In the ND30 call that follows, every text is trimmed except the recipients,
                // which are passed as typed. The multiline texts keep their CRLF breaks.
                UserConfig.SavePageNumberFontSize((float)numPageNumberSize.Value);

                // Save 2 sets of custom Livetext info separately
                // ND30
                UserConfig.SaveCustomSettings_ND30(
                    txtND30_Parent.Text.Trim(),
                    txtND30_Agency.Text.Trim(),
                    txtND30_Code.Text.Trim(),
                    txtND30_Subject.Text.Trim(),
                    txtND30_Location.Text.Trim(),
                    txtND30_SigTitle.Text.Trim(),
                    txtND30_SigName.Text.Trim(),
                    txtND30_Recipients.Text
                );

                // HD05 (Livetext Đảng)
                string loadedCode05Save = txtHD05_Code.Text.Trim();
                // Same "Số:" rule as on load, so the stored HD05 code never starts with "Số:" in
                // any letter case.
                if (loadedCode05Save.StartsWith("Số:", StringComparison.OrdinalIgnoreCase))
                    loadedCode05Save = "Số" + loadedCode05Save.Substring(3);
                // Recipients go through the "Lưu:" regex before storing, and the text box then
                // gets the same rewrite so it matches what was stored. The size sets saved after
                // this are read from the font-size tab, whose ND30 boxes the mirrors keep equal to
                // the ND30 tab.
                UserConfig.SaveCustomSettings_HD05(
                    txtHD05_Parent.Text.Trim(),
                    txtHD05_Agency.Text.Trim(),
                    loadedCode05Save,
                    txtHD05_Subject.Text.Trim(),
                    txtHD05_Location.Text.Trim(),
                    txtHD05_SigTitle.Text.Trim(),
                    txtHD05_SigName.Text.Trim(),
                    System.Text.RegularExpressions.Regex.Replace(txtHD05_Recipients.Text, @"\bLưu\s*:\s*", "Lưu ")
                );

                // Chuẩn hóa dấu Lưu ngay trên giao diện
                txtHD05_Recipients.Text = System.Text.RegularExpressions.Regex.Replace(txtHD05_Recipients.Text, @"\bLưu\s*:\s*", "Lưu ");

                // Save Font Sizes ND30 (Sử dụng giá trị từ tab Cỡ chữ)
                UserConfig.SaveFontSizes_ND30(
                    (float)numND30_QuocHieu.Value,
                    (float)numND30_TieuNgu.Value,
                    (float)numND30_ParentAgency.Value,
                    (float)numND30_AgencyName.Value,
                    (float)numND30_Code.Value,
                    (float)numND30_LocationDate.Value,
                    (float)numND30_Subject.Value,
                    (float)numND30_Body.Value,
                    (float)numND30_RecTitle.Value,
                    (float)numND30_RecContent.Value,
                    (float)numND30_SignerTitle.Value,
                    (float)numND30_SignerName.Value,
                    (float)numND30_QuyetDinh.Value,
                    (float)numND30_QuyetDinhAgency.Value
                );

                // Save Font Sizes HD05 (Đảng 05)
                UserConfig.SaveFontSizes_HD05(
                    (float)numHD05_TieuDeDang.Value,
                    (float)numHD05_ParentParty.Value,
                    (float)numHD05_PartyAgency.Value,
                    (float)numHD05_Code.Value,
                    (float)numHD05_LocationDate.Value,
                    (float)numHD05_Subject.Value,
                    (float)numHD05_Body.Value,
                    (float)numHD05_RecTitle.Value,
                    (float)numHD05_RecContent.Value,
                    (float)numHD05_SignerTitle.Value,
                    (float)numHD05_SignerName.Value
                );

                // Lưu dữ liệu vào Từ điển Chuyên ngành
                // The dictionary is saved from the working list, including unsaved adds, edits
                // and resets made on its tab. A failed write reaches the catch below, so the
                // dialog stays open and says so.
                CustomKeywordManager.SetItems(_localKeywords);
                // Runs after SetItems, so the write receives the working list rather than the
                // manager's previous items.
                CustomKeywordManager.Save();

                // Save Custom Italic & Bold
                UserConfig.SaveCustomKeywords(
                    txtItalicKeywords.Text.Trim(),
                    txtBoldKeywords.Text.Trim(),
                    chkAllowCustomKeywords.Checked
                );

                // Reload lại bộ nhớ cache tĩnh để Soát lỗi / Sửa lỗi nhận ngay quy tắc vừa chọn
                UserConfig.Reload();

                // The summary reads margins and StandardDisplayName back from UserConfig after
                // Reload, so it shows what was actually stored.
                string msg = string.Format(
                    "Đã lưu toàn bộ Cấu hình cá nhân thành công!\n\n" +
                    "• Căn lề trang cá nhân: Trên {0:F1}cm - Dưới {1:F1}cm - Trái {2:F1}cm - Phải {3:F1}cm\n" +
                    "• Bộ quy chuẩn: {4}\n\n" +
                    "Hệ thống sẽ ưu tiên tuyệt đối Cấu hình cá nhân này khi Soát lỗi & Sửa lỗi thể thức.",
                    UserConfig.TopMarginCm, UserConfig.BottomMarginCm, UserConfig.LeftMarginCm, UserConfig.RightMarginCm,
                    UserConfig.StandardDisplayName
                );
                MessageBox.Show(msg, "RALNEZO Word - Cấu hình cá nhân", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // DialogResult is set before Close, so the caller sees OK. This is the only path
                // in this form that sets OK.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                // Shows only the message, without the stack trace the constructor adds.
                MessageBox.Show("Lỗi khi lưu cấu hình: " + ex.Message, "Lỗi", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// After confirmation, resets the controls and immediately stores the page-number size, the
        /// ND30 and HD05 texts, both size sets, the dictionary and the italic/bold lists. The rule
        /// set, margins and line-check options are reset only in the controls and reach storage
        /// only if the user then saves. The dialog stays open afterwards.
        /// </summary>
        private void BtnDefault_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Bạn có chắc chắn muốn khôi phục toàn bộ cấu hình cá nhân hóa & cỡ chữ về giá trị mặc định ban đầu?",
                "Xác nhận khôi phục", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // 1. Khôi phục Căn lề & Quy chuẩn
                rbND30.Checked = true;
                // Runs after rbND30 is checked, because that change can fire
                // RbStandard_CheckedChanged, which reloads the stored margins; applying the preset
                // afterwards leaves 2/2/3/2 in the boxes. If ND30 was already checked no event
                // fires, and the preset applies either way.
                ApplyPreset(2.0f, 2.0f, 3.0f, 2.0f);
                chkKiemTraDuongKe.Checked = false;
                numSaiSoDuongKe.Value = 0m;
                numPageNumberSize.Value = 13.0m;
                // Stored at once, unlike the rule set and margins above.
                UserConfig.SavePageNumberFontSize(13.0f);

                // 2. Khôi phục ND 30
                txtND30_Parent.Text = "CƠ QUAN CHỦ QUẢN\r\nMẪU B";
                // The line above restores a two-line sample parent, whereas LoadCurrentConfig
                // treats an empty stored parent as having no parent line.
                txtND30_Agency.Text = "ĐƠN VỊ MẪU A";
                txtND30_Location.Text = "Địa danh A";
                txtND30_Code.Text = "Số:       /DALNELOR-KT";
                txtND30_Subject.Text = "V/v góp ý dự thảo yêu cầu kỹ thuật";
                txtND30_SigTitle.Text = "GIÁM ĐỐC";
                txtND30_SigName.Text = "Đào Văn A";
                txtND30_Recipients.Text = "Nơi nhận:\r\n- Như trên;\r\n- Giám đốc Công ty (để b/c);\r\n- Các Phó Giám đốc Công ty (để p/h c/đ);\r\n- Lưu: VT, KT.";

                // Stores the same literals just written to the boxes. The recipients are read back
                // from the box just set.
                UserConfig.SaveCustomSettings_ND30(
                    "CƠ QUAN CHỦ QUẢN\r\nMẪU B",
                    "ĐƠN VỊ MẪU A",
                    "Số:       /DALNELOR-KT",
                    "V/v góp ý dự thảo yêu cầu kỹ thuật",
                    "Địa danh A",
                    "GIÁM ĐỐC",
                    "Đào Văn A",
                    txtND30_Recipients.Text
                );

                // 3. Khôi phục Đảng 05
                txtHD05_Parent.Text = "ĐẢNG BỘ CƠ QUAN CHỦ QUẢN\r\nMẪU B";
                txtHD05_Agency.Text = "ĐẢNG ỦY ĐƠN VỊ MẪU A";
                txtHD05_Location.Text = "Địa danh A";
                // The default HD05 code already lacks the colon after "Số".
                txtHD05_Code.Text = "Số       -CV/ĐU";
                txtHD05_Subject.Text = "V/v triển khai công tác Đảng";
                txtHD05_SigTitle.Text = "T/M BAN THƯỜNG VỤ\r\nBÍ THƯ";
                txtHD05_SigName.Text = "Đào Văn A";
                txtHD05_Recipients.Text = "Nơi nhận:\r\n- Ban Thường vụ Đảng ủy cấp trên (để b/c);\r\n- Các chi bộ trực thuộc;\r\n- Lưu VP ĐU.";

                // The HD05 defaults are stored the same way, with the recipients read back from
                // the box; the default list already writes "Lưu" without a colon.
                UserConfig.SaveCustomSettings_HD05(
                    "ĐẢNG BỘ CƠ QUAN CHỦ QUẢN\r\nMẪU B",
                    "ĐẢNG ỦY ĐƠN VỊ MẪU A",
                    "Số       -CV/ĐU",
                    "V/v triển khai công tác Đảng",
                    "Địa danh A",
                    "T/M BAN THƯỜNG VỤ\r\nBÍ THƯ",
                    "Đào Văn A",
                    txtHD05_Recipients.Text
                );

                // 4. Khôi phục Cỡ chữ mặc định ban đầu
                UserConfig.ResetFontSizes_ND30();
                // After the stored sizes are reset, the boxes are set to the same numbers
                // BuildTabFontSizes uses as defaults. Setting the five mirrored ND30 boxes already
                // updates their copies, so the explicit *_Tab3 assignments below find equal
                // values.
                UserConfig.ResetFontSizes_HD05();
                numND30_QuocHieu.Value = 12.0m;
                numND30_TieuNgu.Value = 13.0m;
                numND30_ParentAgency.Value = 12.0m;
                numND30_AgencyName.Value = 12.0m;
                numND30_Code.Value = 13.0m;
                numND30_LocationDate.Value = 13.0m;
                numND30_Subject.Value = 12.0m;
                numND30_Body.Value = 14.0m;
                numND30_RecTitle.Value = 12.0m;
                numND30_RecContent.Value = 11.0m;
                numND30_SignerTitle.Value = 14.0m;
                numND30_SignerName.Value = 14.0m;
                numND30_QuyetDinh.Value = 14.0m;
                numND30_QuyetDinhAgency.Value = 14.0m;
                if (numND30_SigTitle_Tab3 != null) numND30_SigTitle_Tab3.Value = 14.0m;
                if (numND30_SigName_Tab3 != null) numND30_SigName_Tab3.Value = 14.0m;
                if (numND30_Body_Tab3 != null) numND30_Body_Tab3.Value = 14.0m;
                if (numND30_QuyetDinh_Tab3 != null) numND30_QuyetDinh_Tab3.Value = 14.0m;
                if (numND30_QDAgency_Tab3 != null) numND30_QDAgency_Tab3.Value = 14.0m;

                // HD05 defaults: 15 pt for the party heading, 12 pt for the subject and the
                // recipient list, 14 pt for the rest.
                numHD05_TieuDeDang.Value = 15.0m;
                numHD05_ParentParty.Value = 14.0m;
                numHD05_PartyAgency.Value = 14.0m;
                numHD05_Code.Value = 14.0m;
                numHD05_LocationDate.Value = 14.0m;
                numHD05_Subject.Value = 12.0m;
                numHD05_Body.Value = 14.0m;
                numHD05_RecTitle.Value = 14.0m;
                numHD05_RecContent.Value = 12.0m;
                numHD05_SignerTitle.Value = 14.0m;
                numHD05_SignerName.Value = 14.0m;

                // 5. Khôi phục Từ điển Chuyên ngành mặc định ban đầu
                try
                {
                    // Unlike the dictionary tab's own reset button, this stores the default
                    // dictionary at once. Any failure in these steps is ignored without notice.
                    _localKeywords = CustomKeywordManager.GetDefaultElectricKeywords();
                    CustomKeywordManager.SetItems(_localKeywords);
                    CustomKeywordManager.Save();
                    RefreshKeywordGrid();
                }
                catch
                {
                }

                // 6. Khôi phục Custom Italic & Bold mặc định
                txtItalicKeywords.Text = "NPC; NPT; CPC; SPC; HANOI; HCMC; GENCO; GENCO1; GENCO2; GENCO3; ICT";
                // Empties the bold list.
                txtBoldKeywords.Text = "";
                chkAllowCustomKeywords.Checked = true;
                // Stores the preset italic list, an empty bold list and the keep-exceptions option
                // switched on.
                UserConfig.SaveCustomKeywords(txtItalicKeywords.Text, txtBoldKeywords.Text, true);

                // The confirmation does not mention that the rule set and margins still need
                // saving.
                MessageBox.Show("Đã khôi phục cài đặt mặc định ban đầu cho cả Nghị định 30 và Đảng 05 (bao gồm cỡ chữ và từ điển chuyên ngành)!", 
                    "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

    }
}
