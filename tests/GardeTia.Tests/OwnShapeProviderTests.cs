/*
 * Exercises plug-in providers loaded from their own DLLs by the fixture and queried through
 * IMovieProviderExt against the fixture's sites. Most tests search a title, check the result's
 * link, read the film with Get and compare its fields with the fixture's catalogue entry. Several
 * also call helper types inside the plug-in assemblies by reflection. The MyMP tests write their
 * own .ini files or pages and delete them in finally. The last test writes an export into the base
 * folder in the same way.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace GardeTia.Tests
{
    /// <summary>
    /// The providers of their own shape (the two Sratim plug-ins, MyMP, Daum and DVD Profiler), through their plug-in DLLs.
    /// </summary>
    [Collection("WebSites")]
    public class OwnShapeProviderTests
    {
        /// <summary>
        /// The fixture supplies the proxy, the shared catalogue and the loader for the plug-in
        /// DLLs.
        /// </summary>
        WebSitesFixture sites;

        public OwnShapeProviderTests(WebSitesFixture s)
        {
            sites = s;
        }

        private static List<string> Trimmed(List<string> names)
        {
            // Trims every name, so the comparison ignores whitespace around names.
            return names.Select(n => n.Trim()).ToList();
        }

        [Fact]
        public void SratimCoIlFindsAndReadsAFilm()
        {
            // The fixture loads the provider by DLL file and provider name.
            IMovieProviderExt p = sites.Provider<IMovieProviderExt>("Sratim.co.il.dll", "Sratim");
            WebSites.Movie matrix = sites.Server.Catalogue.FindMovie("1001");

            List<MovieInfoSearchResult> found = p.Search("מטריקס");
            Assert.Equal("http://www.sratim.co.il/movies/view.aspx?id=1001", found.Single().Link);
            MovieInfo mi = p.Get(found[0].Link);
            Assert.Equal("מטריקס", mi.Title);
            Assert.Equal("The Matrix", mi.OriginalTitle);
            Assert.Equal("1999", mi.Year);
            Assert.Equal("136", mi.Runtime);
            Assert.Equal(matrix.Plot, mi.Plot);
            // Genres, directors and actors are compared trimmed; the next check asserts that no CR
            // or LF is left inside any director or actor name.
            Assert.Equal(matrix.Genres, Trimmed(mi.Genres));
            Assert.Equal(matrix.Directors, Trimmed(mi.Directors));
            Assert.Equal(matrix.Actors, Trimmed(mi.Actors));
            Assert.DoesNotContain(mi.Directors.Concat(mi.Actors), n => n.IndexOfAny(new[] { '\r', '\n' }) >= 0);
            Assert.Equal("http://www.sratim.co.il/Photos/Movies/1001.jpg", mi.CoverLinkFront);
            // A title the catalogue lacks gives an empty list, not null or an exception.
            Assert.Empty(p.Search("Nosuchfilm"));

            // A failed download without a proxy comes back as text; a rating with a decimal point is doubled.
            Type utils = p.GetType().Assembly.GetType("Sratim.co.il.mUtils");
            // URLGet is called directly with no proxy on an address expected to fail, and the
            // helper returns text starting "error on url" instead of throwing.
            Assert.StartsWith("error on url", (string)utils.GetMethod("URLGet").Invoke(null, new object[] { "http://127.0.0.1:1/", null, System.Text.Encoding.UTF8, "", true }));
            CultureInfo culture = CultureInfo.CurrentCulture;
            // The culture is fixed to en-US so that "4.35" parses and the result prints with a
            // decimal point; 4.35 times 2 gives "8.7". The previous culture is restored in
            // finally.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            try { Assert.Equal("8.7", utils.GetMethod("TransformRating").Invoke(null, new object[] { "4.35", 2f })); }
            finally { CultureInfo.CurrentCulture = culture; }
        }

        [Fact]
        public void GardetiaSratimFindsAndReadsAFilmAndASeries()
        {
            IMovieProviderExt p = sites.Provider<IMovieProviderExt>("GardetiaSratimProvider.dll", "Sratim 2011 June");
            WebSites.Movie matrix = sites.Server.Catalogue.FindMovie("1001");

            // The result's title is the film's local title, and its link is a view page carrying
            // the catalogue id.
            MovieInfoSearchResult film = p.Search("Matrix").Single();
            Assert.Equal("מטריקס", film.Title);
            Assert.Equal("http://www.sratim.co.il/view.php?id=1001", film.Link);
            MovieInfo mi = p.Get(film.Link);
            Assert.Equal("מטריקס", mi.Title);
            Assert.Equal("The Matrix", mi.OriginalTitle);
            Assert.Equal("1999", mi.Year);
            Assert.Equal("136", mi.Runtime);
            Assert.Equal(matrix.Plot, mi.Plot);
            // This provider's lists match without trimming.
            Assert.Equal(matrix.Genres, mi.Genres);
            Assert.Equal(matrix.Directors, mi.Directors);
            Assert.Equal(matrix.Actors, mi.Actors);
            Assert.Equal(matrix.Countries, mi.Countries);
            Assert.Equal("http://www.sratim.co.il/photos/titles/1001.jpg", mi.CoverLinkFront);

            // A series page has its own address and no cover.
            MovieInfoSearchResult series = p.Search("Winter Sonata").Single();
            Assert.Equal("http://www.sratim.co.il/viewseries.php?id=1006", series.Link);
            mi = p.Get(series.Link);
            Assert.Equal("סונטת חורף", mi.Title);
            Assert.Equal("2002", mi.Year);
            Assert.Equal("", mi.CoverLinkFront);
            Assert.Empty(p.Search("Nosuchfilm"));

            // A '+' in the title reaches the site as written.
            WebSites.Movie plus = new WebSites.Movie { Id = "1099", Title = "Romeo + Juliet", HebrewTitle = "", Year = "1996" };
            // The extra entry is removed in finally because the fixture's catalogue is shared with
            // the other tests.
            sites.Server.Catalogue.Movies.Add(plus);
            try { Assert.Equal("Romeo + Juliet", p.Search("Romeo + Juliet").Single().Title); }
            finally { sites.Server.Catalogue.Movies.Remove(plus); }
        }

        [Fact]
        public void MyMPFindsAndReadsAFilmThroughTheShippedIni()
        {
            // Created under the name MovieDB, which is also the name of the .ini file the next
            // test edits.
            IMovieProviderExt p = sites.Provider<IMovieProviderExt>("MyMP.dll", "MovieDB");
            WebSites.Movie casablanca = sites.Server.Catalogue.FindMovie("1002");

            // The only hit: the site shows the film page as the search answer.
            MovieInfoSearchResult found = p.Search("Casablanca").Single();
            Assert.Equal("Casablanca", found.Title);
            MovieInfo mi = p.Get(found.Link);
            Assert.Equal("Casablanca", mi.Title);
            Assert.Equal("Casablanca", mi.OriginalTitle);
            Assert.Equal("1942", mi.Year);
            Assert.Equal("102", mi.Runtime);
            Assert.Equal("PG", mi.Certification);
            Assert.Equal(casablanca.Plot, mi.Plot);
            Assert.Equal(casablanca.Genres, mi.Genres);
            Assert.Equal(casablanca.Countries, mi.Countries);
            Assert.Equal(casablanca.Directors, mi.Directors);
            Assert.Equal(casablanca.Actors, mi.Actors);
            // Rating and certification are read from the film page too.
            Assert.Equal("8.5", mi.Rating);
            Assert.Equal("http://www.moviedb.example/poster/1002.jpg", mi.CoverLinkFront);
            Assert.Empty(p.Search("Nosuchfilm"));
        }

        [Fact]
        public void MyMPGivesASitesMaxResultResults()
        {
            // A copy of the .ini in the temp folder, edited by text replacement to turn filtering
            // off, capitalise genres and set MaxResult to 2.
            string ini = Path.Combine(Path.GetTempPath(), "MovieDB_" + Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllText(ini, File.ReadAllText(Path.Combine(TestPaths.Providers, "MovieDB.ini"))
                .Replace("<SearchUrls>", "<FilterEnabled>false</FilterEnabled><Genres_FirstUpper>true</Genres_FirstUpper><SearchUrls>").Replace("<Enabled>", "<MaxResult>2</MaxResult><Enabled>"));
            string page = ini + ".html";
            try
            {
                Assembly asm = Assembly.LoadFrom(Path.Combine(TestPaths.Providers, "MyMP.dll"));
                // The provider is constructed with the copy's path, so the edited settings are
                // used.
                IMovieProviderExt p = (IMovieProviderExt)Activator.CreateInstance(asm.GetType("MyMP.MyMP"), ini);
                p.Proxy = sites.Proxy;
                // "the" is in The Matrix and Let the Right One In.
                Assert.Equal(2, p.Search("the").Count);
                // A blank piece in the genres does not stop the rest of the page being read.
                File.WriteAllText(page, "<th>Genres</th><td>drama, , war</td><th>Countries</th><td>USA</td>");
                // A local HTML file is read through its file URI, so the test controls the page's
                // content.
                MovieInfo mi = p.Get(new Uri(page).AbsoluteUri);
                // "drama" becomes "Drama" because of Genres_FirstUpper, and the blank piece
                // between commas doesn't stop the countries being read.
                Assert.Equal("Drama", mi.Genres[0]);
                Assert.Equal(new List<string> { "USA" }, mi.Countries);
            }
            finally
            {
                File.Delete(ini);
                File.Delete(page);
            }
        }

        [Fact]
        public void MyMPTakesTheIniAfterTheOneUsedLast()
        {
            // The DLL copy gets a folder of its own, with a.ini and b.ini next to it.
            string dir = Path.Combine(Path.GetTempPath(), "MyMP_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string ini = File.ReadAllText(Path.Combine(TestPaths.Providers, "MovieDB.ini"));
            File.Copy(Path.Combine(TestPaths.Providers, "MyMP.dll"), Path.Combine(dir, "MyMP.dll"));
            File.WriteAllText(Path.Combine(dir, "a.ini"), ini.Replace("<Name>MovieDB</Name>", "<Name>A</Name>"));
            File.WriteAllText(Path.Combine(dir, "b.ini"), ini.Replace("<Name>MovieDB</Name>", "<Name>B</Name>"));
            // LoadFile loads this copy as an assembly separate from the one in the providers
            // folder.
            Assembly asm = Assembly.LoadFile(Path.Combine(dir, "MyMP.dll"));
            // The file in which MyMP keeps the .ini it used last.
            string used = Path.GetTempPath() + "\\xini" + asm.FullName.GetHashCode().ToString() + ".tmp";
            File.WriteAllText(used, Path.Combine(dir, "a.ini"));
            try
            {
                // Created without an .ini path, the provider should take the .ini after the one
                // used last: b.ini, named B.
                Assert.Equal("B", ((IProviderBase)Activator.CreateInstance(asm.GetType("MyMP.MyMP"))).Name);
            }
            finally
            {
                // The marker lives in the shared temp folder, so it is deleted along with the
                // copied folder.
                File.Delete(used);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void MyMPStripHTMLTakesLineBreaksOut()
        {
            // StripHTML removes the tags and turns the line break inside the link text into a
            // space.
            MethodInfo strip = Assembly.LoadFrom(Path.Combine(TestPaths.Providers, "MyMP.dll")).GetType("MyMP.Utils").GetMethod("StripHTML");
            Assert.Equal("Lana Wachowski", strip.Invoke(null, new object[] { "<a href=\"/name\">Lana\nWachowski</a>" }));
            object re = Activator.CreateInstance(strip.DeclaringType.Assembly.GetType("MyMP.AsRE"));
            // The regex helper finds "b" in "abc" and counts two matches of "a" in "aba".
            Assert.Equal(true, re.GetType().GetMethod("IsMatch").Invoke(re, new object[] { "b", "abc", true }));
            Assert.Equal(2, re.GetType().GetMethod("MatchesCount").Invoke(re, new object[] { "a", "aba", true }));
        }

        [Fact]
        public void DaumFindsAndReadsAFilmAndATvSeries()
        {
            IMovieProviderExt p = sites.Provider<IMovieProviderExt>("KoreanMovieInfo.dll", "Daum Movie in Korean");
            WebSites.Movie matrix = sites.Server.Catalogue.FindMovie("1001");
            WebSites.Movie sonata = sites.Server.Catalogue.FindMovie("1006");

            MovieInfoSearchResult film = p.Search("Matrix").Single();
            Assert.Equal("http://movie.daum.net/moviedetail/moviedetailMain.do?movieId=1001", film.Link);
            MovieInfo mi = p.Get(film.Link);
            Assert.Equal("매트릭스", mi.Title);
            Assert.Equal("The Matrix", mi.OriginalTitle);
            Assert.Equal("1999", mi.Year);
            // Runtime is not reduced to a number; the expected text keeps the page's unit after
            // the minutes.
            Assert.Equal("136분", mi.Runtime);
            Assert.Equal(matrix.Plot, mi.Plot);
            Assert.Equal(matrix.Genres, mi.Genres);
            Assert.Equal(matrix.Directors, mi.Directors);
            Assert.Equal(matrix.Actors, mi.Actors);
            Assert.Equal("8.7", mi.Rating);
            Assert.Equal("http://movie.daum.net/poster/1001.jpg", mi.CoverLinkFront);

            // A TV series gets a TV detail link. Its original title includes the year in brackets,
            // and its only genre is Drama.
            MovieInfoSearchResult tv = p.Search("겨울연가").Single();
            Assert.Equal("http://movie.daum.net/tv/detail/main.do?tvProgramId=1006", tv.Link);
            mi = p.Get(tv.Link);
            Assert.Equal("겨울연가", mi.Title);
            Assert.Equal("Winter Sonata (2002)", mi.OriginalTitle);
            Assert.Equal("2002", mi.Year);
            Assert.Equal("총 60분", mi.Runtime);
            Assert.Equal(sonata.Plot, mi.Plot);
            Assert.Equal(new[] { "Drama" }, mi.Genres);
            Assert.Equal(sonata.Directors, mi.Directors);
            Assert.Equal(sonata.Actors, mi.Actors);
            Assert.Equal("http://movie.daum.net/poster/1006.jpg", mi.CoverLinkFront);
            Assert.Empty(p.Search("Nosuchfilm"));
        }

        [Fact]
        public void DVDProfilerFindsAndReadsATitleOfTheExport()
        {
            // The user's export, read from the application base folder (the test's bin).
            string export = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DVDProfilerExport.xml");
            File.WriteAllText(export, "<Collection>"
                + "<DVD><Title>Alien</Title><ProductionYear>1979</ProductionYear><RunningTime>117</RunningTime>"
                + "<Genres><Genre>Horror</Genre><Genre>Science-Fiction</Genre></Genres><Overview>A space crew meets a deadly creature.</Overview></DVD>"
                + "<DVD><Title>Aliens</Title><ProductionYear>1986</ProductionYear><RunningTime>137</RunningTime>"
                + "<Genres><Genre>Action</Genre></Genres><Overview>The survivor returns with marines.</Overview></DVD>"
                + "</Collection>");
            try
            {
                IMovieProviderExt p = sites.Provider<IMovieProviderExt>("DVDProfilerProvider.dll", "DVDProfiler");
                // Both titles that contain the search text come back, in export order.
                List<MovieInfoSearchResult> found = p.Search("Alien");
                Assert.Equal(new[] { "Alien", "Aliens" }, found.Select(r => r.Title));
                // Get reads the first title by its link, with year, running time, overview as
                // plot, and its genres.
                MovieInfo mi = p.Get(found[0].Link);
                Assert.Equal("Alien", mi.Title);
                Assert.Equal("1979", mi.Year);
                Assert.Equal("117", mi.Runtime);
                Assert.Equal("A space crew meets a deadly creature.", mi.Plot);
                Assert.Equal(new[] { "Horror", "Science-Fiction" }, mi.Genres);
                // A title absent from the export gives an empty list.
                Assert.Empty(p.Search("Casablanca"));
            }
            finally
            {
                File.Delete(export);
            }
        }
    }
}
