// Stand-in for cdon.dk, cdon.fi, cdon.no and cdon.se as the CDON film and music
// providers read them: the advanced searches, the product pages and the product images. The pages have
// CRLF line endings: the providers read a label's value from the next line and join lines by
// removing "\r\n".
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace WebSites
{
    public class Cdon : Site
    {
        /// <summary>What differs between the shops: the film path, the row labels, the person paths and the cover link text.</summary>
        private class Shop
        {
            public string FilmPath, OriginalTitle, Year, Runtime, Genre, Actors, Director, ActorPath, DirectorPath, CoverText, TitleSuffix;
        }

        private static readonly Dictionary<string, Shop> shops = new Dictionary<string, Shop>
        {
            { "cdon.dk", new Shop { FilmPath = "/film/", OriginalTitle = "Originaltitel:", Year = "Indspilningsår:", Runtime = "Spilletid:",
                Genre = "Kategori:", Actors = "Skuespillere:", Director = "Instruktør:", ActorPath = "/film/skuespiller/",
                DirectorPath = "/film/instruktoer/", CoverText = "Forside", TitleSuffix = "" } },
            { "cdon.fi", new Shop { FilmPath = "/elokuvat/", OriginalTitle = "Alkuperäinen nimi:", Year = "Tuotantovuosi:", Runtime = "Kesto:",
                Genre = "Kategoria:", Actors = "Näyttelijät:", Director = "Ohjaaja:", ActorPath = "/elokuvat/henkilo/",
                DirectorPath = "/elokuvat/ohjaaja/", CoverText = "Suurempi etukansi", TitleSuffix = "" } },
            { "cdon.no", new Shop { FilmPath = "/film/", OriginalTitle = "Originaltittel:", Year = "Produksjonsår:", Runtime = "Spilletid:",
                Genre = "Kategori:", Actors = "Medvirkende:", Director = "Regissør:", ActorPath = "/film/skuespiller/",
                DirectorPath = "/film/regissor/", CoverText = "St&#248;rre forside", TitleSuffix = "" } },
            { "cdon.se", new Shop { FilmPath = "/film/", OriginalTitle = "Originaltitel:", Year = "Inspelningsår:", Runtime = "Speltid:",
                Genre = "Kategori:", Actors = "Skådespelare:", Director = "Regissör:", ActorPath = "/film/skadespelare/",
                DirectorPath = "/film/regissor/", CoverText = "Fram", TitleSuffix = " - DVD - Film" } },
        };

        public override string[] Hosts
        {
            get { return new List<string>(shops.Keys).ToArray(); }
        }

        public override Response Handle(Request request)
        {
            Shop shop = shops[request.Host];
            string home = "http://" + request.Host;
            if (request.Path == shop.FilmPath + "advanced-search")
            {
                List<string[]> rows = new List<string[]>();
                foreach (Movie movie in Catalogue.SearchMovies(request.Query["title"]))
                    rows.Add(new string[] { home + shop.FilmPath + Slug(movie.Title).ToLowerInvariant() + "-" + movie.Id, movie.Title + " (" + movie.Year + ")", "DVD" });
                return Response.Html(SearchPage(rows));
            }
            if (request.Host == "cdon.se" && request.Path == "/musik/advanced-search")
            {
                List<string[]> rows = new List<string[]>();
                foreach (Album album in Catalogue.SearchAlbums(request.Query["artist"], request.Query["title"]))
                    rows.Add(new string[] { home + "/musik/" + Slug(album.Artist).ToLowerInvariant() + "/" + Slug(album.Title).ToLowerInvariant() + "-" + album.Id, album.Title, "CD" });
                return Response.Html(SearchPage(rows));
            }

            Match m = Regex.Match(request.Path, "^/media-dynamic/images/product/(\\d+)\\.jpg$");
            if (m.Success)
            {
                Movie movie = Catalogue.FindMovie(m.Groups[1].Value);
                Album album = Catalogue.FindAlbum(m.Groups[1].Value);
                if (movie != null)
                    return Response.Jpeg(Cover.Draw(movie.Title, movie.Year, 350, 500, 0));
                if (album != null)
                    return Response.Jpeg(Cover.Draw(album.Title, album.Artist, 500, 500, 0));
                return null;
            }
            m = Regex.Match(request.Path, "^" + shop.FilmPath + "[^/]*-(\\d+)$");
            if (m.Success && Catalogue.FindMovie(m.Groups[1].Value) != null)
                return Response.Html(MoviePage(shop, Catalogue.FindMovie(m.Groups[1].Value)));
            m = Regex.Match(request.Path, "^/musik/[^/]+/[^/]*-(\\d+)$");
            if (request.Host == "cdon.se" && m.Success && Catalogue.FindAlbum(m.Groups[1].Value) != null)
                return Response.Html(AlbumPage(Catalogue.FindAlbum(m.Groups[1].Value)));
            return null;
        }

        /// <summary>Each row: link, title, format; the title cell is read by "&lt;td class="title"&gt;&lt;a href="…"…&gt;…&lt;/a&gt;".</summary>
        private static string SearchPage(List<string[]> rows)
        {
            StringBuilder page = new StringBuilder();
            page.Append("<html>\r\n<head>\r\n<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />\r\n<title>Avancerad s&#246;kning - CDON.COM</title>\r\n</head>\r\n<body>\r\n");
            page.Append("<table class=\"product-list\">\r\n");
            foreach (string[] row in rows)
            {
                page.Append("<tr>\r\n<td class=\"title\"><a href=\"" + row[0] + "\" title=\"" + Encode(row[1]) + "\">" + Encode(row[1]) + "</a></td>\r\n");
                page.Append("<td class=\"format\">" + row[2] + "</td>\r\n</tr>\r\n");
            }
            page.Append("</table>\r\n</body>\r\n</html>\r\n");
            return page.ToString();
        }

        private static string Links(string path, List<string> names)
        {
            List<string> links = new List<string>();
            foreach (string name in names)
                links.Add("<a href=\"" + path + Slug(name) + "\">" + Encode(name) + "</a>");
            return string.Join(", ", links);
        }

        private static void Row(StringBuilder page, string label, string value)
        {
            page.Append("<tr>\r\n<td class=\"label\">" + label + "</td>\r\n<td>" + value + "&nbsp;</td>\r\n</tr>\r\n");
        }

        private static string MoviePage(Shop shop, Movie movie)
        {
            StringBuilder page = new StringBuilder();
            page.Append("<html>\r\n<head>\r\n<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />\r\n");
            page.Append("<title>" + Encode(movie.Title + " (" + movie.Year + ")" + shop.TitleSuffix) + " - CDON.COM</title>\r\n</head>\r\n<body>\r\n");
            page.Append("<div class=\"product-image-container\">\r\n<img src=\"/media-dynamic/images/product/" + movie.Id + ".jpg\" alt=\"\" class=\"product\" />\r\n");
            page.Append("<a href=\"/media-dynamic/images/product/" + movie.Id + ".jpg\" target=\"_blank\">" + shop.CoverText + "</a>\r\n</div>\r\n");
            page.Append("<div class=\"description-container\">\r\n<p>" + Encode(movie.Plot) + "</p>\r\n</div>\r\n");
            page.Append("<table class=\"product-details\">\r\n");
            Row(page, shop.OriginalTitle, Encode(movie.OriginalTitle));
            Row(page, shop.Year, movie.Year);
            Row(page, shop.Runtime, movie.Runtime);
            Row(page, shop.Genre, Encode(string.Join(", ", movie.Genres)));
            Row(page, shop.Actors, Links(shop.ActorPath, movie.Actors));
            Row(page, shop.Director, Links(shop.DirectorPath, movie.Directors));
            page.Append("</table>\r\n</body>\r\n</html>\r\n");
            return page.ToString();
        }

        private static string AlbumPage(Album album)
        {
            StringBuilder page = new StringBuilder();
            page.Append("<html>\r\n<head>\r\n<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />\r\n");
            page.Append("<title>" + Encode(album.Artist + " - " + album.Title) + " - CDON.COM</title>\r\n</head>\r\n<body>\r\n");
            page.Append("<div class=\"main-content-container\">\r\n<h1>" + Encode(album.Title) + "</h1>\r\n<h2>" + Encode(album.Artist) + "</h2>\r\n");
            page.Append("<div class=\"product-image-container\">\r\n<img src=\"/media-dynamic/images/product/" + album.Id + ".jpg\" alt=\"\" class=\"product\" />\r\n");
            page.Append("<a href=\"/media-dynamic/images/product/" + album.Id + ".jpg\" target=\"_blank\">St&#246;rre framsida</a>\r\n</div>\r\n");
            page.Append("<table class=\"product-details\">\r\n");
            Row(page, "Label:", Encode(album.Label));
            Row(page, "Releasedatum:", album.Year);
            Row(page, "Genre:", Encode(string.Join(", ", album.Genres)));
            page.Append("</table>\r\n<ol class=\"tracklist\">\r\n");
            foreach (string track in album.Tracks)
                page.Append("<li>" + Encode(track) + "</li>\r\n");
            page.Append("</ol>\r\n</div>\r\n</body>\r\n</html>\r\n");
            return page.ToString();
        }
    }
}
