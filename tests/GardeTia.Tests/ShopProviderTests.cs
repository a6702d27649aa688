/*
 * Checks each shop provider plugin end to end against the shared web-site fixture. A provider DLL
 * is picked by file and display name, a title is searched, the hit is fetched, and the returned
 * MovieInfo or AlbumInfo fields are compared with the fixture catalogue's known entries. Every
 * test gets the same WebSitesFixture instance, so the test that changes shared state (the
 * process-wide default proxy, the catalogue) puts it back in finally blocks.
 */
using System.Collections.Generic;
using System.Net;
using Xunit;

namespace GardeTia.Tests
{
    /// <summary>
    /// Naming the xUnit collection gives this class the shared fixture and keeps its tests from
    /// running in parallel with other classes in the same collection.
    /// </summary>
    [Collection("WebSites")]
    public class ShopProviderTests
    {
        WebSitesFixture sites;
        /// <summary>
        /// xUnit passes the collection's fixture in through this constructor, and the field keeps
        /// it for each test.
        /// </summary>
        public ShopProviderTests(WebSitesFixture s) { sites = s; }

        [Fact]
        public void Amazon()
        {
            MovieInfo m = sites.SearchAndGet("AmazonProvider.dll", "Amazon", "Matrix");
            Assert.Equal("The Matrix", m.Title);
            Assert.Equal("1999", m.Year);
            // Year and Runtime are compared as strings, so the provider's exact text form is
            // checked, not just a number.
            Assert.Equal("136", m.Runtime);
            Assert.StartsWith("A programmer who hacks", m.Plot);
            // Assert.Equal on two sequences checks count and order, so the genres must come back
            // in this order.
            Assert.Equal(new[] { "Action", "Sci-Fi" }, m.Genres);
            Assert.StartsWith("http://www.amazon.com/images/P/", m.CoverLinkFront);
        }

        [Fact]
        public void AmazonDE()
        {
            MovieInfo m = sites.SearchAndGet("AmazonDEProvider.dll", "AmazonDE", "Casablanca");
            Assert.Equal("Casablanca", m.Title);
            Assert.Equal("1942", m.Year);
            Assert.Equal("102", m.Runtime);
            Assert.StartsWith("In wartime Morocco", m.Plot);
            Assert.Equal(new[] { "Drama", "Romance", "War" }, m.Genres);
            Assert.StartsWith("http://www.amazon.de/images/P/", m.CoverLinkFront);
        }

        [Fact]
        public void Bluray()
        {
            // Search and Get are called separately here so that Assert.Single can check there is
            // exactly one hit. It fails on zero or several and returns the lone hit, whose Link is
            // then fetched.
            IMovieProviderExt provider = sites.Provider<IMovieProviderExt>("BlurayProvider.dll", "Blu-ray.com");
            MovieInfoSearchResult hit = Assert.Single(provider.Search("Matrix"));
            Assert.Equal("The Matrix", hit.Title);
            MovieInfo m = provider.Get(hit.Link);
            Assert.Equal("The Matrix", m.Title);
            Assert.Equal("1999", m.Year);
            // The rating must keep its one decimal place, so "9" would fail.
            Assert.Equal("9.0", m.Rating);
            Assert.Equal("136", m.Runtime);
            Assert.StartsWith("A programmer who hacks", m.Plot);
            Assert.Equal(new[] { "Action", "Sci-Fi" }, m.Genres);
            Assert.Equal(new[] { "USA" }, m.Countries);
            Assert.Equal("http://images.blu-ray.com/movies/covers/1001_front.jpg", m.CoverLinkFront);
        }

        /// <summary>The four CDON film shops share one page shape; the non-ASCII title is read as written.</summary>
        [Theory]
        [InlineData("CDONDKProvider.dll", "CDON.DK")]
        [InlineData("CDONFIProvider.dll", "CDON.FI")]
        [InlineData("CDONNOProvider.dll", "CDON.NO")]
        [InlineData("CDONSEProvider.dll", "CDON.SE")]
        public void Cdon(string dll, string name)
        {
            // The same search text and expectations run for all four InlineData rows, so every
            // shop must yield identical fields.
            MovieInfo m = sites.SearchAndGet(dll, name, "Let the Right");
            Assert.Equal("Let the Right One In", m.Title);
            // The non-ASCII original title must come through unchanged, with no mangled
            // characters.
            Assert.Equal("Låt den rätte komma in", m.OriginalTitle);
            Assert.Equal("2008", m.Year);
            Assert.Equal("115", m.Runtime);
            Assert.StartsWith("In a snowy Stockholm suburb", m.Plot);
            Assert.Equal(new[] { "Drama", "Horror", "Romance" }, m.Genres);
            Assert.Equal(new[] { "Kåre Hedebrant", "Lina Leandersson", "Per Ragnar" }, m.Actors);
            Assert.Equal(new[] { "Tomas Alfredson" }, m.Directors);
            // Only the end of the cover link is fixed because each shop serves it from its own
            // host.
            Assert.EndsWith("/media-dynamic/images/product/1003.jpg", m.CoverLinkFront);
        }

        [Fact]
        public void CdonMusic()
        {
            // The same DLL that serves films is loaded here as an IMusicProvider; its Search takes
            // the artist and the album title separately.
            IMusicProvider provider = sites.Provider<IMusicProvider>("CDONSEProvider.dll", "CDON.SE");
            AlbumInfoSearchResult hit = Assert.Single(provider.Search("ABBA", "Arrival"));
            Assert.Equal("Arrival", hit.Title);
            AlbumInfo a = provider.Get(hit.Link);
            Assert.Equal("ABBA", a.Artist);
            Assert.Equal("Arrival", a.Title);
            Assert.Equal("1976", a.Year);
            Assert.Equal("Polar", a.Label);
            Assert.Equal("http://cdon.se/media-dynamic/images/product/2002.jpg", a.CoverLinkFront);
        }

        [Fact]
        public void Discshop()
        {
            MovieInfo m = sites.SearchAndGet("DiscshopProvider.dll", "Discshop", "Festen");
            Assert.Equal("Festen", m.Title);
            Assert.Equal("1998", m.Year);
            Assert.Equal("105", m.Runtime);
            Assert.StartsWith("A family gathers", m.Plot);
            Assert.Equal(new[] { "Drama" }, m.Genres);
            Assert.Equal(new[] { "Thomas Vinterberg" }, m.Directors);
            // For actors only the count is checked, not the names or their order.
            Assert.Equal(4, m.Actors.Count);
            Assert.Equal(new[] { "Denmark" }, m.Countries);
            Assert.Equal("http://www.discshop.se/img/front_large/1004.jpg", m.CoverLinkFront);

            // The redirect check goes through the provider's proxy too, with no default proxy to reach the site.
            IWebProxy defaultProxy = WebRequest.DefaultWebProxy;
            // Nothing listens on loopback port 1, so any request that used the default proxy would
            // fail. The finally block restores the process-wide default so later tests are
            // unaffected.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
            try { Assert.Equal("Festen", sites.SearchAndGet("DiscshopProvider.dll", "Discshop", "Festen").Title); }
            finally { WebRequest.DefaultWebProxy = defaultProxy; }

            // A film of a recent year is found too.
            WebSites.Movie recent = new WebSites.Movie { Id = "1099", Title = "Jagten", Year = "2012" };
            // The catalogue belongs to the shared fixture. The added film is removed in finally so
            // other tests see the same catalogue even if the assertion fails.
            sites.Server.Catalogue.Movies.Add(recent);
            try { Assert.Equal("2012", sites.SearchAndGet("DiscshopProvider.dll", "Discshop", "Jagten").Year); }
            finally { sites.Server.Catalogue.Movies.Remove(recent); }
        }

        [Fact]
        public void TitleTheCatalogueLacksFindsNothing()
        {
            // A title absent from the catalogue gives an empty result rather than an exception.
            Assert.Empty(sites.Provider<IMovieProviderExt>("AmazonProvider.dll", "Amazon").Search("Nosuchfilm"));
        }
    }
}
