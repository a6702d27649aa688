// Stand-in for www.moviemaze.de as the MovieMaze provider reads it: the home page, the POST
// search (form field "searchword") and the film page.
using System.Text;
using System.Text.RegularExpressions;

namespace WebSites
{
    public class MovieMaze : Site
    {
        public override string[] Hosts
        {
            get { return new string[] { "www.moviemaze.de" }; }
        }

        public override Response Handle(Request request)
        {
            if (request.Path == "/")
                return Response.Html("<html>\n<head><title>Moviemaze.de</title></head>\n<body>\n<form action=\"/suche/filme_result.phtml\" method=\"post\"><input name=\"searchword\"></form>\n</body>\n</html>\n");
            if (request.Path == "/suche/filme_result.phtml" && request.Method == "POST")
            {
                StringBuilder page = new StringBuilder("<html>\n<head><title>Moviemaze.de - Suche</title></head>\n<body>\n<table>\n");
                foreach (Movie found in Catalogue.SearchMovies(request.Form["searchword"]))
                    page.Append("<tr><td><a href=\"/filme/" + found.Id + "/" + Slug(found.Title).ToLowerInvariant() + ".html\">" + Encode(found.Title) + "</a> (" + found.Year + ")</td></tr>\n");
                return Response.Html(page.Append("</table>\n</body>\n</html>\n").ToString());
            }
            Match m = Regex.Match(request.Path, "^/filme/(\\d+)/[^/]*\\.html$");
            Movie movie = m.Success ? Catalogue.FindMovie(m.Groups[1].Value) : null;
            return movie == null ? null : Response.Html(MoviePage(movie));
        }

        /// <summary>Title, original title and genres are read raw; the plot is decoded.</summary>
        private static string MoviePage(Movie movie)
        {
            StringBuilder page = new StringBuilder();
            page.Append("<html>\n<head><title>" + movie.Title + " - Moviemaze.de</title></head>\n<body>\n<table>\n");
            page.Append("<tr><td class=\"standard\" colspan=\"2\"><h1>" + movie.Title + "</h1>\n<h2>(" + movie.OriginalTitle + ", " + movie.Year + ")</h2></td></tr>\n");
            page.Append("<tr><td valign=\"top\"><b>Genre:</b></td><td valign=\"top\">" + string.Join(", ", movie.Genres) + "</td></tr>\n");
            page.Append("<tr><td valign=\"top\"><b>Laufzeit:</b></td><td valign=\"top\"><nobr>" + movie.Runtime + " min</nobr></td></tr>\n");
            page.Append("<tr><td colspan=\"2\"><b>Inhalt:</b><br>\n<!-- Inhalt -->" + Encode(movie.Plot) + "\n</td></tr>\n");
            page.Append("</table>\n</body>\n</html>\n");
            return page.ToString();
        }
    }
}
