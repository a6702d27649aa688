using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Neodynamic.SDK;

namespace GardeTia.Template
{
    public enum TemplateType
    {
        Movie,
        Music
    }

    /// <summary>
    /// A background template: template.xml in a folder of its own (the folder name is the template's name), holding the
    /// type and the ImageDraw XML: &lt;Template Type="Movie"&gt;&lt;ImageDraw ...&gt;...&lt;/ImageDraw&gt;&lt;/Template&gt;.
    /// The ImageDraw XML may hold placeholders (%PATH%, %TITLE%, ...) that ExpandEnvironmentVariables fills.
    /// </summary>
    public class Template
    {
        private string fileName = string.Empty;
        private string imageDrawTemplateXml = string.Empty;
        private int width;
        private int height;

        public string FileName
        {
            get { return fileName; }
        }

        /// <summary>
        /// The template's folder, without a trailing separator.
        /// </summary>
        public string Path
        {
            get { return System.IO.Path.GetDirectoryName(fileName); }
        }

        public string Name
        {
            get { return System.IO.Path.GetFileName(Path); }
        }

        public int Width
        {
            get { return width; }
        }

        public int Height
        {
            get { return height; }
        }

        public TemplateType Type { get; private set; }

        /// <summary>
        /// The image drawn for %COVER% when the title has no front_cover.gardetia.
        /// </summary>
        public string NoCoverFileName { get; set; } = string.Empty;

        /// <summary>
        /// The ImageDraw XML; setting it reads the canvas size and throws on a template the renderer can't load.
        /// </summary>
        public string ImageDrawTemplateXml
        {
            get { return imageDrawTemplateXml; }
            set
            {
                ImageDraw image = new ImageDraw();
                image.LoadXmlTemplate(value);
                width = image.Canvas.Width;
                height = image.Canvas.Height;
                imageDrawTemplateXml = value;
            }
        }

        /// <summary>
        /// Starts a template file (and its folder); it is written by Save.
        /// </summary>
        public void New(string fileName, TemplateType type)
        {
            this.fileName = System.IO.Path.GetFullPath(fileName);
            Type = type;
            imageDrawTemplateXml = string.Empty;
            width = 0;
            height = 0;
            Directory.CreateDirectory(Path);
        }

        /// <summary>
        /// Reads a template file; throws when it is missing or is not a template.
        /// </summary>
        public void Load(string fileName)
        {
            // Callers build names with '\' (Windows); elsewhere it is the separator.
            if (!File.Exists(fileName) && System.IO.Path.DirectorySeparatorChar != '\\')
                fileName = fileName.Replace('\\', System.IO.Path.DirectorySeparatorChar);

            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            XmlElement root = doc.DocumentElement;
            if (root.Name != "Template" || root["ImageDraw"] == null)
                throw new XmlException("Not a template: " + fileName);

            TemplateType type = (TemplateType)Enum.Parse(typeof(TemplateType), root.GetAttribute("Type"));
            ImageDrawTemplateXml = root["ImageDraw"].OuterXml;
            Type = type;
            this.fileName = System.IO.Path.GetFullPath(fileName);
        }

        public void Save()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Template");
            root.SetAttribute("Type", Type.ToString());
            doc.AppendChild(root);
            if (imageDrawTemplateXml.Length > 0)
            {
                XmlDocument image = new XmlDocument();
                image.LoadXml(imageDrawTemplateXml);
                root.AppendChild(doc.ImportNode(image.DocumentElement, true));
            }

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(fileName, settings))
            {
                doc.Save(writer);
            }
        }

        /// <summary>
        /// Fills the placeholders of a movie template: %PATH%, %TITLE%, %ORIGINALTITLE%, %PLOT%, %YEAR%, %RUNTIME%,
        /// %RATING%, %GENRES%, %ACTORS%, %COUNTRIES%, %MEDIAFORMATS%, %SOUNDFORMATS%, %RESOLUTIONS%, %TITLEDIRECTORY%,
        /// %COVER% (front_cover.gardetia of the title, else NoCoverFileName) and %FANART% (fanart.gardetia, else nothing).
        /// </summary>
        public string ExpandEnvironmentVariables(string xml, MovieInfo mi)
        {
            Dictionary<string, string> values = TitleValues(mi);
            values["ORIGINALTITLE"] = mi.OriginalTitle;
            values["PLOT"] = mi.Plot;
            values["RUNTIME"] = mi.Runtime;
            values["GENRES"] = Join(mi.Genres);
            values["ACTORS"] = Join(mi.Actors);
            values["COUNTRIES"] = Join(mi.Countries);
            values["MEDIAFORMATS"] = mi.MediaFormats;
            values["SOUNDFORMATS"] = mi.SoundFormats;
            values["RESOLUTIONS"] = mi.Resolutions;
            values["FANART"] = TitleFile(mi, "fanart.gardetia", string.Empty);
            return Expand(xml, values);
        }

        /// <summary>
        /// Fills the placeholders of a music template: %PATH%, %TITLE%, %ARTIST%, %LABEL%, %YEAR%, %RATING%,
        /// %TRACKS% (one numbered line each), %TITLEDIRECTORY% and %COVER%.
        /// </summary>
        public string ExpandEnvironmentVariables(string xml, AlbumInfo ai)
        {
            Dictionary<string, string> values = TitleValues(ai);
            values["ARTIST"] = ai.Artist;
            values["LABEL"] = ai.Label;
            StringBuilder tracks = new StringBuilder();
            for (int i = 0; ai.Tracks != null && i < ai.Tracks.Count; i++)
            {
                if (i > 0)
                    tracks.Append('\n');
                tracks.Append(i + 1).Append(". ").Append(ai.Tracks[i].Title);
            }
            values["TRACKS"] = tracks.ToString();
            return Expand(xml, values);
        }

        private Dictionary<string, string> TitleValues(InfoBase info)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            values["PATH"] = Path;
            values["TITLE"] = info.Title;
            values["YEAR"] = info.Year;
            values["RATING"] = info.Rating;
            values["TITLEDIRECTORY"] = info.TitleDirectory;
            values["COVER"] = TitleFile(info, "front_cover.gardetia", NoCoverFileName);
            return values;
        }

        private static string Join(List<string> list)
        {
            return list == null ? string.Empty : string.Join(", ", list);
        }

        private static string TitleFile(InfoBase info, string name, string fallback)
        {
            if (!string.IsNullOrEmpty(info.TitleDirectory))
            {
                string file = System.IO.Path.Combine(info.TitleDirectory, name);
                if (File.Exists(file))
                    return file;
            }
            return fallback ?? string.Empty;
        }

        /// <summary>
        /// Replaces each known %NAME% in one pass (so a value is never expanded again), XML-escaped for an attribute.
        /// </summary>
        private static string Expand(string xml, Dictionary<string, string> values)
        {
            return Regex.Replace(xml, "%([A-Z]+)%", delegate (Match m)
            {
                string value;
                if (!values.TryGetValue(m.Groups[1].Value, out value))
                    return m.Value;
                return (value ?? string.Empty).Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;")
                    .Replace("\"", "&quot;").Replace("'", "&apos;").Replace("\r", "").Replace("\n", "&#10;");
            });
        }
    }
}
