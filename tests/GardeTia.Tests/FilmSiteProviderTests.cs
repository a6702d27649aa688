/*
 * Checks each movie-site provider plug-in against known titles. Most tests call
 * WebSitesFixture.SearchAndGet with the plug-in's file name, the provider's name and a search
 * word, then compare the returned MovieInfo field by field. A few take the provider directly to
 * test Search on its own, and two repeat a search through SearchThroughProxyOnly. Running time,
 * year and rating come back as strings, and list fields are compared in order.
 */
using System.Collections.Generic;
using Xunit;

namespace GardeTia.Tests
{
    /// <summary>
    /// Classes in the same xUnit collection share the WebSitesFixture instance and are not run in
    /// parallel with each other.
    /// </summary>
    [Collection("WebSites")]
    public class FilmSiteProviderTests
    {
        WebSitesFixture sites;
        public FilmSiteProviderTests(WebSitesFixture s) { sites = s; }

        [Fact]
        public void Filmtipset()
        {
            MovieInfo m = sites.SearchAndGet("FilmtipsetProvider.dll", "Filmtipset.se", "Casablanca");
            Assert.Equal("Casablanca", m.Title);
            Assert.Equal("Casablanca", m.OriginalTitle);
            Assert.Equal("1942", m.Year);
            // Runtime is compared as a bare digit string with no unit.
            Assert.Equal("102", m.Runtime);
            Assert.StartsWith("In wartime Morocco", m.Plot);
            // Assert.Equal on sequences compares element by element, so the genres must come back
            // in this order with no extras.
            Assert.Equal(new[] { "Drama", "Romance", "War" }, m.Genres);
            Assert.Equal("http://images.filmtipset.se/posters/1002.jpg", m.CoverLinkFront);
        }

        /// <summary>The exact title is listed under popular titles and exact matches; it is found once.</summary>
        [Fact]
        public void Imdb()
        {
            MovieInfo m = sites.SearchAndGet("IMDBProvider.dll", "IMDB", "Let the Right One In");
            Assert.Equal("Let the Right One In", m.Title);
            // OriginalTitle keeps its non-ASCII letters, so the provider's text decoding is
            // checked here too.
            Assert.Equal("Låt den rätte komma in", m.OriginalTitle);
            Assert.Equal("2008", m.Year);
            // Ratings are strings on a ten-point scale with a dot as decimal separator.
            Assert.Equal("7.9", m.Rating);
            Assert.Equal("115", m.Runtime);
            Assert.Equal("R", m.Certification);
            Assert.StartsWith("In a snowy Stockholm suburb", m.Plot);
            Assert.Equal(new[] { "Drama", "Horror", "Romance" }, m.Genres);
            Assert.Equal(new[] { "Kåre Hedebrant", "Lina Leandersson", "Per Ragnar" }, m.Actors);
            Assert.Equal(new[] { "Tomas Alfredson" }, m.Directors);
            Assert.Equal(new[] { "Sweden" }, m.Countries);
            // Both the cover link and the title page link are compared as exact strings, so any
            // change in how they are built fails here.
            Assert.Equal("http://ia.media.imdb.com/images/M/tt1139797._V1._SY500_.jpg", m.CoverLinkFront);
            Assert.Equal("http://www.imdb.com/title/tt1139797/", m.IMDBLink);
        }

        /// <summary>Casablanca has exactly one poster, and it has a large version; "Casa Blanca" finds it among approximate matches.</summary>
        [Fact]
        public void ImpAwards()
        {
            MovieInfo m = sites.SearchAndGet("IMPAwardsProvider.dll", "IMPAwards", "Casablanca");
            Assert.Equal("Casablanca", m.Title);
            Assert.Equal("1942", m.Year);
            Assert.Equal("http://www.impawards.com/1942/posters/casablanca_xlg.jpg", m.CoverLinkFront);
            // The front cover is the single poster's large version, and Covers must stay empty, so
            // that poster is not listed a second time.
            Assert.Empty(m.Covers);
            // Assert.Single checks that there is exactly one hit and returns it, so its Title is
            // compared inline; this calls Search directly on the provider from Provider.
            Assert.Equal("Casablanca", Assert.Single(sites.Provider<IMovieProviderExt>("IMPAwardsProvider.dll", "IMPAwards").Search("Casa Blanca")).Title);
        }

        /// <summary>The shop lists "Matrix, The" and rates 5,22 out of 6.</summary>
        [Fact]
        public void Laserdisken()
        {
            MovieInfo m = sites.SearchAndGet("LaserdiskenDKProvider.dll", "Laserdisken", "Matrix");
            // The listed "Matrix, The" must come back with the article moved to the front.
            Assert.Equal("The Matrix", m.Title);
            Assert.Equal("1999", m.Year);
            Assert.Equal("136", m.Runtime);
            // The shop's 5,22 of 6 is rescaled to ten: 5.22 / 6 × 10 = 8.7, written with a dot.
            Assert.Equal("8.7", m.Rating);
            Assert.StartsWith("A programmer who hacks", m.Plot);
            Assert.Equal(new[] { "Action", "Sci-Fi" }, m.Genres);
            Assert.Equal(new[] { "Lana Wachowski", "Lilly Wachowski" }, m.Directors);
            // Only the number of actors is fixed here, not their names or order.
            Assert.Equal(4, m.Actors.Count);
            Assert.Equal("http://www.laserdisken.dk/billeder/forsidestor/1001.jpg", m.CoverLinkFront);
        }

        [Fact]
        public void LaserdiskenKeepsTitleWithCommaAndThe()
        {
            // The comma and "the" sit inside this title rather than as a trailing ", The", so the
            // title must come back unchanged.
            Assert.Equal("Honey, I Shrunk the Kids", sites.SearchAndGet("LaserdiskenDKProvider.dll", "Laserdisken", "Honey").Title);
        }

        [Fact]
        public void MoTechPosters()
        {
            IMovieProviderExt provider = sites.Provider<IMovieProviderExt>("MoTechPostersProvider.dll", "MoTechPosters");
            // Search and Get are called separately, and the hit's Link is the only thing passed
            // from one to the other.
            MovieInfoSearchResult hit = Assert.Single(provider.Search("Oldboy"));
            Assert.Equal("Oldboy", hit.Title);
            MovieInfo m = provider.Get(hit.Link);
            Assert.Equal("Oldboy", m.Title);
            Assert.Equal("2003", m.Year);
            Assert.Equal("http://posters.motechnet.com/covers/tt0364569_largeCover.jpg", m.CoverLinkFront);
        }

        /// <summary>A search word with a space reaches the site as typed; the hit carries its title, also through the provider's proxy alone.</summary>
        [Fact]
        public void MovieMaze()
        {
            MovieInfo m = sites.SearchAndGet("MovieMazeProvider.dll", "MovieMaze.de", "The Matrix");
            Assert.Equal("The Matrix", m.Title);
            Assert.Equal("The Matrix", m.OriginalTitle);
            Assert.Equal("1999", m.Year);
            Assert.Equal("136", m.Runtime);
            Assert.StartsWith("A programmer who hacks", m.Plot);
            Assert.Equal(new[] { "Action", "Sci-Fi" }, m.Genres);
            Assert.Equal("The Matrix", Assert.Single(sites.SearchThroughProxyOnly("MovieMazeProvider.dll", "MovieMaze.de", "The Matrix")).Title);
        }

        /// <summary>A Danish film, so plot and genres don't hang on "Verenigde Staten"; the search works through the provider's proxy alone.</summary>
        [Fact]
        public void MovieMeter()
        {
            MovieInfo m = sites.SearchAndGet("MovieMeterProvider.dll", "MovieMeter", "Festen");
            Assert.Equal("Festen", m.Title);
            Assert.Equal("1998", m.Year);
            Assert.Equal("8.1", m.Rating);
            Assert.Equal("105", m.Runtime);
            Assert.StartsWith("A family gathers", m.Plot);
            Assert.Equal(new[] { "Drama" }, m.Genres);
            // Actors are compared in full and in order here, while for other providers only their
            // count is checked.
            Assert.Equal(new[] { "Ulrich Thomsen", "Henning Moritzen", "Thomas Bo Larsen", "Paprika Steen" }, m.Actors);
            Assert.Equal(new[] { "Thomas Vinterberg" }, m.Directors);
            Assert.Equal("http://www.moviemeter.nl/images/covers/1000/1004.jpg", m.CoverLinkFront);
            Assert.Single(sites.SearchThroughProxyOnly("MovieMeterProvider.dll", "MovieMeter", "Festen"));
        }

        [Fact]
        public void RottenTomatoes()
        {
            MovieInfo m = sites.SearchAndGet("RottentomatoesProvider.dll", "RottenTomatoes", "Matrix");
            Assert.Equal("The Matrix", m.Title);
            Assert.Equal("1999", m.Year);
            Assert.Equal("8.7", m.Rating);
            Assert.Equal("136", m.Runtime);
            Assert.StartsWith("A programmer who hacks", m.Plot);
            Assert.Equal(new[] { "Action", "Sci-Fi" }, m.Genres);
            // Four actors, the same count required of the shop provider for this title.
            Assert.Equal(4, m.Actors.Count);
            Assert.Equal(new[] { "Lana Wachowski", "Lilly Wachowski" }, m.Directors);
            Assert.Equal("http://www.rottentomatoes.com/images/posters/1001.jpg", m.CoverLinkFront);
        }

        [Fact]
        public void ScopeDk()
        {
            MovieInfo m = sites.SearchAndGet("ScopeDKProvider.dll", "Scope.dk", "Festen");
            Assert.Equal("Festen", m.Title);
            Assert.Equal("1998", m.Year);
            Assert.Equal("105", m.Runtime);
            Assert.StartsWith("A family gathers", m.Plot);
            Assert.Equal(new[] { "Drama" }, m.Genres);
            Assert.Equal(new[] { "Thomas Vinterberg" }, m.Directors);
            Assert.Equal(4, m.Actors.Count);
            // Countries is a list like Genres, so a single country is compared as a one-element
            // array.
            Assert.Equal(new[] { "Denmark" }, m.Countries);
            Assert.Equal("http://www.scope.dk/images/covers/1004.jpg", m.CoverLinkFront);
        }
    }
}
