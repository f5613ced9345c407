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
            }
        }
    }
}
