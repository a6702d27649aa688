/*
 * Checks the music collector on an album folder built from two tagged mp3 files in a unique temp
 * root. The collector dialog first reads the album's artist and title from the tags, or from the
 * folder name for an FTP path. That album then goes to a MusicCollector with one provider for both
 * info and covers, and the test repeats by hand the steps the dialog takes on OK and reads the
 * written files back. The constructor and Dispose bracket the test: they set the providers' proxy,
 * a file connection and a named player model, and restore them afterwards.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GardeTia.Common;
using Xunit;

namespace GardeTia.Tests
{
    /// <summary>
    /// The music collector on an album folder of the tests' own, with tagged mp3 files, the registry's CDON music
    /// provider and the site stand-in.
    /// </summary>
    [Collection("WebSites")]
    public class MusicCollectorTests : IDisposable
    {
        /// <summary>
        /// The unique folder keeps each test's files apart, and Dispose deletes it recursively.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "musiccollector_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The field initializer captures the model before the constructor changes it, so Dispose
        /// can put it back.
        /// </summary>
        private readonly Model oldModel = AppConfig.Instance.Model;

        public MusicCollectorTests(WebSitesFixture sites)
        {
            Directory.CreateDirectory(root);
            AppConfig.Instance.Providers.SetProxy(sites.Proxy);
            AppConfig.Instance.Connection = new FileConnection();
            AppConfig.Instance.Model = AppConfig.Instance.Models.GetByName("TViX M-6500A");
        }

        public void Dispose()
        {
            AppConfig.Instance.Model = oldModel;
            AppConfig.Instance.Connection = null;
            AppConfig.Instance.Providers.SetProxy(AppConfig.Instance.Proxy);
            Directory.Delete(root, true);
        }

        /// <summary>
        /// A short silent mp3 (MPEG-1 layer III frames at 128 kbit/s, 44.1 kHz) tagged with album artist and album.
        /// </summary>
        private static void Mp3(string file, string artist, string album, string title)
        {
            // The file is ten copies of the same 417-byte block, of which only the first three
            // bytes are set.
            byte[] frame = new byte[417];
            frame[0] = 0xFF;
            frame[1] = 0xFB;
            frame[2] = 0x90;
            using (FileStream stream = File.Create(file))
                for (int i = 0; i < 10; i++)
                    stream.Write(frame, 0, frame.Length);
            // TagLib opens the written file, and Save stores the album artist, album and title
            // tags in it, which the collector dialog reads later.
            TagLib.File mp3 = TagLib.File.Create(file);
            mp3.Tag.AlbumArtists = new string[] { artist };
            mp3.Tag.Album = album;
            mp3.Tag.Title = title;
            mp3.Save();
        }

        /// <summary>
        /// Prepares the collector dialog for the folder, as the content view opens it, and returns its album row.
        /// </summary>
        private static ucAlbum PreparedRow(frmMusicCollector frm, string dir)
        {
            frm.Albums.Add(0, new AlbumInfo { FolderName = Path.GetFileName(dir), TitleDirectory = dir });
            // Show starts the dialog's preparation. The loop pumps messages while the wait cursor
            // is on, for at most 60 seconds, so that preparation can finish.
            frm.Show();
            DateTime end = DateTime.Now.AddSeconds(60);
            while (frm.Cursor == Cursors.WaitCursor && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // The prepared row is expected to be the first control of PanelStatus.panel, a static
            // panel that every dialog shares.
            return (ucAlbum)PanelStatus.panel.Controls[0];
        }

        [Fact]
        public void GetMusicInformationReadsTheTagsAndWritesCoverInfoAndBackground()
        {
            string dir = Path.Combine(root, "beatles_cd");
            Directory.CreateDirectory(dir);
            // Both tracks carry the same album artist and album, so the folder reads as one album.
            Mp3(Path.Combine(dir, "01 - Come Together.mp3"), "The Beatles", "Abbey Road", "Come Together");
            Mp3(Path.Combine(dir, "02 - Something.mp3"), "The Beatles", "Abbey Road", "Something");

            // An album on FTP, whose tags can't be read here, is listed under its folder name.
            using (frmMusicCollector frm = new frmMusicCollector())
            {
                // For an FTP path the tags are not read, so the row falls back to the folder name
                // as artist.
                frm.Albums.Add(0, new AlbumInfo { FolderName = "Abbey Road", TitleDirectory = "ftp://localhost/music/Abbey Road" });
                // bgPrepare_DoWork is invoked by reflection on the test thread, so the row already
                // exists when the call returns.
                frm.GetType().GetMethod("bgPrepare_DoWork", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { frm, new System.ComponentModel.DoWorkEventArgs(null) });
                Assert.Equal("Abbey Road", ((ucAlbum)PanelStatus.panel.Controls[0]).Artist);
            }

            AlbumInfo ai;
            using (frmMusicCollector frm = new frmMusicCollector())
            {
                ucAlbum row = PreparedRow(frm, dir);
                Assert.Equal("The Beatles", row.Artist);
                Assert.Equal("Abbey Road", row.Album);
                // The row's Tag holds the AlbumInfo. Its artist and title are copied from the row
                // so that the album info carries the values read from the tags.
                ai = (AlbumInfo)row.Tag;
                ai.Artist = row.Artist;
                ai.Title = row.Album;
                // A run that fails is not reported as done.
                Gui.WithDialogs(() => frm.GetType().GetMethod("bgWorker_RunWorkerCompleted", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { frm, new System.ComponentModel.RunWorkerCompletedEventArgs(null, new IOException("copy failed"), false) }), f => Gui.Press(f, "OK"));
                Assert.NotEqual(DialogResult.OK, ((Button)frm.CancelButton).DialogResult);
                frm.Close();
            }

            // One registry provider serves both info and covers; with one album and one provider,
            // Single expects exactly one result.
            IMusicProvider cdon = AppConfig.Instance.Providers.GetMusicProvider("CDON.SE");
            MusicCollector mc = new MusicCollector();
            mc.Threads = 2;
            mc.Albums.Add(ai);
            mc.Providers.Add(cdon);
            mc.CoverProviders.Add(cdon);
            mc.Collect();
            AlbumInfo found = mc.SearchResult.Single().AlbumInfo;
            Assert.Equal("1969", found.Year);

            // What frmMusicCollector does on OK with this cover and info chosen.
            Connection c = AppConfig.Instance.Connection;
            Model model = AppConfig.Instance.Model;
            // The downloaded cover is expected in the temp folder as tmp_ plus the result's GUID,
            // and it is copied unchanged as the front cover.
            string tmp = Path.Combine(Path.GetTempPath(), "tmp_" + found.GUID + ".jpg");
            c.CopyFile(tmp, Helper.PathCombine(dir, "front_cover.gardetia"));
            // This model takes a JPEG folder image. The resized cover is saved in the root and
            // copied into the album folder as folder.jpg, with no AAI step.
            string jpg = Path.Combine(root, "folder.jpg");
            using (Image img = Image.FromFile(tmp))
            using (Image folder = HelperEx.ResizeImage(img, model.Folder.ImageSize.Width, model.Folder.ImageSize.Height))
                Utility.SaveJpeg(jpg, folder, AppConfig.Instance.Settings.CoverQuality);
            c.CopyFile(jpg, Helper.PathCombine(dir, "folder.jpg"));
            // Artist, label, title and year all come from the chosen result.
            ai.Artist = found.Artist;
            ai.Label = found.Label;
            ai.Title = found.Title;
            ai.Year = found.Year;
            GardeTia.Template.Template tpl = new GardeTia.Template.Template();
            tpl.Load(Path.Combine(AppConfig.Instance.PathTemplatesMusic, "Standard 720p", "template.xml"));
            ai.Template = tpl.Name;
            Helper.SaveAlbumInfo(Helper.PathCombine(dir, "MusicInfo.gardetia"), ai, c);
            // The background goes under the model's background file name, which the check below
            // reads back.
            Helper.RenderBackground(ai, tpl, Helper.PathCombine(dir, model.Background.Filename), AppConfig.Instance.Settings.BackgroundQuality, c);
            File.Delete(tmp);
            File.Delete(Path.Combine(Path.GetTempPath(), "tmp_thumb_" + found.GUID + ".jpg"));

            // The checks read back the info file and three image sizes: the front cover as
            // downloaded, the folder image at the model's size, and the background at 1280 by 720.
            AlbumInfo saved = Helper.LoadAlbumInfo(Path.Combine(dir, "MusicInfo.gardetia"), c);
            Assert.Equal("The Beatles", saved.Artist);
            Assert.Equal("Abbey Road", saved.Title);
            Assert.Equal("Apple", saved.Label);
            Assert.Equal("Standard 720p", saved.Template);
            using (Image front = Image.FromFile(Path.Combine(dir, "front_cover.gardetia")))
                Assert.Equal(new Size(500, 500), front.Size);
            using (Image folder = Image.FromFile(Path.Combine(dir, "folder.jpg")))
                Assert.Equal(new Size(200, 280), folder.Size);
            using (Image bg = Image.FromFile(Path.Combine(dir, "TViX.jpg")))
                Assert.Equal(new Size(1280, 720), bg.Size);
        }
    }
}
