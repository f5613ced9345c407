/*
 * Shows a fixed-size dialog for picking a document type and one of two formatting options, then
 * hands the choice to the formatter for the Word document it was opened with. The constructor
 * stores the Word document and application and builds every control at once, so the form is ready
 * to show as soon as it is created. Apply trims the combo box text, warns and stops if nothing is
 * left, and otherwise calls DocumentFormatter2.BoldMatchingParagraphs with the typed or chosen
 * type and which radio button is checked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using Word = Microsoft.Office.Interop.Word;

namespace App.Formatting
{
    /// <summary>
    /// Dialog with a document type selector and formatting options.
    /// </summary>
    public class DocumentPickerForm : Form
    {
        /// <summary>
        /// Both Word references are kept only so they can be passed unchanged to the formatter when
        /// Apply is clicked.
        /// </summary>
        private Document document;
        private Word.Application application;

        /// <summary>
        /// Created in BuildLayout and read again in ApplyButton_Click, so it must be a field rather
        /// than a local.
        /// </summary>
        private ComboBox documentTypeComboBox;
        /// <summary>
        /// Only this button's Checked state is read on Apply; the secondary option counts as
        /// selected whenever this one is not checked.
        /// </summary>
        private RadioButton primaryOptionRadio;
        private RadioButton secondaryOptionRadio;
        private Button applyButton;
        private Button cancelButton;

        /// <summary>
        /// All controls exist once the constructor returns, because BuildLayout runs here rather
        /// than on Load.
        /// </summary>
        public DocumentPickerForm(Document document, Word.Application application)
        {
            this.document = document;
            this.application = application;
            BuildLayout();
        }

        private void BuildLayout()
        {
            Text = Localization.StringResources.aEI();
            Size = new Size(520, 380);
            StartPosition = FormStartPosition.CenterScreen;
            // A fixed border with no maximize or minimize box keeps the window at 520 by 380,
            // which the absolute control positions below rely on.
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            // With scaling off, the pixel locations and sizes below are used as written and are
            // not adjusted for font or screen DPI.
            AutoScaleMode = AutoScaleMode.None;
            // Every control below builds its font from the same resource-supplied family name and
            // changes only size and style.
            Font = new Font(Localization.StringResources.jc(), 9.5f, FontStyle.Regular);
            BackColor = Color.White;

            // Header band
            Panel headerPanel = new Panel()
            {
                Dock = DockStyle.Top,
                Height = 65,
                BackColor = Color.FromArgb(24, 76, 120),
                Padding = new Padding(15)
            };
            Label titleLabel = new Label()
            {
                Text = Localization.StringResources.aEi(),
                ForeColor = Color.White,
                Font = new Font(Localization.StringResources.jc(), 11.5f, FontStyle.Bold),
                AutoSize = true,
                Location = new Point(16, 10)
            };
            Label subtitleLabel = new Label()
            {
                Text = Localization.StringResources.aEJ(),
                ForeColor = Color.FromArgb(210, 230, 250),
                Font = new Font(Localization.StringResources.jc(), 8.5f),
                AutoSize = true,
                Location = new Point(16, 36)
            };
            headerPanel.Controls.Add(titleLabel);
            headerPanel.Controls.Add(subtitleLabel);
            // The header is docked to the top at 65 pixels high, which is why the first group box
            // starts at y 75.
            Controls.Add(headerPanel);

            // Doc type
            GroupBox documentTypeGroup = new GroupBox()
            {
                Text = Localization.StringResources.aEj(),
                Font = new Font(Localization.StringResources.jc(), 9f, FontStyle.Bold),
                Location = new Point(18, 75),
                Size = new Size(468, 95)
            };
            // DropDown style leaves the box editable, so a user can type a type that is not in the
            // list; Apply reads Text, not SelectedItem.
            documentTypeComboBox = new ComboBox()
            {
                Font = new Font(Localization.StringResources.jc(), 10.5f, FontStyle.Bold),
                Location = new Point(15, 26),
                Size = new Size(435, 28),
                DropDownStyle = ComboBoxStyle.DropDown
            };
            // The eleven preset types come from localized resources.
            documentTypeComboBox.Items.AddRange(new object[]
            {
                Localization.StringResources.NE(), Localization.StringResources.NF(), Localization.StringResources.iX(),
                Localization.StringResources.NG(), Localization.StringResources.aEK(), Localization.StringResources.aEk(),
                Localization.StringResources.aEL(), Localization.StringResources.aEl(), Localization.StringResources.aEM(),
                Localization.StringResources.JR(), Localization.StringResources.aEm()
            });
            // Selecting the first item means Text starts out non-empty, so Apply works without any
            // user input.
            documentTypeComboBox.SelectedIndex = 0;
            Label hintLabel = new Label()
            {
                Text = Localization.StringResources.aEN(),
                Font = new Font(Localization.StringResources.jc(), 8.25f, FontStyle.Italic),
                ForeColor = Color.DimGray,
                Location = new Point(15, 60),
                Size = new Size(440, 25)
            };
            documentTypeGroup.Controls.Add(documentTypeComboBox);
            documentTypeGroup.Controls.Add(hintLabel);
            Controls.Add(documentTypeGroup);

            // Formatting options
            GroupBox optionsGroup = new GroupBox()
            {
                Text = Localization.StringResources.aEn(),
                Font = new Font(Localization.StringResources.jc(), 9f, FontStyle.Bold),
                Location = new Point(18, 180),
                Size = new Size(468, 90)
            };
            // Both radio buttons sit in the same group box, so checking one clears the other;
            // primary starts checked.
            primaryOptionRadio = new RadioButton()
            {
                Text = Localization.StringResources.aEO(),
                Location = new Point(15, 24),
                Size = new Size(440, 24),
                Checked = true,
                Font = new Font(Localization.StringResources.jc(), 9.25f, FontStyle.Regular),
                ForeColor = Color.FromArgb(20, 20, 20)
            };
            secondaryOptionRadio = new RadioButton()
            {
                Text = Localization.StringResources.aEo(),
                Location = new Point(15, 54),
                Size = new Size(440, 24),
                Font = new Font(Localization.StringResources.jc(), 9.25f, FontStyle.Regular),
                ForeColor = Color.FromArgb(20, 20, 20)
            };
            optionsGroup.Controls.Add(primaryOptionRadio);
            optionsGroup.Controls.Add(secondaryOptionRadio);
            Controls.Add(optionsGroup);

            // Buttons
            applyButton = new Button()
            {
                Text = Localization.StringResources.aEP(),
                Font = new Font(Localization.StringResources.jc(), 9.5f, FontStyle.Bold),
                Location = new Point(200, 285),
                Size = new Size(160, 36),
                BackColor = Color.FromArgb(40, 167, 69),
                ForeColor = Color.White,
                Cursor = Cursors.Hand,
                FlatStyle = FlatStyle.Flat
            };
            applyButton.FlatAppearance.BorderSize = 0;
            // Clicking Apply runs the formatter but does not close the dialog.
            applyButton.Click += ApplyButton_Click;
            Controls.Add(applyButton);

            cancelButton = new Button()
            {
                Text = Localization.StringResources.jh(),
                Font = new Font(Localization.StringResources.jc(), 9.5f),
                Location = new Point(375, 285),
                Size = new Size(110, 36),
                BackColor = Color.FromArgb(235, 240, 245),
                Cursor = Cursors.Hand,
                FlatStyle = FlatStyle.Flat
            };
            cancelButton.FlatAppearance.BorderColor = Color.FromArgb(200, 210, 220);
            cancelButton.Click += CancelButton_Click;
            Controls.Add(cancelButton);

            // Enter runs the same handler as clicking Apply, and Escape runs the same handler as
            // clicking Cancel.
            AcceptButton = applyButton;
            CancelButton = cancelButton;
        }

        private void ApplyButton_Click(object sender, EventArgs e)
        {
            // Trimming means a whitespace-only entry such as "   " becomes empty and is rejected
            // below.
            string documentType = documentTypeComboBox.Text.Trim();
            if (string.IsNullOrEmpty(documentType))
            {
                MessageBox.Show(Localization.StringResources.aEp(),
                    Localization.StringResources.aEQ(),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                // Returning here leaves the dialog open so the user can enter a type and try
                // again.
                return;
            }

            // Passes true when the primary option is checked and false when the secondary one is;
            // the form stays open afterwards, so Apply can be clicked again.
            DocumentFormatter2.BoldMatchingParagraphs(document, application, documentType, primaryOptionRadio.Checked);
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            // Closing here skips the formatter, so the document is left unformatted.
            Close();
        }
    }
}
