// Stand-in for www.impawards.com as the IMPAwards provider reads it: the movie page with its
// poster thumbnails, and the posters. A movie has one poster per country it was made in; only the
// first poster has a large (_xlg) version, which the provider probes with HEAD.
using System.Text;
using System.Text.RegularExpressions;

namespace WebSites
{
    public class Impawards : Site
    {
        public override string[] Hosts
        {
            get { return new string[] { "www.impawards.com" }; }
        }

        /// <summary>The movie's page, linked from its IMDb posters page.</summary>
        public static string PageLink(Movie movie)
        {
            return "http://www.impawards.com/" + movie.Year + "/" + Name(movie) + ".html";
        }

        private static string Name(Movie movie)
        {
            return Slug(movie.Title).ToLowerInvariant().Replace('-', '_');
        }

        /// <summary>The file name of poster n (from 1): "name", then "name_ver2", ….</summary>
        private static string Poster(Movie movie, int n)
        {
            return n == 1 ? Name(movie) : Name(movie) + "_ver" + n;
        }

        private static int Posters(Movie movie)
        {
            return System.Math.Max(1, movie.Countries.Count);
        }

        public override Response Handle(Request request)
        {
            Match m = Regex.Match(request.Path, "^/(\\d{4})/(?:(posters|thumbs)/(?:imp_)?)?([a-z0-9_]+?)(?:_ver(\\d+))?(_xlg)?\\.(html|jpg)$");
            if (!m.Success)
                return null;
            Movie movie = Catalogue.Movies.Find(x => x.Year == m.Groups[1].Value && Name(x) == m.Groups[3].Value);
            int n = m.Groups[4].Success ? int.Parse(m.Groups[4].Value) : 1;
            if (movie == null || n > Posters(movie) || (m.Groups[5].Success && n != 1))
                return null;
            if (m.Groups[6].Value == "jpg")
            {
                int width = m.Groups[2].Value == "thumbs" ? 100 : m.Groups[5].Success ? 900 : 400;
                return m.Groups[2].Success ? Response.Jpeg(Cover.Draw(movie.Title, "Poster " + n, width, width * 3 / 2, 0)) : null;
            }
            if (m.Groups[2].Success || m.Groups[4].Success)
                return null;

            StringBuilder page = new StringBuilder();
            page.Append("<html>\n<head><title>" + movie.Title + " Movie Poster - IMP Awards</title></head>\n<body>\n");
            page.Append("<p class=\"name white\">" + movie.Title + " (<a href=\"http://www.impawards.com/" + movie.Year + "/\">" + movie.Year + "</a>)</p>\n");
            for (int i = 1; i <= Posters(movie); i++)
                page.Append("<a href=\"" + Poster(movie, i) + ".html\"><img src=\"thumbs/imp_" + Poster(movie, i) + ".jpg\" alt=\"\"></a>\n");
            page.Append("</body>\n</html>\n");
            return Response.Html(page.ToString());
        }
    }
}
