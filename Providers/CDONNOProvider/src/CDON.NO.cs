/*
 * Looks up movies on an online store's Norwegian site by downloading its HTML over HTTP, through
 * the optional proxy, and scraping it with regular expressions. Search puts the encoded title into
 * the advanced-search URL and turns each title-cell link on the result page into a search result.
 * Get downloads a product page and passes it to ParsePage, which runs independent extractors that
 * each return an empty string or list when their pattern is not found. Get then discards the
 * result unless both a title and a year were found.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;
using System.Collections.Generic;
using System.Text;

namespace GardeTia
{
    public class CDONNOProvider : IMovieProviderExt
    {
        #region Private fields

        /// <summary>
        /// Search replaces %QUERY% with the encoded title. Only this one result page is fetched,
        /// with page-size set to 50.
        /// </summary>
        public const string SEARCH_ADVANCED = @"http://cdon.no/film/advanced-search?title=%QUERY%&title-matchtype=1&genre-id=&actor=&actor-matchtype=1&format-id=&director=&director-matchtype=1&price-from=&price-to=&page-size=50&sort-order=81";
        /// <summary>
        /// Null until the Proxy setter is used, and passed unchanged to every Utility.GetPage call.
        /// </summary>
        System.Net.WebProxy proxy;

        #endregion

        #region IMovieProvider Members

        public System.Net.WebProxy Proxy
        {
            get { return this.proxy; }
            set { this.proxy = value; }
        }

        public string Name
        {
            get { return "CDON.NO"; }
        }

        public string Language
        {
            get { return "Norwegian"; }
        }

        public string Homepage
        {
            get { return "www.cdon.no"; }
        }

        public string Author
        {
            get { return "jdoe"; }
        }

        public string Version
        {
            get
            {
                return this.GetType().Module.Assembly.FullName.Split(',')[1].Split('=')[1];
            }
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
            get { return true; }
        }

        public MovieInfo Get(string Url)
        {
            if (string.IsNullOrEmpty(Url))
                return null;

            // ParsePage always returns an object, so a page with no matching markup still reaches
            // the title and year check below.
            string page = Utility.GetPage(Url, this.proxy);

            MovieInfo mi = ParsePage(page);
            mi.Link = Url;

            if (mi.Title != "" && mi.Year != "")
                return mi;

            return null;
        }

        public List<MovieInfoSearchResult> Search(string Title)
        {
            List<MovieInfoSearchResult> results = new List<MovieInfoSearchResult>();

            if (string.IsNullOrEmpty(Title))
                return results;

            // Encoding.Default turns the title into bytes of the machine's ANSI code page, and
            // UrlEncode percent-encodes those bytes.
            string url = SEARCH_ADVANCED.Replace("%QUERY%", HttpUtility.UrlEncode(Encoding.Default.GetBytes(Title)));
            string page = Utility.GetPage(url, this.proxy);

            // Without Singleline, '.' does not cross line breaks, so the href and the link text
            // must be on the same line as the title cell.
            Regex re = new Regex("<td class=\"title\"><a href=\"(.*?)\".*?>(.*?)</a>", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            MatchCollection mc = re.Matches(page);

            foreach (Match m in mc)
            {
                MovieInfoSearchResult mis = new MovieInfoSearchResult();
                mis.Link = m.Groups[1].Value;
                mis.Title = m.Groups[2].Value;

                // Titles containing '/' are skipped.
                if (!mis.Title.Contains("/"))
                    results.Add(mis);
            }

            return results;
        }

        private string makeTitleClean(string title)
        {
            string t;

            // For "Alien (1979) (Blu-Ray)", the regex removes "(1979)", the Blu-Ray replace
            // removes "(Blu-Ray)", and Trim leaves "Alien". The literal replacements are
            // case-sensitive, unlike the regex.
            Regex re = new Regex(@"\(\d{4}\)", RegexOptions.IgnoreCase);
            t = re.Replace(title, "");
            t = t.Replace("(2 disc)", "");
            t = t.Replace("(3 disc)", "");
            t = t.Replace("(Blu-Ray)", "");
            t = t.Replace("(Svensk udgave)", "");

            return t.Trim();
        }

        private MovieInfo ParsePage(string page)
        {
            MovieInfo mo = new MovieInfo();

            mo.CoverLinkFront = getCoverLink(page);
            // The title is cleaned before decoding, so the literal suffixes are matched against
            // the raw HTML text.
            mo.Title = Utility.RemoveHTMLTagsAndDecodeHTML( makeTitleClean(getTitle(page)) );
            mo.OriginalTitle = Utility.RemoveHTMLTagsAndDecodeHTML(makeTitleClean(getOriginalTitle(page)));
            mo.Plot = Utility.RemoveHTMLTagsAndDecodeHTML(getPlot(page));
            mo.Runtime = getRunTime(page);
            mo.Year = getYear(page);
            mo.Genres = getGenres(page);
            mo.Actors = getActors(page);
            mo.Directors = getDirectors(page);

            return mo;
        }

        private string getCoverLink(string page)
        {
            // The relative image path is prefixed with the site host. The unescaped '.' before
            // "jpg" matches any character.
            Regex re = new Regex("<a href=\"(/media-dynamic/images/product/.*?.jpg).*?St&#248;rre forside</a>", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match m = re.Match(page);

            if (m.Success)
                return "http://cdon.no" + m.Groups[1].Value.Trim();

            return string.Empty;
        }

        private string getPlot(string page)
        {
            // Only "\r\n" pairs are removed so the lazy '.' can follow a description that spans
            // lines. A lone "\n" still stops the match.
            string t = page.Replace("\r\n", "");
            Regex re = new Regex("<div class=\"description-container\">(.*?)</div>", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match m = re.Match(t);
            if (m.Success)
                return m.Groups[1].Value.Trim();            

            return string.Empty;
        }

        private string getRunTime(string page)
        {
            // The first cell holding two or three digits followed by a non-breaking space is taken
            // as the runtime, e.g. "<td>118&nbsp;</td>" gives "118".
            Regex re = new Regex("<td>(\\d{2,3})&nbsp;</td>", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match m = re.Match(page);

            if (m.Success)
                return m.Groups[1].Value;

            return string.Empty;
        }

        private string getTitle(string page)
        {
            // The unescaped '.' in the suffix matches any character.
            Regex re = new Regex("<title>(.*?)- CDON.COM", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match m = re.Match(page);

            if (m.Success)
                return m.Groups[1].Value.Trim();

            return string.Empty;
        }

        private string getOriginalTitle(string page)
        {
            // The greedy ".*\n" consumes the rest of the label line. The value cell must therefore
            // sit on the next line, because ".*?" cannot cross a newline.
            Regex re = new Regex("Originaltittel:.*\\n.*?<td>(.*?)&nbsp;</td>", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match m = re.Match(page);

            if (m.Success)
                return m.Groups[1].Value;

            return string.Empty;
        }

        private string getYear(string page)
        {
            // Takes the first four digits that open a cell on the line after the first
            // "Produksjons" label.
            Regex re = new Regex("Produksjons.*\\n.*?<td>(\\d{4})", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match m = re.Match(page);

            if (m.Success)
                return m.Groups[1].Value;

            return string.Empty;
        }

        private List<string> getGenres(string page)
        {
            List<string> genres = new List<string>();

            // Because the second ".*" is greedy, the last "&nbsp;"-terminated cell on the line
            // after the label is chosen.
            Regex re = new Regex("Kategori:.*\\n.*<td>(.*?)&nbsp;</td>", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match m = re.Match(page);

            if (m.Success)
            {
                // Comma-separated entries are trimmed. Empty entries, "Trailer" in any case, and
                // entries containing "Midprice:" are dropped, and the rest are HTML-decoded a
                // second time.
                string[] t = HttpUtility.HtmlDecode(m.Groups[1].Value).Split(',');
                foreach (string s in t)
                    if ((s.Trim().Length > 0) && (string.Compare(s.Trim(), "Trailer", true) != 0) && !s.Contains("Midprice:"))
                        genres.Add(HttpUtility.HtmlDecode(s.Trim()));
            }

            return genres;
        }

        private List<string> getActors(string page)
        {
            List<string> actors = new List<string>();

            Regex re = new Regex("Medvirkende:.*?<td>(.*?)</td>", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            
            // Removing CRLF lets the lazy ".*?" reach the first cell after the label even when it
            // is on a later line.
            Match m = re.Match(page.Replace("\r\n", ""));
            
            if (m.Success)
            {
                // Each anchor's inner text inside that cell becomes one actor, in page order.
                Regex re2 = new Regex("<a.*?>(.*?)</a>", RegexOptions.Multiline | RegexOptions.IgnoreCase);
                MatchCollection mc = re2.Matches(m.Groups[1].Value);
                foreach (Match m2 in mc)
                    actors.Add(HttpUtility.HtmlDecode(m2.Groups[1].Value.Trim()));
            }
            return actors;
        }

        private List<string> getDirectors(string page)
        {
            List<string> directors = new List<string>();

            // Every link on the page whose href contains "/film/regiss" adds a director,
            // duplicates included.
            Regex re = new Regex("/film/regiss.*?>(.*?)</a>", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            MatchCollection mc = re.Matches(page);
            foreach (Match m in mc)
                directors.Add(HttpUtility.HtmlDecode(m.Groups[1].Value.Trim()));

            return directors;
        }

        #endregion
    }
}
