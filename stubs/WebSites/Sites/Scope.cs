// Stand-in for www.scope.dk as the Scope.dk provider reads it: the search (films in the section
// under the "Film" headline, with relative links), the film page (Open Graph title and image, the
// facts table) and the cover. Values are written raw, as the provider does not decode them.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace WebSites
{
    /// <summary>
    /// Serves the search page, a film page and a 300x425 drawn cover. The film is found by the id
    /// at the start of a /film/ path or in the cover file name, and the slug after the id is not
    /// checked. Unknown paths or ids give null.
    /// </summary>
    public class Scope : Site
    {
        public override string[] Hosts
        {
            get { return new string[] { "www.scope.dk" }; }
        }

        public override Response Handle(Request request)
        {
            if (request.Path == "/sogning")
                return Response.Html(SearchPage(Catalogue.SearchMovies(request.Query["sog"])));
            Match m = Regex.Match(request.Path, "^/(?:film/(\\d+)-[^/]*|images/covers/(\\d+)\\.jpg)$");
            Movie movie = m.Success ? Catalogue.FindMovie(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value) : null;
            if (movie == null)
                return null;
            return m.Groups[2].Success ? Response.Jpeg(Cover.Draw(movie.Title, movie.Year, 300, 425, 0)) : Response.Html(MoviePage(movie));
        }

        private static string SearchPage(List<Movie> movies)
        {
            StringBuilder page = new StringBuilder();
            page.Append("<html>\n<head><title>Scope - S&oslash;gning</title></head>\n<body>\n<div class=\"headline\">Film</div>\n<table>\n");
            foreach (Movie movie in movies)
                page.Append("<tr><td><a href=\"film/" + movie.Id + "-" + Slug(movie.Title).ToLowerInvariant() + "\">" + movie.Title + " (" + movie.Year + ")</a></td></tr>\n");
            page.Append("</table>\n</body>\n</html>\n");
            return page.ToString();
        }

        private static void Row(StringBuilder page, string header, string query, List<string> values)
        {
            List<string> links = values.ConvertAll(value => "<a href=\"" + query + "?id=" + HttpUtility.UrlEncode(value) + "\">" + value + "</a>");
            page.Append("<tr><th" + (header == "Genre" || header == "Land" ? " class=\"thin\"" : "") + ">" + header + "</th><td>" + string.Join(", ", links) + "</td></tr>\n");
        }

        private static string MoviePage(Movie movie)
        {
            StringBuilder page = new StringBuilder();
            page.Append("<html>\n<head>\n<title>" + movie.Title + " - Scope</title>\n<meta property=\"og:title\" content=\"" + movie.Title + "\" />\n");
            page.Append("<meta property=\"og:image\" content=\"http://www.scope.dk/images/covers/" + movie.Id + ".jpg\" />\n</head>\n<body>\n");
            page.Append("<div id=\"film-top-middle\"><p>" + movie.Plot + "</p>\n<span class=\"rating\"></span></div>\n<table class=\"film-info\">\n");
            page.Append("<tr><th>Produktionsår</th><td><a href=\"aarstal?id=" + movie.Year + "\">" + movie.Year + "</a></td></tr>\n");
            page.Append("<tr><th>Spilletid</th><td>" + movie.Runtime + " min.</td></tr>\n");
            Row(page, "Genre", "genre", movie.Genres);
            Row(page, "Instruktør", "person", movie.Directors);
            Row(page, "Medvirkende", "person", movie.Actors);
            Row(page, "Land", "land", movie.Countries);
            page.Append("</table>\n</body>\n</html>\n");
            return page.ToString();
        }
    }
}
