// Stand-in for www.imdb.com and ia.media.imdb.com as the IMDB and IMPAwards providers read
// them: the title search, the title page, its media page, its posters page and the images. Movies
// without an IMDb id are not on this site.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace WebSites
{
    /// <summary>
    /// Serves IMDb pages from the local catalogue instead of the live site, so only the shown paths
    /// answer and any other path, or an id with no catalogue movie, gives a null response. Poster
    /// images are drawn on request from the movie's title and year and the height in the URL, with
    /// two thirds of that height also passed in, so a _SY317_ image gets 211. Name links carry
    /// made-up nm numbers: the movie's catalogue id times 1000 plus the actor's position, or plus
    /// 100 for directors. Unlike on the real site, the same person therefore gets a different
    /// number in each movie.
    /// </summary>
    public class Imdb : Site
    {
        public override string[] Hosts
        {
            get { return new string[] { "www.imdb.com", "ia.media.imdb.com" }; }
        }

        public override Response Handle(Request request)
        {
            Match m;
            if (request.Host == "ia.media.imdb.com")
            {
                m = Regex.Match(request.Path, "^/images/M/(tt\\d{7})\\._V1\\._SY(\\d+)_\\.jpg$");
                Movie cover = m.Success ? FindImdb(m.Groups[1].Value) : null;
                int height = m.Success ? int.Parse(m.Groups[2].Value) : 0;
                return cover == null ? null : Response.Jpeg(Cover.Draw(cover.Title, cover.Year, height * 2 / 3, height, 0));
            }
            if (request.Path == "/find")
                return Response.Html(SearchPage(request.Query["q"]));
            m = Regex.Match(request.Path, "^/(?:title|media/rm\\d+)/(tt\\d{7})/?(posters)?$");
            Movie movie = m.Success ? FindImdb(m.Groups[1].Value) : null;
            if (movie == null)
                return null;
            if (request.Path.StartsWith("/media/"))
                return Response.Html("<html>\n<body>\n<div id=\"photo-container\"><img id=\"primary-img\" src=\"" + Image(movie, 500) + "\" /></div>\n</body>\n</html>\n");
            if (m.Groups[2].Success)
                return Response.Html("<html>\n<head><title>" + Encode(movie.Title) + " (" + movie.Year + ") - Posters</title></head>\n<body>\n<p>Posters on other sites:</p>\n<ul><li><a href=\""
                    + Impawards.PageLink(movie) + "\">IMP Awards</a></li></ul>\n</body>\n</html>\n");
            return Response.Html(TitlePage(movie));
        }

        private Movie FindImdb(string id)
        {
            return Catalogue.Movies.Find(movie => movie.ImdbId == id);
        }

        private static string Image(Movie movie, int height)
        {
            return "http://ia.media.imdb.com/images/M/" + movie.ImdbId + "._V1._SY" + height + "_.jpg";
        }

        /// <summary>Popular titles are all hits, exact matches those whose title is the query; each table on one line. With no
        /// hit, approximate matches are the titles that hold the query with its spaces taken out.</summary>
        private string SearchPage(string query)
        {
            List<Movie> popular = Catalogue.SearchMovies(query).FindAll(movie => movie.ImdbId.Length > 0);
            List<Movie> exact = popular.FindAll(movie => string.Equals(movie.Title, query.Trim(), StringComparison.OrdinalIgnoreCase)
                || string.Equals(movie.OriginalTitle, query.Trim(), StringComparison.OrdinalIgnoreCase));
            List<Movie> approx = popular.Count > 0 ? new List<Movie>() : Catalogue.SearchMovies(query.Replace(" ", "")).FindAll(movie => movie.ImdbId.Length > 0);
            StringBuilder page = new StringBuilder();
            page.Append("<html>\n<head>\n<meta name=\"title\" content=\"IMDb Title Search\">\n<title>IMDb Title Search</title>\n</head>\n<body>\n");
            if (popular.Count > 0)
                page.Append("<p><b>Popular Titles</b> (Displaying " + popular.Count + " Results)" + Table(popular) + "</p>\n");
            if (exact.Count > 0)
                page.Append("<p><b>Titles (Exact Matches)</b> (Displaying " + exact.Count + " Results)" + Table(exact) + "</p>\n");
            if (approx.Count > 0)
                page.Append("<p><b>Titles (Approx Matches)</b> (Displaying " + approx.Count + " Results)" + Table(approx) + "</p>\n");
            if (popular.Count == 0 && approx.Count == 0)
                page.Append("<h1 class=\"findHeader\">No Matches.</h1>\n");
            page.Append("</body>\n</html>\n");
            return page.ToString();
        }

        private static string Table(List<Movie> movies)
        {
            StringBuilder table = new StringBuilder("<table>");
            for (int i = 0; i < movies.Count; i++)
                table.Append("<tr><td>" + (i + 1) + ".</td><td><br><a href=\"/title/" + movies[i].ImdbId + "/\">" + movies[i].Title + "</a> (" + movies[i].Year + ")</td></tr>");
            return table.Append("</table>").ToString();
        }

        private static string Links(List<string> names, int first, string attribute)
        {
            StringBuilder links = new StringBuilder();
            for (int i = 0; i < names.Count; i++)
                links.Append(" <a href=\"/name/nm" + (first + i) + "/\"" + attribute + ">" + Encode(names[i]) + "</a>");
            return links.ToString();
        }

        private static string TitlePage(Movie movie)
        {
            int id = int.Parse(movie.Id) * 1000;
            StringBuilder page = new StringBuilder();
            page.Append("<html>\n<head>\n<title>" + Encode(movie.Title) + " (" + movie.Year + ")</title>\n");
            page.Append("<link rel=\"canonical\" href=\"http://www.imdb.com/title/" + movie.ImdbId + "/\" />\n</head>\n<body>\n");
            page.Append("<table><tr><td rowspan=\"2\" id=\"img_primary\">\n<a href=\"/media/rm" + movie.Id + "/" + movie.ImdbId + "\"><img src=\"" + Image(movie, 317) + "\" alt=\"Poster\" /></a>\n</td></tr></table>\n");
            page.Append("<h1 class=\"header\" itemprop=\"name\">" + Encode(movie.Title) + " <span class=\"nobr\">(<a href=\"/year/" + movie.Year + "/\">" + movie.Year + "</a>)</span></h1>\n");
            if (movie.OriginalTitle != movie.Title)
                page.Append("<span class=\"title-extra\">" + Encode(movie.OriginalTitle) + " <i>(original title)</i></span>\n");
            List<string> genres = movie.Genres.ConvertAll(genre => "<a href=\"/genre/" + Slug(genre) + "\">" + Encode(genre) + "</a>");
            page.Append("<div class=\"infobar\"><img alt=\"" + Encode(movie.Certification) + "\" class=\"absmiddle\" src=\"http://ia.media.imdb.com/images/G/01/certificates/us/"
                + Slug(movie.Certification).ToLowerInvariant() + ".png\" /> " + movie.Runtime + " min - " + string.Join(" | ", genres) + "</div>\n");
            page.Append("<div class=\"star-box\"><span itemprop=\"ratingValue\">" + movie.Rating + "</span>/10</div>\n");
            page.Append("<p itemprop=\"description\">" + Encode(movie.Plot) + "</p>\n");
            page.Append("<div class=\"txt-block\"><h4 class=\"inline\">Director:</h4>" + Links(movie.Directors, id + 100, " itemprop=\"director\"") + "</div>\n");
            page.Append("<table class=\"cast_list\">\n");
            for (int i = 0; i < movie.Actors.Count; i++)
                page.Append("<tr><td class=\"name\">\n <a href=\"/name/nm" + (id + i) + "/\">" + Encode(movie.Actors[i]) + "</a> \n</td></tr>\n");
            page.Append("</table>\n<a href=\"/title/" + movie.ImdbId + "/fullcredits\">See full cast and crew</a>\n");
            List<string> countries = movie.Countries.ConvertAll(country => "<a href=\"/country/" + Slug(country).ToLowerInvariant() + "\">" + Encode(country) + "</a>");
            page.Append("<div class=\"txt-block\"><h4 class=\"inline\">Country:</h4> " + string.Join(" | ", countries) + "</div>\n");
            page.Append("</body>\n</html>\n");
            return page.ToString();
        }
    }
}
