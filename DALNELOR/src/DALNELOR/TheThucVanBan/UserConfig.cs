/*
 * Keeps the user's document-formatting settings for two rule sets, the ND30 one and the HD05 party
 * one, in static fields that mirror values under one key in the current user's registry hive.
 * Every getter calls EnsureLoaded first; on first use this runs Load, which overwrites the field
 * defaults with any stored values that parse and fall inside their accepted ranges. Plain setters
 * change only the cached field, while the Save… methods change the cache and also write to the
 * registry. The active standard decides two things: which set of text fields the generic
 * properties read and write, and whether margins come from the cache or from fixed minimums. Write
 * failures are swallowed everywhere except in Save, which returns a message.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace DALNELOR.TheThucVanBan
{
    public static class UserConfig
    {
        /// <summary>
        /// Relative to HKEY_CURRENT_USER. Every save method creates the key with CreateSubKey if it
        /// is missing. Load opens it read-only and, when it is absent, leaves all cached values as
        /// they are.
        /// </summary>
        private const string REG_KEY = @"Software\DALNELOR_TheThucVanBan\Settings";

        // Cached settings
        private static bool _loaded = false;
        /// <summary>
        /// Margins are kept in centimetres. Load accepts a stored margin only inside its MIN..MAX
        /// range and otherwise falls back to the DEFAULT constant the field starts with.
        /// </summary>
        private static float _topCm = DEFAULT_TOP;
        private static float _bottomCm = DEFAULT_BOTTOM;
        private static float _leftCm = DEFAULT_LEFT;   // NĐ30 standard left margin = 3.0 cm (DALNELOR policy)
        private static float _rightCm = DEFAULT_RIGHT;
        private static bool _useCustomMargins = true; // Mặc định bật tùy chỉnh và áp dụng mọi lúc
        private static RuleStandard _standard = RuleStandard.ND30; // Mặc định Nghị định 30
        private static bool _kiemTraDuongKe = true;   // Mặc định BẬT kiểm tra đường kẻ lỗi
        private static int _duongKeSaiSoPercent = 0;  // Mặc định không cho sai số nào (0%)
        /// <summary>
        /// Load accepts a stored page-number size only from 8 to 30 pt inclusive; any other stored
        /// value keeps the current one.
        /// </summary>
        private static float _pageNumberFontSize = 13f; // Cỡ chữ đánh số trang mặc định (13pt)

        /// <summary>
        /// GetItalicKeywordSet splits this list on semicolons, commas and line breaks, so the
        /// default yields eleven entries. Load replaces it whenever the registry holds a value,
        /// including an empty one.
        /// </summary>
        private static string _customItalicKeywords = "NPC; NPT; CPC; SPC; HANOI; HCMC; GENCO; GENCO1; GENCO2; GENCO3; ICT";
        /// <summary>
        /// While this stays empty, GetBoldKeywordSet returns an empty set.
        /// </summary>
        private static string _customBoldKeywords = "";
        private static bool _allowCustomKeywordsInContent = true; // Mặc định bật tự động in nghiêng chuỗi random trong nội dung

        // Cached custom NĐ30 fields
        private static string _customParentAgency_ND30 = "CƠ QUAN CẤP TRÊN\rMẪU";
        private static string _customAgencyName_ND30 = "ĐƠN VỊ MẪU";
        /// <summary>
        /// The ND30 number prefix keeps its colon. The HD05 prefix further down is written without
        /// one, and the HD05 accessors strip a leading colon form.
        /// </summary>
        private static string _customCodePrefix_ND30 = "Số:       /DALNELOR-KT";
        private static string _customSubject_ND30 = "V/v góp ý dự thảo yêu cầu kỹ thuật";
        private static string _customLocation_ND30 = "Hà Xuyên";

        private static string _customSignerTitle_ND30 = "GIÁM ĐỐC";
        private static string _customSignerName_ND30 = "Đào Văn A";
        /// <summary>
        /// Recipient lists start with their heading line and put one entry on each following
        /// \r-separated line.
        /// </summary>
        private static string _customRecipients_ND30 = "Nơi nhận:\r- Như trên;\r- Giám đốc Công ty (để b/c);\r- Các Phó Giám đốc Công ty (để p/h c/đ);\r- Lưu: VT, KT.";

        // Cached custom HD05 Đảng fields
        private static string _customParentAgency_HD05 = "ĐẢNG BỘ CẤP TRÊN\rMẪU";
        private static string _customAgencyName_HD05 = "ĐẢNG ỦY ĐƠN VỊ MẪU";
        private static string _customCodePrefix_HD05 = "Số       -CV/ĐU";
        private static string _customSubject_HD05 = "V/v triển khai công tác Đảng";
        private static string _customLocation_HD05 = "Hà Xuyên";

        /// <summary>
        /// This title uses \r\n between its two lines, unlike the bare \r used by the other
        /// multi-line defaults.
        /// </summary>
        private static string _customSignerTitle_HD05 = "T/M BAN THƯỜNG VỤ\r\nBÍ THƯ";
        private static string _customSignerName_HD05 = "Đào Văn A";
        /// <summary>
        /// The storage entry is already written without a colon after "Lưu", so the colon-stripping
        /// regex used for HD05 recipients leaves it unchanged.
        /// </summary>
        private static string _customRecipients_HD05 = "Nơi nhận:\r- Ban Thường vụ Đảng ủy cấp trên (để b/c);\r- Các chi bộ trực thuộc;\r- Lưu VP ĐU.";

        // Cached font sizes for NĐ30 and QĐ 225
        private static float _fontSize_ND30_QuocHieu = 12.0f;
        private static float _fontSize_ND30_TieuNgu = 13.0f;
        private static float _fontSize_ND30_ParentAgency = 12.0f;
        private static float _fontSize_ND30_AgencyName = 12.0f;
        private static float _fontSize_ND30_Code = 13.0f;
        private static float _fontSize_ND30_LocationDate = 13.0f;
        private static float _fontSize_ND30_Subject = 12.0f;
        private static float _fontSize_ND30_Body = 14.0f;
        private static float _fontSize_ND30_RecTitle = 12.0f;
        private static float _fontSize_ND30_RecContent = 11.0f;
        private static float _fontSize_ND30_SignerTitle = 14.0f;
        private static float _fontSize_ND30_SignerName = 14.0f;
        private static float _fontSize_ND30_QuyetDinh = 14.0f;
        private static float _fontSize_ND30_QuyetDinhAgency = 14.0f;

        // Cached font sizes for HD05 Đảng
        private static float _fontSize_HD05_TieuDeDang = 15.0f;
        private static float _fontSize_HD05_ParentParty = 14.0f;
        private static float _fontSize_HD05_PartyAgency = 14.0f;
        private static float _fontSize_HD05_Code = 14.0f;
        private static float _fontSize_HD05_LocationDate = 14.0f;
        private static float _fontSize_HD05_Subject = 12.0f;
        private static float _fontSize_HD05_Body = 14.0f;
        private static float _fontSize_HD05_RecTitle = 14.0f;
        private static float _fontSize_HD05_RecContent = 12.0f;
        private static float _fontSize_HD05_SignerTitle = 14.0f;
        private static float _fontSize_HD05_SignerName = 14.0f;

        /// <summary>
        /// Pattern for the plain properties: the getter loads first, and the setter only changes
        /// the cache. The setter does not load first, so a value assigned before any getter has run
        /// is replaced by the stored value when the first getter triggers Load. Persisting a change
        /// needs SaveCustomSettings_ND30 or the generic wrapper.
        /// </summary>
        public static string CustomParentAgency_ND30 { get { EnsureLoaded(); return _customParentAgency_ND30; } set { _customParentAgency_ND30 = value; } }
        public static string CustomAgencyName_ND30 { get { EnsureLoaded(); return _customAgencyName_ND30; } set { _customAgencyName_ND30 = value; } }
        public static string CustomCodePrefix_ND30 { get { EnsureLoaded(); return _customCodePrefix_ND30; } set { _customCodePrefix_ND30 = value; } }
        public static string CustomSubject_ND30 { get { EnsureLoaded(); return _customSubject_ND30; } set { _customSubject_ND30 = value; } }
        public static string CustomLocation_ND30 { get { EnsureLoaded(); return _customLocation_ND30; } set { _customLocation_ND30 = value; } }

        public static string CustomSignerTitle_ND30 { get { EnsureLoaded(); return _customSignerTitle_ND30; } set { _customSignerTitle_ND30 = value; } }
        public static string CustomSignerName_ND30 { get { EnsureLoaded(); return _customSignerName_ND30; } set { _customSignerName_ND30 = value; } }
        public static string CustomRecipients_ND30 { get { EnsureLoaded(); return _customRecipients_ND30; } set { _customRecipients_ND30 = value; } }

        public static string CustomParentAgency_HD05 { get { EnsureLoaded(); return _customParentAgency_HD05; } set { _customParentAgency_HD05 = value; } }
        public static string CustomAgencyName_HD05 { get { EnsureLoaded(); return _customAgencyName_HD05; } set { _customAgencyName_HD05 = value; } }
        /// <summary>
        /// Both accessors turn a leading "Số:" (any case) into "Số" by dropping the three-character
        /// prefix and prepending "Số". For example, "Số: 12-CV/ĐU" becomes "Số 12-CV/ĐU".
        /// </summary>
        public static string CustomCodePrefix_HD05 
        { 
            get 
            { 
                EnsureLoaded(); 
                // The getter writes the rewritten text back into the cache, so the rewrite happens
                // once and then persists for the session. A null value passes through unchanged.
                if (_customCodePrefix_HD05 != null && _customCodePrefix_HD05.StartsWith("Số:", StringComparison.OrdinalIgnoreCase))
                {
                    _customCodePrefix_HD05 = "Số" + _customCodePrefix_HD05.Substring(3);
                }
                return _customCodePrefix_HD05; 
            } 
            set 
            { 
                // Applies the same rewrite on assignment. Any value not starting with the colon
                // form, including null, is stored as given.
                if (value != null && value.StartsWith("Số:", StringComparison.OrdinalIgnoreCase))
                {
                    _customCodePrefix_HD05 = "Số" + value.Substring(3);
                }
                else
                {
                    _customCodePrefix_HD05 = value;
                }
            } 
        }

        /// <summary>
        /// Font-size setters do not range-check. Values outside 6–36 pt last only until the next
        /// Load, which replaces them with defaults.
        /// </summary>
        public static float FontSize_ND30_QuocHieu { get { EnsureLoaded(); return _fontSize_ND30_QuocHieu; } set { _fontSize_ND30_QuocHieu = value; } }
        public static float FontSize_ND30_TieuNgu { get { EnsureLoaded(); return _fontSize_ND30_TieuNgu; } set { _fontSize_ND30_TieuNgu = value; } }
        public static float FontSize_ND30_ParentAgency { get { EnsureLoaded(); return _fontSize_ND30_ParentAgency; } set { _fontSize_ND30_ParentAgency = value; } }
        public static float FontSize_ND30_AgencyName { get { EnsureLoaded(); return _fontSize_ND30_AgencyName; } set { _fontSize_ND30_AgencyName = value; } }
        public static float FontSize_ND30_Code { get { EnsureLoaded(); return _fontSize_ND30_Code; } set { _fontSize_ND30_Code = value; } }
        public static float FontSize_ND30_LocationDate { get { EnsureLoaded(); return _fontSize_ND30_LocationDate; } set { _fontSize_ND30_LocationDate = value; } }
        public static float FontSize_ND30_Subject { get { EnsureLoaded(); return _fontSize_ND30_Subject; } set { _fontSize_ND30_Subject = value; } }
        public static float FontSize_ND30_Body { get { EnsureLoaded(); return _fontSize_ND30_Body; } set { _fontSize_ND30_Body = value; } }
        public static float FontSize_ND30_RecTitle { get { EnsureLoaded(); return _fontSize_ND30_RecTitle; } set { _fontSize_ND30_RecTitle = value; } }
        public static float FontSize_ND30_RecContent { get { EnsureLoaded(); return _fontSize_ND30_RecContent; } set { _fontSize_ND30_RecContent = value; } }
        public static float FontSize_ND30_SignerTitle { get { EnsureLoaded(); return _fontSize_ND30_SignerTitle; } set { _fontSize_ND30_SignerTitle = value; } }
        public static float FontSize_ND30_SignerName { get { EnsureLoaded(); return _fontSize_ND30_SignerName; } set { _fontSize_ND30_SignerName = value; } }
        public static float FontSize_ND30_QuyetDinh { get { EnsureLoaded(); return _fontSize_ND30_QuyetDinh; } set { _fontSize_ND30_QuyetDinh = value; } }
        public static float FontSize_ND30_QuyetDinhAgency { get { EnsureLoaded(); return _fontSize_ND30_QuyetDinhAgency; } set { _fontSize_ND30_QuyetDinhAgency = value; } }

        public static float FontSize_HD05_TieuDeDang { get { EnsureLoaded(); return _fontSize_HD05_TieuDeDang; } set { _fontSize_HD05_TieuDeDang = value; } }
        public static float FontSize_HD05_ParentParty { get { EnsureLoaded(); return _fontSize_HD05_ParentParty; } set { _fontSize_HD05_ParentParty = value; } }
        public static float FontSize_HD05_PartyAgency { get { EnsureLoaded(); return _fontSize_HD05_PartyAgency; } set { _fontSize_HD05_PartyAgency = value; } }
        public static float FontSize_HD05_Code { get { EnsureLoaded(); return _fontSize_HD05_Code; } set { _fontSize_HD05_Code = value; } }
        public static float FontSize_HD05_LocationDate { get { EnsureLoaded(); return _fontSize_HD05_LocationDate; } set { _fontSize_HD05_LocationDate = value; } }
        public static float FontSize_HD05_Subject { get { EnsureLoaded(); return _fontSize_HD05_Subject; } set { _fontSize_HD05_Subject = value; } }
        public static float FontSize_HD05_Body { get { EnsureLoaded(); return _fontSize_HD05_Body; } set { _fontSize_HD05_Body = value; } }
        public static float FontSize_HD05_RecTitle { get { EnsureLoaded(); return _fontSize_HD05_RecTitle; } set { _fontSize_HD05_RecTitle = value; } }
        public static float FontSize_HD05_RecContent { get { EnsureLoaded(); return _fontSize_HD05_RecContent; } set { _fontSize_HD05_RecContent = value; } }
        public static float FontSize_HD05_SignerTitle { get { EnsureLoaded(); return _fontSize_HD05_SignerTitle; } set { _fontSize_HD05_SignerTitle = value; } }
        public static float FontSize_HD05_SignerName { get { EnsureLoaded(); return _fontSize_HD05_SignerName; } set { _fontSize_HD05_SignerName = value; } }
        /// <summary>
        /// These aliases delegate to the main HD05 properties, so they load first and share the
        /// same backing fields.
        /// </summary>
        public static float FontSize_HD05_PartySignerTitle { get { return FontSize_HD05_SignerTitle; } set { FontSize_HD05_SignerTitle = value; } }
        public static float FontSize_HD05_PartySignerName { get { return FontSize_HD05_SignerName; } set { FontSize_HD05_SignerName = value; } }
        public static float FontSize_HD05_PartyRecTitle { get { return FontSize_HD05_RecTitle; } set { FontSize_HD05_RecTitle = value; } }
        public static float FontSize_HD05_PartyRecContent { get { return FontSize_HD05_RecContent; } set { FontSize_HD05_RecContent = value; } }

        public static string CustomSubject_HD05 { get { EnsureLoaded(); return _customSubject_HD05; } set { _customSubject_HD05 = value; } }
        public static string CustomLocation_HD05 { get { EnsureLoaded(); return _customLocation_HD05; } set { _customLocation_HD05 = value; } }

        public static string CustomSignerTitle_HD05 { get { EnsureLoaded(); return _customSignerTitle_HD05; } set { _customSignerTitle_HD05 = value; } }
        public static string CustomSignerName_HD05 { get { EnsureLoaded(); return _customSignerName_HD05; } set { _customSignerName_HD05 = value; } }
        /// <summary>
        /// Recipients for HD05 have "Lưu", any spaces, a colon and any spaces replaced by "Lưu "
        /// followed by one space. For example, "- Lưu: VP ĐU." becomes "- Lưu VP ĐU.".
        /// </summary>
        public static string CustomRecipients_HD05
        {
            get
            {
                EnsureLoaded();
                // The getter runs the regex only when the exact text "Lưu:" is present, so "Lưu :
                // VP" with a space before the colon is left as it is here. The setter and Load
                // rewrite it regardless.
                if (!string.IsNullOrEmpty(_customRecipients_HD05) && _customRecipients_HD05.Contains("Lưu:"))
                {
                    _customRecipients_HD05 = System.Text.RegularExpressions.Regex.Replace(_customRecipients_HD05, @"\bLưu\s*:\s*", "Lưu ");
                }
                return _customRecipients_HD05;
            }
            set
            {
                // Null or empty input is stored unchanged, so this field can hold null after a
                // set; SaveCustomSettings_HD05 would turn that into an empty string.
                if (!string.IsNullOrEmpty(value))
                {
                    _customRecipients_HD05 = System.Text.RegularExpressions.Regex.Replace(value, @"\bLưu\s*:\s*", "Lưu ");
                }
                else
                {
                    _customRecipients_HD05 = value;
                }
            }
        }

        // Context synchronized bindings (dynamically route active properties to matching standard)
        public static string CustomParentAgency { get { EnsureLoaded(); return IsDangStandard ? _customParentAgency_HD05 : _customParentAgency_ND30; } set { if (IsDangStandard) _customParentAgency_HD05 = value; else _customParentAgency_ND30 = value; } }
        public static string CustomAgencyName { get { EnsureLoaded(); return IsDangStandard ? _customAgencyName_HD05 : _customAgencyName_ND30; } set { if (IsDangStandard) _customAgencyName_HD05 = value; else _customAgencyName_ND30 = value; } }
        public static string CustomCodePrefix { get { EnsureLoaded(); return IsDangStandard ? _customCodePrefix_HD05 : _customCodePrefix_ND30; } set { if (IsDangStandard) _customCodePrefix_HD05 = value; else _customCodePrefix_ND30 = value; } }
        public static string CustomSubject { get { EnsureLoaded(); return IsDangStandard ? _customSubject_HD05 : _customSubject_ND30; } set { if (IsDangStandard) _customSubject_HD05 = value; else _customSubject_ND30 = value; } }
        public static string CustomLocation { get { EnsureLoaded(); return IsDangStandard ? _customLocation_HD05 : _customLocation_ND30; } set { if (IsDangStandard) _customLocation_HD05 = value; else _customLocation_ND30 = value; } }
        public static string CustomSignerTitle { get { EnsureLoaded(); return IsDangStandard ? _customSignerTitle_HD05 : _customSignerTitle_ND30; } set { if (IsDangStandard) _customSignerTitle_HD05 = value; else _customSignerTitle_ND30 = value; } }
        public static string CustomSignerName { get { EnsureLoaded(); return IsDangStandard ? _customSignerName_HD05 : _customSignerName_ND30; } set { if (IsDangStandard) _customSignerName_HD05 = value; else _customSignerName_ND30 = value; } }
        public static string CustomRecipients { get { EnsureLoaded(); return IsDangStandard ? _customRecipients_HD05 : _customRecipients_ND30; } set { if (IsDangStandard) _customRecipients_HD05 = value; else _customRecipients_ND30 = value; } }

        /// <summary>
        /// The setter changes only the cache. SavePageNumberFontSize persists the value, and Save
        /// also rewrites it from the cache.
        /// </summary>
        public static float PageNumberFontSize { get { EnsureLoaded(); return _pageNumberFontSize; } set { _pageNumberFontSize = value; } }

        /// <summary>
        /// The setter changes only the cache. The value is persisted by SaveDuongKeSettings or,
        /// from the cache, by Save.
        /// </summary>
        public static bool KiemTraDuongKe
        {
            get { EnsureLoaded(); return _kiemTraDuongKe; }
            set { _kiemTraDuongKe = value; }
        }

        /// <summary>
        /// Assignment accepts any int. Load keeps a stored value only from 0 to 100, so anything
        /// outside that range reverts on the next load.
        /// </summary>
        public static int DuongKeSaiSoPercent
        {
            get { EnsureLoaded(); return _duongKeSaiSoPercent; }
            set { _duongKeSaiSoPercent = value; }
        }

        /// <summary>
        /// Thể thức đang áp dụng: Nghị định 30/2020/NĐ-CP hoặc Hướng dẫn 05-HD/VPTW (Văn bản Đảng).
        /// </summary>
        public static RuleStandard CurrentStandard
        {
            get { EnsureLoaded(); return _standard; }
            // Unlike the other setters, this one writes the new standard to the registry at once
            // through SaveStandard.
            set { _standard = value; SaveStandard(value); }
        }

        public static bool IsDangStandard
        {
            // Going through CurrentStandard means this check also triggers the first Load.
            get { return CurrentStandard == RuleStandard.HD05_Dang; }
        }

        public static string StandardDisplayName
        {
            get
            {
                // Only the HD05 value gets the party text; every other enum value shows the ND30
                // name.
                return CurrentStandard == RuleStandard.HD05_Dang
                    ? "Hướng dẫn số 05-HD/VPTW ngày 27/5/2026 (Đảng)"
                    : "Nghị định 30/2020/NĐ-CP";
            }
        }

        public static float TopMarginCm
        {
            // Under HD05 the stored margin is ignored and the minimum constant is returned. The
            // setter still updates the ND30 cache, which shows again after switching back.
            get { EnsureLoaded(); return IsDangStandard ? TOP_MIN : _topCm; } // HD05 → strict NĐ30 enforced = 2.0 cm
            set { _topCm = value; }
        }

        public static float BottomMarginCm
        {
            get { EnsureLoaded(); return IsDangStandard ? BOTTOM_MIN : _bottomCm; } // HD05 → strict NĐ30 enforced = 2.0 cm
            set { _bottomCm = value; }
        }

        public static float LeftMarginCm
        {
            // The left minimum is 3.0 cm, so with the ND30 default an HD05 document gets the same
            // left margin.
            get { EnsureLoaded(); return IsDangStandard ? LEFT_MIN : _leftCm; } // HD05 → strict NĐ30 enforced = 3.0 cm (DALNELOR policy)
            set { _leftCm = value; }
        }

        public static float RightMarginCm
        {
            // Under HD05 this returns 1.5 cm, while the ND30 default right margin is 2.0 cm, so
            // the two standards differ only on this side by default.
            get { EnsureLoaded(); return IsDangStandard ? RIGHT_MIN : _rightCm; } // HD05 right margin = 1.5 cm (see MIN/MAX constants below)
            set { _rightCm = value; }
        }

        public static bool UseCustomMargins
        {
            // Returning false under HD05 does not change the stored flag. Switching back to ND30
            // restores the cached choice.
            get { EnsureLoaded(); return IsDangStandard ? false : _useCustomMargins; } // HD05 → force auto-apply (skip PAGE_MARGIN dialog)
            set { _useCustomMargins = value; }
        }

        /// <summary>
        /// Derived from the cm getters, so these also follow the HD05 override. For example, a left
        /// margin of 3.0 cm gives 30 mm and about 85.04 pt.
        /// </summary>
        public static float TopMarginMm => TopMarginCm * 10f;
        public static float BottomMarginMm => BottomMarginCm * 10f;
        public static float LeftMarginMm => LeftMarginCm * 10f;
        public static float RightMarginMm => RightMarginCm * 10f;

        /// <summary>
        /// Points per millimetre, equal to 72 points per inch divided by 25.4 mm per inch.
        /// </summary>
        public const float MM_TO_PT = 2.83465f;
        public static float TopMarginPt => TopMarginMm * MM_TO_PT;
        public static float BottomMarginPt => BottomMarginMm * MM_TO_PT;
        public static float LeftMarginPt => LeftMarginMm * MM_TO_PT;
        public static float RightMarginPt => RightMarginMm * MM_TO_PT;

        // NĐ30 Margin Limits (cm)
        public const float TOP_MIN = 2.0f;
        public const float TOP_MAX = 2.5f;
        public const float BOTTOM_MIN = 2.0f;
        public const float BOTTOM_MAX = 2.5f;
        public const float LEFT_MIN = 3.0f;
        public const float LEFT_MAX = 3.5f;
        public const float RIGHT_MIN = 1.5f;
        public const float RIGHT_MAX = 2.0f;

        // Default values (cm) — theo Nghị định 30/2020/NĐ-CP
        public const float DEFAULT_TOP = 2.0f;
        public const float DEFAULT_BOTTOM = 2.0f;
        public const float DEFAULT_LEFT = 3.0f;
        public const float DEFAULT_RIGHT = 2.0f;

        // Default margin values (cm) for HD05 Dang
        public const float DANG_DEFAULT_TOP = 2.0f;
        public const float DANG_DEFAULT_BOTTOM = 2.0f;
        public const float DANG_DEFAULT_LEFT = 3.0f;
        public const float DANG_DEFAULT_RIGHT = 1.5f;

        /// <summary>
        /// A null assignment becomes an empty string, so the keyword-set builder sees no tokens
        /// instead of failing.
        /// </summary>
        public static string CustomItalicKeywords
        {
            get { EnsureLoaded(); return _customItalicKeywords; }
            set { _customItalicKeywords = value ?? ""; }
        }

        public static string CustomBoldKeywords
        {
            get { EnsureLoaded(); return _customBoldKeywords; }
            set { _customBoldKeywords = value ?? ""; }
        }

        public static bool AllowCustomKeywordsInContent
        {
            get { EnsureLoaded(); return _allowCustomKeywordsInContent; }
            set { _allowCustomKeywordsInContent = value; }
        }

        /// <summary>
        /// Builds a new case-insensitive set on each call from the cached list, after loading. For
        /// example, "NPC; npc,HANOI\r\n" yields two entries, because "npc" matches "NPC" and is not
        /// added again.
        /// </summary>
        public static HashSet<string> GetItalicKeywordSet()
        {
            EnsureLoaded();
            HashSet<string> keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            string str = _customItalicKeywords;
            if (!string.IsNullOrEmpty(str))
            {
                // RemoveEmptyEntries drops tokens between adjacent separators. Tokens made only of
                // spaces survive the split and are removed by the trim-and-check below.
                string[] tokens = str.Split(new char[] { ';', ',', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string token in tokens)
                {
                    string trimmed = token.Trim();
                    if (!string.IsNullOrEmpty(trimmed))
                    {
                        keywords.Add(trimmed);
                    }
                }
            }
            return keywords;
        }

        /// <summary>
        /// Same splitting and trimming rules as the italic set, applied to the bold list.
        /// </summary>
        public static HashSet<string> GetBoldKeywordSet()
        {
            EnsureLoaded();
            HashSet<string> keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            string str = _customBoldKeywords;
            if (!string.IsNullOrEmpty(str))
            {
                string[] tokens = str.Split(new char[] { ';', ',', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string token in tokens)
                {
                    string trimmed = token.Trim();
                    if (!string.IsNullOrEmpty(trimmed))
                    {
                        keywords.Add(trimmed);
                    }
                }
            }
            return keywords;
        }

        /// <summary>
        /// Updates the cache first and then writes all three values. If the registry write fails,
        /// the error is swallowed and the cache keeps the new values for this session only. The
        /// flag is stored as a DWord of 1 or 0, which Load reads back as nonzero for true.
        /// </summary>
        public static void SaveCustomKeywords(string italicWords, string boldWords, bool allowCustom)
        {
            _customItalicKeywords = italicWords ?? "";
            _customBoldKeywords = boldWords ?? "";
            _allowCustomKeywordsInContent = allowCustom;
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(REG_KEY))
                {
                    if (key != null)
                    {
                        key.SetValue("CustomItalicKeywords", _customItalicKeywords);
                        key.SetValue("CustomBoldKeywords", _customBoldKeywords);
                        key.SetValue("AllowCustomKeywordsInContent", _allowCustomKeywordsInContent ? 1 : 0, RegistryValueKind.DWord);
                    }
                }
            }
            catch {}
        }

        /// <summary>
        /// With force false this loads at most once. With force true it reloads every time and
        /// discards any cached edits that were not saved.
        /// </summary>
        public static void EnsureLoaded(bool force = false)
        {
            if (!_loaded || force)
            {
                // Clearing the flag before Load matters because Load's finally block is what sets
                // it back to true.
                _loaded = false;
                Load();
            }
        }

        /// <summary>
        /// Behaves the same as EnsureLoaded(true).
        /// </summary>
        public static void Reload()
        {
            _loaded = false;
            Load();
        }

        /// <summary>
        /// Reads every setting from the registry key into the cache. A missing key, or any
        /// exception inside, leaves the values not yet read as they were. The flag is marked loaded
        /// in every case, so a failed read is not retried until something forces it.
        /// </summary>
        public static void Load()
        {
            try
            {
                try
                {
                // OpenSubKey returns null when the key does not exist, and in that case nothing is
                // read.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(REG_KEY))
                {
                    if (key != null)
                    {
                        // Save stores margins as strings. A margin stored as another registry kind
                        // becomes null here and takes its default.
                        var valTop = key.GetValue("MarginTop_cm") as string;
                        var valBottom = key.GetValue("MarginBottom_cm") as string;
                        var valLeft = key.GetValue("MarginLeft_cm") as string;
                        var valRight = key.GetValue("MarginRight_cm") as string;
                        var valCustom = key.GetValue("UseCustomMargins");

                        // Normalises a comma decimal separator, parses with the invariant culture
                        // and keeps the result only inside the inclusive range. For example, "2,5"
                        // for the top margin becomes 2.5 and is kept, while "2.6" or "abc" gives
                        // DEFAULT_TOP, 2.0.
                        Func<string, float, float, float, float> parseValue = (sVal, min, max, defVal) =>
                        {
                            if (string.IsNullOrEmpty(sVal)) return defVal;
                            sVal = sVal.Trim().Replace(',', '.');
                            if (float.TryParse(sVal, NumberStyles.Float, CultureInfo.InvariantCulture, out float fv))
                            {
                                if (fv >= min && fv <= max) return fv;
                            }
                            return defVal;
                        };

                        _topCm = parseValue(valTop, TOP_MIN, TOP_MAX, DEFAULT_TOP);
                        _bottomCm = parseValue(valBottom, BOTTOM_MIN, BOTTOM_MAX, DEFAULT_BOTTOM);
                        _leftCm = parseValue(valLeft, LEFT_MIN, LEFT_MAX, DEFAULT_LEFT);
                        _rightCm = parseValue(valRight, RIGHT_MIN, RIGHT_MAX, DEFAULT_RIGHT);

                        // Convert.ToInt32 can throw on a value it cannot convert. The outer catch
                        // then ends loading, so the settings after this point keep their earlier
                        // values.
                        if (valCustom != null) _useCustomMargins = Convert.ToInt32(valCustom) != 0;

                        // A stored 1 selects HD05, and any other integer or a failed conversion
                        // selects ND30. When the value is missing, the standard already cached is
                        // kept.
                        object valStd = key.GetValue("RuleStandard");
                        if (valStd != null)
                        {
                            try
                            {
                                int iStd = Convert.ToInt32(valStd);
                                _standard = (iStd == 1) ? RuleStandard.HD05_Dang : RuleStandard.ND30;
                            }
                            catch { _standard = RuleStandard.ND30; }
                        }

                        object valCheck = key.GetValue("KiemTraDuongKe");
                        // Any nonzero stored number turns the check on, and zero turns it off.
                        if (valCheck != null) _kiemTraDuongKe = Convert.ToInt32(valCheck) != 0;

                        object valPercent = key.GetValue("DuongKeSaiSoPercent");
                        if (valPercent != null)
                        {
                            // The value is parsed from its string form, so both DWord and string
                            // storage work. Numbers outside 0..100 are ignored.
                            if (int.TryParse(valPercent.ToString(), out int iPct) && iPct >= 0 && iPct <= 100)
                            {
                                _duongKeSaiSoPercent = iPct;
                            }
                        }

                        object valPageFontSize = key.GetValue("PageNumberFontSize_pt");
                        if (valPageFontSize != null)
                        {
                            // Save stores this as invariant-culture text with one decimal. The
                            // 8–30 pt check then decides whether to keep it.
                            if (float.TryParse(valPageFontSize.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out float fv))
                            {
                                if (fv >= 8.0f && fv <= 30.0f) _pageNumberFontSize = fv;
                            }
                        }

                        // Each ND30 text field prefers the _ND30 name and falls back to the same
                        // name without the suffix. SaveCustomSettings_ND30 writes both, so the two
                        // normally agree.
                        object valParentND30 = key.GetValue("CustomParentAgency_ND30") ?? key.GetValue("CustomParentAgency");
                        if (valParentND30 != null) _customParentAgency_ND30 = valParentND30.ToString();

                        object valAgencyND30 = key.GetValue("CustomAgencyName_ND30") ?? key.GetValue("CustomAgencyName");
                        if (valAgencyND30 != null) _customAgencyName_ND30 = valAgencyND30.ToString();

                        object valCodeND30 = key.GetValue("CustomCodePrefix_ND30") ?? key.GetValue("CustomCodePrefix");
                        if (valCodeND30 != null) _customCodePrefix_ND30 = valCodeND30.ToString();

                        object valSubjND30 = key.GetValue("CustomSubject_ND30") ?? key.GetValue("CustomSubject");
                        if (valSubjND30 != null) _customSubject_ND30 = valSubjND30.ToString();

                        object valLocND30 = key.GetValue("CustomLocation_ND30") ?? key.GetValue("CustomLocation");
                        if (valLocND30 != null) _customLocation_ND30 = valLocND30.ToString();

                        object valSigTitleND30 = key.GetValue("CustomSignerTitle_ND30") ?? key.GetValue("CustomSignerTitle");
                        if (valSigTitleND30 != null) _customSignerTitle_ND30 = valSigTitleND30.ToString();

                        object valSigNameND30 = key.GetValue("CustomSignerName_ND30") ?? key.GetValue("CustomSignerName");
                        // One specific stored signer name, or an empty one, is replaced by the
                        // default placeholder name. The same rule is applied to the HD05 signer
                        // name below.
                        if (valSigNameND30 != null) 
                        {
                            string sName = valSigNameND30.ToString();
                            if (sName == "Lê Thị Bích" || string.IsNullOrEmpty(sName)) sName = "Đào Văn A";
                            _customSignerName_ND30 = sName;
                        }

                        object valRecND30 = key.GetValue("CustomRecipients_ND30") ?? key.GetValue("CustomRecipients");
                        if (valRecND30 != null) _customRecipients_ND30 = valRecND30.ToString();

                        object valParentD05 = key.GetValue("CustomParentAgency_HD05");
                        if (valParentD05 != null) _customParentAgency_HD05 = valParentD05.ToString();

                        object valAgencyD05 = key.GetValue("CustomAgencyName_HD05");
                        if (valAgencyD05 != null) _customAgencyName_HD05 = valAgencyD05.ToString();

                        // Unlike the other text fields, a missing HD05 number prefix resets the
                        // cache to its default instead of keeping the current value. A stored
                        // prefix has its leading "Số:" turned into "Số".
                        object valCodeD05 = key.GetValue("CustomCodePrefix_HD05");
                        if (valCodeD05 != null) 
                        {
                            string sCode = valCodeD05.ToString();
                            if (sCode.StartsWith("Số:", StringComparison.OrdinalIgnoreCase)) sCode = "Số" + sCode.Substring(3);
                            _customCodePrefix_HD05 = sCode; 
                        }
                        else _customCodePrefix_HD05 = "Số       -CV/ĐU";

                        object valSubjD05 = key.GetValue("CustomSubject_HD05");
                        if (valSubjD05 != null) _customSubject_HD05 = valSubjD05.ToString();

                        object valLocD05 = key.GetValue("CustomLocation_HD05");
                        if (valLocD05 != null) _customLocation_HD05 = valLocD05.ToString();

                        object valSigTitleD05 = key.GetValue("CustomSignerTitle_HD05");
                        if (valSigTitleD05 != null) _customSignerTitle_HD05 = valSigTitleD05.ToString();

                        object valSigNameD05 = key.GetValue("CustomSignerName_HD05");
                        if (valSigNameD05 != null) 
                        {
                            string sName = valSigNameD05.ToString();
                            if (sName == "Lê Thị Bích" || string.IsNullOrEmpty(sName)) sName = "Đào Văn A";
                            _customSignerName_HD05 = sName;
                        }

                        // Stored HD05 recipients always pass through the colon-stripping regex,
                        // whatever spacing surrounds the colon.
                        object valRecD05 = key.GetValue("CustomRecipients_HD05");
                        if (valRecD05 != null) 
                        {
                            string recVal = valRecD05.ToString();
                            _customRecipients_HD05 = System.Text.RegularExpressions.Regex.Replace(recVal, @"\bLưu\s*:\s*", "Lưu ");
                        }

                        // Reads one font size by its registry name and keeps it only from 6 to 36
                        // pt; a missing, unparsable or out-of-range value returns the given
                        // default. It captures the open key, so it is only called inside this
                        // using block.
                        Func<string, float, float> parseSize = (valName, defVal) =>
                        {
                            var value = key.GetValue(valName);
                            if (value != null)
                            {
                                if (float.TryParse(value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out float fv))
                                {
                                    if (fv >= 6f && fv <= 36f) return fv;
                                }
                            }
                            return defVal;
                        };

                        _fontSize_ND30_QuocHieu = parseSize("FontSize_ND30_QuocHieu", 12.0f);
                        _fontSize_ND30_TieuNgu = parseSize("FontSize_ND30_TieuNgu", 13.0f);
                        _fontSize_ND30_ParentAgency = parseSize("FontSize_ND30_ParentAgency", 12.0f);
                        _fontSize_ND30_AgencyName = parseSize("FontSize_ND30_AgencyName", 12.0f);
                        // Only the _v2 name is read here. SaveFontSizes_ND30 writes both this name
                        // and the one without the suffix.
                        _fontSize_ND30_Code = parseSize("FontSize_ND30_Code_v2", 13.0f);
                        _fontSize_ND30_LocationDate = parseSize("FontSize_ND30_LocationDate", 13.0f);
                        _fontSize_ND30_Subject = parseSize("FontSize_ND30_Subject", 12.0f);
                        _fontSize_ND30_Body = parseSize("FontSize_ND30_Body", 14.0f);
                        _fontSize_ND30_RecTitle = parseSize("FontSize_ND30_RecTitle", 12.0f);
                        _fontSize_ND30_RecContent = parseSize("FontSize_ND30_RecContent", 11.0f);
                        _fontSize_ND30_SignerTitle = parseSize("FontSize_ND30_SignerTitle", 14.0f);
                        _fontSize_ND30_SignerName = parseSize("FontSize_ND30_SignerName", 14.0f);
                        _fontSize_ND30_QuyetDinh = parseSize("FontSize_ND30_QuyetDinh", 14.0f);
                        _fontSize_ND30_QuyetDinhAgency = parseSize("FontSize_ND30_QuyetDinhAgency", 14.0f);

                        _fontSize_HD05_TieuDeDang = parseSize("FontSize_HD05_TieuDeDang", 15.0f);
                        _fontSize_HD05_ParentParty = parseSize("FontSize_HD05_ParentParty", 14.0f);
                        _fontSize_HD05_PartyAgency = parseSize("FontSize_HD05_PartyAgency", 14.0f);
                        _fontSize_HD05_Code = parseSize("FontSize_HD05_Code", 14.0f);
                        _fontSize_HD05_LocationDate = parseSize("FontSize_HD05_LocationDate", 14.0f);
                        _fontSize_HD05_Subject = parseSize("FontSize_HD05_Subject", 12.0f);
                        _fontSize_HD05_Body = parseSize("FontSize_HD05_Body", 14.0f);
                        _fontSize_HD05_RecTitle = parseSize("FontSize_HD05_RecTitle", 14.0f);
                        _fontSize_HD05_RecContent = parseSize("FontSize_HD05_RecContent", 12.0f);
                        _fontSize_HD05_SignerTitle = parseSize("FontSize_HD05_SignerTitle", 14.0f);
                        _fontSize_HD05_SignerName = parseSize("FontSize_HD05_SignerName", 14.0f);

                        // Keyword lists are taken as stored, even when empty. Splitting happens
                        // later in the keyword-set builders.
                        object valItalic = key.GetValue("CustomItalicKeywords");
                        if (valItalic != null) _customItalicKeywords = valItalic.ToString();

                        object valBold = key.GetValue("CustomBoldKeywords");
                        if (valBold != null) _customBoldKeywords = valBold.ToString();

                        object valAllowCustom = key.GetValue("AllowCustomKeywordsInContent");
                        if (valAllowCustom != null) _allowCustomKeywordsInContent = Convert.ToInt32(valAllowCustom) != 0;
                    }
                }
            }
            catch {}
            }
            finally
            {
                _loaded = true; // Xảy ra ngay cả khi lỗi hoặc không tìm thấy Registry Key
            }
        }

        /// <summary>
        /// Null arguments are stored as empty strings. Each value is written under both the _ND30
        /// name and the unsuffixed name that Load falls back to. Registry failures are swallowed,
        /// leaving the cache updated but not persisted.
        /// </summary>
        public static void SaveCustomSettings_ND30(string parent, string agency, string code, string subject, string location, string sigTitle, string sigName, string recipients)
        {
            _customParentAgency_ND30 = parent ?? "";
            _customAgencyName_ND30 = agency ?? "";
            _customCodePrefix_ND30 = code ?? "";
            _customSubject_ND30 = subject ?? "";
            _customLocation_ND30 = location ?? "";
            _customSignerTitle_ND30 = sigTitle ?? "";
            _customSignerName_ND30 = sigName ?? "";
            _customRecipients_ND30 = recipients ?? "";

            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(REG_KEY))
                {
                    if (key != null)
                    {
                        key.SetValue("CustomParentAgency_ND30", _customParentAgency_ND30);
                        key.SetValue("CustomAgencyName_ND30", _customAgencyName_ND30);
                        key.SetValue("CustomCodePrefix_ND30", _customCodePrefix_ND30);
                        key.SetValue("CustomSubject_ND30", _customSubject_ND30);
                        key.SetValue("CustomLocation_ND30", _customLocation_ND30);
                        key.SetValue("CustomSignerTitle_ND30", _customSignerTitle_ND30);
                        key.SetValue("CustomSignerName_ND30", _customSignerName_ND30);
                        key.SetValue("CustomRecipients_ND30", _customRecipients_ND30);

                        // Keeps the unsuffixed names in step with the _ND30 ones. Load reads these
                        // only when the suffixed name is missing.
                        key.SetValue("CustomParentAgency", _customParentAgency_ND30);
                        key.SetValue("CustomAgencyName", _customAgencyName_ND30);
                        key.SetValue("CustomCodePrefix", _customCodePrefix_ND30);
                        key.SetValue("CustomSubject", _customSubject_ND30);
                        key.SetValue("CustomLocation", _customLocation_ND30);
                        key.SetValue("CustomSignerTitle", _customSignerTitle_ND30);
                        key.SetValue("CustomSignerName", _customSignerName_ND30);
                        key.SetValue("CustomRecipients", _customRecipients_ND30);
                    }
                }
            }
            catch {}
        }

        /// <summary>
        /// Only the recipients are normalised here, with "Lưu:" rewritten and empty or null stored
        /// as an empty string. The number prefix is stored as given, and its colon form is stripped
        /// later by the property getter or by Load.
        /// </summary>
        public static void SaveCustomSettings_HD05(string parent, string agency, string code, string subject, string location, string sigTitle, string sigName, string recipients)
        {
            _customParentAgency_HD05 = parent ?? "";
            _customAgencyName_HD05 = agency ?? "";
            _customCodePrefix_HD05 = code ?? "";
            _customSubject_HD05 = subject ?? "";
            _customLocation_HD05 = location ?? "";
            _customSignerTitle_HD05 = sigTitle ?? "";
            _customSignerName_HD05 = sigName ?? "";
            if (!string.IsNullOrEmpty(recipients))
            {
                _customRecipients_HD05 = System.Text.RegularExpressions.Regex.Replace(recipients, @"\bLưu\s*:\s*", "Lưu ");
            }
            else
            {
                _customRecipients_HD05 = "";
            }

            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(REG_KEY))
                {
                    if (key != null)
                    {
                        key.SetValue("CustomParentAgency_HD05", _customParentAgency_HD05);
                        key.SetValue("CustomAgencyName_HD05", _customAgencyName_HD05);
                        key.SetValue("CustomCodePrefix_HD05", _customCodePrefix_HD05);
                        key.SetValue("CustomSubject_HD05", _customSubject_HD05);
                        key.SetValue("CustomLocation_HD05", _customLocation_HD05);
                        key.SetValue("CustomSignerTitle_HD05", _customSignerTitle_HD05);
                        key.SetValue("CustomSignerName_HD05", _customSignerName_HD05);
                        key.SetValue("CustomRecipients_HD05", _customRecipients_HD05);
                    }
                }
            }
            catch {}
        }

        // Wrapper to preserve generic SaveCustomSettings (saves to currently active standard)
        public static void SaveCustomSettings(string parent, string agency, string code, string subject, string location, string sigTitle, string sigName, string recipients)
        {
            // IsDangStandard loads first, so the arguments go to the field set of the standard
            // currently in effect.
            if (IsDangStandard) SaveCustomSettings_HD05(parent, agency, code, subject, location, sigTitle, sigName, recipients);
            else SaveCustomSettings_ND30(parent, agency, code, subject, location, sigTitle, sigName, recipients);
        }

        /// <summary>
        /// Nothing is range-checked here. Each size is written as invariant text with one decimal,
        /// so 13.04 is stored as "13.0", and a size outside 6–36 pt is replaced by its default on
        /// the next Load. The last two parameters default to 14 pt.
        /// </summary>
        public static void SaveFontSizes_ND30(float qh, float tn, float parent, float agency, float code, float locDate, float subj, float body, float recTitle, float recContent, float sigTitle, float sigName, float qd = 14.0f, float qdAgency = 14.0f)
        {
            _fontSize_ND30_QuocHieu = qh;
            _fontSize_ND30_TieuNgu = tn;
            _fontSize_ND30_ParentAgency = parent;
            _fontSize_ND30_AgencyName = agency;
            _fontSize_ND30_Code = code;
            _fontSize_ND30_LocationDate = locDate;
            _fontSize_ND30_Subject = subj;
            _fontSize_ND30_Body = body;
            _fontSize_ND30_RecTitle = recTitle;
            _fontSize_ND30_RecContent = recContent;
            _fontSize_ND30_SignerTitle = sigTitle;
            _fontSize_ND30_SignerName = sigName;
            _fontSize_ND30_QuyetDinh = qd;
            _fontSize_ND30_QuyetDinhAgency = qdAgency;

            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(REG_KEY))
                {
                    if (key != null)
                    {
                        key.SetValue("FontSize_ND30_QuocHieu", qh.ToString("F1", CultureInfo.InvariantCulture));
                        key.SetValue("FontSize_ND30_TieuNgu", tn.ToString("F1", CultureInfo.InvariantCulture));
                        key.SetValue("FontSize_ND30_ParentAgency", parent.ToString("F1", CultureInfo.InvariantCulture));
                        key.SetValue("FontSize_ND30_AgencyName", agency.ToString("F1", CultureInfo.InvariantCulture));
                        key.SetValue("FontSize_ND30_Code", code.ToString("F1", CultureInfo.InvariantCulture));
                        // The code size is written under two names, and Load reads only the _v2
                        // name.
                        key.SetValue("FontSize_ND30_Code_v2", code.ToString("F1", CultureInfo.InvariantCulture));
                        key.SetValue("FontSize_ND30_LocationDate", locDate.ToString("F1", CultureInfo.InvariantCulture));
                        key.SetValue("FontSize_ND30_Subject", subj.ToString("F1", CultureInfo.InvariantCulture));
                        key.SetValue("FontSize_ND30_Body", body.ToString("F1", CultureInfo.InvariantCulture));
                        key.SetValue("FontSize_ND30_RecTitle", recTitle.ToString("F1", CultureInfo.InvariantCulture));
                        key.SetValue("FontSize_ND30_RecContent", recContent.ToString("F1", CultureInfo.InvariantCulture));
                        key.SetValue("FontSize_ND30_SignerTitle", sigTitle.ToString("F1", CultureInfo.InvariantCulture));
                        key.SetValue("FontSize_ND30_SignerName", sigName.ToString("F1", CultureInfo.InvariantCulture));
                        key.SetValue("FontSize_ND30_QuyetDinh", qd.ToString("F1", CultureInfo.InvariantCulture));
                        key.SetValue("FontSize_ND30_QuyetDinhAgency", qdAgency.ToString("F1", CultureInfo.InvariantCulture));
                    }
                }
            }
            catch {}
        }

        /// <summary>
        /// Same storage rules as the ND30 version: no range check, one-decimal invariant text, and
        /// errors swallowed.
        /// </summary>
        public static void SaveFontSizes_HD05(float tieuDe, float parent, float partyAgency, float code, float locDate, float subj, float body, float recTitle, float recContent, float sigTitle, float sigName)
        {
            _fontSize_HD05_TieuDeDang = tieuDe;
            _fontSize_HD05_ParentParty = parent;
            _fontSize_HD05_PartyAgency = partyAgency;
            _fontSize_HD05_Code = code;
            _fontSize_HD05_LocationDate = locDate;
            _fontSize_HD05_Subject = subj;
            _fontSize_HD05_Body = body;
            _fontSize_HD05_RecTitle = recTitle;
            _fontSize_HD05_RecContent = recContent;
            _fontSize_HD05_SignerTitle = sigTitle;
            _fontSize_HD05_SignerName = sigName;

            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(REG_KEY))
                {
                    if (key != null)
                    {
                        key.SetValue("FontSize_HD05_TieuDeDang", tieuDe.ToString("F1", CultureInfo.InvariantCulture));
                        key.SetValue("FontSize_HD05_ParentParty", parent.ToString("F1", CultureInfo.InvariantCulture));
                        key.SetValue("FontSize_HD05_PartyAgency", partyAgency.ToString("F1", CultureInfo.InvariantCulture));
                        key.SetValue("FontSize_HD05_Code", code.ToString("F1", CultureInfo.InvariantCulture));
                        key.SetValue("FontSize_HD05_LocationDate", locDate.ToString("F1", CultureInfo.InvariantCulture));
                        key.SetValue("FontSize_HD05_Subject", subj.ToString("F1", CultureInfo.InvariantCulture));
                        key.SetValue("FontSize_HD05_Body", body.ToString("F1", CultureInfo.InvariantCulture));
                        key.SetValue("FontSize_HD05_RecTitle", recTitle.ToString("F1", CultureInfo.InvariantCulture));
                        key.SetValue("FontSize_HD05_RecContent", recContent.ToString("F1", CultureInfo.InvariantCulture));
                        key.SetValue("FontSize_HD05_SignerTitle", sigTitle.ToString("F1", CultureInfo.InvariantCulture));
                        key.SetValue("FontSize_HD05_SignerName", sigName.ToString("F1", CultureInfo.InvariantCulture));
                    }
                }
            }
            catch {}
        }

        public static void ResetFontSizes_ND30()
        {
            // The arguments match the ND30 field initialisers and the defaults passed to parseSize
            // in Load, so a reset and a fresh install agree.
            SaveFontSizes_ND30(12.0f, 13.0f, 12.0f, 12.0f, 13.0f, 13.0f, 12.0f, 14.0f, 12.0f, 11.0f, 14.0f, 14.0f, 14.0f, 14.0f);
        }

        public static void ResetFontSizes_HD05()
        {
            // The arguments match the HD05 field initialisers and Load defaults.
            SaveFontSizes_HD05(15.0f, 14.0f, 14.0f, 14.0f, 14.0f, 12.0f, 14.0f, 14.0f, 12.0f, 14.0f, 14.0f);
        }

        public static void SaveStandard()
        {
            // Persists whatever standard is cached without loading first.
            SaveStandard(_standard);
        }

        public static void SaveStandard(RuleStandard std)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(REG_KEY))
                {
                    if (key != null)
                    {
                        // Stored as the enum's integer value. Load maps a stored 1 back to HD05
                        // and every other number to ND30.
                        key.SetValue("RuleStandard", (int)std, RegistryValueKind.DWord);
                    }
                }
            }
            catch {}
        }

        /// <summary>
        /// The percentage is not range-checked here. Load later ignores a stored value outside
        /// 0..100, so such a value survives only for the current session.
        /// </summary>
        public static void SaveDuongKeSettings(bool kiemTra, int saiSo)
        {
            _kiemTraDuongKe = kiemTra;
            _duongKeSaiSoPercent = saiSo;
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(REG_KEY))
                {
                    if (key != null)
                    {
                        key.SetValue("KiemTraDuongKe", kiemTra ? 1 : 0, RegistryValueKind.DWord);
                        key.SetValue("DuongKeSaiSoPercent", saiSo, RegistryValueKind.DWord);
                    }
                }
            }
            catch {}
        }

        public static void SavePageNumberFontSize(float pt)
        {
            _pageNumberFontSize = pt;
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(REG_KEY))
                {
                    if (key != null)
                    {
                        // Written as invariant text with one decimal, and Load accepts it again
                        // only from 8 to 30 pt.
                        key.SetValue("PageNumberFontSize_pt", pt.ToString("F1", CultureInfo.InvariantCulture));
                    }
                }
            }
            catch {}
        }

        /// <summary>
        /// Validates first and returns false without touching the registry or cache when a margin
        /// is out of range. After a successful write it updates the cached margins and marks the
        /// cache loaded. Any registry exception returns false with a message and leaves the cache
        /// unchanged.
        /// </summary>
        public static bool Save(float top, float bottom, float left, float right, bool useCustom, out string errorMsg)
        {
            if (!ValidateMargins(top, bottom, left, right, out errorMsg))
            {
                return false;
            }

            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(REG_KEY))
                {
                    if (key != null)
                    {
                        // Margins are stored as one-decimal invariant strings, for example 2.5
                        // becomes "2.5", which matches the string form Load parses.
                        key.SetValue("MarginTop_cm", top.ToString("F1", CultureInfo.InvariantCulture));
                        key.SetValue("MarginBottom_cm", bottom.ToString("F1", CultureInfo.InvariantCulture));
                        key.SetValue("MarginLeft_cm", left.ToString("F1", CultureInfo.InvariantCulture));
                        key.SetValue("MarginRight_cm", right.ToString("F1", CultureInfo.InvariantCulture));
                        key.SetValue("UseCustomMargins", useCustom ? 1 : 0);
                        // Also rewrites the line-check settings and page-number size from whatever
                        // is cached at the moment.
                        key.SetValue("KiemTraDuongKe", _kiemTraDuongKe ? 1 : 0, RegistryValueKind.DWord);
                        key.SetValue("DuongKeSaiSoPercent", _duongKeSaiSoPercent, RegistryValueKind.DWord);
                        key.SetValue("PageNumberFontSize_pt", _pageNumberFontSize.ToString("F1", CultureInfo.InvariantCulture));
                    }
                }

                // Cập nhật ngay giá trị lề trong bộ nhớ
                _topCm = top;
                _bottomCm = bottom;
                _leftCm = left;
                _rightCm = right;
                _useCustomMargins = useCustom;
                // Marking the cache loaded stops a later getter from running Load and overwriting
                // the values just saved.
                _loaded = true;

                errorMsg = null;
                return true;
            }
            catch (Exception ex)
            {
                // The prefix text is the message returned to the caller, followed by the
                // exception's own message.
                errorMsg = "Lỗi khi lưu cấu hình vào Registry: " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Re-saves the cached margins and discards any error. If a setter has put a value outside
        /// its range into the cache, validation fails and nothing is written.
        /// </summary>
        public static void SaveMargins()
        {
            string err;
            Save(_topCm, _bottomCm, _leftCm, _rightCm, _useCustomMargins, out err);
        }

        public static void ResetToDefault()
        {
            string err;
            // Restores the ND30 defaults and turns custom margins on. The defaults always pass
            // validation, so only a registry error can stop the write.
            Save(DEFAULT_TOP, DEFAULT_BOTTOM, DEFAULT_LEFT, DEFAULT_RIGHT, true, out err);
        }

        /// <summary>
        /// Checks top, bottom, left and right in that order and reports only the first failure.
        /// Bounds are inclusive, so a top of 2.5 passes while 2.51 fails with a message giving the
        /// value and the 2.0–2.5 range.
        /// </summary>
        public static bool ValidateMargins(float top, float bottom, float left, float right, out string errorMsg)
        {
            if (top < TOP_MIN || top > TOP_MAX)
            {
                errorMsg = string.Format("Lề Trên ({0:F1} cm) không hợp lệ!\nQuy định Nghị định 30: từ {1:F1} cm đến {2:F1} cm.", top, TOP_MIN, TOP_MAX);
                return false;
            }
            if (bottom < BOTTOM_MIN || bottom > BOTTOM_MAX)
            {
                errorMsg = string.Format("Lề Dưới ({0:F1} cm) không hợp lệ!\nQuy định Nghị định 30: từ {1:F1} cm đến {2:F1} cm.", bottom, BOTTOM_MIN, BOTTOM_MAX);
                return false;
            }
            if (left < LEFT_MIN || left > LEFT_MAX)
            {
                errorMsg = string.Format("Lề Trái ({0:F1} cm) không hợp lệ!\nQuy định Nghị định 30: từ {1:F1} cm đến {2:F1} cm.", left, LEFT_MIN, LEFT_MAX);
                return false;
            }
            if (right < RIGHT_MIN || right > RIGHT_MAX)
            {
                errorMsg = string.Format("Lề Phải ({0:F1} cm) không hợp lệ!\nQuy định Nghị định 30: từ {1:F1} cm đến {2:F1} cm.", right, RIGHT_MIN, RIGHT_MAX);
                return false;
            }

            errorMsg = null;
            return true;
        }
    }
}
