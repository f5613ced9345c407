/*
 * Checks the short horizontal rules a Word document's heading should carry under the issuing-body
 * name (column 1 of the first table) and under the motto line (column 2). Entries for wrong
 * length, wrong offset, wrong table row, rules typed as characters, or missing rules are appended
 * to the caller's ErrorInfo list. CheckRulerLines first derives page geometry and expected line
 * lengths from the motto and agency paragraphs, either measured through TryMeasureTieuNguBounds or
 * estimated from font size and character count. It then assigns each floating ruler shape near the
 * top to a column and checks it, and finally falls back to character-drawn dividers and
 * missing-line reports. Two flags, hasLinesInHeaderTable and hasValidColQuoc, carry "a line was
 * seen" across these phases, so the missing-line reports depend on what the earlier phases found.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    public partial class CheckerEngine
    {
        /// <summary>
        /// Appends to errors and never removes entries; rulerTolerancePct is a percentage that
        /// widens length bounds (5 becomes 0.05 in tol). When isDangDispatch holds, only column-1
        /// rules drawn as floating shapes produce errors: column-2 shapes are skipped and the
        /// fallback and missing-line phases do not run.
        /// </summary>
        private static void CheckRulerLines(Document doc, List<ErrorInfo> errors, int rulerTolerancePct = 5)
        {
            // Any COM call below can throw; this outer catch ends the whole check silently, and
            // every ErrorInfo already appended stays in the list.
            try
            {
                // With this setting off the method returns before touching the document and adds
                // nothing.
                if (!UserConfig.KiemTraDuongKe) return;
                // Either the user setting or IsDangDocument switches on the dispatch mode; the
                // value also seeds hasValidColQuoc further down.
                bool isDangDispatch = UserConfig.IsDangStandard || IsDangDocument(doc);

                // 1. Tìm bảng tiêu đề (quốc hiệu)
                Microsoft.Office.Interop.Word.Table header = null;
                // -1 marks "no header range"; these bounds are only consulted when header is
                // non-null. If reading Range throws after header is assigned, header stays
                // non-null while both bounds remain -1.
                int headerStart = -1, headerEnd = -1;
                if (doc.Tables.Count >= 1)
                {
                    try
                    {
                        // The first table of the document (Word collections are 1-based) is taken
                        // as the heading table; no test is made on its content.
                        header = doc.Tables[1];
                        headerStart = header.Range.Start;
                        headerEnd = header.Range.End;
                    }
                    catch { }
                }

                // 2. Lấy thông số trang
                Microsoft.Office.Interop.Word.PageSetup ps = header != null ? header.Range.Sections[1].PageSetup : doc.Sections[1].PageSetup;
                // The PageSetup comes from the header's section when a header exists, else from
                // the first section. Landscape is accepted from either the orientation flag or a
                // page wider than tall, so either condition selects the landscape constants below.
                bool isLandscape = ps.Orientation == WdOrientation.wdOrientLandscape || ps.PageWidth > ps.PageHeight;
                float leftMargin = ps.LeftMargin;
                float contentWidth = ps.PageWidth - leftMargin - ps.RightMargin;
                // A content width under 300pt is treated as implausible and replaced by a fixed
                // value per orientation, so colWidth and colStart still get usable numbers.
                if (contentWidth < 300) contentWidth = isLandscape ? 700.16f : 453.54f;

                // Provisional column 1 width and column 2 start in page coordinates; both are
                // replaced further down when the header table has two readable columns. In
                // portrait colStart uses 45% of the content width, not colWidth: leftMargin 85 and
                // contentWidth 453.54 give colStart = 85 + 0.45 × 453.54 ≈ 289.1.
                float colWidth = isLandscape ? contentWidth - 388.34705f : 198.43f;
                float colStart = leftMargin + (isLandscape ? colWidth : contentWidth * 0.45f);

                // Kiểm tra văn bản phụ lục: Phụ lục thường không có đường kẻ dưới tiêu ngữ ở trang đầu
                for (int i = 1; i <= Math.Min(doc.Paragraphs.Count, 5); i++)
                {
                    // Only the first five paragraphs are scanned. A paragraph starting with the
                    // appendix heading, or containing one of the "Kèm theo ..." phrases, makes the
                    // method return before any error is added. The StartsWith tests ignore case;
                    // the Contains tests do not.
                    string pT = NormalizeVietnamese(doc.Paragraphs[i].Range.Text).Trim();
                    if (pT.StartsWith("Phụ lục", StringComparison.OrdinalIgnoreCase) || pT.StartsWith("PHỤ LỤC", StringComparison.OrdinalIgnoreCase) ||
                        pT.Contains("Kèm theo Quyết định") || pT.Contains("Kèm theo Nghị quyết") || pT.Contains("Kèm theo Văn bản") || pT.Contains("Kèm theo Thông báo") || pT.Contains("Kèm theo Báo cáo"))
                    {
                        // Đây là phụ lục, bỏ qua kiểm tra đường kẻ quốc hiệu
                        return;
                    }
                }

                // Cố gắng đọc độ rộng thật của cột 1
                if (header != null && header.Columns.Count >= 2)
                {
                    try
                    {
                        // The real width of the header's first column replaces the estimate, and
                        // colStart becomes the left edge of column 2. Example: leftMargin 85 and
                        // Columns[1].Width 198.43 give colStart 283.43. A failing read keeps both
                        // estimates.
                        colWidth = header.Columns[1].Width;
                        colStart = leftMargin + colWidth;
                    }
                    catch { }
                }
                // Percentage to fraction: 5 becomes 0.05, later applied multiplicatively to length
                // bounds and tolerances.
                float tol = rulerTolerancePct / 100f;

                // 3. Tìm font size chữ để tính độ dài tiêu ngữ
                float quocHieuFont = 13;
                // Stays null when no motto paragraph is found; later steps then fall back to fixed
                // lengths and report against cell (1,2) or with no range.
                Microsoft.Office.Interop.Word.Paragraph quocHieuPara = null;
                try
                {
                    // With a two-column header the motto is looked for only inside cell (1,2);
                    // otherwise among the first 25 body paragraphs. The first paragraph containing
                    // either phrase wins, and its effective font size (fallback 13) drives the
                    // estimated motto length.
                    if (header != null && header.Columns.Count >= 2)
                    {
                        foreach (Microsoft.Office.Interop.Word.Paragraph p in header.Cell(1, 2).Range.Paragraphs)
                        {
                            string pt = NormalizeVietnamese(p.Range.Text).Trim();
                            if (pt.Contains("Độc lập") || pt.Contains("Hạnh phúc"))
                            {
                                quocHieuFont = GetEffectiveFontSize(p.Range, 13f);
                                quocHieuPara = p; break;
                            }
                        }
                    }
                    else
                    {
                        // The upper bound pi is computed once before looping: the smaller of the
                        // paragraph count and 25.
                        for (int pi = Math.Min(doc.Paragraphs.Count, 25), dp = 1; dp <= pi; dp++)
                        {
                            string pt = NormalizeVietnamese(doc.Paragraphs[dp].Range.Text).Trim();
                            if (pt.Contains("Độc lập") || pt.Contains("Hạnh phúc"))
                            {
                                quocHieuFont = GetEffectiveFontSize(doc.Paragraphs[dp].Range, 13f);
                                quocHieuPara = doc.Paragraphs[dp];
                                break;
                            }
                        }
                    }
                }
                catch { }

                // Tìm dòng chữ cuối cùng dưới "Tên cơ quan ban hành" (cột 1)
                float coQuanFont = 12;
                // Defaults used when no agency paragraph is found: 12pt and 27 characters, which
                // feed the per-character width estimate below.
                int coQuanLen = 27;
                Microsoft.Office.Interop.Word.Paragraph coQuanPara = null;
                try
                {
                    // Collects the agency-name lines of cell (1,1) from the top. Blank lines,
                    // lines under 3 characters and divider-only lines are skipped, and collection
                    // stops at the first number or subject line. The last collected line is the
                    // one the rule must sit under.
                    if (header != null && header.Columns.Count >= 2)
                    {
                        Microsoft.Office.Interop.Word.Cell cCol = header.Cell(1, 1);
                        System.Collections.Generic.List<Microsoft.Office.Interop.Word.Paragraph> coQuanList
                            = new System.Collections.Generic.List<Microsoft.Office.Interop.Word.Paragraph>();
                        foreach (Microsoft.Office.Interop.Word.Paragraph p in cCol.Range.Paragraphs)
                        {
                            string pt = NormalizeVietnamese(p.Range.Text).Trim();
                            // Skipping divider strings keeps a typed "____" line from being taken
                            // as the last agency line.
                            if (string.IsNullOrEmpty(pt) || pt.Length < 3 || IsPureTextDividerString(pt))
                                continue;
                            // Bỏ qua dòng "Số", "Trích yếu", "Về việc"
                            if (pt.StartsWith("Số:", StringComparison.OrdinalIgnoreCase)
                                || pt.StartsWith("SỐ:", StringComparison.OrdinalIgnoreCase)
                                || pt.ToLower().StartsWith("v/v")
                                || pt.ToUpper().Contains("TRÍCH YẾU"))
                                break;
                            coQuanList.Add(p);
                        }
                        if (coQuanList.Count > 0)
                        {
                            coQuanPara = coQuanList[coQuanList.Count - 1];
                            coQuanFont = GetEffectiveFontSize(coQuanPara.Range, 12f);
                            // Word ends paragraph text with \r and cell text with \a; both are
                            // stripped so only visible characters are counted. Example: "SỞ TÀI
                            // CHÍNH" gives coQuanLen 12. An empty result keeps the default of 27.
                            string coQuanText = NormalizeVietnamese(coQuanPara.Range.Text).Replace("\r", "").Replace("\a", "").Trim();
                            if (coQuanText.Length > 0) coQuanLen = coQuanText.Length;
                        }
                    }
                }
                catch { }

                // === Độ dài dòng chữ tên cơ quan (cột 1) ===
                // Đo được thì dùng độ rộng thật, không thì ước tính từ số ký tự.
                float coQuanTextLeft = 0f;
                float coQuanTextRight = 0f;
                float coQuanTextWidth = 0f;
                float coQuanLineLeft = 0f;
                float coQuanLineRight = 0f;
                // Of the five outputs of this overload, only coQuanTextLeft and coQuanTextWidth
                // are read later, in the column-1 centre check.
                bool coQuanMeasured = TryMeasureTieuNguBounds(coQuanPara, out coQuanTextLeft, out coQuanTextRight, out coQuanTextWidth, out coQuanLineLeft, out coQuanLineRight);
                // When measurement fails, the agency text width is estimated per character: 7.0pt
                // each at 12.5pt font or above, otherwise 6.4pt. Example: 27 characters at 12pt
                // give 27 × 6.4 = 172.8pt.
                float coQuanLineExpected = coQuanMeasured ? coQuanTextWidth : coQuanLen * (coQuanFont >= 12.5f ? 7.0f : 6.4f);

                // === Độ dài dòng Tiêu ngữ (cột 2) ===
                float tieuNguLeft = 0f;
                float tieuNguRight = 0f;
                float tieuNguWidth = 0f;
                bool tieuNguMeasured = TryMeasureTieuNguBounds(quocHieuPara, out tieuNguLeft, out tieuNguRight, out tieuNguWidth);
                float tieuNguLineExpected = tieuNguMeasured ? tieuNguWidth : 158.5f;
                // An unmeasured motto width comes from the font size: within 0.3pt of 14 gives
                // 170.5pt, within 0.3pt of 13 gives 158.5pt, otherwise it is scaled at 158.5/13 ≈
                // 12.19pt per point and rounded to one decimal, e.g. 12pt gives 146.3pt.
                // tieuNguMeasured also tightens the later tolerances.
                if (!tieuNguMeasured)
                {
                    // Font size khác → scale theo tỉ lệ: 13pt→158.5pt, 14pt→170.5pt
                    if (Math.Abs(quocHieuFont - 14f) < 0.3f)
                        tieuNguLineExpected = 170.5f;
                    else if (Math.Abs(quocHieuFont - 13f) < 0.3f)
                        tieuNguLineExpected = 158.5f;
                    else
                        tieuNguLineExpected = (float)Math.Round(quocHieuFont * (158.5f / 13f), 1);
                }

                // Biết trước đường kẻ CÓ đúng chỗ không?
                bool hasLinesInHeaderTable = false;
                // Both flags only record that a rule for that column was seen in some form. Column
                // 2 starts satisfied in dispatch mode. A flag still false at the end produces a
                // missing-line error only in the non-dispatch phases.
                bool hasValidColQuoc = isDangDispatch;
                if (header != null && header.Columns.Count >= 2)
                {
                    // Nếu ô (1,1) dưới tên cơ quan có đường kẻ inline đúng chỗ → đã kiểm tra rồi
                    try
                    {
                        Microsoft.Office.Interop.Word.Cell c1 = header.Cell(1, 1);
                        // Any inline picture or shape in the cell counts as a present rule; its
                        // length and position are not checked anywhere.
                        if (c1.Range.InlineShapes.Count > 0) hasLinesInHeaderTable = true;

                        Microsoft.Office.Interop.Word.Cell c2 = header.Cell(1, 2);
                        if (c2.Range.InlineShapes.Count > 0) hasValidColQuoc = true;

                        // Kiểm tra gạch chân ở 2 dòng
                        if (coQuanPara != null)
                        {
                            // Kiểm tra đường viền dưới paragraph hoặc font underline
                            try 
                            {
                                // A bottom paragraph border or any underline on the agency line is
                                // also accepted as its rule, with no length check. Errors while
                                // reading borders are swallowed for each paragraph separately.
                                if (coQuanPara.Range.Borders[WdBorderType.wdBorderBottom].LineStyle != WdLineStyle.wdLineStyleNone)
                                    hasLinesInHeaderTable = true;
                                
                                if (coQuanPara.Range.Font.Underline != WdUnderline.wdUnderlineNone)
                                    hasLinesInHeaderTable = true;
                            } catch { }
                        }
                        if (quocHieuPara != null)
                        {
                            // Kiểm tra đường viền dưới paragraph hoặc font underline
                            try 
                            {
                                // Same acceptance for the motto line: a bottom border or underline
                                // sets hasValidColQuoc.
                                if (quocHieuPara.Range.Borders[WdBorderType.wdBorderBottom].LineStyle != WdLineStyle.wdLineStyleNone)
                                    hasValidColQuoc = true;
                                    
                                if (quocHieuPara.Range.Font.Underline != WdUnderline.wdUnderlineNone)
                                    hasValidColQuoc = true;
                            } catch { }
                        }
                    }
                    catch { }
                }

                // Duyệt Shapes
                if (doc.Shapes != null && doc.Shapes.Count > 0)
                {
                    // Only floating shapes of the document's Shapes collection are visited here;
                    // inline shapes were counted by the flag checks above.
                    foreach (Microsoft.Office.Interop.Word.Shape sh in doc.Shapes)
                    {
                        // IsRulerLineShape decides which shapes are candidates; all others are
                        // ignored.
                        if (IsRulerLineShape(sh))
                        {
                            Microsoft.Office.Interop.Word.Range anchor = null;
                            // Anchor and Top are read separately so that one failing property does
                            // not drop the shape; anchorStart -1 means no anchor.
                            try { anchor = sh.Anchor; } catch { }
                            float sTop = 0;
                            try { sTop = sh.Top; } catch { }
                            int anchorStart = anchor != null ? anchor.Start : -1;

                            // Chỉ xét đường kẻ nằm trong vùng tiêu đề
                            bool inHeaderArea = false;
                            // With a header table, a shape is in the heading area if its anchor
                            // lies inside or before the table, or if it has no anchor and sits
                            // within 150pt of the top. Without a table, an anchor at character
                            // 1500 or earlier, or a Top up to 300pt, qualifies; an anchorStart of
                            // -1 always passes that test.
                            if (header != null)
                            {
                                if (anchorStart >= headerStart && anchorStart <= headerEnd) inHeaderArea = true;
                                else if (anchorStart >= 0 && anchorStart < headerStart) inHeaderArea = true;
                                else if (anchorStart < 0 && sTop <= 150f) inHeaderArea = true;
                            }
                            else if (anchorStart <= 1500 || sTop <= 300f)
                            {
                                inHeaderArea = true;
                            }
                            // Shapes outside the heading area are skipped entirely and set no
                            // flags.
                            if (!inHeaderArea) continue;

                            // Kiểm tra xem đường kẻ có thuộc Cell (1,1) hay Cell (1,2) hay không để định vị chính xác cột
                            Microsoft.Office.Interop.Word.Cell parentCell = null;
                            if (anchor != null)
                            {
                                try {
                                    // When the anchor falls inside a table, its first cell is
                                    // kept; its column index later overrides the range-based test.
                                    if (anchor.Cells.Count > 0) parentCell = anchor.Cells[1];
                                } catch { }
                            }

                            bool belongsCell1c1 = false;
                            bool belongsCell1c2 = false;
                            if (header != null && anchor != null)
                            {
                                try
                                {
                                    Microsoft.Office.Interop.Word.Cell c11 = header.Cell(1, 1);
                                    // Range test against the header cells: cell (1,1) excludes its
                                    // End position while cell (1,2) includes it, and cell (1,2) is
                                    // only tried when (1,1) did not match.
                                    if (anchorStart >= c11.Range.Start && anchorStart < c11.Range.End) belongsCell1c1 = true;
                                }
                                catch { }
                                if (!belongsCell1c1 && header.Columns.Count >= 2)
                                {
                                    try
                                    {
                                        Microsoft.Office.Interop.Word.Cell c12 = header.Cell(1, 2);
                                        if (anchorStart >= c12.Range.Start && anchorStart <= c12.Range.End) belongsCell1c2 = true;
                                    }
                                    catch { }
                                }
                            }

                            if (parentCell != null)
                            {
                                // A known parent cell decides the column outright, even against
                                // the range test and whatever row it is in; the row is checked
                                // later.
                                if (parentCell.ColumnIndex == 1) { belongsCell1c1 = true; belongsCell1c2 = false; }
                                else if (parentCell.ColumnIndex >= 2) { belongsCell1c1 = false; belongsCell1c2 = true; }
                            }

                            // Nếu chưa xác định được thì dựa vào nội dung đoạn neo
                            if (!belongsCell1c1 && !belongsCell1c2 && anchor != null) {
                                string paraT = "";
                                try {
                                    paraT = NormalizeVietnamese(anchor.Paragraphs[1].Range.Text).Trim();
                                } catch { }
                                
                                // QUAN TRỌNG: Kiểm tra tiêu ngữ TRƯỚC tên cơ quan để xử lý header gộp dòng (Tiêu ngữ + Tên cơ quan)
                                if (!isDangDispatch) {
                                    // Motto words are tested before agency words, so a merged line
                                    // holding both goes to column 2. These are case-sensitive
                                    // substring tests on the normalized anchor paragraph; "BỘ "
                                    // and "SỞ " include a trailing space.
                                    if (paraT.Contains("Độc lập") || paraT.Contains("Hạnh phúc") || paraT.Contains("VIỆT NAM")) {
                                        belongsCell1c2 = true;
                                    } else if (paraT.Length > 0 && (paraT.Contains("ỦY BAN") || 
                                        paraT.Contains("CÔNG TY") || paraT.Contains("TẬP ĐOÀN") || 
                                        paraT.Contains("BỘ ") || paraT.Contains("SỞ ") || 
                                        paraT.Contains("Số:") || paraT.Contains("SỐ:"))) {
                                        belongsCell1c1 = true;
                                    }
                                } else {
                                    // Dispatch: Chỉ có tên cơ quan
                                    if (paraT.Length > 0 && (paraT.Contains("ỦY BAN") || 
                                        paraT.Contains("CÔNG TY") || paraT.Contains("TẬP ĐOÀN") || 
                                        paraT.Contains("BỘ ") || paraT.Contains("SỞ ") || 
                                        paraT.Contains("Số:") || paraT.Contains("SỐ:"))) {
                                        // In dispatch mode only agency keywords are tried, since
                                        // column-2 lines are skipped there anyway.
                                        belongsCell1c1 = true;
                                    }
                                }
                            }

                            if (!belongsCell1c1 && !belongsCell1c2) {
                                float shWidth = 0f;
                                try { shWidth = sh.Width; } catch { }

                                // Last resort, by geometry. A shape at least 105pt wide is
                                // assigned to column 2 outside dispatch mode and stays unassigned
                                // inside it; an unassigned shape reaches neither branch below and
                                // is ignored.
                                if (shWidth >= 105f) {
                                    // Rất rộng, chỉ có thể là dưới Tiêu ngữ hoặc Tên cơ quan
                                    if (!isDangDispatch) {
                                        belongsCell1c2 = true; // Nội bộ: Tiêu ngữ luôn rộng ~158-170pt, Tên cơ quan thì không tràn cột
                                    }
                                } else {
                                    // Thuộc dạng Floating dùng tọa độ Left tuyệt đối
                                    float absoluteLeft = sh.Left;
                                    // Left is converted to page coordinates. Margin-relative adds
                                    // leftMargin. Column-relative adds leftMargin plus colWidth
                                    // when the parent cell is in column 2 or later, else
                                    // leftMargin. Any other frame uses Left unchanged.
                                    if (sh.RelativeHorizontalPosition == WdRelativeHorizontalPosition.wdRelativeHorizontalPositionMargin) {
                                        absoluteLeft = leftMargin + sh.Left;
                                    } else if (sh.RelativeHorizontalPosition == WdRelativeHorizontalPosition.wdRelativeHorizontalPositionColumn) {
                                        if (parentCell != null && parentCell.ColumnIndex >= 2) {
                                            absoluteLeft = leftMargin + colWidth + sh.Left;
                                        } else {
                                            absoluteLeft = leftMargin + sh.Left;
                                        }
                                    }
                                    
                                    // Word stores the wdShapeCenter constant in Left for a centred
                                    // shape instead of a coordinate, so the left edge is
                                    // recomputed from the page width or from the content area.
                                    if (sh.Left == (float)WdShapePosition.wdShapeCenter)
                                        absoluteLeft = sh.RelativeHorizontalPosition == WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage ? (ps.PageWidth - shWidth) / 2 : leftMargin + (contentWidth - shWidth) / 2;
                                    float shCenter = absoluteLeft + shWidth / 2;
                                    // Shapes up to 90pt wide whose centre lies left of colStart go
                                    // to column 1. Example: margin-relative, Left 40, width 60,
                                    // leftMargin 85 gives absoluteLeft 125 and centre 155 <
                                    // 283.43. Shapes between 90 and 105pt wide, or centred right
                                    // of colStart, stay unassigned.
                                    if (shCenter < colStart && shWidth <= 90f) {
                                        belongsCell1c1 = true;
                                    }
                                }
                            }

                            // Kiểm tra đường kẻ thuộc về phần header (cột 1 hoặc cột 2)
                            if (isDangDispatch && belongsCell1c2)
                            {
                                // Dispatch docs don't have columns.
                                continue;
                            }

                            // Column 1 is tested first, so a shape flagged for both columns is
                            // treated as column 1.
                            if (belongsCell1c1)
                            {
                                // Set before any check, so a wrongly sized or placed line still
                                // suppresses the later missing-line report.
                                hasLinesInHeaderTable = true;
                                
                                // A rule anchored in row 2 or lower of column 1 is reported and
                                // then skipped, so its length and position are not checked.
                                if (parentCell != null && parentCell.ColumnIndex == 1 && parentCell.RowIndex >= 2) {
                                    errors.Add(new ErrorInfo("SKIP", "", "CQ04_ROW", 
                                        "Đường kẻ cơ quan đặt sai vị trí (nằm ở dòng Số ký hiệu)",
                                        "Đường kẻ phải nằm ở ô (1,1) dưới tên cơ quan ban hành",
                                        string.Format("Đang nằm ở ô ({0},1) đè vào dòng Số ký hiệu", parentCell.RowIndex), "", -1, -1));
                                    continue;
                                }

                                // Bounds are 30%–52% of the expected agency width, clamped to
                                // 18–85pt. If the lower bound then exceeds 85% of the upper, it is
                                // reset to 65% of the upper, and tol finally widens both. Example:
                                // 172.8pt gives 51.84 and 89.86, upper clamped to 85, so
                                // 49.25–89.25pt at 5%. For 40pt: 18 and 20.8, lower reset to
                                // 13.52, so 12.84–21.84pt.
                                float lMin = coQuanLineExpected * 0.3f, lMax = coQuanLineExpected * 0.52f;
                                if (lMin < 18) lMin = 18; if (lMax > 85) lMax = 85;
                                if (lMin > lMax * 0.85f) lMin = lMax * 0.65f;
                                lMin = lMin * (1 - tol); lMax = lMax * (1 + tol);
                                // The message shows 33%–50% of the expected width, not the clamped
                                // and widened bounds actually tested.
                                string rule = string.Format("Dài 1/3 - 1/2 cơ quan (~0.4, khoảng {0:F0}-{1:F0}pt, sai số {2}%)", coQuanLineExpected * 0.33f, coQuanLineExpected * 0.50f, rulerTolerancePct);
                                string ctx = coQuanPara != null ? NormalizeVietnamese(coQuanPara.Range.Text).Trim() : "Tên cơ quan";
                                // The highlighted range prefers the shape's anchor, then the
                                // agency paragraph, else -1 for both ends.
                                int coQuanCtxStart = anchor != null ? anchor.Start : (coQuanPara != null ? coQuanPara.Range.Start : -1);
                                int coQuanCtxEnd = anchor != null ? anchor.End : (coQuanPara != null ? coQuanPara.Range.End : -1);

                                if (sh.Width < lMin || sh.Width > lMax)
                                {
                                    errors.Add(new ErrorInfo("SKIP", ctx, "CQ04", 
                                        "Đường kẻ dưới Tên cơ quan sai độ dài",
                                        rule,
                                        string.Format("Dài {0:F0}pt ({1})", sh.Width, sh.Width > lMax ? "> 1/2 cơ quan" : "< 1/3 cơ quan"),
                                        "Dưới tên cơ quan ban hành", coQuanCtxStart, coQuanCtxEnd));
                                }

                                // Kiểm tra vị trí (phải nằm trung tâm chữ)
                                try
                                {
                                    // The target centre is computed in cell coordinates: half the
                                    // parent cell's inner width (width minus paddings), else
                                    // colWidth, and 184.25pt if that is not positive.
                                    float anchorColWidth = colWidth;
                                    if (parentCell != null)
                                    {
                                        try { anchorColWidth = parentCell.Width - parentCell.LeftPadding - parentCell.RightPadding; }
                                        catch { anchorColWidth = parentCell.Width; }
                                    }
                                    if (anchorColWidth <= 0) anchorColWidth = 184.25f;

                                    float tamCot = anchorColWidth / 2;
                                    // Only for an agency line that is not centred, and that has a
                                    // measurement starting inside the column, is the target moved
                                    // to the middle of the measured text.
                                    if (coQuanPara != null && coQuanPara.Range.ParagraphFormat.Alignment != WdParagraphAlignment.wdAlignParagraphCenter)
                                    {
                                        if (coQuanMeasured && coQuanTextWidth > 0 && coQuanTextLeft < anchorColWidth)
                                        {
                                            // Dòng chữ không căn giữa → tâm là giữa dòng chữ đo được
                                            tamCot = coQuanTextLeft + coQuanTextWidth / 2;
                                        }
                                    }

                                    // The shape centre is Left + Width/2 in whatever frame Word
                                    // reports. For a centred shape it becomes the page centre, the
                                    // text-area centre in page coordinates, or half the cell
                                    // width.
                                    float shCenter = sh.Left + sh.Width / 2;
                                    if (sh.Left == (float)WdShapePosition.wdShapeCenter)
                                    {
                                        // Căn giữa theo vị trí tương đối: tâm là tâm của khung tham chiếu
                                        if (sh.RelativeHorizontalPosition == WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage)
                                            shCenter = ps.PageWidth / 2;
                                        else if (sh.RelativeHorizontalPosition == WdRelativeHorizontalPosition.wdRelativeHorizontalPositionMargin || parentCell == null)
                                            shCenter = leftMargin + (ps.PageWidth - leftMargin - ps.RightMargin) / 2;
                                        else
                                            shCenter = anchorColWidth / 2;
                                    }
                                    // The frame of Left is not resolved. Instead three readings
                                    // are compared with the target: raw, minus leftMargin, and
                                    // minus the cell's page position (used only when between 0 and
                                    // 300pt). The smallest difference decides, so the line passes
                                    // if any reading is within 2pt. Example: shCenter 177.8,
                                    // leftMargin 85, target 92.1 give diffCenter 85.7 and
                                    // diffOffset 0.7, which passes.
                                    float diffCenter = Math.Abs(shCenter - tamCot);

                                    // Offset from column start
                                    float diffOffset = Math.Abs(shCenter - leftMargin - tamCot);
                                    
                                    // Offset from page start (in case the header is not in a table)
                                    float cellLeft = leftMargin;
                                    try {
                                        if (parentCell != null) {
                                            float cL = Convert.ToSingle(parentCell.Range.get_Information(WdInformation.wdHorizontalPositionRelativeToPage));
                                            if (cL > 0 && cL < 300) cellLeft = cL;
                                        }
                                    } catch {}
                                    float diffPage = Math.Abs(shCenter - cellLeft - tamCot);

                                    // Use the smallest positive or 0 diff (if it's relative to page or relative to column)
                                    float minDiff = Math.Min(diffCenter, Math.Min(diffOffset, diffPage));
                                    // Cho phép lệch tối đa 2pt do làm tròn pixel của Word
                                    float tolerance = 2.0f;
                                    if (minDiff > tolerance)
                                    {
                                        // The reported line centre is given in the same frame as
                                        // the winning difference.
                                        float shPos = tamCot;
                                        if (minDiff == diffCenter) shPos = shCenter;
                                        else if (minDiff == diffOffset) shPos = shCenter - leftMargin;
                                        else shPos = shCenter - cellLeft;

                                        errors.Add(new ErrorInfo("SKIP", ctx, "CQ04_VT",
                                            "Đường kẻ dưới Tên cơ quan sai vị trí (lệch tâm chữ)",
                                            string.Format("Căn giữa tâm tên cơ quan (Tâm={0:F1}pt)", tamCot),
                                            string.Format("Tâm đường kẻ={0:F1}pt (lệch {1:F1}pt)", shPos, minDiff),
                                            "Dưới tên cơ quan ban hành", coQuanCtxStart, coQuanCtxEnd));
                                    }
                                }
                                catch { }
                            }
                            else if (belongsCell1c2 && !isDangDispatch)
                            {
                                // The column-2 branch runs only outside dispatch mode; as in
                                // column 1, the flag is set before any check.
                                hasValidColQuoc = true;

                                // A motto rule anchored in row 2 or lower is reported and its
                                // length and position are not checked.
                                if (parentCell != null && parentCell.ColumnIndex >= 2 && parentCell.RowIndex >= 2) {
                                    errors.Add(new ErrorInfo("SKIP", "", "QH07_ROW",
                                        "Đường kẻ Tiêu ngữ đặt sai vị trí (nằm ở dòng Địa danh, ngày tháng)",
                                        "Đường kẻ phải nằm ở ô (1,2) dưới dòng Tiêu ngữ",
                                        string.Format("Đang nằm ở ô ({0},2)", parentCell.RowIndex), "", -1, -1));
                                    continue;
                                }

                                float lenExpected = tieuNguLineExpected;
                                // A measured motto gets a tight tolerance, the larger of 2.5pt and
                                // 35% of the percentage; an estimated one gets the full
                                // percentage. Example at 158.5pt and 5%: measured gives ±2.77pt
                                // (155.73–161.27), estimated gives ±7.93pt (150.6–166.4). Here
                                // minDiff and maxDiff are width bounds, not differences.
                                float tol2 = tieuNguMeasured ? Math.Max(2.5f, lenExpected * tol * 0.35f) : (lenExpected * tol);
                                float minDiff = lenExpected - tol2;
                                float maxDiff = lenExpected + tol2;
                                string rule2 = tieuNguMeasured
                                    ? string.Format("Dài bằng tiêu ngữ (~{0:F1}pt, từ đầu Đ đến hết c)", lenExpected)
                                    : string.Format("Dài bằng tiêu ngữ font {0:F0} (~{1:F1}pt, sai số {2}%)", quocHieuFont, lenExpected, rulerTolerancePct);
                                string ctx2 = quocHieuPara != null ? NormalizeVietnamese(quocHieuPara.Range.Text).Trim() : "Độc lập - Tự do - Hạnh phúc";
                                int tieuNguCtxStart = anchor != null ? anchor.Start : (quocHieuPara != null ? quocHieuPara.Range.Start : -1);
                                int tieuNguCtxEnd = anchor != null ? anchor.End : (quocHieuPara != null ? quocHieuPara.Range.End : -1);

                                if (sh.Width < minDiff || sh.Width > maxDiff)
                                {
                                    errors.Add(new ErrorInfo("SKIP", ctx2, "QH07_LEN", 
                                        "Đường kẻ dưới Tiêu ngữ sai độ dài",
                                        rule2,
                                        string.Format("Dài {0:F1}pt ({1})", sh.Width, 
                                            sh.Width > maxDiff ? "quá dài, thò ra ngoài chữ" : "quá ngắn so với chữ"),
                                        "Dưới dòng Tiêu ngữ", tieuNguCtxStart, tieuNguCtxEnd));
                                }

                                // === Kiểm tra vị trí: thẳng đầu chữ "Đ" + kết thúc ở chữ "c" ===
                                try
                                {
                                    // Mép trái và mép phải kỳ vọng, ưu tiên giá trị đo được từ chữ thật.
                                    float leftExpected = tieuNguMeasured ? tieuNguLeft : 0f;
                                    // Expected left and right edges in column-2 coordinates;
                                    // measured motto bounds are used directly when available.
                                    float rightExpected = tieuNguMeasured ? tieuNguRight : 0f;
                                    bool boundValid = tieuNguMeasured;

                                    // Without a measurement, the first motto paragraph in the
                                    // line's own cell is measured. Failing that, its first
                                    // character's position relative to the text boundary gives the
                                    // left edge, and the expected length gives the right. The loop
                                    // stops at that first motto paragraph even when both attempts
                                    // fail.
                                    if (!boundValid && parentCell != null) {
                                        // Đo lại trên đoạn tiêu ngữ trong ô chứa đường kẻ
                                        foreach (Microsoft.Office.Interop.Word.Paragraph cp in parentCell.Range.Paragraphs)
                                        {
                                            string cpText = NormalizeVietnamese(cp.Range.Text).Trim();
                                            if (cpText.Contains("Độc lập") || cpText.Contains("Hạnh phúc"))
                                            {
                                                try {
                                                    float mLeft = 0f, mRight = 0f, mWidth = 0f;
                                                    if (TryMeasureTieuNguBounds(cp, out mLeft, out mRight, out mWidth))
                                                    {
                                                        leftExpected = mLeft;
                                                        rightExpected = mRight;
                                                        boundValid = true;
                                                    }
                                                    else if (cp.Range.Characters.Count > 0)
                                                    {
                                                        // Vị trí chữ đầu tiên so với lề chữ
                                                        Microsoft.Office.Interop.Word.Range letterRange = cp.Range.Characters[1];
                                                        float firstLeft = Convert.ToSingle(letterRange.get_Information(WdInformation.wdHorizontalPositionRelativeToTextBoundary));
                                                        // The character position is accepted only when
                                                        // strictly positive and smaller than the cell width.
                                                        if (firstLeft > 0 && firstLeft < parentCell.Width)
                                                        {
                                                            leftExpected = firstLeft;
                                                            rightExpected = leftExpected + tieuNguLineExpected;
                                                            boundValid = true;
                                                        }
                                                    }
                                                } catch {}
                                                break;
                                            }
                                        }
                                    }

                                    // The last fallback assumes the motto line is centred in
                                    // column 2, using the cell inner width, else the header's
                                    // column 2 width, else 255pt. Example: 255 and 158.5 give left
                                    // 48.25 and right 206.75.
                                    if (!boundValid)
                                    {
                                        // Không đo được → giả định đường kẻ căn giữa trong cột
                                        float cellWidth = 255f;
                                        if (parentCell != null)
                                        {
                                            try { cellWidth = parentCell.Width - parentCell.LeftPadding - parentCell.RightPadding; }
                                            catch { cellWidth = parentCell.Width; }
                                        }
                                        else if (header != null && header.Columns.Count >= 2)
                                        {
                                            try { cellWidth = header.Columns[2].Width; } catch { }
                                        }
                                        leftExpected = (cellWidth - tieuNguLineExpected) / 2;
                                        rightExpected = leftExpected + tieuNguLineExpected;
                                    }

                                    float rawLeft = sh.Left;
                                    // A centred shape's left edge is recomputed within its own
                                    // frame: the page, the text area (relative to the margin), or
                                    // the cell's inner width.
                                    if (rawLeft == (float)WdShapePosition.wdShapeCenter)
                                    {
                                        // Căn giữa theo vị trí tương đối: quy về mép trái trong khung tham chiếu
                                        if (sh.RelativeHorizontalPosition == WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage)
                                            rawLeft = (ps.PageWidth - sh.Width) / 2;
                                        else if (sh.RelativeHorizontalPosition == WdRelativeHorizontalPosition.wdRelativeHorizontalPositionMargin || parentCell == null)
                                            rawLeft = (ps.PageWidth - leftMargin - ps.RightMargin - sh.Width) / 2;
                                        else
                                        {
                                            float cw;
                                            try { cw = parentCell.Width - parentCell.LeftPadding - parentCell.RightPadding; }
                                            catch { cw = parentCell.Width; }
                                            rawLeft = (cw - sh.Width) / 2;
                                        }
                                    }
                                    float shLeft = rawLeft;
                                    float shRight = rawLeft + sh.Width;

                                    // Quy đổi Left của shape về tọa độ trong cột 2
                                    try {
                                        // Converts the left edge to column-2 coordinates. Page
                                        // frame: subtract leftMargin + colWidth (340 − 85 − 198.43
                                        // = 56.57). Margin frame: subtract colWidth only if Left
                                        // reaches within 5pt of column 2. Other non-column frames:
                                        // subtract colStart when Left ≥ colStart, else leftMargin
                                        // + colWidth when the parent cell is in column 2 and Left
                                        // ≥ leftMargin. Column-relative values stay as they are.
                                        if (sh.RelativeHorizontalPosition == WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage) {
                                            shLeft = rawLeft - (leftMargin + colWidth);
                                            shRight = shLeft + sh.Width;
                                        } else if (sh.RelativeHorizontalPosition == WdRelativeHorizontalPosition.wdRelativeHorizontalPositionMargin) {
                                            if (shLeft >= colWidth - 5f) { shLeft = rawLeft - colWidth; shRight = shLeft + sh.Width; }
                                        } else if (shLeft >= colStart && sh.RelativeHorizontalPosition != WdRelativeHorizontalPosition.wdRelativeHorizontalPositionColumn) {
                                            shLeft -= colStart;
                                            shRight -= colStart;
                                        } else if (parentCell != null && parentCell.ColumnIndex >= 2 && shLeft >= leftMargin && sh.RelativeHorizontalPosition != WdRelativeHorizontalPosition.wdRelativeHorizontalPositionColumn) {
                                            shLeft -= (leftMargin + colWidth);
                                            shRight -= (leftMargin + colWidth);
                                        }
                                    } catch {}

                                    float diffL = Math.Abs(shLeft - leftExpected);
                                    float diffR = Math.Abs(shRight - rightExpected);

                                    // Dung sai: đo thật → ±2pt; ước tính → ±4pt.
                                    float posTol = tieuNguMeasured ? 2f : 4f;

                                    // The position tolerance is 2pt when tieuNguMeasured holds and
                                    // 4pt otherwise. The right edge is enforced only when
                                    // tieuNguMeasured holds, even if the edges were re-measured
                                    // from the cell.
                                    if (diffL > posTol || (tieuNguMeasured && diffR > posTol)) {
                                        string detail = "";
                                        // The detail names both edges when both are off, otherwise
                                        // only the one that is.
                                        if (diffL > posTol && diffR > posTol) detail = string.Format("Lệch đầu Đ {0:F1}pt, lệch đuôi c {1:F1}pt", diffL, diffR);
                                        else if (diffL > posTol) detail = string.Format("Lệch đầu Đ {0:F1}pt (Left={1:F1}pt vs chuẩn {2:F1}pt)", diffL, shLeft, leftExpected);
                                        else detail = string.Format("Lệch đuôi c {0:F1}pt (kết thúc={1:F1}pt vs chuẩn {2:F1}pt)", diffR, shRight, rightExpected);

                                        errors.Add(new ErrorInfo("SKIP", ctx2, "QH07_VT",
                                            "Đường kẻ dưới Tiêu ngữ sai vị trí",
                                            string.Format("Thẳng đầu chữ Đ (Left≈{0:F1}pt) và kết thúc ở chữ c", leftExpected),
                                            detail,
                                            "Dưới dòng Tiêu ngữ", tieuNguCtxStart, tieuNguCtxEnd));
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                }

                // Kiểm tra đường gạch giả bằng ký tự (văn bản nội bộ)
                if (!isDangDispatch && header != null && header.Columns.Count >= 2)
                {
                    // This fallback runs only outside dispatch mode with a two-column header, and
                    // for each column only when no rule of any form was recorded earlier.
                    if (!hasLinesInHeaderTable)
                    {
                        Microsoft.Office.Interop.Word.Paragraph bsPara = null;
                        try
                        {
                            // The first paragraph of cell (1,1) accepted by IsPureTextDividerPara
                            // is taken as a typed divider.
                            foreach (Microsoft.Office.Interop.Word.Paragraph p in header.Cell(1, 1).Range.Paragraphs)
                            {
                                if (IsPureTextDividerPara(p)) { bsPara = p; break; }
                            }
                        }
                        catch { }

                        if (bsPara != null)
                        {
                            hasLinesInHeaderTable = true;
                            string ctText = NormalizeVietnamese(bsPara.Range.Text).Trim();
                            // The width comes from EstimateTextDividerWidth. The bounds use the
                            // same 30%–52% share, but tol is applied before the 18/85pt clamps, so
                            // the upper bound never exceeds 85pt here. Example: 172.8pt gives
                            // 49.25 and 94.35, so 49.25–85pt.
                            float bsW = EstimateTextDividerWidth(bsPara);
                            float minLen = coQuanLineExpected * 0.3f * (1 - tol);
                            float maxLen = coQuanLineExpected * 0.52f * (1 + tol);
                            if (minLen < 18) minLen = 18; if (maxLen > 85) maxLen = 85;
                            if (minLen > maxLen * 0.85f) minLen = maxLen * 0.65f;
                            string rule = string.Format("Đường kẻ nét liền chuẩn đồ họa, dài 1/3 - 1/2 tên cơ quan (~{0:F0}-{1:F0}pt)",
                                coQuanLineExpected * 0.33f, coQuanLineExpected * 0.50f);

                            // A typed divider always produces exactly one CQ04 entry: too long,
                            // too short, or the right length but still not a drawn line.
                            if (bsW > maxLen)
                            {
                                errors.Add(new ErrorInfo("SKIP", ctText, "CQ04",
                                    "Đường kẻ dưới Tên cơ quan sai độ dài (Dùng ký tự gạch quá dài)",
                                    rule,
                                    string.Format("Dùng dòng ký tự '{0}' dài ~{1:F0}pt (> 1/2 tên cơ quan)", ctText, bsW),
                                    "Ô (1,1) dưới Tên cơ quan", bsPara.Range.Start, bsPara.Range.End));
                            }
                            else if (bsW < minLen)
                            {
                                errors.Add(new ErrorInfo("SKIP", ctText, "CQ04",
                                    "Đường kẻ dưới Tên cơ quan sai độ dài (Dùng ký tự gạch quá ngắn)",
                                    rule,
                                    string.Format("Dùng dòng ký tự '{0}' dài ~{1:F0}pt (< 1/3 tên cơ quan)", ctText, bsW),
                                    "Ô (1,1) dưới Tên cơ quan", bsPara.Range.Start, bsPara.Range.End));
                            }
                            else
                            {
                                errors.Add(new ErrorInfo("SKIP", ctText, "CQ04",
                                    "Đường kẻ dưới Tên cơ quan chưa đúng chuẩn đồ họa",
                                    rule,
                                    string.Format("Đang dùng dòng ký tự '{0}' thay vì đường kẻ nét liền", ctText),
                                    "Ô (1,1) dưới Tên cơ quan", bsPara.Range.Start, bsPara.Range.End));
                            }
                        }
                        else
                        {
                            // With nothing found for column 1, the error covers the agency
                            // paragraph, or the whole cell (1,1) when that paragraph was not
                            // located.
                            Microsoft.Office.Interop.Word.Range rng = coQuanPara != null ? coQuanPara.Range : header.Cell(1, 1).Range;
                            errors.Add(new ErrorInfo("SKIP", "", "CQ04_MISS",
                                "Thiếu đường kẻ dưới Tên cơ quan ban hành",
                                "Có đường kẻ nét liền dài 1/3 - 1/2 tên cơ quan, căn giữa ô (1,1)",
                                "Chưa có đường kẻ dưới tên cơ quan ban hành",
                                "Ô (1,1) dưới Tên cơ quan", rng.Start, rng.End));
                        }
                    }

                    // Mirrors the column-1 fallback for the motto; the measured tolerance floor is
                    // 3pt here instead of 2.5pt. Example: a measured 158.5pt gives ±3pt, so
                    // 155.5–161.5.
                    if (!hasValidColQuoc)
                    {
                        Microsoft.Office.Interop.Word.Paragraph cqPara = null;
                        try
                        {
                            foreach (Microsoft.Office.Interop.Word.Paragraph p in header.Cell(1, 2).Range.Paragraphs)
                            {
                                if (IsPureTextDividerPara(p)) { cqPara = p; break; }
                            }
                        }
                        catch { }

                        if (cqPara != null)
                        {
                            hasValidColQuoc = true;
                            string ctText = NormalizeVietnamese(cqPara.Range.Text).Trim();
                            float cqW = EstimateTextDividerWidth(cqPara);
                            float defLen = tieuNguLineExpected;
                            float tol2 = tieuNguMeasured ? Math.Max(3f, defLen * tol * 0.35f) : (defLen * tol);
                            float minLen = defLen - tol2;
                            float maxLen = defLen + tol2;
                            string rule = string.Format("Đường kẻ nét liền chuẩn đồ họa, dài bằng dòng chữ Tiêu ngữ (~{0:F1}pt)", defLen);

                            // As in column 1, a typed divider is always reported, with code
                            // QH07_LEN for all three outcomes.
                            if (cqW < minLen) {
                                errors.Add(new ErrorInfo("SKIP", ctText, "QH07_LEN",
                                    "Đường kẻ dưới Tiêu ngữ sai độ dài (Dùng ký tự gạch quá ngắn)",
                                    rule,
                                    string.Format("Dùng dòng ký tự '{0}' dài ~{1:F0}pt (ngắn hơn dòng chữ ~{2:F0}pt)", ctText, cqW, defLen),
                                    "Ô (1,2) dưới dòng Tiêu ngữ", cqPara.Range.Start, cqPara.Range.End));
                            } else if (cqW > maxLen) {
                                errors.Add(new ErrorInfo("SKIP", ctText, "QH07_LEN",
                                    "Đường kẻ dưới Tiêu ngữ sai độ dài (Dùng ký tự gạch quá dài)",
                                    rule,
                                    string.Format("Dùng dòng ký tự '{0}' dài ~{1:F0}pt (dài hơn dòng chữ ~{2:F0}pt)", ctText, cqW, defLen),
                                    "Ô (1,2) dưới dòng Tiêu ngữ", cqPara.Range.Start, cqPara.Range.End));
                            } else {
                                errors.Add(new ErrorInfo("SKIP", ctText, "QH07_LEN",
                                    "Đường kẻ dưới Tiêu ngữ chưa đúng chuẩn đồ họa",
                                    rule,
                                    string.Format("Đang dùng dòng ký tự '{0}' thay vì đường kẻ nét liền", ctText),
                                    "Ô (1,2) dưới dòng Tiêu ngữ", cqPara.Range.Start, cqPara.Range.End));
                            }
                        }
                        else
                        {
                            // The missing-line error covers the motto paragraph, or the whole cell
                            // (1,2) when it was not located.
                            Microsoft.Office.Interop.Word.Range rng = quocHieuPara != null ? quocHieuPara.Range : header.Cell(1, 2).Range;
                            errors.Add(new ErrorInfo("SKIP", "", "QH07_MISS",
                                "Thiếu đường kẻ dưới Tiêu ngữ",
                                string.Format("Có đường kẻ nét liền dài bằng tiêu ngữ (~{0:F1}pt)", tieuNguLineExpected),
                                "Chưa có đường kẻ dưới dòng Tiêu ngữ",
                                "Ô (1,2) dưới dòng Tiêu ngữ", rng.Start, rng.End));
                        }
                    }
                }
                else if (!isDangDispatch && header == null)
                {
                    // Trường hợp không dùng bảng tiêu đề
                    for (int i = Math.Min(doc.Paragraphs.Count, 15), p = 1; p <= i; p++)
                    {
                        // Without a header table, typed dividers among the first 15 paragraphs are
                        // classified by the paragraph just before them. Motto words lead to the
                        // column-2 check, and agency words (here including "PHÒNG ") to the
                        // column-1 check. A divider in the first paragraph has no predecessor and
                        // is ignored. Each paragraph has its own try, so one failure does not stop
                        // the scan.
                        try {
                            Microsoft.Office.Interop.Word.Paragraph para = doc.Paragraphs[p];
                            if (IsPureTextDividerPara(para)) {
                                string pt = NormalizeVietnamese(para.Range.Text).Trim();
                                float ptW = EstimateTextDividerWidth(para);
                                string prevText = p > 1 ? NormalizeVietnamese(doc.Paragraphs[p - 1].Range.Text).Trim() : "";
                                
                                if (prevText.Contains("Độc lập") || prevText.Contains("Hạnh phúc")) {
                                    hasValidColQuoc = true;
                                    // Same tolerance as the table case, but a divider of
                                    // acceptable length adds no error here.
                                    float tol2 = tieuNguMeasured ? Math.Max(3f, tieuNguLineExpected * tol * 0.35f) : (tieuNguLineExpected * tol);
                                    if (ptW < tieuNguLineExpected - tol2 || ptW > tieuNguLineExpected + tol2) {
                                        errors.Add(new ErrorInfo("SKIP", pt, "QH07_LEN",
                                            "Đường kẻ dưới Tiêu ngữ sai độ dài",
                                            string.Format("Đường kẻ nét liền chuẩn đồ họa, dài bằng dòng chữ Tiêu ngữ (~{0:F1}pt)", tieuNguLineExpected),
                                            string.Format("Dùng dòng ký tự '{0}' dài ~{1:F0}pt (không bằng chữ ~{2:F0}pt)", pt, ptW, tieuNguLineExpected),
                                            "Dưới dòng Tiêu ngữ", para.Range.Start, para.Range.End));
                                    }
                                } else if (prevText.Length > 0 && (prevText.Contains("ỦY BAN") || prevText.Contains("SỞ ") || prevText.Contains("BỘ ") || prevText.Contains("CÔNG TY") || prevText.Contains("TẬP ĐOÀN") || prevText.Contains("PHÒNG "))) {
                                    hasLinesInHeaderTable = true;
                                    // Column-1 bounds here run from 30%×(1−tol) to 52%×(1+tol) of
                                    // the expected width, with no 18/85pt clamps. Example: 172.8pt
                                    // gives 49.25–94.35pt.
                                    float minLen = coQuanLineExpected * 0.3f * (1 - tol), maxLen = coQuanLineExpected * 0.52f * (1 + tol);
                                    if (ptW > maxLen || ptW < minLen) {
                                        errors.Add(new ErrorInfo("SKIP", pt, "CQ04",
                                            "Đường kẻ dưới Tên cơ quan sai độ dài",
                                            string.Format("Đường kẻ nét liền chuẩn đồ họa, dài 1/3 - 1/2 tên cơ quan (~{0:F0}-{1:F0}pt)", coQuanLineExpected * 0.33f, coQuanLineExpected * 0.50f),
                                            string.Format("Dùng dòng ký tự '{0}' dài ~{1:F0}pt (không đúng 1/3 - 1/2 cơ quan)", pt, ptW),
                                            "Dưới dòng Tên cơ quan", para.Range.Start, para.Range.End));
                                    }
                                }
                            }
                        } catch {}
                    }
                    // The flags also reflect floating shapes classified earlier, so these errors
                    // are added only when neither a shape nor a typed divider was found; both
                    // carry -1 for their positions.
                    if (!hasLinesInHeaderTable) {
                        errors.Add(new ErrorInfo("SKIP", "", "CQ04_MISS",
                            "Thiếu đường kẻ dưới Tên cơ quan ban hành",
                            "Có đường kẻ nét liền dài 1/3 - 1/2 tên cơ quan",
                            "Chưa có đường kẻ dưới tên cơ quan ban hành",
                            "Đầu văn bản", -1, -1));
                    }
                    if (!hasValidColQuoc) {
                        errors.Add(new ErrorInfo("SKIP", "", "QH07_MISS",
                            "Thiếu đường kẻ dưới Tiêu ngữ",
                            string.Format("Có đường kẻ nét liền dài bằng tiêu ngữ (~{0:F1}pt)", tieuNguLineExpected),
                            "Chưa có đường kẻ dưới dòng Tiêu ngữ",
                            "Đầu văn bản", -1, -1));
                    }
                }
            }
            catch { }
        }
    }
}
