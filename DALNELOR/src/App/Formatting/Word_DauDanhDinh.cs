/*
 * Builds a fixed-size WinForms dialog that fills a text box from the active Word document, redraws
 * a preview image through QrCodeImages.RenderQrBitmap whenever that text changes, and passes the
 * trimmed text, a size and an orientation flag to QrCodeImages.InsertQrIntoWord. A separate static
 * class draws bordered text boxes at the Word cursor and writes a note into the first section's
 * footer. ApplyStampByName maps an upper-cased name to one of three box styles with fixed resource
 * texts, or to the footer note. Each box method reads the cursor position, converts millimetre
 * sizes to points, creates the shape through AddBoxAtCursor and then styles the shape and its
 * text. The dialog and the static class share no state; both need a Word Application with at least
 * one open document.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;

    namespace App.Formatting
    {


        /// <summary>
        /// Modal-style form whose controls are all created in code. The constructor has to call
        /// InitializeLayout first, because LoadDefaultText and UpdatePreview dereference txtContent
        /// and picPreview, which exist only after it runs.
        /// </summary>
        public class StampDialog : System.Windows.Forms.Form
        {
            /// <summary>
            /// Word instance supplied by the caller. It may be null: LoadDefaultText checks for
            /// that, but BtnInsert_Click hands it on to InsertQrIntoWord as it is.
            /// </summary>
            private Microsoft.Office.Interop.Word.Application wordApp;
            /// <summary>
            /// Source text for both the preview and the insert; both read it trimmed, so leading or
            /// trailing spaces never reach the output.
            /// </summary>
            private System.Windows.Forms.TextBox txtContent;
            /// <summary>
            /// Size value, 1.0 to 15.0 in 0.5 steps, passed to the insert call as sizeCm.
            /// </summary>
            private System.Windows.Forms.NumericUpDown numSize;
            private System.Windows.Forms.RadioButton rdoDefault;
            /// <summary>
            /// When checked, the insert call receives isVertical = true; otherwise rdoDefault is
            /// the selection, because both radios share one group box.
            /// </summary>
            private System.Windows.Forms.RadioButton rdoVertical;
            /// <summary>
            /// Holds the current preview bitmap. UpdatePreview owns it and disposes the previous
            /// image whenever a new one replaces it.
            /// </summary>
            private System.Windows.Forms.PictureBox picPreview;
            private System.Windows.Forms.Button btnInsert;
            private System.Windows.Forms.Button btnCancel;

            public StampDialog(Microsoft.Office.Interop.Word.Application application)
            {
                // Stored before layout so LoadDefaultText can read the active document.
                wordApp = application;
                InitializeLayout();
                // Assigning txtContent.Text here raises TextChanged and so already calls
                // UpdatePreview once.
                LoadDefaultText();
                // This explicit call still draws a preview when the assigned text raised no
                // TextChanged, for example because it equalled the current empty text.
                UpdatePreview();
            }

            /// <summary>
            /// Places every control at absolute pixel coordinates inside a 520 x 420 client area.
            /// The header panel is docked top at 65 px and the bottom panel docked bottom at 55 px,
            /// so the free band runs from y = 65 to y = 365.
            /// </summary>
            private void InitializeLayout()
            {
                this.Text = Localization.StringResources.aay();
                this.ClientSize = new System.Drawing.Size(520, 420);
                this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                // A fixed dialog border with the maximize and minimize boxes removed keeps the
                // client size at 520 x 420, so the absolute positions below stay valid.
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.ShowIcon = false;
                this.Font = new System.Drawing.Font(Localization.StringResources.jc(), 9.5f, System.Drawing.FontStyle.Regular);
                this.BackColor = System.Drawing.Color.White;

                // Docked at the top, the header takes its width from the form; its two labels sit
                // at y = 12 and y = 36 inside it.
                System.Windows.Forms.Panel panelHeader = new System.Windows.Forms.Panel
                {
                    Dock = System.Windows.Forms.DockStyle.Top,
                    Height = 65,
                    BackColor = System.Drawing.Color.FromArgb(16, 110, 190)
                };
                System.Windows.Forms.Label lblTitle = new System.Windows.Forms.Label
                {
                    Text = Localization.StringResources.aaZ(),
                    Font = new System.Drawing.Font(Localization.StringResources.jc(), 11.5f, System.Drawing.FontStyle.Bold),
                    ForeColor = System.Drawing.Color.White,
                    Location = new System.Drawing.Point(18, 12),
                    AutoSize = true
                };
                System.Windows.Forms.Label lblSub = new System.Windows.Forms.Label
                {
                    Text = Localization.StringResources.aaz(),
                    Font = new System.Drawing.Font(Localization.StringResources.jc(), 9f),
                    ForeColor = System.Drawing.Color.FromArgb(230, 240, 255),
                    Location = new System.Drawing.Point(18, 36),
                    AutoSize = true
                };
                panelHeader.Controls.Add(lblTitle);
                panelHeader.Controls.Add(lblSub);
                this.Controls.Add(panelHeader);

                System.Windows.Forms.Label lblText = new System.Windows.Forms.Label
                {
                    Text = Localization.StringResources.aBA(),
                    Location = new System.Drawing.Point(20, 80),
                    AutoSize = true,
                    Font = new System.Drawing.Font(Localization.StringResources.jc(), 9.5f, System.Drawing.FontStyle.Bold),
                    ForeColor = System.Drawing.Color.FromArgb(16, 54, 115)
                };
                this.Controls.Add(lblText);

                // Spans x = 20 to 350, which leaves a 15 px gap before the preview box at x = 365.
                // AcceptsReturn keeps its default, so pressing Enter here triggers the
                // AcceptButton instead of adding a line break.
                txtContent = new System.Windows.Forms.TextBox
                {
                    Location = new System.Drawing.Point(20, 105),
                    Size = new System.Drawing.Size(330, 80),
                    Multiline = true,
                    ScrollBars = System.Windows.Forms.ScrollBars.Vertical,
                    Font = new System.Drawing.Font(Localization.StringResources.jc(), 9.5f)
                };
                // Every edit, including each typed character, re-renders the preview.
                txtContent.TextChanged += TxtContent_TextChanged;
                this.Controls.Add(txtContent);

                // Zoom scales the bitmap to the 130 x 130 box and keeps its aspect ratio, so the
                // 150-pixel render is shrunk to fit rather than cropped.
                picPreview = new System.Windows.Forms.PictureBox
                {
                    Location = new System.Drawing.Point(365, 105),
                    Size = new System.Drawing.Size(130, 130),
                    BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle,
                    SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom,
                    BackColor = System.Drawing.Color.FromArgb(248, 250, 252)
                };
                this.Controls.Add(picPreview);

                System.Windows.Forms.Label lblSize = new System.Windows.Forms.Label
                {
                    Text = Localization.StringResources.aBa(),
                    Location = new System.Drawing.Point(20, 200),
                    AutoSize = true,
                    Font = new System.Drawing.Font(Localization.StringResources.jc(), 9.5f, System.Drawing.FontStyle.Regular)
                };
                this.Controls.Add(lblSize);

                // A decimal value with one decimal place; the default 3.0 must lie between Minimum
                // and Maximum, which the property order here allows because those two are set
                // first.
                numSize = new System.Windows.Forms.NumericUpDown
                {
                    DecimalPlaces = 1,
                    Increment = (decimal)0.5,
                    Minimum = (decimal)1.0,
                    Maximum = (decimal)15.0,
                    Value = (decimal)3.0,
                    Location = new System.Drawing.Point(145, 198),
                    Size = new System.Drawing.Size(80, 25),
                    TextAlign = System.Windows.Forms.HorizontalAlignment.Center,
                    Font = new System.Drawing.Font(Localization.StringResources.jc(), 9.5f, System.Drawing.FontStyle.Bold)
                };
                this.Controls.Add(numSize);

                // Spans y = 245 to 340 and ends 25 px above the bottom panel, which starts at 420
                // - 55 = 365.
                System.Windows.Forms.GroupBox gbCode = new System.Windows.Forms.GroupBox
                {
                    Text = Localization.StringResources.aBB(),
                    Font = new System.Drawing.Font(Localization.StringResources.jc(), 9.5f, System.Drawing.FontStyle.Bold),
                    ForeColor = System.Drawing.Color.FromArgb(16, 54, 115),
                    Location = new System.Drawing.Point(20, 245),
                    Size = new System.Drawing.Size(475, 95)
                };
                // Starts checked, so the non-vertical option is the default when the dialog opens.
                rdoDefault = new System.Windows.Forms.RadioButton
                {
                    Text = Localization.StringResources.aBb(),
                    Checked = true,
                    Location = new System.Drawing.Point(15, 26),
                    Size = new System.Drawing.Size(440, 24),
                    Font = new System.Drawing.Font(Localization.StringResources.jc(), 9.5f, System.Drawing.FontStyle.Regular),
                    ForeColor = System.Drawing.Color.Black
                };
                rdoVertical = new System.Windows.Forms.RadioButton
                {
                    Text = Localization.StringResources.aBC(),
                    Location = new System.Drawing.Point(15, 56),
                    Size = new System.Drawing.Size(440, 24),
                    Font = new System.Drawing.Font(Localization.StringResources.jc(), 9.5f, System.Drawing.FontStyle.Regular),
                    ForeColor = System.Drawing.Color.Black
                };
                gbCode.Controls.Add(rdoDefault);
                gbCode.Controls.Add(rdoVertical);
                this.Controls.Add(gbCode);

                // Docked at the bottom, so the buttons' y = 9 is measured inside this 55 px strip:
                // the 36 px buttons leave about 9 px of padding above and 10 px below.
                System.Windows.Forms.Panel panelBottom = new System.Windows.Forms.Panel
                {
                    Dock = System.Windows.Forms.DockStyle.Bottom,
                    Height = 55,
                    BackColor = System.Drawing.Color.FromArgb(245, 247, 250)
                };
                // Runs from x = 205 to 385; Cancel begins at 395 and ends at 495, in line with the
                // right edge of the group box.
                btnInsert = new System.Windows.Forms.Button
                {
                    Text = Localization.StringResources.aBc(),
                    Size = new System.Drawing.Size(180, 36),
                    Location = new System.Drawing.Point(205, 9),
                    BackColor = System.Drawing.Color.FromArgb(16, 110, 190),
                    ForeColor = System.Drawing.Color.White,
                    FlatStyle = System.Windows.Forms.FlatStyle.Flat,
                    Font = new System.Drawing.Font(Localization.StringResources.jc(), 9.5f, System.Drawing.FontStyle.Bold),
                    Cursor = System.Windows.Forms.Cursors.Hand
                };
                btnInsert.FlatAppearance.BorderSize = 0;
                btnInsert.Click += BtnInsert_Click;

                btnCancel = new System.Windows.Forms.Button
                {
                    Text = Localization.StringResources.jh(),
                    Size = new System.Drawing.Size(100, 36),
                    Location = new System.Drawing.Point(395, 9),
                    BackColor = System.Drawing.Color.FromArgb(225, 230, 235),
                    FlatStyle = System.Windows.Forms.FlatStyle.Flat,
                    Font = new System.Drawing.Font(Localization.StringResources.jc(), 9.5f, System.Drawing.FontStyle.Regular),
                    Cursor = System.Windows.Forms.Cursors.Hand
                };
                btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(190, 200, 210);
                btnCancel.Click += BtnCancel_Click;

                panelBottom.Controls.Add(btnInsert);
                panelBottom.Controls.Add(btnCancel);
                this.Controls.Add(panelBottom);

                // Enter anywhere on the form runs BtnInsert_Click, and Esc runs BtnCancel_Click
                // through the CancelButton below.
                this.AcceptButton = btnInsert;
                this.CancelButton = btnCancel;
            }

            /// <summary>
            /// Fills txtContent with a resource prefix followed by the URI-escaped name of the
            /// active document. It falls back to the mH resource when there is no Word instance, no
            /// open document, or any exception is thrown.
            /// </summary>
            private void LoadDefaultText()
            {
                try
                {
                    // Documents.Count is checked first because reading ActiveDocument with no open
                    // document throws.
                    if (wordApp != null && wordApp.Documents.Count > 0)
                    {
                        Microsoft.Office.Interop.Word.Document doc = wordApp.ActiveDocument;
                        string docName = doc.Name;
                        // EscapeDataString percent-encodes characters that are not URI-safe; for
                        // example "My Report.docx" becomes "My%20Report.docx".
                        txtContent.Text = Localization.StringResources.aBD() + Uri.EscapeDataString(docName);
                    }
                    else
                    {
                        txtContent.Text = Localization.StringResources.mH();
                    }
                }
                catch
                {
                    txtContent.Text = Localization.StringResources.mH();
                }
            }

            /// <summary>
            /// Renders a new bitmap first and only then disposes and replaces the old one. If
            /// rendering throws, the empty catch leaves the previous image in place and no error is
            /// shown.
            /// </summary>
            private void UpdatePreview()
            {
                try
                {
                    string qrText = txtContent.Text.Trim();
                    // An empty or whitespace-only box still yields a preview, drawn from the aBd
                    // resource text instead of nothing.
                    if (string.IsNullOrEmpty(qrText))
                    {
                        qrText = Localization.StringResources.aBd();
                    }

                    Bitmap preview = QrCodeImages.RenderQrBitmap(qrText, 150);
                    // The old bitmap is disposed before the new one is assigned; otherwise each
                    // keystroke would leave an undisposed image behind.
                    if (picPreview.Image != null)
                    {
                        picPreview.Image.Dispose();
                    }
                    picPreview.Image = preview;
                }
                catch
                {
                }
            }

            /// <summary>
            /// Validates the trimmed text, reads the size and orientation, inserts, then closes.
            /// Nothing is inserted and the dialog stays open when the text is blank.
            /// </summary>
            private void BtnInsert_Click(object sender, System.EventArgs e)
            {
                string cleanedText = txtContent.Text.Trim();
                if (string.IsNullOrEmpty(cleanedText))
                {
                    // Warns, then returns focus to the text box so the user can type straight
                    // away.
                    MessageBox.Show(Localization.StringResources.aBE(), Localization.StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtContent.Focus();
                    return;
                }

                // The decimal from the spinner is narrowed to float; with the 0.5 steps, values
                // such as 3.5 convert exactly.
                float sizeCm = (float)numSize.Value;
                bool isVertical = rdoVertical.Checked;

                // The dialog closes on the next line whatever this call does internally, unless it
                // throws.
                QrCodeImages.InsertQrIntoWord(wordApp, cleanedText, sizeCm, isVertical);
                this.Close();
            }

            /// <summary>
            /// Keeps the preview in step with the text, including text set in code by
            /// LoadDefaultText.
            /// </summary>
            private void TxtContent_TextChanged(object sender, System.EventArgs e)
            {
                UpdatePreview();
            }

            private void BtnCancel_Click(object sender, System.EventArgs e)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Static helpers that write into the active Word document at the current selection. Every
        /// public method returns silently when there is no Word instance or no open document, and
        /// shows a message box for exceptions instead of rethrowing them.
        /// </summary>
        public static class StampInserter
        {
            /// <summary>
            /// 72 points per inch divided by 25.4 millimetres per inch gives 2.83465 points per
            /// millimetre.
            /// </summary>
            private const float PointsPerMillimeter = 2.83465f;

            /// <summary>
            /// The shape is anchored at the cursor's paragraph and placed at page-relative
            /// coordinates on that page. Left and Top are set again after the relative positions,
            /// since Word recomputes them when those change.
            /// </summary>
            private static Microsoft.Office.Interop.Word.Shape AddBoxAtCursor(Microsoft.Office.Interop.Word.Document doc, Microsoft.Office.Interop.Word.Selection selection, float left, float top, float width, float height)
            {
                // The anchor is boxed into an object because AddShape takes it by reference.
                object anchor = selection.Range;
                Microsoft.Office.Interop.Word.Shape shape = doc.Shapes.AddShape(
                    (int)Microsoft.Office.Core.MsoAutoShapeType.msoShapeRectangle, 
                    left, top, width, height, ref anchor);
                // Both axes become page-relative before Left and Top are applied again, so the
                // coordinates read from get_Information, which are page-relative too, line up.
                shape.RelativeHorizontalPosition = Microsoft.Office.Interop.Word.WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage;
                shape.RelativeVerticalPosition = Microsoft.Office.Interop.Word.WdRelativeVerticalPosition.wdRelativeVerticalPositionPage;
                shape.Left = left;
                shape.Top = top;
                return shape;
            }

            /// <summary>
            /// Draws a 36 x 8.5 mm white box with a 1 pt red border at the cursor, with the given
            /// text upper-cased, trimmed, bold, 13 pt, red and centred. An exception after the
            /// shape is added leaves the shape in the document with the formatting applied up to
            /// that point.
            /// </summary>
            public static void InsertRedStamp(Microsoft.Office.Interop.Word.Application app, string text)
            {
                if (app == null || app.Documents.Count == 0) return;
                try
                {
                    Microsoft.Office.Interop.Word.Document doc = app.ActiveDocument;
                    Microsoft.Office.Interop.Word.Selection selection = app.Selection;
                    // get_Information returns the selection's position in points; Word reports -1
                    // when the selection is not visible on screen.
                    float top = Convert.ToSingle(selection.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdVerticalPositionRelativeToPage));
                    float left = Convert.ToSingle(selection.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdHorizontalPositionRelativeToPage));

                    // Zero or negative positions fall back to 30 mm from the top (30 x 2.83465 =
                    // 85.04 pt) and 25 mm from the left (70.87 pt).
                    if (top <= 0f) top = 30f * 2.83465f; 
                    if (left <= 0f) left = 25f * 2.83465f; 

                    // 36 mm x 2.83465 = 102.05 pt wide, and the 8.5 mm height gives 24.09 pt.
                    float width = 36.0f * 2.83465f; 
                    float height = 8.5f * 2.83465f; 

                    Microsoft.Office.Interop.Word.Shape shape = AddBoxAtCursor(doc, selection, left, top, width, height);

                    // Square wrapping makes the body text flow around the box instead of being
                    // covered by it.
                    shape.WrapFormat.Type = Microsoft.Office.Interop.Word.WdWrapType.wdWrapSquare; 
                    shape.Fill.Solid();
                    // ColorTranslator.ToOle turns the .NET colour into the BGR integer that the
                    // Office RGB property expects.
                    shape.Fill.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(Color.White);
                    shape.Line.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(Color.Red);
                    shape.Line.Weight = 1; 
                    shape.Shadow.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;

                    Microsoft.Office.Interop.Word.TextFrame frame = shape.TextFrame;
                    // All four text-frame margins are set to zero so the text can use the whole 24
                    // pt height; with middle anchoring it is centred vertically.
                    frame.MarginTop = 0f;
                    frame.MarginBottom = 0f;
                    frame.MarginLeft = 0f;
                    frame.MarginRight = 0f;
                    frame.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorMiddle;

                    Microsoft.Office.Interop.Word.Range range = frame.TextRange;
                    // ToUpper uses the current culture, and Trim runs after it, so surrounding
                    // whitespace never takes part in the centring.
                    range.Text = text.ToUpper().Trim();
                    range.Font.Name = Localization.StringResources.GetString553(); 
                    range.Font.Size = 13;
                    range.Font.Bold = 1;
                    range.Font.Color = Microsoft.Office.Interop.Word.WdColor.wdColorRed;
                    range.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
                }
                catch (Exception ex)
                {
                    // The error text is the aBe resource with the exception message appended.
                    MessageBox.Show(Localization.StringResources.aBe() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            /// <summary>
            /// Same layout and styling as InsertRedStamp except that the box is narrower: 32 mm,
            /// which is 90.71 pt.
            /// </summary>
            public static void InsertCompactStamp(Microsoft.Office.Interop.Word.Application app, string text)
            {
                if (app == null || app.Documents.Count == 0) return;
                try
                {
                    Microsoft.Office.Interop.Word.Document doc = app.ActiveDocument;
                    Microsoft.Office.Interop.Word.Selection selection = app.Selection;
                    float top = Convert.ToSingle(selection.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdVerticalPositionRelativeToPage));
                    float left = Convert.ToSingle(selection.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdHorizontalPositionRelativeToPage));

                    if (top <= 0f) top = 30f * 2.83465f; 
                    if (left <= 0f) left = 25f * 2.83465f; 

                    // 32 x 2.83465 = 90.71 pt; the height stays at 24.09 pt.
                    float width = 32.0f * 2.83465f; 
                    float height = 8.5f * 2.83465f;

                    Microsoft.Office.Interop.Word.Shape shape = AddBoxAtCursor(doc, selection, left, top, width, height);

                    shape.WrapFormat.Type = Microsoft.Office.Interop.Word.WdWrapType.wdWrapSquare;
                    shape.Fill.Solid();
                    shape.Fill.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(Color.White);
                    shape.Line.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(Color.Red);
                    shape.Line.Weight = 1;
                    shape.Shadow.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;

                    Microsoft.Office.Interop.Word.TextFrame frame = shape.TextFrame;
                    frame.MarginTop = 0f;
                    frame.MarginBottom = 0f;
                    frame.MarginLeft = 0f;
                    frame.MarginRight = 0f;
                    frame.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorMiddle;

                    Microsoft.Office.Interop.Word.Range range = frame.TextRange;
                    range.Text = text.ToUpper().Trim();
                    range.Font.Name = Localization.StringResources.GetString553();
                    range.Font.Size = 13;
                    range.Font.Bold = 1;
                    range.Font.Color = Microsoft.Office.Interop.Word.WdColor.wdColorRed;
                    range.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
                }
                catch (Exception ex)
                {
                    // Only the prefix resource differs from the red-stamp error path, which tells
                    // the user which insert failed.
                    MessageBox.Show(Localization.StringResources.aBF() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            /// <summary>
            /// Draws a wider 45 mm box (127.56 pt) with a thinner 0.75 pt dark-blue border and 12
            /// pt dark-blue bold text; the position fallback and text handling match the red stamp.
            /// </summary>
            public static void InsertBlueStamp(Microsoft.Office.Interop.Word.Application app, string text)
            {
                if (app == null || app.Documents.Count == 0) return;
                try
                {
                    Microsoft.Office.Interop.Word.Document doc = app.ActiveDocument;
                    Microsoft.Office.Interop.Word.Selection selection = app.Selection;
                    float top = Convert.ToSingle(selection.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdVerticalPositionRelativeToPage));
                    float left = Convert.ToSingle(selection.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdHorizontalPositionRelativeToPage));

                    if (top <= 0f) top = 30f * 2.83465f;
                    if (left <= 0f) left = 25f * 2.83465f;

                    float width = 45.0f * 2.83465f; 
                    float height = 8.5f * 2.83465f;

                    Microsoft.Office.Interop.Word.Shape shape = AddBoxAtCursor(doc, selection, left, top, width, height);

                    shape.WrapFormat.Type = Microsoft.Office.Interop.Word.WdWrapType.wdWrapSquare;
                    shape.Fill.Solid();
                    shape.Fill.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(Color.White);
                    shape.Line.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(Color.DarkBlue);
                    // 0.75 pt against 1 pt on the red boxes gives this style the lighter outline.
                    shape.Line.Weight = 0.75f;
                    shape.Shadow.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;

                    Microsoft.Office.Interop.Word.TextFrame frame = shape.TextFrame;
                    frame.MarginTop = 0f;
                    frame.MarginBottom = 0f;
                    frame.MarginLeft = 0f;
                    frame.MarginRight = 0f;
                    frame.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorMiddle;

                    Microsoft.Office.Interop.Word.Range range = frame.TextRange;
                    range.Text = text.ToUpper().Trim();
                    range.Font.Name = Localization.StringResources.GetString553();
                    // 12 pt instead of 13 pt; the box is wider and the text smaller.
                    range.Font.Size = 12;
                    range.Font.Bold = 1;
                    range.Font.Color = Microsoft.Office.Interop.Word.WdColor.wdColorDarkBlue;
                    range.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Localization.StringResources.aBf() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            /// <summary>
            /// Replaces the whole primary footer of section 1 with the aBG resource text, in 10 pt
            /// grey italic and centred, then shows a confirmation. Footers in later sections change
            /// only when they are linked to the previous section.
            /// </summary>
            public static void InsertFooterNote(Microsoft.Office.Interop.Word.Application app)
            {
                if (app == null || app.Documents.Count == 0) return;
                try
                {
                    Microsoft.Office.Interop.Word.Document doc = app.ActiveDocument;
                    // Word collections are 1-based, so Sections[1] is the first section.
                    Microsoft.Office.Interop.Word.Section section = doc.Sections[1];
                    Microsoft.Office.Interop.Word.HeaderFooter footer = section.Footers[Microsoft.Office.Interop.Word.WdHeaderFooterIndex.wdHeaderFooterPrimary];

                    string note = Localization.StringResources.aBG();

                    // Assigning Range.Text overwrites any existing footer content, including
                    // fields such as page numbers, before the font settings below apply to the new
                    // text.
                    footer.Range.Text = note;
                    footer.Range.Font.Name = Localization.StringResources.GetString553();
                    footer.Range.Font.Size = 10;
                    footer.Range.Font.Italic = 1;
                    footer.Range.Font.Color = Microsoft.Office.Interop.Word.WdColor.wdColorGray50;
                    footer.Range.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;

                    // The confirmation appears only when every step above succeeded, because any
                    // exception jumps to the catch first.
                    MessageBox.Show(Localization.StringResources.aBg(), Localization.StringResources.kV(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Localization.StringResources.aBH() + ex.Message, Localization.StringResources.kW(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            /// <summary>
            /// Upper-cases the name and compares it with nine resource keys in order; the first key
            /// that matches decides the call, and unmatched names do nothing. Three keys lead to
            /// red stamps, three to compact stamps, two to blue stamps and one to the footer note,
            /// each stamp with its own fixed resource text.
            /// </summary>
            public static void ApplyStampByName(Microsoft.Office.Interop.Word.Application app, string name)
            {
                if (app == null) return;
                // The keys are compared as upper-case, so the name's case is ignored as long as
                // each resource key is stored in upper case.
                string key = name.ToUpper();
                // A switch with when guards runs the guards from top to bottom; if two resource
                // keys held the same string, only the earlier case would ever run.
                switch (key)
                {
                    case var _ when key == Localization.StringResources.aBh(): InsertRedStamp(app, Localization.StringResources.aBM()); break;
                    case var _ when key == Localization.StringResources.aBI(): InsertRedStamp(app, Localization.StringResources.aBm()); break;
                    case var _ when key == Localization.StringResources.aBi(): InsertRedStamp(app, Localization.StringResources.aBN()); break;
                    case var _ when key == Localization.StringResources.aBJ(): InsertCompactStamp(app, Localization.StringResources.aBn()); break;
                    case var _ when key == Localization.StringResources.aBj(): InsertCompactStamp(app, Localization.StringResources.aBO()); break;
                    case var _ when key == Localization.StringResources.aBK(): InsertCompactStamp(app, Localization.StringResources.aBo()); break;
                    case var _ when key == Localization.StringResources.aBk(): InsertBlueStamp(app, Localization.StringResources.aBP()); break;
                    case var _ when key == Localization.StringResources.aBL(): InsertBlueStamp(app, Localization.StringResources.aBp()); break;
                    // The footer case passes no text, because InsertFooterNote takes its note from
                    // the aBG resource.
                    case var _ when key == Localization.StringResources.aBl(): InsertFooterNote(app); break;
                    default: break;
                }
            }
        }
    }
