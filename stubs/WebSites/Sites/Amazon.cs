// Stand-in for www.amazon.com as the Amazon provider reads it: the advanced DVD search, the
// product page, its enlarged-image page and the cover picture.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace WebSites
{
    public class Amazon : Site
    {
        public override string[] Hosts
        {
            get { return new string[] { "www.amazon.com" }; }
        }

        protected string Host
        {
            get { return Hosts[0]; }
        }

        public override Response Handle(Request request)
        {
            if (request.Path.StartsWith("/gp/search/") || request.Path.StartsWith("/s/"))
                return Response.Html(SearchPage(Catalogue.SearchMovies(request.Query["field-title"] ?? request.Query["field-keywords"])));

            Match m = Regex.Match(request.Path, "^/[^/]+/dp/B(\\d{9})$");
            Movie movie = m.Success ? Catalogue.FindMovie(m.Groups[1].Value.TrimStart('0')) : null;
            if (movie != null)
                return Response.Html(ProductPage(movie));

            m = Regex.Match(request.Path, "^/gp/product/images/B(\\d{9})/");
            movie = m.Success ? Catalogue.FindMovie(m.Groups[1].Value.TrimStart('0')) : null;
            if (movie != null)
                return Response.Html("<html>\n<body>\n<div id=\"imageViewerDiv\"><img src=\"http://" + Host + "/images/P/" + Asin(movie)
                    + ".01.LZZZZZZZ.jpg\" id=\"prodImage\" /></div>\n</body>\n</html>\n");

            m = Regex.Match(request.Path, "^/images/P/B(\\d{9})\\.");
            movie = m.Success ? Catalogue.FindMovie(m.Groups[1].Value.TrimStart('0')) : null;
            // Any suffix after the ASIN gives the same 300 by 425 picture, drawn at request time
            // from the title and year, so the size code in the address (LZZZZZZZ or MZZZZZZZ) is
            // ignored.
            if (movie != null)
                return Response.Jpeg(Cover.Draw(movie.Title, movie.Year, 300, 425, 12));
            return null;
        }

        protected static string Asin(Movie movie)
        {
            // Real ASINs are ten letters and digits. Here one is made from "B" and the catalogue
            // id padded to nine digits (id 42 gives B000000042), and the patterns in Handle accept
            // only that form, trimming the zeros back off.
            return "B" + movie.Id.PadLeft(9, '0');
        }

        protected string ProductLink(Movie movie)
        {
            return "http://" + Host + "/" + Slug(movie.Title) + "/dp/" + Asin(movie);
        }

        /// <summary>One result per line: the provider's pattern does not cross line breaks.</summary>
        protected string SearchPage(List<Movie> movies)
        {
            StringBuilder page = new StringBuilder();
            page.Append("<html>\n<head><title>Amazon: DVD</title></head>\n<body>\n<div id=\"atfResults\">\n");
            foreach (Movie movie in movies)
            {
                page.Append("<div class=\"result\"><div class=\"productTitle\"><a href=\"" + ProductLink(movie) + "\">" + Encode(movie.Title + " (" + movie.Year + ")")
                    + "</a> <span class=\"binding\"> DVD ~ " + Encode(string.Join(", ", movie.Actors)) + "</span></div></div>\n");
            }
            if (movies.Count == 0)
                page.Append("<h1 id=\"noResultsTitle\">Your search did not match any products.</h1>\n");
            page.Append("</div>\n</body>\n</html>\n");
            return page.ToString();
        }

        protected virtual string ProductPage(Movie movie)
        {
            StringBuilder page = new StringBuilder();
            page.Append("<html>\n<head><title>Amazon.com: " + Encode(movie.Title) + ": Movies &amp; TV</title></head>\n<body>\n");
            page.Append("<h1 class=\"parseasinTitle\"><span id=\"btAsinTitle\">" + Encode(movie.Title + " (" + movie.Year + ")") + "</span></h1>\n");
            page.Append("<div id=\"prodImageCell\"><img src=\"http://" + Host + "/images/P/" + Asin(movie) + ".01.MZZZZZZZ.jpg\" alt=\"\" /></div>\n");
            page.Append("<div id=\"prodImageCaption\" class=\"tiny\"><a href=\"http://" + Host + "/gp/product/images/" + Asin(movie)
                + "/ref=dp_image_text_0?ie=UTF8\" target=\"AmazonHelp\">See larger image</a></div>\n");
            page.Append("<h2>Product Details</h2>\n<ul>\n");
            page.Append("<li><b>Actors:</b> " + Encode(string.Join(", ", movie.Actors)) + "</li>\n");
            page.Append("<li><b>Directors:</b> " + Encode(string.Join(", ", movie.Directors)) + "</li>\n");
            page.Append("<li><b>Rated:</b> " + Encode(movie.Certification) + "</li>\n");
            page.Append("<li><b>Run Time:</b> " + movie.Runtime + " minutes</li>\n</ul>\n");
            page.Append(GenreLine(movie));
            page.Append("<h2>Editorial Reviews</h2>\n<div class=\"productDescriptionWrapper\"><b>Product Description</b><br />\n" + Encode(movie.Plot) + "\n</div>\n");
            page.Append("</body>\n</html>\n");
            return page.ToString();
        }

        /// <summary>The genres in capitals split by '/', then "Rating:", all on one line as the genre pattern reads it.</summary>
        protected static string GenreLine(Movie movie)
        {
            return "<div class=\"bucket\">Genre:&nbsp;" + Encode(string.Join("/", movie.Genres).ToUpperInvariant()) + " Rating: " + Encode(movie.Certification) + "</div>\n";
        }
    }
}
