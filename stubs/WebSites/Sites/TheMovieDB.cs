// Stand-in for www.themoviedb.org and images.themoviedb.org as the TheMovieDB fan-art provider
// reads them: the movie search, a movie's backdrops page, and the backdrops (1280x720, thumbnails
// 300x169). A movie has one backdrop per genre it is listed in.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace WebSites
{
    /// <summary>
    /// Answers the image host by drawing a backdrop when the path's number is within the movie's
    /// count: 1280x720, or 300x169 for a thumb. The main host serves the search and backdrops
    /// pages. The count is the number of genres, but at least one, so a film with no genres still
    /// has backdrop 1.
    /// </summary>
    public class TheMovieDB : Site
    {
        public override string[] Hosts
        {
            get { return new string[] { "www.themoviedb.org", "images.themoviedb.org" }; }
        }

        private static int Backdrops(Movie movie)
        {
            return System.Math.Max(1, movie.Genres.Count);
        }

        /// <summary>Backdrop n (from 1) of the movie, "original" or "thumb".</summary>
        private static string Image(Movie movie, int n, string size)
        {
            return "http://images.themoviedb.org/backdrops/" + movie.Id + "/" + Slug(movie.Title).ToLowerInvariant() + "-" + n + "-" + size + ".jpg";
        }

        public override Response Handle(Request request)
        {
            if (request.Host == "images.themoviedb.org")
            {
                Match i = Regex.Match(request.Path, "^/backdrops/(\\d+)/[a-z0-9-]+?-(\\d+)-(original|thumb)\\.jpg$");
                Movie movie = i.Success ? Catalogue.FindMovie(i.Groups[1].Value) : null;
                if (movie == null || int.Parse(i.Groups[2].Value) > Backdrops(movie))
                    return null;
                bool thumb = i.Groups[3].Value == "thumb";
                return Response.Jpeg(Cover.Draw(movie.Title, "Backdrop " + i.Groups[2].Value, thumb ? 300 : 1280, thumb ? 169 : 720, 0));
            }
            if (request.Path == "/search/movies")
                return Response.Html(SearchPage(request.Query["search"] ?? string.Empty, Catalogue.SearchMovies(request.Query["search"])));
            Match m = Regex.Match(request.Path, "^/movie/(\\d+)/backdrops$");
            if (m.Success && Catalogue.FindMovie(m.Groups[1].Value) != null)
                return Response.Html(BackdropsPage(Catalogue.FindMovie(m.Groups[1].Value)));
            return null;
        }

        private static string Head(string title)
        {
            return "<!DOCTYPE html>\n<html>\n<head>\n<meta charset=\"utf-8\" />\n<title>" + Encode(title) + " - TMDb</title>\n</head>\n<body>\n";
        }

        private static string SearchPage(string query, List<Movie> movies)
        {
            StringBuilder page = new StringBuilder(Head("Search results for " + query));
            page.Append("<h2>" + movies.Count + " movies found</h2>\n<ul class=\"search_results\">\n");
            foreach (Movie movie in movies)
                page.Append("<li class=\"movie\"><a href=\"/movie/" + movie.Id + "\">" + Encode(movie.Title) + "</a> <span class=\"year\">(" + movie.Year + ")</span></li>\n");
            page.Append("</ul>\n</body>\n</html>\n");
            return page.ToString();
        }

        private static string BackdropsPage(Movie movie)
        {
            StringBuilder page = new StringBuilder(Head(movie.Title + " (" + movie.Year + ") backdrops"));
            page.Append("<h2 id=\"title\"><a href=\"/movie/" + movie.Id + "\">" + Encode(movie.Title) + "</a> <span class=\"year\">(" + movie.Year + ")</span></h2>\n");
            page.Append("<div id=\"backdrops\">\n");
            for (int n = 1; n <= Backdrops(movie); n++)
                page.Append("<div class=\"backdrop\"><a href=\"" + Image(movie, n, "original") + "\"><img src=\"" + Image(movie, n, "thumb") + "\" width=\"300\" height=\"169\" alt=\"\" /></a> <span class=\"size\">1280x720</span></div>\n");
            page.Append("</div>\n</body>\n</html>\n");
            return page.ToString();
        }
    }
}
