using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;
using GardeTia.Common;

namespace GardeTia
{
    /// <summary>
    /// Writes index.html into the opened folder: the MovieInfo of every title folder, transformed by an HTML template.
    /// </summary>
    public class HTMLExport
    {
        /// <summary>
        /// The template's index.xslt gets &lt;Movies&gt; with one &lt;MovieInfo Folder="…"&gt; per title folder, and the
        /// parameter "root": the path under which the player sees the opened folder.
        /// </summary>
        public void Build(string connectedDirectory, string xsltFile, string nmtRootPath)
        {
            Connection connection = AppConfig.Instance.Connection;
            XmlDocument doc = new XmlDocument();
            XmlElement movies = doc.CreateElement("Movies");
            doc.AppendChild(movies);
            XmlSerializer serializer = new XmlSerializer(typeof(MovieInfo));

            foreach (ListingObject folder in connection.GetDirectoryListing(connectedDirectory))
            {
                string infoFile = Helper.PathCombine(folder.FullName, "MovieInfo.gardetia");
                if (!folder.IsDirectory || !connection.FileExists(infoFile))
                    continue;
                MovieInfo mi = Helper.LoadMovieInfo(infoFile, connection);
                if (mi == null)
                    continue;
                XmlDocument one = new XmlDocument();
                using (XmlWriter writer = one.CreateNavigator().AppendChild())
                    serializer.Serialize(writer, mi);
                XmlElement node = (XmlElement)doc.ImportNode(one.DocumentElement, true);
                node.SetAttribute("Folder", folder.Name);
                movies.AppendChild(node);
            }

            XslCompiledTransform xslt = new XslCompiledTransform();
            xslt.Load(xsltFile);
            XsltArgumentList args = new XsltArgumentList();
            args.AddParam("root", string.Empty, nmtRootPath);
            string temp = Path.GetTempFileName();
            using (XmlWriter writer = XmlWriter.Create(temp, xslt.OutputSettings))
                xslt.Transform(doc, args, writer);
            connection.CopyFile(temp, Helper.PathCombine(connectedDirectory, "index.html"));
            File.Delete(temp);
        }
    }
}
