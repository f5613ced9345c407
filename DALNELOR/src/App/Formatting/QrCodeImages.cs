/*
 * Turns a text into a QR image and places it in the active Word document. InsertQrIntoWord asks
 * GetQrImagePath for a PNG file. GetQrImagePath first tries to download the image from a web
 * address built from a resource format, and after any failure saves a 400-pixel bitmap from
 * RenderQrBitmap instead. RenderQrBitmap draws the matrix from QrMatrixBuilder.EncodeMatrix, or a
 * framed placeholder caption when that throws or returns null. InsertQrIntoWord owns the temporary
 * PNG and deletes it once Word has embedded the picture.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Net;
using Localization;

namespace App.Formatting
{
    /// <summary>
    /// Produces QR code images and inserts them into Word documents.
    /// </summary>
    public static class QrCodeImages
    {
        /// <summary>
        /// Returns a new square bitmap of size by size pixels, which the caller must dispose. An
        /// exception anywhere in the try block leads to the placeholder drawing below.
        /// </summary>
        public static Bitmap RenderQrBitmap(string text, int size)
        {
            try
            {
                // Encoding the text first makes a null text throw ArgumentNullException here,
                // which sends it to the placeholder.
                System.Text.Encoding.UTF8.GetBytes(text);
                var bmp = new Bitmap(size, size);
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    bool[,] code = QrMatrixBuilder.EncodeMatrix(text);
                    if (code != null)
                    {
                        int w = code.GetLength(0);
                        // The grid is widened by eight cells, so a four-cell white margin
                        // surrounds the code on every side. For size 400 and a 25-cell matrix,
                        // cell = 400 / 33 ≈ 12.12 px and pad ≈ 48.5 px.
                        float cell = (float)size / (w + 8);
                        float pad = cell * 4;
                        // The matrix is indexed [row, column], so y picks the row and x the
                        // column. Only true cells are painted, black on the white background.
                        using (Brush b = new SolidBrush(Color.Black))
                            for (int y = 0; y < w; y++)
                                for (int x = 0; x < w; x++)
                                    if (code[y, x]) g.FillRectangle(b, pad + x * cell, pad + y * cell, cell, cell);
                        return bmp;
                    }
                }
            }
            catch { }
            // fallback simple pattern
            int s = size;
            // The placeholder is a black frame inset 10 px from each edge, plus a bold 9-point
            // caption from the resources that starts a third of the way in.
            var b2 = new Bitmap(s, s);
            using (var g = Graphics.FromImage(b2))
            {
                g.Clear(Color.White);
                using (var pen = new Pen(Color.Black, 2)) g.DrawRectangle(pen, 10, 10, s - 20, s - 20);
                using (var font = new Font(StringResources.jc(), 9, FontStyle.Bold))
                    g.DrawString(StringResources.aaV(), font, Brushes.Black, new PointF(s / 3, s / 3));
            }
            return b2;
        }

        /// <summary>Writes a QR PNG to a temporary file, downloaded or drawn locally; returns the path.</summary>
        public static string GetQrImagePath(string data, float sizeCm = 3f)
        {
            // A new GUID in the name gives each call its own file in the temp folder. The prefix,
            // the GUID format and the extension come from the resources.
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), StringResources.aav() + Guid.NewGuid().ToString(StringResources.aaW()) + StringResources.Wc());
            bool fromWeb = false;
            try
            {
                // The data is URL-escaped and placed into a resource format string to form the
                // request address.
                string url = string.Format(StringResources.aaw(), Uri.EscapeDataString(data));
                var req = (HttpWebRequest)WebRequest.Create(url);
                // Waits at most 2500 ms for the service. A timeout, an HTTP error or a write
                // failure is swallowed and leads to the local rendering.
                req.Timeout = 2500;
                using (var resp = (HttpWebResponse)req.GetResponse())
                using (var stream = resp.GetResponseStream())
                using (var fs = new System.IO.FileStream(path, System.IO.FileMode.Create))
                {
                    stream.CopyTo(fs);
                    fromWeb = true;
                }
            }
            catch { }
            // A failed download can leave a partial file, so the local PNG overwrites the path in
            // that case. The sizeCm argument is not used in this method.
            if (!fromWeb || !System.IO.File.Exists(path))
            {
                // fallback: draw the pattern locally
                using (var fb = RenderQrBitmap(data, 400))
                {
                    fb.Save(path, ImageFormat.Png);
                }
            }
            // The caller owns the returned file and must delete it.
            return path;
        }

        public static void InsertQrIntoWord(Microsoft.Office.Interop.Word.Application app, string data, float sizeCm = 3f, bool floating = false)
        {
            // With no Word instance or no open document, the user gets a warning and no image is
            // created.
            if (app == null || app.Documents.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show(StringResources.aaX(), StringResources.GetString741(),
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }
            string p = null;
            try
            {
                p = GetQrImagePath(data, sizeCm);
                if (!System.IO.File.Exists(p)) { System.Windows.Forms.MessageBox.Show(StringResources.aax(), StringResources.kW(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error); return; }
                var doc = app.ActiveDocument;
                // 1 cm is about 28.3465 pt (72/2.54), so the default 3 cm gives about 85 pt.
                float sizePt = sizeCm * 28.3465f;
                if (floating)
                {
                    // LinkToFile false and SaveWithDocument true embed the picture in the
                    // document, so the temp file can be deleted afterwards. The left edge is the
                    // page width minus the right margin minus the size, which puts the square
                    // flush with the right margin at the top margin, with text wrapping around it.
                    doc.Shapes.AddPicture(p, false, true,
                        doc.PageSetup.PageWidth - doc.PageSetup.RightMargin - sizePt,
                        doc.PageSetup.TopMargin, sizePt, sizePt).WrapFormat.Type = Microsoft.Office.Interop.Word.WdWrapType.wdWrapSquare;
                }
                else
                {
                    var sel = app.Selection;
                    // An inline picture goes at the current selection, and its width and height
                    // are then both set to the point size.
                    var pic = sel.InlineShapes.AddPicture(p, false, true);
                    pic.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoTrue;
                    pic.Width = sizePt;
                    pic.Height = sizePt;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(StringResources.aaY() + ex.Message, StringResources.kW(),
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            finally
            {
                // Runs on success, on failure and on the early return, so the temporary PNG is
                // removed on every path. A failed delete is ignored.
                if (p != null && System.IO.File.Exists(p)) { try { System.IO.File.Delete(p); } catch { } }
            }
        }
    }
}
