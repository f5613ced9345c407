using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Localization;
using Word = Microsoft.Office.Interop.Word;


namespace App.Formatting
{
    /// <summary>
    /// Form hiển thị dạng Floating bám sát bên phải cửa sổ Word.
    /// Tự động di chuyển theo cửa sổ Word.
    /// </summary>
    public class WordPreviewForm : Form
    {
        private TemplatePreviewControl samplesCtrl;
        private Word.Application wordApp;

        // Timer để đồng bộ vị trí Form bám Word
        private Timer syncTimer;
        private static WordPreviewForm _instance;

        public WordPreviewForm(Word.Application app)
        {
            wordApp = app;
            this.InitializeLayout();
            this.SyncPosition();

            // Khởi tạo Timer theo dõi vị trí cửa sổ Word
            syncTimer = new Timer();
            // Polls every 250 ms because the form follows Word by polling on this timer rather
            // than by listening to Word's window events.
            syncTimer.Interval = 250; // 250ms
            syncTimer.Tick += OnSyncTimerTick;
            syncTimer.Start();
        }

        private void InitializeLayout()
        {
            Text = StringResources.WF();
            Size = new Size(650, 780);
            StartPosition = FormStartPosition.Manual;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            BackColor = Color.White;

            samplesCtrl = new TemplatePreviewControl();
            samplesCtrl.SetWordApplication(wordApp);
            samplesCtrl.Dock = DockStyle.Fill;

            Controls.Add(samplesCtrl);

            // Giải phóng Timer khi Form bị đóng
            FormClosing += OnFormClosing;
        }

        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hWnd, out WindowRect lpRect);

        [DllImport("user32.dll")]
        private static extern bool IsWindow(IntPtr hWnd);

        [StructLayout(LayoutKind.Sequential)]
        private struct WindowRect
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        private void SyncPosition()
        {
            try
            {
                // Without an open document window ActiveWindow is unavailable; any COM failure is
                // swallowed below, so the form just stays where it is.
                if (wordApp == null || wordApp.ActiveWindow == null) return;
                IntPtr hwnd = new IntPtr(wordApp.ActiveWindow.Hwnd);
                if (!IsWindow(hwnd)) return;

                if (GetWindowRect(hwnd, out WindowRect rect))
                {
                    int word_h = rect.bottom - rect.top;
                    int my_w = this.Width;

                    // The form is 60 px shorter than Word, but never less than 400 px tall.
                    int my_h = word_h - 60;
                    if (my_h < 400) my_h = 400;

                    int left = rect.right - my_w - 10; // Bám sát bên phải Word
                    int top = rect.top + 40;           // Hạ thấp 40 pixels

                    // Đề phòng Word bị Maximize hoặc Tách màn hình lệch quá nhỏ
                    if (left < rect.left + 200) left = rect.right - my_w;

                    // A tolerance of 8 px for position and 15 px for height stops the form from
                    // being moved on every tick for tiny differences.
                    if (Math.Abs(Location.X - left) > 8 || Math.Abs(Location.Y - top) > 8 || Math.Abs(Height - my_h) > 15)
                    {
                        Location = new Point(left, top);
                        Height = my_h;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Bật/tắt cửa sổ nổi cạnh Word
        /// </summary>
        public static void ToggleForm(Word.Application app)
        {
            if (_instance != null && !_instance.IsDisposed)
            {
                if (_instance.Visible)
                {
                    // Close raises FormClosing, which stops the timer and already clears
                    // _instance.
                    _instance.Close();
                    _instance = null;
                    return;
                }
                else
                {
                    _instance.Visible = true;
                    _instance.BringToFront();
                    return;
                }
            }

            _instance = new WordPreviewForm(app);

            // Hiển thị dưới dạng Owned Window của cửa sổ Word để luôn nằm trên Word
            try
            {
                if (app != null && app.ActiveWindow != null)
                {
                    IntPtr wordHwnd = new IntPtr(app.ActiveWindow.Hwnd);
                    // Shown with Word's window as its owner, so it stays above Word; if obtaining
                    // the handle fails, it falls back to an unowned window.
                    _instance.Show(new D(wordHwnd));
                }
                else
                {
                    _instance.Show();
                }
            }
            catch
            {
                _instance.Show();
            }

            _instance.BringToFront();
        }

        private void OnSyncTimerTick(object s, EventArgs e)
        {
            SyncPosition();
        }

        private void OnFormClosing(object s, FormClosingEventArgs e)
        {
            if (syncTimer != null)
            {
                syncTimer.Stop();
                syncTimer.Dispose();
                syncTimer = null;
            }
            // Clearing the static instance lets the next ToggleForm call create a new form instead
            // of reusing a closed one.
            _instance = null;
        }
    }
}
