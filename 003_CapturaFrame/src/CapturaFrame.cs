/*
 * Fetches an image over HTTP, writes a caption with a drop shadow near its lower-left corner and
 * saves the result to a file. Any exception is caught, logged to the console with the URL, and
 * turned into a false return instead of propagating.
 */
using System;
using System.Drawing;
using System.Net;

namespace CapturaFrame
{
    public class CapturaFrame
    {
        // libgdiplus (Mono) DrawString is not safe from two threads at once: one capture draws at a time.
        private static readonly object desenho = new object();

        /// <summary>
        /// url, legenda and file are the image address, caption text and output path; nothing is
        /// checked up front, so a bad value ends as a caught exception and false.
        /// </summary>
        public bool frame_jpeg(String url, String legenda, String file)
        {
            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; rv:38.0) Gecko/20100101 Firefox/38.0";
                httpWebRequest.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
                httpWebRequest.Headers.Add("Accept-Encoding", "gzip, deflate");
                var response = httpWebRequest.GetResponse();
                var pic_stream = response.GetResponseStream();
                Image img = Image.FromStream(pic_stream);
                lock (desenho)
                {
                    Graphics graphics = Graphics.FromImage(img);
                    SolidBrush drawBrush = new SolidBrush(Color.Yellow);
                    SolidBrush shadowBrush = new SolidBrush(Color.Black);
                    Font drawFont = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Bold);
                    // The image size becomes a point, so point.Y is the height; for a
                    // 480-pixel-high image the caption sits at y 430.
                    PointF point = ((SizeF)img.Size).ToPointF();
                    // Shadow is drawn first, one pixel right of and below the caption, so the yellow
                    // text drawn next paints over it.
                    graphics.DrawString(legenda, drawFont, shadowBrush, new PointF(11, point.Y - 49));
                    graphics.DrawString(legenda, drawFont, drawBrush, new PointF(10, point.Y - 50));
                }
                img.Save(file);
                pic_stream.Close();
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("------> [CAPTURA FRAME] [URL]- " + url);
                Console.WriteLine("------> [CAPTURA FRAME] - " + e.Message);
                return false;
            }
        }
    }
}
