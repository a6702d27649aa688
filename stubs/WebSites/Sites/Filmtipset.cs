// Stand-in for www.filmtipset.se and images.filmtipset.se as the Filmtipset provider reads them:
// the search, the film page and the poster.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace WebSites
{
    public class Filmtipset : Site
    {
        public override string[] Hosts
        {
            get { return new string[] { "www.filmtipset.se", "images.filmtipset.se" }; }
        }

        public override Response Handle(Request request)
        {
            Match m;
            Movie movie;
            if (request.Host == "images.filmtipset.se")
            {
                m = Regex.Match(request.Path, "^/posters/(\\d+)\\.jpg$");
                movie = m.Success ? Catalogue.FindMovie(m.Groups[1].Value) : null;
                return movie == null ? null : Response.Jpeg(Cover.Draw(movie.Title, movie.Year, 300, 430, 0));
            }
            if (request.Path == "/search.cgi")
                return Response.Html(SearchPage(Catalogue.SearchMovies(request.Query["search_value"])));
            m = Regex.Match(request.Path, "^/film/info/[^/]*-(\\d+)\\.html$");
            movie = m.Success ? Catalogue.FindMovie(m.Groups[1].Value) : null;
            return movie == null ? null : Response.Html(MoviePage(movie));
        }

        /// <summary>Relative "film/…" links, one per hit.</summary>
        private static string SearchPage(List<Movie> movies)
        {
            StringBuilder page = new StringBuilder();
            page.Append("<html>\n<head><title>Filmtipset - S&ouml;k</title></head>\n<body>\n<table class=\"search\">\n");
            foreach (Movie movie in movies)
                page.Append("<tr><td><a href=\"film/info/" + Slug(movie.Title).ToLowerInvariant() + "-" + movie.Id + ".html\">" + movie.Title + "</a> (" + movie.Year + ")</td></tr>\n");
            page.Append("</table>\n</body>\n</html>\n");
            return page.ToString();
        }

        /// <summary>Each field on its own line; the values are written raw, as the provider does not decode them.</summary>
        private static string MoviePage(Movie movie)
        {
            StringBuilder page = new StringBuilder();
            page.Append("<html>\n<head><title>" + movie.Title + " - Filmtipset</title></head>\n<body>\n<table>\n");
            page.Append("<tr><td class=\"movie_header\" colspan=\"2\"><h1>" + movie.Title + "</h1>\n<td class=\"grade\"></td></tr>\n");
            page.Append("<tr><td><img src=\"http://images.filmtipset.se/posters/" + movie.Id + ".jpg\" alt=\"\"></td>\n");
            page.Append("<td><h2>Om " + movie.Title + ":</h2> " + movie.Plot + "</td></tr>\n");
            page.Append("<tr><td><b>Originaltitel:</b></td><td class=\"value\">" + movie.OriginalTitle + "</td></tr>\n");
            page.Append("<tr><td><b>Utgivnings&aring;r:</b></td><td class=\"value\">" + movie.Year + "</td></tr>\n");
            page.Append("<tr><td><b>L&auml;ngd:</b></td><td class=\"value\"> " + movie.Runtime + " min</td></tr>\n");
            page.Append("<tr><td><b>Genre:</b></td><td><span class=\"list\">" + Encode(string.Join(", ", movie.Genres)) + "</span></td></tr>\n");
            page.Append("</table>\n</body>\n</html>\n");
            return page.ToString();
        }
    }
}
