/*
 * A throwaway loopback HTTP server serves a 320x240 solid-blue JPEG at /cam.jpg and a 404 for any
 * other path. The test has CapturaFrame.frame_jpeg fetch that image, caption it and save it. It
 * then reads the file back to check the format, the width and the yellow caption pixels. A second
 * call to a missing path must return false and leave no file behind.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace CapturaFrame.Tests
{
    public class CapturaFrameTests
    {
        [Fact]
        public void Salva_jpeg_com_legenda_e_falha_sem_imagem()
        {
            byte[] jpeg;
            using (var bmp = new Bitmap(320, 240))
            using (var ms = new MemoryStream())
            {
                using (var g = Graphics.FromImage(bmp)) g.Clear(Color.Blue);
                bmp.Save(ms, ImageFormat.Jpeg);
                jpeg = ms.ToArray();
            }
            // Port 0 lets TcpListener pick a free port, which is released at once so HttpListener
            // can bind a prefix with that fixed number.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int porta = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + porta + "/");
            http.Start();
            new Thread(() =>
            {
                // Once Stop is called, GetContext throws. The empty catch swallows that, and the
                // loop ends because IsListening is then false.
                while (http.IsListening)
                {
                    try
                    {
                        var ctx = http.GetContext();
                        if (ctx.Request.Url.AbsolutePath == "/cam.jpg")
                        {
                            ctx.Response.ContentType = "image/jpeg";
                            ctx.Response.OutputStream.Write(jpeg, 0, jpeg.Length);
                        }
                        else ctx.Response.StatusCode = 404;
                        // Close sends the response; a 404 goes out with an empty body.
                        ctx.Response.Close();
                    }
                    catch (Exception) { }
                }
            }) { IsBackground = true }.Start();

            string arquivo = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg");
            try
            {
                var captura = new CapturaFrame();
                Assert.True(captura.frame_jpeg("http://127.0.0.1:" + porta + "/cam.jpg", "Zona 01", arquivo));
                using (var img = Image.FromFile(arquivo))
                {
                    Assert.Equal(ImageFormat.Jpeg.Guid, img.RawFormat.Guid);
                    Assert.Equal(320, img.Width);
                    // The caption is drawn in yellow over the blue frame, 50 pixels above the bottom.
                    bool amarelo = false;
                    var bmp = (Bitmap)img;
                    // On a 240-pixel-high image, 50 above the bottom is row 190, so the scan
                    // covers rows 190–214 near the left edge. R and G above 180 with B below 100
                    // allow for JPEG blur, while the pure blue background (B 255) can never match.
                    for (int x = 10; x < 120 && !amarelo; x++)
                        for (int y = 190; y < 215 && !amarelo; y++)
                        {
                            var c = bmp.GetPixel(x, y);
                            amarelo = c.R > 180 && c.G > 180 && c.B < 100;
                        }
                    Assert.True(amarelo);
                }
                // A different target path is used, so the failed call cannot be confused with the
                // file saved before.
                Assert.False(captura.frame_jpeg("http://127.0.0.1:" + porta + "/nada.jpg", "Zona 01", arquivo + "2"));
                Assert.False(File.Exists(arquivo + "2"));
            }
            finally
            {
                http.Stop();
                // The image was disposed by its using block, so the file is no longer locked here.
                File.Delete(arquivo);
            }
        }
    }
}
