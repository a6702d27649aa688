// Stand-in for movie.daum.net as the Daum provider reads it: the search (search.do), the film
// detail page (moviedetail/moviedetailMain.do), the TV detail page (tv/detail/main.do) and the
// posters. Titles are the Korean titles of the catalogue (its title when it has none); the other
// title is shown as the "AKA" title.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace WebSites
{
    public class Daum : Site
    {
        public override string[] Hosts
        {
            get { return new string[] { "movie.daum.net" }; }
        }

        public override Response Handle(Request request)
        {
            if (request.Path == "/search.do")
                return Response.Html(SearchPage(Catalogue.SearchMovies(request.Query["q"])));

            Movie movie = null;
            if (request.Path == "/moviedetail/moviedetailMain.do")
                movie = Catalogue.FindMovie(request.Query["movieId"] ?? string.Empty);
            else if (request.Path == "/tv/detail/main.do")
                movie = Catalogue.FindMovie(request.Query["tvProgramId"] ?? string.Empty);
            if (movie != null && movie.Series == (request.Path == "/tv/detail/main.do"))
                return Response.Html(movie.Series ? TvPage(movie) : FilmPage(movie));

            Match m = Regex.Match(request.Path, "^/poster/(\\d+)\\.jpg$");
            if (m.Success && Catalogue.FindMovie(m.Groups[1].Value) != null)
            {
                movie = Catalogue.FindMovie(m.Groups[1].Value);
                return Response.Jpeg(Cover.Draw(KoreanTitle(movie), movie.Year, 300, 430, 0));
            }
            return null;
        }

        private static string KoreanTitle(Movie movie)
        {
            return movie.KoreanTitle.Length > 0 ? movie.KoreanTitle : movie.Title;
        }

        /// <summary>The original title, or the catalogue title when the original is the Korean one.</summary>
        private static string OtherTitle(Movie movie)
        {
            return movie.OriginalTitle != KoreanTitle(movie) ? movie.OriginalTitle : movie.Title;
        }

        private static string Link(Movie movie)
        {
            return movie.Series ? "/tv/detail/main.do?tvProgramId=" + movie.Id : "/moviedetail/moviedetailMain.do?movieId=" + movie.Id;
        }

        private static string Head(string title)
        {
            return "<!DOCTYPE html>\n<html lang=\"ko\">\n<head>\n<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />\n"
                + "<title>" + Encode(title) + " | Daum 영화</title>\n</head>\n<body>\n";
        }

        private static string SearchPage(List<Movie> movies)
        {
            StringBuilder page = new StringBuilder(Head("검색"));
            page.Append("<div id=\"searchResult\">\n<ul class=\"list_movie\">\n");
            foreach (Movie movie in movies)
            {
                page.Append("<li><a href=\"" + Link(movie) + "\" class=\"fl\">" + Encode(KoreanTitle(movie)) + "</a>");
                page.Append(" <span class=\"fs11\">" + Encode(OtherTitle(movie)) + ", " + movie.Year + (movie.Series ? " TV" : "") + "</span></li>\n");
            }
            if (movies.Count == 0)
                page.Append("<li class=\"none\">검색결과가 없습니다.</li>\n");
            page.Append("</ul>\n</div>\n</body>\n</html>\n");
            return page.ToString();
        }

        private static string People(List<string> names)
        {
            StringBuilder dd = new StringBuilder("<dd class=\"actors\">");
            foreach (string name in names)
                dd.Append("<span class=\"cast_text\"><a href=\"/search.do?type=person&amp;q=" + HttpUtility.UrlEncode(name) + "\">" + Encode(name) + "</a></span>");
            return dd.Append("</dd>\n").ToString();
        }

        /// <summary>Poster and header (Korean title, AKA title, year) that film and TV pages share.</summary>
        private static string Header(Movie movie, string aka, string year)
        {
            return "<p class=\"poster\"><img src=\"http://movie.daum.net/poster/" + movie.Id + ".jpg\" alt=\"" + Encode(KoreanTitle(movie)) + "\" /></p>\n"
                + "<p class=\"header\"><strong class=\"title_kor\">" + Encode(KoreanTitle(movie)) + "</strong> <em class=\"title_AKA\">" + aka + "</em> "
                + "<em class=\"sub fs12\">" + year + "</em></p>\n";
        }

        private static string Synopsis(Movie movie)
        {
            return "<div id=\"synopsis\"><h3>줄거리</h3><div class=\"c\"><table><tr><td>" + Encode(movie.Plot) + "</td></tr></table></div></div>\n";
        }

        private static string FilmPage(Movie movie)
        {
            List<string> genres = new List<string>();
            foreach (string genre in movie.Genres)
                genres.Add("<a href=\"/search.do?type=genre&amp;q=" + HttpUtility.UrlEncode(genre) + "\">" + Encode(genre) + "</a>");

            StringBuilder page = new StringBuilder(Head(KoreanTitle(movie)));
            page.Append("<div id=\"movieinfoDetail\">\n");
            page.Append(Header(movie, Encode(OtherTitle(movie)), "<a href=\"/search.do?type=year&amp;q=" + movie.Year + "\">" + movie.Year + "</a>"));
            page.Append("<dl class=\"cu mainInfo\">\n<dt><strong>개요</strong></dt>\n");
            page.Append("<dd>" + string.Join("/", genres) + "<span class=\"bar\">|</span>" + Encode(string.Join(", ", movie.Countries))
                + "<span class=\"bar\">|</span>" + movie.Runtime + "분</dd>\n");
            page.Append("<dt><strong>감독</strong></dt>\n" + People(movie.Directors));
            page.Append("<dt><strong>출연</strong></dt>\n" + People(movie.Actors));
            page.Append("</dl>\n</div>\n");
            page.Append("<div id=\"netizenGrade\"><dl class=\"c\"><dt>네티즌 별점</dt><dd><em>" + movie.Rating + "</em></dd></dl></div>\n");
            page.Append(Synopsis(movie));
            page.Append("</body>\n</html>\n");
            return page.ToString();
        }

        private static string TvPage(Movie movie)
        {
            List<string> directors = new List<string>();
            foreach (string name in movie.Directors)
                directors.Add("<a href=\"/search.do?type=person&amp;q=" + HttpUtility.UrlEncode(name) + "\">" + Encode(name) + "(연출)</a>");

            StringBuilder page = new StringBuilder(Head(KoreanTitle(movie)));
            page.Append("<div id=\"tvInfoDetail\">\n");
            page.Append("<p class=\"cateNavi\"><a href=\"/tv/\">TV</a> &gt; <a href=\"/tv/genre.do?q=" + HttpUtility.UrlEncode(movie.Genres[0]) + "\">" + Encode(movie.Genres[0]) + "</a></p>\n");
            page.Append(Header(movie, Encode(OtherTitle(movie)) + " <span>" + movie.Year + "</span>", "(" + movie.Year + ")"));
            page.Append("<dl class=\"cu mainInfo\">\n<dt><strong>요약정보</strong></dt>\n");
            page.Append("<dd>" + Encode(string.Join(", ", movie.Countries)) + "<span class=\"bar\">|</span>총 " + movie.Runtime + "분</dd>\n");
            page.Append("<dt><strong>제작</strong></dt>\n<dd>" + string.Join(", ", directors) + "<span class=\"bar\">|</span>" + movie.Year + "</dd>\n");
            page.Append("<dt><strong>출연</strong></dt>\n" + People(movie.Actors));
            page.Append("</dl>\n</div>\n");
            page.Append(Synopsis(movie));
            page.Append("</body>\n</html>\n");
            return page.ToString();
        }
    }
}
