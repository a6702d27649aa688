// Stand-in for the image hosts the providers name: cover pictures drawn at request time.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace WebSites
{
    public static class Cover
    {
        // libgdiplus' text drawing is not safe from several threads at once: one request draws at a time.
        private static readonly object drawing = new object();

        /// <summary>
        /// A JPEG of the given size in a colour taken from the title, with the title and the second line
        /// written on it, inside a white margin of the given width (0 for none).
        /// </summary>
        public static byte[] Draw(string title, string second, int width, int height, int margin)
        {
            lock (drawing)
                return DrawLocked(title, second, width, height, margin);
        }

        private static byte[] DrawLocked(string title, string second, int width, int height, int margin)
        {
            int hash = 0;
            foreach (char c in title)
                hash = hash * 31 + c;
            Color colour = Color.FromArgb(60 + Math.Abs(hash % 140), 60 + Math.Abs(hash / 7 % 140), 60 + Math.Abs(hash / 49 % 140));

            using (Bitmap bitmap = new Bitmap(width, height))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Font big = new Font(FontFamily.GenericSansSerif, width / 12f, FontStyle.Bold, GraphicsUnit.Pixel))
            using (Font small = new Font(FontFamily.GenericSansSerif, width / 18f, FontStyle.Regular, GraphicsUnit.Pixel))
            using (Brush fill = new SolidBrush(colour))
            using (MemoryStream stream = new MemoryStream())
            {
                g.Clear(Color.White);
                Rectangle inner = new Rectangle(margin, margin, width - 2 * margin, height - 2 * margin);
                g.FillRectangle(fill, inner);
                StringFormat centre = new StringFormat();
                centre.Alignment = StringAlignment.Center;
                centre.LineAlignment = StringAlignment.Center;
                g.DrawString(title, big, Brushes.White, new RectangleF(inner.X + 8, inner.Y, inner.Width - 16, inner.Height * 0.6f), centre);
                g.DrawString(second ?? string.Empty, small, Brushes.White, new RectangleF(inner.X + 8, inner.Y + inner.Height * 0.6f, inner.Width - 16, inner.Height * 0.3f), centre);
                bitmap.Save(stream, ImageFormat.Jpeg);
                return stream.ToArray();
            }
        }
    }
}
