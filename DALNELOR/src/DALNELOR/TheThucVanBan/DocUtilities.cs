using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DALNELOR.TheThucVanBan
{
    /// <summary>
    /// Đọc số ra chữ tiếng Việt: số tiền (... đồng chẵn) và diện tích (... mét vuông).
    /// Chuỗi trả về viết hoa chữ cái đầu, không có dấu chấm cuối câu; FormDocSo tự thêm dấu ngoặc khi chèn.
    /// </summary>
    public static class DocUtilities
    {
        private static readonly string[] ChuSo = { "không", "một", "hai", "ba", "bốn", "năm", "sáu", "bảy", "tám", "chín" };

        // Đơn vị của 3 nhóm trong một khối 9 chữ số; mỗi khối cao hơn thêm một chữ "tỷ".
        private static readonly string[] DonViNhom = { "", "nghìn", "triệu" };

        /// <summary>
        /// Đọc số tiền ra chữ, ví dụ 1250000 -> "Một triệu hai trăm năm mươi nghìn đồng chẵn".
        /// </summary>
        public static string DocSoTienRaChu(long soTien)
        {
            // Negated through ulong so that long.MinValue keeps its magnitude.
            ulong triTuyetDoi = soTien < 0 ? (ulong)(-(soTien + 1)) + 1UL : (ulong)soTien;
            string chu = DocChuoiChuSo(triTuyetDoi.ToString(CultureInfo.InvariantCulture));
            if (soTien < 0) chu = "âm " + chu;
            return VietHoaChuDau(chu + " đồng chẵn");
        }

        /// <summary>
        /// Đọc diện tích ra chữ kèm phần thập phân, ví dụ 125.5 -> "Một trăm hai mươi lăm phẩy năm mét vuông".
        /// </summary>
        public static string DocDienTichRaChu(double dienTich)
        {
            // The decimal conversion rounds to 15 significant digits, so a parsed 0.75 stays "0.75"
            // instead of showing binary noise in the last places.
            decimal giaTri = Math.Abs((decimal)dienTich);
            string chuoi = giaTri.ToString(CultureInfo.InvariantCulture);
            string phanNguyen = chuoi;
            string phanThapPhan = "";
            int viTriDauCham = chuoi.IndexOf('.');
            if (viTriDauCham >= 0)
            {
                phanNguyen = chuoi.Substring(0, viTriDauCham);
                phanThapPhan = chuoi.Substring(viTriDauCham + 1).TrimEnd('0');
            }

            StringBuilder sb = new StringBuilder();
            if (dienTich < 0) sb.Append("âm ");
            sb.Append(DocChuoiChuSo(phanNguyen));
            if (phanThapPhan.Length > 0)
            {
                sb.Append(" phẩy");
                // Các số 0 đứng đầu phần thập phân đọc từng chữ "không", phần còn lại đọc như một số
                // (12,05 -> mười hai phẩy không năm; 0,75 -> không phẩy bảy mươi lăm).
                int i = 0;
                while (i < phanThapPhan.Length && phanThapPhan[i] == '0')
                {
                    sb.Append(" không");
                    i++;
                }
                sb.Append(' ').Append(DocChuoiChuSo(phanThapPhan.Substring(i)));
            }
            sb.Append(" mét vuông");
            return VietHoaChuDau(sb.ToString());
        }

        /// <summary>
        /// Đọc một dãy chữ số nguyên không dấu (chuỗi bất kỳ độ dài) ra chữ thường.
        /// Chia thành các khối 9 chữ số; khối thứ k được đọc kèm k chữ "tỷ".
        /// </summary>
        private static string DocChuoiChuSo(string chuSo)
        {
            chuSo = chuSo.TrimStart('0');
            if (chuSo.Length == 0) return ChuSo[0];

            // Bổ sung số 0 bên trái cho đủ bội số của 9 để tách khối.
            int doDai = (chuSo.Length + 8) / 9 * 9;
            chuSo = chuSo.PadLeft(doDai, '0');
            int soKhoi = doDai / 9;

            List<string> tu = new List<string>();
            bool daCoSoTruoc = false;
            for (int k = 0; k < soKhoi; k++)
            {
                string khoi = chuSo.Substring(k * 9, 9);
                int bacTy = soKhoi - 1 - k;
                if (khoi == "000000000") continue;

                for (int n = 0; n < 3; n++)
                {
                    string nhom = khoi.Substring(n * 3, 3);
                    if (nhom == "000") continue;
                    tu.Add(DocNhomBaChuSo(nhom[0] - '0', nhom[1] - '0', nhom[2] - '0', daCoSoTruoc));
                    string donVi = DonViNhom[2 - n];
                    if (donVi.Length > 0) tu.Add(donVi);
                    daCoSoTruoc = true;
                }
                for (int t = 0; t < bacTy; t++) tu.Add("tỷ");
            }
            return string.Join(" ", tu);
        }

        /// <summary>
        /// Đọc một nhóm 3 chữ số khác 000. Khi đã có nhóm khác 0 đứng trước (dayDu = true)
        /// thì nhóm được đọc đủ hàng trăm ("không trăm") và "linh" cho hàng chục bằng 0.
        /// </summary>
        private static string DocNhomBaChuSo(int tram, int chuc, int donVi, bool dayDu)
        {
            List<string> tu = new List<string>();
            bool coTram = tram > 0 || dayDu;
            if (coTram)
            {
                tu.Add(ChuSo[tram]);
                tu.Add("trăm");
            }

            if (chuc == 0)
            {
                if (donVi > 0 && coTram) tu.Add("linh");
            }
            else if (chuc == 1)
            {
                tu.Add("mười");
            }
            else
            {
                tu.Add(ChuSo[chuc]);
                tu.Add("mươi");
            }

            if (donVi == 1 && chuc > 1)
            {
                tu.Add("mốt");
            }
            else if (donVi == 5 && chuc > 0)
            {
                tu.Add("lăm");
            }
            else if (donVi > 0)
            {
                tu.Add(ChuSo[donVi]);
            }
            return string.Join(" ", tu);
        }

        private static string VietHoaChuDau(string s)
        {
            if (string.IsNullOrEmpty(s)) return s;
            return char.ToUpper(s[0], CultureInfo.InvariantCulture) + s.Substring(1);
        }
    }
}
