/*
 * Builds a fixed-size settings dialog with five tabs that edits page-layout values kept by
 * PageSettings and a list of answer entries kept by AnswerStore. The constructor first creates
 * every control and then lets LoadSettings copy stored values into them. That order matters
 * because loading writes straight into the control fields. The answers tab works on an in-memory
 * list that RefreshAnswers draws into a grid after each change made by SaveAnswer, DeleteAnswer or
 * RestoreAnswers. OnSaveClick writes everything back in one pass, while OnResetClick puts defaults
 * into the controls and persists part of them at once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Localization;

namespace App.Formatting
{
    /// <summary>
    /// Almost every control field is assigned inside InitializeLayout or one of the Build methods
    /// it calls, so they stay null until it has run. Handlers such as RefreshAnswers and
    /// OnMarginValueChanged null-check the controls they touch for that reason.
    /// </summary>
    public class SettingsForm : Form
    {
        /// <summary>
        /// Pages are added in a fixed order: work type, font sizes, header texts, alternate header
        /// texts, answers. LoadSettings selects a page by its position (index 3), so reordering the
        /// pages changes which tab it opens.
        /// </summary>
        private TabControl tabControl;
        /// <summary>
        /// Both radios sit in the same group box, so checking one clears the other.
        /// alternateModeRadio.Checked is what OnSaveClick turns into UnitSystem.Imperial, and it is
        /// also what locks the margin inputs.
        /// </summary>
        private RadioButton standardModeRadio;
        private RadioButton alternateModeRadio;

        /// <summary>
        /// Each of these is made by CreateMarginInput with a range of 0.0 to 10.0 and one decimal
        /// place. Assigning a value outside that range throws ArgumentOutOfRangeException, which
        /// matters when LoadSettings copies stored margins in.
        /// </summary>
        private NumericUpDown topMarginInput, bottomMarginInput, leftMarginInput, rightMarginInput;
        /// <summary>
        /// Kept as a field, unlike the other hint labels, because OnWorkTypeChanged and
        /// LoadSettings swap its text between KD() and Ki() as the mode changes.
        /// </summary>
        private Label rightMarginHint;

        /// <summary>
        /// Its caption switches between KI() and Kj() with the mode. The handlers null-check it
        /// before writing.
        /// </summary>
        private GroupBox marginGroup;
        /// <summary>
        /// SetMarginsEnabled enables and disables these together with the four margin inputs, so
        /// they are locked in the alternate mode.
        /// </summary>
        private Button firstPresetButton, secondPresetButton;

        /// <summary>
        /// Controls scaleInput.Enabled through OnBorderCheckedChanged. It is saved with
        /// PageSettings.ShowBorder.
        /// </summary>
        private CheckBox borderCheckBox;

        /// <summary>
        /// Whole numbers from 0 to 100, saved through a cast to int. It stays disabled while
        /// borderCheckBox is clear, but its value is still saved.
        /// </summary>
        private NumericUpDown scaleInput;
        /// <summary>
        /// Range 8 to 24 in steps of 0.5. LoadSettings falls back to 13 when the stored size is
        /// zero or negative.
        /// </summary>
        private NumericUpDown fontSizeInput;

        /// <summary>
        /// Shows KJ() in the alternate mode. OnMarginValueChanged resets it on every margin change,
        /// so any code that sets its text must do so after changing margins.
        /// </summary>
        private Label statusLabel;

        /// <summary>
        /// Twenty-three inputs created by AddFontSizeInput on the font sizes tab: 01 to 12 in the
        /// first group and 13 to 23 in the second. Each accepts 8 to 24. The same numbering is
        /// shared by the PageSettings.ColumnOffsetNN getters, SaveFirstColumnOffsets,
        /// SaveSecondColumnOffsets and the reset values in OnResetClick, so all four places must
        /// change together.
        /// </summary>
        private NumericUpDown offset01Input;
        private NumericUpDown offset02Input;
        private NumericUpDown offset03Input;
        private NumericUpDown offset04Input;
        private NumericUpDown offset05Input;
        private NumericUpDown offset06Input;
        private NumericUpDown offset07Input;
        private NumericUpDown offset08Input;
        private NumericUpDown offset09Input;
        private NumericUpDown offset10Input;
        private NumericUpDown offset11Input;
        private NumericUpDown offset12Input;
        private NumericUpDown offset13Input;
        private NumericUpDown offset14Input;
        private NumericUpDown offset15Input;
        private NumericUpDown offset16Input;
        private NumericUpDown offset17Input;
        private NumericUpDown offset18Input;
        private NumericUpDown offset19Input;
        private NumericUpDown offset20Input;
        private NumericUpDown offset21Input;
        private NumericUpDown offset22Input;
        private NumericUpDown offset23Input;

        /// <summary>
        /// Primary header and footer texts. OnSaveClick passes them to PageSettings.SaveHeaders in
        /// the order: header left, center, right, then footer left, center, right, then page number
        /// format and document title. That order differs from the order of the fields here.
        /// </summary>
        private TextBox headerLeftBox;
        private TextBox headerCenterBox;
        private TextBox footerCenterBox;
        private TextBox headerRightBox;
        private TextBox footerLeftBox;
        private TextBox footerRightBox;
        private TextBox pageNumberFormatBox;
        private TextBox documentTitleBox;
        /// <summary>
        /// The same set for the alternate layout, written through PageSettings.SaveAltHeaders with
        /// the same argument order.
        /// </summary>
        private TextBox altHeaderLeftBox;
        private TextBox altHeaderCenterBox;
        private TextBox altFooterCenterBox;
        private TextBox altHeaderRightBox;
        private TextBox altFooterLeftBox;
        private TextBox altFooterRightBox;
        private TextBox altPageNumberFormatBox;
        private TextBox altDocumentTitleBox;

        /// <summary>
        /// Answers tab controls. The search box and filter combo drive RefreshAnswers, the grid
        /// shows the filtered list, and the title, kind and reference boxes form the edit area that
        /// SaveAnswer reads.
        /// </summary>
        private TextBox answerSearchBox;
        private ComboBox answerFilterCombo;
        private Label answerCountLabel;
        private DataGridView answerGrid;
        private TextBox answerTitleBox;
        private ComboBox answerKindCombo;
        private TextBox answerReferenceBox;
        private Button saveAnswerButton;
        private Button deleteAnswerButton;
        private Button restoreAnswersButton;
        /// <summary>
        /// Footer buttons shared by all tabs. saveButton is the form's AcceptButton and closeButton
        /// its CancelButton.
        /// </summary>
        private Button saveButton;
        private Button resetButton;
        private Button closeButton;

        /// <summary>
        /// Working copy shown in the grid. AnswerStore.Load or AnswerStore.Defaults replaces it as
        /// a whole, and edits stay in memory until OnSaveClick or OnResetClick hands it to
        /// AnswerStore.Store.
        /// </summary>
        private List<AnswerEntry> answers = new List<AnswerEntry>();
        /// <summary>
        /// Set to true only after AnswerStore.Load or AnswerStore.Defaults has returned.
        /// OnSaveClick checks it before writing the list back.
        /// </summary>
        private bool answersLoaded;

        public SettingsForm()
        {
            // Any exception from building or loading is shown with its message and stack trace and
            // then swallowed, so the form still opens. Controls already built stay, and loading
            // stops at the line that threw, leaving later controls at their build-time defaults.
            // For example, a stored standard-mode top margin of 12 makes that Value assignment
            // throw, and the fonts, texts and answers are never loaded.
            try
            {
                InitializeLayout();
                LoadSettings();
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    StringResources.jB() + ex.Message + StringResources.aS() + ex.StackTrace,
                    StringResources.jb(),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sets the window properties, then adds three parts: a colored title header docked to the
        /// top, the tab control built page by page by the Build methods, and a footer docked to the
        /// bottom that holds the three main buttons.
        /// </summary>
        private void InitializeLayout()
        {
            Text = StringResources.jC();
            // With AutoScaleMode.None below, every hard-coded position is in pixels. The 70-pixel
            // header is followed by the tab control from y 78 to 598, and the 55-pixel footer
            // fills y 605 to 660 of this client area.
            ClientSize = new Size(950, 660);
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;

            AutoScaleMode = AutoScaleMode.None;
            // The font family from StringResources.jc() is reused for every control on the form,
            // often in sizes from 8.25 to 12 points.
            Font = new Font(StringResources.jc(), 9.5f, FontStyle.Regular);
            BackColor = Color.White;

            // ——— هدر رنگی بالای فرم
            var header = new Panel
            {
                Dock = DockStyle.Top,
                Height = 70,
                BackColor = Color.FromArgb(16, 110, 190)
            };

            // UseMnemonic is false on both header labels, so an ampersand in the resource text is
            // shown as written instead of marking an access key.
            var titleLabel = new Label
            {
                Text = StringResources.jD(),
                UseMnemonic = false,
                Font = new Font(StringResources.jc(), 12f, FontStyle.Bold),
                ForeColor = Color.White,
                Location = new Point(18, 12),
                AutoSize = true
            };
            var subtitleLabel = new Label
            {
                Text = StringResources.jd(),
                UseMnemonic = false,
                Font = new Font(StringResources.jc(), 9.25f, FontStyle.Regular),
                ForeColor = Color.FromArgb(230, 240, 255),
                Location = new Point(18, 38),
                AutoSize = true
            };
            header.Controls.Add(titleLabel);
            header.Controls.Add(subtitleLabel);

            // The header is added before the tab control and the footer. The tab control uses an
            // absolute Location, so its y of 78 is what keeps it clear of the 70-pixel header.
            Controls.Add(header);

            // ——— تب‌ها (TabControl)
            tabControl = new TabControl
            {
                Location = new Point(15, 78),
                Size = new Size(920, 520),
                Font = new Font(StringResources.jc(), 9.5f, FontStyle.Regular)
            };

            // Each page is built completely before it is added. The control fields the later code
            // relies on are created inside these Build calls.
            var workTypeTab = new TabPage(StringResources.jE());
            BuildWorkTypeTab(workTypeTab);
            tabControl.TabPages.Add(workTypeTab);

            var fontSizesTab = new TabPage(StringResources.je());
            BuildFontSizesTab(fontSizesTab);
            tabControl.TabPages.Add(fontSizesTab);

            var headerTextsTab = new TabPage(StringResources.jF());
            BuildHeaderTextsTab(headerTextsTab);
            tabControl.TabPages.Add(headerTextsTab);

            var altHeaderTextsTab = new TabPage(StringResources.jf());
            BuildAltHeaderTextsTab(altHeaderTextsTab);
            tabControl.TabPages.Add(altHeaderTextsTab);

            var answersTab = new TabPage(StringResources.jG());
            BuildAnswersTab(answersTab);
            tabControl.TabPages.Add(answersTab);

            Controls.Add(tabControl);

            // ——— نوار دکمه‌های پایین فرم (Footer)
            var footer = new Panel
            {
                Dock = DockStyle.Bottom,
                Height = 55,
                BackColor = Color.FromArgb(245, 247, 250)
            };

            // OnSaveClick validates nothing here; it writes every tab back to PageSettings and
            // AnswerStore and closes the form only if no exception escapes.
            saveButton = new Button
            {
                Text = StringResources.jg(),
                Size = new Size(150, 36),
                Location = new Point(480, 9),
                BackColor = Color.FromArgb(40, 140, 30),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font(StringResources.jc(), 9.5f, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            saveButton.FlatAppearance.BorderSize = 0;
            saveButton.Click += OnSaveClick;

            resetButton = new Button
            {
                Text = StringResources.jH(),
                Size = new Size(160, 36),
                Location = new Point(645, 9),
                BackColor = Color.FromArgb(240, 242, 245),
                FlatStyle = FlatStyle.Flat,
                Font = new Font(StringResources.jc(), 9.5f),
                Cursor = Cursors.Hand
            };
            resetButton.FlatAppearance.BorderColor = Color.FromArgb(190, 200, 210);
            resetButton.Click += OnResetClick;

            closeButton = new Button
            {
                Text = StringResources.jh(),
                Size = new Size(110, 36),
                Location = new Point(820, 9),
                BackColor = Color.FromArgb(225, 230, 235),
                FlatStyle = FlatStyle.Flat,
                Font = new Font(StringResources.jc(), 9.5f),
                Cursor = Cursors.Hand
            };
            closeButton.FlatAppearance.BorderColor = Color.FromArgb(190, 200, 210);
            // Closes without assigning DialogResult. Only OnSaveClick sets it to OK, which lets a
            // caller tell a save from a close.
            closeButton.Click += (s, e) => Close();

            // ——— اضافه کردن دکمه‌ها به footer و footer به فرم
            footer.Controls.Add(saveButton);
            footer.Controls.Add(resetButton);
            footer.Controls.Add(closeButton);
            Controls.Add(footer);

            // Enter activates Save and Escape activates Close from anywhere on the form. The
            // exception is a multiline box with AcceptsReturn, where Enter inserts a line break
            // instead.
            AcceptButton = saveButton;
            CancelButton = closeButton;
        }

        /// <summary>
        /// Lays out three bands: a filter strip at the top, a read-only grid of answers in the
        /// middle, and an edit group with three buttons at the bottom. The grid's row Tags connect
        /// it back to the answers list.
        /// </summary>
        private void BuildAnswersTab(TabPage tp)
        {
            tp.BackColor = Color.White;

            var filterPanel = new Panel
            {
                Location = new Point(12, 10),
                Size = new Size(890, 36),
                BackColor = Color.FromArgb(240, 245, 255)
            };
            var searchLabel = new Label
            {
                Text = StringResources.jI(),
                Font = new Font(StringResources.jc(), 9.5f, FontStyle.Bold),
                ForeColor = Color.FromArgb(16, 54, 115),
                Location = new Point(10, 8),
                AutoSize = true
            };
            answerSearchBox = new TextBox
            {
                Location = new Point(155, 6),
                Size = new Size(310, 24),
                Font = new Font(StringResources.jc(), 9.5f)
            };
            // Subscribed before answerGrid exists, which is one reason RefreshAnswers checks its
            // controls for null. Every keystroke rebuilds the grid.
            answerSearchBox.TextChanged += (s, e) => RefreshAnswers();
            var filterLabel = new Label
            {
                Text = StringResources.ji(),
                Font = new Font(StringResources.jc(), 9.5f, FontStyle.Bold),
                ForeColor = Color.FromArgb(16, 54, 115),
                Location = new Point(480, 8),
                AutoSize = true
            };
            answerFilterCombo = new ComboBox
            {
                Location = new Point(540, 6),
                Size = new Size(165, 24),
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = new Font(StringResources.jc(), 9.5f)
            };
            // Item positions carry meaning for RefreshAnswers: 0 shows every entry, 1 only
            // Mechanical entries, and 2 only NonMechanical entries.
            answerFilterCombo.Items.AddRange(new object[]
            {
                StringResources.jJ(),
                StringResources.jj(),
                StringResources.jK()
            });
            // The index is set before the handler is attached, so building the tab does not
            // trigger a refresh of a grid that does not exist yet.
            answerFilterCombo.SelectedIndex = 0;
            answerFilterCombo.SelectedIndexChanged += (s, e) => RefreshAnswers();

            // Starts with jk() until RefreshAnswers replaces it with the formatted counts.
            answerCountLabel = new Label
            {
                Text = StringResources.jk(),
                Font = new Font(StringResources.jc(), 9f, FontStyle.Italic),
                ForeColor = Color.FromArgb(80, 80, 80),
                Location = new Point(715, 9),
                Size = new Size(165, 20),
                TextAlign = ContentAlignment.MiddleRight
            };
            filterPanel.Controls.Add(searchLabel);
            filterPanel.Controls.Add(answerSearchBox);
            filterPanel.Controls.Add(filterLabel);
            filterPanel.Controls.Add(answerFilterCombo);
            filterPanel.Controls.Add(answerCountLabel);
            tp.Controls.Add(filterPanel);

            // ——— جدول پاسخ‌ها
            answerGrid = new DataGridView
            {
                Location = new Point(12, 52),
                Size = new Size(890, 275),
                BackgroundColor = Color.White,
                BorderStyle = BorderStyle.FixedSingle,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                ReadOnly = true,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = false,
                RowHeadersVisible = false,
                Font = new Font(StringResources.jc(), 9f)
            };
            // The three columns must stay in the same order as the values passed to Rows.Add in
            // RefreshAnswers: title, kind text, reference. Sorting by a column moves whole rows,
            // Tags included, so handlers that read the selected row's Tag still get the right
            // entry.
            answerGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                HeaderText = StringResources.jL(),
                Width     = 290,
                SortMode  = DataGridViewColumnSortMode.Automatic
            });
            answerGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                HeaderText = StringResources.jl(),
                Width     = 200,
                SortMode  = DataGridViewColumnSortMode.Automatic
            });
            answerGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                HeaderText = StringResources.jM(),
                Width     = 380,
                SortMode  = DataGridViewColumnSortMode.NotSortable
            });
            answerGrid.EnableHeadersVisualStyles = false;
            answerGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(235, 240, 250);
            answerGrid.ColumnHeadersDefaultCellStyle.ForeColor = Color.FromArgb(16, 54, 115);
            answerGrid.ColumnHeadersDefaultCellStyle.Font = new Font(StringResources.jc(), 9.5f, FontStyle.Bold);
            answerGrid.ColumnHeadersHeight = 32;
            answerGrid.RowTemplate.Height = 26;
            answerGrid.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(248, 250, 252);
            // Selecting a row copies that entry into the edit boxes. The edit boxes are not
            // cleared when the selection becomes empty.
            answerGrid.SelectionChanged += OnAnswerSelectionChanged;
            tp.Controls.Add(answerGrid);

            // ——— فرم ویرایش
            var editGroup = new GroupBox
            {
                Text = StringResources.jm(),
                Font = new Font(StringResources.jc(), 9.5f, FontStyle.Bold),
                ForeColor = Color.FromArgb(16, 54, 115),
                Location = new Point(12, 335),
                Size = new Size(890, 140)
            };
            var titleLabel = new Label
            {
                Text = StringResources.jN(),
                Location = new Point(15, 26),
                Size = new Size(85, 20),
                Font = new Font(StringResources.jc(), 9f, FontStyle.Regular),
                ForeColor = Color.Black
            };
            answerTitleBox = new TextBox
            {
                Location = new Point(105, 23),
                Size = new Size(270, 24),
                Font = new Font(StringResources.jc(), 9.5f)
            };
            var kindLabel = new Label
            {
                Text = StringResources.jn(),
                Location = new Point(390, 26),
                Size = new Size(70, 20),
                Font = new Font(StringResources.jc(), 9f, FontStyle.Regular),
                ForeColor = Color.Black
            };
            // Index 0 means AnswerKind.Mechanical and index 1 means NonMechanical, in both
            // SaveAnswer and OnAnswerSelectionChanged. Index 1 is preselected, so a new entry
            // defaults to NonMechanical.
            answerKindCombo = new ComboBox
            {
                Location = new Point(465, 23),
                Size = new Size(410, 24),
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = new Font(StringResources.jc(), 9.5f)
            };
            answerKindCombo.Items.Add(StringResources.jO());
            answerKindCombo.Items.Add(StringResources.jo());
            answerKindCombo.SelectedIndex = 1;

            var referenceLabel = new Label
            {
                Text = StringResources.jP(),
                Location = new Point(15, 60),
                Size = new Size(85, 20),
                Font = new Font(StringResources.jc(), 9f, FontStyle.Regular),
                ForeColor = Color.Black
            };
            answerReferenceBox = new TextBox
            {
                Location = new Point(105, 57),
                Size = new Size(770, 24),
                Font = new Font(StringResources.jc(), 9.5f)
            };

            // SaveAnswer decides between updating and adding by matching the title, not the
            // selected row.
            saveAnswerButton = new Button
            {
                Text = StringResources.jp(),
                Location = new Point(105, 93),
                Size = new Size(160, 34),
                BackColor = Color.FromArgb(16, 110, 190),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font(StringResources.jc(), 9f, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            saveAnswerButton.FlatAppearance.BorderSize = 0;
            saveAnswerButton.Click += (s, e) => SaveAnswer();

            deleteAnswerButton = new Button
            {
                Text = StringResources.jQ(),
                Location = new Point(275, 93),
                Size = new Size(160, 34),
                BackColor = Color.FromArgb(240, 242, 245),
                ForeColor = Color.FromArgb(180, 30, 30),
                FlatStyle = FlatStyle.Flat,
                Font = new Font(StringResources.jc(), 9f, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            deleteAnswerButton.FlatAppearance.BorderColor = Color.FromArgb(200, 210, 220);
            deleteAnswerButton.Click += (s, e) => DeleteAnswer();

            // Reloads the built-in defaults into the grid only. They are stored when the main Save
            // button is pressed.
            restoreAnswersButton = new Button
            {
                Text = StringResources.jq(),
                Location = new Point(445, 93),
                Size = new Size(250, 34),
                BackColor = Color.FromArgb(240, 242, 245),
                ForeColor = Color.FromArgb(30, 80, 160),
                FlatStyle = FlatStyle.Flat,
                Font = new Font(StringResources.jc(), 9f),
                Cursor = Cursors.Hand
            };
            restoreAnswersButton.FlatAppearance.BorderColor = Color.FromArgb(200, 210, 220);
            restoreAnswersButton.Click += (s, e) => RestoreAnswers();

            editGroup.Controls.Add(titleLabel);
            editGroup.Controls.Add(answerTitleBox);
            editGroup.Controls.Add(kindLabel);
            editGroup.Controls.Add(answerKindCombo);
            editGroup.Controls.Add(referenceLabel);
            editGroup.Controls.Add(answerReferenceBox);
            editGroup.Controls.Add(saveAnswerButton);
            editGroup.Controls.Add(deleteAnswerButton);
            editGroup.Controls.Add(restoreAnswersButton);
            tp.Controls.Add(editGroup);
        }

        /// <summary>
        /// Rebuilds the grid from answers on every call. It applies the kind filter first, then the
        /// text query, and tags each added row with its entry. The null checks let it run safely
        /// while the tab is still being built.
        /// </summary>
        private void RefreshAnswers()
        {
            if (answerGrid == null) return;
            // Clearing first means rows never pile up between calls. It also drops the current
            // selection, so the edit boxes keep whatever they showed last.
            answerGrid.Rows.Clear();

            // The query is trimmed and lowercased, and each field is lowercased before Contains.
            // This makes the search case-insensitive: "MAP" matches a title "Road map".
            string query = (answerSearchBox != null ? answerSearchBox.Text : StringResources.A()).Trim().ToLowerInvariant();
            int filter = answerFilterCombo != null ? answerFilterCombo.SelectedIndex : 0;

            // آمار کلی قبل از اعمال فیلتر
            int firstKindCount = 0, secondKindCount = 0;
            foreach (var entry in answers)
            {
                if (entry.Kind() == AnswerKind.Mechanical) firstKindCount++; else secondKindCount++;
            }

            foreach (var item in answers)
            {
                // فیلتر نوع
                if (filter == 1 && item.Kind() != AnswerKind.Mechanical) continue;
                if (filter == 2 && item.Kind() != AnswerKind.NonMechanical) continue;

                // فیلتر عنوان/نمایه
                if (!string.IsNullOrEmpty(query))
                {
                    // Notes is searched even though it has no grid column. A row can therefore
                    // match on text the user cannot see. Null fields are skipped rather than
                    // failing.
                    bool matched = (item.Title()     != null && item.Title().ToLowerInvariant().Contains(query)) ||
                                   (item.Reference() != null && item.Reference().ToLowerInvariant().Contains(query)) ||
                                   (item.Notes()     != null && item.Notes().ToLowerInvariant().Contains(query));
                    if (!matched) continue;
                }

                // Only two labels exist, so any kind other than Mechanical is shown with jR().
                string kindText = (item.Kind() == AnswerKind.Mechanical) ? StringResources.jr() : StringResources.jR();

                // Rows.Add returns the new row's index, which the next line uses to reach that
                // row.
                int rowIndex = answerGrid.Rows.Add(
                    item.Title(),
                    kindText,
                    item.Reference()
                );
                // The Tag keeps the row tied to its entry so selection and deletion act on the
                // object in answers, whatever order the grid is sorted in.
                answerGrid.Rows[rowIndex].Tag = item;
            }

            // بروزرسانی شمارنده نتیجه
            if (answerCountLabel != null)
                answerCountLabel.Text = string.Format(
                    StringResources.jS(),
                    answerGrid.Rows.Count, answers.Count, firstKindCount, secondKindCount);
        }

        // کلیک روی یک ردیف: بارگذاری در فرم ویرایش
        private void OnAnswerSelectionChanged(object sender, EventArgs e)
        {
            // MultiSelect is false, so at most one row is selected. A row without an AnswerEntry
            // Tag is ignored.
            if (answerGrid != null && answerGrid.SelectedRows.Count > 0)
            {
                DataGridViewRow row = answerGrid.SelectedRows[0];
                AnswerEntry item = row.Tag as AnswerEntry;
                if (item != null)
                {
                    answerTitleBox.Text = item.Title();
                    // The entry's kind is mapped onto the combo indexes used by SaveAnswer:
                    // Mechanical becomes 0 and every other kind becomes 1.
                    answerKindCombo.SelectedIndex = (item.Kind() == AnswerKind.Mechanical) ? 0 : 1;
                    answerReferenceBox.Text = item.Reference();
                }
            }
        }

        // دکمه ثبت
        private void SaveAnswer()
        {
            var criteria = new SearchCriteria();
            // The title is trimmed before the check, so a title of only spaces counts as missing.
            // A missing title triggers the warning and moves focus back to the box.
            criteria.searchName = (answerTitleBox.Text ?? StringResources.A()).Trim();
            if (string.IsNullOrEmpty(criteria.searchName))
            {
                MessageBox.Show(StringResources.js(), StringResources.jT(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                answerTitleBox.Focus();
                return;
            }

            var kind = (answerKindCombo.SelectedIndex == 0) ? AnswerKind.Mechanical : AnswerKind.NonMechanical;
            var reference = (answerReferenceBox.Text ?? StringResources.A()).Trim();
            // SearchCriteria.Matches compares titles with OrdinalIgnoreCase, so "Alpha" and
            // "alpha" are the same key. FindIndex returns the first match, or -1 when there is
            // none.
            int index = answers.FindIndex(criteria.Matches);
            if (index >= 0)
            {
                // The title is rewritten too, so a case-only change sticks. Typing "alpha" over an
                // existing "Alpha" keeps one entry and stores it as "alpha". Notes is left as it
                // was.
                answers[index].Title(criteria.searchName);
                answers[index].Kind(kind);
                answers[index].Reference(reference);
            }
            else
            {
                // New entries go to position 0, so with no sort applied they show at the top of
                // the grid.
                answers.Insert(0, new AnswerEntry(criteria.searchName, kind, reference));
            }
            RefreshAnswers();
            // Argument 0 picks ju() for an update or jU() for an addition, based on the index
            // found before the change. Argument 1 is the saved title.
            MessageBox.Show(
                string.Format(
                    StringResources.jt(),
                    index >= 0 ? StringResources.ju() : StringResources.jU(),
                    criteria.searchName),
                StringResources.jV(),
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
        }

        // دکمه حذف
        private void DeleteAnswer()
        {
            // Without a selection it shows an information message and does nothing else. The entry
            // is removed from the list only after the user answers Yes.
            if (answerGrid == null || answerGrid.SelectedRows.Count == 0)
            {
                MessageBox.Show(StringResources.jv(), StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            DataGridViewRow row = answerGrid.SelectedRows[0];
            AnswerEntry item = row.Tag as AnswerEntry;
            // A row whose Tag is not an AnswerEntry is ignored without any message.
            if (item == null) return;

            if (MessageBox.Show(
                    string.Format(StringResources.jW(), item.Title()),
                    StringResources.jw(),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Remove takes out the first element equal to the tagged entry, and the grid is
                // rebuilt from the shortened list. Nothing is stored until the main Save or Reset.
                answers.Remove(item);
                RefreshAnswers();
            }
        }

        // دکمه بازگشت
        private void RestoreAnswers()
        {
            if (MessageBox.Show(
                    StringResources.jX(),
                    StringResources.jx(),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Replaces the whole list and marks it as loaded. Pressing Save afterwards then
                // writes the defaults even if the first load had failed.
                answers = AnswerStore.Defaults();
                answersLoaded = true;
                RefreshAnswers();
            }
        }

        /// <summary>
        /// Builds four bands from top to bottom: the mode radios, the margin inputs with their
        /// hints and two preset buttons, the border check box with its scale input, and the base
        /// font size. A status label sits at y 418.
        /// </summary>
        private void BuildWorkTypeTab(TabPage v)
        {
            v.BackColor = Color.White;

            var modeGroup = new GroupBox
            {
                Text = StringResources.jY(),
                Font = new Font(StringResources.jc(), 9.5f, FontStyle.Bold),
                Location = new Point(12, 10),
                Size = new Size(890, 80),
                ForeColor = Color.FromArgb(16, 54, 115)
            };

            // Standard mode is checked at build time, and LoadSettings later sets the stored mode.
            // The margin inputs begin enabled to match.
            standardModeRadio = new RadioButton
            {
                Text = StringResources.jy(),
                Location = new Point(20, 22),
                Size = new Size(700, 24),
                Font = new Font(StringResources.jc(), 9.5f, FontStyle.Regular),
                ForeColor = Color.FromArgb(30, 30, 30),
                Checked = true
            };
            // Both radios use the same handler, so a switch of mode raises it twice, once per
            // radio. The handler reads only alternateModeRadio.Checked, so both calls bring the
            // form to the same state.
            standardModeRadio.CheckedChanged += OnWorkTypeChanged;

            alternateModeRadio = new RadioButton
            {
                Text = StringResources.jZ(),
                Location = new Point(20, 48),
                Size = new Size(700, 24),
                Font = new Font(StringResources.jc(), 9.5f, FontStyle.Regular),
                ForeColor = Color.FromArgb(30, 30, 30)
            };
            alternateModeRadio.CheckedChanged += OnWorkTypeChanged;

            modeGroup.Controls.Add(standardModeRadio);
            modeGroup.Controls.Add(alternateModeRadio);
            v.Controls.Add(modeGroup);

            marginGroup = new GroupBox
            {
                Text = StringResources.jz(),
                Font = new Font(StringResources.jc(), 9.5f, FontStyle.Bold),
                Location = new Point(12, 95),
                Size = new Size(890, 180),
                ForeColor = Color.FromArgb(16, 54, 115)
            };

            var topLabel = new Label
            {
                Text = StringResources.KA(),
                Location = new Point(20, 26),
                Size = new Size(110, 22),
                Font = new Font(StringResources.jc(), 9.5f),
                ForeColor = Color.Black
            };
            // Top and bottom start at 2.0, left at 3.0 and right at 2.0. These are the values of
            // the first preset and of OnResetClick. LoadSettings overwrites them.
            topMarginInput = CreateMarginInput(2.0f, 2.5f, 2.0m, new Point(135, 23));
            var topHint = new Label
            {
                Text = StringResources.Ka(),
                Location = new Point(245, 26),
                Size = new Size(470, 22),
                ForeColor = Color.DimGray
            };

            var bottomLabel = new Label
            {
                Text = StringResources.KB(),
                Location = new Point(20, 56),
                Size = new Size(110, 22),
                Font = new Font(StringResources.jc(), 9.5f),
                ForeColor = Color.Black
            };
            bottomMarginInput = CreateMarginInput(2.0f, 2.5f, 2.0m, new Point(135, 53));
            var bottomHint = new Label
            {
                Text = StringResources.Ka(),
                Location = new Point(245, 56),
                Size = new Size(470, 22),
                ForeColor = Color.DimGray
            };

            var leftLabel = new Label
            {
                Text = StringResources.Kb(),
                Location = new Point(20, 86),
                Size = new Size(110, 22),
                Font = new Font(StringResources.jc(), 9.5f),
                ForeColor = Color.Black
            };
            leftMarginInput = CreateMarginInput(3.0f, 3.5f, 3.0m, new Point(135, 83));
            var leftHint = new Label
            {
                Text = StringResources.KC(),
                Location = new Point(245, 86),
                Size = new Size(470, 22),
                ForeColor = Color.DimGray
            };

            var rightLabel = new Label
            {
                Text = StringResources.Kc(),
                Location = new Point(20, 116),
                Size = new Size(110, 22),
                Font = new Font(StringResources.jc(), 9.5f),
                ForeColor = Color.Black
            };
            // rightMarginHint is the only hint kept in a field, because its text depends on the
            // mode.
            rightMarginInput = CreateMarginInput(1.5f, 2.0f, 2.0m, new Point(135, 113));
            rightMarginHint = new Label
            {
                Text = StringResources.KD(),
                Location = new Point(245, 116),
                Size = new Size(470, 22),
                ForeColor = Color.DimGray
            };

            // The first preset sets margins 2.0, 2.0, 3.0, 2.0 and the second sets 2.0, 2.0, 3.0,
            // 1.5. The second matches the values forced by the alternate mode.
            firstPresetButton = new Button
            {
                Text = StringResources.Kd(),
                Size = new Size(240, 28),
                Location = new Point(20, 144),
                BackColor = Color.FromArgb(240, 245, 255),
                ForeColor = Color.FromArgb(16, 54, 115),
                FlatStyle = FlatStyle.Flat,
                Font = new Font(StringResources.jc(), 9f),
                Cursor = Cursors.Hand
            };
            firstPresetButton.FlatAppearance.BorderColor = Color.FromArgb(180, 205, 240);
            firstPresetButton.Click += OnFirstPresetClick;

            secondPresetButton = new Button
            {
                Text = StringResources.KE(),
                Size = new Size(250, 28),
                Location = new Point(275, 144),
                BackColor = Color.FromArgb(255, 245, 245),
                ForeColor = Color.FromArgb(160, 20, 20),
                FlatStyle = FlatStyle.Flat,
                Font = new Font(StringResources.jc(), 9f),
                Cursor = Cursors.Hand
            };
            secondPresetButton.FlatAppearance.BorderColor = Color.FromArgb(240, 180, 180);
            secondPresetButton.Click += OnSecondPresetClick;

            marginGroup.Controls.Add(topLabel);
            marginGroup.Controls.Add(topMarginInput);
            marginGroup.Controls.Add(topHint);
            marginGroup.Controls.Add(bottomLabel);
            marginGroup.Controls.Add(bottomMarginInput);
            marginGroup.Controls.Add(bottomHint);
            marginGroup.Controls.Add(leftLabel);
            marginGroup.Controls.Add(leftMarginInput);
            marginGroup.Controls.Add(leftHint);
            marginGroup.Controls.Add(rightLabel);
            marginGroup.Controls.Add(rightMarginInput);
            marginGroup.Controls.Add(rightMarginHint);
            marginGroup.Controls.Add(firstPresetButton);
            marginGroup.Controls.Add(secondPresetButton);
            v.Controls.Add(marginGroup);

            var borderGroup = new GroupBox
            {
                Text = StringResources.Ke(),
                Font = new Font(StringResources.jc(), 9.5f, FontStyle.Bold),
                Location = new Point(12, 280),
                Size = new Size(890, 75),
                ForeColor = Color.FromArgb(16, 54, 115)
            };

            borderCheckBox = new CheckBox
            {
                Text = StringResources.KF(),
                Location = new Point(20, 22),
                Size = new Size(700, 24),
                Font = new Font(StringResources.jc(), 9.5f, FontStyle.Regular),
                ForeColor = Color.FromArgb(30, 30, 30),
                Checked = false
            };
            // Unchecking only disables scaleInput. It keeps its value, and OnSaveClick saves that
            // value anyway.
            borderCheckBox.CheckedChanged += OnBorderCheckedChanged;

            var scaleLabel = new Label
            {
                Text = StringResources.Kf(),
                Location = new Point(20, 48),
                Size = new Size(260, 22),
                Font = new Font(StringResources.jc(), 9.5f, FontStyle.Regular),
                ForeColor = Color.FromArgb(60, 60, 60)
            };
            // Starts disabled to match borderCheckBox.Checked = false. LoadSettings then sets both
            // from storage.
            this.scaleInput = new NumericUpDown
            {
                Minimum = 0,
                Maximum = 100,
                Value = 0,
                Location = new Point(285, 46),
                Size = new Size(65, 25),
                Font = new Font(StringResources.jc(), 9.5f, FontStyle.Bold),
                TextAlign = HorizontalAlignment.Center,
                Enabled = false
            };
            var scaleHint = new Label
            {
                Text = StringResources.KG(),
                Location = new Point(355, 48),
                Size = new Size(25, 22),
                ForeColor = Color.FromArgb(60, 60, 60)
            };

            borderGroup.Controls.Add(borderCheckBox);
            borderGroup.Controls.Add(scaleLabel);
            borderGroup.Controls.Add(scaleInput);
            borderGroup.Controls.Add(scaleHint);
            v.Controls.Add(borderGroup);

            var fontGroup = new GroupBox
            {
                Text = StringResources.Kg(),
                Font = new Font(StringResources.jc(), 9.5f, FontStyle.Bold),
                Location = new Point(12, 360),
                Size = new Size(740, 52),
                ForeColor = Color.FromArgb(16, 54, 115)
            };

            var fontSizeLabel = new Label
            {
                Text = StringResources.KH(),
                Location = new Point(20, 20),
                Size = new Size(130, 22),
                Font = new Font(StringResources.jc(), 9.5f, FontStyle.Regular),
                ForeColor = Color.Black
            };
            // Same 8 to 24 range and 0.5 step as the per-column inputs on the font sizes tab. 13.0
            // is also the value OnResetClick restores.
            this.fontSizeInput = new NumericUpDown
            {
                Minimum = 8,
                Maximum = 24,
                DecimalPlaces = 1,
                Increment = 0.5m,
                Value = 13.0m,
                Location = new Point(155, 18),
                Size = new Size(65, 25),
                Font = new Font(StringResources.jc(), 9.5f, FontStyle.Bold),
                TextAlign = HorizontalAlignment.Center
            };
            var fontSizeHint = new Label
            {
                Text = StringResources.Kh(),
                Location = new Point(225, 20),
                Size = new Size(500, 22),
                ForeColor = Color.DimGray,
                Font = new Font(StringResources.jc(), 9f)
            };

            fontGroup.Controls.Add(fontSizeLabel);
            fontGroup.Controls.Add(this.fontSizeInput);
            fontGroup.Controls.Add(fontSizeHint);
            v.Controls.Add(fontGroup);

            // Starts with A() and is changed only by the mode handler and by OnMarginValueChanged.
            statusLabel = new Label
            {
                ForeColor = Color.FromArgb(16, 54, 115),
                Location = new Point(15, 418),
                Size = new Size(730, 25),
                Font = new Font(StringResources.jc(), 9f, FontStyle.Italic),
                Text = StringResources.A()
            };
            v.Controls.Add(statusLabel);
        }

        /// <summary>
        /// Every margin input shares one range of 0.0 to 10.0 with one decimal place and steps of
        /// 0.1. defVal must lie inside that range, or the Value assignment throws.
        /// </summary>
        private NumericUpDown CreateMarginInput(float minVal, float maxVal, decimal defVal, Point location)
        {
            var nud = new NumericUpDown
            {
                DecimalPlaces = 1,
                Increment = 0.1m,
                Minimum = 0.0m,
                Maximum = 10.0m,
                Value = defVal,
                Size = new Size(95, 25),
                Location = location,
                Font = new Font(StringResources.jc(), 9.5f, FontStyle.Bold),
                TextAlign = HorizontalAlignment.Center
            };
            // Any change to a margin, whether typed, stepped or set in code, clears statusLabel.
            nud.ValueChanged += OnMarginValueChanged;
            return nud;
        }

        /// <summary>
        /// Writes all four margins in the order top, bottom, left, right. Each assignment raises
        /// ValueChanged only when the value actually changes, which also clears statusLabel.
        /// </summary>
        private void SetMargins(float top, float bottom, float left, float right)
        {
            // A float such as 1.5f converts to decimal as exactly 1.5, so preset values land
            // exactly on the input's 0.1 steps.
            topMarginInput.Value = (decimal)top;
            bottomMarginInput.Value = (decimal)bottom;
            leftMarginInput.Value = (decimal)left;
            rightMarginInput.Value = (decimal)right;
        }

        /// <summary>
        /// Switches the margin section between its two modes. The alternate mode forces fixed
        /// margins and locks them. The standard mode unlocks them and reloads the stored margins
        /// from PageSettings, dropping whatever was typed before.
        /// </summary>
        private void OnWorkTypeChanged(object v, EventArgs ea)
        {
            if (alternateModeRadio.Checked)
            {
                if (marginGroup != null)
                    marginGroup.Text = StringResources.KI();
                // These forced values are 2.0, 2.0, 3.0, 1.5, the same as the second preset and
                // the alternate branch in LoadSettings.
                SetMargins(2.0f, 2.0f, 3.0f, 1.5f);
                SetMarginsEnabled(false);
                rightMarginHint.Text = StringResources.Ki();
                // Set after SetMargins on purpose: the margin changes above clear statusLabel
                // through OnMarginValueChanged, so setting the text first would lose it.
                statusLabel.Text = StringResources.KJ();
            }
            else
            {
                if (marginGroup != null)
                    marginGroup.Text = StringResources.Kj();
                SetMarginsEnabled(true);
                rightMarginHint.Text = StringResources.KD();
                statusLabel.Text = StringResources.A();
                // A stored margin outside 0.0 to 10.0 throws here. The handler has no try, so the
                // exception goes to whoever changed the radio.
                topMarginInput.Value = (decimal)PageSettings.TopMargin();
                bottomMarginInput.Value = (decimal)PageSettings.BottomMargin();
                leftMarginInput.Value = (decimal)PageSettings.LeftMargin();
                rightMarginInput.Value = (decimal)PageSettings.RightMargin();
            }
        }

        /// <summary>
        /// Only the Enabled state changes. Values stay as they are and are still saved by
        /// OnSaveClick.
        /// </summary>
        private void SetMarginsEnabled(bool val)
        {
            topMarginInput.Enabled = val;
            bottomMarginInput.Enabled = val;
            leftMarginInput.Enabled = val;
            rightMarginInput.Enabled = val;
            if (firstPresetButton != null) firstPresetButton.Enabled = val;
            if (secondPresetButton != null) secondPresetButton.Enabled = val;
        }

        /// <summary>
        /// Adds one row to grp: a label at x 16, the numeric input at x 315 and a unit label at x
        /// 390, all at yPos. It returns the input so the caller can keep it in a field.
        /// </summary>
        private NumericUpDown AddFontSizeInput(GroupBox grp, string label,
                                    float mn, float mx, float defVal, int yPos)
        {
            // Label and unit label sit two pixels lower than the input so their text lines up with
            // the text inside the input.
            var lbl = new Label
            {
                Text = label,
                Location = new Point(16, yPos + 2),
                Size = new Size(295, 20),
                Font = new Font(StringResources.jc(), 9f, FontStyle.Regular),
                ForeColor = Color.Black
            };
            // Minimum and Maximum are set before Value in the initializer, so defVal is checked
            // against the given range. A defVal outside mn to mx throws.
            var nud = new NumericUpDown
            {
                Minimum = (decimal)mn,
                Maximum = (decimal)mx,
                DecimalPlaces = 1,
                Increment = 0.5m,
                Value = (decimal)defVal,
                Location = new Point(315, yPos),
                Size = new Size(70, 24),
                Font = new Font(StringResources.jc(), 9f, FontStyle.Bold),
                TextAlign = HorizontalAlignment.Center
            };
            // Every row shows the same unit text, KK().
            var u = new Label
            {
                Text = StringResources.KK(),
                Location = new Point(390, yPos + 2),
                Size = new Size(30, 20),
                Font = new Font(StringResources.jc(), 9f, FontStyle.Regular),
                ForeColor = Color.DimGray
            };

            grp.Controls.Add(lbl);
            grp.Controls.Add(nud);
            grp.Controls.Add(u);

            return nud;
        }

        /// <summary>
        /// Lays out the per-column size inputs in two side-by-side groups of 440 by 465: offsets 01
        /// to 12 on the left, and offsets 13 to 23 on the right with a red caption.
        /// </summary>
        private void BuildFontSizesTab(TabPage v)
        {
            v.BackColor = Color.White;

            var firstGroup = new GroupBox
            {
                Text = StringResources.Kk(),
                Font = new Font(StringResources.jc(), 9.5f, FontStyle.Bold),
                Location = new Point(12, 10),
                Size = new Size(440, 465),
                ForeColor = Color.FromArgb(16, 54, 115)
            };

            // Rows are 34 pixels apart. The twelfth row sits at 22 + 11 × 34 = 396 and ends at
            // 420, inside the 465-pixel group.
            int top = 22;
            int step = 34;

            offset01Input = AddFontSizeInput(firstGroup, StringResources.KL(), 8f, 24f, 12f, top); top += step;
            offset02Input = AddFontSizeInput(firstGroup, StringResources.Kl(), 8f, 24f, 13f, top); top += step;
            offset03Input = AddFontSizeInput(firstGroup, StringResources.KM(), 8f, 24f, 12f, top); top += step;
            offset04Input = AddFontSizeInput(firstGroup, StringResources.Km(), 8f, 24f, 12f, top); top += step;
            offset05Input = AddFontSizeInput(firstGroup, StringResources.KN(), 8f, 24f, 12f, top); top += step;
            offset06Input = AddFontSizeInput(firstGroup, StringResources.Kn(), 8f, 24f, 13f, top); top += step;
            offset07Input = AddFontSizeInput(firstGroup, StringResources.KO(), 8f, 24f, 12f, top); top += step;
            offset08Input = AddFontSizeInput(firstGroup, StringResources.Ko(), 8f, 24f, 13f, top); top += step;
            offset09Input = AddFontSizeInput(firstGroup, StringResources.KP(), 8f, 24f, 12f, top); top += step;
            offset10Input = AddFontSizeInput(firstGroup, StringResources.Kp(), 8f, 24f, 11f, top); top += step;
            offset11Input = AddFontSizeInput(firstGroup, StringResources.KQ(), 8f, 24f, 13f, top); top += step;
            offset12Input = AddFontSizeInput(firstGroup, StringResources.Kq(), 8f, 24f, 14f, top);

            v.Controls.Add(firstGroup);

            var secondGroup = new GroupBox
            {
                Text = StringResources.KR(),
                Font = new Font(StringResources.jc(), 9.5f, FontStyle.Bold),
                Location = new Point(462, 10),
                Size = new Size(440, 465),
                ForeColor = Color.FromArgb(160, 20, 20)
            };

            // The second group has one row fewer, so it can space them at 37 pixels. The eleventh
            // row lands at 22 + 10 × 37 = 392.
            top = 22;
            int secondStep = 37;

            offset13Input = AddFontSizeInput(secondGroup, StringResources.Kr(), 8f, 24f, 15f, top); top += secondStep;
            offset14Input = AddFontSizeInput(secondGroup, StringResources.KS(), 8f, 24f, 14f, top); top += secondStep;
            offset15Input = AddFontSizeInput(secondGroup, StringResources.Ks(), 8f, 24f, 14f, top); top += secondStep;
            offset16Input = AddFontSizeInput(secondGroup, StringResources.KT(), 8f, 24f, 14f, top); top += secondStep;
            offset17Input = AddFontSizeInput(secondGroup, StringResources.Kt(), 8f, 24f, 14f, top); top += secondStep;
            offset18Input = AddFontSizeInput(secondGroup, StringResources.KU(), 8f, 24f, 12f, top); top += secondStep;
            offset19Input = AddFontSizeInput(secondGroup, StringResources.Ku(), 8f, 24f, 14f, top); top += secondStep;
            offset20Input = AddFontSizeInput(secondGroup, StringResources.KV(), 8f, 24f, 14f, top); top += secondStep;
            offset21Input = AddFontSizeInput(secondGroup, StringResources.Kv(), 8f, 24f, 12f, top); top += secondStep;
            offset22Input = AddFontSizeInput(secondGroup, StringResources.KW(), 8f, 24f, 14f, top); top += secondStep;
            offset23Input = AddFontSizeInput(secondGroup, StringResources.Kw(), 8f, 24f, 14f, top);

            v.Controls.Add(secondGroup);
        }

        /// <summary>
        /// Builds two group boxes of boxes for the primary header and footer texts, each with a
        /// caption label above and a grey italic hint below. The alternate tab repeats this layout
        /// at the same positions.
        /// </summary>
        private void BuildHeaderTextsTab(TabPage v)
        {
            v.BackColor = Color.White;

            var headerGroup = new GroupBox
            {
                Text = StringResources.KX(),
                Font = new Font(StringResources.jc(), 9.5f, FontStyle.Bold),
                Location = new Point(12, 10),
                Size = new Size(440, 465),
                ForeColor = Color.FromArgb(16, 54, 115)
            };

            var headerLeftLabel = new Label
            {
                Text = StringResources.Kx(),
                Location = new Point(15, 22),
                AutoSize = true,
                Font = new Font(StringResources.jc(), 9f, FontStyle.Bold),
                ForeColor = Color.Black
            };
            // Multiline with AcceptsReturn, so Enter adds a line break here instead of pressing
            // Save.
            headerLeftBox = new TextBox
            {
                Location = new Point(15, 42),
                Size = new Size(410, 44),
                Multiline = true,
                AcceptsReturn = true,
                ScrollBars = ScrollBars.Vertical,
                Font = new Font(StringResources.jc(), 9.5f)
            };
            var headerLeftHint = new Label
            {
                Text = StringResources.KY(),
                Location = new Point(15, 88),
                Size = new Size(410, 30),
                ForeColor = Color.DimGray,
                Font = new Font(StringResources.jc(), 8.25f, FontStyle.Italic)
            };

            var headerCenterLabel = new Label
            {
                Text = StringResources.Ky(),
                Location = new Point(15, 122),
                AutoSize = true,
                Font = new Font(StringResources.jc(), 9f, FontStyle.Bold),
                ForeColor = Color.Black
            };
            headerCenterBox = new TextBox
            {
                Location = new Point(15, 142),
                Size = new Size(410, 44),
                Multiline = true,
                AcceptsReturn = true,
                ScrollBars = ScrollBars.Vertical,
                Font = new Font(StringResources.jc(), 9.5f)
            };
            var headerCenterHint = new Label
            {
                Text = StringResources.KZ(),
                Location = new Point(15, 188),
                Size = new Size(410, 20),
                ForeColor = Color.DimGray,
                Font = new Font(StringResources.jc(), 8.25f, FontStyle.Italic)
            };

            var footerCenterLabel = new Label
            {
                Text = StringResources.Kz(),
                Location = new Point(15, 212),
                AutoSize = true,
                Font = new Font(StringResources.jc(), 9f, FontStyle.Bold),
                ForeColor = Color.Black
            };
            // The footer-center and header-right boxes share one row and one hint, nameHint, and
            // both are single-line.
            footerCenterBox = new TextBox
            {
                Location = new Point(15, 232),
                Size = new Size(195, 25),
                Font = new Font(StringResources.jc(), 9.5f)
            };
            var headerRightLabel = new Label
            {
                Text = StringResources.kA(),
                Location = new Point(220, 212),
                AutoSize = true,
                Font = new Font(StringResources.jc(), 9f, FontStyle.Bold),
                ForeColor = Color.Black
            };
            headerRightBox = new TextBox
            {
                Location = new Point(220, 232),
                Size = new Size(205, 25),
                Font = new Font(StringResources.jc(), 9.5f)
            };
            var nameHint = new Label
            {
                Text = StringResources.ka(),
                Location = new Point(15, 260),
                Size = new Size(410, 18),
                ForeColor = Color.DimGray,
                Font = new Font(StringResources.jc(), 8.25f, FontStyle.Italic)
            };

            var footerLeftLabel = new Label
            {
                Text = StringResources.kB(),
                Location = new Point(15, 282),
                AutoSize = true,
                Font = new Font(StringResources.jc(), 9f, FontStyle.Bold),
                ForeColor = Color.Black
            };
            footerLeftBox = new TextBox
            {
                Location = new Point(15, 302),
                Size = new Size(410, 64),
                Multiline = true,
                AcceptsReturn = true,
                ScrollBars = ScrollBars.Vertical,
                Font = new Font(StringResources.jc(), 9.5f)
            };
            var footerLeftHint = new Label
            {
                Text = StringResources.kb(),
                Location = new Point(15, 370),
                Size = new Size(410, 32),
                ForeColor = Color.DimGray,
                Font = new Font(StringResources.jc(), 8.25f, FontStyle.Italic)
            };

            headerGroup.Controls.Add(headerLeftLabel);
            headerGroup.Controls.Add(headerLeftBox);
            headerGroup.Controls.Add(headerLeftHint);
            headerGroup.Controls.Add(headerCenterLabel);
            headerGroup.Controls.Add(headerCenterBox);
            headerGroup.Controls.Add(headerCenterHint);
            headerGroup.Controls.Add(footerCenterLabel);
            headerGroup.Controls.Add(footerCenterBox);
            headerGroup.Controls.Add(headerRightLabel);
            headerGroup.Controls.Add(headerRightBox);
            headerGroup.Controls.Add(nameHint);
            headerGroup.Controls.Add(footerLeftLabel);
            headerGroup.Controls.Add(footerLeftBox);
            headerGroup.Controls.Add(footerLeftHint);
            v.Controls.Add(headerGroup);

            var footerGroup = new GroupBox
            {
                Text = StringResources.kC(),
                Font = new Font(StringResources.jc(), 9.5f, FontStyle.Bold),
                Location = new Point(462, 10),
                Size = new Size(440, 465),
                ForeColor = Color.FromArgb(16, 54, 115)
            };

            var footerRightLabel = new Label
            {
                Text = StringResources.kc(),
                Location = new Point(15, 20),
                AutoSize = true,
                Font = new Font(StringResources.jc(), 9f, FontStyle.Bold),
                ForeColor = Color.Black
            };
            footerRightBox = new TextBox
            {
                Location = new Point(15, 42),
                Size = new Size(410, 46),
                Multiline = true,
                AcceptsReturn = true,
                ScrollBars = ScrollBars.Vertical,
                Font = new Font(StringResources.jc(), 9.5f)
            };
            var footerRightHint = new Label
            {
                Text = StringResources.kD(),
                Location = new Point(15, 91),
                Size = new Size(410, 20),
                ForeColor = Color.DimGray,
                Font = new Font(StringResources.jc(), 8.25f, FontStyle.Italic)
            };

            var pageNumberLabel = new Label
            {
                Text = StringResources.kd(),
                Location = new Point(15, 114),
                AutoSize = true,
                Font = new Font(StringResources.jc(), 9f, FontStyle.Bold),
                ForeColor = Color.Black
            };
            pageNumberFormatBox = new TextBox
            {
                Location = new Point(15, 134),
                Size = new Size(410, 25),
                Font = new Font(StringResources.jc(), 9.5f)
            };
            var pageNumberHint = new Label
            {
                Text = StringResources.kE(),
                Location = new Point(15, 161),
                Size = new Size(410, 20),
                ForeColor = Color.DimGray,
                Font = new Font(StringResources.jc(), 8.25f, FontStyle.Italic)
            };

            var documentTitleLabel = new Label
            {
                Text = StringResources.ke(),
                Location = new Point(15, 184),
                AutoSize = true,
                Font = new Font(StringResources.jc(), 9f, FontStyle.Bold),
                ForeColor = Color.Black
            };
            // Multiline but without AcceptsReturn, so Enter here still activates Save. Ctrl+Enter
            // adds a line break. OnSaveClick also passes this text untrimmed, unlike the others.
            documentTitleBox = new TextBox
            {
                Location = new Point(15, 204),
                Size = new Size(410, 166),
                Multiline = true,
                ScrollBars = ScrollBars.Vertical,
                Font = new Font(StringResources.jc(), 9.5f)
            };
            var documentTitleHint = new Label
            {
                Text = StringResources.kF(),
                Location = new Point(15, 374),
                Size = new Size(410, 35),
                ForeColor = Color.DimGray,
                Font = new Font(StringResources.jc(), 8.25f, FontStyle.Italic)
            };

            footerGroup.Controls.Add(footerRightLabel);
            footerGroup.Controls.Add(footerRightBox);
            footerGroup.Controls.Add(footerRightHint);
            footerGroup.Controls.Add(pageNumberLabel);
            footerGroup.Controls.Add(pageNumberFormatBox);
            footerGroup.Controls.Add(pageNumberHint);
            footerGroup.Controls.Add(documentTitleLabel);
            footerGroup.Controls.Add(documentTitleBox);
            footerGroup.Controls.Add(documentTitleHint);
            v.Controls.Add(footerGroup);
        }

        /// <summary>
        /// Mirrors BuildHeaderTextsTab for the alternate layout, with red group captions. It fills
        /// the alt fields and uses its own resource strings, except for the page number hint kE(),
        /// which both tabs share.
        /// </summary>
        private void BuildAltHeaderTextsTab(TabPage v)
        {
            v.BackColor = Color.White;

            var headerGroup = new GroupBox
            {
                Text = StringResources.kf(),
                Font = new Font(StringResources.jc(), 9.5f, FontStyle.Bold),
                Location = new Point(12, 10),
                Size = new Size(440, 465),
                ForeColor = Color.FromArgb(160, 20, 20)
            };

            var headerLeftLabel = new Label
            {
                Text = StringResources.kG(),
                Location = new Point(15, 22),
                AutoSize = true,
                Font = new Font(StringResources.jc(), 9f, FontStyle.Bold),
                ForeColor = Color.Black
            };
            altHeaderLeftBox = new TextBox
            {
                Location = new Point(15, 42),
                Size = new Size(410, 44),
                Multiline = true,
                AcceptsReturn = true,
                ScrollBars = ScrollBars.Vertical,
                Font = new Font(StringResources.jc(), 9.5f)
            };
            var headerLeftHint = new Label
            {
                Text = StringResources.kg(),
                Location = new Point(15, 88),
                Size = new Size(410, 30),
                ForeColor = Color.DimGray,
                Font = new Font(StringResources.jc(), 8.25f, FontStyle.Italic)
            };

            var headerCenterLabel = new Label
            {
                Text = StringResources.kH(),
                Location = new Point(15, 122),
                AutoSize = true,
                Font = new Font(StringResources.jc(), 9f, FontStyle.Bold),
                ForeColor = Color.Black
            };
            altHeaderCenterBox = new TextBox
            {
                Location = new Point(15, 142),
                Size = new Size(410, 44),
                Multiline = true,
                AcceptsReturn = true,
                ScrollBars = ScrollBars.Vertical,
                Font = new Font(StringResources.jc(), 9.5f)
            };
            var headerCenterHint = new Label
            {
                Text = StringResources.kh(),
                Location = new Point(15, 188),
                Size = new Size(410, 20),
                ForeColor = Color.DimGray,
                Font = new Font(StringResources.jc(), 8.25f, FontStyle.Italic)
            };

            var footerCenterLabel = new Label
            {
                Text = StringResources.kI(),
                Location = new Point(15, 212),
                AutoSize = true,
                Font = new Font(StringResources.jc(), 9f, FontStyle.Bold),
                ForeColor = Color.Black
            };
            altFooterCenterBox = new TextBox
            {
                Location = new Point(15, 232),
                Size = new Size(195, 25),
                Font = new Font(StringResources.jc(), 9.5f)
            };
            var headerRightLabel = new Label
            {
                Text = StringResources.ki(),
                Location = new Point(220, 212),
                AutoSize = true,
                Font = new Font(StringResources.jc(), 9f, FontStyle.Bold),
                ForeColor = Color.Black
            };
            altHeaderRightBox = new TextBox
            {
                Location = new Point(220, 232),
                Size = new Size(205, 25),
                Font = new Font(StringResources.jc(), 9.5f)
            };
            var nameHint = new Label
            {
                Text = StringResources.kJ(),
                Location = new Point(15, 260),
                Size = new Size(410, 18),
                ForeColor = Color.DimGray,
                Font = new Font(StringResources.jc(), 8.25f, FontStyle.Italic)
            };

            var footerLeftLabel = new Label
            {
                Text = StringResources.kj(),
                Location = new Point(15, 282),
                AutoSize = true,
                Font = new Font(StringResources.jc(), 9f, FontStyle.Bold),
                ForeColor = Color.Black
            };
            altFooterLeftBox = new TextBox
            {
                Location = new Point(15, 302),
                Size = new Size(410, 64),
                Multiline = true,
                AcceptsReturn = true,
                ScrollBars = ScrollBars.Vertical,
                Font = new Font(StringResources.jc(), 9.5f)
            };
            var footerLeftHint = new Label
            {
                Text = StringResources.kK(),
                Location = new Point(15, 370),
                Size = new Size(410, 32),
                ForeColor = Color.DimGray,
                Font = new Font(StringResources.jc(), 8.25f, FontStyle.Italic)
            };

            headerGroup.Controls.Add(headerLeftLabel);
            headerGroup.Controls.Add(altHeaderLeftBox);
            headerGroup.Controls.Add(headerLeftHint);
            headerGroup.Controls.Add(headerCenterLabel);
            headerGroup.Controls.Add(altHeaderCenterBox);
            headerGroup.Controls.Add(headerCenterHint);
            headerGroup.Controls.Add(footerCenterLabel);
            headerGroup.Controls.Add(altFooterCenterBox);
            headerGroup.Controls.Add(headerRightLabel);
            headerGroup.Controls.Add(altHeaderRightBox);
            headerGroup.Controls.Add(nameHint);
            headerGroup.Controls.Add(footerLeftLabel);
            headerGroup.Controls.Add(altFooterLeftBox);
            headerGroup.Controls.Add(footerLeftHint);
            v.Controls.Add(headerGroup);

            var footerGroup = new GroupBox
            {
                Text = StringResources.kk(),
                Font = new Font(StringResources.jc(), 9.5f, FontStyle.Bold),
                Location = new Point(462, 10),
                Size = new Size(440, 465),
                ForeColor = Color.FromArgb(160, 20, 20)
            };

            var footerRightLabel = new Label
            {
                Text = StringResources.kL(),
                Location = new Point(15, 20),
                AutoSize = true,
                Font = new Font(StringResources.jc(), 9f, FontStyle.Bold),
                ForeColor = Color.Black
            };
            altFooterRightBox = new TextBox
            {
                Location = new Point(15, 42),
                Size = new Size(410, 46),
                Multiline = true,
                AcceptsReturn = true,
                ScrollBars = ScrollBars.Vertical,
                Font = new Font(StringResources.jc(), 9.5f)
            };
            var footerRightHint = new Label
            {
                Text = StringResources.kl(),
                Location = new Point(15, 91),
                Size = new Size(410, 20),
                ForeColor = Color.DimGray,
                Font = new Font(StringResources.jc(), 8.25f, FontStyle.Italic)
            };

            var pageNumberLabel = new Label
            {
                Text = StringResources.kM(),
                Location = new Point(15, 114),
                AutoSize = true,
                Font = new Font(StringResources.jc(), 9f, FontStyle.Bold),
                ForeColor = Color.Black
            };
            altPageNumberFormatBox = new TextBox
            {
                Location = new Point(15, 134),
                Size = new Size(410, 25),
                Font = new Font(StringResources.jc(), 9.5f)
            };
            // Reuses kE(), the same hint as the primary page number box.
            var pageNumberHint = new Label
            {
                Text = StringResources.kE(),
                Location = new Point(15, 161),
                Size = new Size(410, 20),
                ForeColor = Color.DimGray,
                Font = new Font(StringResources.jc(), 8.25f, FontStyle.Italic)
            };

            var documentTitleLabel = new Label
            {
                Text = StringResources.km(),
                Location = new Point(15, 184),
                AutoSize = true,
                Font = new Font(StringResources.jc(), 9f, FontStyle.Bold),
                ForeColor = Color.Black
            };
            altDocumentTitleBox = new TextBox
            {
                Location = new Point(15, 204),
                Size = new Size(410, 166),
                Multiline = true,
                ScrollBars = ScrollBars.Vertical,
                Font = new Font(StringResources.jc(), 9.5f)
            };
            var documentTitleHint = new Label
            {
                Text = StringResources.kN(),
                Location = new Point(15, 374),
                Size = new Size(410, 45),
                ForeColor = Color.DimGray,
                Font = new Font(StringResources.jc(), 8.25f, FontStyle.Italic)
            };

            footerGroup.Controls.Add(footerRightLabel);
            footerGroup.Controls.Add(altFooterRightBox);
            footerGroup.Controls.Add(footerRightHint);
            footerGroup.Controls.Add(pageNumberLabel);
            footerGroup.Controls.Add(altPageNumberFormatBox);
            footerGroup.Controls.Add(pageNumberHint);
            footerGroup.Controls.Add(documentTitleLabel);
            footerGroup.Controls.Add(altDocumentTitleBox);
            footerGroup.Controls.Add(documentTitleHint);
            v.Controls.Add(footerGroup);
        }

        /// <summary>
        /// Copies every stored value into the controls. The mode comes first, then margins, border,
        /// scale, font size, the two sets of header texts and the 23 column sizes, and the answers
        /// last. An exception in any step stops the steps after it, and the constructor then
        /// reports it.
        /// </summary>
        private void LoadSettings()
        {
            // Called before any PageSettings getter below is read.
            PageSettings.EnsureLoaded();

            // Standard is assigned first and alternate second. Each assignment that actually
            // changes a radio raises OnWorkTypeChanged, and the branch below then sets the margin
            // section again explicitly.
            standardModeRadio.Checked = !PageSettings.IsImperial();
            alternateModeRadio.Checked = PageSettings.IsImperial();

            // به‌روزرسانی رابط کاربری براساس مقدار خوانده شده
            if (PageSettings.IsImperial())
            {
                // Repeats the alternate branch of OnWorkTypeChanged but leaves statusLabel alone,
                // so a status text set by the handler during the radio assignment above survives.
                if (marginGroup != null) marginGroup.Text = StringResources.KI();
                SetMargins(2.0f, 2.0f, 3.0f, 1.5f);
                SetMarginsEnabled(false);
                rightMarginHint.Text = StringResources.Ki();
            }
            else
            {
                if (marginGroup != null) marginGroup.Text = StringResources.Kj();
                SetMarginsEnabled(true);
                rightMarginHint.Text = StringResources.KD();
                // A stored margin outside 0.0 to 10.0 throws here and stops the rest of the load.
                topMarginInput.Value = (decimal)PageSettings.TopMargin();
                bottomMarginInput.Value = (decimal)PageSettings.BottomMargin();
                leftMarginInput.Value = (decimal)PageSettings.LeftMargin();
                rightMarginInput.Value = (decimal)PageSettings.RightMargin();
            }

            // Setting Checked raises OnBorderCheckedChanged, and the explicit Enabled line below
            // sets the same state directly from storage.
            borderCheckBox.Checked = PageSettings.ShowBorder();
            scaleInput.Value = (decimal)PageSettings.ScalePercent();
            scaleInput.Enabled = PageSettings.ShowBorder();
            // Zero or a negative stored size becomes 13. A stored value outside 8 to 24 throws.
            this.fontSizeInput.Value = (decimal)(PageSettings.FontSize() > 0f ? PageSettings.FontSize() : 13f);

            // Only null falls back to A(). An empty stored value is kept, unlike most boxes below,
            // which use IsNullOrEmpty and substitute a default. The Replace chain first turns kn()
            // and a() into aS(), then turns every aS() into kn(), so all three forms come out as
            // kn(). Swapping the order would leave some of them unconverted.
            headerLeftBox.Text = (PageSettings.HeaderLeft() ?? StringResources.A()).Replace(StringResources.kn(), StringResources.aS()).Replace(StringResources.a(), StringResources.aS()).Replace(StringResources.aS(), StringResources.kn());
            headerCenterBox.Text = string.IsNullOrEmpty(PageSettings.HeaderCenter()) ? StringResources.Di() : PageSettings.HeaderCenter().Replace(StringResources.kn(), StringResources.aS()).Replace(StringResources.a(), StringResources.aS()).Replace(StringResources.aS(), StringResources.kn());
            // Footer center, header right and footer left skip the Replace chain and are shown
            // exactly as stored, or as their defaults when empty.
            footerCenterBox.Text = string.IsNullOrEmpty(PageSettings.FooterCenter()) ? StringResources.kO() : PageSettings.FooterCenter();
            headerRightBox.Text = string.IsNullOrEmpty(PageSettings.HeaderRight()) ? StringResources.ko() : PageSettings.HeaderRight();
            footerLeftBox.Text = string.IsNullOrEmpty(PageSettings.FooterLeft()) ? StringResources.kP() : PageSettings.FooterLeft();
            footerRightBox.Text = string.IsNullOrEmpty(PageSettings.FooterRight()) ? StringResources.cS() : PageSettings.FooterRight().Replace(StringResources.kn(), StringResources.aS()).Replace(StringResources.a(), StringResources.aS()).Replace(StringResources.aS(), StringResources.kn());
            string pageNumberFormat = PageSettings.PageNumberFormat();
            // Empty values and the two specific values kp() and kQ() are all shown as kq(), so the
            // box never shows those two forms.
            if (string.IsNullOrEmpty(pageNumberFormat) || pageNumberFormat == StringResources.kp() || pageNumberFormat == StringResources.kQ()) pageNumberFormat = StringResources.kq();
            pageNumberFormatBox.Text = pageNumberFormat;
            documentTitleBox.Text = string.IsNullOrEmpty(PageSettings.DocumentTitle()) ? StringResources.kR() : PageSettings.DocumentTitle().Replace(StringResources.kn(), StringResources.aS()).Replace(StringResources.a(), StringResources.aS()).Replace(StringResources.aS(), StringResources.kn());

            // As with the primary header-left box, only null gets the default, here kr().
            altHeaderLeftBox.Text = (PageSettings.AltHeaderLeft() ?? StringResources.kr()).Replace(StringResources.kn(), StringResources.aS()).Replace(StringResources.a(), StringResources.aS()).Replace(StringResources.aS(), StringResources.kn());
            altHeaderCenterBox.Text = string.IsNullOrEmpty(PageSettings.AltHeaderCenter()) ? StringResources.kS() : PageSettings.AltHeaderCenter().Replace(StringResources.kn(), StringResources.aS()).Replace(StringResources.a(), StringResources.aS()).Replace(StringResources.aS(), StringResources.kn());
            altFooterCenterBox.Text = string.IsNullOrEmpty(PageSettings.AltFooterCenter()) ? StringResources.kO() : PageSettings.AltFooterCenter();
            string altHeaderRight = string.IsNullOrEmpty(PageSettings.AltHeaderRight()) ? StringResources.ks() : PageSettings.AltHeaderRight();
            // If the text starts with g(), ignoring case, its first three characters are replaced
            // by bb(). OnSaveClick applies the same step before saving, so the box and the store
            // end up with the same form.
            if (altHeaderRight.StartsWith(StringResources.g(), StringComparison.OrdinalIgnoreCase)) altHeaderRight = StringResources.bb() + altHeaderRight.Substring(3);
            altHeaderRightBox.Text = altHeaderRight;
            altFooterLeftBox.Text = string.IsNullOrEmpty(PageSettings.AltFooterLeft()) ? StringResources.kT() : PageSettings.AltFooterLeft();
            altFooterRightBox.Text = string.IsNullOrEmpty(PageSettings.AltFooterRight()) ? StringResources.kt() : PageSettings.AltFooterRight().Replace(StringResources.kn(), StringResources.aS()).Replace(StringResources.a(), StringResources.aS()).Replace(StringResources.aS(), StringResources.kn());
            string altPageNumberFormat = PageSettings.AltPageNumberFormat();
            if (string.IsNullOrEmpty(altPageNumberFormat) || altPageNumberFormat == StringResources.kp() || altPageNumberFormat == StringResources.kQ()) altPageNumberFormat = StringResources.kq();
            altPageNumberFormatBox.Text = altPageNumberFormat;
            altDocumentTitleBox.Text = string.IsNullOrEmpty(PageSettings.AltDocumentTitle()) ? StringResources.kU() : PageSettings.AltDocumentTitle().Replace(StringResources.kn(), StringResources.aS()).Replace(StringResources.a(), StringResources.aS()).Replace(StringResources.aS(), StringResources.kn());

            // Each stored size must lie within 8 to 24, the range these inputs were built with. A
            // value outside it throws and stops the load at that input.
            offset01Input.Value = (decimal)PageSettings.ColumnOffset01();
            offset02Input.Value = (decimal)PageSettings.ColumnOffset02();
            offset03Input.Value = (decimal)PageSettings.ColumnOffset03();
            offset04Input.Value = (decimal)PageSettings.ColumnOffset04();
            offset05Input.Value = (decimal)PageSettings.ColumnOffset05();
            offset06Input.Value = (decimal)PageSettings.ColumnOffset06();
            offset07Input.Value = (decimal)PageSettings.ColumnOffset07();
            offset08Input.Value = (decimal)PageSettings.ColumnOffset08();
            offset09Input.Value = (decimal)PageSettings.ColumnOffset09();
            offset10Input.Value = (decimal)PageSettings.ColumnOffset10();
            offset11Input.Value = (decimal)PageSettings.ColumnOffset11();
            offset12Input.Value = (decimal)PageSettings.ColumnOffset12();

            offset13Input.Value = (decimal)PageSettings.ColumnOffset13();
            offset14Input.Value = (decimal)PageSettings.ColumnOffset14();
            offset15Input.Value = (decimal)PageSettings.ColumnOffset15();
            offset16Input.Value = (decimal)PageSettings.ColumnOffset16();
            offset17Input.Value = (decimal)PageSettings.ColumnOffset17();
            offset18Input.Value = (decimal)PageSettings.ColumnOffset18();
            offset19Input.Value = (decimal)PageSettings.ColumnOffset19();
            offset20Input.Value = (decimal)PageSettings.ColumnOffset20();
            offset21Input.Value = (decimal)PageSettings.ColumnOffset21();
            offset22Input.Value = (decimal)PageSettings.ColumnOffset22();
            offset23Input.Value = (decimal)PageSettings.ColumnOffset23();

            // A failure to load the answers leaves the list with its previous contents (empty on
            // first load), the tab still opens, and Save leaves the stored answers untouched. This
            // comes after all settings fields so that a bad answer store cannot stop them from loading.
            try
            {
                // The list is replaced only when Load returns. This call also fills the grid and
                // count label for the first time, since building the tab did not.
                answers = AnswerStore.Load();
                answersLoaded = true;
                RefreshAnswers();
            }
            catch { }

            // Index 3 is the alternate header texts tab, the fourth one added in InitializeLayout.
            // The count check stops the selection from throwing if fewer pages exist.
            if (PageSettings.IsImperial() && tabControl.TabPages.Count >= 4)
                tabControl.SelectedIndex = 3;
        }

        /// <summary>
        /// Goes through SetMargins, so statusLabel is cleared as well. In the alternate mode both
        /// presets are disabled.
        /// </summary>
        private void OnFirstPresetClick(object v, EventArgs ea)
        {
            SetMargins(2.0f, 2.0f, 3.0f, 2.0f);
        }

        private void OnSecondPresetClick(object v, EventArgs ea)
        {
            SetMargins(2.0f, 2.0f, 3.0f, 1.5f);
        }

        /// <summary>
        /// Only toggles whether the scale can be edited. The stored border flag changes only on
        /// Save.
        /// </summary>
        private void OnBorderCheckedChanged(object v, EventArgs ea)
        {
            scaleInput.Enabled = borderCheckBox.Checked;
        }

        /// <summary>
        /// Any margin change clears statusLabel. The null check covers changes made before the
        /// label is created.
        /// </summary>
        private void OnMarginValueChanged(object v, EventArgs ea)
        {
            if (statusLabel != null)
                statusLabel.Text = StringResources.A();
        }

        /// <summary>
        /// Writes every tab back to PageSettings, then the answers, then reports success and closes
        /// with DialogResult.OK. An exception stops the writes that follow it and keeps the dialog
        /// open with an error message, but the writes already done stay.
        /// </summary>
        private void OnSaveClick(object v, EventArgs ea)
        {
            try
            {
                // The unit system, margins, border and scale are assigned first. SaveCurrentUnits
                // and ValidateAndSaveMargins are then called with all of them in place.
                PageSettings.Units(alternateModeRadio.Checked ? UnitSystem.Imperial : UnitSystem.Metric);

                PageSettings.TopMargin((float)topMarginInput.Value);
                PageSettings.BottomMargin((float)bottomMarginInput.Value);
                PageSettings.LeftMargin((float)leftMarginInput.Value);
                PageSettings.RightMargin((float)rightMarginInput.Value);

                PageSettings.ShowBorder(borderCheckBox.Checked);
                // The scale input has no decimal places, so the cast to int loses nothing.
                PageSettings.ScalePercent((int)scaleInput.Value);
                PageSettings.SaveCurrentUnits();
                PageSettings.ValidateAndSaveMargins();

                PageSettings.SaveFontSize((float)fontSizeInput.Value);

                // Every text except the document title is trimmed before saving. The multiline
                // title keeps its leading and trailing whitespace and line breaks.
                PageSettings.SaveHeaders(
                    headerLeftBox.Text.Trim(),
                    headerCenterBox.Text.Trim(),
                    headerRightBox.Text.Trim(),
                    footerLeftBox.Text.Trim(),
                    footerCenterBox.Text.Trim(),
                    footerRightBox.Text.Trim(),
                    pageNumberFormatBox.Text.Trim(),
                    documentTitleBox.Text
                );

                // Same prefix step as in LoadSettings. Typed text starting with g() is saved with
                // its first three characters replaced by bb().
                string altHeaderRight = altHeaderRightBox.Text.Trim();
                if (altHeaderRight.StartsWith(StringResources.g(), StringComparison.OrdinalIgnoreCase))
                    altHeaderRight = StringResources.bb() + altHeaderRight.Substring(3);

                PageSettings.SaveAltHeaders(
                    altHeaderLeftBox.Text.Trim(),
                    altHeaderCenterBox.Text.Trim(),
                    altHeaderRight,
                    altFooterLeftBox.Text.Trim(),
                    altFooterCenterBox.Text.Trim(),
                    altFooterRightBox.Text.Trim(),
                    altPageNumberFormatBox.Text.Trim(),
                    altDocumentTitleBox.Text
                );

                // The argument order is offset 01 to 12 here and 13 to 23 in the next call. It
                // must match the parameter order of the two PageSettings methods.
                PageSettings.SaveFirstColumnOffsets(
                    (float)offset01Input.Value,
                    (float)offset02Input.Value,
                    (float)offset03Input.Value,
                    (float)offset04Input.Value,
                    (float)offset05Input.Value,
                    (float)offset06Input.Value,
                    (float)offset07Input.Value,
                    (float)offset08Input.Value,
                    (float)offset09Input.Value,
                    (float)offset10Input.Value,
                    (float)offset11Input.Value,
                    (float)offset12Input.Value
                );

                PageSettings.SaveSecondColumnOffsets(
                    (float)offset13Input.Value,
                    (float)offset14Input.Value,
                    (float)offset15Input.Value,
                    (float)offset16Input.Value,
                    (float)offset17Input.Value,
                    (float)offset18Input.Value,
                    (float)offset19Input.Value,
                    (float)offset20Input.Value,
                    (float)offset21Input.Value,
                    (float)offset22Input.Value,
                    (float)offset23Input.Value
                );

                // Answers are written only when they were loaded or restored, and a failure here
                // is swallowed. Settings saved above are therefore not rolled back, and the
                // success message still appears.
                try
                {
                    if (answersLoaded)
                    {
                        AnswerStore.Store(answers);
                        AnswerStore.Save();
                    }
                }
                catch { }

                MessageBox.Show(
                    StringResources.ku(),
                    StringResources.kV(),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information
                );

                // Closes only after the success message has been dismissed.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // Only ex.Message is shown, without the stack trace that the constructor's handler
                // includes.
                MessageBox.Show(
                    StringResources.kv() + ex.Message,
                    StringResources.kW(),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// After a Yes, it puts defaults into every control. Font size, both header sets, the
        /// column sizes and the answers are stored at once. Mode, margins, border and scale change
        /// only in the controls and are stored only when Save is pressed.
        /// </summary>
        private void OnResetClick(object v, EventArgs e)
        {
            if (MessageBox.Show(StringResources.kw(),
                    StringResources.jx(),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // These are the first preset's values, 2.0, 2.0, 3.0, 2.0.
                SetMargins(2.0f, 2.0f, 3.0f, 2.0f);

                standardModeRadio.Checked = true;
                borderCheckBox.Checked = false;
                scaleInput.Value = 0;
                fontSizeInput.Value = 13.0m;

                // Stored at once, unlike the margins above.
                PageSettings.SaveFontSize(13.0f);

                headerLeftBox.Text = StringResources.kX();
                headerCenterBox.Text = StringResources.Di();
                footerCenterBox.Text = StringResources.kO();
                headerRightBox.Text = StringResources.ko();
                footerLeftBox.Text = StringResources.kP();
                footerRightBox.Text = StringResources.cS();
                pageNumberFormatBox.Text = StringResources.kq();
                documentTitleBox.Text = StringResources.kR();

                // Arguments follow SaveHeaders' order, so header right gets ko() and footer center
                // gets kO(), the same values just put in the boxes. The document title is passed
                // from the box, which now holds kR().
                PageSettings.SaveHeaders(StringResources.kX(), StringResources.Di(), StringResources.ko(), StringResources.kP(), StringResources.kO(), StringResources.cS(), StringResources.kq(), documentTitleBox.Text);

                altHeaderLeftBox.Text = StringResources.kr();
                altHeaderCenterBox.Text = StringResources.kS();
                altFooterCenterBox.Text = StringResources.kO();
                altHeaderRightBox.Text = StringResources.ks();
                altFooterLeftBox.Text = StringResources.kT();
                altFooterRightBox.Text = StringResources.kt();
                altPageNumberFormatBox.Text = StringResources.kq();
                altDocumentTitleBox.Text = StringResources.kU();

                PageSettings.SaveAltHeaders(StringResources.kr(), StringResources.kS(), StringResources.ks(), StringResources.kT(), StringResources.kO(), StringResources.kt(), StringResources.kq(), altDocumentTitleBox.Text);

                // These reset the stored sizes. The lines below set the controls to the same
                // numbers as the build defaults in BuildFontSizesTab, and both places must stay in
                // step.
                PageSettings.ResetFirstColumnOffsets();
                PageSettings.ResetSecondColumnOffsets();

                offset01Input.Value = 12.0m;
                offset02Input.Value = 13.0m;
                offset03Input.Value = 12.0m;
                offset04Input.Value = 12.0m;
                offset05Input.Value = 12.0m;
                offset06Input.Value = 13.0m;
                offset07Input.Value = 12.0m;
                offset08Input.Value = 13.0m;
                offset09Input.Value = 12.0m;
                offset10Input.Value = 11.0m;
                offset11Input.Value = 13.0m;
                offset12Input.Value = 14.0m;

                offset13Input.Value = 15.0m;
                offset14Input.Value = 14.0m;
                offset15Input.Value = 14.0m;
                offset16Input.Value = 14.0m;
                offset17Input.Value = 14.0m;
                offset18Input.Value = 12.0m;
                offset19Input.Value = 14.0m;
                offset20Input.Value = 14.0m;
                offset21Input.Value = 12.0m;
                offset22Input.Value = 14.0m;
                offset23Input.Value = 14.0m;

                // بازگشت جدول جوابنامه به لیست اولیه
                try
                {
                    // Unlike RestoreAnswers, this stores the defaults at once. A failure is
                    // swallowed, so the confirmation message still appears.
                    answers = AnswerStore.Defaults();
                    answersLoaded = true;
                    AnswerStore.Store(answers);
                    AnswerStore.Save();
                    RefreshAnswers();
                }
                catch { }

                MessageBox.Show(StringResources.kx(),
                    StringResources.GetString741(),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Holds the key that SaveAnswer looks up in answers. Matches is passed to List.FindIndex
        /// as a predicate.
        /// </summary>
        private sealed class SearchCriteria
        {
            public string searchName;

            /// <summary>
            /// Compares with OrdinalIgnoreCase, so case differences are ignored. Two null titles
            /// match each other, while a null and a non-null title do not.
            /// </summary>
            public bool Matches(AnswerEntry entry)
            {
                return string.Equals(entry.Title(), searchName, StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
