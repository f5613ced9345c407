/*
 * Builds a borderless two-by-two header table in the active Word document at the current
 * selection. The left column holds the agency name block and the document number. The right column
 * holds the national title, the motto and a place-and-date line, and every part takes its font
 * size from UserConfig. InsertHeaderTable decides the orientation and then either hands off to
 * InsertHeaderTable_Dang or calls RemoveExistingHeaderTableIfAny, which may replace the insertion
 * range, before inserting a new table. Column widths come from the section's usable width, text
 * comes from an orgLevel preset, and after repagination two ruler lines are drawn through
 * FormatFixer helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using Application = Microsoft.Office.Interop.Word.Application;

namespace DALNELOR.TheThucVanBan
{
    public static partial class TemplateInserter
    {
        /// <summary>
        /// Returns true when the table is inserted, or whatever InsertHeaderTable_Dang returns on
        /// that path, and false after a warning or error dialog. orgLevel picks the text preset: 1,
        /// 3, 4 and 5 have their own branches, and any other value, 2 included, uses the default
        /// preset. forceLandscape is passed to DetectIsLandscape together with the selection range.
        /// </summary>
        public static bool InsertHeaderTable(Application app, int orgLevel = 2, bool? forceLandscape = null)
        {
            // Without an application or an active document there is nothing to anchor the table
            // to, so the user gets a warning and nothing is built.
            if (app == null || app.ActiveDocument == null)
            {
                MessageBox.Show("Vui lòng mở một tài liệu Word để chèn bảng mẫu!", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            Document doc = app.ActiveDocument;

            try
            {
                // The document is activated before app.Selection is read so that the selection
                // range belongs to this document; that range becomes the insertion point for the
                // table.
                doc.Activate();
                Range sel = app.Selection.Range;
                // Orientation is decided once here and drives both the width fallback and which
                // column gets the fixed width.
                bool isLandscape = DetectIsLandscape(app, doc, sel, forceLandscape);

                if (UserConfig.IsDangStandard)
                {
                    // Under the Dang standard all of the layout below is skipped and the result of
                    // InsertHeaderTable_Dang is returned unchanged.
                    return InsertHeaderTable_Dang(app, doc, sel, orgLevel, isLandscape);
                }

                // --- XÓA BẢNG CŨ AN TOÀN (CHỈ XÓA TỪNG CÁI ĐÃ MARK NHỎ GỌN, TUYỆT ĐỐI KHÔNG XÓA TOÀN HEADER) ---
                RemoveExistingHeaderTableIfAny(app, doc, ref sel);

                // LẤY KHỔ GIẤY & LỀ CỦA SECTION HIỆN TẠI
                Section section = (sel != null && sel.Sections.Count > 0) ? sel.Sections[1] : doc.Sections[1];
                // Usable width is the page width minus both margins, taken from the first section
                // of the selection, or of the document when the selection has none.
                float availW = section.PageSetup.PageWidth - section.PageSetup.LeftMargin - section.PageSetup.RightMargin;
                if (availW < 300.0f)
                {
                    // A usable width under 300pt is replaced by a fixed value for each
                    // orientation; the landscape value of 700.16 gives a left column of 700.16 -
                    // 388.34705 = 311.81pt.
                    availW = isLandscape ? 700.16f : 453.54f;
                }

                float leftCellWidth;
                float rightCellWidth;
                if (isLandscape)
                {
                    // Landscape keeps the right column fixed and gives the rest to the left one,
                    // with a 200pt floor, so on narrow pages the two columns can add up to more
                    // than availW.
                    rightCellWidth = 388.34705f;
                    leftCellWidth = availW - rightCellWidth;
                    if (leftCellWidth < 200.0f) leftCellWidth = 200.0f;
                }
                else
                {
                    // Khổ dọc: cột trái cố định 198.2pt, cột phải tối thiểu 255.15pt.
                    leftCellWidth = 198.2f;
                    // Portrait works the other way round: a usable width of 453.54pt gives a right
                    // column of 453.54 - 198.2 = 255.34pt, while 450pt would give 251.8, which is
                    // raised to 255.15 and makes the table 453.35pt wide.
                    rightCellWidth = availW - leftCellWidth;
                    if (rightCellWidth < 255.15f) rightCellWidth = 255.15f;
                }

                // Chèn table 2 hàng 2 cột nằm SÁT LỀ TRÁI
                Table table = doc.Tables.Add(sel, 2, 2);

                // Ép sát viền trái lề trái vật lý
                table.Borders.Enable = 0;
                // Left-aligned rows with no indent and zero table padding start the first column
                // exactly at the left margin; turning off autofit stops Word from resizing the
                // columns to fit their content later.
                table.Rows.Alignment = WdRowAlignment.wdAlignRowLeft;
                table.Rows.LeftIndent = 0;
                table.LeftPadding = 0;
                table.RightPadding = 0;
                table.TopPadding = 0;
                table.BottomPadding = 0;
                table.AllowAutoFit = false;
                try
                {
                    // The points-based preferred width equals the sum of both columns and sits in
                    // its own try, so a host that rejects it does not stop the insertion.
                    table.PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints;
                    table.PreferredWidth = leftCellWidth + rightCellWidth;
                }
                catch { }
                try
                {
                    // The rows get minimum heights of 55pt and 35.65pt; the AtLeast rule lets a
                    // row grow when its text needs more room.
                    table.Rows[1].HeightRule = WdRowHeightRule.wdRowHeightAtLeast; table.Rows[1].Height = 55.0f;
                    table.Rows[2].HeightRule = WdRowHeightRule.wdRowHeightAtLeast; table.Rows[2].Height = 35.65f;
                }
                catch { }

                // Widths are set on each cell of both rows here and then again on each column
                // below, so whichever of the two calls the host accepts still produces the
                // intended widths.
                for (int i = 1; i <= 2; i++)
                {
                    // WPS xử lý Column.Width rất tốt, nhưng Cell.Width khi bảng dính lề có thể báo lỗi ngoại lệ độ sâu! 
                    // Bọc try-catch ngăn crash hoàn toàn.
                    try { table.Cell(i, 1).Width = leftCellWidth; table.Cell(i, 2).Width = rightCellWidth; } catch { }
                }
                
                try
                {
                    // Ép cứng Preferred Width theo PT NGUYÊN CHIỀU DỌC/NGANG
                    if (table.Columns.Count >= 2)
                    {
                        table.Columns[1].PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints;
                        table.Columns[1].PreferredWidth = leftCellWidth;
                        table.Columns[1].Width = leftCellWidth;
                        table.Columns[2].PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPoints;
                        table.Columns[2].PreferredWidth = rightCellWidth;
                        table.Columns[2].Width = rightCellWidth;
                    }
                }
                catch { }

                // CỘT TRÁI: 1. CƠ QUAN
                Cell cellLeft = table.Cell(1, 1);
                // All four paddings of each cell are set to zero, which is also why cellInner in
                // the ruler step equals leftCellWidth.
                cellLeft.TopPadding = 0; cellLeft.BottomPadding = 0; cellLeft.LeftPadding = 0; cellLeft.RightPadding = 0;
                
                float rulerW = 78.65f;

                // Each branch of the orgLevel chain below assigns all three strings and the ruler
                // width; lines inside a string are separated by \r, so each line becomes its own
                // paragraph in the cell.
                string orgText;
                string codeText;
                string locationText;

                if (orgLevel == 1)
                {
                    // Cấp Tổng công ty
                    orgText = "TỔ HỢP NĂNG LƯỢNG ALPHA\rKHỐI VẬN HÀNH\rNĂNG LƯỢNG BETA";
                    codeText = "Số:       /BETA-KT\rV/v góp ý dự thảo yêu cầu kỹ thuật";
                    locationText = "Hà Nội";
                    rulerW = 50.0f;
                }
                else if (orgLevel == 3)
                {
                    // Cấp Điện lực
                    orgText = "ĐƠN VỊ NĂNG LƯỢNG GAMMA\rCHI NHÁNH DELTA";
                    codeText = "Số:       /DELTA-KD\rV/v góp ý dự thảo yêu cầu kỹ thuật";
                    locationText = "Nho Quan";
                    rulerW = 50.0f;
                }
                else if (orgLevel == 4)
                {
                    // Cấp Tập đoàn
                    orgText = "TỔ HỢP\rNĂNG LƯỢNG ALPHA";
                    codeText = "Số:       /ALPHA-VP\rV/v góp ý dự thảo yêu cầu kỹ thuật";
                    locationText = "Hà Nội";
                    rulerW = 50.0f;
                }
                else if (orgLevel == 5)
                {
                    // Cấp Tùy Chỉnh / Cá nhân
                    string pAgency = (UserConfig.CustomParentAgency_ND30 ?? "").Trim();
                    string aName = (UserConfig.CustomAgencyName_ND30 ?? "").Trim();
                    if (string.IsNullOrEmpty(aName)) aName = "ĐƠN VỊ NĂNG LƯỢNG GAMMA";
                    
                    // Parent agency and agency name may each span several lines split on CR or LF;
                    // empty and whitespace-only lines are dropped, parent lines come first and
                    // name lines after, and the result is rejoined with \r.
                    string[] paLines = !string.IsNullOrEmpty(pAgency) ? pAgency.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
                    string[] anLines = aName.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    
                    List<string> composed = new List<string>();
                    foreach (var p in paLines) { if (!string.IsNullOrEmpty(p.Trim())) composed.Add(p.Trim()); }
                    foreach (var a in anLines) { if (!string.IsNullOrEmpty(a.Trim())) composed.Add(a.Trim()); }
                    
                    orgText = string.Join("\r", composed);
                    // A null setting falls back to the default shown, but an empty code prefix or
                    // subject stays empty after trimming; only the location gets a second fallback
                    // when it is empty.
                    string pCode = (UserConfig.CustomCodePrefix_ND30 ?? "Số:       /DALNELOR-KT").Trim();
                    string sub = (UserConfig.CustomSubject_ND30 ?? "V/v góp ý dự thảo yêu cầu kỹ thuật").Trim();
                    codeText = pCode + "\r" + sub;
                    locationText = (UserConfig.CustomLocation_ND30 ?? "Ninh Bình").Trim();
                    if (string.IsNullOrEmpty(locationText)) locationText = "Hà Nội";

                    string lastAname = anLines.Length > 0 ? anLines[anLines.Length - 1].Trim() : aName;
                    // Ruler width follows the length of the last agency-name line at 2.88pt per
                    // character, clamped to 35 to 80pt and then rounded: 20 characters give 57.6
                    // and then 58, 10 give 28.8 and then 35, 30 give 86.4 and then 80.
                    rulerW = (float)Math.Round(Math.Max(35.0f, Math.Min(80.0f, lastAname.Length * 6.4f * 0.45f)));
                }
                else
                {
                    // Cấp Công ty (Mặc định)
                    orgText = "KHỐI VẬN HÀNH\rNĂNG LƯỢNG BETA\rĐƠN VỊ NĂNG LƯỢNG GAMMA";
                    codeText = "Số:       /DALNELOR-KT\rV/v góp ý dự thảo yêu cầu kỹ thuật";
                    locationText = "Ninh Bình";
                    rulerW = 75.0f;
                }

                cellLeft.Range.Text = orgText;
                cellLeft.Range.Font.Name = "Times New Roman"; cellLeft.Range.Font.Size = 12; cellLeft.Range.Font.Italic = 0;
                
                // The count is read after the text is written, so it equals the number of
                // \r-separated lines in orgText.
                int pCountL = cellLeft.Range.Paragraphs.Count;

                // Parent lines are split again from the setting; at level 5, paragraph j is styled
                // as parent agency while j is within this count, which matches the order in which
                // composed placed the lines.
                string pAgencyL = (UserConfig.CustomParentAgency_ND30 ?? "").Trim();
                string[] paLinesL = !string.IsNullOrEmpty(pAgencyL) ? pAgencyL.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];

                for (int j = 1; j <= pCountL; j++)
                {
                    Paragraph p = cellLeft.Range.Paragraphs[j];
                    p.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; 
                    p.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle; 
                    // Only the last paragraph of the agency block gets 6pt of space after it; the
                    // lines inside the block stay tight.
                    p.Range.ParagraphFormat.SpaceBefore = 0; p.Range.ParagraphFormat.SpaceAfter = (j == pCountL) ? 6.0f : 0;
                    p.Range.ParagraphFormat.LeftIndent = 0; p.Range.ParagraphFormat.RightIndent = 0; p.Range.ParagraphFormat.FirstLineIndent = 0;

                    // Level 4, and level 5 with no parent agency, contain only agency-name lines,
                    // so every paragraph is bold at the agency-name size.
                    if (orgLevel == 4 || (orgLevel == 5 && paLinesL.Length == 0))
                    {
                        // Cấp Tập đoàn hoặc Tùy chỉnh không có Cơ quan cấp trên: In Đậm và set Size Tên đơn vị
                        p.Range.Font.Bold = 1;
                        p.Range.Font.Size = UserConfig.FontSize_ND30_AgencyName;
                    }
                    else if (orgLevel == 5)
                    {
                        if (j <= paLinesL.Length)
                        {
                            // Dòng thuộc Cơ quan cấp trên: Không đậm, set Size Cơ quan cấp trên
                            p.Range.Font.Bold = 0;
                            p.Range.Font.Size = UserConfig.FontSize_ND30_ParentAgency;
                            ClearRunBold(p.Range);
                        }
                        else
                        {
                            // Dòng thuộc Tên đơn vị: In Đậm và set Size Tên đơn vị
                            p.Range.Font.Bold = 1;
                            p.Range.Font.Size = UserConfig.FontSize_ND30_AgencyName;
                        }
                    }
                    else if (orgLevel == 1)
                    {
                        // Cấp Tổng công ty: Dòng 1 là Cơ quan cấp trên, Dòng 2, 3 là Tên đơn vị
                        if (j == 1)
                        {
                            p.Range.Font.Bold = 0;
                            p.Range.Font.Size = UserConfig.FontSize_ND30_ParentAgency;
                            ClearRunBold(p.Range);
                        }
                        else
                        {
                            p.Range.Font.Bold = 1;
                            p.Range.Font.Size = UserConfig.FontSize_ND30_AgencyName;
                        }
                    }
                    else if (orgLevel == 2)
                    {
                        // Cấp Công ty: Dòng 1, 2 là Cơ quan cấp trên, Dòng 3 là Tên đơn vị
                        if (j <= 2)
                        {
                            p.Range.Font.Bold = 0;
                            p.Range.Font.Size = UserConfig.FontSize_ND30_ParentAgency;
                            ClearRunBold(p.Range);
                        }
                        else
                        {
                            p.Range.Font.Bold = 1;
                            p.Range.Font.Size = UserConfig.FontSize_ND30_AgencyName;
                        }
                    }
                    else if (orgLevel == 3)
                    {
                        // Cấp Điện lực: Dòng 1 là Cơ quan cấp trên, các dòng sau là Tên đơn vị
                        if (j == 1)
                        {
                            p.Range.Font.Bold = 0;
                            p.Range.Font.Size = UserConfig.FontSize_ND30_ParentAgency;
                            ClearRunBold(p.Range);
                        }
                        else
                        {
                            p.Range.Font.Bold = 1;
                            p.Range.Font.Size = UserConfig.FontSize_ND30_AgencyName;
                        }
                    }
                    else if (j == 1)
                    {
                        // Cấp khác: Dòng 1 là Cơ quan cấp trên, các dòng sau là Tên đơn vị
                        p.Range.Font.Bold = 0;
                        // Only orgLevel values outside 1 to 5 reach this branch, and they carry
                        // the three-line default text; unlike level 2, only their first line is
                        // styled as parent agency.
                        p.Range.Font.Size = UserConfig.FontSize_ND30_ParentAgency;
                        ClearRunBold(p.Range);
                    }
                    else
                    {
                        p.Range.Font.Bold = 1;
                        p.Range.Font.Size = UserConfig.FontSize_ND30_AgencyName;
                    }
                }

                // CỘT TRÁI: 2. SỐ VÀ TRÍCH DẪN
                Cell c2 = table.Cell(2, 1);
                c2.TopPadding = 0; c2.BottomPadding = 0; c2.LeftPadding = 0; c2.RightPadding = 0;
                // Bold is cleared across the whole cell before the loop sets sizes, so no line of
                // the number and subject block ends up bold.
                c2.Range.Text = codeText;
                c2.Range.Font.Name = "Times New Roman"; c2.Range.Font.Bold = 0; c2.Range.Font.Italic = 0;
                ClearRunBold(c2.Range); // KHÔNG ĐƯỢC ĐẬM
                // Dòng đầu dùng cỡ chữ Số, các dòng sau dùng cỡ chữ V/v.
                int pCountC2 = c2.Range.Paragraphs.Count;
                for (int k = 1; k <= pCountC2; k++)
                {
                    Paragraph p = c2.Range.Paragraphs[k];
                    p.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; p.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle; 
                    p.Range.ParagraphFormat.SpaceBefore = 0; p.Range.ParagraphFormat.SpaceAfter = 0;
                    p.Range.ParagraphFormat.LeftIndent = 0; p.Range.ParagraphFormat.RightIndent = 0; p.Range.ParagraphFormat.FirstLineIndent = 0;
                    p.Range.Font.Size = (k == 1) ? UserConfig.FontSize_ND30_Code : UserConfig.FontSize_ND30_Subject;
                }

                // CỘT PHẢI: 1. QUỐC HIỆU
                Cell cellRight = table.Cell(1, 2);
                cellRight.TopPadding = 0; cellRight.BottomPadding = 0; cellRight.LeftPadding = 0; cellRight.RightPadding = 0;
                // This fixed text has exactly two paragraphs, which pHieu and pTieu read below as
                // Paragraphs[1] and Paragraphs[2].
                cellRight.Range.Text = "CỘNG HÒA XÃ HỘI CHỦ NGHĨA VIỆT NAM\rĐộc lập - Tự do - Hạnh phúc";
                cellRight.Range.Font.Name = "Times New Roman";
                
                foreach (Paragraph p in cellRight.Range.Paragraphs)
                {
                    p.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; p.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle; 
                    p.Range.ParagraphFormat.SpaceBefore = 0; p.Range.ParagraphFormat.SpaceAfter = 0;
                    p.Range.ParagraphFormat.LeftIndent = 0; p.Range.ParagraphFormat.RightIndent = 0; p.Range.ParagraphFormat.FirstLineIndent = 0;
                }
                
                // Dòng 1: Quốc hiệu in đậm; dòng 2: Tiêu ngữ in đậm.
                Paragraph pHieu = cellRight.Range.Paragraphs[1];
                pHieu.Range.Font.Size = UserConfig.FontSize_ND30_QuocHieu; 
                pHieu.Range.Font.Bold = 1;
                pHieu.Range.Font.Italic = 0;

                Paragraph pTieu = cellRight.Range.Paragraphs[2];
                pTieu.Range.Font.Size = UserConfig.FontSize_ND30_TieuNgu; 
                pTieu.Range.Font.Bold = 1;
                pTieu.Range.Font.Italic = 0;
                // The motto is the last paragraph of the cell, and only it gets 6pt of space after
                // it.
                pTieu.Range.ParagraphFormat.SpaceAfter = 6.0f;

                // CỘT PHẢI: 2. ĐỊA ĐIỂM, NGÀY THÁNG, NĂM
                Cell cellR2 = table.Cell(2, 2);
                cellR2.TopPadding = 0; cellR2.BottomPadding = 0; cellR2.LeftPadding = 0; cellR2.RightPadding = 0;
                // The date comes from the local clock at the moment of insertion.
                DateTime now = DateTime.Now;
                // Example: location X on the 5th of March gives "X, ngày 05 tháng 3 năm" followed
                // by the four-digit year; only January and February get a zero.
                cellR2.Range.Text = string.Format("{0}, ngày {1:D2} tháng {2} năm {3}", locationText, now.Day, MonthText(now.Month), now.Year);
                // The whole place-and-date cell is italic and not bold at the LocationDate size.
                cellR2.Range.Font.Name = "Times New Roman"; cellR2.Range.Font.Size = UserConfig.FontSize_ND30_LocationDate; cellR2.Range.Font.Italic = 1; cellR2.Range.Font.Bold = 0;
                ClearRunBold(cellR2.Range); // KHÔNG ĐƯỢC ĐẬM
                foreach (Paragraph p in cellR2.Range.Paragraphs)
                {
                    p.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; p.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle; 
                    p.Range.ParagraphFormat.SpaceBefore = 0; p.Range.ParagraphFormat.SpaceAfter = 0;
                    p.Range.ParagraphFormat.LeftIndent = 0; p.Range.ParagraphFormat.RightIndent = 0; p.Range.ParagraphFormat.FirstLineIndent = 0;
                }

                // PHÂN TRANG LẠI SAU KHI ĐỔI FORMAT ĐỂ TÍNH ĐÚNG VỊ TRÍ
                try { doc.Repaginate(); } catch { }

                // 1. ĐƯỜNG KẺ DƯỚI TÊN CƠ QUAN: nằm TRONG ô cột trái.
                try
                {
                    // The agency ruler is anchored to the first character of the cell's last
                    // paragraph and offset by trustLeft to center it: a 198.2pt column and a 75pt
                    // ruler give (198.2 - 75) / 2 = 61.6pt. The paddings are zero and the ruler is
                    // at most 80pt, so the offset stays positive.
                    int pcL = table.Cell(1, 1).Range.Paragraphs.Count;
                    Paragraph pLast = table.Cell(1, 1).Range.Paragraphs[pcL];
                    float cellInner = leftCellWidth - table.Cell(1, 1).LeftPadding - table.Cell(1, 1).RightPadding;
                    float trustLeft = (cellInner - rulerW) / 2.0f;
                    // The top position is computed from the agency-name size plus 5.5 and from
                    // 13.8pt for each line above the last; with three lines that is 2 x 13.8 =
                    // 27.6pt.
                    float rulerTop = FormatFixer.ComputeHeaderRulerTopInMargin(
                        table, table.Cell(1, 1), pLast, UserConfig.FontSize_ND30_AgencyName + 5.5f,
                        Math.Max(0, pcL - 1) * 13.8f);
                    object anchorL1 = (pLast != null && pLast.Range.Characters.Count > 0) ? (object)(pLast.Range.Characters[1]) : (object)(pLast.Range);
                    // The line is 0.75pt thick; a failure anywhere in this block only leaves the
                    // line out and does not undo the table.
                    FormatFixer.CreateHeaderRulerLine(doc, anchorL1, rulerW, 0.75f, trustLeft, rulerTop);
                }
                catch { }

                // 2. ĐƯỜNG KẺ DƯỚI TIÊU NGỮ: mặc định 158.5pt.
                try
                {
                    // Dòng "tiêu ngữ" là PARAGRAPH CUỐI của ô (1,2); ruler đặt căn giữa trong ô.
                    float rightInner = rightCellWidth - table.Cell(1, 2).LeftPadding - table.Cell(1, 2).RightPadding;
                    float rulerWR = 158.5f;
                    // Nếu đo được độ rộng thực của dòng tiêu ngữ trong khoảng hợp lý, dùng độ rộng đó.
                    try
                    {
                        float rStart; float rEnd; float rWidth;
                        // A measured motto width replaces the default only when it lies strictly
                        // between 120 and 200pt; a failed or out-of-range measurement keeps 158.5.
                        if (CheckerEngine.TryMeasureTieuNguBounds(pTieu, out rStart, out rEnd, out rWidth))
                        {
                            if (rWidth > 120f && rWidth < 200f)
                            {
                                rulerWR = rWidth;
                            }
                        }
                    }
                    catch { }
                    // The ruler is centered in the right column: a 255.15pt column with the
                    // default ruler gives (255.15 - 158.5) / 2 = 48.325pt. A negative result is
                    // clamped to 0, so the line then starts at the cell edge.
                    float trustRight = (rightInner - rulerWR) / 2.0f;
                    if (trustRight < 0f) trustRight = 0f;
                    // Unlike the left ruler, this one is passed a single 13.8pt line offset and is
                    // drawn 1pt thick.
                    float rulerTopR = FormatFixer.ComputeHeaderRulerTopInMargin(
                        table, table.Cell(1, 2), pTieu, UserConfig.FontSize_ND30_TieuNgu + 5.5f, 13.8f);
                    object anchorR2 = (pTieu != null && pTieu.Range.Characters.Count > 0) ? (object)(pTieu.Range.Characters[1]) : (object)(pTieu.Range);
                    FormatFixer.CreateHeaderRulerLine(doc, anchorR2, rulerWR, 1.0f, trustRight, rulerTopR);
                }
                catch { }

                // CHỌN LẠI BẢNG VỪA CHÈN
                try { table.Select(); } catch { }

                // Unknown levels get the same label as level 2, which matches the default text
                // they were given.
                string modeName;
                switch (orgLevel)
                {
                    case 5: modeName = "Cấp Tùy Chỉnh (Cá nhân)"; break;
                    case 4: modeName = "Cấp Tập đoàn (ALPHA)"; break;
                    case 3: modeName = "Cấp Điện lực (DELTA)"; break;
                    case 1: modeName = "Cấp Tổng công ty (BETA)"; break;
                    default: modeName = "Cấp Công ty (GAMMA)"; break;
                }
                // Success is reported in Word's status bar rather than in a dialog; the width
                // labels in the message are fixed text, not the computed widths.
                app.StatusBar = string.Format("DALNELOR: Đã chèn bảng Quốc hiệu & Cơ quan [{0}] cho KHỔ {1} thành công!", modeName, (isLandscape ? "NGANG (24.7cm)" : "DỌC (16.0cm)"));
                return true;
            }
            catch (Exception ex)
            {
                // Any exception that no inner try swallows, including one from the Dang path or
                // from creating the table, ends here as an error dialog and a false result.
                MessageBox.Show("Có lỗi khi chèn bảng Quốc hiệu/Cơ quan:\n" + ex.Message, "Lỗi chèn bảng", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

    }
}
