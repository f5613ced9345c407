/*
 * Word add-in helpers that link repeated text in a document so it stays in step. Field values live
 * as field elements inside one custom XML part under SYNC_NAMESPACE. Each linked spot is a
 * rich-text content control whose Tag is the field id and whose XML mapping points at that field's
 * element, so every control mapped to the same id shows the same text. TaoTruongDongBo creates a
 * new field from the selection. ChenLaiTruongDongBo binds the selection to an existing field, and
 * KhoiPhucLienKetVaThongBao runs KhoiPhucLienKetCacForm on demand. All dialogs are parented to
 * Word through GetWordOwner.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Security;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Core;
using Font = System.Drawing.Font;
using CheckBox = System.Windows.Forms.CheckBox;

namespace DALNELOR.TheThucVanBan
{
    /// <summary>
    /// Wraps a raw window handle so it can be passed as the owner of WinForms dialogs and message
    /// boxes; GetWordOwner is the only place here that creates one.
    /// </summary>
    internal class SyncWindowWrapper : IWin32Window
    {
        private readonly IntPtr _hwnd;
        public SyncWindowWrapper(IntPtr handle) 
        { 
            _hwnd = handle; 
        }
        public IntPtr Handle => _hwnd;
    }

    /// <summary>
    /// One sync field as offered in a picker list. Id is the value stored in the field element's id
    /// attribute and in a content control's Tag, and ToString renders the list entry as Title, an
    /// arrow, then the bracketed Value.
    /// </summary>
    public class SyncFieldInfo
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Value { get; set; }

        public override string ToString()
        {
            return string.Format("{0}  ➔  [{1}]", Title, Value);
        }
    }

    public static partial class FormSyncHelper
    {
        /// <summary>
        /// Used both to find the one sync part in a document and as the ns0 prefix in every XPath
        /// mapping. Changing it would leave parts in existing documents unrecognised.
        /// </summary>
        public const string SYNC_NAMESPACE = "http://schemas.solrarix.com/syncform";

        /// <summary>
        /// Returns the first custom XML part whose namespace equals SYNC_NAMESPACE, or else adds a
        /// new part with an empty syncForm root. It returns null for a null document, or after
        /// showing an error if the search or add throws, so callers must check for null.
        /// </summary>
        public static CustomXMLPart GetOrCreateSyncPart(Document doc)
        {
            if (doc == null) return null;
            
            try
            {
                foreach (CustomXMLPart part in doc.CustomXMLParts)
                {
                    // A part whose NamespaceURI cannot be read is skipped, so one bad part does
                    // not stop the search.
                    try
                    {
                        if (part.NamespaceURI == SYNC_NAMESPACE) 
                        {
                            return part;
                        }
                    }
                    catch { }
                }

                string xml = string.Format("<?xml version=\"1.0\" encoding=\"UTF-8\"?><syncForm xmlns=\"{0}\"></syncForm>", SYNC_NAMESPACE);
                // Type.Missing passes no schema collection, so the new part is added without
                // validation.
                return doc.CustomXMLParts.Add(xml, Type.Missing);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Lỗi khởi tạo lưu trữ dữ liệu đồng bộ: " + ex.Message, "Lỗi", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }

        /// <summary>
        /// Prefers the Hwnd of Word's active window and falls back to the process main window. If
        /// both are zero or throw, it returns null and callers show their dialogs without an owner.
        /// </summary>
        private static IWin32Window GetWordOwner(Microsoft.Office.Interop.Word.Application app)
        {
            try
            {
                IntPtr handle = IntPtr.Zero;
                try
                {
                    if (app != null && app.ActiveWindow != null)
                    {
                        handle = new IntPtr(app.ActiveWindow.Hwnd);
                    }
                }
                catch { }

                if (handle == IntPtr.Zero)
                {
                    try
                    {
                        handle = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                    }
                    catch { }
                }

                if (handle != IntPtr.Zero)
                {
                    return new SyncWindowWrapper(handle);
                }
            }
            catch { }
            return null;
        }

        public static void TaoTruongDongBo(Microsoft.Office.Interop.Word.Application app)
        {
            if (app == null || app.Documents.Count == 0)
            {
                MessageBox.Show("Vui lòng mở một tài liệu Word để sử dụng tính năng này.", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                Document doc = app.ActiveDocument;
                Selection sel = app.Selection;

                if (sel == null) return;

                // selectedText keeps the raw selection minus trailing marks, while
                // parentContentControlText also loses trailing punctuation; the stripped form is
                // preferred for the dialog default, the narrowed range and the auto-apply search.
                var selectedText = "";
                var parentContentControlText = "";
                if (sel.Range != null)
                {
                    if (sel.Range.ParentContentControl != null)
                    {
                        // When the caret sits inside an existing content control, the whole
                        // control's text is taken, even if nothing is selected.
                        selectedText = sel.Range.ParentContentControl.Range.Text != null ? sel.Range.ParentContentControl.Range.Text.Trim() : "";
                    }
                    else if (sel.Type != Microsoft.Office.Interop.Word.WdSelectionType.wdSelectionIP)
                    {
                        selectedText = sel.Text != null ? sel.Text.Trim() : "";
                    }

                    // Trim treats \r and \n as whitespace but not \a, so a table-cell text such as
                    // "ABC\r\a" keeps "\r\a" after Trim; this step removes both marks.
                    selectedText = selectedText.TrimEnd('\r', '\n', '\a');
                    // Trailing punctuation is dropped too: "Clause 5:" becomes "Clause 5", and a
                    // selection of only "..." becomes empty.
                    parentContentControlText = selectedText.Trim().TrimEnd('\r', '\n', '\a', '\t', ' ', '.', ',', ':', ';', '!', '?', '-');
                }

                IWin32Window owner = GetWordOwner(app);

                // Falls back to the raw selection only when stripping left nothing.
                using (var frm = new FormTaoTruongDongBo(!string.IsNullOrEmpty(parentContentControlText) ? parentContentControlText : selectedText)) 
                {
                    DialogResult dr = owner != null ? frm.ShowDialog(owner) : frm.ShowDialog();
                    if (dr == System.Windows.Forms.DialogResult.OK)
                    {
                        string title = frm.FieldTitle.Trim();
                        string value = frm.FieldValue.Trim();
                        
                        // Blank entries get defaults, so the XML element and the control always
                        // carry a title and some content.
                        if (string.IsNullOrEmpty(title)) title = "Trường đồng bộ";
                        if (string.IsNullOrEmpty(value)) value = "...";

                        bool oldScreen = true;
                        // Screen updates are turned off for the bulk edits. The finally block
                        // restores them, including on the early return when no part is available.
                        try { oldScreen = app.ScreenUpdating; app.ScreenUpdating = false; } catch { }

                        // Stays 1 for a single control and is replaced only by the auto-apply
                        // count.
                        int appliedCount = 1;

                        try
                        {
                            // Runs before the new field is added, so existing controls are handled
                            // before the new one exists.
                            KhoiPhucLienKetCacForm(doc);

                            CustomXMLPart part = GetOrCreateSyncPart(doc);
                            if (part == null) return;

                            // "N" format gives 32 hex digits without hyphens, so the id is safe in
                            // an XML attribute and in the XPath predicate below.
                            string fieldGuid = "f_" + Guid.NewGuid().ToString("N");

                            // SecurityElement.Escape replaces <, >, &, quote and apostrophe, so
                            // user text cannot break the element or its attributes.
                            string escapedValue = System.Security.SecurityElement.Escape(value);
                            string escapedTitle = System.Security.SecurityElement.Escape(title);
                            string xmlData = string.Format("<field xmlns=\"{0}\" id=\"{1}\" title=\"{2}\">{3}</field>",
                                SYNC_NAMESPACE, fieldGuid, escapedTitle, escapedValue);

                            // Tries the namespaced element first and retries without xmlns only if
                            // AppendChildSubtree throws.
                            try
                            {
                                part.DocumentElement.AppendChildSubtree(xmlData);
                            }
                            catch
                            {
                                string xmlNoNs = string.Format("<field id=\"{0}\" title=\"{1}\">{2}</field>", fieldGuid, escapedTitle, escapedValue);
                                part.DocumentElement.AppendChildSubtree(xmlNoNs);
                            }

                            // Duplicate gives an independent range, so SetRange below does not
                            // move the user's selection.
                            Microsoft.Office.Interop.Word.Range r = sel.Range.Duplicate;

                            // Narrows the control to the stripped text inside a real selection, so
                            // trailing punctuation stays outside it. For example, the selection
                            // "Clause 5:" starting at 100 matches at index 0, and the range
                            // becomes 100 to 108.
                            if (sel.Type != Microsoft.Office.Interop.Word.WdSelectionType.wdSelectionIP && !string.IsNullOrEmpty(parentContentControlText))
                            {
                                string fullSelected = sel.Text ?? "";
                                int idx = fullSelected.IndexOf(parentContentControlText, StringComparison.Ordinal);
                                if (idx >= 0)
                                {
                                    int absoluteStart = r.Start + idx;
                                    r.SetRange(absoluteStart, absoluteStart + parentContentControlText.Length);
                                }
                            }

                            // ContentControls.Add takes its range as a by-ref object.
                            object rangeObj = r;
                            Microsoft.Office.Interop.Word.ContentControl cc = doc.ContentControls.Add(Microsoft.Office.Interop.Word.WdContentControlType.wdContentControlRichText, ref rangeObj);
                            cc.Title = title;
                            cc.Tag = fieldGuid;

                            // The XPath selects the field by its id under the syncForm root, and
                            // the second string binds ns0 to SYNC_NAMESPACE. After SetMapping the
                            // control's text and the XML node track each other.
                            string xpathSel = string.Format("/ns0:syncForm/ns0:field[@id='{0}']", fieldGuid);
                            string nsPart = string.Format("xmlns:ns0='{0}'", SYNC_NAMESPACE);
                            cc.XMLMapping.SetMapping(xpathSel, nsPart, part);

                            if (frm.AutoApplyAll)
                            {
                                // Search text priority: the stripped text, then the raw selection,
                                // then the value typed in the dialog.
                                string searchStr = !string.IsNullOrEmpty(parentContentControlText) ? parentContentControlText : (!string.IsNullOrEmpty(selectedText) ? selectedText : value);
                                if (!string.IsNullOrEmpty(searchStr))
                                {
                                    // The returned count replaces the initial 1 and is reported in
                                    // the message and status bar.
                                    appliedCount = DongBoTatCaViTriTrungKhop(doc, searchStr, title, fieldGuid, part, cc);
                                }
                            }
                        }
                        finally
                        {
                            try { app.ScreenUpdating = oldScreen; } catch { }
                        }

                        string msg;
                        // Wording depends on the count: above 1, the bulk-link message; otherwise,
                        // copy-and-paste instructions for spreading the single control.
                        if (appliedCount > 1)
                        {
                            msg = string.Format("🎉 ĐÃ TẠO VÀ ĐỒNG BỘ THÀNH CÔNG CHO {0} VỊ TRÍ TRONG VĂN BẢN!\n\n• Tên trường: {1}\n• Nội dung: \"{2}\"\n\n💡 TỰ ĐỘNG ĐỒNG BỘ ĐỘT PHÁ:\nPhần mềm đã tự động tìm thấy và liên kết tất cả {0} vị trí có cụm từ \"{2}\" trong toàn bộ văn bản.\n\nGiờ đây, bạn chỉ cần sửa chữ ở BẤT KỲ VỊ TRÍ NÀO, toàn bộ {0} vị trí còn lại sẽ TỰ ĐỘNG NHẢY THEO đồng loạt!",
                                appliedCount, title, value);
                        }
                        else
                        {
                            msg = string.Format("🎉 ĐÃ TẠO Ô CHỮ ĐỒNG BỘ THÀNH CÔNG!\n\n• Tên trường: {0}\n• Nội dung: \"{1}\"\n\n💡 CÁCH DÙNG (CỰC KỲ TIỆN LỢI):\n1. Bạn chỉ cần chọn ô này, bấm Copy (Ctrl + C).\n2. Dán (Ctrl + V) vào bất kỳ vị trí nào khác trong tài liệu (như các đoạn nhắc lại Điều, Tên công ty, Số HĐ...).\n3. Khi bạn sửa chữ ở BẤT KỲ VỊ TRÍ NÀO, tất cả các vị trí còn lại sẽ TỰ ĐỘNG NHẢY THEO ngay lập tức!",
                                title, value);
                        }

                        if (app != null) app.StatusBar = string.Format("DC Thể thức VB: Đã tạo và đồng bộ {0} vị trí thành công!", appliedCount);

                        if (owner != null) 
                        {
                            MessageBox.Show(owner, msg, "DC Thể thức VB - Tạo Ô Đồng Bộ Thành Công", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else 
                        {
                            MessageBox.Show(msg, "DC Thể thức VB - Tạo Ô Đồng Bộ Thành Công", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Lỗi khi tạo ô đồng bộ: " + ex.Message, "Lỗi", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Binds the current selection to a field that already exists. No new XML element is
        /// written; the chosen field's Id becomes the Tag and the XPath key, so the new control
        /// shares that field's value.
        /// </summary>
        public static void ChenLaiTruongDongBo(Microsoft.Office.Interop.Word.Application app)
        {
            if (app == null || app.Documents.Count == 0)
            {
                MessageBox.Show("Vui lòng mở một tài liệu Word để sử dụng tính năng này.", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                Document doc = app.ActiveDocument;
                // An empty list stops here with guidance to create a field first.
                List<SyncFieldInfo> blocks = LayDanhSachTruongDongBo(doc);

                if (blocks.Count == 0)
                {
                    MessageBox.Show("Tài liệu hiện tại chưa có Ô chữ đồng bộ nào.\n\nVui lòng bôi đen câu chữ cần đồng bộ và bấm nút '1. Tạo Ô Chữ Đồng Bộ' trước!", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                IWin32Window owner = GetWordOwner(app);

                using (var frm = new FormChonTruongDongBo(blocks))
                {
                    DialogResult dr = owner != null ? frm.ShowDialog(owner) : frm.ShowDialog();
                    if (dr == System.Windows.Forms.DialogResult.OK && frm.SelectedField != null)
                    {
                        SyncFieldInfo info = frm.SelectedField;
                        
                        CustomXMLPart part = GetOrCreateSyncPart(doc);
                        if (part == null) return;

                        // Uses the live selection range, so the control wraps whatever is
                        // selected, or sits at the caret if nothing is.
                        Microsoft.Office.Interop.Word.Range r = app.Selection.Range;

                        object rangeObj = r;
                        Microsoft.Office.Interop.Word.ContentControl cc = doc.ContentControls.Add(Microsoft.Office.Interop.Word.WdContentControlType.wdContentControlRichText, ref rangeObj);
                        cc.Title = info.Title;
                        cc.Tag = info.Id;

                        string xpath = string.Format("/ns0:syncForm/ns0:field[@id='{0}']", info.Id);
                        string nsPrefix = string.Format("xmlns:ns0='{0}'", SYNC_NAMESPACE);
                        cc.XMLMapping.SetMapping(xpath, nsPrefix, part);

                        if (app != null) app.StatusBar = string.Format("DC Thể thức VB: Đã chèn Ô đồng bộ [{0}] thành công!", info.Title);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Lỗi khi chèn ô đồng bộ: " + ex.Message, "Lỗi", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Appends a line stamped HH:mm:ss.fff to a file in the temp folder. Any I/O failure is
        /// swallowed so logging never interrupts the caller.
        /// </summary>
        public static void LogSync(string msg)
        {
            try
            {
                string logFile = Path.Combine(Path.GetTempPath(), "brirato_sync_log.txt");
                File.AppendAllText(logFile, string.Format("[{0:HH:mm:ss.fff}] {1}\r\n", DateTime.Now, msg));
            }
            catch { }
        }

        /// <summary>
        /// Decides whether the span from start to end stands alone as a word. It returns false if
        /// the character before is a letter or digit, if the character after is one, or if the span
        /// is followed by '.' and a digit, so "5" inside "5.1" is rejected. Any exception counts as
        /// a boundary and returns true.
        /// </summary>
        private static bool KiemTraRanhGioiTu(Document doc, int start, int end)
        {
            try
            {
                // At document start there is no left neighbour to test.
                if (start > 0)
                {
                    Microsoft.Office.Interop.Word.Range leftRange = doc.Range(start - 1, start);
                    string left = leftRange != null ? leftRange.Text : "";
                    if (!string.IsNullOrEmpty(left) && char.IsLetterOrDigit(left[0]))
                        return false;
                }

                int docEnd = doc.Content.End;
                if (end < docEnd)
                {
                    // Reads up to two characters but never past the content end: with end one
                    // before docEnd, amount is 1.
                    int amount = Math.Min(2, docEnd - end);
                    Microsoft.Office.Interop.Word.Range rightRange = doc.Range(end, end + amount);
                    string right = rightRange != null ? rightRange.Text : "";
                    if (!string.IsNullOrEmpty(right))
                    {
                        if (char.IsLetterOrDigit(right[0])) return false;

                        if (right.Length >= 2 && right[0] == '.' && char.IsDigit(right[1])) return false;
                    }
                }

                return true;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Runs KhoiPhucLienKetCacForm on the active document and reports the returned count. A
        /// positive count gives the restored-fields message, and zero gives the all-linked message.
        /// </summary>
        public static void KhoiPhucLienKetVaThongBao(Microsoft.Office.Interop.Word.Application app)
        {
            if (app == null || app.Documents.Count == 0)
            {
                MessageBox.Show("Vui lòng mở một tài liệu Word để sử dụng tính năng này.", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                Document doc = app.ActiveDocument;
                int restoreCount = KhoiPhucLienKetCacForm(doc);

                IWin32Window owner = GetWordOwner(app);

                string msg;
                if (restoreCount > 0)
                {
                    msg = string.Format("🎉 ĐÃ KÍCH HOẠT VÀ LIÊN KẾT THÀNH CÔNG CHO {0} TRƯỜNG ĐỒNG BỘ!\n\n💡 CÁCH LY ĐA TÀI LIỆU AN TOÀN TUYỆT ĐỐI:\nCác trường được copy từ File 1, File 2... đã được phần mềm tự động nhận diện và cách ly hoàn toàn theo đúng tên gọi và mã ID riêng biệt.\n\nKhi bạn chỉnh sửa trường của File 1, chỉ các vị trí thuộc File 1 tự động nhảy theo.\nTrường của File 2 vẫn giữ nguyên độc lập, tuyệt đối không bị nhảy lẫn sang nhau!",
                        restoreCount);
                }
                else
                {
                    msg = "Tất cả các trường đồng bộ trong tài liệu hiện tại đã được liên kết đầy đủ và hoạt động hoàn hảo!";
                }

                if (owner != null)
                {
                    MessageBox.Show(owner, msg, "DC Thể thức VB - Kích Hoạt Liên Kết Đồng Bộ", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(msg, "DC Thể thức VB - Kích Hoạt Liên Kết Đồng Bộ", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Lỗi khi khôi phục liên kết: " + ex.Message, "Lỗi", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    /// <summary>
    /// Dialog for a new sync field with a title, an initial value and an auto-apply checkbox. The
    /// buttons' DialogResult values close it, and callers read the properties before the form is
    /// disposed.
    /// </summary>
    public class FormTaoTruongDongBo : Form
    {
        private TextBox txtTitle;
        private TextBox txtValue;
        private CheckBox chkAutoApplyAll;
        private Button btnOk;
        private Button btnCancel;

        /// <summary>
        /// Both text properties return the raw box text; TaoTruongDongBo trims it.
        /// </summary>
        public string FieldTitle
        {
            get { return txtTitle.Text; }
        }

        public string FieldValue
        {
            get { return txtValue.Text; }
        }
        
        /// <summary>
        /// The null check keeps the property from throwing if it is read before the checkbox
        /// exists.
        /// </summary>
        public bool AutoApplyAll
        {
            get { return chkAutoApplyAll != null && chkAutoApplyAll.Checked; }
        }

        public FormTaoTruongDongBo(string defaultText)
        {
            InitializeComponent(defaultText);
        }

        /// <summary>
        /// Default title rule: text of up to 40 characters is used as is. Longer text starting with
        /// "Điều", "Công ty" or "Số", ignoring case, maps to a generic title, and anything else
        /// keeps "Trường đồng bộ". The value box gets the full text or "Điều ABC", auto-apply
        /// starts checked, and AcceptButton and CancelButton make Enter and Esc act as OK and
        /// Cancel.
        /// </summary>
        private void InitializeComponent(string defaultText)
        {
            Text = "Tạo Ô Chữ Đồng Bộ (Form Sync)";
            ClientSize = new Size(660, 480);
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            Font = new Font("Segoe UI", 9.5f, FontStyle.Regular);
            BackColor = Color.White;

            Panel pnlHeader = new Panel
            {
                Dock = DockStyle.Top,
                Height = 80,
                BackColor = Color.FromArgb(0, 120, 215)
            };

            Label lblH = new Label
            {
                Text = "TẠO Ô CHỮ ĐỒNG BỘ THÔNG MINH",
                Font = new Font("Segoe UI", 12f, FontStyle.Bold),
                ForeColor = Color.White,
                Location = new Point(16, 14),
                AutoSize = true,
                UseMnemonic = false
            };

            Label lblS = new Label
            {
                Text = "Sửa nội dung ở một vị trí, tất cả các vị trí copy khác sẽ tự động nhảy theo!",
                Font = new Font("Segoe UI", 9.5f, FontStyle.Regular),
                ForeColor = Color.FromArgb(230, 240, 255),
                Location = new Point(16, 44),
                AutoSize = true,
                UseMnemonic = false
            };

            pnlHeader.Controls.Add(lblH);
            pnlHeader.Controls.Add(lblS);

            Label lblTitle = new Label
            {
                Text = "1. Tên trường gợi nhớ (Ví dụ: Điều khoản, Tên công ty, Số hợp đồng...):",
                Location = new Point(20, 95),
                AutoSize = true,
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold),
                UseMnemonic = false
            };

            txtTitle = new TextBox
            {
                Location = new Point(20, 122),
                Size = new Size(610, 26),
            };
            
            string defTitle = "Trường đồng bộ";
            if (!string.IsNullOrEmpty(defaultText))
            {
                if (defaultText.Length <= 40)
                {
                    defTitle = defaultText;
                }
                else if (defaultText.StartsWith("Điều", StringComparison.OrdinalIgnoreCase))
                {
                    defTitle = "Điều khoản";
                }
                else if (defaultText.StartsWith("Công ty", StringComparison.OrdinalIgnoreCase))
                {
                    defTitle = "Tên cơ quan";
                }
                else if (defaultText.StartsWith("Số", StringComparison.OrdinalIgnoreCase))
                {
                    defTitle = "Số văn bản";
                }
            }
            txtTitle.Text = defTitle;

            Label lblValue = new Label
            {
                Text = "2. Nội dung chữ ban đầu hiển thị trong văn bản:",
                Location = new Point(20, 160),
                AutoSize = true,
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold),
                UseMnemonic = false
            };

            txtValue = new TextBox
            {
                Location = new Point(20, 187),
                Size = new Size(610, 26),
                Text = !string.IsNullOrEmpty(defaultText) ? defaultText : "Điều ABC",
            };

            chkAutoApplyAll = new CheckBox
            {
                Text = "⚡ Tự động tìm & đồng bộ TẤT CẢ các vị trí có cụm từ này trong văn bản",
                UseMnemonic = false,
                Location = new Point(20, 228),
                Size = new Size(610, 26),
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold),
                ForeColor = Color.FromArgb(0, 102, 204),
                Checked = true
            };

            Label lblInfo = new Label
            {
                Text = "💡 Tiện ích: Khi chọn mục trên, phần mềm sẽ tự quét toàn bộ tài liệu và liên kết tất cả các câu chữ giống nhau. Sau này khi sửa ở bất kỳ vị trí nào, các vị trí còn lại sẽ tự động nhảy theo!",
                Location = new Point(20, 258),
                Size = new Size(610, 75),
                ForeColor = Color.FromArgb(70, 70, 70),
                Font = new Font("Segoe UI", 9f, FontStyle.Italic),
                UseMnemonic = false
            };

            Panel pnlFooter = new Panel
            {
                Dock = DockStyle.Bottom,
                Height = 55,
                BackColor = Color.FromArgb(245, 245, 245)
            };

            btnOk = new Button
            {
                Text = "Tạo & Chèn Ô Đồng Bộ",
                UseMnemonic = false,
                Size = new Size(200, 36),
                Location = new Point(325, 10),
                BackColor = Color.FromArgb(0, 120, 215),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold),
                DialogResult = System.Windows.Forms.DialogResult.OK
            };
            btnOk.FlatAppearance.BorderSize = 0;

            btnCancel = new Button
            {
                Text = "Hủy Bỏ",
                UseMnemonic = false,
                Size = new Size(95, 36),
                Location = new Point(535, 10),
                BackColor = Color.FromArgb(230, 230, 230),
                ForeColor = Color.Black,
                FlatStyle = FlatStyle.Flat,
                DialogResult = System.Windows.Forms.DialogResult.Cancel
            };
            btnCancel.FlatAppearance.BorderSize = 0;

            pnlFooter.Controls.Add(btnOk);
            pnlFooter.Controls.Add(btnCancel);

            Controls.Add(pnlHeader);
            Controls.Add(lblTitle);
            Controls.Add(txtTitle);
            Controls.Add(lblValue);
            Controls.Add(txtValue);
            Controls.Add(chkAutoApplyAll);
            Controls.Add(lblInfo);
            Controls.Add(pnlFooter);

            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }
    }
}
