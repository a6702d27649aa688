// Stand-in for www.laserdisken.dk as the Laserdisken provider reads it: the search (the provider
// upper-cases the whole address, so paths and names are matched ignoring case), the product page and
// the covers. Titles are listed the Danish shop's way ("Matrix, The"); the users' average is out of 6
// with a decimal comma.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace WebSites
{
    public class Laserdisken : Site
    {
        public override string[] Hosts
        {
            get { return new string[] { "www.laserdisken.dk" }; }
        }

        public override Response Handle(Request request)
        {
            string path = request.Path.ToLowerInvariant();
            if (path == "/html/search.dna")
                return Response.Html(SearchPage(Catalogue.SearchMovies(request.Query["sogfelt"])));
            Movie movie = path == "/html/visvare.dna" ? Catalogue.FindMovie(request.Query["vare"] ?? string.Empty) : null;
            if (movie != null)
                return Response.Html(MoviePage(movie));
            Match m = Regex.Match(path, "^/billeder/forside(alm|stor)/(\\d+)\\.jpg$");
            movie = m.Success ? Catalogue.FindMovie(m.Groups[2].Value) : null;
            if (movie == null)
                return null;
            return m.Groups[1].Value == "stor" ? Response.Jpeg(Cover.Draw(movie.Title, movie.Year, 400, 570, 0)) : Response.Jpeg(Cover.Draw(movie.Title, movie.Year, 100, 142, 0));
        }

        private static string ShopTitle(Movie movie)
        {
            return movie.Title.StartsWith("The ") ? movie.Title.Substring(4) + ", The" : movie.Title;
        }

        /// <summary>One Danish DVD row per hit.</summary>
        private static string SearchPage(List<Movie> movies)
        {
            StringBuilder page = new StringBuilder();
            page.Append("<html>\n<head><title>Laserdisken - S&oslash;gning</title></head>\n<body>\n<table>\n");
            foreach (Movie movie in movies)
            {
                page.Append("<tr><td width=\"20\" height=\"22\"><img src=\"../images/DK-mini.gif\" width=\"18\" height=\"12\" alt=\"DK\"></td><td width=\"35\" height=\"22\">DVD</td>"
                    + "<td height=\"22\" width=\"330\"><a class=\"vare\" href=\"visvare.dna?vare=" + movie.Id + "\" title=\"Udgivelsesdato: 01-01-" + movie.Year + "\">"
                    + Encode(ShopTitle(movie)) + " (" + movie.Year + ")</a></td></tr>\n");
            }
            page.Append("</table>\n</body>\n</html>\n");
            return page.ToString();
        }

        private static string Person(string name)
        {
            return "<a href=\"search.dna?DO=sogperson&person=" + HttpUtility.UrlEncode(name) + "\">";
        }

        private static string MoviePage(Movie movie)
        {
            StringBuilder page = new StringBuilder();
            page.Append("<html>\n<head><title>Laserdisken - " + Encode(ShopTitle(movie)) + "</title></head>\n<body>\n<table>\n");
            page.Append("<tr>\n<!-- Her skal indholdssiden isættes -->\n<td><img src=\"../images/spacer.gif\" width=\"1\" height=\"1\"></td>\n");
            page.Append("<td class=\"overskrift\">" + Encode(ShopTitle(movie)) + " (" + movie.Year + ")</td></tr>\n");
            page.Append("<tr><td><img src=\"../billeder/forsidealm/" + movie.Id + ".jpg\" width=\"100\"></td>\n");
            page.Append("<td width=\"221\" height=\"50\" align=\"center\"><b>Produktionsår: " + movie.Year + "<br>Spilletid: " + movie.Runtime + " min.</b></td></tr>\n");
            page.Append("<tr><td>Original titel:</td><td>" + Encode(movie.OriginalTitle) + "</td></tr>\n");
            foreach (string director in movie.Directors)
                page.Append("<tr><td>Instruktør:</td><td>" + Person(director) + Encode(director) + "</a></td></tr>\n");
            page.Append("<tr><td>Medvirkende:</td><td>");
            foreach (string actor in movie.Actors)
                page.Append(Person(actor) + actor + "</a>, ");
            page.Append("<a href=\"visvare.dna?vare=" + movie.Id + "&medvirkende=alle\">Vis alle medvirkende</a></td></tr>\n<tr><td>Genre:</td><td>");
            foreach (string genre in movie.Genres)
                page.Append("<a href=\"lister2.dna?genre=" + HttpUtility.UrlEncode(genre) + "\"><img src=\"../images/genre.gif\" alt=\"" + Encode(genre) + "\"></a> ");
            decimal average = decimal.Parse(movie.Rating, CultureInfo.InvariantCulture) * 6 / 10;
            page.Append("</td></tr>\n<tr><td colspan=\"2\"><h3>Gennemsnit: " + average.ToString("0.00", CultureInfo.InvariantCulture).Replace('.', ',') + " ud af 6</h3></td></tr>\n");
            page.Append("<tr><td colspan=\"2\"><a name=\"Laserdiskensomtale\"></a><h1>Laserdiskens omtale</h1>" + Encode(movie.Plot) + "</td></tr>\n");
            page.Append("</table>\n</body>\n</html>\n");
            return page.ToString();
        }
    }
}
