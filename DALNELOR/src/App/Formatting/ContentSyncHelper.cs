/*
 * Lets the user tag a piece of text in the active Word document as a text content control bound to
 * one shared custom XML part, and refresh those bindings. InsertSyncControl takes the selection
 * and trims it into a suggested title. It then shows SyncEntryDialog, appends a Field element with
 * a fresh GUID-based Name to the part from GetOrCreateSyncPart, wraps the trimmed text in a
 * content control, and maps that control by XPath to the Field's Value. PickSyncCandidate instead
 * binds the selection to an existing candidate chosen in SyncPickerDialog. All bindings depend on
 * SyncNamespaceUri matching in the part, the Field XML and the XPath prefix mapping.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Security;
using System.Windows.Forms;
using Localization;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using Application = Microsoft.Office.Interop.Word.Application;
using CheckBox = System.Windows.Forms.CheckBox;
using Font = System.Drawing.Font;

namespace App.Formatting
{
    /// <summary>
    /// Modal form that collects a display title, a tag name and a repeat-in-headers flag;
    /// InsertSyncControl reads the three values through the getters after ShowDialog returns OK.
    /// </summary>
    public class SyncEntryDialog : Form
    {
        private TextBox uiDisplayTitleTextBox;
        private TextBox tagNameTextBox;
        private CheckBox repeatInHeadersCheckBox;
        private Button okButton;
        private Button cancelButton;

        public string GetTitleText() { return uiDisplayTitleTextBox.Text; }
        public string GetTagText() { return tagNameTextBox.Text; }
        /// <summary>
        /// The null check lets the getter answer false instead of throwing if it is called before
        /// InitializeUI has created the checkbox.
        /// </summary>
        public bool IsOptionChecked() { return repeatInHeadersCheckBox != null && repeatInHeadersCheckBox.Checked; }

        public SyncEntryDialog(string suggestedTitle)
        {
            InitializeUI(suggestedTitle);
        }

        /// <summary>
        /// Builds every control in code. Its only input is the text taken from the selection, which
        /// seeds both text boxes.
        /// </summary>
        private void InitializeUI(string suggestedTitle)
        {
            this.Text = "Aldevex: новый тег ввода";
            this.ClientSize = new Size(660, 480);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.Font = new Font("Segoe UI", 9.5F, FontStyle.Regular);
            this.BackColor = Color.White;

            Panel panelHeader = new Panel();
            panelHeader.Dock = DockStyle.Top;
            panelHeader.Height = 80;
            panelHeader.BackColor = Color.FromArgb(0, 120, 215);

            Label lblTitle = new Label();
            lblTitle.Text = "Введите заголовок и тег";
            lblTitle.Font = new Font("Segoe UI", 12F, FontStyle.Bold);
            lblTitle.ForeColor = Color.White;
            lblTitle.Location = new Point(16, 14);
            lblTitle.AutoSize = true;
            lblTitle.UseMnemonic = false;

            Label lblInfo = new Label();
            lblInfo.Text = "Заголовок появится на панели инструментов документа.";
            lblInfo.Font = new Font("Segoe UI", 9.5F, FontStyle.Regular);
            lblInfo.ForeColor = Color.FromArgb(230, 240, 255);
            lblInfo.Location = new Point(16, 44);
            lblInfo.AutoSize = true;
            lblInfo.UseMnemonic = false;

            panelHeader.Controls.Add(lblTitle);
            panelHeader.Controls.Add(lblInfo);

            // Заголовок
            Label lblDisplayTitle = new Label();
            lblDisplayTitle.Text = "Заголовок тега ввода:";
            lblDisplayTitle.Location = new Point(20, 95);
            lblDisplayTitle.AutoSize = true;
            lblDisplayTitle.Font = new Font("Segoe UI", 9.5F, FontStyle.Bold);
            lblDisplayTitle.UseMnemonic = false;

            uiDisplayTitleTextBox = new TextBox();
            uiDisplayTitleTextBox.Location = new Point(20, 122);
            uiDisplayTitleTextBox.Size = new Size(610, 26);
            // Title choice: a non-empty suggestion of at most 40 characters is used as is. A
            // longer one maps to a resource title only when it starts with one of three resource
            // prefixes, checked case-insensitively in order. Anything else keeps the default
            // title. For example, a 25-character selection becomes the title unchanged, while a
            // 60-character one matching no prefix gives the default title.
            string initialDisplayTitle = StringResources.GetDefaultTitle();
            if (!string.IsNullOrEmpty(suggestedTitle))
            {
                if (suggestedTitle.Length <= 40)
                {
                    initialDisplayTitle = suggestedTitle;
                }
                else
                {
                    if (suggestedTitle.StartsWith(StringResources.GetNamePrefix(), StringComparison.OrdinalIgnoreCase))
                        initialDisplayTitle = StringResources.GetNameTitle();
                    else if (suggestedTitle.StartsWith(StringResources.GetString575(), StringComparison.OrdinalIgnoreCase))
                        initialDisplayTitle = StringResources.GetOrganizationTitle();
                    else if (suggestedTitle.StartsWith(StringResources.GetAddressPrefix(), StringComparison.OrdinalIgnoreCase))
                        initialDisplayTitle = StringResources.GetAddressTitle();
                }
            }
            uiDisplayTitleTextBox.Text = initialDisplayTitle;

            // Название тега
            Label lblTagName = new Label();
            lblTagName.Text = "Название тега (используйте только латинские буквы):";
            lblTagName.Location = new Point(20, 160);
            lblTagName.AutoSize = true;
            lblTagName.Font = new Font("Segoe UI", 9.5F, FontStyle.Bold);
            lblTagName.UseMnemonic = false;

            tagNameTextBox = new TextBox();
            tagNameTextBox.Location = new Point(20, 187);
            tagNameTextBox.Size = new Size(610, 26);
            // Unlike the title, the tag name is seeded with the whole suggestion whatever its
            // length. It falls back to a resource name only when the suggestion is empty.
            tagNameTextBox.Text = !string.IsNullOrEmpty(suggestedTitle) ? suggestedTitle : StringResources.GetSuggestedTagName();

            // Duplicate header checkbox
            repeatInHeadersCheckBox = new CheckBox();
            repeatInHeadersCheckBox.Text = "Повторять значение во всех шапках и колонтитулах документа";
            repeatInHeadersCheckBox.UseMnemonic = false;
            repeatInHeadersCheckBox.Location = new Point(20, 228);
            repeatInHeadersCheckBox.Size = new Size(610, 26);
            repeatInHeadersCheckBox.Font = new Font("Segoe UI", 9.5F, FontStyle.Bold);
            repeatInHeadersCheckBox.ForeColor = Color.FromArgb(0, 102, 204);
            // Checked by default, so InsertSyncControl also calls ReplaceAndCreateHeadersFooters
            // unless the user clears the box.
            repeatInHeadersCheckBox.Checked = true;

            // Footnote
            Label lblFootnote = new Label();
            lblFootnote.Text = "Рекомендация: Для первоначального документа используйте теги вида tg11 . . . tg19.\nТеги для возможных изменений: tg21 . . . tg29. При вызове окна выделите только текст без точек или запятых в конце.";
            lblFootnote.Location = new Point(20, 258);
            lblFootnote.Size = new Size(610, 75);
            lblFootnote.ForeColor = Color.FromArgb(70, 70, 70);
            lblFootnote.Font = new Font("Segoe UI", 9F, FontStyle.Italic);
            lblFootnote.UseMnemonic = false;

            // Нижняя панель
            Panel panelButtons = new Panel();
            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.Height = 55;
            panelButtons.BackColor = Color.FromArgb(245, 245, 245);

            okButton = new Button();
            okButton.Text = "Назначить тег";
            okButton.UseMnemonic = false;
            okButton.Size = new Size(200, 36);
            okButton.Location = new Point(325, 10);
            okButton.BackColor = Color.FromArgb(0, 120, 215);
            okButton.ForeColor = Color.White;
            okButton.FlatStyle = FlatStyle.Flat;
            okButton.Font = new Font("Segoe UI", 9.5F, FontStyle.Bold);
            // The OK button closes the dialog through its DialogResult with no validation here;
            // InsertSyncControl replaces blank title or tag values with defaults afterwards.
            okButton.DialogResult = DialogResult.OK;
            okButton.FlatAppearance.BorderSize = 0;

            cancelButton = new Button();
            cancelButton.Text = StringResources.GetCancelText();
            cancelButton.UseMnemonic = false;
            cancelButton.Size = new Size(95, 36);
            cancelButton.Location = new Point(535, 10);
            cancelButton.BackColor = Color.FromArgb(230, 230, 230);
            cancelButton.ForeColor = Color.Black;
            cancelButton.FlatStyle = FlatStyle.Flat;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.FlatAppearance.BorderSize = 0;

            panelButtons.Controls.Add(okButton);
            panelButtons.Controls.Add(cancelButton);

            // The header and button panels are docked top and bottom. The other controls use fixed
            // positions starting at y=95, just below the 80-pixel header.
            this.Controls.Add(panelHeader);
            this.Controls.Add(lblDisplayTitle);
            this.Controls.Add(uiDisplayTitleTextBox);
            this.Controls.Add(lblTagName);
            this.Controls.Add(tagNameTextBox);
            this.Controls.Add(repeatInHeadersCheckBox);
            this.Controls.Add(lblFootnote);
            this.Controls.Add(panelButtons);

            // Enter triggers the OK button and Esc the Cancel button.
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;
        }
    }

    public static partial class ContentSyncHelper
    {
        /// <summary>
        /// Shared key for the sync data: it finds the part, sets the namespace of DocumentData and
        /// Field, and is bound to the "default" prefix in every XPath mapping. Changing it makes
        /// existing documents' parts unfindable.
        /// </summary>
        public const string SyncNamespaceUri = "http://schemas.docsync.example/syncform";

        /// <summary>
        /// Returns the first custom XML part whose namespace equals SyncNamespaceUri; otherwise it
        /// adds a new one with an empty DocumentData root. Returns null for a null document, or
        /// after showing an error box if enumeration or creation throws. Both callers stop at null.
        /// </summary>
        public static CustomXMLPart GetOrCreateSyncPart(Document doc)
        {
            if (doc == null) return null;
            try
            {
                foreach (CustomXMLPart part in doc.CustomXMLParts)
                {
                    try
                    {
                        // Each part is read in its own try, so a part whose NamespaceURI throws is
                        // skipped instead of ending the search.
                        if (part.NamespaceURI == SyncNamespaceUri)
                            return part;
                    }
                    catch { }
                }

                string xmlData = string.Format("<DocumentData xmlns=\"{0}\"></DocumentData>", SyncNamespaceUri);
                return doc.CustomXMLParts.Add(xmlData);
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringResources.GetCreatePartErrorMessage() + ex.Message, StringResources.GetErrorTitle(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }

        /// <summary>
        /// Finds a window handle to parent the dialogs. It tries Word's active window first, then
        /// the current process's main window, and returns null if both give zero or fail, so
        /// callers fall back to unowned ShowDialog or MessageBox.
        /// </summary>
        private static IWin32Window GetWordWindow(Application wordApp)
        {
            try
            {
                IntPtr hwnd = IntPtr.Zero;
                try
                {
                    if (wordApp != null && wordApp.ActiveWindow != null)
                        hwnd = new IntPtr(wordApp.ActiveWindow.Hwnd);
                }
                catch { }

                if (hwnd == IntPtr.Zero)
                {
                    try { hwnd = Process.GetCurrentProcess().MainWindowHandle; }
                    catch { }
                }

                if (hwnd != IntPtr.Zero)
                    return new WindowHandleWrapper(hwnd);
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Full tagging flow: read and trim the selection, ask for title and tag, refresh existing
        /// fields, append a Field to the sync part, wrap the text in a content control mapped to
        /// that Field, and optionally repeat it in headers. It ends by reporting the result in the
        /// status bar and a message box. Any exception is shown as a tagging error.
        /// </summary>
        public static void InsertSyncControl(Application wordApp)
        {
            if (wordApp == null || wordApp.Documents.Count == 0)
            {
                MessageBox.Show(StringResources.GetNoDocumentMessage(), StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                Document doc = wordApp.ActiveDocument;
                Selection selection = wordApp.Selection;
                if (selection == null) return;

                string selectedText = "";
                string suggestedTitle = "";
                if (selection.Range != null)
                {
                    if (selection.Range.ParentContentControl != null)
                    {
                        // When the cursor or selection lies inside a content control, the whole
                        // control's text is taken, not just the selected part.
                        selectedText = (selection.Range.ParentContentControl.Range.Text ?? "").Trim();
                    }
                    else if (selection.Type != WdSelectionType.wdSelectionIP)
                    {
                        selectedText = (selection.Text ?? "").Trim();
                    }
                    // Strips the paragraph mark, line feed and the Word cell-end character (\x07)
                    // that a selection can carry at its end.
                    selectedText = selectedText.TrimEnd('\r', '\n', '\x07');
                    // The suggested title also drops trailing spaces, tabs and punctuation. For
                    // example, a selection "Total: 42.\r" gives selectedText "Total: 42." and
                    // suggestedTitle "Total: 42".
                    suggestedTitle = selectedText.Trim().TrimEnd('\r', '\n', '\x07', '\t', ' ', '.', ',', ':', ';', '!', '?', '-');
                }

                IWin32Window owner = GetWordWindow(wordApp);

                using (SyncEntryDialog dialog = new SyncEntryDialog(
                    !string.IsNullOrEmpty(suggestedTitle) ? suggestedTitle : selectedText))
                {
                    DialogResult result = owner != null
                        ? dialog.ShowDialog(owner)
                        : dialog.ShowDialog();

                    if (result == DialogResult.OK)
                    {
                        string displayTitle = dialog.GetTitleText().Trim();
                        string userFriendlyTagName = dialog.GetTagText().Trim();

                        if (string.IsNullOrEmpty(displayTitle))
                            displayTitle = StringResources.GetDefaultTitle();
                        if (string.IsNullOrEmpty(userFriendlyTagName))
                            userFriendlyTagName = StringResources.GetDefaultTagName();

                        // Screen updating is switched off during the document edits, and the saved
                        // value is restored in the finally block below even on an early return or
                        // exception.
                        bool oldScreenUpdating = true;
                        try
                        {
                            oldScreenUpdating = wordApp.ScreenUpdating;
                            wordApp.ScreenUpdating = false;
                        }
                        catch { }

                        // Starts at 1 for the control created below. It is replaced by
                        // ReplaceAndCreateHeadersFooters' return value only when the header option
                        // is checked and a value is found.
                        int headersUpdatedCount = 1;
                        CustomXMLPart xmlPart;
                        string dynamicId;
                        try
                        {
                            RefreshTaggedFields(doc);
                            xmlPart = GetOrCreateSyncPart(doc);
                            // Returning here still runs the finally block that restores
                            // ScreenUpdating, but no success message is shown; GetOrCreateSyncPart
                            // has already reported its error.
                            if (xmlPart == null) return;
                            // "tag" plus 32 hex digits, new on each call. It is the Field's Name,
                            // the control's Tag and the XPath predicate. The user's tag name is
                            // stored only as the Field's Value.
                            dynamicId = "tag" + Guid.NewGuid().ToString("N");

                            // Escape turns characters such as < and & into entities, so user text
                            // cannot break the XML subtree.
                            string escapedValue = SecurityElement.Escape(userFriendlyTagName);
                            string subtree = string.Format(
                                "<Field xmlns=\"{0}\"><Name>{1}</Name><Title>{2}</Title><Value>{3}</Value></Field>",
                                SyncNamespaceUri, dynamicId, SecurityElement.Escape(displayTitle), escapedValue);

                            // If appending the namespaced subtree throws, a second attempt uses a
                            // format string from resources with the same three arguments; a
                            // failure there goes to the outer catch.
                            try { xmlPart.DocumentElement.AppendChildSubtree(subtree); }
                            catch
                            {
                                string childXml = string.Format(StringResources.GetFallbackFieldFormat(), dynamicId, SecurityElement.Escape(displayTitle), escapedValue);
                                xmlPart.DocumentElement.AppendChildSubtree(childXml);
                            }

                            // The control wraps only the trimmed title inside the selection, not
                            // the stripped punctuation. Example: selection text "  Acme Ltd.,"
                            // starting at position 100 contains "Acme Ltd" at index 2, so the
                            // range becomes 102 to 110. If the title is not found, as when it came
                            // from a parent control's text, the full selection is kept.
                            Range rangeToWrap = selection.Range.Duplicate;
                            if (selection.Type != WdSelectionType.wdSelectionIP && !string.IsNullOrEmpty(suggestedTitle))
                            {
                                string selText = selection.Text ?? "";
                                int relativePos = selText.IndexOf(suggestedTitle, StringComparison.Ordinal);
                                if (relativePos >= 0)
                                {
                                    int absoluteStart = rangeToWrap.Start + relativePos;
                                    rangeToWrap.SetRange(absoluteStart, absoluteStart + suggestedTitle.Length);
                                }
                            }

                            ContentControl cc = doc.ContentControls.Add(WdContentControlType.wdContentControlText, rangeToWrap);
                            cc.Title = displayTitle;
                            cc.Tag = dynamicId;

                            // The XML uses a default namespace, so XPath needs an explicit prefix;
                            // "default" is bound to SyncNamespaceUri in the next line and must
                            // appear on every step.
                            string xpath = string.Format("/default:DocumentData/default:Field[default:Name='{0}']/default:Value", dynamicId);
                            string prefixMappingXml = string.Format("xmlns:default='{0}'", SyncNamespaceUri);
                            // After mapping, Word shows the Value node's text in the control,
                            // which holds userFriendlyTagName. Edits to the control are written
                            // back to that node.
                            cc.XMLMapping.SetMapping(xpath, prefixMappingXml, xmlPart);

                            if (dialog.IsOptionChecked())
                            {
                                // The value passed for header replacement is the trimmed title
                                // first, then the raw selected text, then the tag name.
                                string detectedValue = !string.IsNullOrEmpty(suggestedTitle)
                                    ? suggestedTitle
                                    : (!string.IsNullOrEmpty(selectedText) ? selectedText : userFriendlyTagName);

                                if (!string.IsNullOrEmpty(detectedValue))
                                    headersUpdatedCount = ReplaceAndCreateHeadersFooters(doc, detectedValue, displayTitle, dynamicId, xmlPart, cc);
                            }
                        }
                        finally
                        {
                            try { wordApp.ScreenUpdating = oldScreenUpdating; }
                            catch { }
                        }

                        string msg;
                        // The "many" message is used only when header processing reported more
                        // than one place; otherwise the single-assignment message is shown.
                        if (headersUpdatedCount > 1)
                            msg = string.Format(StringResources.GetAssignedManyFormat(), headersUpdatedCount, displayTitle, userFriendlyTagName);
                        else
                            msg = string.Format(StringResources.GetAssignedFormat(), displayTitle, userFriendlyTagName);

                        if (wordApp != null)
                            wordApp.StatusBar = string.Format(StringResources.GetStatusFormat(), headersUpdatedCount);

                        if (owner != null)
                            MessageBox.Show(owner, msg, StringResources.GetInfoTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        else
                            MessageBox.Show(msg, StringResources.GetInfoTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringResources.GetTaggingErrorMessage() + ex.Message, StringResources.GetErrorTitle(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Binds the current selection to an existing candidate instead of creating a new Field. It
        /// lists candidates from GetUntaggedUserFriendlyTags, shows SyncPickerDialog, then adds a
        /// text content control over the selection mapped to the candidate's Id.
        /// </summary>
        public static void PickSyncCandidate(Application wordApp)
        {
            if (wordApp == null || wordApp.Documents.Count == 0)
            {
                MessageBox.Show(StringResources.GetNoDocumentMessage(), StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                Document doc = wordApp.ActiveDocument;
                List<NumberingPattern> tags = GetUntaggedUserFriendlyTags(doc);

                // With no candidates the picker is never opened; an information box explains why.
                if (tags.Count == 0)
                {
                    MessageBox.Show(StringResources.GetNoCandidatesMessage(), StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                IWin32Window owner = GetWordWindow(wordApp);

                using (SyncPickerDialog dialog = new SyncPickerDialog(tags))
                {
                    DialogResult result = owner != null
                        ? dialog.ShowDialog(owner)
                        : dialog.ShowDialog();

                    if (result == DialogResult.OK && dialog.GetSelectedCandidate() != null)
                    {
                        NumberingPattern selected = dialog.GetSelectedCandidate();

                        CustomXMLPart xmlPart = GetOrCreateSyncPart(doc);
                        if (xmlPart == null) return;

                        // Unlike InsertSyncControl, the selection range is used as is, with no
                        // trimming of trailing punctuation and no check for an insertion point.
                        Range selRange = wordApp.Selection.Range;

                        ContentControl cc = doc.ContentControls.Add(WdContentControlType.wdContentControlText, selRange);
                        cc.Title = selected.Title;
                        // The Tag and the XPath use the candidate's Id, so the control binds
                        // to a Field whose Name equals it. No Field is created here.
                        cc.Tag = selected.Id;

                        string xpath = string.Format("/default:DocumentData/default:Field[default:Name='{0}']/default:Value", selected.Id);
                        string prefixMappingXml = string.Format("xmlns:default='{0}'", SyncNamespaceUri);
                        cc.XMLMapping.SetMapping(xpath, prefixMappingXml, xmlPart);

                        if (wordApp != null)
                            wordApp.StatusBar = "Aldevex: тег " + selected.Title + " назначен (старый тег)";
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringResources.GetPickErrorMessage() + ex.Message, StringResources.GetErrorTitle(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Appends one formatted line with the current time to the resource-defined log file; any
        /// I/O error is swallowed so logging never interrupts the caller.
        /// </summary>
        public static void WriteLog(string msg)
        {
            try
            {
                string logFile = StringResources.GetLogFilePath();
                File.AppendAllText(logFile, string.Format(StringResources.GetLogLineFormat(), DateTime.Now, msg));
            }
            catch { }
        }

        /// <summary>
        /// Checks that a match from matchStart to matchEnd is not part of a longer word or number.
        /// It looks at one character before and up to two after. It returns false if a letter or
        /// digit touches either side, or if the match is followed by a period and a digit. For
        /// example, "tg1" followed by "1" fails, and "12" followed by ".5" fails. Any COM error
        /// counts as a boundary.
        /// </summary>
        private static bool IsAtWordBoundary(Document doc, int matchStart, int matchEnd)
        {
            try
            {
                if (matchStart > 0)
                {
                    Range prev = doc.Range(matchStart - 1, matchStart);
                    string prevText = prev != null ? prev.Text : "";
                    if (!string.IsNullOrEmpty(prevText) && char.IsLetterOrDigit(prevText[0]))
                        return false;
                }

                int docEnd = doc.Content.End;
                if (matchEnd < docEnd)
                {
                    // Math.Min keeps the lookahead inside the document: with only one character
                    // left, count is 1 and the ".digit" test is skipped.
                    int count = Math.Min(2, docEnd - matchEnd);
                    Range next = doc.Range(matchEnd, matchEnd + count);
                    string nextText = next != null ? next.Text : "";
                    if (!string.IsNullOrEmpty(nextText))
                    {
                        if (char.IsLetterOrDigit(nextText[0]))
                            return false;

                        if (nextText.Length >= 2 && nextText[0] == '.' && char.IsDigit(nextText[1]))
                            return false;
                    }
                }
                return true;
            }
            catch { return true; }
        }

        /// <summary>
        /// Runs RefreshTaggedFields on the active document and shows the count it returns, or a
        /// separate message when the count is zero or negative.
        /// </summary>
        public static void ShowSyncCount(Application wordApp)
        {
            if (wordApp == null || wordApp.Documents.Count == 0)
            {
                MessageBox.Show(StringResources.GetNoDocumentMessage(), StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                Document doc = wordApp.ActiveDocument;
                int count = RefreshTaggedFields(doc);
                IWin32Window owner = GetWordWindow(wordApp);

                string message;
                if (count > 0)
                    message = string.Format(StringResources.GetRefreshedFormat(), count);
                else
                    message = StringResources.GetNothingRefreshedMessage();

                if (owner != null)
                    MessageBox.Show(owner, message, StringResources.GetRefreshTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    MessageBox.Show(message, StringResources.GetRefreshTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringResources.GetRefreshErrorMessage() + ex.Message, StringResources.GetErrorTitle(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    /// <summary>
    /// Modal list of candidates for PickSyncCandidate. The chosen item is exposed through
    /// GetSelectedCandidate only after OK or a double-click.
    /// </summary>
    public class SyncPickerDialog : Form
    {
        private ListBox tagsListBox;
        private Button okButton;
        private Button cancelButton;
        /// <summary>
        /// Stays null when the dialog is cancelled, which is why PickSyncCandidate checks it for
        /// null as well as checking the OK result.
        /// </summary>
        private NumberingPattern selectedCandidate;

        public NumberingPattern GetSelectedCandidate() { return selectedCandidate; }
        private void SetSelectedCandidate(NumberingPattern value) { selectedCandidate = value; }

        public SyncPickerDialog(List<NumberingPattern> tags)
        {
            InitializeUI(tags);
        }

        private void InitializeUI(List<NumberingPattern> tags)
        {
            this.Text = StringResources.GetPickerTitle();
            this.ClientSize = new Size(560, 420);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.Font = new Font("Segoe UI", 9.5F, FontStyle.Regular);
            this.BackColor = Color.White;

            Panel panelHeader = new Panel();
            panelHeader.Dock = DockStyle.Top;
            panelHeader.Height = 80;
            panelHeader.BackColor = Color.FromArgb(0, 120, 215);

            Label lblTitle = new Label();
            lblTitle.Text = StringResources.GetPickerHeader();
            lblTitle.Font = new Font("Segoe UI", 12F, FontStyle.Bold);
            lblTitle.ForeColor = Color.White;
            lblTitle.Location = new Point(16, 14);
            lblTitle.AutoSize = true;
            lblTitle.UseMnemonic = false;

            Label lblInfo = new Label();
            lblInfo.Text = StringResources.GetPickerInfo();
            lblInfo.Font = new Font("Segoe UI", 9.5F, FontStyle.Regular);
            lblInfo.ForeColor = Color.FromArgb(230, 240, 255);
            lblInfo.Location = new Point(16, 44);
            lblInfo.AutoSize = true;
            lblInfo.UseMnemonic = false;

            panelHeader.Controls.Add(lblTitle);
            panelHeader.Controls.Add(lblInfo);

            Label lblSubTitle = new Label();
            lblSubTitle.Text = StringResources.GetPickerSubtitle();
            lblSubTitle.Location = new Point(20, 92);
            lblSubTitle.AutoSize = true;
            lblSubTitle.UseMnemonic = false;

            tagsListBox = new ListBox();
            tagsListBox.Location = new Point(20, 118);
            tagsListBox.Size = new Size(515, 230);
            tagsListBox.Font = new Font("Segoe UI", 10F);

            // The list holds the NumberingPattern objects themselves, so the ListBox shows each
            // one's ToString text and SelectedItem gives back the object.
            foreach (NumberingPattern tag in tags)
                tagsListBox.Items.Add(tag);

            // The first candidate is preselected, so pressing Enter right away assigns it.
            if (tagsListBox.Items.Count > 0)
                tagsListBox.SelectedIndex = 0;

            tagsListBox.DoubleClick += new EventHandler(tagsListBox_DoubleClick);

            // Нижняя панель
            Panel panelButtons = new Panel();
            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.Height = 55;
            panelButtons.BackColor = Color.FromArgb(245, 245, 245);

            okButton = new Button();
            okButton.Text = StringResources.GetPickerAssignText();
            okButton.UseMnemonic = false;
            okButton.Size = new Size(130, 36);
            okButton.Location = new Point(285, 10);
            okButton.BackColor = Color.FromArgb(0, 120, 215);
            okButton.ForeColor = Color.White;
            okButton.FlatStyle = FlatStyle.Flat;
            okButton.Font = new Font("Segoe UI", 9.5F, FontStyle.Bold);
            okButton.FlatAppearance.BorderSize = 0;
            // The OK button has no DialogResult of its own; okButton_Click sets OK and closes only
            // when an item is selected. Enter with nothing selected shows a warning and keeps the
            // dialog open.
            okButton.Click += new EventHandler(okButton_Click);

            cancelButton = new Button();
            cancelButton.Text = StringResources.GetCancelCaption();
            cancelButton.UseMnemonic = false;
            cancelButton.Size = new Size(95, 36);
            cancelButton.Location = new Point(425, 10);
            cancelButton.BackColor = Color.FromArgb(230, 230, 230);
            cancelButton.ForeColor = Color.Black;
            cancelButton.FlatStyle = FlatStyle.Flat;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.FlatAppearance.BorderSize = 0;

            panelButtons.Controls.Add(okButton);
            panelButtons.Controls.Add(cancelButton);

            this.Controls.Add(panelHeader);
            this.Controls.Add(lblSubTitle);
            this.Controls.Add(tagsListBox);
            this.Controls.Add(panelButtons);

            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;
        }

        /// <summary>
        /// A double-click on an item gives the same result as selecting it and pressing OK; a
        /// double-click on empty space does nothing.
        /// </summary>
        private void tagsListBox_DoubleClick(object sender, EventArgs e)
        {
            NumberingPattern selected = tagsListBox.SelectedItem as NumberingPattern;
            if (selected != null)
            {
                SetSelectedCandidate(selected);
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Stores the selection before setting DialogResult, so GetSelectedCandidate is non-null
        /// whenever the dialog ends with OK.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            NumberingPattern selected = tagsListBox.SelectedItem as NumberingPattern;
            if (selected != null)
            {
                SetSelectedCandidate(selected);
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show(StringResources.GetSelectFirstMessage(), StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
