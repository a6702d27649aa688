/*
 * Scrapes a Swedish film site over HTTP, using the optional Proxy for every request. Search
 * URL-encodes the title into the search address, downloads the result page and turns each anchor
 * whose href starts with film/ into a search result. Get downloads a film page, and ParseMovie
 * fills MovieInfo by running one regex per field over the raw HTML. Each field comes back empty
 * when its pattern fails to match. Rating and cast are never filled, which matches the Supports
 * flags.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Text.RegularExpressions;
using System.Net;

namespace GardeTia
{
    public class FilmtipsetProvider : IMovieProviderExt 
    {
        public const string SEARCH_ADVANCED = @"http://www.filmtipset.se/search.cgi?search_value=%QUERY%&field=name&field=orgname";

        public WebProxy Proxy { get; set; }

        #region IMovieProvider Members

        public string Name
        {
            get { return @"Filmtipset.se"; }
        }

        public string Language
        {
            get { return "Swedish"; }
        }

        public string Homepage
        {
            get { return @"www.filmtipset.se"; }
        }

        public string Author
        {
            get { return "jdoe"; }
        }

        public string Version
        {
            get { return GetType().Module.Assembly.FullName.Split(',')[1].Split('=')[1]; }
        }

        public bool SupportsCover
        {
            get { return true; }
        }

        public bool SupportsPlot
        {
            get { return true; }
        }

        public bool SupportsRating
        {
            get { return false; }
        }


        public bool SupportsCastAndDirector
        {
            get { return false; }
        }


        public GardeTia.MovieInfo Get(string Url)
        {
            // A missing URL returns null without making any request.
            if (string.IsNullOrEmpty(Url))
                return null;

            return ParseMovie(Utility.GetPage(Url, Proxy));
        }

        public List<MovieInfoSearchResult> Search(string Title)
        {
            List<MovieInfoSearchResult> result = new List<MovieInfoSearchResult>();
            // An empty title returns an empty list without querying the site.
            if (string.IsNullOrEmpty(Title))
                return result;

            #region pages
            // The title is turned into bytes in the system default code page before URL-encoding,
            // so letters such as å are sent as those bytes rather than as UTF-8.
            string url = SEARCH_ADVANCED.Replace(@"%QUERY%", HttpUtility.UrlEncode(Encoding.Default.GetBytes(Title)));
            string page = Utility.GetPage(url, Proxy).Replace("\r\n", Environment.NewLine);
            #endregion

            // Every matching anchor becomes a result, so duplicates are kept. Without Singleline,
            // an anchor that spans lines is not matched.
            Regex r = new Regex(@"<a href=""(film/.*?)"".*?>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            MatchCollection mc = r.Matches(page);
            foreach (Match m in mc)
            {
                MovieInfoSearchResult current = new MovieInfoSearchResult();
                current.Title = m.Groups[2].Value.Trim();
                // The captured href is relative, so the site root is prefixed to make it absolute.
                current.Link = "http://www.filmtipset.se/" + m.Groups[1].Value;
                result.Add(current);
            }
            return result;
            
        }
        #endregion

        #region private
        /// <summary>
        /// Each getter scans the whole page on its own, so the order of these assignments does not
        /// matter.
        /// </summary>
        private MovieInfo ParseMovie(string page)
        {
            MovieInfo movie = new MovieInfo();
            movie.Title = getTitle(page);
            movie.CoverLinkFront = getCoverLink(page);
            movie.Plot = getPlot(page);
            movie.Runtime = getRunTime(page);
            movie.Genres = getGenre(page);
            movie.OriginalTitle = getOriginalTitle(page);
            movie.Year = getYear(page);
            return movie;
        }

        private string getTitle(string page)
        {
            Regex r = new Regex(@"class=""movie_header"".*?>(.*?)<td", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            // Newlines are removed because '.' does not cross them. The capture runs up to the
            // next <td, and the h1 tags are then dropped.
            Match m = r.Match(page.Replace("\n", ""));
            return (m.Success) ? m.Groups[1].Value.Trim().Replace("<h1>", "").Replace("</h1>", "") : string.Empty;
        }
        private string getCoverLink(string page)
        {
            // The greedy .* makes the match end at the last ".jpg" on the same line as the first
            // poster address.
            Regex r = new Regex(@"(http://images.filmtipset.se/posters/.*.jpg)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = r.Match(page);
            return (m.Success) ? m.Groups[1].Value.Trim() : string.Empty;
        }

        private string getPlot(string page)
        {
            Regex r = new Regex(@"<h2>Om \w.*:</h2> (.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = r.Match(page);
            return (m.Success) ? m.Groups[1].Value.Trim() : string.Empty;
        }

        private string getRunTime(string page)
        {
            // The greedy capture runs from the first digit to the last " min" on the line, so ">
            // 112 min" gives "112".
            Regex r = new Regex(@"<b>L&auml;ngd:</b>.*?""> (\d.*) min", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = r.Match(page);
            return (m.Success) ? m.Groups[1].Value : string.Empty;
        }

        private string getOriginalTitle(string page)
        {
            Regex r = new Regex(@"<b>Originaltitel:</b>.*?"">(.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = r.Match(page);
            return (m.Success) ? m.Groups[1].Value.Trim() : string.Empty;
        }

        private string getYear(string page)
        {
            // Only a four-digit year is accepted; any other value leaves Year empty.
            Regex r = new Regex(@"<b>Utgivnings&aring;r:</b>.*?"">(\d{4})</td>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = r.Match(page);
            return (m.Success) ? m.Groups[1].Value : string.Empty;
        }

        private List<string> getGenre(string page)
        {
            List<string> res = new List<string>();
            // The greedy match runs from "Genre:" to the last </span> on that line. Each
            // comma-separated piece is then trimmed, HTML-decoded and stripped of tags, so
            // "<a>Drama</a>, Komedi" gives Drama and Komedi.
            Regex r = new Regex(@"Genre:.*""list"">(.*)</span>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = r.Match(page);
            if (m.Success)
            {
                string[] values = m.Groups[1].Value.Split(',');
                foreach (string genre in values)
                {
                    res.Add(Regex.Replace(HttpUtility.HtmlDecode(genre.Trim()), @"<.*?>", string.Empty));
                }
            }
            return res;
        }
        #endregion
    }
}
