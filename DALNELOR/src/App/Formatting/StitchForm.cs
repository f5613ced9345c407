using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace App.Formatting
{
    /// <summary>
    /// Dialog with two tabs over a live Word instance: one renumbers the leading chapter number of
    /// headings in the active document, the other joins a list of files into a new document and
    /// renumbers each joined part's headings by its position in the list.
    /// </summary>
    public class StitchForm : Form
    {
        private Microsoft.Office.Interop.Word.Application wordApp;
        private TabControl tabControl;
        private TextBox oldNumberTextBox;
        private TextBox newNumberTextBox;
        private RadioButton replaceModeRadio;
        private RadioButton offsetModeRadio;
        private NumericUpDown offsetUpDown;
        private RadioButton selectionScopeRadio;
        private RadioButton documentScopeRadio;
        private CheckBox skipTablesCheckBox;
        private CheckBox skipExcludedCheckBox;
        private CheckBox reservedCheckBox;
        private ListBox previewListBox;
        private Button renumberButton;
        private Button renumberCloseButton;
        private ListView fileListView;
        private Button addFilesButton;
        private Button removeFilesButton;
        private Button moveUpButton;
        private Button moveDownButton;
        private Button stitchButton;
        private Button stitchCloseButton;
        private ProgressBar progressBar;
        private Label statusLabel;

        /// <summary>
        /// The Word application must be the running instance whose active document and selection
        /// the renumber tab edits; it is stored and never opened or quit here.
        /// </summary>
        public StitchForm(Microsoft.Office.Interop.Word.Application application)
        {
            this.wordApp = application;
            this.InitializeLayout();
            // The layout is built before the preview, because UpdatePreview reads the mode radio,
            // text boxes and spin box that InitializeLayout creates.
            this.UpdatePreview();
        }

        private void InitializeLayout()
        {
            this.Text = Localization.StringResources.FormTitle();
            this.ClientSize = new Size(860, 660);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            // Scaling is off because every control below is placed with fixed pixel positions and
            // sizes that assume the 860 by 660 client area.
            this.AutoScaleMode = AutoScaleMode.None;
            this.Font = new Font(Localization.StringResources.UiFontName(), 9.5F, FontStyle.Regular);
            this.BackColor = Color.White;

            Panel headerPanel = new Panel
            {
                Dock = DockStyle.Top,
                Height = 72,
                BackColor = Color.FromArgb(16, 110, 190)
            };
            Label titleLabel = new Label
            {
                Text = Localization.StringResources.HeaderTitle(),                Font = new Font(Localization.StringResources.UiFontName(), 12F, FontStyle.Bold),
                ForeColor = Color.White,
                Location = new Point(18, 12),
                AutoSize = true
            };
            Label subtitleLabel = new Label
            {
                Text = Localization.StringResources.HeaderSubtitle(),                Font = new Font(Localization.StringResources.UiFontName(), 9F, FontStyle.Regular),
                ForeColor = Color.FromArgb(220, 235, 252),
                Location = new Point(19, 40),
                AutoSize = true
            };
            headerPanel.Controls.Add(titleLabel);
            headerPanel.Controls.Add(subtitleLabel);
            this.Controls.Add(headerPanel);
            this.tabControl = new TabControl
            {
                Dock = DockStyle.Fill,
                Font = new Font(Localization.StringResources.UiFontName(), 9.5F, FontStyle.Bold)
            };
            TabPage renumberPage = new TabPage(Localization.StringResources.RenumberTabTitle());            renumberPage.BackColor = Color.White;
            renumberPage.Font = new Font(Localization.StringResources.UiFontName(), 9.5F, FontStyle.Regular);
            TabPage stitchPage = new TabPage(Localization.StringResources.StitchTabTitle());            stitchPage.BackColor = Color.White;
            stitchPage.Font = new Font(Localization.StringResources.UiFontName(), 9.5F, FontStyle.Regular);
            this.BuildRenumberTab(renumberPage);
            this.BuildStitchTab(stitchPage);
            this.tabControl.TabPages.Add(renumberPage);
            this.tabControl.TabPages.Add(stitchPage);
            this.Controls.Add(this.tabControl);
            // The tab control is added after the header panel; bringing it to the front makes its
            // Fill docking take the space left below the Top-docked header instead of running
            // under it.
            this.tabControl.BringToFront();
        }

        private void BuildRenumberTab(TabPage page)
        {
            Panel container = new Panel
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(12),
                AutoScroll = true
            };
            GroupBox modeGroup = new GroupBox
            {
                Text = Localization.StringResources.ModeGroupTitle(),                Location = new Point(15, 10),
                Size = new Size(810, 118),
                Font = new Font(Localization.StringResources.UiFontName(), 9.5F, FontStyle.Bold)
            };
            FlowLayoutPanel replaceRow = new FlowLayoutPanel
            {
                Location = new Point(15, 25),
                Size = new Size(780, 36),
                FlowDirection = FlowDirection.LeftToRight,
                WrapContents = false,
                AutoSize = false
            };
            this.replaceModeRadio = new RadioButton
            {
                Text = Localization.StringResources.ReplaceModeText(),                AutoSize = true,
                Checked = true,
                Font = new Font(Localization.StringResources.UiFontName(), 9.5F, FontStyle.Bold),
                ForeColor = Color.FromArgb(16, 110, 190),
                Margin = new Padding(0, 4, 10, 0)
            };
            // Both mode radios share one group, so switching mode raises CheckedChanged on both;
            // each handler refreshes the enabled state and the preview.
            this.replaceModeRadio.CheckedChanged += this.ReplaceModeRadio_CheckedChanged;
            Label oldLabel = new Label
            {
                Text = Localization.StringResources.OldNumberLabel(),                AutoSize = true,
                Font = new Font(Localization.StringResources.UiFontName(), 9.5F),
                Margin = new Padding(0, 6, 4, 0)
            };
            this.oldNumberTextBox = new TextBox
            {
                Text = Localization.StringResources.DefaultOldNumber(),                Width = 45,
                Font = new Font(Localization.StringResources.UiFontName(), 9.5F, FontStyle.Bold),
                TextAlign = HorizontalAlignment.Center,
                Margin = new Padding(0, 3, 14, 0)
            };
            this.oldNumberTextBox.TextChanged += this.OldNumberTextBox_TextChanged;
            Label newLabel = new Label
            {
                Text = Localization.StringResources.NewNumberLabel(),                AutoSize = true,
                Font = new Font(Localization.StringResources.UiFontName(), 9.5F),
                Margin = new Padding(0, 6, 4, 0)
            };
            this.newNumberTextBox = new TextBox
            {
                Text = Localization.StringResources.DefaultNewNumber(),                Width = 45,
                Font = new Font(Localization.StringResources.UiFontName(), 9.5F, FontStyle.Bold),
                TextAlign = HorizontalAlignment.Center,
                Margin = new Padding(0, 3, 14, 0)
            };
            this.newNumberTextBox.TextChanged += this.NewNumberTextBox_TextChanged;
            Label presetLabel = new Label
            {
                Text = Localization.StringResources.PresetLabel(),                AutoSize = true,
                ForeColor = Color.Gray,
                Font = new Font(Localization.StringResources.UiFontName(), 9F),
                Margin = new Padding(0, 6, 6, 0)
            };
            Button presetButton1 = new Button
            {
                Text = Localization.StringResources.PresetButton1Text(),                Size = new Size(54, 28),
                FlatStyle = FlatStyle.Flat,
                Margin = new Padding(0, 1, 4, 0)
            };
            presetButton1.Click += this.PresetButton1_Click;
            Button presetButton2 = new Button
            {
                Text = Localization.StringResources.PresetButton2Text(),                Size = new Size(54, 28),
                FlatStyle = FlatStyle.Flat,
                Margin = new Padding(0, 1, 4, 0)
            };
            presetButton2.Click += this.PresetButton2_Click;
            Button presetButton3 = new Button
            {
                Text = Localization.StringResources.PresetButton3Text(),                Size = new Size(54, 28),
                FlatStyle = FlatStyle.Flat,
                Margin = new Padding(0, 1, 4, 0)
            };
            presetButton3.Click += this.PresetButton3_Click;
            Label presetHint = new Label
            {
                Text = Localization.StringResources.PresetHint(),                AutoSize = true,
                ForeColor = Color.Gray,
                Font = new Font(Localization.StringResources.UiFontName(), 9F),
                Margin = new Padding(0, 6, 0, 0)
            };
            replaceRow.Controls.Add(this.replaceModeRadio);
            replaceRow.Controls.Add(oldLabel);
            replaceRow.Controls.Add(this.oldNumberTextBox);
            replaceRow.Controls.Add(newLabel);
            replaceRow.Controls.Add(this.newNumberTextBox);
            replaceRow.Controls.Add(presetLabel);
            replaceRow.Controls.Add(presetButton1);
            replaceRow.Controls.Add(presetButton2);
            replaceRow.Controls.Add(presetButton3);
            replaceRow.Controls.Add(presetHint);
            modeGroup.Controls.Add(replaceRow);
            FlowLayoutPanel offsetRow = new FlowLayoutPanel
            {
                Location = new Point(15, 68),
                Size = new Size(780, 36),
                FlowDirection = FlowDirection.LeftToRight,
                WrapContents = false,
                AutoSize = false
            };
            this.offsetModeRadio = new RadioButton
            {
                Text = Localization.StringResources.OffsetModeText(),                AutoSize = true,
                Font = new Font(Localization.StringResources.UiFontName(), 9.5F, FontStyle.Bold),
                ForeColor = Color.Black,
                Margin = new Padding(0, 4, 10, 0)
            };
            this.offsetModeRadio.CheckedChanged += this.OffsetModeRadio_CheckedChanged;
            // Offset mode shifts the first number of each heading by this value, from -10 to 50.
            // The box starts disabled because replace mode is checked first.
            this.offsetUpDown = new NumericUpDown
            {
                Minimum = new decimal(-10),
                Maximum = new decimal(50),
                Value = new decimal(1),
                Width = 55,
                Enabled = false,
                Font = new Font(Localization.StringResources.UiFontName(), 9.5F, FontStyle.Bold),
                TextAlign = HorizontalAlignment.Center,
                Margin = new Padding(0, 3, 10, 0)
            };
            this.offsetUpDown.ValueChanged += this.OffsetUpDown_ValueChanged;
            Label offsetHint = new Label
            {
                Text = Localization.StringResources.OffsetHint(),                AutoSize = true,
                Font = new Font(Localization.StringResources.UiFontName(), 9F),
                ForeColor = Color.FromArgb(80, 80, 80),
                Margin = new Padding(0, 6, 0, 0)
            };
            offsetRow.Controls.Add(this.offsetModeRadio);
            offsetRow.Controls.Add(this.offsetUpDown);
            offsetRow.Controls.Add(offsetHint);
            modeGroup.Controls.Add(offsetRow);
            container.Controls.Add(modeGroup);
            GroupBox scopeGroup = new GroupBox
            {
                Text = Localization.StringResources.ScopeGroupTitle(),                Location = new Point(15, 134),
                Size = new Size(810, 142),
                Font = new Font(Localization.StringResources.UiFontName(), 9.5F, FontStyle.Bold)
            };
            this.selectionScopeRadio = new RadioButton
            {
                Text = Localization.StringResources.SelectionScopeText(),                Location = new Point(15, 26),
                AutoSize = true,
                Checked = true,
                Font = new Font(Localization.StringResources.UiFontName(), 9.5F, FontStyle.Bold),
                ForeColor = Color.FromArgb(0, 100, 0)
            };
            this.documentScopeRadio = new RadioButton
            {
                Text = Localization.StringResources.DocumentScopeText(),                Location = new Point(15, 52),
                AutoSize = true,
                Font = new Font(Localization.StringResources.UiFontName(), 9.5F, FontStyle.Regular),
                ForeColor = Color.Black
            };
            // Skipping tables is on by default, so numbers inside table cells stay as they are
            // unless the user clears this box.
            this.skipTablesCheckBox = new CheckBox
            {
                Text = Localization.StringResources.SkipTablesText(),                Location = new Point(15, 80),
                AutoSize = true,
                Checked = true,
                Font = new Font(Localization.StringResources.UiFontName(), 9.5F, FontStyle.Bold),
                ForeColor = Color.FromArgb(180, 40, 20)
            };
            this.skipExcludedCheckBox = new CheckBox
            {
                Text = Localization.StringResources.SkipExcludedText(),                Location = new Point(15, 108),
                AutoSize = true,
                Checked = true,
                Font = new Font(Localization.StringResources.UiFontName(), 9.5F, FontStyle.Regular),
                ForeColor = Color.FromArgb(40, 40, 40)
            };
            scopeGroup.Controls.Add(this.selectionScopeRadio);
            scopeGroup.Controls.Add(this.documentScopeRadio);
            scopeGroup.Controls.Add(this.skipTablesCheckBox);
            scopeGroup.Controls.Add(this.skipExcludedCheckBox);
            container.Controls.Add(scopeGroup);
            GroupBox previewGroup = new GroupBox
            {
                Text = Localization.StringResources.PreviewGroupTitle(),                Location = new Point(15, 282),
                Size = new Size(810, 145),
                Font = new Font(Localization.StringResources.UiFontName(), 9.5F, FontStyle.Bold)
            };
            this.previewListBox = new ListBox
            {
                Location = new Point(15, 24),
                Size = new Size(780, 108),
                Font = new Font(Localization.StringResources.PreviewFontName(), 10F),
                BackColor = Color.FromArgb(248, 250, 252),
                ForeColor = Color.FromArgb(30, 40, 50)
            };
            previewGroup.Controls.Add(this.previewListBox);
            container.Controls.Add(previewGroup);
            Panel buttonPanel = new Panel
            {
                Location = new Point(15, 435),
                Size = new Size(810, 56)
            };
            this.renumberButton = new Button
            {
                Text = Localization.StringResources.RenumberButtonText(),                Location = new Point(410, 4),
                Size = new Size(280, 46),
                BackColor = Color.FromArgb(16, 110, 190),
                ForeColor = Color.White,
                Font = new Font(Localization.StringResources.UiFontName(), 10.5F, FontStyle.Bold),
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand
            };
            this.renumberButton.FlatAppearance.BorderSize = 0;
            this.renumberButton.Click += this.RenumberButton_Click;
            this.renumberCloseButton = new Button
            {
                Text = Localization.StringResources.CloseButtonText(),                Location = new Point(700, 4),
                Size = new Size(100, 46),
                BackColor = Color.FromArgb(230, 235, 240),
                Font = new Font(Localization.StringResources.UiFontName(), 10F),
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand
            };
            this.renumberCloseButton.FlatAppearance.BorderColor = Color.FromArgb(200, 210, 220);
            this.renumberCloseButton.Click += this.RenumberCloseButton_Click;
            buttonPanel.Controls.Add(this.renumberButton);
            buttonPanel.Controls.Add(this.renumberCloseButton);
            container.Controls.Add(buttonPanel);
            page.Controls.Add(container);
        }

        /// <summary>
        /// Only the inputs of the checked mode stay editable, so the user cannot edit values the
        /// renumber step will ignore.
        /// </summary>
        private void UpdateModeControls()
        {
            bool replaceMode = this.replaceModeRadio.Checked;
            this.oldNumberTextBox.Enabled = replaceMode;
            this.newNumberTextBox.Enabled = replaceMode;
            this.offsetUpDown.Enabled = !replaceMode;
        }

        /// <summary>
        /// Rebuilds the sample lines shown for the current settings. It can run from event handlers
        /// raised while the layout is still being built, before every control exists, so each
        /// control is null-checked and a default stands in for any that is missing.
        /// </summary>
        private void UpdatePreview()
        {
            if (this.previewListBox == null)
                return;

            this.previewListBox.Items.Clear();
            // Trailing dots are trimmed the same way in RenumberButton_Click, so the preview
            // matches what will be searched for. The offset casts the decimal spin value to int;
            // the spin box only allows whole numbers from -10 to 50.
            string oldNumber = (this.oldNumberTextBox != null) ? this.oldNumberTextBox.Text.Trim().TrimEnd(new char[] { '.' }) : Localization.StringResources.DefaultOldNumber();            string newNumber = (this.newNumberTextBox != null) ? this.newNumberTextBox.Text.Trim().TrimEnd(new char[] { '.' }) : Localization.StringResources.DefaultNewNumber();            int offset = (int)((this.offsetUpDown != null) ? this.offsetUpDown.Value : 1m);
            if (this.replaceModeRadio != null && this.replaceModeRadio.Checked)
            {
                this.previewListBox.Items.Add(string.Format(Localization.StringResources.ReplacePreview1(), oldNumber, newNumber));                this.previewListBox.Items.Add(string.Format(Localization.StringResources.ReplacePreview2(), oldNumber, newNumber));                this.previewListBox.Items.Add(string.Format(Localization.StringResources.ReplacePreview3(), oldNumber, newNumber));                this.previewListBox.Items.Add(string.Format(Localization.StringResources.ReplacePreview4(), oldNumber, newNumber));                this.previewListBox.Items.Add(string.Format(Localization.StringResources.ReplacePreview5(), oldNumber, newNumber));                this.previewListBox.Items.Add(Localization.StringResources.PreviewFooter());            }
            else
            {
                // The samples show chapters 1 and 2 after the shift; with an offset of 3 they read
                // 4 and 5.
                this.previewListBox.Items.Add(string.Format(Localization.StringResources.OffsetPreview1(), 1 + offset));                this.previewListBox.Items.Add(string.Format(Localization.StringResources.OffsetPreview2(), 1 + offset));                this.previewListBox.Items.Add(string.Format(Localization.StringResources.OffsetPreview3(), 2 + offset));                this.previewListBox.Items.Add(string.Format(Localization.StringResources.OffsetPreview4(), 2 + offset));                this.previewListBox.Items.Add(Localization.StringResources.PreviewFooter());            }
        }

        private void BuildStitchTab(TabPage page)
        {
            Panel container = new Panel
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(12),
                AutoScroll = true
            };
            Label introLabel = new Label
            {
                Text = Localization.StringResources.StitchIntro(),                Location = new Point(15, 10),
                AutoSize = true,
                ForeColor = Color.FromArgb(30, 40, 50)
            };
            container.Controls.Add(introLabel);
            this.fileListView = new ListView
            {
                Location = new Point(15, 52),
                Size = new Size(645, 240),
                View = View.Details,
                FullRowSelect = true,
                GridLines = true,
                Font = new Font(Localization.StringResources.UiFontName(), 9.5F)
            };
            this.fileListView.Columns.Add(Localization.StringResources.IndexColumnHeader(), 55, HorizontalAlignment.Center);            this.fileListView.Columns.Add(Localization.StringResources.FileNameColumnHeader(), 295, HorizontalAlignment.Left);            this.fileListView.Columns.Add(Localization.StringResources.FilePathColumnHeader(), 285, HorizontalAlignment.Left);            container.Controls.Add(this.fileListView);
            this.addFilesButton = new Button
            {
                Text = Localization.StringResources.AddFilesText(),                Location = new Point(675, 52),
                Size = new Size(130, 34),
                FlatStyle = FlatStyle.Flat,
                Font = new Font(Localization.StringResources.UiFontName(), 9.5F, FontStyle.Bold),
                BackColor = Color.FromArgb(235, 243, 252),
                ForeColor = Color.FromArgb(16, 110, 190)
            };
            this.addFilesButton.FlatAppearance.BorderColor = Color.FromArgb(16, 110, 190);
            this.addFilesButton.Click += this.AddFilesButton_Click;
            this.removeFilesButton = new Button
            {
                Text = Localization.StringResources.RemoveFilesText(),                Location = new Point(675, 92),
                Size = new Size(130, 32),
                FlatStyle = FlatStyle.Flat
            };
            this.removeFilesButton.Click += this.RemoveFilesButton_Click;
            this.moveUpButton = new Button
            {
                Text = Localization.StringResources.MoveUpText(),                Location = new Point(675, 130),
                Size = new Size(130, 32),
                FlatStyle = FlatStyle.Flat
            };
            this.moveUpButton.Click += this.MoveUpButton_Click;
            this.moveDownButton = new Button
            {
                Text = Localization.StringResources.MoveDownText(),                Location = new Point(675, 168),
                Size = new Size(130, 32),
                FlatStyle = FlatStyle.Flat
            };
            this.moveDownButton.Click += this.MoveDownButton_Click;
            Button clearButton = new Button
            {
                Text = Localization.StringResources.ClearFilesText(),                Location = new Point(675, 206),
                Size = new Size(130, 32),
                FlatStyle = FlatStyle.Flat
            };
            clearButton.Click += this.ClearFilesButton_Click;
            container.Controls.Add(this.addFilesButton);
            container.Controls.Add(this.removeFilesButton);
            container.Controls.Add(this.moveUpButton);
            container.Controls.Add(this.moveDownButton);
            container.Controls.Add(clearButton);
            this.statusLabel = new Label
            {
                Text = Localization.StringResources.StatusReadyText(),                Location = new Point(15, 305),
                AutoSize = true,
                ForeColor = Color.Gray,
                Font = new Font(Localization.StringResources.UiFontName(), 9F)
            };
            container.Controls.Add(this.statusLabel);
            this.progressBar = new ProgressBar
            {
                Location = new Point(15, 328),
                Size = new Size(790, 20),
                Visible = false
            };
            container.Controls.Add(this.progressBar);
            Label hintLabel = new Label
            {
                Text = Localization.StringResources.StitchHint(),                Location = new Point(15, 356),
                Size = new Size(790, 48),
                ForeColor = Color.FromArgb(0, 110, 50),
                Font = new Font(Localization.StringResources.UiFontName(), 9.5F, FontStyle.Italic)
            };
            container.Controls.Add(hintLabel);
            Panel buttonPanel = new Panel
            {
                Location = new Point(15, 415),
                Size = new Size(810, 56)
            };
            this.stitchButton = new Button
            {
                Text = Localization.StringResources.StitchButtonText(),                Location = new Point(410, 4),
                Size = new Size(280, 46),
                BackColor = Color.FromArgb(0, 130, 60),
                ForeColor = Color.White,
                Font = new Font(Localization.StringResources.UiFontName(), 10.5F, FontStyle.Bold),
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand
            };
            this.stitchButton.FlatAppearance.BorderSize = 0;
            this.stitchButton.Click += this.StitchButton_Click;
            this.stitchCloseButton = new Button
            {
                Text = Localization.StringResources.CloseButtonText(),                Location = new Point(700, 4),
                Size = new Size(100, 46),
                BackColor = Color.FromArgb(230, 235, 240),
                Font = new Font(Localization.StringResources.UiFontName(), 10F),
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand
            };
            this.stitchCloseButton.FlatAppearance.BorderColor = Color.FromArgb(200, 210, 220);
            this.stitchCloseButton.Click += this.StitchCloseButton_Click;
            buttonPanel.Controls.Add(this.stitchButton);
            buttonPanel.Controls.Add(this.stitchCloseButton);
            container.Controls.Add(buttonPanel);
            page.Controls.Add(container);
        }

        /// <summary>
        /// Files are appended in the order the dialog returns them; the list order is the join
        /// order, and the first entry becomes the base document.
        /// </summary>
        private void AddFilesButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = Localization.StringResources.OpenDialogTitle();                dialog.Filter = Localization.StringResources.WordFileFilter();                dialog.Multiselect = true;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    foreach (string fileName in dialog.FileNames)
                    {
                        // The index column starts blank and RefreshIndexes fills it after the
                        // whole batch is added.
                        ListViewItem item = new ListViewItem(Localization.StringResources.Empty());                        item.SubItems.Add(Path.GetFileName(fileName));
                        item.SubItems.Add(fileName);
                        this.fileListView.Items.Add(item);
                    }
                    this.RefreshIndexes();
                }
            }
        }

        /// <summary>
        /// Removing items one by one while enumerating SelectedItems works because WinForms
        /// rebuilds that collection from the list's current state.
        /// </summary>
        private void RemoveFilesButton_Click(object sender, EventArgs e)
        {
            if (this.fileListView.SelectedItems.Count <= 0)
                return;

            foreach (ListViewItem item in this.fileListView.SelectedItems)
            {
                item.Remove();
            }
            this.RefreshIndexes();
        }

        /// <summary>
        /// Moving only works on exactly one selected item. The item is removed and inserted again
        /// one place higher, then selected again because removing it clears its selection.
        /// </summary>
        private void MoveUpButton_Click(object sender, EventArgs e)
        {
            if (this.fileListView.SelectedItems.Count != 1)
                return;

            int index = this.fileListView.SelectedIndices[0];
            if (index <= 0)
                return;

            ListViewItem item = this.fileListView.Items[index];
            this.fileListView.Items.RemoveAt(index);
            this.fileListView.Items.Insert(index - 1, item);
            item.Selected = true;
            this.RefreshIndexes();
        }

        private void MoveDownButton_Click(object sender, EventArgs e)
        {
            if (this.fileListView.SelectedItems.Count != 1)
                return;

            int index = this.fileListView.SelectedIndices[0];
            if (index >= this.fileListView.Items.Count - 1)
                return;

            ListViewItem item = this.fileListView.Items[index];
            this.fileListView.Items.RemoveAt(index);
            this.fileListView.Items.Insert(index + 1, item);
            item.Selected = true;
            this.RefreshIndexes();
        }

        /// <summary>
        /// Numbers are 1-based and rewritten in full after every add, remove, move or clear, so the
        /// column always matches the order used for joining.
        /// </summary>
        private void RefreshIndexes()
        {
            for (int i = 0; i < this.fileListView.Items.Count; i++)
            {
                this.fileListView.Items[i].Text = (i + 1).ToString();
            }
        }

        /// <summary>
        /// Rewrites the first part of each heading number, such as the 3 in 3.2.1, across the
        /// selection or the active document. Each paragraph is handled in its own try block, so one
        /// that fails is skipped without stopping the run.
        /// </summary>
        private void RenumberButton_Click(object sender, EventArgs e)
        {
            if ((this.wordApp == null) || this.wordApp.Documents.Count == 0)
            {
                MessageBox.Show(Localization.StringResources.NoDocumentMessage(), Localization.StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);                return;
            }
            try
            {
                Microsoft.Office.Interop.Word.Document document = this.wordApp.ActiveDocument;
                Microsoft.Office.Interop.Word.Selection selection = this.wordApp.Selection;
                bool selectionOnly = this.selectionScopeRadio.Checked;
                // A bare insertion point still counts one paragraph, so it is rejected explicitly
                // to stop a selection-scoped run from touching only the paragraph under the
                // cursor.
                if (selectionOnly && (selection == null || selection.Paragraphs.Count == 0 || selection.Type == Microsoft.Office.Interop.Word.WdSelectionType.wdSelectionIP))
                {
                    MessageBox.Show(Localization.StringResources.NoSelectionMessage(), Localization.StringResources.NoSelectionTitle(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);                    return;
                }
                bool replaceMode = this.replaceModeRadio.Checked;
                // Trailing dots are trimmed so that an entry like 3. matches the 3 taken from the
                // first part of the number.
                string oldNumber = this.oldNumberTextBox.Text.Trim().TrimEnd(new char[] { '.' });
                string newNumber = this.newNumberTextBox.Text.Trim().TrimEnd(new char[] { '.' });
                int offset = (int)this.offsetUpDown.Value;
                if (replaceMode && string.IsNullOrEmpty(oldNumber))
                {
                    MessageBox.Show(Localization.StringResources.OldNumberMissingMessage(), Localization.StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);                    return;
                }
                if (replaceMode && string.IsNullOrEmpty(newNumber))
                {
                    MessageBox.Show(Localization.StringResources.NewNumberMissingMessage(), Localization.StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);                    return;
                }
                bool skipTables = this.skipTablesCheckBox.Checked;
                bool skipExcluded = this.skipExcludedCheckBox.Checked;
                // Screen updating is turned off for speed, and the earlier value is put back in
                // the finally block even if the loop throws.
                bool screenUpdating = this.wordApp.ScreenUpdating;
                this.wordApp.ScreenUpdating = false;
                int count = 0;
                try
                {
                    IEnumerable<Microsoft.Office.Interop.Word.Paragraph> paragraphs;
                    if (selectionOnly)
                    {
                        // The paragraphs are copied into a list first, so the loop works over a
                        // fixed set while the edits below change paragraph text.
                        List<Microsoft.Office.Interop.Word.Paragraph> selected = new List<Microsoft.Office.Interop.Word.Paragraph>();
                        foreach (Microsoft.Office.Interop.Word.Paragraph item in selection.Paragraphs)
                        {
                            selected.Add(item);
                        }
                        paragraphs = selected;
                    }
                    else
                    {
                        List<Microsoft.Office.Interop.Word.Paragraph> all = new List<Microsoft.Office.Interop.Word.Paragraph>();
                        foreach (Microsoft.Office.Interop.Word.Paragraph item in document.Paragraphs)
                        {
                            all.Add(item);
                        }
                        paragraphs = all;
                    }
                    Regex headingRegex = new Regex(Localization.StringResources.HeadingPattern(), RegexOptions.Compiled);
                    Regex excludeRegex = new Regex(Localization.StringResources.ExcludePattern(), RegexOptions.IgnoreCase | RegexOptions.Compiled);
                    foreach (Microsoft.Office.Interop.Word.Paragraph paragraph in paragraphs)
                    {
                        try
                        {
                            // Table detection failures are swallowed, and the paragraph is then
                            // processed as if it were not in a table.
                            if (skipTables)
                            {
                                try
                                {
                                    if (paragraph.Range.Tables != null && paragraph.Range.Tables.Count > 0)
                                    {
                                        continue;
                                    }
                                }
                                catch
                                {
                                }
                            }
                            // Empty paragraphs, or ones that hold only a paragraph mark or a cell
                            // mark, are skipped before any regex work.
                            string text = paragraph.Range.Text ?? Localization.StringResources.Empty();                            if (string.IsNullOrWhiteSpace(text) || text == Localization.StringResources.ParagraphMark() || text == Localization.StringResources.CellMark())                            {
                                continue;
                            }
                            if (skipExcluded && excludeRegex.IsMatch(text))
                            {
                                continue;
                            }
                            Match match = headingRegex.Match(text);
                            if (!match.Success)
                            {
                                continue;
                            }
                            // The heading pattern is expected to capture five groups, in order:
                            // leading text, marker, dotted number, gap and the rest. The edit
                            // offsets below depend on that order.
                            string leading = match.Groups[1].Value;
                            string marker = match.Groups[2].Value;
                            string numbering = match.Groups[3].Value;
                            string gap = match.Groups[4].Value;
                            string rest = match.Groups[5].Value;
                            // The exclude test runs a second time on the text starting at the
                            // number, so a line whose leading text hid the match is still checked.
                            if (skipExcluded)
                            {
                                string tail = numbering + gap + rest;
                                if (excludeRegex.IsMatch(tail))
                                {
                                    continue;
                                }
                            }
                            // Split always returns at least one element, so the empty check never
                            // fires. Only parts[0] is changed; the deeper levels stay as they are.
                            string[] parts = numbering.Split(new char[] { '.' });                            if (parts.Length == 0)
                            {
                                continue;
                            }
                            string first = parts[0];
                            string replacement;
                            if (replaceMode)
                            {
                                // In replace mode the match is on exact text, so 03 does not match
                                // 3.
                                if (first != oldNumber)
                                {
                                    continue;
                                }
                                replacement = newNumber;
                            }
                            else
                            {
                                int value;
                                // A first part that is not a plain integer is left alone. A shift
                                // may give zero or a negative number, for example 2 with an offset
                                // of -5 gives -3.
                                if (!int.TryParse(first, out value))
                                {
                                    continue;
                                }
                                replacement = (value + offset).ToString();
                            }
                            parts[0] = replacement;
                            string newNumbering = string.Join(Localization.StringResources.GetString456(), parts);
                            // Paragraphs whose number would not change are not counted and not
                            // rewritten, so an offset of 0 counts nothing.
                            if (newNumbering == numbering)
                            {
                                continue;
                            }
                            // The edit replaces only the characters of the number: start is the
                            // paragraph start plus the lengths of the leading and marker groups.
                            // With leading "" and marker "第" on 3.2, the range covers 3.2 only,
                            // which keeps the character formatting of the rest of the heading.
                            int start = paragraph.Range.Start + leading.Length + marker.Length;                            int end = start + numbering.Length;                            Microsoft.Office.Interop.Word.Range range = document.Range(start, end);
                            // If the computed range does not read back as the number, for example
                            // because hidden fields or codes shift the offsets, the whole
                            // paragraph text is written again instead. That path loses run
                            // formatting and the paragraph mark.
                            if (range != null && range.Text == numbering)
                            {
                                range.Text = newNumbering;
                                count++;
                                continue;
                            }
                            string newText = leading + marker + newNumbering + gap + rest;
                            paragraph.Range.Text = newText;
                            count++;
                        }
                        catch
                        {
                        }
                    }
                }
                finally
                {
                    this.wordApp.ScreenUpdating = screenUpdating;
                }
                // The dialog closes only when something was changed; otherwise it stays open so
                // the user can adjust the settings.
                if (count > 0)
                {
                    MessageBox.Show(string.Format(Localization.StringResources.RenumberDoneMessage(), count, replaceMode ? oldNumber : Localization.StringResources.AllNumbersText(), replaceMode ? newNumber : string.Format(Localization.StringResources.OffsetFormat(), offset), selectionOnly ? Localization.StringResources.SelectionText() : Localization.StringResources.DocumentText()), Localization.StringResources.DoneTitle(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                    return;
                }
                // This message reports the old number even in offset mode.
                MessageBox.Show(Localization.StringResources.NothingFoundPrefix() + oldNumber + Localization.StringResources.NothingFoundSuffix(), Localization.StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);            }
            catch (Exception ex)
            {
                MessageBox.Show(Localization.StringResources.RenumberErrorPrefix() + ex.Message, Localization.StringResources.ErrorTitle(), MessageBoxButtons.OK, MessageBoxIcon.Hand);            }
        }

        /// <summary>
        /// Builds the output by copying the first file to the chosen path, then appending every
        /// later file after a next-page section break. Headings in appended file n (1-based) whose
        /// first number equals the default old number have that number replaced with n.
        /// </summary>
        private void StitchButton_Click(object sender, EventArgs e)
        {
            // At least two files are needed, since the first is only copied and never renumbered.
            if (this.fileListView.Items.Count < 2)
            {
                MessageBox.Show(Localization.StringResources.TooFewFilesMessage(), Localization.StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);                return;
            }
            string outputPath = Localization.StringResources.Empty();            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Title = Localization.StringResources.SaveDialogTitle();                dialog.Filter = Localization.StringResources.SaveFilter();                dialog.FileName = Localization.StringResources.SaveFileNamePrefix() + DateTime.Now.ToString(Localization.StringResources.TimestampFormat()) + Localization.StringResources.SaveFileExtension();                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                outputPath = dialog.FileName;
            }
            this.progressBar.Visible = true;
            this.progressBar.Minimum = 0;
            this.progressBar.Maximum = this.fileListView.Items.Count;
            this.progressBar.Value = 0;
            Microsoft.Office.Interop.Word.Document merged = null;
            // This defaults to true, so a failure while reading the setting still leaves Word
            // updating the screen afterwards.
            bool screenUpdating = true;
            try
            {
                screenUpdating = this.wordApp.ScreenUpdating;
                this.wordApp.ScreenUpdating = false;
            }
            catch
            {
            }
            try
            {
                this.statusLabel.Text = Localization.StringResources.CopyingFirstStatus();                Application.DoEvents();
                string firstPath = this.fileListView.Items[0].SubItems[2].Text;
                // Copying overwrites an existing file at the output path; the SaveFileDialog has
                // already asked the user to confirm.
                File.Copy(firstPath, outputPath, true);
                merged = this.wordApp.Documents.Open(outputPath, ReadOnly: false);
                this.progressBar.Value = 1;
                Regex headingRegex = new Regex(Localization.StringResources.HeadingPattern(), RegexOptions.Compiled);
                Regex excludeRegex = new Regex(Localization.StringResources.ExcludePattern(), RegexOptions.IgnoreCase | RegexOptions.Compiled);
                for (int i = 1; i < this.fileListView.Items.Count; i++)
                {
                    string path = this.fileListView.Items[i].SubItems[2].Text;
                    string name = this.fileListView.Items[i].SubItems[1].Text;
                    // Chapter numbers follow list positions: the third file in the list gets
                    // chapter 3.
                    int chapter = i + 1;
                    this.statusLabel.Text = string.Format(Localization.StringResources.MergingStatusFormat(), i + 1, this.fileListView.Items.Count, name, chapter);                    Application.DoEvents();
                    Microsoft.Office.Interop.Word.Range range = merged.Content;
                    object collapseEnd = Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseEnd;
                    range.Collapse(ref collapseEnd);
                    object breakType = Microsoft.Office.Interop.Word.WdBreakType.wdSectionBreakNextPage;
                    range.InsertBreak(ref breakType);
                    // End minus 1 sits just before the final paragraph mark, which comes after the
                    // new break. The inserted range therefore starts at the fresh section.
                    int insertStart = merged.Content.End - 1;
                    range = merged.Content;
                    object collapseEndAgain = Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseEnd;
                    range.Collapse(ref collapseEndAgain);
                    object range1 = Missing.Value;
                    object confirmConversions = Missing.Value;
                    object link = Missing.Value;
                    object attachment = Missing.Value;
                    // Missing.Value leaves the optional InsertFile arguments at Word's defaults,
                    // so the whole file is inserted.
                    range.InsertFile(path, ref range1, ref confirmConversions, ref link, ref attachment);
                    // Content.End is read again after the insert, so the range covers exactly the
                    // new text plus the trailing mark.
                    int insertEnd = merged.Content.End;
                    Microsoft.Office.Interop.Word.Range inserted = merged.Range(insertStart, insertEnd);
                    if (inserted != null)
                    {
                        List<Microsoft.Office.Interop.Word.Paragraph> insertedParagraphs = new List<Microsoft.Office.Interop.Word.Paragraph>();
                        foreach (Microsoft.Office.Interop.Word.Paragraph item in inserted.Paragraphs) insertedParagraphs.Add(item);
                        foreach (Microsoft.Office.Interop.Word.Paragraph paragraph in insertedParagraphs)
                        {
                            try
                            {
                                // Unlike the renumber tab, table paragraphs and excluded text are
                                // always skipped here; the checkboxes are not read.
                                if (paragraph.Range.Tables != null && paragraph.Range.Tables.Count > 0)
                                {
                                    continue;
                                }
                                string text = paragraph.Range.Text ?? Localization.StringResources.Empty();                                if (string.IsNullOrWhiteSpace(text) || text == Localization.StringResources.ParagraphMark() || text == Localization.StringResources.CellMark())                                {
                                    continue;
                                }
                                if (excludeRegex.IsMatch(text))
                                {
                                    continue;
                                }
                                Match match = headingRegex.Match(text);
                                if (!match.Success)
                                {
                                    continue;
                                }
                                string leading = match.Groups[1].Value;
                                string marker = match.Groups[2].Value;
                                string numbering = match.Groups[3].Value;
                                string gap = match.Groups[4].Value;
                                string rest = match.Groups[5].Value;
                                if (excludeRegex.IsMatch(numbering + gap + rest))
                                {
                                    continue;
                                }
                                string[] parts = numbering.Split(new char[] { '.' });                                if (parts.Length == 0)
                                {
                                    continue;
                                }
                                // Only headings whose first number equals the default old number
                                // are renumbered, so a part that starts at chapter 2 keeps its
                                // numbers. Only the number is rewritten, so run formatting stays.
                                if (parts[0] == Localization.StringResources.DefaultOldNumber())                                {
                                    parts[0] = chapter.ToString();
                                    string newNumbering = string.Join(Localization.StringResources.GetString456(), parts);
                                    int start = paragraph.Range.Start + leading.Length + marker.Length;
                                    Microsoft.Office.Interop.Word.Range range = merged.Range(start, start + numbering.Length);
                                    if (range != null && range.Text == numbering)
                                    {
                                        range.Text = newNumbering;
                                    }
                                    else
                                    {
                                        string newText = leading + marker + newNumbering + gap + rest;
                                        paragraph.Range.Text = newText;
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    // The progress value stays within the Maximum, which equals the file count:
                    // the last step sets it to Count.
                    this.progressBar.Value = i + 1;
                }
                // Saving happens before the question below, so the file on disk is complete
                // whatever the user answers.
                merged.Save();
                this.statusLabel.Text = Localization.StringResources.SavingDoneStatus();                Application.DoEvents();
                try
                {
                    // Screen updating is put back on both the success and error paths, each in its
                    // own try so that a failing COM call does not hide the result message.
                    this.wordApp.ScreenUpdating = screenUpdating;
                }
                catch
                {
                }
                DialogResult answer = MessageBox.Show(string.Format(Localization.StringResources.StitchDoneMessage(), this.fileListView.Items.Count, outputPath), Localization.StringResources.StitchDoneTitle(), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);                if (answer == DialogResult.Yes)
                {
                    // The merged document stays open either way; Yes only makes Word visible and
                    // activates it.
                    this.wordApp.Visible = true;
                    merged.Activate();
                }
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                // On failure the merged document, if it was opened, stays open and partly built in
                // Word, and the copied file stays at the output path.
                try
                {
                    this.wordApp.ScreenUpdating = screenUpdating;
                }
                catch
                {
                }
                MessageBox.Show(Localization.StringResources.StitchErrorPrefix() + ex.Message, Localization.StringResources.ErrorTitle(), MessageBoxButtons.OK, MessageBoxIcon.Hand);            }
        }

        private void ReplaceModeRadio_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateModeControls();
            this.UpdatePreview();
        }

        private void OldNumberTextBox_TextChanged(object sender, EventArgs e)
        {
            this.UpdatePreview();
        }

        private void NewNumberTextBox_TextChanged(object sender, EventArgs e)
        {
            this.UpdatePreview();
        }

        /// <summary>
        /// The presets only fill the new-number box; the preview follows through its TextChanged
        /// handler.
        /// </summary>
        private void PresetButton1_Click(object sender, EventArgs e)
        {
            this.newNumberTextBox.Text = Localization.StringResources.DefaultNewNumber();        }

        private void PresetButton2_Click(object sender, EventArgs e)
        {
            this.newNumberTextBox.Text = Localization.StringResources.PresetValue2();        }

        private void PresetButton3_Click(object sender, EventArgs e)
        {
            this.newNumberTextBox.Text = Localization.StringResources.PresetValue3();        }

        private void OffsetModeRadio_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateModeControls();
            this.UpdatePreview();
        }

        private void OffsetUpDown_ValueChanged(object sender, EventArgs e)
        {
            this.UpdatePreview();
        }

        private void RenumberCloseButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Clearing leaves no items, so RefreshIndexes has nothing to renumber.
        /// </summary>
        private void ClearFilesButton_Click(object sender, EventArgs e)
        {
            this.fileListView.Items.Clear();
            this.RefreshIndexes();
        }

        private void StitchCloseButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
