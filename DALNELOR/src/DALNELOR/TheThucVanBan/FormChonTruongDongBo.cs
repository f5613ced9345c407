/*
 * Modal picker that lists the given SyncFieldInfo items and preselects the first; double-clicking
 * an item or pressing the insert button stores it in SelectedField and closes with OK.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Word = Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    public class FormChonTruongDongBo : Form
    {
        private ListBox lstFields;
        private Button btnInsert;
        private Button btnClose;

        /// <summary>
        /// Assigned only on the OK paths, so callers should read it only after ShowDialog returns
        /// OK.
        /// </summary>
        public SyncFieldInfo SelectedField { get; private set; }

        public FormChonTruongDongBo(List<SyncFieldInfo> fields)
        {
            InitializeComponent(fields);
        }

        private void InitializeComponent(List<SyncFieldInfo> fields)
        {
            this.Text = "Chèn Lại Ô Chữ Đồng Bộ Đã Có";
            this.ClientSize = new Size(560, 420);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.Font = new Font("Segoe UI", 9.5F, FontStyle.Regular);
            this.BackColor = Color.White;

            Panel pnlHeader = new Panel
            {
                Dock = DockStyle.Top,
                Height = 80,
                BackColor = Color.FromArgb(0, 120, 215)
            };
            Label lblTitle = new Label
            {
                Text = "DANH SÁCH Ô CHỮ ĐỒNG BỘ TRONG TÀI LIỆU",
                Font = new Font("Segoe UI", 12F, FontStyle.Bold),
                ForeColor = Color.White,
                Location = new Point(16, 14),
                AutoSize = true,
                UseMnemonic = false
            };
            Label lblHelp = new Label
            {
                Text = "Chọn một trường để chèn tiếp vào vị trí con trỏ chuột hiện tại",
                Font = new Font("Segoe UI", 9.5F, FontStyle.Regular),
                ForeColor = Color.FromArgb(230, 240, 255),
                Location = new Point(16, 44),
                AutoSize = true,
                UseMnemonic = false
            };
            pnlHeader.Controls.Add(lblTitle);
            pnlHeader.Controls.Add(lblHelp);

            Label lblDanhMuc = new Label
            {
                Text = "Chọn trường cần liên kết đồng bộ:",
                Location = new Point(20, 92),
                AutoSize = true,
                UseMnemonic = false
            };

            lstFields = new ListBox
            {
                Location = new Point(20, 118),
                Size = new Size(515, 230),
                Font = new Font("Segoe UI", 10F)
            };
            foreach (var f in fields)
            {
                lstFields.Items.Add(f);
            }
            if (lstFields.Items.Count > 0)
            {
                lstFields.SelectedIndex = 0;
            }
            lstFields.DoubleClick += (s, e) =>
            {
                if (lstFields.SelectedItem is SyncFieldInfo f)
                {
                    SelectedField = f;
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            };

            Panel pnlFooter = new Panel
            {
                Dock = DockStyle.Bottom,
                Height = 55,
                BackColor = Color.FromArgb(245, 245, 245)
            };
            btnInsert = new Button
            {
                Text = "Chèn Ô Này",
                UseMnemonic = false,
                Size = new Size(130, 36),
                Location = new Point(285, 10),
                BackColor = Color.FromArgb(0, 120, 215),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9.5F, FontStyle.Bold)
            };
            btnInsert.FlatAppearance.BorderSize = 0;
            btnInsert.Click += (s, e) =>
            {
                if (lstFields.SelectedItem is SyncFieldInfo f)
                {
                    SelectedField = f;
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    MessageBox.Show("Vui lòng chọn một trường từ danh sách.", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            };

            btnClose = new Button
            {
                Text = "Đóng",
                UseMnemonic = false,
                Size = new Size(95, 36),
                Location = new Point(425, 10),
                BackColor = Color.FromArgb(230, 230, 230),
                ForeColor = Color.Black,
                FlatStyle = FlatStyle.Flat,
                DialogResult = DialogResult.Cancel
            };
            btnClose.FlatAppearance.BorderSize = 0;

            pnlFooter.Controls.Add(btnInsert);
            pnlFooter.Controls.Add(btnClose);

            this.Controls.Add(pnlHeader);
            this.Controls.Add(lblDanhMuc);
            this.Controls.Add(lstFields);
            this.Controls.Add(pnlFooter);

            this.AcceptButton = btnInsert;
            this.CancelButton = btnClose;
        }
    }
}
