using DALNELOR.TheThucVanBan;
using Xunit;

namespace DALNELOR.Tests
{
    public class SpellingTests
    {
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
