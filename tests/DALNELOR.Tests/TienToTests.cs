using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace DALNELOR.Tests
{
    public class TienToTests
    {
        /// <summary>Điều khiển của FormDoiTienToDeMuc theo tên trường của form.</summary>
        private static T Ctl<T>(Form f, string name) where T : Control
        {
            return (T)f.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
        }

        private static Func<Form, bool> OnForm(Action<Form> fill)
        {
            return f =>
            {
                if (f.GetType().Name != "FormDoiTienToDeMuc") return false;
                f.BeginInvoke((Action)(() => fill(f)));
                return true;
            };
        }

        private static string[] Paras(Word.Document doc)
        {
            return doc.Paragraphs.Cast<Word.Paragraph>().Select(p => p.Range.Text.TrimEnd('\r', '\a')).ToArray();
        }

        [Fact]
        public void DoiTienToTrongVungChonVaToanVanBan()
        {
            var a = new AddIn("Mục 1. Tiêu chuẩn áp dụng", "1.1. Yêu cầu kỹ thuật chung", "2.5 A dòng định mức", "TT\tThiết bị", "2\tMáy biến áp", "1.2. Đặc tính kỹ thuật", "2. Thử nghiệm");

            // Vùng chọn là hai đoạn đầu; đổi tiền tố 1 -> 2 (mặc định của form).
            a.Doc.Range(a.Doc.Paragraphs[1].Range.Start, a.Doc.Paragraphs[2].Range.End).Select();
            var msgs = a.Click("btnTienTo", null, OnForm(f => Ctl<Button>(f, "btnApplyShift").PerformClick()));
            Assert.Single(msgs);
            Assert.Contains("ĐÃ CHUYỂN ĐỔI THÀNH CÔNG CHO 2 ĐỀ MỤC", msgs[0]);
            Assert.Equal(new[] { "Mục 2. Tiêu chuẩn áp dụng", "2.1. Yêu cầu kỹ thuật chung", "2.5 A dòng định mức", "TT", "Thiết bị", "2", "Máy biến áp", "1.2. Đặc tính kỹ thuật", "2. Thử nghiệm" }, Paras(a.Doc));

            // Toàn văn bản, 2 -> 3: ô bảng và thông số kỹ thuật giữ nguyên.
            msgs = a.Click("btnTienTo", null, OnForm(f =>
            {
                Ctl<TextBox>(f, "txtOldPrefix").Text = "2";
                Ctl<TextBox>(f, "txtNewPrefix").Text = "3";
                Ctl<RadioButton>(f, "radScopeDocument").PerformClick();
                Ctl<Button>(f, "btnApplyShift").PerformClick();
            }));
            Assert.Single(msgs);
            Assert.Contains("ĐÃ CHUYỂN ĐỔI THÀNH CÔNG CHO 3 ĐỀ MỤC", msgs[0]);
            Assert.Contains("Toàn bộ tài liệu", msgs[0]);
            Assert.Equal(new[] { "Mục 3. Tiêu chuẩn áp dụng", "3.1. Yêu cầu kỹ thuật chung", "2.5 A dòng định mức", "TT", "Thiết bị", "2", "Máy biến áp", "1.2. Đặc tính kỹ thuật", "3. Thử nghiệm" }, Paras(a.Doc));

            // Chế độ tịnh tiến +1: chọn nó thì bỏ chế độ cố định, mọi cấp đầu cộng thêm 1.
            msgs = a.Click("btnTienTo", null, OnForm(f =>
            {
                Ctl<RadioButton>(f, "radModeOffset").PerformClick();
                Ctl<RadioButton>(f, "radScopeDocument").PerformClick();
                Ctl<Button>(f, "btnApplyShift").PerformClick();
            }));
            Assert.Equal(new[] { "Mục 4. Tiêu chuẩn áp dụng", "4.1. Yêu cầu kỹ thuật chung", "2.5 A dòng định mức", "TT", "Thiết bị", "2", "Máy biến áp", "2.2. Đặc tính kỹ thuật", "4. Thử nghiệm" }, Paras(a.Doc));
        }

        [Fact]
        public void GhepHaiFileThanhHoSoTong()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dalnelor_ghep_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string f1 = Path.Combine(dir, "MayBienAp.txt"), f2 = Path.Combine(dir, "CauChi.txt"), saved = Path.Combine(dir, "HoSoTong.docx");
                File.WriteAllText(f1, "1. Máy biến áp\n1.1. Yêu cầu chung\n");
                File.WriteAllText(f2, "1. Cầu chì\n1.1. Yêu cầu chung\n1.5 kV điện áp thử\n");
                var a = new AddIn("Văn bản đang mở");
                Word.Document opened = a.Doc;

                var msgs = a.Click("btnTienTo", null, f =>
                {
                    if (f.GetType().Name == "FormDoiTienToDeMuc")
                    {
                        f.BeginInvoke((Action)(() =>
                        {
                            Ctl<TabControl>(f, "tabMain").SelectedIndex = 1;
                            // Danh sách file như nút "Thêm file..." điền sau khi chọn trong hộp thoại.
                            ListView lv = Ctl<ListView>(f, "lvFiles");
                            foreach (string path in new[] { f1, f2 })
                            {
                                var item = new ListViewItem((lv.Items.Count + 1).ToString());
                                item.SubItems.Add(Path.GetFileName(path));
                                item.SubItems.Add(path);
                                lv.Items.Add(item);
                            }
                            Ctl<Button>(f, "btnMergeFiles").PerformClick();
                        }));
                        return true;
                    }
                    // Hộp thoại lưu file: gõ đường dẫn rồi bấm Save.
                    ComboBox name = Ui.All<ComboBox>(f).FirstOrDefault(c => c.Text.StartsWith("Ho_So_Moi_Thau_Tong_Hop_"));
                    if (name == null) return false;
                    f.BeginInvoke((Action)(() =>
                    {
                        name.Text = saved;
                        Ui.All<Button>(f).First(b => b.Text == "Save").PerformClick();
                    }));
                    return true;
                });
                Assert.Single(msgs);
                Assert.Contains("ĐÃ GHÉP NỐI THÀNH CÔNG 2 FILE", msgs[0]);
                Assert.Contains(saved, msgs[0]);
                // File thứ hai sang phần mới (ngắt section), đề mục 1.x thành 2.x, thông số kỹ thuật giữ nguyên.
                Assert.Equal("1. Máy biến áp\n1.1. Yêu cầu chung\n2. Cầu chì\n2.1. Yêu cầu chung\n1.5 kV điện áp thử", File.ReadAllText(saved).TrimEnd('\n'));
                Assert.Equal(2, a.App.Documents.Count);
                Assert.Equal(2, a.App.Documents[2].Sections.Count);
                Assert.Equal("1. Máy biến áp\n1.1. Yêu cầu chung\n", File.ReadAllText(f1));
                Assert.Equal("Văn bản đang mở\r", opened.Content.Text);
            }
            finally { Directory.Delete(dir, true); }
        }
    }
}
