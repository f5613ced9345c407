using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DALNELOR.TheThucVanBan;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace DALNELOR.Tests
{
    public class SoatLoiTests
    {
        // A Decree 30 official letter: header table (agency | motto, number and subject | place and date),
        // recipient line, body, closing mark, and the recipients / signature table.
        internal static readonly string[] CongVan = {
            "TỔNG CÔNG TY ĐIỆN LỰC MIỀN BẮC\rCÔNG TY ĐIỆN LỰC NINH BÌNH\tCỘNG HÒA XÃ HỘI CHỦ NGHĨA VIỆT NAM\rĐộc lập - Tự do - Hạnh phúc",
            "Số: 123/PCNB-KT\rV/v triển khai kế hoạch bảo dưỡng lưới điện\tNinh Bình, ngày 05 tháng 03 năm 2025",
            "Kính gửi: Các phòng, ban thuộc Công ty",
            "Thực hiện kế hoạch năm 2025, Công ty đề nghị các đơn vị triển khai công tác bảo dưỡng lưới điện theo đúng tiến độ đã đề ra.",
            "Đề nghị các đơn vị nghiêm túc thực hiện./.",
            "Nơi nhận:\r- Như trên;\r- Lưu: VT, KT.\tGIÁM ĐỐC\r\r\r\r\r\r\r\rNguyễn Văn Bình",
        };

        internal static Word.Paragraph Para(Word.Document doc, string start)
        {
            return doc.Paragraphs.Cast<Word.Paragraph>().First(p => p.Range.Text.StartsWith(start));
        }

        private static void Set(Word.Range r, float size, int bold, int italic, Word.WdParagraphAlignment align, float spaceAfter = 0f)
        {
            r.Font.Size = size; r.Font.Bold = bold; r.Font.Italic = italic; r.ParagraphFormat.Alignment = align; r.ParagraphFormat.SpaceAfter = spaceAfter;
        }

        /// <summary>Formats the letter the way Decree 30 asks (sizes, weights, alignment, margins).</summary>
        internal static void WellFormed(Word.Document doc)
        {
            var c = Word.WdParagraphAlignment.wdAlignParagraphCenter;
            doc.PageSetup.TopMargin = doc.PageSetup.BottomMargin = doc.PageSetup.RightMargin = 56.7f; doc.PageSetup.LeftMargin = 85.05f;
            foreach (Word.Paragraph p in doc.Tables[1].Range.Paragraphs) p.Alignment = c;
            Set(Para(doc, "TỔNG CÔNG TY").Range, 13, 0, 0, c);
            Set(Para(doc, "CÔNG TY ĐIỆN LỰC").Range, 13, 1, 0, c, 6);
            Set(Para(doc, "CỘNG HÒA").Range, 12, 1, 0, c);
            Set(Para(doc, "Độc lập").Range, 13, 1, 0, c, 6);
            Set(Para(doc, "Số:").Range, 13, 0, 0, c);
            Set(Para(doc, "V/v").Range, 12, 0, 0, c);
            Set(Para(doc, "Ninh Bình,").Range, 14, 0, 1, c);
            Set(Para(doc, "Kính gửi").Range, 14, 0, 0, c);
            foreach (var start in new[] { "Thực hiện", "Đề nghị" })
            {
                var p = Para(doc, start);
                Set(p.Range, 14, 0, 0, Word.WdParagraphAlignment.wdAlignParagraphJustify, 6);
                p.FirstLineIndent = 36f; p.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceMultiple; p.LineSpacing = 14.4f;
            }
            Set(Para(doc, "Nơi nhận").Range, 12, 1, 1, Word.WdParagraphAlignment.wdAlignParagraphLeft);
            foreach (var start in new[] { "- Như", "- Lưu" }) Set(Para(doc, start).Range, 11, 0, 0, Word.WdParagraphAlignment.wdAlignParagraphLeft);
            foreach (Word.Paragraph p in doc.Tables[2].Cell(1, 2).Range.Paragraphs) Set(p.Range, 14, 1, 0, c);
        }

        private static int SoLoi(List<string> msgs)
        {
            var m = msgs.Select(x => Regex.Match(x, @"Phát hiện (\d+) lỗi")).First(x => x.Success);
            return int.Parse(m.Groups[1].Value);
        }

        private static bool CoToMau(Word.Document doc)
        {
            return doc.Content.Characters.Cast<Word.Range>().Any(ch => ch.HighlightColorIndex == Word.WdColorIndex.wdYellow);
        }

        [Fact]
        public void SoatLoiThongBaoSoLoiVaToMauTheoCaHaiBoQuyChuan()
        {
            RuleStandard old = UserConfig.CurrentStandard;
            try
            {
                var counts = new Dictionary<RuleStandard, int[]>();
                foreach (RuleStandard std in new[] { RuleStandard.ND30, RuleStandard.HD05_Dang })
                {
                    UserConfig.CurrentStandard = std;
                    var good = new AddIn(CongVan);
                    WellFormed(good.Doc);
                    var bad = new AddIn(CongVan);
                    WellFormed(bad.Doc);
                    Para(bad.Doc, "Thực hiện").Range.Font.Name = "Arial";
                    Para(bad.Doc, "Độc lập").Range.Delete();
                    var date = Para(bad.Doc, "Ninh Bình,").Range;
                    bad.Doc.Range(date.Start, date.End - 2).Text = "Ninh Bình 5/3/2025";

                    int nGood = SoLoi(good.Click("btnSoatLoi"));
                    int nBad = SoLoi(bad.Click("btnSoatLoi"));
                    counts[std] = new[] { nGood, nBad };
                    Assert.True(nGood < nBad, std + ": " + nGood + " vs " + nBad);
                    Assert.True(CoToMau(bad.Doc));
                    var codes = CheckerEngine.CheckDocument(bad.Doc).Select(e => e.Code).ToList();
                    Assert.Contains("F01", codes);
                    // The Party rule set reports with its own codes.
                    Assert.Equal(std == RuleStandard.HD05_Dang, codes.Any(x => x.StartsWith("D_")));

                    // A recipient line naming a title does not end the list.
                    var nn = CongVan.Take(5).Concat(new[] { "Nơi nhận:", "- Như trên;", "- Chủ tịch UBND tỉnh (để b/c);", "- Lưu: VT, KT.", "GIÁM ĐỐC", "Nguyễn Văn Bình" }).ToArray();
                    var nnCodes = CheckerEngine.CheckDocument(new AddIn(nn).Doc).Select(e => e.Code).ToList();
                    Assert.DoesNotContain("NN06", nnCodes);
                    Assert.DoesNotContain("NN03", nnCodes);
                }
            }
            finally { UserConfig.CurrentStandard = old; }
        }

        [Fact]
        public void SoatLoiHuyGiuaChungThiKhongToMau()
        {
            // A long letter, so that the progress form is up well past the first 100 ms.
            var lines = new List<string>(CongVan);
            for (int i = 0; i < 150; i++) lines.Insert(4, "Nội dung đoạn " + i + " của công văn trình bày trên nhiều trang giấy.");
            var a = new AddIn(lines.ToArray());
            var msgs = a.Click("btnSoatLoi", null, f =>
            {
                var cancel = Ui.All<Button>(f).FirstOrDefault(b => b.Text == "Hủy bỏ");
                if (cancel == null) return false;
                cancel.PerformClick();
                return true;
            });
            Assert.Equal(new[] { "Đã hủy tiến trình soát lỗi." }, msgs);
            Assert.False(CoToMau(a.Doc));
        }

        [Fact]
        public void XoaToMauXoaCaBangTongHopLoiCu()
        {
            var a = new AddIn(CongVan);
            string text = a.Text;
            var errors = CheckerEngine.CheckDocument(a.Doc);
            // Without a summary table the checks run to the end of the document.
            Assert.Equal(a.Doc.Content.End, CheckerEngine.GetSummaryTableStart(a.Doc));

            a.Click("btnSoatLoi");
            Assert.True(CoToMau(a.Doc));
            typeof(CheckerEngine).GetMethod("InsertErrorSummaryTable_Legacy", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { a.Doc, errors });
            Assert.Contains("BẢNG TỔNG HỢP LỖI", a.Text);
            // The summary block starts where the letter ended, and the checks leave it out.
            int start = CheckerEngine.GetSummaryTableStart(a.Doc);
            Assert.InRange(start, text.Length - 1, text.Length);
            Assert.DoesNotContain("BẢNG TỔNG HỢP LỖI", a.Doc.Range(0, start).Text);
            Assert.Equal(errors.Select(e => e.Code), CheckerEngine.CheckDocument(a.Doc).Select(e => e.Code));

            a.Click("btnXoaToMau");
            Assert.False(CoToMau(a.Doc));
            Assert.Equal(text.TrimEnd('\r'), a.Text.TrimEnd('\r'));
            Assert.False(a.Doc.Bookmarks.Exists("DALNELOR_BANG_LOI"));
        }

        [Fact]
        public void SuaTuDongLamMatCacLoiDaSua()
        {
            var a = new AddIn(CongVan);
            var before = CheckerEngine.CheckDocument(a.Doc, UserConfig.KiemTraDuongKe, UserConfig.DuongKeSaiSoPercent);
            var msgs = a.Click("btnSuaTuDong");
            var after = CheckerEngine.CheckDocument(a.Doc, UserConfig.KiemTraDuongKe, UserConfig.DuongKeSaiSoPercent);
            int n = int.Parse(Regex.Match(msgs.Single(), @"Đã tự động sửa (\d+) lỗi").Groups[1].Value);
            var left = new HashSet<string>(after.Select(e => e.Code + "|" + e.Target));
            Assert.Equal(before.Count(e => !left.Contains(e.Code + "|" + e.Target)), n);
            var codesAfter = after.Select(e => e.Code).ToList();
            foreach (string code in new[] { "QH03", "TN03", "CQ02", "SK05", "N03", "N04", "NN01", "KY01", "CQ04_MISS", "QH07_MISS" })
            {
                Assert.Contains(before, e => e.Code == code);
                Assert.DoesNotContain(code, codesAfter);
            }
        }

        [Fact]
        public void SuaLoiDaChonChiSuaNhomDuocChon()
        {
            var a = new AddIn(CongVan);
            var before = CheckerEngine.CheckDocument(a.Doc);
            var justify = before.Where(e => e.Code == "N04").ToList();
            Assert.Single(justify);

            // Nothing selected: the document stays as it was.
            Assert.Equal(0, FormatFixer.FixSelectedErrors(a.Doc, justify, FixOptions.None));
            // A header group does not touch a body error.
            Assert.Equal(0, FormatFixer.FixSelectedErrors(a.Doc, justify, FixOptions.QuocHieuTieuNgu));
            Assert.Contains(CheckerEngine.CheckDocument(a.Doc), e => e.Code == "N04");

            Assert.Equal(1, FormatFixer.FixSelectedErrors(a.Doc, justify, FixOptions.CanDeuJustify));
            var after = CheckerEngine.CheckDocument(a.Doc);
            Assert.DoesNotContain(after, e => e.Code == "N04");
            // Errors that were not in the list are left alone.
            Assert.Contains(after, e => e.Code == "QH03");
            Assert.Contains(after, e => e.Code == "N03");
        }

        [Fact]
        public void CanDauKetThucVaBangChuKyXoaDongTrongGiuaHai()
        {
            // 47 lines and an empty one fill page 1; the signature table starts on page 2.
            var lines = new List<string>();
            for (int i = 0; i < 46; i++) lines.Add("Nội dung đoạn " + i + ".");
            lines.Add("Trân trọng./."); lines.Add("");
            lines.Add("Nơi nhận:\r- Như trên;\tGIÁM ĐỐC");
            var a = new AddIn(lines.ToArray());
            Assert.True(FormatFixer.AlignDotSlashAndSignatureTable(a.Doc));
            Assert.DoesNotContain("./.\r\r", a.Text);
            int ts = a.Doc.Tables[1].Range.Start;
            Assert.Equal(1, (int)a.Doc.Range(ts, ts).get_Information(Word.WdInformation.wdActiveEndPageNumber));
        }

        [Fact]
        public void DanhSoTrangOGiuaDauTrangTuTrangHai()
        {
            var lines = new List<string>(CongVan);
            for (int i = 0; i < 80; i++) lines.Insert(4, "Nội dung đoạn " + i + " của công văn trình bày trên nhiều trang giấy.");
            Func<Word.Document, List<string>> st = d => CheckerEngine.CheckDocument(d).Select(e => e.Code).Where(c => c.StartsWith("ST")).ToList();

            Assert.Empty(st(new AddIn(CongVan).Doc));
            var a = new AddIn(lines.ToArray());
            Assert.True(a.Doc.ComputeStatistics(Word.WdStatistic.wdStatisticPages) > 1);
            Assert.Equal(new[] { "ST01" }, st(a.Doc));

            var footer = a.Doc.Sections[1].Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary];
            footer.PageNumbers.Add(Word.WdPageNumberAlignment.wdAlignPageNumberRight);
            Assert.Equal(new[] { "ST02", "ST03", "ST04", "ST05" }, st(a.Doc));

            footer.Range.Fields[1].Delete();
            var header = a.Doc.Sections[1].Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary];
            header.PageNumbers.Add(Word.WdPageNumberAlignment.wdAlignPageNumberCenter);
            header.Range.Font.Size = 13f;
            a.Doc.PageSetup.DifferentFirstPageHeaderFooter = -1;
            Assert.Empty(st(a.Doc));

            // A closing mark after the signature table (in an attached part) is not the letter's.
            var k = new List<string>(CongVan);
            for (int i = 0; i < 60; i++) k.Add("Nội dung phần kèm theo đoạn " + i + " trình bày trên nhiều trang giấy.");
            k.Add("Hết phần kèm theo./.");
            Assert.DoesNotContain(CheckerEngine.CheckDocument(new AddIn(k.ToArray()).Doc), e => e.Code == "KY08");
        }

        [Fact]
        public void TrichYeuDuoiTenLoaiVaDuongKe()
        {
            string[] qd = {
                "CÔNG TY ĐIỆN LỰC NINH BÌNH\tCỘNG HÒA XÃ HỘI CHỦ NGHĨA VIỆT NAM\rĐộc lập - Tự do - Hạnh phúc",
                "Số: 12/QĐ-PCNB\tNinh Bình, ngày 05 tháng 03 năm 2025",
                "QUYẾT ĐỊNH",
                "Về việc ban hành quy chế làm việc",
                "GIÁM ĐỐC CÔNG TY ĐIỆN LỰC NINH BÌNH",
                "Căn cứ Điều lệ tổ chức và hoạt động của Công ty;",
            };
            Func<Word.Document, List<string>> tl = d => CheckerEngine.CheckDocument(d).Select(e => e.Code).Where(c => c == "TL04" || c == "TL05" || c == "TL06" || c == "TL07" || c == "TL08").ToList();

            var a = new AddIn(qd);
            Assert.Equal(new[] { "TL04", "TL05", "TL07", "TL08" }, tl(a.Doc));

            var subject = Para(a.Doc, "Về việc").Range;
            Set(subject, 14, 1, 0, Word.WdParagraphAlignment.wdAlignParagraphCenter);
            // 33 characters at 14pt measure 231pt, so a 100pt rule lies within 1/3 - 1/2.
            object anchor = subject;
            a.Doc.Shapes.AddLine(0, 0, 100, 0, ref anchor);
            Assert.Empty(tl(a.Doc));

            a.Doc.Shapes[1].Width = 30;
            Assert.Equal(new[] { "TL08" }, tl(a.Doc));

            Para(a.Doc, "Về việc").Range.Delete();
            Assert.Equal(new[] { "TL04" }, tl(a.Doc));

            // A summary starting with "Quy định" and an agency line above the heading leave the
            // issuing authority to the line under the summary.
            Func<string[], string> qd12 = l => string.Join(";", CheckerEngine.CheckDocument(new AddIn(l).Doc).Where(e => e.Code == "QD12").Select(e => e.Target));
            var q2 = (string[])qd.Clone(); q2[3] = "Quy định mức chi công tác phí";
            Assert.StartsWith("GIÁM ĐỐC", qd12(q2));
            var q3 = (string[])qd.Clone();
            q3[0] = "ỦY BAN NHÂN DÂN\rTỈNH NINH BÌNH\tCỘNG HÒA XÃ HỘI CHỦ NGHĨA VIỆT NAM\rĐộc lập - Tự do - Hạnh phúc";
            q3[4] = "CHỦ TỊCH ỦY BAN NHÂN DÂN TỈNH NINH BÌNH";
            Assert.StartsWith("CHỦ TỊCH", qd12(q3));
        }

        [Fact]
        public void SuaTuDongGiuBangTieuDeDangMotHang()
        {
            RuleStandard old = UserConfig.CurrentStandard;
            try
            {
                UserConfig.CurrentStandard = RuleStandard.HD05_Dang;
                var a = new AddIn(
                    "ĐẢNG BỘ TỔNG CÔNG TY ĐIỆN LỰC MIỀN BẮC\rĐảng ủy Công ty Điện lực An Phú\r*\rSố 12-CV/ĐU\rV/v triển khai công tác năm\tĐẢNG CỘNG SẢN VIỆT NAM\rAn Phú, ngày 05 tháng 03 năm 2025",
                    "Kính gửi: Các chi bộ trực thuộc",
                    "Ban Thường vụ Đảng ủy đề nghị các chi bộ triển khai công tác năm./.");
                a.Click("btnSuaTuDong");
                var tbl = a.Doc.Tables[1];
                Assert.Equal(1, tbl.Rows.Count);
                var agency = Para(a.Doc, "ĐẢNG ỦY CÔNG TY");
                Assert.Equal(-1, agency.Range.Font.Bold);
                Assert.Equal(UserConfig.FontSize_HD05_PartyAgency, agency.Range.Font.Size);
                Assert.Equal(0, Para(a.Doc, "Số 12").Range.Font.Italic);
                Assert.Equal(-1, Para(a.Doc, "V/v").Range.Font.Italic);
                var title = Para(a.Doc, "ĐẢNG CỘNG SẢN");
                Assert.Equal(-1, title.Range.Font.Bold);
                Assert.Equal(UserConfig.FontSize_HD05_TieuDeDang, title.Range.Font.Size);
                Assert.Equal(-1, Para(a.Doc, "An Phú,").Range.Font.Italic);
                // One rule, under the Party title.
                Assert.Equal(1, a.Doc.Shapes.Count);
                Assert.True(a.Doc.Shapes[1].Anchor.Start >= title.Range.Start && a.Doc.Shapes[1].Anchor.Start < title.Range.End);

                // A lower-case "kiêm" line beside an authority line keeps its own rule.
                var kk = new AddIn(
                    "ĐẢNG BỘ TỈNH NINH BÌNH\rHUYỆN ỦY YÊN KHÁNH\r*\rSố 12-TB/HU\tĐẢNG CỘNG SẢN VIỆT NAM\rYên Khánh, ngày 05 tháng 03 năm 2025",
                    "Nội dung thông báo./.",
                    "Nơi nhận:\r- Các chi bộ,\r- Lưu Văn phòng Huyện ủy.\tT/M BAN THƯỜNG VỤ\rPHÓ BÍ THƯ\rkiêm\rCHỦ TỊCH UBND HUYỆN\r\r\r\rNguyễn Văn Bình");
                Assert.DoesNotContain(CheckerEngine.CheckDocument(kk.Doc), e => e.Code == "D_KY01" && e.Target == "kiêm");
            }
            finally { UserConfig.CurrentStandard = old; }
        }
    }
}
