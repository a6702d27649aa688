/*
 * Renders and loads templates. The shipped 720p movie and music templates are drawn from sample
 * data and the output's pixels or size checked, broken template files must throw on Load, and an
 * image's round trip through the AAI converter must match pixel for pixel. Each test works in its
 * own temp folder and deletes it at the end.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using GardeTia.Common;
using Xunit;

namespace GardeTia.Tests
{
    public class TemplateTests
    {
        private static string Shipped(string kind)
        {
            // The path climbs one level from the test binaries to the application's Templates
            // folder and picks the kind's "Standard 720p" template.
            return Path.Combine(TestPaths.Bin, "..", "GardeTia", "Templates", kind, "Standard 720p", "template.xml");
        }

        private static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "tpltest_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static bool Bright(Bitmap bmp, Rectangle box)
        {
            // Returns true at the first pixel brighter than 0.8 inside the box. Right and Bottom
            // are exclusive, so the box's own size in pixels is scanned.
            for (int x = box.Left; x < box.Right; x++)
                for (int y = box.Top; y < box.Bottom; y++)
                    if (bmp.GetPixel(x, y).GetBrightness() > 0.8f)
                        return true;
            return false;
        }

        [Fact]
        public void ShippedMovieTemplateDrawsTheMovie()
        {
            string titleDir = NewFolder();
            using (Bitmap cover = new Bitmap(200, 300))
            {
                using (Graphics g = Graphics.FromImage(cover))
                    g.Clear(Color.Red);
                // A solid red cover is placed in the title folder, and the red sampled below must
                // come from it.
                cover.Save(Path.Combine(titleDir, "front_cover.gardetia"), ImageFormat.Jpeg);
            }
            MovieInfo mi = new MovieInfo();
            // The title holds &, <, > and quote characters, so the render must handle text that is
            // special in XML.
            mi.Title = "Tom & Jerry <\"The Movie\">";
            mi.Year = "1992";
            mi.Rating = "7.5";
            mi.Plot = "A cat and a mouse.";
            mi.Genres.Add("Animation");
            mi.TitleDirectory = titleDir;

            GardeTia.Template.Template tpl = new GardeTia.Template.Template();
            tpl.Load(Shipped("Movie"));
            Assert.Equal("Standard 720p", tpl.Name);
            Assert.Equal(GardeTia.Template.TemplateType.Movie, tpl.Type);

            string target = Path.Combine(titleDir, "TViX.jpg");
            Helper.RenderBackground(mi, tpl, target, 90, new FileConnection());

            using (Bitmap bmp = new Bitmap(target))
            {
                Assert.Equal(new Size(tpl.Width, tpl.Height), bmp.Size);
                Assert.Equal(new Size(1280, 720), bmp.Size);
                // The cover element stands at 60,60 (400x600), the title at 500,60, the plot at 500,250.
                Color middle = bmp.GetPixel(260, 360);
                // The ranges leave room for JPEG loss rather than requiring pure red.
                Assert.True(middle.R > 200 && middle.G < 60 && middle.B < 60, "cover pixel " + middle);
                // A point left of and above the text area must stay dark, so the background is not
                // painted over there.
                Assert.True(bmp.GetPixel(480, 40).GetBrightness() < 0.2f);
                Assert.True(Bright(bmp, new Rectangle(500, 60, 400, 50)), "no title drawn");
                Assert.True(Bright(bmp, new Rectangle(500, 250, 400, 30)), "no plot drawn");
            }
            Directory.Delete(titleDir, true);
        }

        [Fact]
        public void ShippedMusicTemplateGivesAThumb()
        {
            string dir = NewFolder();
            GardeTia.Template.Template tpl = new GardeTia.Template.Template();
            tpl.Load(Shipped("Music"));
            AlbumInfo ai = new AlbumInfo();
            ai.Title = "Album";
            ai.Tracks.Add(new Track());
            string thumb = Path.Combine(dir, "thumbTemplate.jpg");

            // The thumb is 80 high and 142 wide, which is 80 * 16 / 9 rounded down, the 720p
            // aspect.
            Assert.True(Helper.RenderMusicBackgroundThumb(ai, tpl, thumb, 80));
            using (Image img = Image.FromFile(thumb))
                Assert.Equal(new Size(142, 80), img.Size);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void BadTemplateFileThrowsOnLoad()
        {
            string dir = NewFolder();
            string file = Path.Combine(dir, "template.xml");
            GardeTia.Template.Template tpl = new GardeTia.Template.Template();

            // The file does not exist yet, so this first Load fails on a missing file.
            Assert.ThrowsAny<Exception>(() => tpl.Load(file));
            File.WriteAllText(file, "not xml");
            Assert.ThrowsAny<Exception>(() => tpl.Load(file));
            // Well-formed XML with an unknown element inside Elements must also make Load throw.
            File.WriteAllText(file, "<Template Type=\"Movie\"><ImageDraw><Elements><Circle /></Elements></ImageDraw></Template>");
            Assert.ThrowsAny<Exception>(() => tpl.Load(file));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void AaiWrittenThenReadGivesTheSamePixels()
        {
            string dir = NewFolder();
            string jpg = Path.Combine(dir, "in.jpg"), aai = Path.Combine(dir, "out.aai");
            using (Bitmap bmp = new Bitmap(7, 5, PixelFormat.Format32bppArgb))
            {
                for (int x = 0; x < 7; x++)
                    for (int y = 0; y < 5; y++)
                        bmp.SetPixel(x, y, Color.FromArgb(255 - x * 20, x * 30, (x * y * 17) % 256));
                bmp.Save(jpg, ImageFormat.Jpeg);
            }

            // JPEG is lossy, so the check below compares with the decoded JPEG and not with the
            // colours set above.
            Gfx.ConvertToAAI(jpg, aai);
            using (Bitmap bmp = new Bitmap(jpg))
            {
                // An 8-byte header plus 4 bytes per pixel: 8 + 7 * 5 * 4 = 148 bytes.
                Assert.Equal(8 + 7 * 5 * 4, new FileInfo(aai).Length);
                using (Bitmap back = (Bitmap)Gfx.ConvertAaiToJpeg(aai))
                {
                    Assert.Equal(bmp.Size, back.Size);
                    for (int x = 0; x < 7; x++)
                        for (int y = 0; y < 5; y++)
                            Assert.Equal(bmp.GetPixel(x, y).ToArgb(), back.GetPixel(x, y).ToArgb());
                }
            }
            Directory.Delete(dir, true);
        }
    }
}
