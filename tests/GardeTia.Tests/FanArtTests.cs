/*
 * Exercises fan-art lookup end to end. One test drives a provider plug-in obtained from the shared
 * WebSitesFixture: it searches, passes the hit's link to Get and downloads two images through the
 * fixture's proxy. The other builds a temporary title folder and points the global AppConfig at
 * it. It then drives the frmFanArt pane against a frmContent view through private members reached
 * by reflection and checks the files that applying a backdrop writes. That test changes
 * process-wide settings and restores them in its finally block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using GardeTia.Common;
using Xunit;

namespace GardeTia.Tests
{
    /// <summary>
    /// The fan-art provider plug-in, and a backdrop found by the FanArt pane applied to a title folder of the test's own.
    /// </summary>
    [Collection("WebSites")]
    public class FanArtTests
    {
        WebSitesFixture sites;
        public FanArtTests(WebSitesFixture s) { sites = s; }

        [Fact]
        public void TheMovieDBFindsBackdropsWithThumbnails()
        {
            // Search must return exactly one hit, and its Link is the only input passed on to Get,
            // so Get depends on the first call.
            IFanArtProvider provider = sites.Provider<IFanArtProvider>("TheMovieDBFanArtProvider.dll", "TheMovieDB");
            List<FanArtSearchResult> found = provider.Search("Matrix");
            Assert.Single(found);
            Assert.Equal("http://www.themoviedb.org/movie/1001/backdrops", found[0].Link);

            FanArtInfo info = provider.Get(found[0].Link);
            Assert.Equal("The Matrix", info.Title);
            Assert.Equal("1999", info.Year);
            Assert.Equal(2, info.BackDrops.Count);
            using (WebClient client = new WebClient())
            {
                client.Proxy = sites.Proxy;
                // Index 1 is the second backdrop; the thumbnail and the full image are both
                // decoded from downloaded bytes, so their pixel sizes are checked, not just their
                // URLs.
                using (Image thumb = Image.FromStream(new MemoryStream(client.DownloadData(info.BackDrops[1].ThumbUrl))))
                    Assert.Equal(new Size(300, 169), thumb.Size);
                using (Image full = Image.FromStream(new MemoryStream(client.DownloadData(info.BackDrops[1].Url))))
                    Assert.Equal(new Size(1280, 720), full.Size);
            }

            // A title with no hits must give an empty list, not null or an exception.
            Assert.Empty(provider.Search("No Such Film"));
        }

        [Fact]
        public void FanArtPaneAppliesTheChosenBackdropToTheCurrentFolder()
        {
            // A GUID in the folder name keeps repeated runs apart; the whole root is deleted
            // recursively in finally.
            string root = Path.Combine(Path.GetTempPath(), "fanarttest_" + Guid.NewGuid().ToString("N"));
            string dir = Path.Combine(root, "The Matrix");
            Directory.CreateDirectory(dir);
            MovieInfo mi = new MovieInfo();
            mi.Title = "The Matrix";
            mi.Year = "1999";
            mi.Template = "Standard 720p";
            Helper.SaveMovieInfo(Path.Combine(dir, "MovieInfo.gardetia"), mi, new FileConnection());

            // No proxy of the settings: the providers and downloads take the default proxy, the stand-in.
            Settings settings = AppConfig.Instance.Settings;
            // The original flags and model are captured before anything changes so finally can put
            // them back.
            bool oldProxy = settings.connectionProxy, oldDC = settings.connectionDC;
            Model oldModel = AppConfig.Instance.Model;
            settings.connectionProxy = false;
            settings.connectionDC = false;
            AppConfig.Instance.SetProxyForProviders();
            Model model = AppConfig.Instance.Models.GetByName("TViX M-6500A");
            // A new Model holding only the catalogue entry's name, background and folder is
            // assigned, not the catalogue's own instance.
            AppConfig.Instance.Model = new Model { Name = model.Name, Background = model.Background, Folder = model.Folder };
            AppConfig.Instance.Connection = new FileConnection();
            // With a FileConnection rooted at the temp folder, the view and pane read and write
            // local files.
            AppConfig.Instance.ConnectedDirectory = root;

            frmContent view = new frmContent();
            frmFanArt pane = new frmFanArt();
            try
            {
                view.Show();
                view.ShowContent(dir);
                // The handler is wired before searching, so applying a backdrop reaches
                // view.ApplyBackdrop.
                pane.ApplyBackdrop += new ApplyBackdropEvent(view.ApplyBackdrop);
                pane.Show();

                ((TextBox)Field(pane, "txtTitle")).Text = "Matrix";
                Call(pane, "btnSearch_Click");
                BackDropPane backdrops = (BackDropPane)Field(pane, "backdrops");
                System.ComponentModel.BackgroundWorker worker = (System.ComponentModel.BackgroundWorker)Field(pane, "bgSearch");
                DateTime end = DateTime.Now.AddSeconds(30);
                // Application.DoEvents pumps the message loop so the worker's events can fill the
                // backdrop pane; the loop ends once the worker is idle with at least two items, or
                // after 30 seconds, and the asserts below then report any shortfall.
                while ((worker.IsBusy || backdrops.GetItems().Count < 2) && DateTime.Now < end)
                    Application.DoEvents();
                Assert.Equal(2, backdrops.GetItems().Count);
                Assert.Equal("The Matrix (1999)", backdrops.GetItems()[1].Text);

                backdrops.SelectItem(1);
                Call(pane, "btnApply_Click");

                // fanart.gardetia at the template's size, and the background rendered again over it.
                using (Bitmap fanart = new Bitmap(new MemoryStream(File.ReadAllBytes(Path.Combine(dir, "fanart.gardetia")))))
                using (Bitmap background = new Bitmap(new MemoryStream(File.ReadAllBytes(Path.Combine(dir, model.Background.Filename)))))
                {
                    Assert.Equal(new Size(1280, 720), fanart.Size);
                    Assert.Equal(new Size(1280, 720), background.Size);
                    Color a = fanart.GetPixel(20, 700), b = background.GetPixel(20, 700);
                    // At pixel (20, 700) the background's red must exceed 50 and every channel
                    // must lie within 11 of the fan-art's; e.g. R 120 against 130 passes, 100
                    // against 115 fails, and the message prints both colours.
                    Assert.True(b.R > 50 && Math.Abs(a.R - b.R) < 12 && Math.Abs(a.G - b.G) < 12 && Math.Abs(a.B - b.B) < 12, a + " / " + b);
                }
                Assert.True(File.Exists(Path.Combine(AppConfig.Instance.PathTempFanArt, "the-matrix-2-original.jpg")));
                Assert.NotNull(view.Content.BackgroundImage);
            }
            finally
            {
                // The pane is disposed and the cover worker stopped before the view closes;
                // SetProxyForProviders runs again after the flags are restored so the providers
                // drop this test's settings.
                pane.Dispose();
                view.StopCoverWorker();
                view.Close();
                settings.connectionProxy = oldProxy;
                settings.connectionDC = oldDC;
                AppConfig.Instance.SetProxyForProviders();
                AppConfig.Instance.Model = oldModel;
                AppConfig.Instance.Connection = null;
                AppConfig.Instance.ConnectedDirectory = string.Empty;
                Directory.Delete(root, true);
            }
        }

        private static object Field(object form, string name)
        {
            // Reads a private instance field by name; a misspelled name makes GetField return null
            // and the test fails with NullReferenceException.
            return form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        private static void Call(object form, string handler)
        {
            // Invokes a private handler with the form as sender and EventArgs.Empty; any exception
            // thrown inside it arrives wrapped in TargetInvocationException.
            form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, EventArgs.Empty });
        }
    }
}
