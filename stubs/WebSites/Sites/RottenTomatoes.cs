// Stand-in for www.rottentomatoes.com as the Rotten Tomatoes provider reads it: the full search,
// the movie page with its RDFa properties, and the poster. Text is written raw (no entities).
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace WebSites
{
    /// <summary>
    /// Serves three kinds of path from the catalogue: the full search as a list of title links, a
    /// movie page when the /m/ name matches a title's slug lowercased with underscores, and a
    /// 300x440 drawn poster by id. Any other path gives null.
    /// </summary>
    public class RottenTomatoes : Site
    {
        public override string[] Hosts
        {
            get { return new string[] { "www.rottentomatoes.com" }; }
        }

        private static string Name(Movie movie)
        {
            return Slug(movie.Title).ToLowerInvariant().Replace('-', '_');
        }

        public override Response Handle(Request request)
        {
            if (request.Path == "/search/full_search.php")
                return Response.Html(SearchPage(Catalogue.SearchMovies(request.Query["search"])));
            Match m = Regex.Match(request.Path, "^/m/([a-z0-9_]+)/$");
            Movie movie = m.Success ? Catalogue.Movies.Find(x => Name(x) == m.Groups[1].Value) : null;
            if (movie != null)
                return Response.Html(MoviePage(movie));
            m = Regex.Match(request.Path, "^/images/posters/(\\d+)\\.jpg$");
            movie = m.Success ? Catalogue.FindMovie(m.Groups[1].Value) : null;
            return movie == null ? null : Response.Jpeg(Cover.Draw(movie.Title, movie.Year, 300, 440, 0));
        }

        private static string SearchPage(List<Movie> movies)
        {
            StringBuilder page = new StringBuilder();
            page.Append("<html>\n<head><title>Rotten Tomatoes: Search Results</title></head>\n<body>\n<div id=\"results_all_tab\">\n<ul class=\"results_ul\" id=\"movie_results_ul\">\n");
            foreach (Movie movie in movies)
            {
                page.Append("<li class=\"media_block bottom_divider\"><div class=\"media_block_content\"><h3><a href=\"/m/" + Name(movie) + "/\">" + movie.Title
                    + "</a></h3> <span class=\"year\">(" + movie.Year + ")</span></div></li>\n");
            }
            page.Append("</ul>\n</div>\n</body>\n</html>\n");
            return page.ToString();
        }

        private static string MoviePage(Movie movie)
        {
            int minutes = int.Parse(movie.Runtime);
            StringBuilder page = new StringBuilder();
            page.Append("<html>\n<head><title>" + movie.Title + " - Rotten Tomatoes</title></head>\n<body>\n");
            page.Append("<h1 class=\"movie_title\"><span property=\"v:name\">" + movie.Title + " (" + movie.Year + ")</span></h1>\n");
            page.Append("<img rel=\"v:image\" src=\"http://www.rottentomatoes.com/images/posters/" + movie.Id + ".jpg\" />\n");
            // Reviews Counted is fixed at 40 for every film, whereas the real site shows each
            // film's own count.
            page.Append("<p class=\"critic_stats\">Average Rating: <span>" + movie.Rating + "/10</span><br />Reviews Counted: <span>40</span></p>\n");
            page.Append("<p>Synopsis: <span id=\"movie_synopsis_all\">" + movie.Plot + "</span></p>\n");
            page.Append("<p>Runtime: <span property=\"v:runtime\" content=\"" + minutes + "\">" + minutes / 60 + " hr. " + minutes % 60 + " min.</span></p>\n<p>Genre: ");
            page.Append(string.Join(", ", movie.Genres.ConvertAll(genre => "<span property=\"v:genre\">" + genre + "</span>")) + "</p>\n<p>Directed by: ");
            page.Append(string.Join(", ", movie.Directors.ConvertAll(director => "<a rel=\"v:directedBy\" href=\"/celebrity/" + Slug(director).ToLowerInvariant() + "/\">" + director + "</a>")) + "</p>\n");
            page.Append("<ul class=\"cast\">\n");
            foreach (string actor in movie.Actors)
                page.Append("<li class=\"left_column\"><div><a rel=\"v:starring\" href=\"/celebrity/" + Slug(actor).ToLowerInvariant() + "/\">" + actor + "</a></div></li>\n");
            page.Append("</ul>\n</body>\n</html>\n");
            return page.ToString();
        }
    }
}
