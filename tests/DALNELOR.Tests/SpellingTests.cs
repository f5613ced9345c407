using System.Collections.Generic;
using System.Linq;
using DALNELOR.TheThucVanBan;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace DALNELOR.Tests
{
    public class SpellingTests
    {
        private static List<ErrorInfo> SoatNhanh(string text, bool chuyenSau = false)
        {
            Word.Document doc = new Word.Application().Documents.Add();
            doc.Content.Text = text;
            var errors = new List<ErrorInfo>();
            if (chuyenSau) SpellingChecker.CheckSpellingDeep(doc, errors, (p, s) => { });
            else SpellingChecker.CheckSpellingFast(doc, errors);
            return errors;
        }

        /// <summary>Soát nhanh và chuyên sâu từ Ribbon: lỗi được tô vàng trong văn bản và báo số lỗi.</summary>
        [Fact]
        public void SoatChinhTaTuRibbonToMauVaBaoSoLoi()
        {
            foreach (string id in new[] { "btnChinhTaNhanh", "btnChinhTaSau" })
            {
                var a = new AddIn("Công ty diện lực tỉnh đã ngiêm túc triển khai kế hoạch.");
                var msgs = a.Click(id);
                Assert.Contains("Phát hiện 2 lỗi", msgs.Last());
                int s = a.Text.IndexOf("ngiêm");
                Assert.Equal(Word.WdColorIndex.wdYellow, a.Doc.Range(s, s + 5).HighlightColorIndex);
                Assert.Equal(Word.WdColorIndex.wdNoHighlight, a.Doc.Range(0, 7).HighlightColorIndex);
            }
        }

        /// <summary>Soát chính tả: cặp từ nhầm lẫn và âm tiết sai đều được báo, câu đúng không có lỗi, từ trong danh sách bỏ qua không bị báo.</summary>
        [Fact]
        public void SoatChinhTaVanBan()
        {
            var errors = SoatNhanh("Công ty diện lực tỉnh đã ngiêm túc triển khai kế hoạch.");
            Assert.Equal(2, errors.Count);
            var capTu = errors.Single(e => e.Code == "CT01");
            Assert.Equal("diện lực", capTu.Actual);
            Assert.Equal("điện lực", capTu.Expected);
            var amTiet = errors.Single(e => e.Code == "CT05");
            Assert.Equal("ngiêm", amTiet.Actual);
            Assert.Equal("nghiêm", amTiet.Expected);
            // Không có thư viện chuyên sâu: lớp ngữ cảnh không thêm gì, bản soát chuyên sâu ra đúng các lỗi trên
            Assert.Equal(errors.Select(e => e.Desc), SoatNhanh("Công ty diện lực tỉnh đã ngiêm túc triển khai kế hoạch.", true).Select(e => e.Desc));

            Assert.Empty(SoatNhanh("Công ty điện lực tỉnh đã nghiêm túc hòa giải và ủy quyền cho trạm thủy điện."));
            Assert.Empty(SoatNhanh("Diện tích trạm và diện mạo mới; máy cắt sẽ ngắt mạch khi có sự cố."));

            const string nui = "Đoàn công tác khảo sát núi Ngọk Linh.";
            Assert.Equal("CT04", SoatNhanh(nui).Single().Code);
            List<CustomKeywordItem> before = CustomKeywordManager.Items;
            try
            {
                CustomKeywordManager.SetItems(new List<CustomKeywordItem> { new CustomKeywordItem("Ngọk", KeywordRuleType.IgnoreSpelling, "", "") });
                Assert.Empty(SoatNhanh(nui));
                // Không có cặp từ của từ điển: quy tắc thuật ngữ sẵn có giữ lại chữ đi kèm.
                Assert.Equal("công tơ điện", SoatNhanh("Lắp đặt công to điện cho khách hàng.").Single(e => e.Code == "CT01").Expected);
                Assert.Equal("sa thải phụ tải", SoatNhanh("Thực hiện sa tải phụ tải khi quá tải.").Single(e => e.Code == "CT01").Expected);
            }
            finally
            {
                CustomKeywordManager.SetItems(before);
            }
        }

        /// <summary>Kiểu chữ của từ gốc chuyển sang từ sửa: in hoa, hoa đầu mọi từ, hoa chữ đầu, chữ thường.</summary>
        [Fact]
        public void GiuKieuChuHoaThuongCuaTuGoc()
        {
            Assert.Equal("CÔNG VĂN", SpellingChecker.PreserveCase("CÔNG VẶN", "công văn"));
            Assert.Equal("Công Văn", SpellingChecker.PreserveCase("Công Vặn", "công văn"));
            Assert.Equal("Rơ le", SpellingChecker.PreserveCase("Dơle", "rơ le"));
            // Từ gốc viết thường: chữ hoa sẵn có của từ sửa được giữ nguyên
            Assert.Equal("đồng chí Phó ban", SpellingChecker.PreserveCase("đồng chí phó ban", "đồng chí Phó ban"));
            // Một chữ cái hoa duy nhất là hoa chữ đầu, không phải viết tắt
            Assert.Equal("Đó", SpellingChecker.PreserveCase("Đ", "đó"));
        }

        /// <summary>c/k, g/gh, ng/ngh theo nguyên âm đứng sau (e, ê, i, y hay các nguyên âm khác), đủ dấu thanh và chữ hoa.</summary>
        [Fact]
        public void QuyTacPhuAmDauTheoNguyenAm()
        {
            Assert.Equal("ngọn", SpellingChecker.SuggestCorrection("nghọn"));
            Assert.Equal("nghỉ", SpellingChecker.SuggestCorrection("ngỉ"));
            Assert.Equal("Gọi", SpellingChecker.SuggestCorrection("Ghọi"));
            Assert.Equal("ghế", SpellingChecker.SuggestCorrection("gế"));
            Assert.Equal("Kỹ", SpellingChecker.SuggestCorrection("Cỹ"));
        }
    }
}
