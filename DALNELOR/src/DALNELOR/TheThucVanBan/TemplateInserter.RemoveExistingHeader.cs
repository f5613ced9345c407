using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    public static partial class TemplateInserter
    {
        /// <summary>
        /// Khi vị trí chèn nằm trong một bảng Quốc hiệu / Tiêu đề Đảng đã có (bảng chứa "CỘNG HÒA XÃ
        /// HỘI CHỦ NGHĨA", "Độc lập - Tự do - Hạnh phúc" hoặc "ĐẢNG CỘNG SẢN VIỆT NAM"), chỉ xóa đúng
        /// bảng đó cùng các đường kẻ neo trong nó, rồi đưa range về vị trí của bảng cũ. Bảng khác và
        /// phần đầu trang (header) không bị động tới.
        /// </summary>
        private static void RemoveExistingHeaderTableIfAny(Application app, Document doc, ref Range range)
        {
            if (doc == null || range == null) return;
            try
            {
                if (range.Tables.Count == 0) return;
                Table tbl = range.Tables[1];
                string tText = CheckerEngine.NormalizeVietnamese(tbl.Range.Text ?? "").ToUpper();
                bool isHeader = tText.Contains("CỘNG HÒA XÃ HỘI CHỦ NGHĨA") || tText.Contains("CỘNG HOÀ XÃ HỘI CHỦ NGHĨA") ||
                                tText.Contains("ĐỘC LẬP - TỰ DO - HẠNH PHÚC") || tText.Contains("ĐẢNG CỘNG SẢN VIỆT NAM");
                if (!isHeader) return;

                int tStart = tbl.Range.Start, tEnd = tbl.Range.End;
                // Ruler lines anchored in the old table would otherwise stay behind on the page.
                List<Shape> lines = new List<Shape>();
                foreach (Shape sh in doc.Shapes)
                {
                    int a = -1;
                    try { a = sh.Anchor.Start; } catch { }
                    if (a >= tStart && a < tEnd && CheckerEngine.IsRulerLineShape(sh)) lines.Add(sh);
                }
                foreach (Shape sh in lines) { try { sh.Delete(); } catch { } }

                tbl.Delete();
                range = doc.Range(tStart, tStart);
            }
            catch { }
        }
    }
}
