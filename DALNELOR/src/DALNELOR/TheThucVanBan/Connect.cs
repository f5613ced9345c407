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

        /// <summary>Tên loại văn bản của ô chọn "Chèn Tên Loại Và Trích Yếu".</summary>
        private static readonly string[] TEN_LOAI = { "QUYẾT ĐỊNH", "NGHỊ QUYẾT", "CHỈ THỊ", "QUY CHẾ", "QUY ĐỊNH", "THÔNG BÁO", "HƯỚNG DẪN", "CHƯƠNG TRÌNH", "KẾ HOẠCH", "PHƯƠNG ÁN", "ĐỀ ÁN", "BÁO CÁO", "TỜ TRÌNH", "BIÊN BẢN", "CÔNG ĐIỆN", "GIẤY MỜI" };

        /// <summary>Hình thức bản sao của ô chọn "Thể Thức Bản Sao".</summary>
        private static readonly string[] BAN_SAO = { "SAO Y", "SAO LỤC", "TRÍCH SAO" };

        /// <summary>Trích yếu gõ ở ô "Trích Yếu", dùng khi chèn tên loại.</summary>
        private string trichYeu = "";

        /// <summary>Mục vừa chọn ở một ô chọn: chỉ mục và mã (id) của mục.</summary>
        private int mucChon = -1;
        private string maMucChon;

        /// <summary>Số mục của ô chọn: các mẫu đã lưu trong UserPresets, hoặc danh sách cố định.</summary>
        public int GetSoMuc(IRibbonControl control)
        {
            switch (control.Id)
            {
                case "ddCoQuanHanhChinh": return UserPresets.Data.agencies_admin.Count;
                case "ddCoQuanDang": return UserPresets.Data.agencies_party.Count;
                case "ddNguoiKy": return UserPresets.Data.signers_list.Count;
                case "ddNoiNhan": return UserPresets.Data.recipients_list.Count;
                case "ddTenLoai": return TEN_LOAI.Length;
                case "ddBanSao": return BAN_SAO.Length;
            }
            return 0;
        }

        public string GetNhanMuc(IRibbonControl control, int index)
        {
            switch (control.Id)
            {
                case "ddCoQuanHanhChinh": { var p = UserPresets.Data.agencies_admin[index]; return string.IsNullOrEmpty(p.alias) ? p.agency_name : p.alias; }
                case "ddCoQuanDang": { var p = UserPresets.Data.agencies_party[index]; return string.IsNullOrEmpty(p.alias) ? p.party_name : p.alias; }
                case "ddNguoiKy": { var p = UserPresets.Data.signers_list[index]; return string.IsNullOrEmpty(p.alias) ? (p.title + " - " + p.fullname).Replace("\r", " ") : p.alias; }
                case "ddNoiNhan": return UserPresets.Data.recipients_list[index].title;
                case "ddTenLoai": return TEN_LOAI[index];
                case "ddBanSao": return BAN_SAO[index];
            }
            return "";
        }

        /// <summary>Mã của mục: id của mẫu đã lưu, hoặc tên ô chọn kèm chỉ mục với danh sách cố định.</summary>
        public string GetMaMuc(IRibbonControl control, int index)
        {
            switch (control.Id)
            {
                case "ddCoQuanHanhChinh": return UserPresets.Data.agencies_admin[index].id;
                case "ddCoQuanDang": return UserPresets.Data.agencies_party[index].id;
                case "ddNguoiKy": return UserPresets.Data.signers_list[index].id;
                case "ddNoiNhan": return UserPresets.Data.recipients_list[index].id;
            }
            return control.Id + "_" + index;
        }

        /// <summary>Chọn một mục ở ô chọn: chạy chức năng của ô sau khi qua kiểm tra bản quyền.</summary>
        public void OnChonMuc(IRibbonControl control, string selectedId, int selectedIndex)
        {
            if (KiemTraBanQuyen()) ChayChucNang(control, selectedId, selectedIndex);
        }

        /// <summary>Ô nhập chữ chỉ lưu lại chữ đã gõ; chức năng dùng nó chạy khi chọn mục.</summary>
        public void OnNhapChu(IRibbonControl control, string text)
        {
            if (control.Id == "txtTrichYeu") trichYeu = text ?? "";
        }

        internal void ChayChucNang(IRibbonControl control, string selectedId, int selectedIndex)
        {
            mucChon = selectedIndex;
            maMucChon = selectedId;
            ChayChucNang(control);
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
                case "btnTieuDeTongCongTy": case "btnTieuDeCongTy": case "btnTieuDeDienLuc": case "btnTieuDeTapDoan": case "btnTieuDeCaNhan":
                    if (CoTaiLieu()) TemplateInserter.InsertHeaderTable(app, int.Parse(control.Tag)); break;
                case "ddCoQuanHanhChinh": if (CoTaiLieu()) TemplateInserter.InsertAdminAgencyByIndex(app, mucChon, maMucChon); break;
                case "ddCoQuanDang": if (CoTaiLieu()) TemplateInserter.InsertPartyAgencyByIndex(app, mucChon, maMucChon); break;
                case "ddTenLoai":
                    if (CoTaiLieu() && mucChon >= 0 && mucChon < TEN_LOAI.Length) TemplateInserter.InsertDocTitleAndSubject(app, TEN_LOAI[mucChon], trichYeu);
                    break;
                case "btnNoiNhanChuKy": if (CoTaiLieu()) TemplateInserter.InsertFooterTable(app); break;
                case "btnNoiNhanChuKyCaNhan": if (CoTaiLieu()) TemplateInserter.InsertCustomFooterTable(app); break;
                case "ddNguoiKy": if (CoTaiLieu()) TemplateInserter.InsertSavedSignerByIndex(app, mucChon, 0, maMucChon); break;
                case "ddNoiNhan": if (CoTaiLieu()) TemplateInserter.InsertSavedRecipientByIndex(app, mucChon, maMucChon); break;
                case "btnPhuLuc": if (CoTaiLieu()) TemplateInserter.InsertPhuLucHeader(app); break;
                case "ddBanSao":
                    if (CoTaiLieu() && mucChon >= 0 && mucChon < BAN_SAO.Length) TemplateInserter.InsertBanSaoHeader(app, BAN_SAO[mucChon]);
                    break;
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
