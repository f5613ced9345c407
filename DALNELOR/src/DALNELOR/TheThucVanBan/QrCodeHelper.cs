using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;

namespace DALNELOR.TheThucVanBan
{
    /// <summary>
    /// Công cụ tạo mã QR VietQR TPBank và chèn vào tài liệu Word.
    /// Hỗ trợ tạo mã VietQR chuẩn ngân hàng theo định dạng EMVCo QRIBFTTA.
    /// </summary>
    public static class QrCodeHelper
    {
        /// <summary>
        /// BuildVietQrEmvPayload falls back to these when bankBin or accountNo is null.
        /// GenerateVietQrPaymentBitmap always uses them.
        /// </summary>
        public const string TPBANK_BIN = "970423";
        public const string TPBANK_ACC = "00000000000";
        public const string TPBANK_NAME = "NGUYEN VAN AN";

        /// <summary>
        /// Tạo chuỗi VietQR Payload EMV chuẩn có số tiền, nội dung chuyển khoản và mã CRC.
        /// </summary>
        public static string BuildVietQrEmvPayload(string bankBin, string accountNo, int amount, string transferContent)
        {
            // Only null triggers the fallback. An empty string stays empty and is encoded with
            // length "00".
            string bin = (bankBin ?? TPBANK_BIN).Trim();
            string acc = (accountNo ?? TPBANK_ACC).Trim();
            string content = (transferContent ?? "").Trim();

            // Merchant Account Information: Tag 00 BIN -> Tag 01 AccountNo
            string merchantBank = "00" + bin.Length.ToString("D2") + bin;
            // Each field is a tag, a two-digit length, then the value; for example, a 6-character
            // BIN gives "0006" followed by the BIN. "D2" only pads, so a value of 100 or more
            // characters produces a three-digit length field.
            string merchantAcc = "01" + acc.Length.ToString("D2") + acc;
            string merchantProvider = merchantBank + merchantAcc;
            // The length after the first sub-field counts only merchantProvider. The trailing
            // "0208QRIBFTTA" is sub-tag 02 with its 8-character value.
            string merchantInfo = "0010A00000072701" + merchantProvider.Length.ToString("D2") + merchantProvider + "0208QRIBFTTA";

            // The tag 38 length covers the whole nested merchantInfo, including its sub-tags.
            string tag38 = "38" + merchantInfo.Length.ToString("D2") + merchantInfo;

            StringBuilder sb = new StringBuilder();
            sb.Append("000201"); // Tag 00: Payload Format Indicator
            // An amount of zero or less gives the static indicator and omits tag 54.
            sb.Append(amount > 0 ? "010212" : "010211"); // Tag 01: 12 = one-time, 11 = static
            sb.Append(tag38); // Tag 38: Merchant account info
            sb.Append("5303704"); // Tag 53: VND
            if (amount > 0)
            {
                // Plain digits with no separators; for example, 50000 gives "540550000".
                string amtStr = amount.ToString();
                sb.Append("54").Append(amtStr.Length.ToString("D2")).Append(amtStr); // Tag 54: Amount
            }
            sb.Append("5802VN"); // Tag 58: Country
            if (!string.IsNullOrEmpty(content))
            {
                // Sub-tag 08 nests inside tag 62; for example, "THANH TOAN" (10 chars) gives
                // "0810THANH TOAN", then "6214" in front. Lengths count UTF-16 chars.
                string addInfo = "08" + content.Length.ToString("D2") + content;
                sb.Append("62").Append(addInfo.Length.ToString("D2")).Append(addInfo); // Tag 62: Additional data
            }
            // "6304" must be appended before the checksum is computed, because the CRC covers the
            // tag and length of its own field.
            sb.Append("6304"); // Tag 63: CRC length

            string crc = ComputeCrc16Ccitt(sb.ToString());
            sb.Append(crc);

            return sb.ToString();
        }

        /// <summary>
        /// Tính toán mã kiểm tra CRC-16/CCITT-FALSE bit-by-bit.
        /// Ví dụ chuẩn kiểm tra: "123456789" -> "29B1"
        /// </summary>
        private static string ComputeCrc16Ccitt(string input)
        {
            // Encoding.ASCII turns every non-ASCII character into '?', so the checksum covers '?'
            // in place of any accented character in the content.
            byte[] bytes = Encoding.ASCII.GetBytes(input);
            // Initial value 0xFFFF, polynomial 0x1021, most significant bit first, no final XOR.
            ushort crc = 0xFFFF;
            for (int i = 0; i < bytes.Length; i++)
            {
                // Each byte enters the high 8 bits of the 16-bit register.
                crc ^= (ushort)(bytes[i] << 8);
                for (int j = 0; j < 8; j++)
                {
                    if ((crc & 0x8000) != 0)
                    {
                        // The ushort cast discards the bit shifted out of bit 15.
                        crc = (ushort)((crc << 1) ^ 0x1021);
                    }
                    else
                    {
                        crc <<= 1;
                    }
                }
            }
            // Always four upper-case, zero-padded hex digits, filling the 4 characters announced
            // by "6304".
            return crc.ToString("X4");
        }

        /// <summary>
        /// Tạo ảnh mã QR VietQR TPBank có nội dung chuẩn ngân hàng thực tế.
        /// </summary>
        public static Bitmap GenerateVietQrPaymentBitmap(int amount, string transferContent, int sizePixels = 280, bool allowOnlineFetch = true)
        {
            // 1. Thử tải mã QR VietQR tương thích từ máy chủ trước (nếu có Internet)
            if (allowOnlineFetch)
            {
                try
                {
                    // This assignment is process-wide and replaces the enabled protocol set with
                    // TLS 1.2 only, for every later request in the process.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    // The URL uses the class constants rather than any caller-supplied bank or
                    // account, and it sends the amount even when it is zero.
                    string url = $"https://img.vietqr.io/image/{TPBANK_BIN}-{TPBANK_ACC}-compact2.png?amount={amount}&addInfo={Uri.EscapeDataString(transferContent ?? "")}&accountName={Uri.EscapeDataString(TPBANK_NAME)}";

                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                    request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64) BriraTo/1.1.9";
                    // Both timeouts are in milliseconds, so the wait is bounded to 3.5 s per phase
                    // before falling back.
                    request.Timeout = 3500;
                    request.ReadWriteTimeout = 3500;
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    using (Stream stream = response.GetResponseStream())
                    using (MemoryStream ms = new MemoryStream())
                    {
                        // GDI+ needs the source stream to stay open for an image's lifetime.
                        // Buffering the data and copying it into a new Bitmap lets the stream and
                        // img be disposed here.
                        stream.CopyTo(ms);
                        ms.Position = 0;
                        using (Image img = Image.FromStream(ms))
                        {
                            return new Bitmap(img);
                        }
                    }
                }
                catch { }
            }

            // 2. Sử dụng VietQR chuẩn ngân hàng EMVCo CRC-16 tự sinh offline trực tiếp
            string emvPayload = BuildVietQrEmvPayload(TPBANK_BIN, TPBANK_ACC, amount, transferContent);
            return GenerateQrBitmapOffline(emvPayload, sizePixels);
        }

        /// <summary>
        /// Tạo QR code Bitmap offline từ ma trận mã hóa, điểm ảnh đen trắng với vùng lặng 4 module.
        /// </summary>
        public static Bitmap GenerateQrBitmapOffline(string content, int sizePixels)
        {
            try
            {
                // A null matrix and any exception both lead to the placeholder image below.
                bool[,] matrix = QrMatrixEncoder.Encode(content);
                if (matrix != null)
                {
                    // The matrix is treated as square; only dimension 0 is read.
                    int gridSize = matrix.GetLength(0);
                    Bitmap bmp = new Bitmap(sizePixels, sizePixels);
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                        g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                        g.Clear(Color.White);

                        int qzVert = 4; // Vùng lặng tĩnh 4 module chuẩn ISO/IEC 18004
                        // Four blank modules sit on each side. For 280 px and a 25-module grid:
                        // 280 / 33 ≈ 8.48 px per module, and drawing starts at ≈ 33.9 px.
                        float cellSize = (float)sizePixels / (gridSize + qzVert * 2);
                        float start = cellSize * qzVert;

                        using (Brush darkBrush = new SolidBrush(Color.Black))
                        {
                            for (int r = 0; r < gridSize; r++)
                            {
                                for (int c = 0; c < gridSize; c++)
                                {
                                    if (matrix[r, c])
                                    {
                                        float x = start + c * cellSize;
                                        float y = start + r * cellSize;
                                        // The 0.35 px overlap keeps fractional cell edges from
                                        // leaving white hairlines between adjacent dark modules.
                                        g.FillRectangle(darkBrush, x, y, cellSize + 0.35f, cellSize + 0.35f);
                                    }
                                }
                            }
                        }
                    }
                    // The caller owns the returned bitmap and must dispose it.
                    return bmp;
                }
            }
            catch { }

            // Fallback khung trắng
            Bitmap fallbackBmp = new Bitmap(sizePixels, sizePixels);
            // The placeholder cannot be scanned, and callers receive it as an ordinary Bitmap. The
            // frame only has a positive size when sizePixels exceeds 20.
            using (Graphics gFallback = Graphics.FromImage(fallbackBmp))
            {
                gFallback.Clear(Color.White);
                using (Pen pen = new Pen(Color.Black, 2.0f))
                {
                    gFallback.DrawRectangle(pen, 10, 10, sizePixels - 20, sizePixels - 20);
                }
                using (System.Drawing.Font font = new System.Drawing.Font("Segoe UI", 9, FontStyle.Bold))
                {
                    gFallback.DrawString("QR CODE", font, Brushes.Black, new PointF(sizePixels / 3, sizePixels / 3));
                }
            }
            return fallbackBmp;
        }

        /// <summary>
        /// Tạo ảnh QR Code (ưu tiên API, nếu không có thì vẽ sinh mã cứng tức thì offline).
        /// </summary>
        public static string GenerateQrCodeFile(string content, float sizeCm = 3.0f)
        {
            // A GUID in the name gives every call its own file, so concurrent calls do not
            // overwrite each other.
            string tempPath = Path.Combine(Path.GetTempPath(), "qr_v117_" + Guid.NewGuid().ToString("N") + ".png");

            bool downloaded = false;
            // 1. Thử tải mã QR từ máy chủ trực tuyến qrserver.com trước (nếu có Internet)
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                // The content is sent to the external service, and the offline encoder is used
                // only when this request fails.
                string url = $"https://api.qrserver.com/v1/create-qr-code/?size=400x400&margin=2&data={Uri.EscapeDataString(content)}";

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Timeout = 2500;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                using (FileStream fileStream = new FileStream(tempPath, FileMode.Create))
                {
                    stream.CopyTo(fileStream);
                    // The flag is set only after a complete copy. A failure mid-copy leaves it
                    // false, and the partial file is overwritten below.
                    downloaded = true;
                }
            }
            catch { }
            if (!downloaded || !File.Exists(tempPath))
            {
                // 400 px matches the size requested online.
                using (Bitmap offlineBmp = GenerateQrBitmapOffline(content, 400))
                {
                    offlineBmp.Save(tempPath, System.Drawing.Imaging.ImageFormat.Png);
                }
            }

            // The caller owns the temp file and is responsible for deleting it.
            return tempPath;
        }


        /// <summary>
        /// Chèn mã QR vào tài liệu Word.
        /// </summary>
        public static void InsertQrCodeToWord(Microsoft.Office.Interop.Word.Application wordApp, string content, float sizeCm = 3.0f, bool insertAtTopRight = false)
        {
            if (wordApp == null || wordApp.Documents.Count == 0)
            {
                MessageBox.Show("Vui lòng mở một tài liệu Word để chèn mã QR.", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            string tempPath = null;
            try
            {
                tempPath = GenerateQrCodeFile(content, sizeCm);
                if (!File.Exists(tempPath))
                {
                    MessageBox.Show("Không thể tạo tệp ảnh mã QR.", "Lỗi", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                Document doc = wordApp.ActiveDocument;
                // For example, 3 cm × 28.3465 ≈ 85.04 points.
                float sizePoint = sizeCm * 28.3465f; // ~ 28.3465 points per cm

                // The shape's right edge sits on the right margin and its top on the top margin.
                if (insertAtTopRight)
                {
                    // Chèn vào góc trên bên phải dưới dạng Shape nổi (Floating, Square Wrap)
                    Microsoft.Office.Interop.Word.Shape qrShape = doc.Shapes.AddPicture(tempPath, false, true,
                        doc.PageSetup.PageWidth - doc.PageSetup.RightMargin - sizePoint,
                        doc.PageSetup.TopMargin,
                        sizePoint,
                        sizePoint);
                    qrShape.WrapFormat.Type = WdWrapType.wdWrapSquare;
                }
                else
                {
                    // Chèn vào vị trí con trỏ hiện tại dưới dạng Inline Shape
                    Selection sel = wordApp.Selection;
                    // LinkToFile false with SaveWithDocument true embeds the picture, so the temp
                    // file is no longer needed afterwards.
                    InlineShape inlineShape = sel.InlineShapes.AddPicture(tempPath, false, true);
                    // The aspect ratio is locked before sizing, and width and height are given the
                    // same value, so the image stays square.
                    inlineShape.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoTrue;
                    inlineShape.Width = sizePoint;
                    inlineShape.Height = sizePoint;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Lỗi khi chèn mã QR vào tài liệu: " + ex.Message, "Lỗi", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Deleting the file is possible because the picture is embedded. A failed delete
                // is ignored and leaves the file in the temp folder.
                if (tempPath != null && File.Exists(tempPath))
                {
                    try { File.Delete(tempPath); } catch { }
                }
            }
        }
    }
}
