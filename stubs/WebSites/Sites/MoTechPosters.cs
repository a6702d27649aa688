// Stand-in for www.google.com's custom search over posters.motechnet.com, and for posters.motechnet.com,
// as the MoTechPosters provider reads them: the search hits (query words in <em>), the title
// page and the large cover. Movies without an IMDb id are not on this site.
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace WebSites
{
    public class MoTechPosters : Site
    {
        public override string[] Hosts
        {
            get { return new string[] { "www.google.com", "posters.motechnet.com" }; }
        }

        public override Response Handle(Request request)
        {
            if (request.Host == "www.google.com")
                return request.Path == "/custom" && request.Query["domains"] == "posters.motechnet.com" ? Response.Html(SearchPage(request.Query["q"])) : null;

            Match m = Regex.Match(request.Path, "^/(?:title/(tt\\d{7})/|covers/(tt\\d{7})_largeCover\\.jpg)$");
            Movie movie = m.Success ? Catalogue.Movies.Find(x => x.ImdbId.Length > 0 && (x.ImdbId == m.Groups[1].Value || x.ImdbId == m.Groups[2].Value)) : null;
            if (movie == null)
                return null;
            if (m.Groups[2].Success)
                return Response.Jpeg(Cover.Draw(movie.Title, movie.Year, 500, 740, 0));
            return Response.Html("<html>\n<head><title>MoTechPosters - Poster / Cover for " + movie.Title + " (" + movie.Year + ")</title></head>\n<body>\n"
                + "<h1>" + Encode(movie.Title) + "</h1>\n<img src=\"/covers/" + movie.ImdbId + "_largeCover.jpg\" alt=\"\">\n</body>\n</html>\n");
        }

        private string SearchPage(string query)
        {
            StringBuilder page = new StringBuilder();
            page.Append("<html>\n<head><title>Google Custom Search</title></head>\n<body>\n");
            foreach (Movie movie in Catalogue.SearchMovies(query))
            {
                if (movie.ImdbId.Length == 0)
                    continue;
                string title = Encode(movie.Title);
                foreach (string word in query.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    title = Regex.Replace(title, "\\b" + Regex.Escape(Encode(word)) + "\\b", "<em>$0</em>", RegexOptions.IgnoreCase);
                page.Append("<div class=g><h2 class=r><a href=\"http://posters.motechnet.com/title/" + movie.ImdbId + "/\" class=l>MoTechPosters - Movie poster / cover for "
                    + title + " (" + movie.Year + ")</a></h2></div>\n");
            }
            page.Append("</body>\n</html>\n");
            return page.ToString();
        }
    }
}
