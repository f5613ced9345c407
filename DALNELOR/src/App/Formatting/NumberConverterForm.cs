/*
 * Builds a dialog that spells out a typed number in words as the user types, then inserts that
 * wording at the Word caret or copies it to the clipboard. Each edit to the input and each change
 * of the integer/decimal choice reruns UpdateConversion. That method cleans the text, parses it
 * for the chosen mode, passes the value to DocumentFormatter2, and writes either the wording or a
 * message into the read-only output box. The hasValidResult flag, shared between conversion and
 * insertion, tells the insert step which of the two the box holds. The constructor builds the
 * controls before it sets the mode or the input, because those setters fire handlers that read the
 * controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;

namespace App.Formatting
{
    public class NumberConverterForm : Form
    {
        /// <summary>
        /// Created in BuildLayout, so these controls stay null until that call.
        /// </summary>
        private TextBox inputTextBox, outputTextBox;
        private RadioButton integerRadioButton, decimalRadioButton;
        private Button insertButton, copyButton, cancelButton;
        /// <summary>
        /// Can be null, in which case insertion is skipped but the dialog still closes.
        /// </summary>
        private Microsoft.Office.Interop.Word.Application wordApplication;
        /// <summary>
        /// Set only when the last conversion parsed successfully, because the output box also shows
        /// error messages that must not be inserted as wording.
        /// </summary>
        private bool hasValidResult;

        /// <summary>
        /// Setting the radio button and the input text each raise their change events, so
        /// UpdateConversion may run several times here.
        /// </summary>
        public NumberConverterForm(Microsoft.Office.Interop.Word.Application application, string initialText = "", bool decimalMode = false)
        {
            wordApplication = application;
            BuildLayout();
            if (decimalMode)
                decimalRadioButton.Checked = true;
            else
                integerRadioButton.Checked = true;
            if (!string.IsNullOrEmpty(initialText))
                inputTextBox.Text = initialText.Trim();
            // An empty or whitespace initialText raises no TextChanged, so this call ensures the
            // output box always reflects the starting state.
            UpdateConversion();
        }

        private void BuildLayout()
        {
            Text = Localization.StringResources.ahX(); ClientSize = new Size(580, 400);
            StartPosition = FormStartPosition.CenterScreen; FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false; MinimizeBox = false; Font = new Font(Localization.StringResources.jc(), 9.5F, FontStyle.Regular); BackColor = Color.White;
            Panel pnlHeader = new Panel { Dock = DockStyle.Top, Height = 62, BackColor = Color.FromArgb(24, 76, 120), Padding = new Padding(15, 8, 15, 8) };
            Label lblTitle = new Label { Text = Localization.StringResources.ahx(), ForeColor = Color.White, Font = new Font(Localization.StringResources.jc(), 11.5F, FontStyle.Bold), AutoSize = true, Location = new Point(15, 8) };
            Label lblDesc = new Label { Text = Localization.StringResources.ahY(), ForeColor = Color.FromArgb(200, 225, 245), Font = new Font(Localization.StringResources.jc(), 8.5F), AutoSize = true, Location = new Point(15, 34) };
            pnlHeader.Controls.Add(lblTitle); pnlHeader.Controls.Add(lblDesc); Controls.Add(pnlHeader);
            Label lblInput = new Label { Text = Localization.StringResources.ahy(), Location = new Point(25, 75), AutoSize = true, Font = new Font(Localization.StringResources.jc(), 9.5F, FontStyle.Bold) };
            Controls.Add(lblInput);
            inputTextBox = new TextBox { Location = new Point(25, 100), Size = new Size(530, 28), Font = new Font(Localization.StringResources.jc(), 11F, FontStyle.Bold), ForeColor = Color.FromArgb(16, 80, 160) };
            inputTextBox.TextChanged += new EventHandler(this.InputTextBox_TextChanged);
            Controls.Add(inputTextBox);
            // The two radio buttons share this panel, so checking one unchecks the other.
            Panel pnlOptions = new Panel { Location = new Point(25, 138), Size = new Size(530, 32) };
            integerRadioButton = new RadioButton { Text = Localization.StringResources.ahZ(), Location = new Point(5, 4), AutoSize = true, Checked = true, Font = new Font(Localization.StringResources.jc(), 9.5F, FontStyle.Bold), ForeColor = Color.FromArgb(20, 110, 40) };
            integerRadioButton.CheckedChanged += new EventHandler(this.IntegerRadioButton_CheckedChanged);
            decimalRadioButton = new RadioButton { Text = Localization.StringResources.ahz(), Location = new Point(285, 4), AutoSize = true, Font = new Font(Localization.StringResources.jc(), 9.5F, FontStyle.Bold), ForeColor = Color.FromArgb(180, 70, 20) };
            decimalRadioButton.CheckedChanged += new EventHandler(this.DecimalRadioButton_CheckedChanged); pnlOptions.Controls.Add(integerRadioButton); pnlOptions.Controls.Add(decimalRadioButton); Controls.Add(pnlOptions);
            Label lblOutput = new Label { Text = Localization.StringResources.aIA(), Location = new Point(25, 180), AutoSize = true, Font = new Font(Localization.StringResources.jc(), 9.5F, FontStyle.Bold) };
            Controls.Add(lblOutput);
            outputTextBox = new TextBox { Location = new Point(25, 205), Size = new Size(530, 105), Multiline = true, ReadOnly = true, BackColor = Color.FromArgb(245, 248, 252), ForeColor = Color.FromArgb(30, 30, 30), Font = new Font(Localization.StringResources.jc(), 10.5F, FontStyle.Regular), ScrollBars = ScrollBars.Vertical };
            Controls.Add(outputTextBox);
            insertButton = new Button { Text = Localization.StringResources.aIa(), Location = new Point(175, 335), Size = new Size(175, 40), BackColor = Color.FromArgb(24, 76, 120), ForeColor = Color.White, Font = new Font(Localization.StringResources.jc(), 9.5F, FontStyle.Bold), Cursor = Cursors.Hand };
            insertButton.Click += new EventHandler(this.InsertButton_Click); Controls.Add(insertButton);
            copyButton = new Button { Text = Localization.StringResources.aIB(), Location = new Point(360, 335), Size = new Size(110, 40), BackColor = Color.FromArgb(240, 245, 250), Font = new Font(Localization.StringResources.jc(), 9.5F, FontStyle.Regular), Cursor = Cursors.Hand };
            copyButton.Click += new EventHandler(this.CopyButton_Click); Controls.Add(copyButton);
            // Assigning CancelButton lets Escape close the dialog with DialogResult.Cancel.
            cancelButton = new Button { Text = Localization.StringResources.jh(), Location = new Point(480, 335), Size = new Size(75, 40), Font = new Font(Localization.StringResources.jc(), 9.5F, FontStyle.Regular), DialogResult = DialogResult.Cancel, Cursor = Cursors.Hand }; Controls.Add(cancelButton); CancelButton = cancelButton;
        }

        /// <summary>
        /// Recomputes the output from scratch on every call, so the order of events that trigger it
        /// does not matter.
        /// </summary>
        private void UpdateConversion()
        {
            // Cleared first so that any early return or failed parse leaves insertion blocked.
            hasValidResult = false;
            string input = inputTextBox.Text != null ? inputTextBox.Text.Trim() : Localization.StringResources.A();
            if (string.IsNullOrEmpty(input)) { outputTextBox.Text = Localization.StringResources.A(); return; }
            try
            {
                // This removal applies in both modes, before the mode-specific cleanup below.
                string cleaned = input.Replace(Localization.StringResources.B(), Localization.StringResources.A());
                if (integerRadioButton.Checked)
                {
                    cleaned = cleaned.Replace(Localization.StringResources.GetString456(), Localization.StringResources.A()).Replace(Localization.StringResources.aGC(), Localization.StringResources.A());
                    long integerValue;
                    // long.TryParse uses the current culture and returns false on overflow, so a
                    // digit string above 9,223,372,036,854,775,807 shows the aIb message instead
                    // of wording.
                    if (long.TryParse(cleaned, out integerValue)) { outputTextBox.Text = DocumentFormatter2.SpellOutInteger(integerValue); hasValidResult = true; }
                    else outputTextBox.Text = Localization.StringResources.aIb();
                }
                else
                {
                    // This substitution runs before the parse reads the text under the invariant
                    // culture.
                    cleaned = cleaned.Replace(Localization.StringResources.aGC(), Localization.StringResources.GetString456());
                    double decimalValue;
                    // NumberStyles.Any accepts signs, exponents, currency symbols and group
                    // separators, so the accepted input is looser than in integer mode.
                    if (double.TryParse(cleaned, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out decimalValue)) { outputTextBox.Text = DocumentFormatter2.SpellOutDecimal(decimalValue); hasValidResult = true; }
                    else outputTextBox.Text = Localization.StringResources.aIC();
                }
            }
            catch (Exception ex) { outputTextBox.Text = Localization.StringResources.aIc() + ex.Message; }
        }

        /// <summary>
        /// Inserts the spelled-out number from the output box, wrapped in the aId format.
        /// </summary>
        private void InsertIntoDocument()
        {
            // The box may hold a message rather than wording, so the flag check below guards the
            // insert.
            string result = outputTextBox.Text;
            if (!hasValidResult || string.IsNullOrEmpty(result)) { MessageBox.Show(Localization.StringResources.aID(), Localization.StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation); return; }
            try
            {
                if (wordApplication != null && ((_Application)wordApplication).ActiveDocument != null)
                {
                    Microsoft.Office.Interop.Word.Selection selection = ((_Application)wordApplication).Selection;
                    if (selection != null)
                    {
                        string text = string.Format(Localization.StringResources.aId(), result);
                        // In Word, InsertAfter extends the selection to cover the new text.
                        selection.InsertAfter(text);
                        object direction = WdCollapseDirection.wdCollapseEnd;
                        // Collapsing to the end moves the caret after the inserted text, so the
                        // next keystroke does not replace it.
                        selection.Collapse(ref direction);
                    }
                }
                // Reached even when there is no Word application, document or selection, so the
                // dialog then closes without inserting anything.
                Close();
            }
            catch (Exception ex) { MessageBox.Show(Localization.StringResources.aIE() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// These handlers only delegate; all conversion and insertion logic lives in the methods
        /// above.
        /// </summary>
        private void InputTextBox_TextChanged(object sender, EventArgs e) { this.UpdateConversion(); }
        private void IntegerRadioButton_CheckedChanged(object sender, EventArgs e) { this.UpdateConversion(); }
        private void DecimalRadioButton_CheckedChanged(object sender, EventArgs e) { this.UpdateConversion(); }
        private void InsertButton_Click(object sender, EventArgs e) { this.InsertIntoDocument(); }
        /// <summary>
        /// Copies whatever non-empty text the output box holds, without checking hasValidResult.
        /// </summary>
        private void CopyButton_Click(object sender, EventArgs e) { if (!string.IsNullOrEmpty(outputTextBox.Text)) { Clipboard.SetText(outputTextBox.Text); MessageBox.Show(Localization.StringResources.aIe(), Localization.StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Information); } }
    }
}
