using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Extensibility;
using Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    /// <summary>
    /// Lớp add-in mà Word nạp: giữ Application nhận ở OnConnection, trả giao diện Ribbon (Ribbon.xml
    /// nhúng trong DLL) và chuyển mỗi nút bấm tới chức năng của nó. Mọi chức năng, trừ nút kích hoạt,
    /// chỉ chạy khi bản quyền hợp lệ hoặc khi FormKichHoat đóng với DialogResult.OK.
    /// </summary>
    [ComVisible(true)]
    [Guid("6B1C2E4F-3A5D-4C7B-9E8F-1D2A3B4C5D6E")]
    [ProgId("BriraTo.TheThucVanBan.Connect")]
    public class Connect : IDTExtensibility2, IRibbonExtensibility
    {
        private Word.Application app;
        private IRibbonUI ribbon;

        public void OnConnection(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref Array custom)
        {
            app = (Word.Application)Application;
        }

        public void OnDisconnection(ext_DisconnectMode RemoveMode, ref Array custom) { app = null; }
        public void OnAddInsUpdate(ref Array custom) { }
        public void OnStartupComplete(ref Array custom) { }
        public void OnBeginShutdown(ref Array custom) { }

        public string GetCustomUI(string RibbonID)
        {
            using (Stream st = Assembly.GetExecutingAssembly().GetManifestResourceStream("DALNELOR.TheThucVanBan.Ribbon.xml"))
            using (StreamReader sr = new StreamReader(st))
            {
                return sr.ReadToEnd();
            }
        }

        public void Ribbon_Load(IRibbonUI ribbonUI) { ribbon = ribbonUI; }

        /// <summary>
        /// Kiểm tra bản quyền trước mỗi chức năng. Chưa có bản quyền thì mở FormKichHoat và chỉ chạy
        /// tiếp khi người dùng kích hoạt thành công.
        /// </summary>
        private static bool KiemTraBanQuyen()
        {
            string status, expire, customer;
            if (LicenseManager.IsLicenseValid(out status, out expire, out customer)) return true;
            using (FormKichHoat frm = new FormKichHoat())
            {
                return frm.ShowDialog() == DialogResult.OK;
            }
        }

        public void OnKichHoat(IRibbonControl control)
        {
            using (FormKichHoat frm = new FormKichHoat()) frm.ShowDialog();
        }

        public void OnAction(IRibbonControl control)
        {
            if (KiemTraBanQuyen()) ChayChucNang(control);
        }

        public void OnTogglePressed(IRibbonControl control, bool pressed)
        {
            if (KiemTraBanQuyen()) ChayChucNang(control);
        }

        /// <summary>Nhãn bộ quy chuẩn đang áp dụng, đọc lại mỗi khi Ribbon được Invalidate.</summary>
        public string GetChuanLabel(IRibbonControl control)
        {
            return "Chuẩn: " + UserConfig.StandardDisplayName;
        }

        /// <summary>Chức năng của từng nút, chạy sau khi đã qua kiểm tra bản quyền.</summary>
        internal void ChayChucNang(IRibbonControl control)
        {
            switch (control.Id)
            {
                case "btnChuyenMa": UnicodeConverter.ConvertSelectionOrDocument(app); break;
                case "btnHoaToc": case "btnThuongKhan": case "btnKhan": case "btnMat": case "btnToiMat":
                case "btnTuyetMat": case "btnLuuHanh": case "btnXemXong": case "btnChanTrang":
                    SpecialMarksHelper.InsertSpecialMark(app, control.Tag); break;
                case "btnMaQR": using (FormChenQrCode frm = new FormChenQrCode(app)) frm.ShowDialog(); break;
                case "btnNhanDien": DocumentDetector.DetectAndApply(app, ribbon); break;
                case "btnTienTo": using (FormDoiTienToDeMuc frm = new FormDoiTienToDeMuc(app)) frm.ShowDialog(); break;
                case "btnCauHinh": using (FormCauHinhCaNhan frm = new FormCauHinhCaNhan()) frm.ShowDialog(); break;
                case "btnSoatLoi":
                    SoatLoi("Soát Lỗi Thể Thức", (doc, progress) => CheckerEngine.CheckDocument(doc, UserConfig.KiemTraDuongKe, UserConfig.DuongKeSaiSoPercent, progress));
                    break;
                case "btnChinhTaNhanh":
                    SoatLoi("Soát Chính Tả Nhanh", (doc, progress) => { var errors = new List<ErrorInfo>(); SpellingChecker.CheckSpellingFast(doc, errors); return errors; });
                    break;
                case "btnChinhTaSau":
                    SoatLoi("Soát Chính Tả Chuyên Sâu", (doc, progress) => { var errors = new List<ErrorInfo>(); SpellingChecker.CheckSpellingDeep(doc, errors, progress); return errors; });
                    break;
                case "btnXoaToMau": if (CoTaiLieu()) CheckerEngine.ClearHighlights(app.ActiveDocument); break;
                case "btnSuaTuDong":
                    if (CoTaiLieu())
                    {
                        int fixedCount = FormatFixer.FixAll(app.ActiveDocument);
                        MessageBox.Show("Đã tự động sửa " + fixedCount + " lỗi thể thức.", "Sửa lỗi tự động", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    break;
                case "btnDocSoTien": case "btnDocDienTich":
                    if (CoTaiLieu())
                        using (FormDocSo frm = new FormDocSo(app, app.Selection.Text, control.Id == "btnDocDienTich")) frm.ShowDialog();
                    break;
                case "btnTaoODongBo": FormSyncHelper.TaoTruongDongBo(app); break;
                case "btnChenLaiODongBo": FormSyncHelper.ChenLaiTruongDongBo(app); break;
                case "btnKhoiPhucLienKet": FormSyncHelper.KhoiPhucLienKetVaThongBao(app); break;
                case "tglMauVanBan": FormSampleSidebar.ToggleSidebar(app); break;
                case "btnDanhSo": using (App.Formatting.NumberingForm frm = new App.Formatting.NumberingForm(app)) frm.ShowDialog(); break;
            }
        }

        private bool CoTaiLieu()
        {
            if (app != null && app.Documents.Count > 0) return true;
            MessageBox.Show("Vui lòng mở một tài liệu Word để thực hiện chức năng này.", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        /// <summary>
        /// Chạy một bước soát lỗi với FormTienDoSoatLoi hiển thị tiến độ (nút Hủy dừng ở lần báo tiến độ
        /// kế tiếp), tô màu các lỗi tìm được trong văn bản rồi báo số lỗi.
        /// </summary>
        private void SoatLoi(string title, Func<Word.Document, Action<int, string>, List<ErrorInfo>> check)
        {
            if (!CoTaiLieu()) return;
            Word.Document doc = app.ActiveDocument;
            List<ErrorInfo> errors;
            FormTienDoSoatLoi progress = new FormTienDoSoatLoi();
            try
            {
                progress.SetHeader(title, UserConfig.StandardDisplayName);
                progress.Show();
                errors = check(doc, (percent, status) =>
                {
                    progress.SetProgress(percent, status);
                    if (progress.IsCancelled) throw new OperationCanceledException();
                });
                if (progress.IsCancelled) throw new OperationCanceledException();
            }
            catch (OperationCanceledException)
            {
                progress.SafeClose();
                MessageBox.Show("Đã hủy tiến trình soát lỗi.", title, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            finally
            {
                progress.SafeClose();
            }
            CheckerEngine.HighlightErrorsInDoc(doc, errors);
            CheckerEngine.InsertErrorSummaryTable(doc, errors);
            MessageBox.Show(errors.Count == 0 ? "Không phát hiện lỗi nào." : "Phát hiện " + errors.Count + " lỗi. Các vị trí lỗi đã được tô màu trong văn bản.",
                title, MessageBoxButtons.OK, errors.Count == 0 ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
        }
    }
}
