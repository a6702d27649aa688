// Stand-in for Neodynamic's ImageDraw SDK (commercial image composer, not served): the actions (image operations)
// applied to an element or to the whole output, and their list, which also reads an <Actions> XML node.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Xml;

namespace Neodynamic.SDK
{
    public abstract class Action
    {
        /// <summary>
        /// Returns the changed image as a new bitmap; the source is left for the caller.
        /// </summary>
        internal abstract Bitmap Apply(Bitmap source);
    }

    public class ActionCollection : Collection<Action>
    {
        /// <summary>
        /// Replaces the list with the actions of an &lt;Actions&gt; node (one child per action, e.g. &lt;Resize Width="200" .../&gt;),
        /// the same form that GetXmlTemplate writes.
        /// </summary>
        public void LoadXml(XmlNode actions)
        {
            if (actions == null)
                throw new ArgumentNullException("actions");
            Clear();
            foreach (XmlNode node in actions.ChildNodes)
            {
                if (node is XmlElement)
                    Add(XmlTemplate.ReadObject<Action>((XmlElement)node));
            }
        }

        internal XmlElement ToXml(XmlDocument doc)
        {
            XmlElement node = doc.CreateElement("Actions");
            foreach (Action action in this)
            {
                XmlElement child = doc.CreateElement(action.GetType().Name);
                XmlTemplate.WriteProperties(child, action);
                node.AppendChild(child);
            }
            return node;
        }

        /// <summary>
        /// Applies every action in order; the bitmaps in between (and the given one) are disposed.
        /// </summary>
        internal Bitmap ApplyAll(Bitmap bmp)
        {
            foreach (Action action in this)
            {
                Bitmap next = action.Apply(bmp);
                if (next != bmp)
                    bmp.Dispose();
                bmp = next;
            }
            return bmp;
        }
    }

    public enum LockAspectRatio
    {
        /// <summary>Stretched to exactly Width x Height.</summary>
        None,
        /// <summary>Width is kept, the height follows the aspect ratio.</summary>
        WidthBased
    }

    public class Resize : Action
    {
        public Resize()
            : this(100, 100, LockAspectRatio.None, InterpolationMode.HighQualityBicubic)
        {
        }

        public Resize(int width, int height, LockAspectRatio lockAspectRatio, InterpolationMode mode)
        {
            Width = width;
            Height = height;
            LockAspectRatio = lockAspectRatio;
            InterpolationMode = mode;
        }

        public int Width { get; set; }
        public int Height { get; set; }
        public LockAspectRatio LockAspectRatio { get; set; }
        public InterpolationMode InterpolationMode { get; set; }

        internal override Bitmap Apply(Bitmap source)
        {
            int width = Math.Max(1, Width);
            int height = Math.Max(1, Height);
            if (LockAspectRatio == LockAspectRatio.WidthBased)
                height = Math.Max(1, (int)Math.Round((double)source.Height * width / source.Width));

            Bitmap bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bmp))
            using (ImageAttributes attributes = new ImageAttributes())
            {
                g.InterpolationMode = InterpolationMode == InterpolationMode.Invalid ? InterpolationMode.Default : InterpolationMode;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                // Mirrored edges keep the border pixels from fading into transparency.
                attributes.SetWrapMode(WrapMode.TileFlipXY);
                g.DrawImage(source, new Rectangle(0, 0, width, height), 0, 0, source.Width, source.Height, GraphicsUnit.Pixel, attributes);
            }
            return bmp;
        }
    }

    public class RoundCorners : Action
    {
        public int Radius { get; set; } = 20;

        internal override Bitmap Apply(Bitmap source)
        {
            int width = source.Width;
            int height = source.Height;
            int d = Math.Min(2 * Radius, Math.Min(width, height));
            Bitmap bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bmp))
            using (GraphicsPath path = new GraphicsPath())
            using (TextureBrush brush = new TextureBrush(source))
            {
                if (d > 0)
                {
                    path.AddArc(0, 0, d, d, 180, 90);
                    path.AddArc(width - d, 0, d, d, 270, 90);
                    path.AddArc(width - d, height - d, d, d, 0, 90);
                    path.AddArc(0, height - d, d, d, 90, 90);
                    path.CloseFigure();
                }
                else
                {
                    path.AddRectangle(new Rectangle(0, 0, width, height));
                }
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.FillPath(brush, path);
            }
            return bmp;
        }
    }

    public class Reflection : Action
    {
        /// <summary>
        /// Height of the mirrored part below the image, in percent of the image height.
        /// </summary>
        public int Percent { get; set; } = 30;

        /// <summary>
        /// Opacity (0-100) where the mirror starts; it fades out to 0 at the bottom.
        /// </summary>
        public int Opacity { get; set; } = 50;

        internal override Bitmap Apply(Bitmap source)
        {
            int width = source.Width;
            int height = source.Height;
            int mirror = Math.Max(0, Math.Min(height, height * Percent / 100));
            if (mirror == 0)
                return new Bitmap(source);

            Bitmap bmp = new Bitmap(width, height + mirror, PixelFormat.Format32bppArgb);
            using (Bitmap flipped = new Bitmap(source))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                flipped.RotateFlip(RotateFlipType.RotateNoneFlipY);
                g.DrawImage(source, new Rectangle(0, 0, width, height));
                g.DrawImage(flipped, new Rectangle(0, height, width, mirror), 0, 0, width, mirror, GraphicsUnit.Pixel);
            }

            // Fades the mirrored rows: their alpha is scaled from Opacity down to 0.
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, width, height + mirror), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            int stride = data.Stride / 4;
            int[] pixels = new int[stride * (height + mirror)];
            Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
            for (int y = 0; y < mirror; y++)
            {
                double factor = Math.Max(0, Math.Min(100, Opacity)) / 100.0 * (1 - (double)y / mirror);
                for (int x = 0; x < width; x++)
                {
                    int i = (height + y) * stride + x;
                    int alpha = (int)(((pixels[i] >> 24) & 0xFF) * factor);
                    pixels[i] = (pixels[i] & 0x00FFFFFF) | (alpha << 24);
                }
            }
            Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
            bmp.UnlockBits(data);
            return bmp;
        }
    }
}
