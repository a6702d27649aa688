// Stand-in for www.amazon.de as the AmazonDE provider reads it: the DVD search, the product page
// in German, its enlarged-image page and the cover picture (the routes are Amazon's).
using System.Text;

namespace WebSites
{
    public class AmazonDe : Amazon
    {
        public override string[] Hosts
        {
            get { return new string[] { "www.amazon.de" }; }
        }

        protected override string ProductPage(Movie movie)
        {
            StringBuilder page = new StringBuilder();
            page.Append("<html>\n<head><title>" + Encode(movie.Title) + ": Amazon.de: DVD &amp; Blu-ray</title></head>\n<body>\n");
            page.Append("<h1 class=\"parseasinTitle\"><span id=\"btAsinTitle\" >" + Encode(movie.Title + " (" + movie.Year + ")") + "</span></h1>\n");
            page.Append("<div id=\"prodImageCell\"><img src=\"http://" + Host + "/images/P/" + Asin(movie) + ".03.MZZZZZZZ.jpg\" alt=\"\" /></div>\n");
            page.Append("<div id=\"prodImageCaption\" class=\"tiny\"><a href=\"http://" + Host + "/gp/product/images/" + Asin(movie)
                + "/ref=dp_image_text_0?ie=UTF8\" target=\"AmazonHelp\">Gr&ouml;&szlig;eres Bild</a></div>\n");
            page.Append("<h2>Produktinformation</h2>\n<ul>\n");
            page.Append("<li><b>Darsteller:</b> " + Encode(string.Join(", ", movie.Actors)) + "</li>\n");
            page.Append("<li><b>Regisseur(e):</b> " + Encode(string.Join(", ", movie.Directors)) + "</li>\n");
            page.Append("<li><b>Spieldauer:</b> " + movie.Runtime + " Minuten</li>\n");
            page.Append("<li><b>Produktionsjahr:</b> " + movie.Year + "</li>\n</ul>\n");
            page.Append(GenreLine(movie));
            page.Append("<h2>Produktbeschreibungen</h2>\n<div class=\"productDescriptionWrapper\"><b>Aus der Amazon.de-Redaktion</b><br />\n" + Encode(movie.Plot) + "<br />\n</div>\n");
            page.Append("</body>\n</html>\n");
            return page.ToString();
        }
    }
}
