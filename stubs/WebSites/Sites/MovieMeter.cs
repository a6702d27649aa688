// Stand-in for www.moviemeter.nl as the MovieMeter provider reads it: the home page that opens a
// session (Set-Cookie), the search that stores the query in the session, the results page read from
// it, the film page and the covers. The film facts are one line joined by <br />; the average is out
// of 5 with a decimal comma.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace WebSites
{
    /// <summary>
    /// Answers each request by its path: the home page issues a PHPSESSID cookie when none is sent,
    /// a search path stores its decoded query under that session in a shared dictionary guarded by
    /// a lock, and the results page lists catalogue matches for the stored query, so a client has
    /// to keep the cookie and search before reading results. Film and cover paths look up the
    /// catalogue id, and any other path or an unknown id gives null.
    /// </summary>
    public class MovieMeter : Site
    {
        private readonly Dictionary<string, string> queries = new Dictionary<string, string>();

        private static readonly Dictionary<string, string> countries = new Dictionary<string, string>
        {
            { "USA", "Verenigde Staten" }, { "Australia", "Australië" }, { "Sweden", "Zweden" }, { "Denmark", "Denemarken" }, { "South Korea", "Zuid-Korea" },
        };

        public override string[] Hosts
        {
            get { return new string[] { "www.moviemeter.nl" }; }
        }

        public override Response Handle(Request request)
        {
            string session;
            request.Cookies.TryGetValue("PHPSESSID", out session);
            if (request.Path == "/")
            {
                Response home = Response.Html("<html>\n<head><title>MovieMeter.nl</title></head>\n<body>\n<h1>MovieMeter</h1>\n</body>\n</html>\n");
                if (session == null)
                    home.SetCookie("PHPSESSID", Guid.NewGuid().ToString("N"));
                return home;
            }
            if (request.Path.StartsWith("/film/search/"))
            {
                lock (queries)
                {
                    if (session != null)
                        queries[session] = Request.ParseQuery("q=" + request.Path.Substring("/film/search/".Length))["q"];
                }
                return Response.Html("<html>\n<head><title>MovieMeter.nl - Zoeken</title></head>\n<body>\n<a href=\"/film/searchresults#results\">Zoek</a>\n</body>\n</html>\n");
            }
            if (request.Path == "/film/searchresults")
            {
                string query = null;
                lock (queries)
                {
                    if (session != null)
                        queries.TryGetValue(session, out query);
                }
                StringBuilder page = new StringBuilder("<html>\n<head><title>MovieMeter.nl - Zoekresultaten</title></head>\n<body>\n<a name=\"results\"></a>\n");
                foreach (Movie found in Catalogue.SearchMovies(query))
                    page.Append("<div class=\"film\"><a href=\"http://www.moviemeter.nl/film/" + found.Id + "\" >" + found.Title + " (" + found.Year + ")</a></div>\n");
                return Response.Html(page.Append("</body>\n</html>\n").ToString());
            }
            Match m = Regex.Match(request.Path, "^/(?:film/(\\d+)|images/covers/\\d+/(\\d+)\\.jpg)$");
            Movie movie = m.Success ? Catalogue.FindMovie(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value) : null;
            if (movie == null)
                return null;
            return m.Groups[2].Success ? Response.Jpeg(Cover.Draw(movie.Title, movie.Year, 300, 430, 0)) : Response.Html(MoviePage(movie));
        }

        private static string MoviePage(Movie movie)
        {
            List<string> names = movie.Countries.ConvertAll(country => countries.ContainsKey(country) ? countries[country] : country);
            string actors = movie.Actors.Count < 2 ? string.Join("", movie.Actors)
                : string.Join(", ", movie.Actors.GetRange(0, movie.Actors.Count - 1)) + " en " + movie.Actors[movie.Actors.Count - 1];
            List<string> directors = movie.Directors.ConvertAll(director => "<a href=\"http://www.moviemeter.nl/director/" + Slug(director).ToLowerInvariant() + "\">" + director + "</a>");
            decimal average = decimal.Parse(movie.Rating, CultureInfo.InvariantCulture) / 2;
            StringBuilder page = new StringBuilder();
            page.Append("<html>\n<head><title>MovieMeter.nl - " + movie.Title + " (" + movie.Year + ")</title></head>\n<body>\n");
            page.Append("<h1>" + movie.Title + " (" + movie.Year + ")</h1>\n");
            page.Append("<img src=\"http://www.moviemeter.nl/images/covers/" + (int.Parse(movie.Id) / 1000 * 1000) + "/" + movie.Id + ".jpg\" alt=\"\" />\n");
            page.Append("<div id=\"film_info\">" + string.Join(" / ", names) + "<br />" + string.Join(" / ", movie.Genres) + "<br />" + movie.Runtime + " minuten<br />geregisseerd door "
                + string.Join(" en ", directors) + "<br />met " + actors + "<br />gemiddelde <b>" + average.ToString("0.00", CultureInfo.InvariantCulture).Replace('.', ',')
                + "</b><br /><br />" + movie.Plot + "</div>\n");
            page.Append("</body>\n</html>\n");
            return page.ToString();
        }
    }
}
