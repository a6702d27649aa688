// Stand-in for www.discshop.se as the Discshop provider reads it: the advanced search (title and years), the film
// address that redirects to the film page (the provider probes it and keeps the final address), the
// film page and the large front cover. The pages have CRLF line endings.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace WebSites
{
    public class Discshop : Site
    {
        public override string[] Hosts
        {
            get { return new string[] { "www.discshop.se" }; }
        }

        public override Response Handle(Request request)
        {
            if (request.Path == "/advanced_search.php")
            {
                // The year fields, when given, limit the hits to that range of years.
                List<Movie> found = Catalogue.SearchMovies(request.Query["title"]);
                found.RemoveAll(movie => string.Compare(movie.Year, request.Query["year1"] ?? "") < 0
                    || !string.IsNullOrEmpty(request.Query["year2"]) && string.Compare(movie.Year, request.Query["year2"]) > 0);
                return Response.Html(SearchPage(found));
            }

            Match m = Regex.Match(request.Path, "^/filmer/(\\d+)/?$");
            Movie movie = m.Success ? Catalogue.FindMovie(m.Groups[1].Value) : null;
            if (movie != null)
                return Response.Redirect("http://www.discshop.se/filmer/" + movie.Id + "/" + Slug(movie.Title).ToLowerInvariant());

            m = Regex.Match(request.Path, "^/filmer/(\\d+)/[^/]+$");
            movie = m.Success ? Catalogue.FindMovie(m.Groups[1].Value) : null;
            if (movie != null)
                return Response.Html(MoviePage(movie));

            m = Regex.Match(request.Path, "^/img/front_(large|normal)/(\\d+)\\.jpg$");
            movie = m.Success ? Catalogue.FindMovie(m.Groups[2].Value) : null;
            if (movie != null)
                return Response.Jpeg(m.Groups[1].Value == "large" ? Cover.Draw(movie.Title, movie.Year, 400, 560, 0) : Cover.Draw(movie.Title, movie.Year, 150, 210, 0));
            return null;
        }

        private static string SearchPage(List<Movie> movies)
        {
            StringBuilder page = new StringBuilder();
            page.Append("<html>\r\n<head>\r\n<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />\r\n<title>Discshop.se - S&ouml;k film</title>\r\n</head>\r\n<body>\r\n");
            foreach (Movie movie in movies)
            {
                page.Append("<div class=\"search_result\">\r\n<h3><a href=\"http://www.discshop.se/filmer/" + movie.Id + "\" title=\"" + Encode(movie.Title) + "\">"
                    + Encode(movie.Title) + "</a></h3>\r\n<p>DVD, " + movie.Year + "</p>\r\n</div>\r\n");
            }
            if (movies.Count == 0)
                page.Append("<p>Inga tr&auml;ffar.</p>\r\n");
            page.Append("</body>\r\n</html>\r\n");
            return page.ToString();
        }

        /// <summary>
        /// The provider reads the values raw (not HTML-decoded), so the text is written as is; each field is a
        /// "&lt;p&gt;&lt;b&gt;Label&lt;/b&gt;&lt;br/&gt;…&lt;/p&gt;" paragraph on one line, lists end in "&lt;br/&gt;".
        /// </summary>
        private static string MoviePage(Movie movie)
        {
            StringBuilder page = new StringBuilder();
            page.Append("<html>\r\n<head>\r\n<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />\r\n");
            page.Append("<title>" + movie.Title + " - Discshop.se</title>\r\n</head>\r\n<body>\r\n");
            page.Append("<h1>" + movie.Title + "</h1>\r\n");
            page.Append("<div class=\"img\"><a href=\"/img/front_large/" + movie.Id + ".jpg\"><img src=\"/img/front_normal/" + movie.Id + ".jpg\" alt=\"\" /></a></div>\r\n");
            page.Append("<div class=\"desc desc_long\">\r\n<p>" + movie.Plot + "</p>\r\n</div>\r\n");
            page.Append("<div class=\"facts\">\r\n");
            page.Append("<p><b>Orginal titel</b><br/>" + movie.OriginalTitle + "</p>\r\n");
            page.Append("<p><b>Premiärår</b><br/>" + movie.Year + "</p>\r\n");
            page.Append("<p><b>Speltid</b><br/>" + movie.Runtime + " min</p>\r\n");
            page.Append("<p><b>Genre</b><br/>" + Lines(movie.Genres, null) + "</p>\r\n");
            page.Append("<p><b>Regi</b><br/>" + Lines(movie.Directors, "regi") + "</p>\r\n");
            page.Append("<p><b>Skådespelare</b><br/>" + Lines(movie.Actors, "actor") + "</p>\r\n");
            page.Append("<p><b>Produktionsland</b><br/>" + Lines(movie.Countries, null) + "</p>\r\n");
            page.Append("</div>\r\n</body>\r\n</html>\r\n");
            return page.ToString();
        }

        /// <summary>Each value followed by &lt;br/&gt;; people are links to a search by name.</summary>
        private static string Lines(List<string> values, string searchField)
        {
            StringBuilder text = new StringBuilder();
            foreach (string value in values)
            {
                if (searchField == null)
                    text.Append(value);
                else
                    text.Append("<a href=\"/search.php?" + searchField + "=" + System.Web.HttpUtility.UrlEncode(value) + "\">" + value + "</a>");
                text.Append("<br/>");
            }
            return text.ToString();
        }
    }
}
