/*
 * Drives the movie collector end to end on title folders under a unique temp root. Each test
 * builds a MovieInfo for a folder, hands it with chosen providers to a MovieCollector, runs
 * Collect and checks SearchResult. The constructor and Dispose bracket every test: they point the
 * registry providers at the fixture's proxy, swap in a file connection and a named player model,
 * and put model, connection and proxy back afterwards. One test then repeats by hand the steps the
 * collector dialog takes on OK (cover copy, folder image, info file and background) and reads the
 * written files back. YearsProvider, defined at the end, gives predictable results for the
 * sorting, failure and select-dialog tests.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using GardeTia.Common;
using Xunit;

namespace GardeTia.Tests
{
    /// <summary>
    /// The movie collector on folders of the tests' own, with the providers of the registry and the site stand-in.
    /// </summary>
    [Collection("WebSites")]
    public class MovieCollectorTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID per test-class instance keeps each test's folders apart, and Dispose
        /// deletes the whole tree recursively.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "moviecollector_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the model in use
        /// before the constructor switches it, and Dispose can restore it.
        /// </summary>
        private readonly Model oldModel = AppConfig.Instance.Model;

        public MovieCollectorTests(WebSitesFixture sites)
        {
            Directory.CreateDirectory(root);
            // Every registry provider's requests go through the fixture's proxy to its sites;
            // Dispose reapplies the configured proxy.
            AppConfig.Instance.Providers.SetProxy(sites.Proxy);
            // The collector and the Helper calls below read and write the title folders through
            // this connection, which works on local files.
            AppConfig.Instance.Connection = new FileConnection();
            AppConfig.Instance.Model = AppConfig.Instance.Models.GetByName("NMT");
        }

        public void Dispose()
        {
            AppConfig.Instance.Model = oldModel;
            AppConfig.Instance.Connection = null;
            AppConfig.Instance.Providers.SetProxy(AppConfig.Instance.Proxy);
            Directory.Delete(root, true);
        }

        /// <summary>
        /// A title folder, as the content view hands it to the collector dialog, with its search title.
        /// </summary>
        private MovieInfo Folder(string name)
        {
            // The folder is created on disk because the collector and the OK steps write into
            // TitleDirectory.
            string dir = Path.Combine(root, name);
            Directory.CreateDirectory(dir);
            // FolderNameClean is the title the providers search with; for example
            // "The.Matrix.1999.DVDRip" becomes "The Matrix", as the theory below checks.
            return new MovieInfo { FolderName = name, TitleDirectory = dir, FolderNameClean = Helper.MakeClean(AppConfig.Instance.PathApplication, name) };
        }

        private static MovieCollector Collect(MovieInfo mi, List<IMovieProviderExt> coverProviders, params IMovieProviderExt[] providers)
        {
            MovieCollector mc = new MovieCollector();
            mc.Threads = 4;
            mc.Movies.Add(mi);
            mc.Providers.AddRange(providers);
            mc.CoverProviders.AddRange(coverProviders);
            // Callers read SearchResult as soon as this returns, so Collect has finished its work
            // by then.
            mc.Collect();
            return mc;
        }

        /// <summary>
        /// The cases show MakeClean dropping release tags, a bracketed year and codec or group
        /// suffixes, and turning dots or underscores into spaces.
        /// </summary>
        [Theory]
        [InlineData("The.Matrix.1999.DVDRip", "The Matrix")]
        [InlineData("Casablanca (1942) [XviD]", "Casablanca")]
        [InlineData("Oldboy.720p.x264-GRP", "Oldboy")]
        [InlineData("Let_the_Right_One_In", "Let the Right One In")]
        public void MakeCleanTurnsAFolderNameIntoASearchTitle(string folder, string title)
        {
            Assert.Equal(title, Helper.MakeClean(AppConfig.Instance.PathApplication, folder));
        }

        [Fact]
        public void CollectorRunWritesCoverFolderImageInfoAndBackground()
        {
            MovieInfo mi = Folder("The.Matrix.1999.DVDRip");
            IMovieProviderExt cdon = AppConfig.Instance.Providers.Get("CDON.DK");
            IMovieProviderExt imdb = AppConfig.Instance.Providers.Get("IMDB");
            // The first registry provider serves as both cover and info provider; the second
            // serves only as an info provider.
            MovieCollector mc = Collect(mi, new List<IMovieProviderExt> { cdon }, cdon, imdb);

            // One result per provider is expected, each already filled with the cleaned title's
            // film.
            Assert.Equal(2, mc.SearchResult.Count);
            Assert.All(mc.SearchResult, r => Assert.Equal("The Matrix", r.MovieInfo.Title));
            // Single throws unless each provider gave exactly one result, so these lines also
            // check the per-provider count.
            MovieInfo cover = mc.SearchResult.Single(r => r.Provider == cdon).MovieInfo;
            MovieInfo rating = mc.SearchResult.Single(r => r.Provider == imdb).MovieInfo;

            // What frmMovieCollector does on OK with this cover, info and rating chosen.
            Connection c = AppConfig.Instance.Connection;
            Model model = AppConfig.Instance.Model;
            // The collector is expected to have downloaded the chosen result's cover into the temp
            // folder as tmp_ plus the result's GUID; it is copied unchanged as the front cover.
            string tmp = Path.Combine(Path.GetTempPath(), "tmp_" + cover.GUID + ".jpg");
            c.CopyFile(tmp, Helper.PathCombine(mi.TitleDirectory, "front_cover.gardetia"));
            // The folder image is resized to the model's folder size and saved as JPEG in the
            // root, outside the title folder, then converted to AAI and copied in under the
            // model's folder file name.
            string jpg = Path.Combine(root, "folder.jpg");
            string aai = Path.Combine(root, "folder.aai");
            using (Image img = Image.FromFile(tmp))
            using (Bitmap folder = HelperEx.ResizeImage(img, model.Folder.ImageSize.Width, model.Folder.ImageSize.Height))
                Utility.SaveJpeg(jpg, folder, AppConfig.Instance.Settings.CoverQuality);
            Gfx.ConvertToAAI(jpg, aai);
            c.CopyFile(aai, Helper.PathCombine(mi.TitleDirectory, model.Folder.Filename));
            // Title, plot and actors come from the cover provider's result and the rating from the
            // other provider, as if chosen that way in the dialog.
            mi.Title = cover.Title;
            mi.Plot = cover.Plot;
            mi.Actors = cover.Actors;
            mi.Rating = rating.Rating;
            // Only the template's name goes into the info file; the loaded template itself is
            // passed to RenderBackground to draw the background.
            GardeTia.Template.Template tpl = new GardeTia.Template.Template();
            tpl.Load(Path.Combine(AppConfig.Instance.PathTemplatesMovie, "Standard 720p", "template.xml"));
            mi.Template = tpl.Name;
            Helper.SaveMovieInfo(Helper.PathCombine(mi.TitleDirectory, "MovieInfo.gardetia"), mi, c);
            Helper.RenderBackground(mi, tpl, Helper.PathCombine(mi.TitleDirectory, model.Background.Filename), AppConfig.Instance.Settings.BackgroundQuality, c);
            // Both temp images, the cover and its thumbnail, are deleted so no file outlives the
            // test outside the root.
            File.Delete(tmp);
            File.Delete(Path.Combine(Path.GetTempPath(), "tmp_thumb_" + cover.GUID + ".jpg"));

            // The rating proves the two results were merged. The sizes tie the files to the model:
            // the front cover keeps its downloaded size, the folder image has the model's size,
            // and the background under background.jpg is 1280 by 720.
            MovieInfo saved = Helper.LoadMovieInfo(Path.Combine(mi.TitleDirectory, "MovieInfo.gardetia"), c);
            Assert.Equal("The Matrix", saved.Title);
            Assert.Equal("8.7", saved.Rating);
            Assert.Contains("Keanu Reeves", saved.Actors);
            Assert.Equal("Standard 720p", saved.Template);
            using (Image front = Image.FromFile(Path.Combine(mi.TitleDirectory, "front_cover.gardetia")))
                Assert.Equal(new Size(350, 500), front.Size);
            using (Image folder = Gfx.ConvertAaiToJpeg(Path.Combine(mi.TitleDirectory, "folder.aai")))
                Assert.Equal(new Size(200, 280), folder.Size);
            using (Image bg = Image.FromFile(Path.Combine(mi.TitleDirectory, "background.jpg")))
                Assert.Equal(new Size(1280, 720), bg.Size);

            // A second run gives each backdrop once.
            MovieCollector fanArt = new MovieCollector();
            // Only a fan-art provider is set, so this run looks for backdrops of the movie already
            // saved.
            fanArt.Movies.Add(mi);
            fanArt.FanArtProviders.Add(AppConfig.Instance.Providers.fanArtProviders[0]);
            fanArt.Collect();
            int backdrops = fanArt.SearchResultFanArt.Count;
            // A second Collect on the same collector must not grow the count, so no backdrop is
            // listed twice.
            fanArt.Collect();
            Assert.True(backdrops > 0);
            Assert.Equal(backdrops, fanArt.SearchResultFanArt.Count);

            // A run that fails is not reported as done.
            using (frmMovieCollector frm = new frmMovieCollector())
            {
                // The private completion handler is invoked by reflection with an IOException as
                // the run's error, and WithDialogs answers the message box it opens with OK.
                Gui.WithDialogs(() => frm.GetType().GetMethod("bgWorker_RunWorkerCompleted", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { frm, new System.ComponentModel.RunWorkerCompletedEventArgs(null, new IOException("share gone"), false) }), f => Gui.Press(f, "OK"));
                // After an error the Cancel button's DialogResult must not be OK.
                Assert.NotEqual(DialogResult.OK, ((Button)frm.CancelButton).DialogResult);
            }
        }

        [Fact]
        public void TheImdbLinkOfANfoFileIsReadInsteadOfSearching()
        {
            // The folder name finds nothing; the link in the .nfo leads IMDB to the film.
            MovieInfo mi = Folder("Family.Party.DVDRip");
            // The .nfo holds a title-page link among other lines; the collector is expected to
            // read it and fetch that page instead of searching the folder name.
            File.WriteAllText(Path.Combine(mi.TitleDirectory, "release.nfo"), "Release notes\r\nIMDB: http://www.imdb.com/title/tt0154420/\r\n");

            // No cover providers are given, so only the info result is checked.
            MovieCollector mc = Collect(mi, new List<IMovieProviderExt>(), AppConfig.Instance.Providers.Get("IMDB"));

            MovieInfo found = mc.SearchResult.Single().MovieInfo;
            Assert.Equal("Festen", found.Title);
            Assert.Equal("1998", found.Year);
        }

        [Fact]
        public void ResultsAreSortedByYearAndAThrowingProviderIsLoggedAndSkipped()
        {
            // The GUID makes the message unique, so finding it in the shared log file shows that
            // this run wrote it.
            string failure = "site down " + Guid.NewGuid().ToString("N");
            // Years gives three results out of order; Broken throws on every search.
            YearsProvider years = new YearsProvider("Years", null, "1999", "1942", "2008");
            YearsProvider broken = new YearsProvider("Broken", new WebException(failure));

            MovieCollector mc = Collect(Folder("Sample.Title"), new List<IMovieProviderExt>(), years, broken);

            // The results come back newest first: 1999, 1942, 2008 in provider order become 2008,
            // 1999, 1942. The throwing provider adds none, and its message goes to the log instead
            // of failing Collect.
            Assert.Equal(new[] { "2008", "1999", "1942" }, mc.SearchResult.Select(r => r.MovieInfo.Year));
            Assert.All(mc.SearchResult, r => Assert.Same(years, r.Provider));
            Assert.Contains(failure, File.ReadAllText(Log.FileName));
        }

        [Fact]
        public void AFailedExtraCoverHidesNoResultInTheSelectDialog()
        {
            // The newest result names a front cover and an extra cover that the site doesn't have.
            YearsProvider years = new YearsProvider("Years", null, "2001", "1990") { BadCoverYear = "2001", BadFrontYear = "2001" };
            // Years is both cover and info provider. The 1990 film lists no cover at all, so
            // neither result has a cover that can be downloaded.
            MovieCollector mc = Collect(Folder("Sample.Title"), new List<IMovieProviderExt> { years }, years);

            frmMovieSelect frm = new frmMovieSelect("Sample Title");
            frm.searchResult = mc.SearchResult;
            frm.mpCovers.Add(years);
            frm.mpMovieInfo.Add(years);
            // The public fields are set before Show, and the panes are filled from them.
            frm.Show();
            try
            {
                // Both info rows stay listed in the collector's order although the 2001 covers
                // failed; the cover pane stays empty.
                Assert.Equal(new[] { "2001", "1990" }, frm.lstMovieInfo2.GetItems().Select(b => ((ToggleButtonTagInfo)b.Tag).MovieInfo.Year));
                Assert.Empty(frm.lstCovers2.GetItems());
                // Refilling the panes releases the tiles they drop.
                frm.lstCovers2.AddItem(new Bitmap(74, 100), mc.SearchResult[0].MovieInfo, years, 74, 100, "");
                // A tile is added by hand and kept. Ticking the exact-match box refills the panes,
                // and the dropped tile must then be disposed.
                ToggleButton tile = frm.lstCovers2.GetItems()[0];
                ((System.Windows.Forms.CheckBox)frm.Controls.Find("chkShowExactTitleMatchesOnly", true)[0]).Checked = true;
                Assert.True(tile.IsDisposed);
            }
            finally
            {
                // Closing in finally keeps a failed assertion from leaving the form open.
                frm.Close();
            }

            // Exact matches only for another title empty the pane; unticked, its results can be chosen again.
            frmMovieSelect other = new frmMovieSelect("Other Title") { searchResult = mc.SearchResult };
            other.mpMovieInfo.Add(years);
            other.Show();
            // The checkbox is reached through its private field rather than by a Controls search.
            CheckBox exact = (CheckBox)typeof(frmMovieSelect).GetField("chkShowExactTitleMatchesOnly", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(other);
            exact.Checked = true;
            // Unticking must enable the info pane again; the check is made after Close.
            exact.Checked = false;
            other.Close();
            Assert.True(other.lstMovieInfo2.Enabled);
        }

        /// <summary>
        /// A provider of the tests' own: Search finds one link per year (or throws the given exception), Get gives
        /// that year's film; the film of BadCoverYear lists an extra cover, that of BadFrontYear a front cover, that can't be downloaded.
        /// </summary>
        private class YearsProvider : IMovieProviderExt
        {
            private readonly string name;
            /// <summary>
            /// When set, Search throws it instead of returning results.
            /// </summary>
            private readonly Exception failure;
            /// <summary>
            /// One search result per entry, in this order.
            /// </summary>
            private readonly string[] years;
            /// <summary>
            /// Get adds an unloadable extra-cover link to the film of this year, and BadFrontYear
            /// likewise sets an unloadable front-cover link.
            /// </summary>
            public string BadCoverYear = string.Empty;
            public string BadFrontYear = string.Empty;

            public YearsProvider(string name, Exception failure, params string[] years)
            {
                this.name = name;
                this.failure = failure;
                this.years = years;
            }

            public string Name { get { return name; } }
            public string Language { get { return "English"; } }
            public string Homepage { get { return "www.imdb.com"; } }
            public WebProxy Proxy { get; set; }
            public string Author { get { return "tests"; } }
            public string Version { get { return "1.0"; } }
            public bool SupportsCover { get { return true; } }
            public bool SupportsPlot { get { return true; } }
            public bool SupportsRating { get { return false; } }
            public bool SupportsCastAndDirector { get { return false; } }

            public List<MovieInfoSearchResult> Search(string title)
            {
                if (failure != null)
                    throw failure;
                // Each link is "year:" plus the year, and every result keeps the searched title.
                return years.Select(y => new MovieInfoSearchResult { Title = title, Link = "year:" + y }).ToList();
            }

            public MovieInfo Get(string url)
            {
                // Substring(5) strips the five characters of "year:", so "year:2001" gives Year
                // "2001". Every film gets the same title whatever its year.
                MovieInfo mi = new MovieInfo { Title = "Sample Title", Year = url.Substring(5), Link = url };
                // The two links point at paths that are expected to fail to download.
                if (mi.Year == BadCoverYear)
                    mi.Covers.Add("http://www.imdb.com/no/such/cover.jpg");
                if (mi.Year == BadFrontYear)
                    mi.CoverLinkFront = "http://www.imdb.com/no/such/front.jpg";
                return mi;
            }
        }
    }
}
