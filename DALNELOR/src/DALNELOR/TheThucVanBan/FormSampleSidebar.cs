using System;
using System.Drawing;
using System.Windows.Forms;
using Application = Microsoft.Office.Interop.Word.Application;

namespace DALNELOR.TheThucVanBan
{
    /// <summary>
    /// Floating Sidebar window that displays underneath the Word Ribbon as an overlay above the document,
    /// and automatically aligns to the right side matching the top ribbon border.
    /// </summary>
    public class FormSampleSidebar : Form
    {
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool IsWindow(IntPtr hWnd);

        private static FormSampleSidebar _instance;
        private Application _wordApp;
        private SampleViewerControl _viewerControl;
        private Timer _syncTimer;

        public FormSampleSidebar(Application app)
        {
            _wordApp = app;
            InitializeComponent();
            
            // Align position tightly beneath the Word border/ribbon
            AlignToWordWindow();
            
            // Poll position every 250ms to follow document/app window dragging
            _syncTimer = new Timer();
            _syncTimer.Interval = 250;
            _syncTimer.Tick += (s, e) => AlignToWordWindow();
            _syncTimer.Start();
        }

        private void InitializeComponent()
        {
            this.Text = "Tra Cứu Mẫu Văn Bản Chuẩn Nghị Định 30/2020/NĐ-CP";
            this.Size = new Size(650, 780); // Beautiful default size
            this.StartPosition = FormStartPosition.Manual;
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.ShowInTaskbar = false;
            this.BackColor = Color.White;

            _viewerControl = new SampleViewerControl();
            _viewerControl.SetWordApp(_wordApp);
            _viewerControl.Dock = DockStyle.Fill;
            this.Controls.Add(_viewerControl);

            // Clean up timer on close
            this.FormClosing += (s, e) =>
            {
                if (_syncTimer != null)
                {
                    _syncTimer.Stop();
                    _syncTimer.Dispose();
                    _syncTimer = null;
                }
                _instance = null;
            };
        }

        private void AlignToWordWindow()
        {
            try
            {
                if (_wordApp == null || _wordApp.ActiveWindow == null) return;
                IntPtr hwnd = (IntPtr)_wordApp.ActiveWindow.Hwnd;
                if (!IsWindow(hwnd)) return;

                if (GetWindowRect(hwnd, out RECT rect))
                {
                    // Keep the sidebar's current width
                    int sidebarWidth = this.Width;

                    // Set height to stretch fully from under ribbon down to status bar
                    int wordHeight = rect.Bottom - rect.Top;
                    
                    // Calculate target window height, stretching to nearly 100% of Word height
                    int targetHeight = wordHeight - 60; // Occupies space beneath ribbon down to status bar
                    if (targetHeight < 400) targetHeight = 400;
                    
                    // Calculate target positions with more offset to ensure no overlap is possible
                    int targetX = rect.Right - sidebarWidth - 10;
                    int targetY = rect.Top + 40;

                    // If Word window is too narrow, dock the sidebar flush to the right border
                    if (targetX < rect.Left + 200)
                    {
                        targetX = rect.Right - sidebarWidth;
                    }

                    // Only reposition if the Word window moved or resized to avoid blinking/jitter
                    if (Math.Abs(this.Location.X - targetX) > 8 || Math.Abs(this.Location.Y - targetY) > 8 || Math.Abs(this.Height - targetHeight) > 15)
                    {
                        // Position exactly right edge beneath the ribbon
                        this.Location = new Point(targetX, targetY);
                        this.Height = targetHeight;
                        // Width is user-resizable, do not forcibly override if they manually resized
                    }
                }
            }
            catch { }
        }

        public static void ToggleSidebar(Application app)
        {
            if (_instance != null && !_instance.IsDisposed)
            {
                if (_instance.Visible)
                {
                    _instance.Close();
                    _instance = null;
                }
                else
                {
                    _instance.Visible = true;
                    _instance.BringToFront();
                }
            }
            else
            {
                _instance = new FormSampleSidebar(app);

                try
                {
                    if (app != null && app.ActiveWindow != null)
                    {
                        _instance.Show(new SyncWindowWrapper(new IntPtr(app.ActiveWindow.Hwnd)));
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
        }
    }
}
