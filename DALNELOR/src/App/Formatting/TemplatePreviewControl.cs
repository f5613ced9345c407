/*
 * Builds a fixed catalogue of fifteen document templates and lets the user browse them in a
 * drop-down, preview their page images and open the chosen one. Choosing an entry in the combo box
 * calls ShowPreview. ShowPreview loads the images through LoadSampleImages, which tries embedded
 * resources first and falls back to FindPreviewImagePaths on disk. It then stacks the images in a
 * scrolling panel, sized by the shared currentZoomRatio that the zoom handlers change before they
 * re-render. The insert button opens the template file found by FindTemplatePath, or writes the
 * embedded copy to a temp folder and opens that. The combo box index is used directly as an index
 * into samples, so InitializeSamples must run before InitializeLayout copies the titles into the
 * combo box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Localization;

namespace App.Formatting
{
    /// <summary>
    /// These attributes make the control visible to COM under a fixed ProgId and Guid, so COM hosts
    /// can create it by either identifier; changing them breaks any host that uses the old values.
    /// </summary>
    [ComVisible(true)]
    [ProgId("DALNELOR.TheThucVanBan.SampleViewerControl")]
    [Guid("D8E5F92A-4B3C-4E1D-9F2A-8C7E6D5B4A3B")]
    public class TemplatePreviewControl : UserControl
    {
        #region DỮ LIỆU MẪU MÃ CODE

        // Dữ liệu chi tiết cho từng mẫu văn bản
        public class TemplateInfo
        {
            public string Title { get; set; }
            /// <summary>
            /// FileName has three uses: it is searched for in the template folders, its name
            /// without extension is the base for preview image files, and it names the extracted
            /// copy in the temp folder.
            /// </summary>
            public string FileName { get; set; }
            public string Summary { get; set; }
            public string Group { get; set; }
            /// <summary>
            /// ResourceName is the manifest resource name of the template itself, which
            /// OnInsertClick extracts only when no copy of the file is found on disk.
            /// </summary>
            public string ResourceName { get; set; }
            /// <summary>
            /// ImageResources lists the manifest resource names that are loaded in order as preview
            /// pages. An entry with two names shows two stacked pages.
            /// </summary>
            public string[] ImageResources { get; set; }
        }

        /// <summary>
        /// An item's position in this list equals its item index in cmbSamples, because
        /// InitializeLayout adds the titles in list order. Every handler that reads
        /// samples[cmbSamples.SelectedIndex] relies on this, so entries must not be added, removed
        /// or reordered in only one of the two places.
        /// </summary>
        private List<TemplateInfo> samples = new List<TemplateInfo>();

        /// <summary>
        /// Appends fifteen entries in a fixed order. That order is the order of the drop-down and
        /// of the Prev/Next buttons, and the constructor's start index 4 refers to the fifth entry
        /// added here.
        /// </summary>
        private void InitializeSamples()
        {
            samples.Add(new TemplateInfo
            {
                Title = StringResources.VB(),
                FileName = StringResources.Vb(),
                Summary = StringResources.VC(),
                Group = StringResources.Vc(),
                ResourceName = StringResources.VD(),
                ImageResources = new string[] { StringResources.Vd() }
            });
            samples.Add(new TemplateInfo
            {
                Title = StringResources.VE(),
                FileName = StringResources.Ve(),
                Summary = StringResources.VF(),
                Group = StringResources.Vf(),
                ResourceName = StringResources.VG(),
                ImageResources = new string[] { StringResources.Vg() }
            });
            samples.Add(new TemplateInfo
            {
                Title = StringResources.VH(),
                FileName = StringResources.Vh(),
                Summary = StringResources.VI(),
                Group = StringResources.Vi(),
                ResourceName = StringResources.VJ(),
                ImageResources = new string[] { StringResources.Vj() }
            });
            samples.Add(new TemplateInfo
            {
                Title = StringResources.VK(),
                FileName = StringResources.Vk(),
                Summary = StringResources.VL(),
                Group = StringResources.Vl(),
                ResourceName = StringResources.VM(),
                ImageResources = new string[] { StringResources.Vm() }
            });
            samples.Add(new TemplateInfo
            {
                Title = StringResources.VN(),
                FileName = StringResources.Vn(),
                Summary = StringResources.VO(),
                Group = StringResources.Vo(),
                ResourceName = StringResources.VP(),
                ImageResources = new string[] { StringResources.Vp() }
            });
            samples.Add(new TemplateInfo
            {
                Title = StringResources.VQ(),
                FileName = StringResources.Vq(),
                Summary = StringResources.VR(),
                Group = StringResources.Vr(),
                ResourceName = StringResources.VS(),
                ImageResources = new string[] { StringResources.Vs() }
            });
            samples.Add(new TemplateInfo
            {
                Title = StringResources.VT(),
                FileName = StringResources.Vt(),
                Summary = StringResources.VU(),
                Group = StringResources.Vu(),
                ResourceName = StringResources.VV(),
                ImageResources = new string[] { StringResources.Vv() }
            });
            samples.Add(new TemplateInfo
            {
                Title = StringResources.VW(),
                FileName = StringResources.Vw(),
                Summary = StringResources.VX(),
                Group = StringResources.Vx(),
                ResourceName = StringResources.VY(),
                ImageResources = new string[] { StringResources.Vy() }
            });
            samples.Add(new TemplateInfo
            {
                Title = StringResources.VZ(),
                FileName = StringResources.Vz(),
                Summary = StringResources.vA(),
                Group = StringResources.va(),
                ResourceName = StringResources.vB(),
                ImageResources = new string[] { StringResources.vb() }
            });
            samples.Add(new TemplateInfo
            {
                Title = StringResources.vC(),
                FileName = StringResources.vc(),
                Summary = StringResources.vD(),
                Group = StringResources.vd(),
                ResourceName = StringResources.vE(),
                ImageResources = new string[] { StringResources.ve() }
            });
            samples.Add(new TemplateInfo
            {
                Title = StringResources.vF(),
                FileName = StringResources.vf(),
                Summary = StringResources.vG(),
                Group = StringResources.vg(),
                ResourceName = StringResources.vH(),
                ImageResources = new string[] { StringResources.vh() }
            });
            samples.Add(new TemplateInfo
            {
                Title = StringResources.vI(),
                FileName = StringResources.vi(),
                Summary = StringResources.vJ(),
                Group = StringResources.vj(),
                ResourceName = StringResources.vK(),
                ImageResources = new string[] { StringResources.vk() }
            });
            samples.Add(new TemplateInfo
            {
                Title = StringResources.vL(),
                FileName = StringResources.vl(),
                Summary = StringResources.vM(),
                Group = StringResources.vm(),
                ResourceName = StringResources.vN(),
                ImageResources = new string[] { StringResources.vn() }
            });
            samples.Add(new TemplateInfo
            {
                Title = StringResources.vO(),
                FileName = StringResources.vo(),
                Summary = StringResources.vP(),
                Group = StringResources.vp(),
                ResourceName = StringResources.vQ(),
                ImageResources = new string[] { StringResources.vq() }
            });
            // This last entry carries two image resources, so its preview is drawn as two
            // pictures, one below the other, with a 25-pixel gap.
            samples.Add(new TemplateInfo
            {
                Title = StringResources.vR(),
                FileName = StringResources.vr(),
                Summary = StringResources.vS(),
                Group = StringResources.vs(),
                ResourceName = StringResources.vT(),
                ImageResources = new string[] { StringResources.vt(), StringResources.vU() }
            });
        }

        #endregion

        // ══ UI controls ══
        private ComboBox cmbSamples;
        // Công cụ zoom
        private Button btnZoomIn, btnZoomOut, btnZoomReset;
        private Button btnPrev, btnNext;
        private Button btnInsert;
        private Panel pnlPreview;

        // ── THAM CHIẾU WORD APPLICATION ──
        private Microsoft.Office.Interop.Word.Application _wordApp;

        // Theo dõi kích thước Zoom hiện tại
        private float currentZoomRatio = 1.0f;

        /// <summary>
        /// Sets up the sample list, then the UI, then the first selection, in that order.
        /// </summary>
        public TemplatePreviewControl()
        {
            // samples must be filled before InitializeLayout, because that method copies every
            // title into the combo box once and never refreshes it.
            InitializeSamples();      // Khởi tạo danh sách items ComboBox
            InitializeLayout();       // Khởi tạo giao diện Tab/Form
            // Setting SelectedIndex raises SelectedIndexChanged, so the fifth template's preview
            // is drawn during construction. The panel may not have its final width yet, which is
            // why ShowPreview falls back to a 550-pixel base width.
            if (cmbSamples.Items.Count > 0)
                cmbSamples.SelectedIndex = 4;
        }

        /// <summary>
        /// Thiết lập tham chiếu của Word Application
        /// </summary>
        public void SetWordApplication(Microsoft.Office.Interop.Word.Application app)
        {
            _wordApp = app;
        }

        #region KHỞI TẠO GIAO DIỆN SCALEABLE
        private void InitializeLayout()
        {
            Font = new Font(StringResources.jc(), 9f);
            BackColor = Color.White;
            // Dock Fill makes the control take the whole client area of the form or host that
            // contains it.
            Dock = DockStyle.Fill;

            // Panel tiêu đề màu Xanh chủ đạo (#106ebe)
            var panelTop = new Panel
            {
                Dock = DockStyle.Top,
                Height = 65,
                BackColor = Color.FromArgb(16, 110, 190),
                Padding = new Padding(12, 10, 12, 10)
            };
            var lblTitle = new Label
            {
                Text = StringResources.vu(),
                Font = new Font(StringResources.jc(), 11f, FontStyle.Bold),
                ForeColor = Color.White,
                Location = new Point(12, 10),
                AutoSize = true
            };
            var lblSub = new Label
            {
                Text = StringResources.vV(),
                Font = new Font(StringResources.jc(), 8.5f, FontStyle.Regular),
                ForeColor = Color.FromArgb(220, 235, 255),
                Location = new Point(13, 35),
                AutoSize = true
            };
            panelTop.Controls.Add(lblTitle);
            panelTop.Controls.Add(lblSub);

            // Panel chọn mẫu & công cụ
            var panelTool = new Panel
            {
                Dock = DockStyle.Top,
                Height = 100,
                BackColor = Color.FromArgb(245, 247, 250),
                Padding = new Padding(10, 6, 10, 6)
            };

            var lblSelect = new Label
            {
                Text = StringResources.vv(),
                Font = new Font(StringResources.jc(), 9f, FontStyle.Bold),
                ForeColor = Color.FromArgb(40, 40, 40),
                Location = new Point(10, 6),
                AutoSize = true
            };

            // ComboBox dropdown mẫu văn bản
            cmbSamples = new ComboBox
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = new Font(StringResources.jc(), 9.5f),
                Location = new Point(10, 26),
                Width = 600,
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
            };
            // Titles are added in list order, which keeps each combo index aligned with the same
            // index in samples.
            foreach (var sample in samples)
                cmbSamples.Items.Add(sample.Title);
            // The handler is attached here, but nothing is previewed until the constructor sets
            // SelectedIndex after layout is complete.
            cmbSamples.SelectedIndexChanged += OnSampleChanged;

            // Nhóm điều khiển bên dưới
            var flowButtons = new FlowLayoutPanel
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

            // 1. Trước/Sau
            btnPrev = CreateToolButton(StringResources.vW());
            // Prev and Next only move the combo selection. The preview change comes from
            // OnSampleChanged firing as a result.
            btnPrev.Click += OnPrevClick;
            btnNext = CreateToolButton(StringResources.vw());
            btnNext.Click += OnNextClick;

            // 2. Zoom 
            btnZoomOut = CreateToolButton(StringResources.vX());
            btnZoomOut.Click += OnZoomOutClick;
            btnZoomIn = CreateToolButton(StringResources.vx());
            btnZoomIn.Click += OnZoomInClick;
            btnZoomReset = CreateToolButton(StringResources.vY());
            btnZoomReset.Click += OnZoomResetClick;

            // 3. Nút mở mẫu văn bản
            btnInsert = new Button
            {
                Text = StringResources.vy(),
                Font = new Font(StringResources.jc(), 9f, FontStyle.Bold),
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
            btnInsert.FlatAppearance.BorderSize = 0;
            btnInsert.Click += OnInsertClick;

            // The flow panel places buttons left to right in the order they are added. With
            // WrapContents off and AutoScroll on, a narrow form scrolls this row sideways instead
            // of wrapping it.
            flowButtons.Controls.Add(btnPrev);
            flowButtons.Controls.Add(btnNext);
            flowButtons.Controls.Add(btnZoomOut);
            flowButtons.Controls.Add(btnZoomIn);
            flowButtons.Controls.Add(btnZoomReset);
            flowButtons.Controls.Add(btnInsert);

            panelTool.Controls.Add(lblSelect);
            panelTool.Controls.Add(cmbSamples);
            panelTool.Controls.Add(flowButtons);

            pnlPreview = new Panel
            {
                Dock = DockStyle.Fill,
                AutoScroll = true,
                BackColor = Color.FromArgb(225, 230, 238),
                Padding = new Padding(15)
            };
            // Resize only recentres the existing pictures horizontally. Their sizes stay as
            // computed at the last ShowPreview.
            pnlPreview.Resize += OnPreviewResize;

            // WinForms docks controls in reverse order of addition. Adding the Fill panel first
            // and the header last puts the header at the very top, the tool panel under it, and
            // the preview in the remaining space. Changing this order reorders or overlaps the
            // bands.
            Controls.Add(pnlPreview);
            Controls.Add(panelTool);
            Controls.Add(panelTop);
        }

        private void OnSampleChanged(object s, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, and this guard also stops an index
            // past the end of samples.
            if (cmbSamples.SelectedIndex < 0 || cmbSamples.SelectedIndex >= samples.Count) return;
            TemplateInfo info = samples[cmbSamples.SelectedIndex];
            ShowPreview(info);
        }

        // Hàm tìm đường dẫn tuyệt đối file trên đĩa cứng
        private string FindTemplatePath(string fileName)
        {
            // Probes four candidate folders in order and returns the first full path that exists,
            // or null if none does. Both the assembly's own folder and the application base
            // directory are tried because they need not be the same.
            string baseDir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string[] searchPaths = new string[]
            {
                StringResources.vZ(),
                Path.Combine(baseDir, StringResources.vz()),
                Path.Combine(baseDir, StringResources.WA(), StringResources.vz()),
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, StringResources.vz())
            };
            foreach (var p in searchPaths)
            {
                string full = Path.Combine(p, fileName);
                if (File.Exists(full)) return full;
            }
            // A null result makes OnInsertClick go on to the embedded-resource route.
            return null;
        }

        // Hàm tìm các đường dẫn ảnh minh họa trên đĩa cứng dựa trên tên file mẫu
        private List<string> FindPreviewImagePaths(string fileName)
        {
            // Returns at most two paths, taken from the first candidate folder that holds a match.
            // It returns an empty list, never null, when nothing is found.
            var paths = new List<string>();
            string baseName = Path.GetFileNameWithoutExtension(fileName);
            string baseDir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

            // Tìm thư mục chứa hình ảnh thật (không phải Template)
            string[] dirs = new string[]
            {
                StringResources.Wa(),
                Path.Combine(baseDir, StringResources.vz(), StringResources.WB()),
                Path.Combine(baseDir, StringResources.WA(), StringResources.vz(), StringResources.WB()),
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, StringResources.vz(), StringResources.WB())
            };

            foreach (var d in dirs)
            {
                if (Directory.Exists(d))
                {
                    // Two file forms are looked for. If p1 exists, p2 is added only when it also
                    // exists. If p1 is missing, a single p3 is tried instead. For example, if p1
                    // exists and p2 does not, the result holds one path. A folder that exists but
                    // has none of these files falls through to the next folder.
                    string p1 = Path.Combine(d, baseName + StringResources.Wb());
                    string p2 = Path.Combine(d, baseName + StringResources.WC());
                    if (File.Exists(p1))
                    {
                        paths.Add(p1);
                        if (File.Exists(p2)) paths.Add(p2);
                        return paths;
                    }
                    else
                    {
                        string p3 = Path.Combine(d, baseName + StringResources.Wc());
                        if (File.Exists(p3))
                        {
                            paths.Add(p3);
                            return paths;
                        }
                    }
                }
            }
            return paths;
        }

        // Nạp toàn bộ Bitmap hình ảnh từ Assembly/thư mục
        private List<Image> LoadSampleImages(TemplateInfo sample)
        {
            // Returns fresh Bitmaps that the caller owns and must dispose. The list is empty when
            // no image could be loaded.
            var images = new List<Image>();

            // Nạp ảnh nhúng
            if (sample.ImageResources != null && sample.ImageResources.Length > 0)
            {
                var asm = System.Reflection.Assembly.GetExecutingAssembly();
                foreach (string resName in sample.ImageResources)
                {
                    try
                    {
                        // GetManifestResourceStream yields null for an unknown resource name, and
                        // that name is skipped.
                        using (var stream = asm.GetManifestResourceStream(resName))
                        {
                            if (stream != null)
                            {
                                // The bytes are copied and the image is cloned into a new Bitmap.
                                // GDI+ needs the source stream to stay open for an image made by
                                // Image.FromStream, so the clone lets both streams be disposed
                                // while the Bitmap stays usable.
                                byte[] data = new byte[stream.Length];
                                stream.Read(data, 0, data.Length);
                                using (var ms = new MemoryStream(data))
                                using (var img = Image.FromStream(ms))
                                {
                                    images.Add(new Bitmap(img));
                                }
                            }
                        }
                    }
                    catch (Exception) { }
                }
            }

            // Phương án dự phòng: Nạp ảnh từ thư mục trên đĩa cứng
            if (images.Count == 0)
            {
                var paths = FindPreviewImagePaths(sample.FileName);
                if (paths != null)
                {
                    foreach (var p in paths)
                    {
                        if (File.Exists(p))
                        {
                            try
                            {
                                // Reading the whole file into memory first means the image file on
                                // disk is not held open while it is on display.
                                byte[] data = File.ReadAllBytes(p);
                                using (var ms = new MemoryStream(data))
                                using (var img = Image.FromStream(ms))
                                {
                                    images.Add(new Bitmap(img));
                                }
                            }
                            catch (Exception) { }
                        }
                    }
                }
            }
            return images;
        }

        // Load ảnh mẫu lên khung Preview, cho phép thu phóng qua zoom
        private void ShowPreview(TemplateInfo sample)
        {
            // Rebuilds the preview panel from scratch on every selection change, zoom step and
            // zoom reset. Any exception leaves the panel in whatever state it had reached.
            try
            {
                // Giải phóng bộ nhớ PictureBox cũ
                foreach (Control c in pnlPreview.Controls)
                {
                    // The old images are disposed before the panel is cleared, because
                    // Controls.Clear removes the child controls without disposing them or their
                    // images.
                    if (c is PictureBox pb && pb.Image != null)
                    {
                        try { Image oldImg = pb.Image; pb.Image = null; oldImg.Dispose(); } catch { }
                    }
                }
                pnlPreview.Controls.Clear();

                var sampleImages = LoadSampleImages(sample);
                // With no images, a centred label fills the panel in place of pictures.
                if (sampleImages == null || sampleImages.Count == 0)
                {
                    var lbl = new Label
                    {
                        Text = StringResources.WD(),
                        ForeColor = Color.DimGray,
                        Font = new Font(StringResources.jc(), 10f, FontStyle.Italic),
                        TextAlign = ContentAlignment.MiddleCenter,
                        Dock = DockStyle.Fill
                    };
                    pnlPreview.Controls.Add(lbl);
                    return;
                }

                // Tính toán vị trí xếp dọc ảnh để hiển thị tối ưu khi kéo thanh cuộn
                int ypos = 15;
                // The usable width is the panel's client width minus 15 pixels of margin on each
                // side. Below 300, which happens when the panel is not yet laid out, a base width
                // of 550 is used. For example, a client width of 620 gives 590.
                int availableW = pnlPreview.ClientSize.Width - 30;
                if (availableW < 300) availableW = 550; // kích thước khởi đầu

                for (int i = 0; i < sampleImages.Count; i++)
                {
                    try
                    {
                        Image img = sampleImages[i];
                        // Kích thước khung thu phóng theo tỷ lệ phóng to (Zoom Ratio)
                        int showWidth = (int)(availableW * currentZoomRatio);
                        if (showWidth < 200) showWidth = 200;
                        // The height keeps the image's aspect ratio. For example, a 1000 × 1414
                        // image shown 590 wide becomes (int)(1414 × 590 / 1000) = 834 high.
                        int showHeight = (int)((float)img.Height * showWidth / img.Width);

                        // Each picture is centred horizontally, but never placed closer than 15
                        // pixels from the left. A picture wider than the panel therefore starts at
                        // the left edge and is reached by scrolling.
                        var pb = new PictureBox
                        {
                            Image = img,
                            SizeMode = PictureBoxSizeMode.Zoom,
                            Size = new Size(showWidth, showHeight),
                            Location = new Point(Math.Max(15, (pnlPreview.ClientSize.Width - showWidth) / 2), ypos),
                            BorderStyle = BorderStyle.FixedSingle,
                            BackColor = Color.White
                        };
                        pnlPreview.Controls.Add(pb);
                        // ypos moves past the picture plus a 25-pixel gap, so multi-page templates
                        // stack vertically and the panel's AutoScroll exposes the overflow.
                        ypos += showHeight + 25;
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Gives every toolbar button the same flat white style with a thin border. Auto-sizing
        /// lets the width follow the button text.
        /// </summary>
        private Button CreateToolButton(string text)
        {
            var button = new Button
            {
                Text = text,
                Font = new Font(StringResources.jc(), 9f),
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
            button.FlatAppearance.BorderColor = Color.FromArgb(190, 200, 215);
            button.FlatAppearance.BorderSize = 1;
            return button;
        }

        #endregion

        #region ĐIỀU KHIỂN ZOOM (PHÓNG TO / THU NHỎ)

        /// <summary>
        /// Adds delta and clamps the ratio to the range 0.4 to 2.5, then re-renders the current
        /// sample. For example, from 1.0, four zoom-outs give 0.85, 0.70, 0.55 and 0.40, and a
        /// fifth would give 0.25, which is clamped back to 0.4.
        /// </summary>
        private void ChangeZoom(float delta)
        {
            currentZoomRatio += delta;
            if (currentZoomRatio < 0.4f) currentZoomRatio = 0.4f;
            if (currentZoomRatio > 2.5f) currentZoomRatio = 2.5f;
            if (cmbSamples.SelectedIndex >= 0)
            {
                // Re-rendering reloads the images from their source each time, because ShowPreview
                // disposes the previous ones.
                ShowPreview(samples[cmbSamples.SelectedIndex]);
            }
        }

        /// <summary>
        /// Returns the ratio to 1.0, so the pictures again match the base width computed in
        /// ShowPreview.
        /// </summary>
        private void ResetZoom()
        {
            currentZoomRatio = 1.0f;
            if (cmbSamples.SelectedIndex >= 0)
            {
                ShowPreview(samples[cmbSamples.SelectedIndex]);
            }
        }

        #endregion

        #region XỬ LÝ SỰ KIỆN THAO TÁC WORD (SỰ KIỆN MÃ CODE)

        /// <summary>
        /// Opens the selected template with the shell's default handler. A copy found on disk takes
        /// priority. Otherwise the embedded resource is written to a temp folder and opened from
        /// there. If neither exists, a warning naming the file is shown.
        /// </summary>
        private void OnInsertClick(object s, EventArgs e)
        {
            if (cmbSamples.SelectedIndex < 0 || cmbSamples.SelectedIndex >= samples.Count) return;
            TemplateInfo sample = samples[cmbSamples.SelectedIndex];

            try
            {
                // 1. Tìm kiếm trên đĩa cứng
                string filePath = FindTemplatePath(sample.FileName);
                if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
                {
                    // UseShellExecute lets the operating system choose the program that opens the
                    // file by its type.
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(filePath) { UseShellExecute = true });
                    return;
                }

                // 2. Tìm trong Embedded Resource nguyên bản
                if (!string.IsNullOrEmpty(sample.ResourceName))
                {
                    var asm = System.Reflection.Assembly.GetExecutingAssembly();
                    using (var stream = asm.GetManifestResourceStream(sample.ResourceName))
                    {
                        if (stream != null)
                        {
                            // The extracted copies go into a fixed subfolder of the user's temp
                            // directory, which is created on first use.
                            string tempDir = Path.Combine(Path.GetTempPath(), StringResources.Wd());
                            if (!Directory.Exists(tempDir)) Directory.CreateDirectory(tempDir);

                            string tempFile = Path.Combine(tempDir, sample.FileName);
                            try
                            {
                                // Ghi dữ liệu mẫu ra file tạm
                                if (!File.Exists(tempFile) || new FileInfo(tempFile).Length != stream.Length)
                                {
                                    byte[] data = new byte[stream.Length];
                                    stream.Read(data, 0, data.Length);
                                    File.WriteAllBytes(tempFile, data);
                                }
                            }
                            catch { }

                            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(tempFile) { UseShellExecute = true });
                            return;
                        }
                    }
                }

                // This warning is reached only when the file is absent from every folder and the
                // embedded resource is also missing or unnamed.
                MessageBox.Show(StringResources.WE() + sample.FileName, StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                // Any failure while locating, extracting or launching is reported with the
                // exception message instead of escaping the click handler.
                MessageBox.Show(StringResources.We() + ex.Message, StringResources.GetString741(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void OnPrevClick(object s, EventArgs e)
        {
            // At the first item nothing happens. Otherwise the change in selection triggers
            // OnSampleChanged.
            if (cmbSamples.SelectedIndex > 0) cmbSamples.SelectedIndex -= 1;
        }

        private void OnNextClick(object s, EventArgs e)
        {
            // At the last item nothing happens, so browsing does not wrap around.
            if (cmbSamples.SelectedIndex < cmbSamples.Items.Count - 1) cmbSamples.SelectedIndex += 1;
        }

        private void OnZoomOutClick(object s, EventArgs e)
        {
            // Each click zooms out by 0.15, and ChangeZoom keeps the ratio at or above 0.4.
            ChangeZoom(-0.15f);
        }

        private void OnZoomInClick(object s, EventArgs e)
        {
            // Each click zooms in by 0.15, and ChangeZoom keeps the ratio at or below 2.5.
            ChangeZoom(0.15f);
        }

        private void OnZoomResetClick(object s, EventArgs e)
        {
            ResetZoom();
        }

        // Tự căn giữa ảnh khi thay đổi kích thước thanh cuộn/form
        private void OnPreviewResize(object s, EventArgs e)
        {
            // Only each picture's left edge is recalculated, using the same centring rule as
            // ShowPreview. Widening the panel does not enlarge the pictures until the next render.
            int panelW = pnlPreview.ClientSize.Width;
            foreach (Control c in pnlPreview.Controls)
            {
                if (c is PictureBox pb)
                {
                    pb.Left = Math.Max(15, (panelW - pb.Width) / 2);
                }
            }
        }

        #endregion
    }
}
