/*
 * Declares the enums shared by the TheThucVanBan code. FixOptions is a [Flags] set whose named
 * members are distinct powers of two, so they combine with bitwise OR.
 */
using System;

namespace DALNELOR.TheThucVanBan
{
    public enum CategoryTab
    {
        /// <summary>
        /// Each value here sits one above the same-named ErrorCategory value, because All takes 0,
        /// so a direct cast between the two enums would not match names.
        /// </summary>
        All = 0,
        TheThuc = 1,
        ChinhTa = 2,
        NguCanh = 3
    }

    public enum ErrorCategory
    {
        TheThuc = 0,
        ChinhTa = 1,
        NguCanh = 2
    }

    [Flags]
    public enum FixOptions
    {
        None = 0,
        PageSetup = 1,
        NoiNhan = 2,
        QuocHieuTieuNgu = 4,
        TenCoQuan = 8,
        SoNgayThang = 16,
        TrichYeu = 32,
        CanCu = 64,
        DauKetThuc = 128,
        ChuKyBangKy = 256,
        KhoangTrangThua = 512,
        BangTranLe = 1024,
        CanDeuJustify = 2048,
        ChinhTa = 4096,
        QuyetDinhPhuLuc = 8192,
        XoaTrangTrang = 16384,
        DuongKe = 32768,
        /// <summary>
        /// -1 has every bit set, so All contains each current and future flag.
        /// </summary>
        All = -1
    }

    public enum KeywordRuleType
    {
        EnforceCasing = 0,
        IgnoreSpelling = 1,
        CorrectionPair = 2
    }

    public enum RuleStandard
    {
        ND30 = 0,
        HD05_Dang = 1
    }
}
