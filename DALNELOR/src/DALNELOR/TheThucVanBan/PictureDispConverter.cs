/*
 * Converts a System.Drawing image to a COM IPictureDisp by subclassing AxHost to reach its
 * protected static converter.
 */
using stdole;
using System.Windows.Forms;

namespace DALNELOR.TheThucVanBan
{
public class PictureDispConverter : AxHost
{
    /// <summary>
    /// Private, so callers use only the static method; the base call just satisfies AxHost's
    /// required constructor argument.
    /// </summary>
    private PictureDispConverter()
        : base("52863f0a-41e1-42cc-a0ad-b171f753b745")
    {
    }

    public static IPictureDisp ImageToPictureDisp(System.Drawing.Image image)
    {
        return (IPictureDisp)GetIPictureDispFromPicture(image);
    }
}
}
