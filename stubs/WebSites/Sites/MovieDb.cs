// Stand-in for www.moviedb.example, the simple movie database that the MyMP provider's shipped
// configuration (Providers/MyMP/MovieDB.ini) reads: a search that lists the matching titles, or shows the
// title page itself when exactly one title matches; the title pages; and the posters.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace WebSites
{
    public class MovieDb : Site
    {
        public override string[] Hosts
        {
            get { return new string[] { "www.moviedb.example" }; }
        }

        public override Response Handle(Request request)
        {
            if (request.Path == "/search")
            {
                List<Movie> movies = Catalogue.SearchMovies(request.Query["q"]);
                return Response.Html(movies.Count == 1 ? TitlePage(movies[0]) : SearchPage(movies));
            }
            Match m = Regex.Match(request.Path, "^/title/(\\d+)$");
            if (m.Success && Catalogue.FindMovie(m.Groups[1].Value) != null)
                return Response.Html(TitlePage(Catalogue.FindMovie(m.Groups[1].Value)));
            m = Regex.Match(request.Path, "^/poster/(\\d+)\\.jpg$");
            if (m.Success && Catalogue.FindMovie(m.Groups[1].Value) != null)
            {
                Movie movie = Catalogue.FindMovie(m.Groups[1].Value);
                return Response.Jpeg(Cover.Draw(movie.Title, movie.Year, 340, 500, 0));
            }
            return null;
        }

        private static string Head(string title)
        {
            return "<!DOCTYPE html>\n<html>\n<head>\n<meta charset=\"utf-8\" />\n<title>" + Encode(title) + " - MovieDB</title>\n</head>\n<body>\n";
        }

        private static string SearchPage(List<Movie> movies)
        {
            StringBuilder page = new StringBuilder(Head("Search"));
            page.Append("<h2>" + movies.Count + " titles found</h2>\n<ul class=\"results\">\n");
            foreach (Movie movie in movies)
                page.Append("<li><a href=\"/title/" + movie.Id + "\">" + Encode(movie.Title) + "</a> (" + movie.Year + ")</li>\n");
            page.Append("</ul>\n</body>\n</html>\n");
            return page.ToString();
        }

        private static string Links(List<string> names)
        {
            List<string> links = new List<string>();
            foreach (string name in names)
                links.Add("<a href=\"/search?q=" + HttpUtility.UrlEncode(name) + "\">" + Encode(name) + "</a>");
            return string.Join(", ", links);
        }

        private static string Row(string label, string value)
        {
            return "<tr><th>" + label + "</th><td>" + value + "</td></tr>\n";
        }

        private static string TitlePage(Movie movie)
        {
            StringBuilder page = new StringBuilder(Head(movie.Title + " (" + movie.Year + ")"));
            page.Append("<h1 class=\"title\">" + Encode(movie.Title) + "</h1>\n");
            page.Append("<img class=\"poster\" src=\"/poster/" + movie.Id + ".jpg\" alt=\"\" />\n");
            page.Append("<table class=\"facts\">\n");
            page.Append(Row("Original title", Encode(movie.OriginalTitle)));
            page.Append(Row("Year", movie.Year));
            page.Append(Row("Certification", Encode(movie.Certification)));
            page.Append(Row("Runtime", movie.Runtime + " min"));
            page.Append(Row("Genres", Encode(string.Join(", ", movie.Genres))));
            page.Append(Row("Countries", Encode(string.Join(", ", movie.Countries))));
            page.Append(Row("Directors", Links(movie.Directors)));
            page.Append(Row("Cast", Links(movie.Actors)));
            page.Append(Row("Rating", movie.Rating + "/10"));
            page.Append("</table>\n<p class=\"plot\">" + Encode(movie.Plot) + "</p>\n</body>\n</html>\n");
            return page.ToString();
        }
    }
}
