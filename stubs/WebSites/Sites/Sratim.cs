// Stand-in for www.sratim.co.il in the two page generations its providers read: the ASP.NET pages of
// Sratim.co.il (/movies/search.aspx, /movies/view.aspx) and the PHP pages of GardetiaSratimProvider
// (/browse.php, /view.php and /viewseries.php), with Hebrew labels, and the cover images of both. Titles
// are the Hebrew titles of the catalogue (its title when it has none). Series are listed only by the PHP
// search, and their pages show no cover.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace WebSites
{
    /// <summary>
    /// Routes by path. The two searches read keyword or q. Every other path looks up the id query
    /// once for the film pages: view.aspx serves only films, view.php only films and viewseries.php
    /// only series, and a mismatch falls through to the cover check. Covers in either photo folder
    /// are drawn at 300x420 under LocalTitle, and anything else gives null. The pages share Head
    /// and its CRLF line ends. The two searches differ in their link paths and in which titles they
    /// list.
    /// </summary>
    public class Sratim : Site
    {
        public override string[] Hosts
        {
            get { return new string[] { "www.sratim.co.il" }; }
        }

        public override Response Handle(Request request)
        {
            string path = request.Path;
            if (path == "/movies/search.aspx")
                return Response.Html(AspxSearchPage(Catalogue.SearchMovies(request.Query["keyword"])));
            if (path == "/browse.php")
                return Response.Html(PhpSearchPage(Catalogue.SearchMovies(request.Query["q"])));

            // A missing id becomes an empty string, so FindMovie is never passed null.
            Movie movie = Catalogue.FindMovie(request.Query["id"] ?? string.Empty);
            if (path == "/movies/view.aspx" && movie != null && !movie.Series)
                return Response.Html(AspxMoviePage(movie));
            if ((path == "/view.php" || path == "/viewseries.php") && movie != null && movie.Series == (path == "/viewseries.php"))
                return Response.Html(PhpMoviePage(movie));

            Match m = Regex.Match(path, "^/(?:Photos/Movies|photos/titles)/(\\d+)\\.jpg$");
            if (m.Success && Catalogue.FindMovie(m.Groups[1].Value) != null)
            {
                movie = Catalogue.FindMovie(m.Groups[1].Value);
                return Response.Jpeg(Cover.Draw(LocalTitle(movie), movie.Year, 300, 420, 0));
            }
            return null;
        }

        private static string LocalTitle(Movie movie)
        {
            return movie.HebrewTitle.Length > 0 ? movie.HebrewTitle : movie.Title;
        }

        private static string Head(string title)
        {
            return "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\r\n"
                + "<html xmlns=\"http://www.w3.org/1999/xhtml\" dir=\"rtl\">\r\n<head>\r\n<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />\r\n"
                + "<title>" + Encode(title) + " - סרטים</title>\r\n</head>\r\n<body>\r\n";
        }

        /// <summary>Sratim.co.il's search: each film is linked twice (picture and name), each link after whitespace.</summary>
        private static string AspxSearchPage(List<Movie> movies)
        {
            StringBuilder page = new StringBuilder(Head("חיפוש"));
            page.Append("<table id=\"ctl00_ctl00_Body_Body_Results\">\r\n");
            foreach (Movie movie in movies)
            {
                if (movie.Series)
                    continue;
                string link = "/movies/view.aspx?id=" + movie.Id;
                page.Append("<tr>\r\n<td>\r\n    <a href=\"" + link + "\"><img src=\"/Photos/Movies/" + movie.Id + ".jpg\" width=\"60\" alt=\"\" /></a></td>\r\n");
                page.Append("<td>\r\n    <a href=\"" + link + "\">" + Encode(LocalTitle(movie)) + "</a> (" + movie.Year + ")</td>\r\n</tr>\r\n");
            }
            page.Append("</table>\r\n</body>\r\n</html>\r\n");
            return page.ToString();
        }

        /// <summary>The people of a row, one link a line, the last one followed by a space before the line break.</summary>
        private static string People(List<string> names)
        {
            List<string> links = new List<string>();
            foreach (string name in names)
                links.Add("<a href=\"/movies/search.aspx?keyword=" + System.Web.HttpUtility.UrlEncode(name) + "\">" + Encode(name) + "</a>");
            return "\r\n" + string.Join(",\r\n", links) + " <br />\r\n";
        }

        private static string AspxMoviePage(Movie movie)
        {
            StringBuilder page = new StringBuilder(Head(LocalTitle(movie)));
            page.Append("<table class=\"Box\">\r\n<tr>\r\n<td valign=\"top\" style=\"width:100%\">" + Encode(LocalTitle(movie)) + "</td>\r\n");
            page.Append("<td id=\"ctl00_ctl00_Body_Body_Box_Corner\" align=\"left\" nowrap=\"nowrap\"><span dir=\"ltr\"><b>" + Encode(movie.OriginalTitle) + "</b></span></td>\r\n</tr>\r\n</table>\r\n");
            page.Append("<div class=\"Box_Content\">\r\n");
            page.Append("<img src=\"Photos/Movies/" + movie.Id + ".jpg\" id=\"ctl00_ctl00_Body_Body_Box_MainPicture\" alt=\"\" />\r\n");
            page.Append("<b>שנת הפקה:</b> <span id=\"ctl00_ctl00_Body_Body_Box_ProductionYear\">" + movie.Year + "</span><br />\r\n");
            page.Append("<b>ז'אנר:</b> " + Encode(string.Join(", ", movie.Genres)) + "<br />\r\n");
            page.Append("<b>במאי:</b>" + People(movie.Directors));
            page.Append("<b>שחקנים:</b>" + People(movie.Actors));
            page.Append("<b>אורך:</b> " + movie.Runtime + " דקות<br />\r\n");
            page.Append("<b><u>תקציר:</u></b><br />" + Encode(movie.Plot) + "</div>\r\n");
            page.Append("</body>\r\n</html>\r\n");
            return page.ToString();
        }

        /// <summary>GardetiaSratimProvider's search: one block per title from its link to the Quick_Nav bar, series marked by the TV icon.</summary>
        private static string PhpSearchPage(List<Movie> movies)
        {
            StringBuilder page = new StringBuilder(Head("חיפוש"));
            page.Append("<table width=\"100%\">\r\n");
            foreach (Movie movie in movies)
            {
                string link = (movie.Series ? "viewseries.php" : "view.php") + "?id=" + movie.Id;
                page.Append("<tr><td>\r\n<a href=\"" + link + "\"><img src=\"/photos/titles/" + movie.Id + ".jpg\" width=\"60\" alt=\"\" /></a>\r\n");
                if (movie.Series)
                    page.Append("<img src=\"/images/tvshowicon.gif\" alt=\"סדרה\" />\r\n");
                page.Append("<div class=\"smtext\">" + Encode(LocalTitle(movie)) + "</div>\r\n");
                page.Append("<span class=\"Quick_Nav\"><a href=\"/mylist.php?add=" + movie.Id + "\">הוסף לרשימה שלי</a></span>\r\n</td></tr>\r\n");
            }
            page.Append("</table>\r\n</body>\r\n</html>\r\n");
            return page.ToString();
        }

        private static string Row(string label, string value)
        {
            return "<tr><td class=\"paramsub\" valign=\"top\" width=\"62\">" + label + "</td><td>" + value + "</td></tr>\r\n";
        }

        private static string PhpMoviePage(Movie movie)
        {
            List<string> actors = new List<string>();
            foreach (string name in movie.Actors)
                actors.Add("<a href=\"browse.php?q=" + System.Web.HttpUtility.UrlEncode(name) + "\">" + Encode(name) + "</a>");
            List<string> directors = new List<string>();
            foreach (string name in movie.Directors)
                directors.Add("<a href=\"browse.php?q=" + System.Web.HttpUtility.UrlEncode(name) + "\">" + Encode(name) + "</a>");
            List<string> genres = new List<string>();
            foreach (string genre in movie.Genres)
                genres.Add("<a href=\"browse.php?g=" + (genre.GetHashCode() & 0xffff) + "\">" + Encode(genre) + "</a>");

            StringBuilder page = new StringBuilder(Head(LocalTitle(movie)));
            page.Append("<h1 class=\"subtext_view\">" + Encode(LocalTitle(movie)) + "</h1>\r\n");
            page.Append("<div class=\"smtext\" style=\"direction:ltr;text-align:right;\">" + Encode(movie.OriginalTitle) + "</div>\r\n");
            page.Append("<table>\r\n<tr>\r\n");
            if (!movie.Series)
                page.Append("<td valign=\"top\"><img class=\"lrg_cover\" src=\"/photos/titles/" + movie.Id + ".jpg\" alt=\"\" /></td>\r\n");
            page.Append("<td valign=\"top\">\r\n<table>\r\n");
            page.Append(Row("שנה:", "<a href=\"browse.php?uy=" + movie.Year + "\">" + movie.Year + "</a>"));
            page.Append(Row("אורך:", movie.Runtime + " דק'"));
            page.Append(Row("שחקנים:", string.Join(",", actors)));
            page.Append(Row("בימוי:", string.Join(",", directors)));
            page.Append(Row("מדינה:", Encode(string.Join(",", movie.Countries))));
            page.Append("<tr><td class=\"paramsub\" valign=\"top\" width=\"62\">ז'אנר:</td><td style=\"padding-right:8px;\" class=\"smtext\">" + string.Join(" ", genres) + "</td></tr>\r\n");
            page.Append("</table>\r\n</td>\r\n</tr>\r\n</table>\r\n");
            page.Append("<div id=\"profilememo\" style=\"font-size:14px;text-align:justify;\">" + Encode(movie.Plot) + "</div>\r\n");
            page.Append("</body>\r\n</html>\r\n");
            return page.ToString();
        }
    }
}
