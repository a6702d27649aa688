using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace GardeTia
{
    /// <summary>
    /// Web, HTML and image helpers shared by the provider plug-ins and the program.
    /// </summary>
    public static class Utility
    {
        public static string GetPage(string url, WebProxy proxy)
        {
            return GetPage(url, proxy, null);
        }

        /// <summary>
        /// Downloads a page and decodes it by the charset the server names (UTF-8 when it names none).
        /// </summary>
        public static string GetPage(string url, WebProxy proxy, string cookie)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            if (proxy != null)
                request.Proxy = proxy;
            if (!string.IsNullOrEmpty(cookie))
                request.Headers[HttpRequestHeader.Cookie] = cookie;
            request.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.1)";

            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (MemoryStream ms = new MemoryStream())
            {
                response.GetResponseStream().CopyTo(ms);
                Encoding encoding = Encoding.UTF8;
                try
                {
                    if (!string.IsNullOrEmpty(response.CharacterSet))
                        encoding = Encoding.GetEncoding(response.CharacterSet.Trim('"'));
                }
                catch (ArgumentException) { }
                return encoding.GetString(ms.ToArray());
            }
        }

        public static string RemoveHTMLTags(string text)
        {
            return Regex.Replace(text, "<[^>]*>", string.Empty);
        }

        public static string RemoveHTMLTagsAndDecodeHTML(string text)
        {
            return HttpUtility.HtmlDecode(RemoveHTMLTags(text));
        }

        /// <summary>
        /// Makes a search address safe to request: spaces become %20 and a query built with '+' keeps it.
        /// </summary>
        public static string FixUrl(string url)
        {
            return url.Trim().Replace(" ", "%20");
        }

        /// <summary>
        /// Cuts the plain white border that covers from the Amazon sites have around the picture.
        /// </summary>
        public static Image AdjustAmazonCover(Image img)
        {
            Bitmap bmp = new Bitmap(img);
            int left = 0, top = 0, right = bmp.Width - 1, bottom = bmp.Height - 1;
            while (left < right && ColumnIsWhite(bmp, left, top, bottom)) left++;
            while (right > left && ColumnIsWhite(bmp, right, top, bottom)) right--;
            while (top < bottom && RowIsWhite(bmp, top, left, right)) top++;
            while (bottom > top && RowIsWhite(bmp, bottom, left, right)) bottom--;
            if (left == 0 && top == 0 && right == bmp.Width - 1 && bottom == bmp.Height - 1)
                return bmp;
            Bitmap cropped = bmp.Clone(new Rectangle(left, top, right - left + 1, bottom - top + 1), bmp.PixelFormat);
            bmp.Dispose();
            return cropped;
        }

        private static bool IsWhite(Color c)
        {
            return c.R > 245 && c.G > 245 && c.B > 245;
        }

        private static bool ColumnIsWhite(Bitmap bmp, int x, int top, int bottom)
        {
            for (int y = top; y <= bottom; y++)
                if (!IsWhite(bmp.GetPixel(x, y))) return false;
            return true;
        }

        private static bool RowIsWhite(Bitmap bmp, int y, int left, int right)
        {
            for (int x = left; x <= right; x++)
                if (!IsWhite(bmp.GetPixel(x, y))) return false;
            return true;
        }

        /// <summary>
        /// Saves an image as JPEG with a quality from 0 to 100.
        /// </summary>
        public static void SaveJpeg(string path, Image img, int quality)
        {
            ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
            using (EncoderParameters parameters = new EncoderParameters(1))
            {
                parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
                img.Save(path, codec, parameters);
            }
        }
    }
}
