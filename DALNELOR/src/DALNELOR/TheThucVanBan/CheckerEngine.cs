/*
 * Runs a fixed sequence of formatting checks over a Word document through Office interop and
 * collects the findings as ErrorInfo items. CheckDocument is the entry point and hands off to
 * RunNativeChecker. RunNativeChecker reads the document text once, caches the spans of non-summary
 * tables, and passes both to the individual checks. The helpers recognise the error-summary table
 * (and ranges inside or after it) so that it can be told apart from the document's own content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    public partial class CheckerEngine
    {
        /// <summary>
        /// Points per millimetre (72 pt per inch / 25.4 mm per inch), e.g. a 20 mm margin is 20 ×
        /// 2.83465 ≈ 56.69 pt.
        /// </summary>
        public const float MM_TO_PT = 2.83465f;
        
        public static string NormalizeVietnamese(string input)
        {
            if (string.IsNullOrEmpty(input)) return "";
            return input.Replace("\r", " ").Replace("\u0007", " ").Trim();
        }

        public static bool IsSummaryTable(Table tbl)
        {
            if (tbl == null) return false;
            try
            {
                // A summary table is recognised only by shape and headers: exactly five columns,
                // "STT" in the first header cell and "Mã" in the second.
                if (tbl.Columns.Count == 5)
                {
                    string h1 = tbl.Cell(1, 1).Range.Text;
                    string h2 = tbl.Cell(1, 2).Range.Text;
                    if (h1 != null && h2 != null)
                    {
                        if (h1.Contains("STT") && (h2.Contains("Mã") || h2.Contains("Mã lỗi"))) return true;
                    }
                }
            }
            catch { }
            return false;
        }

        public static bool IsSummaryTableRange(Range rng, int summaryStart = -1)
        {
            if (rng == null) return false;
            try
            {
                // A negative summaryStart means the caller gave none, so it is looked up from the
                // range's document on each call.
                if (summaryStart < 0) summaryStart = GetSummaryTableStart(rng.Document);
                // The 10-character margin also catches text just before the table; with a start of
                // 5000, any range starting at 4990 or later counts.
                if (rng.Start >= summaryStart - 10) return true;
                
                string t = rng.Text;
                if (!string.IsNullOrEmpty(t))
                {
                    if (t.Contains("BẢNG TỔNG HỢP LỖI") || t.StartsWith("Ngày kiểm tra:") || t.StartsWith("Chú thích màu:"))
                        return true;
                }
                if ((bool)rng.get_Information(WdInformation.wdWithInTable))
                {
                    // Tables is 1-based, so this takes the first table that contains the range.
                    Table tbl = rng.Tables[1];
                    if (IsSummaryTable(tbl)) return true;
                }
            }
            catch { }
            return false;
        }

        public static List<ErrorInfo> CheckDocument(Document doc, bool checkRuler = false, int rulerTolerancePct = 5, Action<int, string> onProgress = null)
        {
            List<ErrorInfo> errors = new List<ErrorInfo>();
            // A null document yields an empty list rather than an exception.
            if (doc == null) return errors;

            RunNativeChecker(doc, errors, checkRuler, rulerTolerancePct, onProgress);
            return errors;
        }

        private static void RunNativeChecker(Document doc, List<ErrorInfo> errors, bool checkRuler, int rulerTolerancePct = 5, Action<int, string> onProgress = null)
        {
            string docText = "";
            // The text is read once and shared by the text-based checks, and it stays empty if the
            // read fails.
            try { docText = doc.Content.Text ?? ""; } catch {}

            // Pre-caching table intervals as Tuples for high-performance interval checks
            List<Tuple<int, int>> tableIntervals = new List<Tuple<int, int>>();
            try
            {
                // Summary tables are left out so that the checks treat their cells as ordinary
                // body text.
                for (int i = 1; i <= doc.Tables.Count; i++)
                {
                    Table tbl = doc.Tables[i];
                    if (!IsSummaryTable(tbl))
                    {
                        tableIntervals.Add(System.Tuple.Create(tbl.Range.Start, tbl.Range.End));
                    }
                }
            }
            catch { }
            Func<int, bool> IsInAnyTable = (pos) =>
            {
                for (int i = 0; i < tableIntervals.Count; i++)
                {
                    // Intervals are half-open: a position equal to a table's End is outside it.
                    if (pos >= tableIntervals[i].Item1 && pos < tableIntervals[i].Item2) return true;
                }
                return false;
            };

            // Configuration is loaded before any check runs.
            UserConfig.EnsureLoaded(true);

            if (onProgress != null) onProgress(5, "Đang kiểm tra khổ giấy & lề in trang A4...");
            CheckPageSetup(doc, errors);
            CheckTrailingEmptyPage(doc, errors);
            CheckExcessiveLineBreaks(doc, errors, IsInAnyTable, docText);

            if (onProgress != null) onProgress(15, "Đang kiểm tra bảng biểu, Quốc hiệu & Cơ quan ban hành...");
            CheckTableOverflow(doc, errors);
            CheckHeaderTable(doc, errors, checkRuler);

            if (onProgress != null) onProgress(30, "Đang kiểm tra Trích yếu văn bản & khối Kính gửi...");
            CheckTrichYeu(doc, errors, docText);
            CheckKinhGui(doc, errors, docText);

            if (onProgress != null) onProgress(45, "Đang kiểm tra nội dung, căn cứ & dấu câu kết thúc...");
            CheckBodyAndSignature(doc, errors, IsInAnyTable, docText);

            if (onProgress != null) onProgress(60, "Đang kiểm tra Nơi nhận, Bảng chữ ký & Thẩm quyền ký...");
            CheckNoiNhan(doc, errors, docText);
            CheckSignatureAndPageSplit(doc, errors, docText);
            CheckQuyenHanKy(doc, errors);

            if (onProgress != null) onProgress(75, "Đang kiểm tra đánh số trang & phụ lục...");
            CheckPageNumbering(doc, errors);
            CheckPhuLuc(doc, errors, docText);

            if (onProgress != null) onProgress(85, "Đang kiểm tra thể loại văn bản & Quyết định...");
            CheckTheLoaiVaQuyetDinh(doc, errors, docText);

            if (onProgress != null) onProgress(90, "Đang kiểm tra toàn diện font chữ Times New Roman toàn văn bản...");
            CheckAllFontTimesNewRoman(doc, errors);

            // The ruler-line check runs only on request, using rulerTolerancePct as its percentage
            // tolerance.
            if (checkRuler)
            {
                if (onProgress != null) onProgress(95, "Đang kiểm tra độ dài đường kẻ tiêu chuẩn...");
                CheckRulerLines(doc, errors, rulerTolerancePct);
            }
            
            // The last report is 98. No 100 is sent here, so finishing is left to the caller.
            if (onProgress != null) onProgress(98, "Tổng hợp danh sách lỗi...");
        }
    }
}
