// Stand-in for Neodynamic's ImageDraw SDK (commercial image composer, not served): the ImageDraw class, its canvas and
// output settings. It draws with System.Drawing and keeps templates in an XML format of its own (see XmlTemplate.cs).
// The licence stays in force: no key is valid, so every output image carries a small "unlicensed" mark.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;

namespace Neodynamic.SDK
{
    public enum ColorDepth
    {
        /// <summary>32 bits a pixel with alpha.</summary>
        Auto,
        /// <summary>24 bits a pixel, no alpha.</summary>
        Depth24
    }

    public enum ImageDrawFormat
    {
        PNG
    }

    public class Fill
    {
        public Color BackgroundColor { get; set; } = Color.White;
    }

    public class Canvas
    {
        private Fill fill = new Fill();

        /// <summary>
        /// When true, the canvas is the bounding box of the elements (from 0,0) and Width/Height are not used.
        /// </summary>
        public bool AutoSize { get; set; } = true;
        public int Width { get; set; }
        public int Height { get; set; }

        public Fill Fill
        {
            get { return fill; }
        }
    }

    public class ImageDraw
    {
        private Canvas canvas = new Canvas();
        private ElementCollection elements = new ElementCollection();
        private ActionCollection actions = new ActionCollection();

        public static string LicenseOwner { get; set; }
        public static string LicenseKey { get; set; }

        public float Dpi { get; set; } = 96;
        public ColorDepth ColorDepth { get; set; } = ColorDepth.Auto;
        public ImageDrawFormat ImageFormat { get; set; } = ImageDrawFormat.PNG;

        public Canvas Canvas
        {
            get { return canvas; }
        }

        /// <summary>
        /// Drawn in list order, so later elements are on top.
        /// </summary>
        public ElementCollection Elements
        {
            get { return elements; }
        }

        /// <summary>
        /// Applied in order to the whole composed image.
        /// </summary>
        public ActionCollection Actions
        {
            get { return actions; }
        }

        /// <summary>
        /// Composes the canvas: background fill, each element at X,Y after its own actions, then the image actions.
        /// </summary>
        public Bitmap GetOutputImage()
        {
            Bitmap[] parts = new Bitmap[elements.Count];
            int width = 1;
            int height = 1;
            for (int i = 0; i < elements.Count; i++)
            {
                parts[i] = elements[i].GetImageAfterActions();
                if (parts[i] != null)
                {
                    width = Math.Max(width, elements[i].X + parts[i].Width);
                    height = Math.Max(height, elements[i].Y + parts[i].Height);
                }
            }
            if (!canvas.AutoSize)
            {
                width = Math.Max(1, canvas.Width);
                height = Math.Max(1, canvas.Height);
            }

            Bitmap output = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(output))
            {
                g.Clear(canvas.Fill.BackgroundColor);
                for (int i = 0; i < parts.Length; i++)
                {
                    if (parts[i] == null)
                        continue;
                    g.DrawImage(parts[i], new Rectangle(elements[i].X, elements[i].Y, parts[i].Width, parts[i].Height));
                    parts[i].Dispose();
                }
            }

            output = actions.ApplyAll(output);

            if (!IsLicensed())
                DrawUnlicensedMark(output);

            if (ColorDepth == ColorDepth.Depth24)
            {
                Bitmap rgb = new Bitmap(output.Width, output.Height, PixelFormat.Format24bppRgb);
                using (Graphics g = Graphics.FromImage(rgb))
                {
                    g.DrawImage(output, new Rectangle(0, 0, output.Width, output.Height));
                }
                output.Dispose();
                output = rgb;
            }
            output.SetResolution(Dpi, Dpi);
            return output;
        }

        /// <summary>
        /// The stand-in knows no valid key: whatever LicenseOwner and LicenseKey hold, the output stays marked.
        /// </summary>
        private static bool IsLicensed()
        {
            return false;
        }

        private static void DrawUnlicensedMark(Bitmap bmp)
        {
            const string mark = "unlicensed";
            float size = Math.Max(8, Math.Min(bmp.Width, bmp.Height) / 40);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Font font = new Font(FontFamily.GenericSansSerif, size, GraphicsUnit.Pixel))
            using (Brush back = new SolidBrush(Color.FromArgb(160, Color.Black)))
            {
                SizeF text = g.MeasureString(mark, font);
                RectangleF box = new RectangleF(bmp.Width - text.Width - 6, bmp.Height - text.Height - 2, text.Width + 4, text.Height);
                g.FillRectangle(back, box);
                g.DrawString(mark, font, Brushes.White, box.X + 2, box.Y);
            }
        }

        /// <summary>
        /// Rebuilds the settings, canvas, elements and actions from a template made by GetXmlTemplate.
        /// Throws XmlException on a bad template.
        /// </summary>
        public void LoadXmlTemplate(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlElement root = doc.DocumentElement;
            if (root.Name != "ImageDraw")
                throw new XmlException("Not an ImageDraw template: " + root.Name);

            elements.Clear();
            actions.Clear();
            XmlTemplate.ReadProperties(root, this);
            foreach (XmlNode node in root.ChildNodes)
            {
                if (!(node is XmlElement))
                    continue;
                switch (node.Name)
                {
                    case "Canvas":
                        XmlTemplate.ReadProperties((XmlElement)node, canvas);
                        XmlElement fillNode = node["Fill"];
                        if (fillNode != null)
                            XmlTemplate.ReadProperties(fillNode, canvas.Fill);
                        break;
                    case "Elements":
                        foreach (XmlNode child in node.ChildNodes)
                        {
                            if (child is XmlElement)
                                elements.Add(XmlTemplate.ReadElement((XmlElement)child));
                        }
                        break;
                    case "Actions":
                        actions.LoadXml(node);
                        break;
                    default:
                        throw new XmlException("Unknown node in template: " + node.Name);
                }
            }
        }

        public string GetXmlTemplate()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("ImageDraw");
            doc.AppendChild(root);
            XmlTemplate.WriteProperties(root, this);

            XmlElement canvasNode = doc.CreateElement("Canvas");
            XmlTemplate.WriteProperties(canvasNode, canvas);
            XmlElement fillNode = doc.CreateElement("Fill");
            XmlTemplate.WriteProperties(fillNode, canvas.Fill);
            canvasNode.AppendChild(fillNode);
            root.AppendChild(canvasNode);

            XmlElement elementsNode = doc.CreateElement("Elements");
            foreach (Element element in elements)
            {
                elementsNode.AppendChild(XmlTemplate.WriteElement(doc, element));
            }
            root.AppendChild(elementsNode);
            if (actions.Count > 0)
                root.AppendChild(actions.ToXml(doc));

            StringWriter text = new StringWriter();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.OmitXmlDeclaration = true;
            using (XmlWriter writer = XmlWriter.Create(text, settings))
            {
                doc.Save(writer);
            }
            return text.ToString();
        }
    }
}
