using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;
using Neodynamic.SDK;

namespace GardeTia.Common
{
    /// <summary>
    /// Background rendering from templates, template thumbnails and folder effects.
    /// </summary>
    public static partial class Helper
    {
        /// <summary>
        /// Height of a template thumbnail (the template pane's picture height); the width follows the template.
        /// </summary>
        private const int ThumbHeight = 80;

        /// <summary>
        /// Renders the template for a movie (MovieInfo) or an album (AlbumInfo) and writes it through the connection
        /// to targetFile: a JPEG of the given quality, or an AAI file when targetFile ends in .aai. The title's
        /// front_cover.gardetia and fanart.gardetia are read through the connection too.
        /// </summary>
        public static void RenderBackground(InfoBase info, GardeTia.Template.Template tpl, string targetFile, int quality, Connection connection)
        {
            string localDir = Path.Combine(Path.GetTempPath(), "gardetia_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(localDir);
            try
            {
                foreach (string name in new string[] { "front_cover.gardetia", "fanart.gardetia" })
                {
                    string file = PathCombine(info.TitleDirectory, name);
                    if (connection.FileExists(file))
                        connection.CopyFile(file, Path.Combine(localDir, name));
                }

                // The placeholders see the local copies.
                InfoBase local = info is AlbumInfo ? (InfoBase)((AlbumInfo)info).Copy() : ((MovieInfo)info).Copy();
                local.TitleDirectory = localDir;

                string jpg = Path.Combine(localDir, "background.jpg");
                using (Bitmap bmp = Render(local, tpl))
                {
                    Utility.SaveJpeg(jpg, bmp, quality);
                }
                if (targetFile.EndsWith(".aai", StringComparison.OrdinalIgnoreCase))
                {
                    string aai = Path.Combine(localDir, "background.aai");
                    Gfx.ConvertToAAI(jpg, aai);
                    jpg = aai;
                }
                connection.CopyFile(jpg, targetFile);
            }
            finally
            {
                Directory.Delete(localDir, true);
            }
        }

        /// <summary>
        /// Writes a small JPEG preview of a movie template to a local file.
        /// </summary>
        public static void RenderBackgroundThumb(MovieInfo mi, GardeTia.Template.Template tpl, string thumbFile, int quality)
        {
            SaveThumb(mi, tpl, thumbFile, quality);
        }

        /// <summary>
        /// Writes a small JPEG preview of a music template to a local file; false when it can't be rendered.
        /// </summary>
        public static bool RenderMusicBackgroundThumb(AlbumInfo ai, GardeTia.Template.Template tpl, string thumbFile, int quality)
        {
            try
            {
                SaveThumb(ai, tpl, thumbFile, quality);
                return true;
            }
            catch (Exception e)
            {
                Log.Write("Could not render the thumbnail of template '" + tpl.Name + "' (" + e.Message + ")");
                return false;
            }
        }

        /// <summary>
        /// Applies the folder effect (an &lt;Actions&gt; node) to a cover and saves the result as PNG, keeping transparency.
        /// </summary>
        public static void GenerateFolderEffect(string srcImage, string dstPng, XmlNode actions)
        {
            using (Bitmap cover = Gfx.LoadBitmap(srcImage))
            {
                ImageDraw image = new ImageDraw();
                image.Canvas.Fill.BackgroundColor = Color.Transparent;
                image.Elements.Add(ImageElement.FromImage(cover));
                image.Actions.LoadXml(actions);
                using (Bitmap bmp = image.GetOutputImage())
                {
                    bmp.Save(dstPng, ImageFormat.Png);
                }
            }
        }

        private static void SaveThumb(InfoBase info, GardeTia.Template.Template tpl, string thumbFile, int quality)
        {
            using (Bitmap bmp = Render(info, tpl))
            using (Image thumb = Gfx.ResizeImage(bmp, Math.Max(1, bmp.Width * ThumbHeight / bmp.Height), ThumbHeight))
            {
                Utility.SaveJpeg(thumbFile, thumb, quality);
            }
        }

        private static Bitmap Render(InfoBase info, GardeTia.Template.Template tpl)
        {
            string xml = info is AlbumInfo
                ? tpl.ExpandEnvironmentVariables(tpl.ImageDrawTemplateXml, (AlbumInfo)info)
                : tpl.ExpandEnvironmentVariables(tpl.ImageDrawTemplateXml, (MovieInfo)info);
            ImageDraw image = new ImageDraw();
            image.LoadXmlTemplate(xml);
            return image.GetOutputImage();
        }
    }
}
