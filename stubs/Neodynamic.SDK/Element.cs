// Stand-in for Neodynamic's ImageDraw SDK (commercial image composer, not served): the elements drawn on the canvas,
// an image (from a file or from memory) and a text box.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Threading;

namespace Neodynamic.SDK
{
    public abstract class Element
    {
        private static int counter;
        private string name;
        private ActionCollection actions = new ActionCollection();

        protected Element()
        {
            NewDefaultName();
        }

        /// <summary>
        /// Unique by default (type name and a number); a name set by the user is kept as it is.
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                DefaultName = false;
            }
        }

        public int X { get; set; }
        public int Y { get; set; }

        /// <summary>
        /// Applied in order to this element before it is drawn on the canvas.
        /// </summary>
        [Browsable(false)]
        public ActionCollection Actions
        {
            get { return actions; }
        }

        internal bool DefaultName { get; private set; }

        internal void NewDefaultName()
        {
            name = GetType().Name + Interlocked.Increment(ref counter);
            DefaultName = true;
        }

        /// <summary>
        /// The size the element takes on the canvas (Empty when it draws nothing).
        /// </summary>
        public Size GetSizeAfterActions()
        {
            using (Bitmap bmp = GetImageAfterActions())
            {
                return bmp == null ? Size.Empty : bmp.Size;
            }
        }

        internal Bitmap GetImageAfterActions()
        {
            Bitmap bmp = Draw();
            return bmp == null ? null : actions.ApplyAll(bmp);
        }

        /// <summary>
        /// The element at its own size, or null when there is nothing to draw.
        /// </summary>
        internal abstract Bitmap Draw();
    }

    public class ElementCollection : Collection<Element>
    {
        protected override void InsertItem(int index, Element item)
        {
            // An element that still has its default name gets a new one if the name is taken (e.g. by a loaded template).
            while (item.DefaultName && IndexOfName(item.Name) >= 0)
                item.NewDefaultName();
            base.InsertItem(index, item);
        }

        private int IndexOfName(string name)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Name == name)
                    return i;
            }
            return -1;
        }
    }

    public enum ImageSource
    {
        File,
        /// <summary>An image given in memory (ImageElement.FromImage); it is not kept in the XML template.</summary>
        Image
    }

    public class ImageElement : Element
    {
        private System.Drawing.Image image;

        public ImageSource Source { get; set; } = ImageSource.File;

        /// <summary>
        /// Path of the image file; backslashes also work where the separator is '/'.
        /// </summary>
        public string SourceFile { get; set; } = string.Empty;

        public static ImageElement FromImage(System.Drawing.Image image)
        {
            ImageElement element = new ImageElement();
            element.Source = ImageSource.Image;
            element.image = image;
            return element;
        }

        internal override Bitmap Draw()
        {
            if (Source == ImageSource.Image)
                return image == null ? null : new Bitmap(image);
            if (string.IsNullOrEmpty(SourceFile))
                return null;

            string file = SourceFile;
            if (!File.Exists(file) && Path.DirectorySeparatorChar != '\\')
                file = file.Replace('\\', Path.DirectorySeparatorChar);
            // Read through memory so that the file is not held open.
            using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(file)))
            using (System.Drawing.Image img = System.Drawing.Image.FromStream(stream))
            {
                return new Bitmap(img);
            }
        }
    }

    public class TextElement : Element
    {
        public string Text { get; set; } = "Text";
        public Font Font { get; set; } = new Font("Arial", 24);
        public Color ForeColor { get; set; } = Color.White;

        /// <summary>
        /// Box width; the text wraps within it. 0 = as wide as the text.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Box height; longer text is cut with an ellipsis. 0 = as high as the text.
        /// </summary>
        public int Height { get; set; }

        public StringAlignment Alignment { get; set; } = StringAlignment.Near;
        public StringAlignment LineAlignment { get; set; } = StringAlignment.Near;

        internal override Bitmap Draw()
        {
            if (string.IsNullOrEmpty(Text))
                return null;

            using (StringFormat format = new StringFormat())
            {
                format.Alignment = Alignment;
                format.LineAlignment = LineAlignment;
                format.Trimming = StringTrimming.EllipsisWord;

                Size size;
                using (Bitmap probe = new Bitmap(1, 1))
                using (Graphics g = Graphics.FromImage(probe))
                {
                    g.TextRenderingHint = TextRenderingHint.AntiAlias;
                    SizeF measured = Width > 0 ? g.MeasureString(Text, Font, Width, format) : g.MeasureString(Text, Font, PointF.Empty, format);
                    size = new Size(Width > 0 ? Width : (int)Math.Ceiling(measured.Width) + 1,
                                    Height > 0 ? Height : (int)Math.Ceiling(measured.Height) + 1);
                }

                Bitmap bmp = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
                using (Graphics g = Graphics.FromImage(bmp))
                using (Brush brush = new SolidBrush(ForeColor))
                {
                    g.TextRenderingHint = TextRenderingHint.AntiAlias;
                    g.DrawString(Text, Font, brush, new RectangleF(0, 0, size.Width, size.Height), format);
                }
                return bmp;
            }
        }
    }
}
