// Stand-in for www.blu-ray.com and images.blu-ray.com as the Blu-ray.com provider reads them: the
// quick search, the movie page and the front cover.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace WebSites
{
    public class Bluray : Site
    {
        public override string[] Hosts
        {
            get { return new string[] { "www.blu-ray.com", "images.blu-ray.com" }; }
        }

        public override Response Handle(Request request)
        {
            Match m;
            Movie movie;
            if (request.Host == "images.blu-ray.com")
            {
                m = Regex.Match(request.Path, "^/movies/covers/(\\d+)_front\\.jpg$");
                movie = m.Success ? Catalogue.FindMovie(m.Groups[1].Value) : null;
                // Every front cover is drawn at request time, 400 by 500 with no margin, from the
                // title and the word Blu-ray.
                return movie == null ? null : Response.Jpeg(Cover.Draw(movie.Title, "Blu-ray", 400, 500, 0));
            }
            if (request.Path == "/search/")
                return Response.Html(SearchPage(Catalogue.SearchMovies(request.Query["quicksearch_keyword"])));
            m = Regex.Match(request.Path, "^/movies/[^/]+/(\\d+)/$");
            movie = m.Success ? Catalogue.FindMovie(m.Groups[1].Value) : null;
            return movie == null ? null : Response.Html(MoviePage(movie));
        }

        private static string MovieLink(Movie movie)
        {
            return "http://www.blu-ray.com/movies/" + Slug(movie.Title) + "-Blu-ray/" + movie.Id + "/";
        }

        private static string SearchPage(List<Movie> movies)
        {
            StringBuilder page = new StringBuilder();
            page.Append("<html>\n<head><title>Blu-ray.com - Search</title></head>\n<body>\n<table>\n");
            foreach (Movie movie in movies)
            {
                page.Append("<tr><td><a href=\"" + MovieLink(movie) + "\" class=\"noline\"><img src=\"http://images.blu-ray.com/movies/covers/" + movie.Id
                    + "_front.jpg\" width=\"60\"></a></td>\n<td><a href=\"" + MovieLink(movie) + "\">" + Encode(movie.Title) + " Blu-ray</a> (" + movie.Year + ")</td></tr>\n");
            }
            page.Append("</table>\n</body>\n</html>\n");
            return page.ToString();
        }

        /// <summary>
        /// The provider reads: the title from "&lt;h3&gt;…&lt;/h3&gt;&amp;nbsp;(yyyy)", the first "year=", the first
        /// " N min ", the h2 and flag on one line, the genre links on a line ending in &lt;br&gt;&lt;br&gt;, then the
        /// plot up to the next &lt;br&gt;&lt;br&gt;, and the "overall" rating cell.
        /// </summary>
        private static string MoviePage(Movie movie)
        {
            StringBuilder page = new StringBuilder();
            page.Append("<html>\n<head><title>" + Encode(movie.Title) + " Blu-ray</title></head>\n<body>\n");
            page.Append("<h3>" + Encode(movie.Title) + " Blu-ray</h3>&nbsp;(" + movie.Year + ")<br><br>\n");
            page.Append("<a href=\"http://www.blu-ray.com/movies/movies.php?year=" + movie.Year + "\" class=\"grey\">" + movie.Year + "</a> | " + Encode(movie.Certification) + "<br>\n");
            page.Append("Runtime: " + movie.Runtime + " min \n");
            if (movie.Countries.Count > 0)
            {
                string country = movie.Countries[0] == "USA" ? "United States" : movie.Countries[0];
                page.Append("<h2 class=\"title\">Blu-ray</h2> <img src=\"http://images.blu-ray.com/flags/" + Slug(country) + ".png\" title=\"" + Encode(country) + "\" width=\"18\">\n");
            }
            List<string> genres = new List<string>();
            foreach (string genre in movie.Genres)
                genres.Add("<a href=\"http://www.blu-ray.com/movies/search.php?genre=" + Slug(genre).ToLowerInvariant() + "\">" + Encode(genre) + "</a>");
            page.Append(string.Join(", ", genres) + "<br><br>\n");
            page.Append(Encode(movie.Plot) + "<br><br>\n");
            page.Append("<img src=\"http://images.blu-ray.com/movies/covers/" + movie.Id + "_front.jpg\" id=\"frontimage\">\n");
            // The overall score is the catalogue rating rounded to a whole number and then halved,
            // so a rating of 7.3 gives 3.5 of 5. Decimal rounding goes to even, so 6.5 rounds to 6
            // and gives 3 of 5.
            decimal stars = Math.Round(decimal.Parse(movie.Rating, CultureInfo.InvariantCulture)) / 2m;
            page.Append("<table>\n<tr>\n\t<td>overall</td>\n\t<td><img src=\"http://images.blu-ray.com/stars.png\" title=\""
                + stars.ToString(CultureInfo.InvariantCulture) + " of 5\"></td>\n</tr>\n</table>\n");
            page.Append("</body>\n</html>\n");
            return page.ToString();
        }
    }
}
