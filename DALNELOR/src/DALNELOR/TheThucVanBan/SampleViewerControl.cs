/*
 * Shows a picker of fifteen document templates and previews each one as page images stacked in a
 * scrolling panel, with buttons to step through the list, zoom and open the template's PDF. All
 * views are driven by the combo box: its SelectedIndex indexes _samples directly, and each
 * selection, zoom or fit change rebuilds the viewer through LoadPreviewImage. Images come from
 * embedded resources first and otherwise from a list of candidate folders on disk. PDFs are looked
 * up on disk first, then taken from an embedded resource written to the temp folder, and finally
 * chosen by the user. A folder the user picks is saved in the registry and searched first on later
 * lookups.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using Word = Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    /// <summary>
    /// The fixed ProgId and Guid give COM clients a stable identity for creating this control, so
    /// changing either changes how it is registered and found.
    /// </summary>
    [ProgId("BriraTo.TheThucVanBan.SampleViewerControl")]
    [Guid("D8E5F92A-4B3C-4E1D-9F2A-8C7E6D5B4A3B")]
    [ComVisible(true)]
    public class SampleViewerControl : UserControl
    {
        /// <summary>
        /// One template entry: the label shown in the combo box, the PDF file name used for disk
        /// searches and temp extraction, two text fields, and the manifest resource names for the
        /// PDF and its page images.
        /// </summary>
        public class SampleInfo
        {
            public string DisplayName { get; set; }
            /// <summary>
            /// Used both as the exact file name to look for and, through its first three characters
            /// and its name without extension, as the key for prefix and preview-image matching.
            /// </summary>
            public string PdfFileName { get; set; }
            public string Summary { get; set; }
            public string KeyRules { get; set; }
            public string ResourcePdfKey { get; set; }
            /// <summary>
            /// Each key is one page image, in display order; entry 15 has two keys and so shows two
            /// stacked pages.
            /// </summary>
            public string[] ResourcePreviewKeys { get; set; }
        }

        /// <summary>
        /// Built once by InitializeData; its order must match the combo box items because every
        /// handler indexes it with cboSamples.SelectedIndex.
        /// </summary>
        private List<SampleInfo> _samples;
        private ComboBox cboSamples;
        private Button btnPrev;
        private Button btnNext;
        private Button btnOpenPdf;
        private Button btnZoomIn;
        private Button btnZoomOut;
        private Button btnFit;
        private Panel pnlViewer;
        /// <summary>
        /// Set only through SetWordApp; the control works without it being set.
        /// </summary>
        private Word.Application _wordApp;
        /// <summary>
        /// Multiplier on the viewer's usable width for page images; AdjustZoom keeps it between 0.4
        /// and 2.5 and FitToWidth resets it to 1.0.
        /// </summary>
        private float _zoomFactor = 1.0f;

        /// <summary>
        /// Order matters here: InitializeComponent fills the combo box from _samples, so
        /// InitializeData has to run first, or the loop over _samples would throw on a null list.
        /// </summary>
        public SampleViewerControl()
        {
            InitializeData();
            InitializeComponent();
            // Setting SelectedIndex raises SelectedIndexChanged right away, so the first preview
            // is built inside the constructor. If the viewer is still narrower than 330 pixels at
            // that point, the 550-pixel fallback in LoadPreviewImage decides the page width. Index
            // 4 is the fifth entry of the fifteen in InitializeData.
            if (cboSamples.Items.Count > 0)
            {
                cboSamples.SelectedIndex = 4; // Chọn Mẫu 1.5 Công văn mặc định để xem trước full kích thước
            }
        }

        /// <summary>
        /// Stores the given Word application reference in _wordApp, replacing any earlier one.
        /// </summary>
        public void SetWordApp(Word.Application app)
        {
            _wordApp = app;
        }

        /// <summary>
        /// Fills _samples with fifteen fixed entries; the two-digit number that starts each
        /// DisplayName matches the suffix of its resource keys.
        /// </summary>
        private void InitializeData()
        {
            _samples = new List<SampleInfo>
            {
                new SampleInfo
                {
                    DisplayName = "01. Mẫu 1.1 - Nghị quyết (cá biệt)",
                    PdfFileName = "1.1 Nghị quyết (cá biệt).pdf",
                    Summary = "Áp dụng cho các Nghị quyết cá biệt của cơ quan, đơn vị, hội đồng.",
                    KeyRules = "• Tên loại: NGHỊ QUYẾT (In hoa, đứng, đậm, 13-14pt, căn giữa)\n• Trích yếu: In thường, đậm, 13-14pt, căn giữa\n• Lệnh: QUYẾT NGHỊ: (In hoa, đậm, lùi đầu dòng)",
                    ResourcePdfKey = "SamplePdf_01",
                    ResourcePreviewKeys = new[] { "SamplePreview_01" }
                },
                new SampleInfo
                {
                    DisplayName = "02. Mẫu 1.2 - Quyết định (quy định trực tiếp)",
                    PdfFileName = "1.2 Quyết định (cá biệt).pdf",
                    Summary = "Áp dụng cho Quyết định cá biệt quy định trực tiếp nội dung điều hành.",
                    KeyRules = "• Dòng lệnh: QUYẾT ĐỊNH: (In hoa, đậm, lùi đầu dòng, có dấu hai chấm)\n• Điều: In đậm, đứng (Điều 1. Không dùng dấu hai chấm)\n• Khoản: 1., 2. (Đứng thẳng, lùi đầu dòng 1-1.27cm)",
                    ResourcePdfKey = "SamplePdf_02",
                    ResourcePreviewKeys = new[] { "SamplePreview_02" }
                },
                new SampleInfo
                {
                    DisplayName = "03. Mẫu 1.3 - Quyết định (quy định gián tiếp)",
                    PdfFileName = "1.3 Quyết định (gián tiếp).pdf",
                    Summary = "Áp dụng cho Quyết định ban hành kèm theo Quy chế, Quy định, Đề án...",
                    KeyRules = "• Trích yếu: Ban hành (Phê duyệt) kèm theo Quy chế/Quy định...\n• Điều 1: Ban hành kèm theo Quyết định này...\n• Thể thức kèm theo: Tuân thủ Mẫu Quy định kèm theo Quyết định",
                    ResourcePdfKey = "SamplePdf_03",
                    ResourcePreviewKeys = new[] { "SamplePreview_03" }
                },
                new SampleInfo
                {
                    DisplayName = "04. Mẫu 1.4 - Văn bản có tên loại",
                    PdfFileName = "1.4 Văn bản có tên loại.pdf",
                    Summary = "Áp dụng cho Tờ trình, Báo cáo, Kế hoạch, Phương án, Đề án, Hướng dẫn...",
                    KeyRules = "• Tên loại: In hoa, đậm, 13-14pt, căn giữa (TỜ TRÌNH, BÁO CÁO, KẾ HOẠCH...)\n• Trích yếu: In đậm, đứng, căn giữa, dưới tên loại\n• Tờ trình/Báo cáo bắt buộc có Kính gửi:, Thông báo không có Kính gửi:",
                    ResourcePdfKey = "SamplePdf_04",
                    ResourcePreviewKeys = new[] { "SamplePreview_04" }
                },
                new SampleInfo
                {
                    DisplayName = "05. Mẫu 1.5 - Công văn hành chính",
                    PdfFileName = "1.5 Công văn.pdf",
                    Summary = "Mẫu văn bản trao đổi công việc hành chính thông dụng nhất.",
                    KeyRules = "• Không có tên loại, trích yếu đặt dưới Số/Ký hiệu (V/v... in thường, 12pt, đứng)\n• Đường kẻ dưới trích yếu đặt sát dưới chữ, dài bằng trích yếu\n• Mục 'Kính gửi:': In đậm, đứng; nơi nhận: in nghiêng đậm",
                    ResourcePdfKey = "SamplePdf_05",
                    ResourcePreviewKeys = new[] { "SamplePreview_05" }
                },
                new SampleInfo
                {
                    DisplayName = "06. Mẫu 1.6 - Công điện",
                    PdfFileName = "1.6 Công điện.pdf",
                    Summary = "Văn bản truyền đạt thông tin khẩn cấp, hỏa tốc qua hệ thống viễn thông.",
                    KeyRules = "• Tên loại: CÔNG ĐIỆN (In hoa, đậm, 13-14pt, căn giữa)\n• Dòng thông tin điện: '... điện:' (In thường, đậm, lùi đầu dòng)\n• Nơi nhận đặt góc dưới bên trái, ghi rõ Lưu VT và bộ phận liên quan",
                    ResourcePdfKey = "SamplePdf_06",
                    ResourcePreviewKeys = new[] { "SamplePreview_06" }
                },
                new SampleInfo
                {
                    DisplayName = "07. Mẫu 1.7 - Giấy mời",
                    PdfFileName = "1.7 Giấy mời.pdf",
                    Summary = "Áp dụng để mời họp, hội nghị, tham dự sự kiện chính thức.",
                    KeyRules = "• Tên loại: GIẤY MỜI (In hoa, đậm, 13-14pt, căn giữa)\n• Nội dung: Kính gửi, Tới dự, Chủ trì, Thời gian, Địa điểm\n• Các mục thông tin quan trọng được trình bày rõ ràng, căn đối xứng",
                    ResourcePdfKey = "SamplePdf_07",
                    ResourcePreviewKeys = new[] { "SamplePreview_07" }
                },
                new SampleInfo
                {
                    DisplayName = "08. Mẫu 1.8 - Giấy giới thiệu",
                    PdfFileName = "1.8 Giấy giới thiệu.pdf",
                    Summary = "Giới thiệu cán bộ, công nhân viên đến liên hệ công tác.",
                    KeyRules = "• Tên loại: GIẤY GIỚI THIỆU (In hoa, đậm, 13-14pt, căn giữa)\n• Nội dung: Trân trọng giới thiệu Ông/Bà, Chức vụ, Đến liên hệ, Thời hạn...",
                    ResourcePdfKey = "SamplePdf_08",
                    ResourcePreviewKeys = new[] { "SamplePreview_08" }
                },
                new SampleInfo
                {
                    DisplayName = "09. Mẫu 1.9 - Biên bản hành chính",
                    PdfFileName = "1.9 Biên bản.pdf",
                    Summary = "Ghi chép diễn biến cuộc họp, bàn giao, kiểm tra, nghiệm thu.",
                    KeyRules = "• Tên loại: BIÊN BẢN (In hoa, đậm, 13-14pt, căn giữa)\n• Bắt đầu: Vào hồi ... giờ ... phút, ngày ... tháng ... năm ...\n• Chữ ký: Chữ ký kép 2 bên (Thư ký bên trái, Chủ trì bên phải)",
                    ResourcePdfKey = "SamplePdf_09",
                    ResourcePreviewKeys = new[] { "SamplePreview_09" }
                },
                new SampleInfo
                {
                    DisplayName = "10. Mẫu 1.10 - Giấy nghỉ phép",
                    PdfFileName = "1.10 Giấy nghỉ phép.pdf",
                    Summary = "Giải quyết chế độ nghỉ phép năm, nghỉ phép công tác cho người lao động.",
                    KeyRules = "• Tên loại: GIẤY NGHỈ PHÉP (In hoa, đậm, 13-14pt, căn giữa)\n• Gồm phê duyệt của Trưởng đơn vị và Người có thẩm quyền ký duyệt",
                    ResourcePdfKey = "SamplePdf_10",
                    ResourcePreviewKeys = new[] { "SamplePreview_10" }
                },
                new SampleInfo
                {
                    DisplayName = "11. Mẫu 2.1 - Phụ lục văn bản (Giấy)",
                    PdfFileName = "2.1 Phụ lục văn bản hành chính giấy.pdf",
                    Summary = "Phụ lục kèm theo văn bản hành chính dạng văn bản giấy.",
                    KeyRules = "• Tiêu đề: 'Phụ lục I' (In đậm, 13-14pt, căn giữa)\n• Dòng kèm theo: (Kèm theo Văn bản số ... ngày ... tháng ... năm ...)",
                    ResourcePdfKey = "SamplePdf_11",
                    ResourcePreviewKeys = new[] { "SamplePreview_11" }
                },
                new SampleInfo
                {
                    DisplayName = "12. Mẫu 2.2 - Phụ lục văn bản (Điện tử)",
                    PdfFileName = "2.2 Mẫu Phụ lục văn bản hành chính điện tử.pdf",
                    Summary = "Phụ lục kèm theo văn bản hành chính dạng điện tử có ký số.",
                    KeyRules = "• Có khối thông tin số hóa: Số: ...; ngày/tháng/năm; giờ: phút: giây\n• Dấu chữ ký số tổ chức đính kèm chuẩn quy chế văn thư điện tử",
                    ResourcePdfKey = "SamplePdf_12",
                    ResourcePreviewKeys = new[] { "SamplePreview_12" }
                },
                new SampleInfo
                {
                    DisplayName = "13. Mẫu 3.1 - Bản sao định dạng giấy",
                    PdfFileName = "3.1 Bản sao sang định dạng giấy.pdf",
                    Summary = "Áp dụng cho Sao y, Sao lục, Trích sao sang định dạng giấy.",
                    KeyRules = "• Khối sao: SAO Y / SAO LỤC / TRÍCH SAO (In hoa, đậm, 13-14pt)\n• Nằm ở góc trái dưới Nơi nhận hoặc trang riêng kèm theo",
                    ResourcePdfKey = "SamplePdf_13",
                    ResourcePreviewKeys = new[] { "SamplePreview_13" }
                },
                new SampleInfo
                {
                    DisplayName = "14. Mẫu 3.2 - Bản sao định dạng điện tử",
                    PdfFileName = "3.2 Bản sao sang định dạng điện tử.pdf",
                    Summary = "Sao y, Sao lục, Trích sao sang định dạng điện tử có chữ ký số.",
                    KeyRules = "• Khối sao tích hợp thông tin ngày giờ ký số và thông tin tổ chức sao y",
                    ResourcePdfKey = "SamplePdf_14",
                    ResourcePreviewKeys = new[] { "SamplePreview_14" }
                },
                new SampleInfo
                {
                    DisplayName = "15. Mẫu Quy định ban hành kèm Quyết định",
                    PdfFileName = "Mẫu văn bản được ban hành, phê duyệt kèm theo quyết định đối với văn bản.pdf",
                    Summary = "Văn bản Quy chế, Quy định được ban hành, phê duyệt kèm theo Quyết định.",
                    KeyRules = "• Tên loại: QUY ĐỊNH / QUY CHẾ (In hoa, đậm, căn giữa)\n• Dòng kèm theo: (Kèm theo Quyết định số ... ngày ...)\n• Bố cục: Chương, Mục, Điều, Khoản, Điểm a) b)",
                    ResourcePdfKey = "SamplePdf_15",
                    ResourcePreviewKeys = new[] { "SamplePreview_15_1", "SamplePreview_15_2" }
                }
            };
        }

        /// <summary>
        /// Builds three docked areas. They are added viewer first, then toolbar, then header,
        /// because WinForms docks the last-added Top control outermost, which puts the header on
        /// top and lets the Fill viewer take the remaining space. The toolbar holds the combo box
        /// and a non-wrapping, auto-scrolling button row. Prev and Next stop at the list ends. The
        /// zoom buttons change the factor by 0.15. The viewer's Resize handler only re-centres
        /// existing PictureBoxes: Left = max(15, (width − picture width) / 2), so a 900-pixel panel
        /// with an 800-pixel page gives Left 50. It does not rescale them; sizes change only when
        /// LoadPreviewImage runs again.
        /// </summary>
        private void InitializeComponent()
        {
            this.Font = new Font("Segoe UI", 9f, FontStyle.Regular);
            this.BackColor = Color.White;
            this.Dock = DockStyle.Fill;

            // 1. Header Panel
            Panel pnlHeader = new Panel
            {
                Dock = DockStyle.Top,
                Height = 65,
                BackColor = Color.FromArgb(16, 110, 190),
                Padding = new Padding(12, 10, 12, 10)
            };

            Label lblTitle = new Label
            {
                Text = "MẪU VĂN BẢN CHUẨN NĐ 30/2020",
                Font = new Font("Segoe UI", 11f, FontStyle.Bold),
                ForeColor = Color.White,
                Location = new Point(12, 10),
                AutoSize = true
            };

            Label lblDesc = new Label
            {
                Text = "Tra cứu & Đối chiếu trực quan 15 mẫu chuẩn hành chính",
                Font = new Font("Segoe UI", 8.5f, FontStyle.Regular),
                ForeColor = Color.FromArgb(220, 235, 255),
                Location = new Point(13, 35),
                AutoSize = true
            };

            pnlHeader.Controls.Add(lblTitle);
            pnlHeader.Controls.Add(lblDesc);

            // 2. Toolbar Panel (Height = 100 to fit 2 rows on narrow screens)
            Panel pnlToolbar = new Panel
            {
                Dock = DockStyle.Top,
                Height = 100,
                BackColor = Color.FromArgb(245, 247, 250),
                Padding = new Padding(10, 6, 10, 6)
            };

            Label lblSelectMai = new Label
            {
                Text = "Chọn mẫu văn bản cần xem:",
                Font = new Font("Segoe UI", 9f, FontStyle.Bold),
                ForeColor = Color.FromArgb(40, 40, 40),
                Location = new Point(10, 6),
                AutoSize = true
            };

            cboSamples = new ComboBox
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = new Font("Segoe UI", 9.5f, FontStyle.Regular),
                Location = new Point(10, 26),
                Width = 600,
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
            };
            foreach (var item in _samples)
            {
                cboSamples.Items.Add(item.DisplayName);
            }
            cboSamples.SelectedIndexChanged += CboSamples_SelectedIndexChanged;

            // Row 2 Toolbar buttons using FlowLayoutPanel with WrapContents = false to avoid dividing empty rows/columns
            FlowLayoutPanel pnlButtons = new FlowLayoutPanel
            {
                Location = new Point(10, 58),
                Height = 36,
                Width = 600,
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                WrapContents = false,
                AutoScroll = true,
                Margin = new Padding(0),
                Padding = new Padding(0)
            };

            btnPrev = CreateToolButton("< Mẫu trước");
            btnPrev.Click += (s, e) =>
            {
                if (cboSamples.SelectedIndex > 0)
                    cboSamples.SelectedIndex--;
            };

            btnNext = CreateToolButton("Mẫu sau >");
            btnNext.Click += (s, e) =>
            {
                if (cboSamples.SelectedIndex < cboSamples.Items.Count - 1)
                    cboSamples.SelectedIndex++;
            };

            btnZoomOut = CreateToolButton("Thu nhỏ (-)");
            btnZoomOut.Click += (s, e) => AdjustZoom(-0.15f);

            btnZoomIn = CreateToolButton("Phóng to (+)");
            btnZoomIn.Click += (s, e) => AdjustZoom(0.15f);

            btnFit = CreateToolButton("Vừa khung");
            btnFit.Click += (s, e) => FitToWidth();

            btnOpenPdf = new Button
            {
                Text = "Mở PDF gốc",
                Font = new Font("Segoe UI", 9f, FontStyle.Bold),
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Height = 28,
                Padding = new Padding(8, 0, 8, 0),
                BackColor = Color.FromArgb(16, 110, 190),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand,
                Margin = new Padding(2, 0, 4, 0),
                UseVisualStyleBackColor = false
            };
            btnOpenPdf.FlatAppearance.BorderSize = 0;
            btnOpenPdf.Click += BtnOpenPdf_Click;

            pnlButtons.Controls.Add(btnPrev);
            pnlButtons.Controls.Add(btnNext);
            pnlButtons.Controls.Add(btnZoomOut);
            pnlButtons.Controls.Add(btnZoomIn);
            pnlButtons.Controls.Add(btnFit);
            pnlButtons.Controls.Add(btnOpenPdf);

            pnlToolbar.Controls.Add(lblSelectMai);
            pnlToolbar.Controls.Add(cboSamples);
            pnlToolbar.Controls.Add(pnlButtons);

            // 3. Viewer Panel
            pnlViewer = new Panel
            {
                Dock = DockStyle.Fill,
                AutoScroll = true,
                BackColor = Color.FromArgb(225, 230, 238),
                Padding = new Padding(15)
            };

            pnlViewer.Resize += (s, e) =>
            {
                int availableW = pnlViewer.ClientSize.Width;
                foreach (Control ctrl in pnlViewer.Controls)
                {
                    if (ctrl is PictureBox pb)
                    {
                        pb.Left = Math.Max(15, (availableW - pb.Width) / 2);
                    }
                }
            };

            this.Controls.Add(pnlViewer);
            this.Controls.Add(pnlToolbar);
            this.Controls.Add(pnlHeader);
        }

        private void CboSamples_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is −1 when nothing is selected; the upper bound also guards against
            // the combo box holding more items than _samples.
            if (cboSamples.SelectedIndex < 0 || cboSamples.SelectedIndex >= _samples.Count)
                return;

            var item = _samples[cboSamples.SelectedIndex];
            // Each selection discards the previous pages and loads new images at the current
            // _zoomFactor.
            LoadPreviewImage(item);
        }

        /// <summary>
        /// Resolves the folder of the running assembly by trying four sources in turn, and a
        /// failure in any step just moves on to the next. It is recomputed on every call, including
        /// the registry scan, so each preview or PDF lookup pays that cost.
        /// </summary>
        private static string GetDllDirectory()
        {
            try
            {
                // Location can be empty when the assembly is loaded from bytes, so the File.Exists
                // check makes sure a real file lies behind the path.
                string location = Assembly.GetExecutingAssembly().Location;
                if (!string.IsNullOrEmpty(location) && File.Exists(location))
                {
                    return Path.GetDirectoryName(location);
                }
            }
            catch { }

            try
            {
                // CodeBase is a file URI; UriBuilder.Path leaves it percent-encoded, so
                // UnescapeDataString turns, for example, %20 back into a space before the
                // File.Exists test.
                string codeBase = Assembly.GetExecutingAssembly().CodeBase;
                if (!string.IsNullOrEmpty(codeBase))
                {
                    var uri = new UriBuilder(codeBase);
                    string localPath = Uri.UnescapeDataString(uri.Path);
                    if (File.Exists(localPath))
                    {
                        return Path.GetDirectoryName(localPath);
                    }
                }
            }
            catch { }

            // Last resort before the app-domain folder: scan the per-user COM class registrations
            // for an InprocServer32 CodeBase that contains either marker substring, and use the
            // folder of the first one whose file exists.
            try
            {
                using (var root = Registry.CurrentUser.OpenSubKey(@"Software\Classes\CLSID"))
                {
                    if (root != null)
                    {
                        foreach (string clsid in root.GetSubKeyNames())
                        {
                            using (var inproc = root.OpenSubKey(clsid + @"\InprocServer32"))
                            {
                                if (inproc != null)
                                {
                                    object val = inproc.GetValue("CodeBase");
                                    if (val != null)
                                    {
                                        string path = val.ToString();
                                        if (path.IndexOf("DALNELOR_TheThuc", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                            path.IndexOf("BriraTo", StringComparison.OrdinalIgnoreCase) >= 0)
                                        {
                                            var uri = new UriBuilder(path);
                                            string localPath = Uri.UnescapeDataString(uri.Path);
                                            if (File.Exists(localPath))
                                            {
                                                return Path.GetDirectoryName(localPath);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }

            // Reached when no earlier source produced an existing file; this is the host process's
            // base folder, which need not hold this assembly.
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// Returns the full path of the first matching PDF across an ordered list of candidate
        /// folders, or null when none matches. Order decides precedence: the user-chosen registry
        /// folder, roaming AppData, folders around the assembly, local AppData, three fixed drive
        /// paths, then the app-domain base folder. Each root is tried with both the "NĐ30" and
        /// "ND30" spellings.
        /// </summary>
        private string GetPdfPath(string fileName)
        {
            string dllDir = GetDllDirectory();
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

            List<string> searchDirs = new List<string>();

            try
            {
                // CustomSampleDir is written by BtnOpenPdf_Click when the user browses to a PDF,
                // so a chosen folder outranks every built-in location on later calls.
                using (var settingsKey = Registry.CurrentUser.OpenSubKey(@"Software\DALNELOR_TheThucVanBan\Settings"))
                {
                    if (settingsKey != null)
                    {
                        object regDir = settingsKey.GetValue("CustomSampleDir");
                        if (regDir != null && Directory.Exists(regDir.ToString()))
                        {
                            searchDirs.Add(regDir.ToString());
                            searchDirs.Add(Path.Combine(regDir.ToString(), "NĐ30"));
                            searchDirs.Add(Path.Combine(regDir.ToString(), "ND30"));
                        }
                    }
                }
            }
            catch { }

            if (!string.IsNullOrEmpty(appData))
            {
                searchDirs.Add(Path.Combine(appData, "BriraTo", "NĐ30"));
                searchDirs.Add(Path.Combine(appData, "BriraTo", "ND30"));
                searchDirs.Add(Path.Combine(appData, "DALNELOR_WordAddin", "NĐ30"));
                searchDirs.Add(Path.Combine(appData, "DALNELOR_WordAddin", "ND30"));
            }

            if (!string.IsNullOrEmpty(dllDir))
            {
                searchDirs.Add(Path.Combine(dllDir, "NĐ30"));
                searchDirs.Add(Path.Combine(dllDir, "ND30"));
                searchDirs.Add(Path.Combine(dllDir, "bin", "NĐ30"));
                searchDirs.Add(Path.Combine(dllDir, "bin", "ND30"));
                searchDirs.Add(Path.Combine(dllDir, "..", "NĐ30"));
                searchDirs.Add(Path.Combine(dllDir, "..", "ND30"));
                searchDirs.Add(Path.Combine(dllDir, "templates", "NĐ30"));
                searchDirs.Add(Path.Combine(dllDir, "templates", "ND30"));
                searchDirs.Add(Path.Combine(dllDir, "..", "templates", "NĐ30"));
                searchDirs.Add(Path.Combine(dllDir, "..", "templates", "ND30"));
                searchDirs.Add(dllDir);
            }

            if (!string.IsNullOrEmpty(localAppData))
            {
                searchDirs.Add(Path.Combine(localAppData, "BriraTo", "NĐ30"));
                searchDirs.Add(Path.Combine(localAppData, "BriraTo", "ND30"));
                searchDirs.Add(Path.Combine(localAppData, "DALNELOR_WordAddin", "NĐ30"));
                searchDirs.Add(Path.Combine(localAppData, "DALNELOR_WordAddin", "ND30"));
            }

            searchDirs.Add(@"E:\CODE\03. the thuc van ban\NĐ30");
            searchDirs.Add(@"D:\CODE\03. the thuc van ban\NĐ30");
            searchDirs.Add(@"C:\CODE\03. the thuc van ban\NĐ30");
            // Wrapped in its own try so a failure building this path cannot stop the search over
            // the folders already listed.
            try { searchDirs.Add(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NĐ30")); } catch { }
            try { searchDirs.Add(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ND30")); } catch { }

            // Folders that don't exist are skipped, and any exception while probing one is
            // swallowed so the search continues with the next folder.
            foreach (string dir in searchDirs)
            {
                try
                {
                    if (Directory.Exists(dir))
                    {
                        string fullPath = Path.Combine(dir, fileName);
                        if (File.Exists(fullPath)) return fullPath;
                        // When the exact name is absent, the first three characters act as a loose
                        // key. For "1.5 Công văn.pdf" the pattern is "1.5*.pdf", and the first
                        // file the directory listing returns is used. Names shorter than four
                        // characters get no prefix search.
                        string prefix = fileName.Length >= 4 ? fileName.Substring(0, 3) : "";
                        if (!string.IsNullOrEmpty(prefix))
                        {
                            var matches = Directory.GetFiles(dir, prefix + "*.pdf");
                            if (matches != null && matches.Length > 0) return matches[0];
                        }
                    }
                }
                catch { }
            }

            return null;
        }

        /// <summary>
        /// Finds the page images for a template on disk by the PDF's base name and never returns
        /// null; an empty list means nothing was found. The folder order mirrors GetPdfPath, with a
        /// "preview" subfolder added to each root.
        /// </summary>
        private List<string> GetPreviewImagePaths(string pdfFileName)
        {
            List<string> paths = new List<string>();
            string baseName = Path.GetFileNameWithoutExtension(pdfFileName);

            string dllDir = GetDllDirectory();
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

            List<string> dirs = new List<string>();

            try
            {
                using (var settingsKey = Registry.CurrentUser.OpenSubKey(@"Software\DALNELOR_TheThucVanBan\Settings"))
                {
                    if (settingsKey != null)
                    {
                        object regDir = settingsKey.GetValue("CustomSampleDir");
                        if (regDir != null && Directory.Exists(regDir.ToString()))
                        {
                            // Only added when the registry folder actually exists, so a stale
                            // CustomSampleDir simply drops out of the search.
                            dirs.Add(Path.Combine(regDir.ToString(), "preview"));
                            dirs.Add(Path.Combine(regDir.ToString(), "NĐ30", "preview"));
                            dirs.Add(Path.Combine(regDir.ToString(), "ND30", "preview"));
                        }
                    }
                }
            }
            catch { }

            if (!string.IsNullOrEmpty(appData))
            {
                dirs.Add(Path.Combine(appData, "BriraTo", "NĐ30", "preview"));
                dirs.Add(Path.Combine(appData, "BriraTo", "ND30", "preview"));
                dirs.Add(Path.Combine(appData, "DALNELOR_WordAddin", "NĐ30", "preview"));
                dirs.Add(Path.Combine(appData, "DALNELOR_WordAddin", "ND30", "preview"));
            }

            if (!string.IsNullOrEmpty(dllDir))
            {
                dirs.Add(Path.Combine(dllDir, "NĐ30", "preview"));
                dirs.Add(Path.Combine(dllDir, "ND30", "preview"));
                dirs.Add(Path.Combine(dllDir, "bin", "NĐ30", "preview"));
                dirs.Add(Path.Combine(dllDir, "bin", "ND30", "preview"));
                dirs.Add(Path.Combine(dllDir, "..", "NĐ30", "preview"));
                dirs.Add(Path.Combine(dllDir, "..", "ND30", "preview"));
                dirs.Add(Path.Combine(dllDir, "templates", "NĐ30", "preview"));
                dirs.Add(Path.Combine(dllDir, "templates", "ND30", "preview"));
                dirs.Add(Path.Combine(dllDir, "..", "templates", "NĐ30", "preview"));
                dirs.Add(Path.Combine(dllDir, "..", "templates", "ND30", "preview"));
                dirs.Add(Path.Combine(dllDir, "preview"));
            }

            if (!string.IsNullOrEmpty(localAppData))
            {
                dirs.Add(Path.Combine(localAppData, "BriraTo", "NĐ30", "preview"));
                dirs.Add(Path.Combine(localAppData, "BriraTo", "ND30", "preview"));
                dirs.Add(Path.Combine(localAppData, "DALNELOR_WordAddin", "NĐ30", "preview"));
                dirs.Add(Path.Combine(localAppData, "DALNELOR_WordAddin", "ND30", "preview"));
            }

            dirs.Add(@"E:\CODE\03. the thuc van ban\NĐ30\preview");
            dirs.Add(@"D:\CODE\03. the thuc van ban\NĐ30\preview");
            dirs.Add(@"C:\CODE\03. the thuc van ban\NĐ30\preview");
            try { dirs.Add(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NĐ30", "preview")); } catch { }
            try { dirs.Add(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ND30", "preview")); } catch { }

            // Within each existing folder three naming schemes are tried, and the first that
            // matches ends the whole search. For "1.5 Công văn.pdf" the checks are "1.5 Công
            // văn_p1.png" (plus "_p2.png" if present), then "1.5 Công văn.png", then every file
            // matching "1.5*.png".
            foreach (string dir in dirs)
            {
                try
                {
                    if (Directory.Exists(dir))
                    {
                        string p1 = Path.Combine(dir, baseName + "_p1.png");
                        string p2 = Path.Combine(dir, baseName + "_p2.png");

                        if (File.Exists(p1))
                        {
                            paths.Add(p1);
                            // A second page is only picked up alongside a first page; a lone
                            // "_p2.png" file is not matched by this check.
                            if (File.Exists(p2)) paths.Add(p2);
                            return paths;
                        }

                        string p1_full = Path.Combine(dir, baseName + ".png");
                        if (File.Exists(p1_full))
                        {
                            paths.Add(p1_full);
                            return paths;
                        }

                        string prefix = baseName.Length >= 4 ? baseName.Substring(0, 3) : "";
                        if (!string.IsNullOrEmpty(prefix))
                        {
                            var files = Directory.GetFiles(dir, prefix + "*.png");
                            if (files != null && files.Length > 0)
                            {
                                // Every prefix match is returned, in directory-listing order, and
                                // each becomes a separate stacked page in the viewer.
                                foreach (var f in files) paths.Add(f);
                                return paths;
                            }
                        }
                    }
                }
                catch { }
            }

            return paths;
        }

        /// <summary>
        /// Produces fresh Bitmap copies that the caller owns and must dispose. Embedded resources
        /// are tried first; the disk search only runs when no resource image loaded at all, so a
        /// partly successful resource load never mixes with files from disk.
        /// </summary>
        private List<Image> LoadImagesForSample(SampleInfo item)
        {
            List<Image> loadedImages = new List<Image>();

            if (item.ResourcePreviewKeys != null && item.ResourcePreviewKeys.Length > 0)
            {
                var asm = Assembly.GetExecutingAssembly();
                foreach (var key in item.ResourcePreviewKeys)
                {
                    try
                    {
                        // GetManifestResourceStream returns null for a key that is not embedded,
                        // which is skipped; any decode error for one key is swallowed and the
                        // remaining keys are still tried.
                        using (Stream st = asm.GetManifestResourceStream(key))
                        {
                            if (st != null)
                            {
                                byte[] buf = new byte[st.Length];
                                st.Read(buf, 0, buf.Length);
                                using (var msm = new MemoryStream(buf))
                                using (var imgSrc = Image.FromStream(msm))
                                {
                                    // Image.FromStream needs its stream kept open for the image's
                                    // lifetime, so copying into a new Bitmap lets both streams be
                                    // disposed here.
                                    loadedImages.Add(new Bitmap(imgSrc));
                                }
                            }
                        }
                    }
                    catch { }
                }
            }

            if (loadedImages.Count == 0)
            {
                List<string> paths = GetPreviewImagePaths(item.PdfFileName);
                if (paths != null)
                {
                    foreach (string imgPath in paths)
                    {
                        if (File.Exists(imgPath))
                        {
                            try
                            {
                                // Reading all bytes first and then copying into a Bitmap means no
                                // file handle stays tied to the image, so the PNG on disk is not
                                // left locked while shown.
                                byte[] buf = File.ReadAllBytes(imgPath);
                                using (var ms = new MemoryStream(buf))
                                using (var imgSrc = Image.FromStream(ms))
                                {
                                    loadedImages.Add(new Bitmap(imgSrc));
                                }
                            }
                            catch { }
                        }
                    }
                }
            }

            return loadedImages;
        }

        /// <summary>
        /// Rebuilds the viewer from scratch for one template at the current zoom, and is the single
        /// path used by selection, zoom and fit. Any failure is written to the debug output instead
        /// of being shown to the user.
        /// </summary>
        private void LoadPreviewImage(SampleInfo item)
        {
            try
            {
                // Controls.Clear does not dispose the removed controls, so each old image is
                // detached and disposed here first; every load creates new Bitmaps, which would
                // otherwise pile up.
                foreach (Control ctrl in pnlViewer.Controls)
                {
                    if (ctrl is PictureBox pb && pb.Image != null)
                    {
                        try
                        {
                            Image old = pb.Image;
                            pb.Image = null;
                            old.Dispose();
                        }
                        catch { }
                    }
                }
                pnlViewer.Controls.Clear();

                var loadedImages = LoadImagesForSample(item);

                // With no images, a docked message label fills the viewer instead of any pages.
                if (loadedImages == null || loadedImages.Count == 0)
                {
                    Label lbl = new Label
                    {
                        Text = "Không tìm thấy file hình ảnh xem trước của mẫu này.\nBấm nút [Mở file PDF gốc] ở trên để xem trực tiếp.",
                        ForeColor = Color.DimGray,
                        Font = new Font("Segoe UI", 10f, FontStyle.Italic),
                        TextAlign = ContentAlignment.MiddleCenter,
                        Dock = DockStyle.Fill
                    };
                    pnlViewer.Controls.Add(lbl);
                    return;
                }

                // Pages are placed top to bottom, starting 15 pixels down with 25 pixels between
                // them, at a width of the viewer's client width less 30. A width below 300 is
                // treated as not yet laid out and replaced by 550.
                int currentY = 15;
                int availableWidth = pnlViewer.ClientSize.Width - 30;
                if (availableWidth < 300) availableWidth = 550;

                for (int i = 0; i < loadedImages.Count; i++)
                {
                    try
                    {
                        Image imgSrc = loadedImages[i];
                        // Width follows the zoom with a 200-pixel floor, and height keeps the
                        // image's aspect ratio. Example: client width 830 gives 800 available; at
                        // zoom 1.0 a 1240×1754 image is drawn 800 wide and 1754×800/1240 = 1131
                        // high (truncated), Left = max(15, 30/2) = 15, and the next page starts at
                        // 15 + 1131 + 25 = 1171.
                        int drawW = (int)(availableWidth * _zoomFactor);
                        if (drawW < 200) drawW = 200;
                        int drawH = (int)((imgSrc.Height * (float)drawW) / imgSrc.Width);

                        // The PictureBox takes over the Bitmap, and the next LoadPreviewImage call
                        // disposes it through the loop at the top of this method.
                        PictureBox pb = new PictureBox
                        {
                            Image = imgSrc,
                            SizeMode = PictureBoxSizeMode.Zoom,
                            Size = new Size(drawW, drawH),
                            Location = new Point(Math.Max(15, (pnlViewer.ClientSize.Width - drawW) / 2), currentY),
                            BorderStyle = BorderStyle.FixedSingle,
                            BackColor = Color.White
                        };
                        pnlViewer.Controls.Add(pb);
                        currentY += drawH + 25;
                    }
                    catch (Exception innerEx)
                    {
                        // A failure on one page skips only that page; the following pages keep
                        // stacking from the same currentY.
                        System.Diagnostics.Debug.WriteLine("Error loading preview page image: " + innerEx.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("LoadPreviewImage Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds one flat white toolbar button that sizes itself to its text; the caller attaches
        /// the Click handler.
        /// </summary>
        private Button CreateToolButton(string text)
        {
            Button btn = new Button
            {
                Text = text,
                Font = new Font("Segoe UI", 9f, FontStyle.Regular),
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Height = 28,
                Padding = new Padding(6, 0, 6, 0),
                BackColor = Color.White,
                ForeColor = Color.FromArgb(30, 30, 30),
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand,
                Margin = new Padding(0, 0, 4, 0),
                UseVisualStyleBackColor = false
            };
            btn.FlatAppearance.BorderColor = Color.FromArgb(190, 200, 215);
            btn.FlatAppearance.BorderSize = 1;
            return btn;
        }

        /// <summary>
        /// Applies a step and clamps the result, then reloads at the new size. Starting from 1.0,
        /// four presses of −0.15 reach 0.85, 0.70, 0.55 and about 0.40, where the lower clamp
        /// holds; upward, the factor stops at 2.5.
        /// </summary>
        private void AdjustZoom(float delta)
        {
            _zoomFactor += delta;
            if (_zoomFactor < 0.4f) _zoomFactor = 0.4f;
            if (_zoomFactor > 2.5f) _zoomFactor = 2.5f;
            if (cboSamples.SelectedIndex >= 0)
            {
                // Reloading re-reads and re-decodes the images rather than resizing the existing
                // PictureBoxes.
                LoadPreviewImage(_samples[cboSamples.SelectedIndex]);
            }
        }

        /// <summary>
        /// Resets to 1.0 and reloads, so the page width is recomputed from the viewer's current
        /// width; this is the only way to re-fit pages after the panel is resized, since the Resize
        /// handler only re-centres them.
        /// </summary>
        private void FitToWidth()
        {
            _zoomFactor = 1.0f;
            if (cboSamples.SelectedIndex >= 0)
            {
                LoadPreviewImage(_samples[cboSamples.SelectedIndex]);
            }
        }

        /// <summary>
        /// Opens the selected template's PDF with the shell's default handler, trying three sources
        /// in order and stopping at the first that works. Any exception, including one from
        /// Process.Start, ends up in the warning message box at the bottom.
        /// </summary>
        private void BtnOpenPdf_Click(object sender, EventArgs e)
        {
            if (cboSamples.SelectedIndex < 0 || cboSamples.SelectedIndex >= _samples.Count)
                return;

            var item = _samples[cboSamples.SelectedIndex];
            try
            {
                string path = GetPdfPath(item.PdfFileName);
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                {
                    // UseShellExecute = true lets the operating system pick the application
                    // associated with .pdf files.
                    ProcessStartInfo psi = new ProcessStartInfo(path) { UseShellExecute = true };
                    Process.Start(psi);
                    return;
                }

                if (!string.IsNullOrEmpty(item.ResourcePdfKey))
                {
                    var asm = Assembly.GetExecutingAssembly();
                    using (Stream stm = asm.GetManifestResourceStream(item.ResourcePdfKey))
                    {
                        if (stm != null)
                        {
                            // The embedded PDF is written under its PdfFileName in a fixed temp
                            // subfolder, so repeated clicks reuse the same file.
                            string tempDir = Path.Combine(Path.GetTempPath(), "DALNELOR_ND30");
                            if (!Directory.Exists(tempDir)) Directory.CreateDirectory(tempDir);
                            string tempPath = Path.Combine(tempDir, item.PdfFileName);

                            try
                            {
                                // The file is rewritten only when missing or when its length
                                // differs from the resource's; a write failure is swallowed and
                                // the existing temp file, if any, is still opened below.
                                if (!File.Exists(tempPath) || new FileInfo(tempPath).Length != stm.Length)
                                {
                                    byte[] bytes = new byte[stm.Length];
                                    stm.Read(bytes, 0, bytes.Length);
                                    File.WriteAllBytes(tempPath, bytes);
                                }
                            }
                            catch { }

                            ProcessStartInfo psi = new ProcessStartInfo(tempPath) { UseShellExecute = true };
                            Process.Start(psi);
                            return;
                        }
                    }
                }

                // Reached only when neither a file on disk nor an embedded resource was found; the
                // user can then browse to the PDF manually.
                string msg = string.Format(
                    "Chưa tìm thấy file PDF mẫu '{0}' tại các thư mục chuẩn trên máy tính.\nBạn có muốn duyệt tìm file PDF mẫu này để mở và lưu nhớ đường dẫn không?",
                    item.PdfFileName
                );
                DialogResult dr = MessageBox.Show(msg, "DC Word - Tìm file PDF mẫu", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dr == DialogResult.Yes)
                {
                    using (var ofd = new OpenFileDialog())
                    {
                        ofd.Title = "Chọn file PDF mẫu: " + item.PdfFileName;
                        ofd.Filter = "Tệp PDF (*.pdf)|*.pdf|Tất cả tệp (*.*)|*.*";
                        // Pre-filling the expected file name helps the user spot the right file in
                        // the dialog.
                        ofd.FileName = item.PdfFileName;
                        if (ofd.ShowDialog() == DialogResult.OK && File.Exists(ofd.FileName))
                        {
                            // Save folder location permanently in Registry
                            try
                            {
                                // Only the folder is saved, overwriting any earlier
                                // CustomSampleDir; GetPdfPath and GetPreviewImagePaths then search
                                // it before any built-in location.
                                string folder = Path.GetDirectoryName(ofd.FileName);
                                using (var settingsKey = Registry.CurrentUser.CreateSubKey(@"Software\DALNELOR_TheThucVanBan\Settings"))
                                {
                                    if (settingsKey != null)
                                    {
                                        settingsKey.SetValue("CustomSampleDir", folder);
                                    }
                                }
                            }
                            catch { }

                            // The chosen file is opened even if saving the folder to the registry
                            // failed.
                            ProcessStartInfo psi = new ProcessStartInfo(ofd.FileName) { UseShellExecute = true };
                            Process.Start(psi);
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures from the disk search, resource extraction and launching the PDF
                // viewer, so a click never throws out of the handler.
                MessageBox.Show("Không thể mở file PDF: " + ex.Message, "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
