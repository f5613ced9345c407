/*
 * Holds the app's page-setup and display settings as static fields and persists them under one
 * HKEY_CURRENT_USER subkey. The first property getter calls EnsureLoaded, which runs
 * LoadFromRegistry once. That load replaces the field defaults with stored values that parse and
 * fall within range. The Save* and TrySaveMargins methods update the fields and write them back
 * with CreateSubKey. Registry errors are swallowed everywhere except in TrySaveMargins, which
 * reports them through errMsg. Two sets of header/footer strings exist, and the Active* members,
 * margins and ShowHeaderFooter switch behaviour on whether Units is ThemeMode.Imperial.
 */
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Win32;
using System.Globalization;

namespace App.Formatting
{
    /// <summary>
    /// Lớp lưu trữ và quản lý các thiết lập cấu hình người dùng.
    /// Sử dụng Registry để lưu trữ cỡ chữ, căn lề và các tùy chọn giao diện.
    /// Cung cấp các thuộc tính static tĩnh để truy cập từ mọi nơi trong ứng dụng.
    /// </summary>
    public static class PageSettings
    {
        #region Constants
        private const string RegistryPath = "Software\\DALNELOR_TheThucVanBan\\Settings";
        /// <summary>
        /// Equals 72 / 25.4, the number of typographic points in one millimetre; the *MarginPoints
        /// getters use the same literal 2.83465f rather than this constant.
        /// </summary>
        public const float PointsPerMillimeter = 2.83465f;
        /// <summary>
        /// The Min/Max pairs are inclusive bounds in centimetres, used in two places:
        /// LoadFromRegistry checks stored margins against them, and ValidateMargins checks them
        /// before TrySaveMargins writes anything.
        /// </summary>
        public const float MinTopMargin = 2f;
        public const float MaxTopMargin = 2.5f;
        public const float MinBottomMargin = 2f;
        public const float MaxBottomMargin = 2.5f;
        public const float MinLeftMargin = 3f;
        public const float MaxLeftMargin = 3.5f;
        public const float MinRightMargin = 1.5f;
        public const float MaxRightMargin = 2f;
        /// <summary>
        /// The Imperial* values match the literals that the margin getters return when Units is
        /// Imperial, whatever the stored margins are.
        /// </summary>
        public const float ImperialTopMargin = 2f;
        public const float ImperialBottomMargin = 2f;
        public const float ImperialLeftMargin = 3f;
        public const float DefaultHeaderSpacing = 2f;
        public const float DefaultFooterSpacing = 2f;
        public const float DefaultLineSpacing = 2f;
        public const float DefaultGutterMargin = 3f;
        public const float ImperialRightMargin = 1.5f;
        #endregion

        #region Core Fields
        /// <summary>
        /// Set to true at the end of LoadFromRegistry even when the read throws, so a failed load
        /// is not retried and the fields keep whatever values they had at that point.
        /// </summary>
        private static bool isLoaded = false;
        /// <summary>
        /// Margins are in centimetres; these start values equal what ResetMargins saves (2, 2, 3,
        /// 2).
        /// </summary>
        private static float topMargin = 2f;
        private static float bottomMargin = 2f;
        private static float leftMargin = 3f;
        private static float rightMargin = 2f;
        private static bool showHeaderFooter = true;
        /// <summary>
        /// Only a stored DWord of 1 is read back as Imperial; every other readable number gives
        /// Metric.
        /// </summary>
        private static ThemeMode units = ThemeMode.Metric;
        private static bool showBorder = true;
        /// <summary>
        /// Stays 0 unless the stored value parses as an integer from 0 to 100 inclusive.
        /// </summary>
        private static int scalePercent = 0;
        /// <summary>
        /// Replaced on load only by a stored value from 8 to 30 inclusive, parsed with the
        /// invariant culture.
        /// </summary>
        private static float fontSize = 13f;

        // Header/Footer
        private static string headerLeft = Localization.StringResources.tr();
        /// <summary>
        /// Each header/footer string starts from a StringResources value and is overwritten by
        /// LoadFromRegistry only when a stored value exists; the two-letter resource names are used
        /// as they stand.
        /// </summary>
        private static string headerCenter = Localization.StringResources.Di();
        private static string headerRight = Localization.StringResources.ko();
        private static string footerLeft = Localization.StringResources.kP();
        private static string footerCenter = Localization.StringResources.kO();
        private static string footerRight = Localization.StringResources.cS();
        private static string pageNumberFormat = Localization.StringResources.kq();
        private static string documentTitle = Localization.StringResources.tc();

        // Header/Footer thay thế
        private static string altHeaderLeft = Localization.StringResources.tK();
        /// <summary>
        /// The alternate set is the one the Active* members read and write while Units is Imperial.
        /// </summary>
        private static string altHeaderCenter = Localization.StringResources.kS();
        private static string altHeaderRight = Localization.StringResources.ks();
        private static string altFooterLeft = Localization.StringResources.kT();
        private static string altFooterCenter = Localization.StringResources.kO();
        private static string altFooterRight = Localization.StringResources.kt();
        private static string altPageNumberFormat = Localization.StringResources.kq();
        private static string altDocumentTitle = Localization.StringResources.Va();

        /// <summary>
        /// The twenty-three stored floats start with the same defaults that LoadFromRegistry's
        /// readFloat calls and the Reset*ColumnOffsets methods use, so changing one default means
        /// changing it in all three places.
        /// </summary>
        private static float columnOffset01 = 12f;
        private static float columnOffset02 = 13f;
        private static float columnOffset03 = 12f;
        private static float columnOffset04 = 12f;
        private static float columnOffset05 = 12f;
        private static float columnOffset06 = 13f;
        private static float columnOffset07 = 12f;
        private static float columnOffset08 = 13f;
        private static float columnOffset09 = 12f;
        private static float columnOffset10 = 11f;
        private static float columnOffset11 = 13f;
        private static float columnOffset12 = 14f;

        /// <summary>
        /// The second group of offsets is saved and reset separately from the first twelve, through
        /// SaveSecondColumnOffsets and ResetSecondColumnOffsets.
        /// </summary>
        private static float columnOffset13 = 15f;
        private static float columnOffset14 = 14f;
        private static float columnOffset15 = 14f;
        private static float columnOffset16 = 14f;
        private static float columnOffset17 = 14f;
        private static float columnOffset18 = 12f;
        private static float columnOffset19 = 14f;
        private static float columnOffset20 = 14f;
        private static float columnOffset21 = 12f;
        private static float columnOffset22 = 14f;
        private static float columnOffset23 = 14f;
        #endregion

        #region Methods
        /// <summary>
        /// Getters call EnsureLoaded but setters only assign the field. If a setter runs before any
        /// getter, the first getter then triggers the load, and any value found in the registry
        /// replaces the assigned one.
        /// </summary>
        public static string HeaderLeft
        {
            get { EnsureLoaded(); return headerLeft; }
            set { headerLeft = value; }
        }

        public static string HeaderCenter
        {
            get { EnsureLoaded(); return headerCenter; }
            set { headerCenter = value; }
        }

        public static string HeaderRight
        {
            get { EnsureLoaded(); return headerRight; }
            set { headerRight = value; }
        }

        public static string FooterLeft
        {
            get { EnsureLoaded(); return footerLeft; }
            set { footerLeft = value; }
        }

        public static string FooterCenter
        {
            get { EnsureLoaded(); return footerCenter; }
            set { footerCenter = value; }
        }

        public static string FooterRight
        {
            get { EnsureLoaded(); return footerRight; }
            set { footerRight = value; }
        }

        public static string PageNumberFormat
        {
            get { EnsureLoaded(); return pageNumberFormat; }
            set { pageNumberFormat = value; }
        }

        public static string DocumentTitle
        {
            get { EnsureLoaded(); return documentTitle; }
            set { documentTitle = value; }
        }

        public static string AltHeaderLeft
        {
            get { EnsureLoaded(); return altHeaderLeft; }
            set { altHeaderLeft = value; }
        }

        public static string AltHeaderCenter
        {
            get { EnsureLoaded(); return altHeaderCenter; }
            set { altHeaderCenter = value; }
        }

        /// <summary>
        /// Unlike the other alternate strings, this value is normalised on both read and write, so
        /// a prefix matching the g() string never survives in the field.
        /// </summary>
        public static string AltHeaderRight
        {
            get
            {
                EnsureLoaded();
                // When the field starts with the g() string, compared ignoring case, the first
                // three characters are dropped and the bb() string is put in front. The field
                // itself is rewritten, so the change sticks.
                if (altHeaderRight != null && altHeaderRight.StartsWith(Localization.StringResources.g(), System.StringComparison.OrdinalIgnoreCase))
                    altHeaderRight = Localization.StringResources.bb() + altHeaderRight.Substring(3);
                return altHeaderRight;
            }
            set
            {
                // The same replacement is applied on assignment, and the early return keeps the
                // unmodified value from overwriting it.
                if (value != null && value.StartsWith(Localization.StringResources.g(), System.StringComparison.OrdinalIgnoreCase))
                {
                    altHeaderRight = Localization.StringResources.bb() + value.Substring(3);
                    return;
                }
                altHeaderRight = value;
            }
        }

        /// <summary>
        /// Read through EnsureLoaded like the string settings; assignment changes only memory, and
        /// SaveFirstColumnOffsets or SaveSecondColumnOffsets is what persists it.
        /// </summary>
        public static float ColumnOffset01
        {
            get { EnsureLoaded(); return columnOffset01; }
            set { columnOffset01 = value; }
        }

        public static float ColumnOffset02
        {
            get { EnsureLoaded(); return columnOffset02; }
            set { columnOffset02 = value; }
        }

        public static float ColumnOffset03
        {
            get { EnsureLoaded(); return columnOffset03; }
            set { columnOffset03 = value; }
        }

        public static float ColumnOffset04
        {
            get { EnsureLoaded(); return columnOffset04; }
            set { columnOffset04 = value; }
        }

        public static float ColumnOffset05
        {
            get { EnsureLoaded(); return columnOffset05; }
            set { columnOffset05 = value; }
        }

        public static float ColumnOffset06
        {
            get { EnsureLoaded(); return columnOffset06; }
            set { columnOffset06 = value; }
        }

        public static float ColumnOffset07
        {
            get { EnsureLoaded(); return columnOffset07; }
            set { columnOffset07 = value; }
        }

        public static float ColumnOffset08
        {
            get { EnsureLoaded(); return columnOffset08; }
            set { columnOffset08 = value; }
        }

        public static float ColumnOffset09
        {
            get { EnsureLoaded(); return columnOffset09; }
            set { columnOffset09 = value; }
        }

        public static float ColumnOffset10
        {
            get { EnsureLoaded(); return columnOffset10; }
            set { columnOffset10 = value; }
        }

        public static float ColumnOffset11
        {
            get { EnsureLoaded(); return columnOffset11; }
            set { columnOffset11 = value; }
        }

        public static float ColumnOffset12
        {
            get { EnsureLoaded(); return columnOffset12; }
            set { columnOffset12 = value; }
        }

        public static float ColumnOffset13
        {
            get { EnsureLoaded(); return columnOffset13; }
            set { columnOffset13 = value; }
        }

        public static float ColumnOffset14
        {
            get { EnsureLoaded(); return columnOffset14; }
            set { columnOffset14 = value; }
        }

        public static float ColumnOffset15
        {
            get { EnsureLoaded(); return columnOffset15; }
            set { columnOffset15 = value; }
        }

        public static float ColumnOffset16
        {
            get { EnsureLoaded(); return columnOffset16; }
            set { columnOffset16 = value; }
        }

        public static float ColumnOffset17
        {
            get { EnsureLoaded(); return columnOffset17; }
            set { columnOffset17 = value; }
        }

        public static float ColumnOffset18
        {
            get { EnsureLoaded(); return columnOffset18; }
            set { columnOffset18 = value; }
        }

        public static float ColumnOffset19
        {
            get { EnsureLoaded(); return columnOffset19; }
            set { columnOffset19 = value; }
        }

        public static float ColumnOffset20
        {
            get { EnsureLoaded(); return columnOffset20; }
            set { columnOffset20 = value; }
        }

        public static float ColumnOffset21
        {
            get { EnsureLoaded(); return columnOffset21; }
            set { columnOffset21 = value; }
        }

        public static float ColumnOffset22
        {
            get { EnsureLoaded(); return columnOffset22; }
            set { columnOffset22 = value; }
        }

        public static float ColumnOffset23
        {
            get { EnsureLoaded(); return columnOffset23; }
            set { columnOffset23 = value; }
        }

        /// <summary>
        /// The Preview* properties forward to the matching ColumnOffset property, so reads still
        /// pass through EnsureLoaded and writes land in the same field.
        /// </summary>
        public static float PreviewColumnOffset22
        {
            get { return ColumnOffset22; }
            set { ColumnOffset22 = value; }
        }

        public static float PreviewColumnOffset23
        {
            get { return ColumnOffset23; }
            set { ColumnOffset23 = value; }
        }

        public static float PreviewColumnOffset20
        {
            get { return ColumnOffset20; }
            set { ColumnOffset20 = value; }
        }

        public static float PreviewColumnOffset21
        {
            get { return ColumnOffset21; }
            set { ColumnOffset21 = value; }
        }

        public static string AltFooterLeft
        {
            get { EnsureLoaded(); return altFooterLeft; }
            set { altFooterLeft = value; }
        }

        public static string AltFooterCenter
        {
            get { EnsureLoaded(); return altFooterCenter; }
            set { altFooterCenter = value; }
        }

        public static string AltFooterRight
        {
            get { EnsureLoaded(); return altFooterRight; }
            set { altFooterRight = value; }
        }

        public static string AltPageNumberFormat
        {
            get { EnsureLoaded(); return altPageNumberFormat; }
            set { altPageNumberFormat = value; }
        }

        public static string AltDocumentTitle
        {
            get { EnsureLoaded(); return altDocumentTitle; }
            set { altDocumentTitle = value; }
        }

        /// <summary>
        /// The Active* pair picks the alternate field when IsImperial is true and the primary field
        /// otherwise; the setter writes only to the chosen field and does not save it.
        /// </summary>
        public static string ActiveHeaderLeft
        {
            get { EnsureLoaded(); return IsImperial ? altHeaderLeft : headerLeft; }
            set { if (IsImperial) altHeaderLeft = value; else headerLeft = value; }
        }

        public static string ActiveHeaderCenter
        {
            get { EnsureLoaded(); return IsImperial ? altHeaderCenter : headerCenter; }
            set { if (IsImperial) altHeaderCenter = value; else headerCenter = value; }
        }

        public static string ActiveHeaderRight
        {
            get { EnsureLoaded(); return IsImperial ? altHeaderRight : headerRight; }
            set { if (IsImperial) altHeaderRight = value; else headerRight = value; }
        }

        public static string ActiveFooterLeft
        {
            get { EnsureLoaded(); return IsImperial ? altFooterLeft : footerLeft; }
            set { if (IsImperial) altFooterLeft = value; else footerLeft = value; }
        }

        public static string ActiveFooterCenter
        {
            get { EnsureLoaded(); return IsImperial ? altFooterCenter : footerCenter; }
            set { if (IsImperial) altFooterCenter = value; else footerCenter = value; }
        }

        public static string ActiveFooterRight
        {
            get { EnsureLoaded(); return IsImperial ? altFooterRight : footerRight; }
            set { if (IsImperial) altFooterRight = value; else footerRight = value; }
        }

        public static string ActivePageNumberFormat
        {
            get { EnsureLoaded(); return IsImperial ? altPageNumberFormat : pageNumberFormat; }
            set { if (IsImperial) altPageNumberFormat = value; else pageNumberFormat = value; }
        }

        public static string ActiveDocumentTitle
        {
            get { EnsureLoaded(); return IsImperial ? altDocumentTitle : documentTitle; }
            set { if (IsImperial) altDocumentTitle = value; else documentTitle = value; }
        }

        /// <summary>
        /// Assignment changes only memory; SaveFontSize or TrySaveMargins writes the value to the
        /// registry.
        /// </summary>
        public static float FontSize
        {
            get { EnsureLoaded(); return fontSize; }
            set { fontSize = value; }
        }

        public static bool ShowBorder
        {
            get { EnsureLoaded(); return showBorder; }
            set { showBorder = value; }
        }

        /// <summary>
        /// No range check on assignment; a value outside 0 to 100 is saved as given but ignored on
        /// the next load.
        /// </summary>
        public static int ScalePercent
        {
            get { EnsureLoaded(); return scalePercent; }
            set { scalePercent = value; }
        }

        /// <summary>
        /// The setter differs from the others because it writes the registry immediately. Switching
        /// units therefore persists even if no other save follows.
        /// </summary>
        public static ThemeMode Units
        {
            get { EnsureLoaded(); return units; }
            set
            {
                units = value;
                // SaveUnits stores (int)value as a DWord, and LoadFromRegistry maps only 1 back to
                // Imperial, so the round trip depends on Imperial converting to 1.
                SaveUnits(value);
            }
        }

        /// <summary>
        /// Goes through Units, so the first call also triggers EnsureLoaded.
        /// </summary>
        public static bool IsImperial
        {
            get { return Units == ThemeMode.Imperial; }
        }

        /// <summary>
        /// Returns the Uu() string in Imperial mode and the UU() string otherwise.
        /// </summary>
        public static string UnitLabel
        {
            get
            {
                if (Units != ThemeMode.Imperial)
                    return Localization.StringResources.UU();
                return Localization.StringResources.Uu();
            }
        }

        /// <summary>
        /// In Imperial mode this returns 2 whatever the stored margin is; the setter still writes
        /// the field used in Metric mode.
        /// </summary>
        public static float TopMargin
        {
            get
            {
                EnsureLoaded();
                // This literal and those in the three getters below equal the Imperial*Margin
                // constants.
                if (IsImperial) return 2f;
                return topMargin;
            }
            set { topMargin = value; }
        }

        public static float BottomMargin
        {
            get
            {
                EnsureLoaded();
                if (IsImperial) return 2f;
                return bottomMargin;
            }
            set { bottomMargin = value; }
        }

        /// <summary>
        /// Imperial mode returns 3; otherwise the loaded or assigned field.
        /// </summary>
        public static float LeftMargin
        {
            get
            {
                EnsureLoaded();
                if (IsImperial) return 3f;
                return leftMargin;
            }
            set { leftMargin = value; }
        }

        /// <summary>
        /// Imperial mode returns 1.5; in Metric mode a loaded value lies between 1.5 and 2, with 2
        /// as the fallback.
        /// </summary>
        public static float RightMargin
        {
            get
            {
                EnsureLoaded();
                if (IsImperial) return 1.5f;
                return rightMargin;
            }
            set { rightMargin = value; }
        }

        /// <summary>
        /// Always false in Imperial mode, so headers and footers are off there regardless of the
        /// stored flag.
        /// </summary>
        public static bool ShowHeaderFooter
        {
            get
            {
                EnsureLoaded();
                // Checked after EnsureLoaded so a stored Units value applies before the flag is
                // returned.
                if (IsImperial) return false;
                return showHeaderFooter;
            }
            set { showHeaderFooter = value; }
        }

        /// <summary>
        /// Centimetres times 10, so the Imperial-mode rule carries through: TopMargin 2 gives 20
        /// mm.
        /// </summary>
        public static float TopMarginMm
        {
            get { return TopMargin * 10f; }
        }

        public static float BottomMarginMm
        {
            get { return BottomMargin * 10f; }
        }

        public static float LeftMarginMm
        {
            get { return LeftMargin * 10f; }
        }

        public static float RightMarginMm
        {
            get { return RightMargin * 10f; }
        }

        /// <summary>
        /// Millimetres times 2.83465. Example: a 2 cm top margin is 20 mm, which is 56.693 points;
        /// a 3 cm left margin is 30 mm, which is 85.0395 points.
        /// </summary>
        public static float TopMarginPoints
        {
            get { return TopMarginMm * 2.83465f; }
        }

        public static float BottomMarginPoints
        {
            get { return BottomMarginMm * 2.83465f; }
        }

        public static float LeftMarginPoints
        {
            get { return LeftMarginMm * 2.83465f; }
        }

        public static float RightMarginPoints
        {
            get { return RightMarginMm * 2.83465f; }
        }
        #endregion

        #region Internal
        /// <summary>
        /// Lazy-load guard used by every getter that reads persisted state; after the first call,
        /// even a failed one, it does nothing.
        /// </summary>
        public static void EnsureLoaded()
        {
            if (!isLoaded)
                LoadFromRegistry();
        }

        /// <summary>
        /// Reads every persisted setting from one subkey. Margins and the offsets fall back to
        /// defaults when a value is missing or out of range. The flags, font size, scale and most
        /// strings keep their current field value when their entry is missing. Any exception not
        /// caught inside ends the read at that point, and the outer catch swallows it.
        /// </summary>
        public static void LoadFromRegistry()
        {
            try
            {
                // OpenSubKey opens the key read-only and returns null when it does not exist, in
                // which case every field keeps its initial value.
                var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Localization.StringResources.UV());
                try
                {
                    // The whole read sits inside this null check, so a missing key skips all
                    // parsing while the finally blocks still run.
                    if (key != null)
                    {
                        // Đọc Page Setup
                        string topText = key.GetValue(Localization.StringResources.Uv()) as string;
                        // Margins are stored as invariant-culture text. Each one is accepted only
                        // if it parses and lies inside its inclusive Min/Max pair. Otherwise the
                        // fallback is the minimum, except right, which falls back to
                        // MaxRightMargin (2). Example: a stored top margin of "2.7" fails the
                        // range check and becomes 2.
                        string bottomText = key.GetValue(Localization.StringResources.UW()) as string;
                        string leftText = key.GetValue(Localization.StringResources.Uw()) as string;
                        string rightText = key.GetValue(Localization.StringResources.UX()) as string;
                        // Kept as an object because it is stored as an integer, not text.
                        // Convert.ToInt32 below is not guarded, so a non-numeric value throws to
                        // the outer catch and skips every later setting.
                        object showHeaderFooterValue = key.GetValue(Localization.StringResources.Ux());

                        // Đọc giá trị đã lưu, nếu không hợp lệ thì dùng mặc định mới
                        float margin;

                        // Margin Top: 2-2.5 cm
                        if (float.TryParse(topText, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out margin) && margin >= MinTopMargin && margin <= MaxTopMargin)
                            topMargin = margin;
                        else
                            topMargin = MinTopMargin;  // Trên: 2cm

                        // Margin Bottom: 2-2.5 cm
                        if (float.TryParse(bottomText, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out margin) && margin >= MinBottomMargin && margin <= MaxBottomMargin)
                            bottomMargin = margin;
                        else
                            bottomMargin = MinBottomMargin;  // Dưới: 2cm

                        // Margin Left: 3-3.5 cm
                        if (float.TryParse(leftText, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out margin) && margin >= MinLeftMargin && margin <= MaxLeftMargin)
                            leftMargin = margin;
                        else
                            leftMargin = MinLeftMargin;  // Trái: 3cm

                        // Margin Right: 1.5-2 cm
                        if (float.TryParse(rightText, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out margin) && margin >= MinRightMargin && margin <= MaxRightMargin)
                            rightMargin = margin;
                        else
                            rightMargin = MaxRightMargin;  // Phải: 2cm

                        // Any nonzero stored number means true; a missing value leaves the current
                        // flag.
                        if (showHeaderFooterValue != null)
                            showHeaderFooter = Convert.ToInt32(showHeaderFooterValue) != 0;

                        // Đọc chế độ đơn vị
                        object mode = key.GetValue(Localization.StringResources.UY());
                        // A missing units value keeps the current mode rather than forcing Metric.
                        if (mode != null)
                        {
                            try
                            {
                                // Wrapped in its own try so an unconvertible value only resets the
                                // mode to Metric and the load carries on.
                                int m = Convert.ToInt32(mode);
                                units = (m == 1) ? ThemeMode.Imperial : ThemeMode.Metric;
                            }
                            catch
                            {
                                // Falls back to Metric when the stored value cannot be converted
                                // to an integer.
                                units = ThemeMode.Metric;
                            }
                        }

                        // Same nonzero-means-true rule as the header/footer flag, and likewise
                        // unguarded.
                        object border = key.GetValue(Localization.StringResources.Uy());
                        if (border != null)
                            showBorder = Convert.ToInt32(border) != 0;

                        // Parsed from ToString so both DWord and text entries work. Example: a
                        // stored 150 fails the 0 to 100 check and scalePercent keeps its previous
                        // value.
                        object scale = key.GetValue(Localization.StringResources.UZ());
                        int num;
                        if (scale != null && int.TryParse(scale.ToString(), out num) && num >= 0 && num <= 100)
                            scalePercent = num;

                        // Font size uses the invariant culture, matching the text that
                        // SaveFontSize and TrySaveMargins write.
                        object size = key.GetValue(Localization.StringResources.Uz());
                        float ls;
                        if (size != null && float.TryParse(size.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out ls) && ls >= 8 && ls <= 30)
                            fontSize = ls;

                        // Đọc Header/Footer (Hỗ trợ giá trị cũ/mới)
                        object h1 = key.GetValue(Localization.StringResources.uA()) ?? key.GetValue(Localization.StringResources.ua());
                        // Each primary string is read under its current key name first, and the
                        // old key name is used only when the new one is absent; SaveHeaders writes
                        // both so either reader finds a value.
                        if (h1 != null) headerLeft = h1.ToString();
                        object h2 = key.GetValue(Localization.StringResources.uB()) ?? key.GetValue(Localization.StringResources.ub());
                        if (h2 != null) headerCenter = h2.ToString();
                        object h3 = key.GetValue(Localization.StringResources.uC()) ?? key.GetValue(Localization.StringResources.uc());
                        if (h3 != null) headerRight = h3.ToString();
                        object h4 = key.GetValue(Localization.StringResources.uD()) ?? key.GetValue(Localization.StringResources.ud());
                        if (h4 != null) footerLeft = h4.ToString();
                        object h5 = key.GetValue(Localization.StringResources.uE()) ?? key.GetValue(Localization.StringResources.ue());
                        if (h5 != null) footerCenter = h5.ToString();
                        object h6 = key.GetValue(Localization.StringResources.uF()) ?? key.GetValue(Localization.StringResources.uf());
                        if (h6 != null) footerRight = h6.ToString();
                        object h7 = key.GetValue(Localization.StringResources.uG()) ?? key.GetValue(Localization.StringResources.ug());
                        // The page-number format is normalised on load.
                        if (h7 != null)
                        {
                            string hh = h7.ToString();
                            // A stored string equal to kp(), or an empty one, is replaced by kq(),
                            // the same string the field starts with.
                            if (hh == Localization.StringResources.kp() || string.IsNullOrEmpty(hh)) hh = Localization.StringResources.kq();
                            pageNumberFormat = hh;
                        }
                        object h8 = key.GetValue(Localization.StringResources.uH()) ?? key.GetValue(Localization.StringResources.uh());
                        if (h8 != null) documentTitle = h8.ToString();
                        // The alternate strings have one key each, with no old-key fallback.
                        object h9 = key.GetValue(Localization.StringResources.uI());
                        if (h9 != null) altHeaderLeft = h9.ToString();
                        object hA1 = key.GetValue(Localization.StringResources.ui());
                        if (hA1 != null) altHeaderCenter = hA1.ToString();
                        object hB1 = key.GetValue(Localization.StringResources.uJ());
                        // Applies the same three-character prefix swap as the AltHeaderRight
                        // accessors. A missing entry resets the field to ks(), its initial value,
                        // rather than keeping the current one.
                        if (hB1 != null)
                        {
                            string hh = hB1.ToString();
                            if (hh.StartsWith(Localization.StringResources.g(), System.StringComparison.OrdinalIgnoreCase)) hh = Localization.StringResources.bb() + hh.Substring(3);
                            altHeaderRight = hh;
                        }
                        else altHeaderRight = Localization.StringResources.ks();
                        object hA2 = key.GetValue(Localization.StringResources.uj());
                        if (hA2 != null) altFooterLeft = hA2.ToString();
                        object hB2 = key.GetValue(Localization.StringResources.uK());
                        if (hB2 != null) altFooterCenter = hB2.ToString();
                        object hA3 = key.GetValue(Localization.StringResources.uk());
                        if (hA3 != null) altFooterRight = hA3.ToString();
                        object hB3 = key.GetValue(Localization.StringResources.uL());
                        if (hB3 != null)
                        {
                            string hh = hB3.ToString();
                            if (hh == Localization.StringResources.kp() || string.IsNullOrEmpty(hh)) hh = Localization.StringResources.kq();
                            altPageNumberFormat = hh;
                        }
                        object hA4 = key.GetValue(Localization.StringResources.ul());
                        if (hA4 != null) altDocumentTitle = hA4.ToString();

                        // Captures the open key, so it must be used only before the finally below
                        // disposes it. A value that is missing, unparsable or outside 6 to 36
                        // inclusive yields the default given.
                        System.Func<string, float, float> readFloat = (name, defaultValue) =>
                        {
                            object val = key.GetValue(name);
                            float fs;
                            if (val != null && float.TryParse(val.ToString(), System.Globalization.NumberStyles.Float,
                                System.Globalization.CultureInfo.InvariantCulture, out fs))
                            {
                                // Bounds are inclusive: 6 and 36 are kept, while 5.9 or 37 fall
                                // back to the default.
                                if (fs >= 6 && fs <= 36) return fs;
                            }
                            return defaultValue;
                        };

                        // Unlike the string fields, each offset is always reassigned, so a missing
                        // entry restores its default instead of keeping the current value.
                        columnOffset01 = readFloat(Localization.StringResources.uM(), 12f);
                        columnOffset02 = readFloat(Localization.StringResources.um(), 13f);
                        columnOffset03 = readFloat(Localization.StringResources.uN(), 12f);
                        columnOffset04 = readFloat(Localization.StringResources.un(), 12f);
                        columnOffset05 = readFloat(Localization.StringResources.uO(), 12f);
                        columnOffset06 = readFloat(Localization.StringResources.uo(), 13f);
                        columnOffset07 = readFloat(Localization.StringResources.uP(), 12f);
                        columnOffset08 = readFloat(Localization.StringResources.up(), 13f);
                        columnOffset09 = readFloat(Localization.StringResources.uQ(), 12f);
                        columnOffset10 = readFloat(Localization.StringResources.uq(), 11f);
                        columnOffset11 = readFloat(Localization.StringResources.uR(), 13f);
                        columnOffset12 = readFloat(Localization.StringResources.ur(), 14f);

                        // The defaults here must stay aligned with the field initialisers and with
                        // ResetSecondColumnOffsets.
                        columnOffset13 = readFloat(Localization.StringResources.uS(), 15f);
                        columnOffset14 = readFloat(Localization.StringResources.us(), 14f);
                        columnOffset15 = readFloat(Localization.StringResources.uT(), 14f);
                        columnOffset16 = readFloat(Localization.StringResources.ut(), 14f);
                        columnOffset17 = readFloat(Localization.StringResources.uU(), 14f);
                        columnOffset18 = readFloat(Localization.StringResources.uu(), 12f);
                        columnOffset19 = readFloat(Localization.StringResources.uV(), 14f);
                        columnOffset20 = readFloat(Localization.StringResources.uv(), 14f);
                        columnOffset21 = readFloat(Localization.StringResources.uW(), 12f);
                        columnOffset22 = readFloat(Localization.StringResources.uw(), 14f);
                        columnOffset23 = readFloat(Localization.StringResources.uX(), 14f);
                    }
                }
                finally
                {
                    // Disposed in an inner finally so the handle is released even if a conversion
                    // above throws.
                    if (key != null) key.Dispose();
                }
            }
            catch { }
            finally
            {
                // Runs whether the read succeeded, threw or found no key, which is what stops
                // EnsureLoaded from trying again.
                isLoaded = true;
            }
        }

        /// <summary>
        /// Lưu Header/Footer vào Windows Registry
        /// </summary>
        public static void SaveHeaders(string headerLeftValue, string headerCenterValue, string headerRightValue, string footerLeftValue, string footerCenterValue, string footerRightValue, string pageNumberFormatValue, string documentTitleValue)
        {
            // Fields are updated before the registry write and regardless of its outcome, so a
            // failed save still changes what the getters return this session. A null argument
            // becomes the A() string.
            headerLeft = headerLeftValue ?? Localization.StringResources.A();
            headerCenter = headerCenterValue ?? Localization.StringResources.A();
            headerRight = headerRightValue ?? Localization.StringResources.A();
            footerLeft = footerLeftValue ?? Localization.StringResources.A();
            footerCenter = footerCenterValue ?? Localization.StringResources.A();
            footerRight = footerRightValue ?? Localization.StringResources.A();
            pageNumberFormat = pageNumberFormatValue ?? Localization.StringResources.A();
            documentTitle = documentTitleValue ?? Localization.StringResources.A();

            // Any registry exception is swallowed, and the caller gets no indication that
            // persisting failed.
            try
            {
                // CreateSubKey opens the key for writing, creating it if absent.
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Localization.StringResources.UV()))
                {
                    if (key != null)
                    {
                        // The strings are stored under the current key names that LoadFromRegistry
                        // tries first.
                        key.SetValue(Localization.StringResources.uA(), headerLeft);
                        key.SetValue(Localization.StringResources.uB(), headerCenter);
                        key.SetValue(Localization.StringResources.uC(), headerRight);
                        key.SetValue(Localization.StringResources.uD(), footerLeft);
                        key.SetValue(Localization.StringResources.uE(), footerCenter);
                        key.SetValue(Localization.StringResources.uF(), footerRight);
                        key.SetValue(Localization.StringResources.uG(), pageNumberFormat);
                        key.SetValue(Localization.StringResources.uH(), documentTitle);

                        // Giữ hỗ trợ khóa cũ
                        key.SetValue(Localization.StringResources.ua(), headerLeft);
                        // The same values are stored again under the old names read as fallback,
                        // keeping both sets in step.
                        key.SetValue(Localization.StringResources.ub(), headerCenter);
                        key.SetValue(Localization.StringResources.uc(), headerRight);
                        key.SetValue(Localization.StringResources.ud(), footerLeft);
                        key.SetValue(Localization.StringResources.ue(), footerCenter);
                        key.SetValue(Localization.StringResources.uf(), footerRight);
                        key.SetValue(Localization.StringResources.ug(), pageNumberFormat);
                        key.SetValue(Localization.StringResources.uh(), documentTitle);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Lưu Header/Footer thay thế vào Windows Registry
        /// </summary>
        public static void SaveAltHeaders(string headerLeftValue, string headerCenterValue, string headerRightValue, string footerLeftValue, string footerCenterValue, string footerRightValue, string pageNumberFormatValue, string documentTitleValue)
        {
            // Same pattern for the alternate set. The altHeaderRight value is stored without the
            // prefix swap, which LoadFromRegistry and the getter apply later.
            altHeaderLeft = headerLeftValue ?? Localization.StringResources.A();
            altHeaderCenter = headerCenterValue ?? Localization.StringResources.A();
            altHeaderRight = headerRightValue ?? Localization.StringResources.A();
            altFooterLeft = footerLeftValue ?? Localization.StringResources.A();
            altFooterCenter = footerCenterValue ?? Localization.StringResources.A();
            altFooterRight = footerRightValue ?? Localization.StringResources.A();
            altPageNumberFormat = pageNumberFormatValue ?? Localization.StringResources.A();
            altDocumentTitle = documentTitleValue ?? Localization.StringResources.A();

            try
            {
                // Only the alternate keys are written here; the primary and old keys are left as
                // they are.
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Localization.StringResources.UV()))
                {
                    if (key != null)
                    {
                        // Key names here pair with the single-key reads in LoadFromRegistry.
                        key.SetValue(Localization.StringResources.uI(), altHeaderLeft);
                        key.SetValue(Localization.StringResources.ui(), altHeaderCenter);
                        key.SetValue(Localization.StringResources.uJ(), altHeaderRight);
                        key.SetValue(Localization.StringResources.uj(), altFooterLeft);
                        key.SetValue(Localization.StringResources.uK(), altFooterCenter);
                        key.SetValue(Localization.StringResources.uk(), altFooterRight);
                        key.SetValue(Localization.StringResources.uL(), altPageNumberFormat);
                        key.SetValue(Localization.StringResources.ul(), altDocumentTitle);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Routes to the alternate or primary save based on IsImperial, which triggers EnsureLoaded
        /// if nothing has been read yet.
        /// </summary>
        public static void SaveActiveHeaders(string headerLeftValue, string headerCenterValue, string headerRightValue, string footerLeftValue, string footerCenterValue, string footerRightValue, string pageNumberFormatValue, string documentTitleValue)
        {
            // Evaluated once, so a Units change during the call does not split the values between
            // the two sets.
            if (IsImperial)
            {
                SaveAltHeaders(headerLeftValue, headerCenterValue, headerRightValue, footerLeftValue, footerCenterValue, footerRightValue, pageNumberFormatValue, documentTitleValue);
            }
            else
            {
                SaveHeaders(headerLeftValue, headerCenterValue, headerRightValue, footerLeftValue, footerCenterValue, footerRightValue, pageNumberFormatValue, documentTitleValue);
            }
        }


        /// <summary>
        /// Lưu nhóm giá trị thứ nhất vào Registry (12 tham số)
        /// </summary>
        public static void SaveFirstColumnOffsets(float offset01, float offset02, float offset03, float offset04, float offset05, float offset06, float offset07, float offset08, float offset09, float offset10, float offset11, float offset12)
        {
            // No range check here. An offset outside 6 to 36 is used this session but replaced by
            // its default on the next load. Example: saving 40 for the first offset reads back as
            // 12.
            columnOffset01 = offset01;
            columnOffset02 = offset02;
            columnOffset03 = offset03;
            columnOffset04 = offset04;
            columnOffset05 = offset05;
            columnOffset06 = offset06;
            columnOffset07 = offset07;
            columnOffset08 = offset08;
            columnOffset09 = offset09;
            columnOffset10 = offset10;
            columnOffset11 = offset11;
            columnOffset12 = offset12;

            // Exceptions are swallowed after memory is already updated, as in SaveHeaders.
            try
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Localization.StringResources.UV()))
                {
                    if (key != null)
                    {
                        // Each float is written as text with the ux() format and the invariant
                        // culture so that readFloat's invariant parse reads it back.
                        key.SetValue(Localization.StringResources.uM(), offset01.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                        key.SetValue(Localization.StringResources.um(), offset02.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                        key.SetValue(Localization.StringResources.uN(), offset03.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                        key.SetValue(Localization.StringResources.un(), offset04.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                        key.SetValue(Localization.StringResources.uO(), offset05.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                        key.SetValue(Localization.StringResources.uo(), offset06.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                        key.SetValue(Localization.StringResources.uP(), offset07.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                        key.SetValue(Localization.StringResources.up(), offset08.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                        key.SetValue(Localization.StringResources.uQ(), offset09.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                        key.SetValue(Localization.StringResources.uq(), offset10.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                        key.SetValue(Localization.StringResources.uR(), offset11.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                        key.SetValue(Localization.StringResources.ur(), offset12.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
            }
            catch { }


        }

        /// <summary>
        /// Lưu nhóm giá trị thứ hai vào Registry (11 tham số)
        /// </summary>
        public static void SaveSecondColumnOffsets
            (float offset13, float offset14, float offset15, float offset16, float offset17, float offset18, float offset19, float offset20,
             float offset21, float offset22, float offset23)
        {
            // Assigns the last eleven fields first, then persists them, with the same
            // no-range-check rule as the first group.
            columnOffset13 = offset13;
            columnOffset14 = offset14;
            columnOffset15 = offset15;
            columnOffset16 = offset16;
            columnOffset17 = offset17;
            columnOffset18 = offset18;
            columnOffset19 = offset19;
            columnOffset20 = offset20;
            columnOffset21 = offset21;
            columnOffset22 = offset22;
            columnOffset23 = offset23;

            try
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Localization.StringResources.UV()))
                {
                    if (key != null)
                    {
                        // Key names pair with the uS() to uX() reads in LoadFromRegistry.
                        key.SetValue(Localization.StringResources.uS(), offset13.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                        key.SetValue(Localization.StringResources.us(), offset14.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                        key.SetValue(Localization.StringResources.uT(), offset15.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                        key.SetValue(Localization.StringResources.ut(), offset16.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                        key.SetValue(Localization.StringResources.uU(), offset17.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                        key.SetValue(Localization.StringResources.uu(), offset18.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                        key.SetValue(Localization.StringResources.uV(), offset19.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                        key.SetValue(Localization.StringResources.uv(), offset20.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                        key.SetValue(Localization.StringResources.uW(), offset21.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                        key.SetValue(Localization.StringResources.uw(), offset22.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                        key.SetValue(Localization.StringResources.uX(), offset23.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Khôi phục nhóm giá trị thứ nhất về mặc định
        /// </summary>
        public static void ResetFirstColumnOffsets()
        {
            // Saves, not just assigns, the first twelve defaults, in parameter order, so the reset
            // survives a restart.
            SaveFirstColumnOffsets(12f, 13f, 12f, 12f, 12f, 13f, 12f, 13f, 12f, 11f, 13f, 14f);
        }

        /// <summary>
        /// Khôi phục nhóm giá trị thứ hai về mặc định
        /// </summary>
        public static void ResetSecondColumnOffsets()
        {
            // Defaults for the second group, in parameter order from the thirteenth offset to the
            // twenty-third.
            SaveSecondColumnOffsets(15f, 14f, 14f, 14f, 14f, 12f, 14f, 14f, 12f, 14f, 14f);
        }

        /// <summary>
        /// Lưu chế độ đơn vị hiện tại
        /// </summary>
        public static void SaveCurrentUnits()
        {
            // Writes the field directly without EnsureLoaded, so before a load it persists the
            // initial Metric value.
            SaveUnits(units);
        }

        /// <summary>
        /// Only persists; the units field is assigned by the Units setter, not here.
        /// </summary>
        public static void SaveUnits(ThemeMode mode)
        {
            try
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Localization.StringResources.UV()))
                {
                    if (key != null)
                    {
                        // Stored as a DWord, the form LoadFromRegistry converts with
                        // Convert.ToInt32.
                        key.SetValue(Localization.StringResources.UY(), (int)mode, Microsoft.Win32.RegistryValueKind.DWord);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Updates memory, then persists; the scale is not range-checked here, so a value outside 0
        /// to 100 is dropped on the next load.
        /// </summary>
        public static void SaveDisplayOptions(bool border, int scale)
        {
            showBorder = border;
            scalePercent = scale;
            try
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Localization.StringResources.UV()))
                {
                    if (key != null)
                    {
                        // The border flag is stored as 1 or 0 so that the nonzero test on load
                        // restores it.
                        key.SetValue(Localization.StringResources.Uy(), border ? 1 : 0, Microsoft.Win32.RegistryValueKind.DWord);
                        key.SetValue(Localization.StringResources.UZ(), scale, Microsoft.Win32.RegistryValueKind.DWord);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// No range check; a size outside 8 to 30 is used now but ignored on the next load.
        /// </summary>
        public static void SaveFontSize(float ls)
        {
            fontSize = ls;
            try
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Localization.StringResources.UV()))
                {
                    if (key != null)
                    {
                        // Written as invariant-culture text with the ux() format, the form that
                        // LoadFromRegistry parses back.
                        key.SetValue(Localization.StringResources.Uz(), ls.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Kiểm tra và lưu lề trang vào Registry
        /// </summary>
        public static bool TrySaveMargins(float top, float bottom, float left, float right, bool headerFooter, out string errMsg)
        {
            // Validate trước
            if (!ValidateMargins(top, bottom, left, right, out errMsg))
                return false;

            // Loads first so that the border, scale and font-size values written alongside the
            // margins are the persisted ones rather than the field defaults.
            EnsureLoaded();
            // Unlike the other save methods, a failure here is reported and the margin fields stay
            // unchanged.
            try
            {
                // Lưu vào Registry
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Localization.StringResources.UV()))
                {
                    if (key != null)
                    {
                        // Margins are written as invariant-culture text so that LoadFromRegistry's
                        // invariant TryParse reads them back.
                        key.SetValue(Localization.StringResources.Uv(), top.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                        key.SetValue(Localization.StringResources.UW(), bottom.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                        key.SetValue(Localization.StringResources.Uw(), left.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                        key.SetValue(Localization.StringResources.UX(), right.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                        // An int passed without a value kind is stored as a DWord, the same as the
                        // flags written with an explicit kind.
                        key.SetValue(Localization.StringResources.Ux(), headerFooter ? 1 : 0);
                        // Border, scale and font size are rewritten from memory with each margin
                        // save, so this call also persists any unsaved changes to those settings.
                        key.SetValue(Localization.StringResources.Uy(), showBorder ? 1 : 0, Microsoft.Win32.RegistryValueKind.DWord);
                        key.SetValue(Localization.StringResources.UZ(), scalePercent, Microsoft.Win32.RegistryValueKind.DWord);
                        key.SetValue(Localization.StringResources.Uz(), fontSize.ToString(Localization.StringResources.ux(), System.Globalization.CultureInfo.InvariantCulture));
                    }
                }

                // Cập nhật giá trị trong bộ nhớ
                topMargin = top;
                // Reached only after every SetValue succeeded, or when CreateSubKey returned null,
                // in which case memory changes and true is returned with nothing written.
                bottomMargin = bottom;
                leftMargin = left;
                rightMargin = right;
                showHeaderFooter = headerFooter;
                // Marks the settings as loaded so a later getter does not reload and overwrite
                // these values.
                isLoaded = true;
                errMsg = null;
                return true;
            }
            catch (Exception ex)
            {
                // The message is the uY() string followed by the exception text; the margin fields
                // keep their previous values.
                errMsg = Localization.StringResources.uY() + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Re-saves the in-memory margins. If a setter has stored an out-of-range margin,
        /// validation fails and nothing is written, and the result and message are both discarded.
        /// </summary>
        public static void ValidateAndSaveMargins()
        {
            string errMsg;
            EnsureLoaded();
            // The margin and header/footer fields are read directly, not through the getters, so
            // the Imperial-mode overrides are not applied to what gets saved.
            TrySaveMargins(topMargin, bottomMargin, leftMargin, rightMargin, showHeaderFooter, out errMsg);
        }

        public static void ResetMargins()
        {
            string errMsg;
            // These values equal the field initialisers and lie inside every range; right is 2,
            // the MaxRightMargin bound.
            TrySaveMargins(2f, 2f, 3f, 2f, true, out errMsg);
        }

        /// <summary>
        /// Kiểm tra giá trị Page Setup hợp lệ
        /// </summary>
        public static bool ValidateMargins(float top, float bottom, float left, float right, out string errMsg)
        {
            // Checks run in the order top, bottom, left, right, and only the first failure is
            // reported. Bounds are inclusive. Example: top 1.9 fails, and the message is formatted
            // with 1.9, 2 and 2.5.
            if (top < MinTopMargin || top > MaxTopMargin)
            {
                errMsg = string.Format(Localization.StringResources.uy(), top, MinTopMargin, MaxTopMargin);
                return false;
            }

            // Same inclusive check for the bottom margin, using its own message format.
            if (bottom < MinBottomMargin || bottom > MaxBottomMargin)
            {
                errMsg = string.Format(Localization.StringResources.uZ(), bottom, MinBottomMargin, MaxBottomMargin);
                return false;
            }

            // The left margin must lie between 3 and 3.5 cm.
            if (left < MinLeftMargin || left > MaxLeftMargin)
            {
                errMsg = string.Format(Localization.StringResources.uz(), left, MinLeftMargin, MaxLeftMargin);
                return false;
            }

            // The right margin must lie between 1.5 and 2 cm.
            if (right < MinRightMargin || right > MaxRightMargin)
            {
                errMsg = string.Format(Localization.StringResources.VA(), right, MinRightMargin, MaxRightMargin);
                return false;
            }

            // A null message means every margin passed.
            errMsg = null;
            return true;
        }
        #endregion

    }
}
