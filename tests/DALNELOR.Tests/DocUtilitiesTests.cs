using DALNELOR.TheThucVanBan;
using Xunit;

namespace DALNELOR.Tests
{
    public class DocUtilitiesTests
    {
        [Fact]
        public void QuyTacDocSoTiengViet()
        {
            // không, mốt/một, lăm/năm, mười/mươi, linh, "không trăm" in inner groups, tỷ groups.
            Assert.Equal("Không đồng chẵn", DocUtilities.DocSoTienRaChu(0));
            Assert.Equal("Một đồng chẵn", DocUtilities.DocSoTienRaChu(1));
            Assert.Equal("Năm đồng chẵn", DocUtilities.DocSoTienRaChu(5));
            Assert.Equal("Mười lăm đồng chẵn", DocUtilities.DocSoTienRaChu(15));
            Assert.Equal("Hai mươi lăm đồng chẵn", DocUtilities.DocSoTienRaChu(25));
            Assert.Equal("Mười đồng chẵn", DocUtilities.DocSoTienRaChu(10));
            Assert.Equal("Hai mươi mốt đồng chẵn", DocUtilities.DocSoTienRaChu(21));
            Assert.Equal("Một trăm linh một đồng chẵn", DocUtilities.DocSoTienRaChu(101));
            Assert.Equal("Một triệu không trăm linh năm đồng chẵn", DocUtilities.DocSoTienRaChu(1000005));
            Assert.Equal("Một tỷ đồng chẵn", DocUtilities.DocSoTienRaChu(1000000000));
            Assert.Equal("Một nghìn hai trăm ba mươi bốn tỷ năm trăm sáu mươi bảy triệu tám trăm chín mươi nghìn một trăm hai mươi ba đồng chẵn",
                DocUtilities.DocSoTienRaChu(1234567890123));
            // Beyond a thousand million million the word tỷ repeats.
            Assert.Equal("Một tỷ tỷ đồng chẵn", DocUtilities.DocSoTienRaChu(1000000000000000000));
            Assert.Equal("Âm năm đồng chẵn", DocUtilities.DocSoTienRaChu(-5));

            // The decimal part after "phẩy" is read as a number, its leading zeros one by one.
            Assert.Equal("Một trăm hai mươi lăm phẩy năm mét vuông", DocUtilities.DocDienTichRaChu(125.5));
            Assert.Equal("Không phẩy bảy mươi lăm mét vuông", DocUtilities.DocDienTichRaChu(0.75));
            Assert.Equal("Mười hai phẩy không năm mét vuông", DocUtilities.DocDienTichRaChu(12.05));
        }
    }
}
