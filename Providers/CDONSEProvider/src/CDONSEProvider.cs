/*
 * Scrapes film metadata from the CDON.SE web shop, the film counterpart of the album provider.
 * Search fills the title into the advanced-search URL, fetches the results page through
 * Utility.GetPage with the optional proxy, and keeps link/title pairs whose title has no slash.
 * Get downloads a product page, ParsePage calls one regex extractor per field, and the result is
 * rejected unless both title and year were found. Some extractors match the page with CRLF removed
 * so that patterns can span lines, while others need the raw line break to tie a label to the
 * value on the next line.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Net;

namespace GardeTia
{
    public class CDONSEProvider : IMovieProviderExt
    {
        #region IProviderBase Members
        public WebProxy Proxy { get { return proxy; } set { proxy = value; } }
        public string Name { get { return "CDON.SE"; } }
        public string Language { get { return "Swedish"; } }
        public string Homepage { get { return "www.cdon.se"; } }
        public bool SupportsCover { get { return true; } }
        public bool SupportsPlot { get { return true; } }
        public bool SupportsRating { get { return false; } }
        public bool SupportsCastAndDirector { get { return true; } }
        public string Author { get { return "provider-author"; } }
        public string Version
        {
            get
            {
                // Reads the version from the assembly's full name: the second comma-separated part
                // is " Version=…", and the text after its "=" is returned.
                return GetType().Module.Assembly.FullName.Split(',')[1].Split('=')[1];
            }
        }
        #endregion
        #region IMovieProvider Members
        /// <summary>
        /// Link is set to the requested URL before validation, but a result missing title or year
        /// is still discarded and null returned.
        /// </summary>
        public MovieInfo Get(string Url)
        {
            if (string.IsNullOrEmpty(Url))
                return null;
            string page = Utility.GetPage(Url, proxy);
            MovieInfo mInfo = ParsePage(page);
            mInfo.Link = Url;
            if ((mInfo.Title != "") && (mInfo.Year != ""))
                return mInfo;
            else
                return null;
        }
        public List<MovieInfoSearchResult> Search(string Title)
        {
            List<MovieInfoSearchResult> retVal = new List<MovieInfoSearchResult>();
            if (string.IsNullOrEmpty(Title))
                return retVal;
            // The title is URL-encoded from its bytes in the system default encoding.
            string searchUrl = SEARCH_ADVANCED.Replace("%QUERY%", System.Web.HttpUtility.UrlEncode(System.Text.Encoding.Default.GetBytes(Title)));
            string page = Utility.GetPage(searchUrl, proxy);
            Regex lineReg = new Regex("<td class=\"title\"><a href=\"(.*?)\".*?>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            MatchCollection matches = lineReg.Matches(page);
            foreach (Match match in matches)
            {
                MovieInfoSearchResult mInfo = new MovieInfoSearchResult();
                mInfo.Link = match.Groups[1].Value;
                mInfo.Title = match.Groups[2].Value;
                // Titles containing "/" are skipped; the check is on the raw link text, which,
                // unlike the album search, is not HTML-decoded.
                if (!mInfo.Title.Contains("/"))
                    retVal.Add(mInfo);
            }
            return retVal;
        }
        #endregion
        #region Misc functions
        /// <summary>
        /// Strips a parenthesised year and the listed disc and format tags, then trims; e.g. "Alien
        /// (1979) (Blu-ray)" becomes "Alien". Replace is case-sensitive, which is why both Blu-Ray
        /// spellings are listed.
        /// </summary>
        private string makeTitleClean(string title)
        {
            Regex reg = new Regex(@"\(\d{4}\)", RegexOptions.IgnoreCase);
            string retVal = reg.Replace(title, "");
            retVal = retVal.Replace("(2 disc)", "");
            retVal = retVal.Replace("(3 disc)", "");
            retVal = retVal.Replace("(Blu-Ray)", "");
            retVal = retVal.Replace("(Blu-ray)", "");
            retVal = retVal.Replace("- DVD - Film", "");
            retVal = retVal.Replace("- Blu-ray - Film", "");
            return retVal.Trim();
        }
        private MovieInfo ParsePage(string page)
        {
            MovieInfo mInfo = new MovieInfo();
            mInfo.CoverLinkFront = getCoverLink(page);
            // Titles and plot are cleaned first and then have tags removed and entities decoded.
            mInfo.Title = Utility.RemoveHTMLTagsAndDecodeHTML(makeTitleClean(getTitle(page)));
            mInfo.OriginalTitle = Utility.RemoveHTMLTagsAndDecodeHTML(makeTitleClean(getOriginalTitle(page)));
            mInfo.Plot = Utility.RemoveHTMLTagsAndDecodeHTML(getPlot(page));
            mInfo.Runtime = getRunTime(page);
            mInfo.Year = getYear(page);
            mInfo.Genres = getGenres(page);
            mInfo.Actors = getActors(page);
            mInfo.Directors = getDirectors(page);
            return mInfo;
        }
        private string getCoverLink(string page)
        {
            // Only the link whose text ends in "Fram" is used; the relative path is prefixed with
            // the site root.
            Regex reg = new Regex(@"<a href=""(/media-dynamic/images/product/.*?.jpg).*?Fram</a>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match match = reg.Match(page);
            if (match.Success)
            {
                return "http://cdon.se" + match.Groups[1].Value.Trim();
            }
            return string.Empty;
        }
        private string getPlot(string page)
        {
            Regex reg = new Regex("<div class=\"description-container\">.*?<p>(.*?)</p>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match match = reg.Match(page.Replace("\r\n", ""));
            if (match.Success)
            {
                return match.Groups[1].Value.Trim();
            }
            return string.Empty;
        }
        private string getRunTime(string page)
        {
            // Not tied to any label: takes the first cell holding two or three digits followed by
            // "&nbsp;", e.g. "<td>118&nbsp;</td>" gives "118".
            Regex reg = new Regex("<td>(\\d{2,3})&nbsp;</td>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match match = reg.Match(page);
            if (match.Success)
            {
                return match.Groups[1].Value;
            }
            return string.Empty;
        }
        private string getTitle(string page)
        {
            // Takes the page title text before "- CDON.COM"; makeTitleClean then removes the
            // format suffixes.
            Regex reg = new Regex(@"<title>(.*?)- CDON.COM", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match match = reg.Match(page);
            if (match.Success)
            {
                return match.Groups[1].Value.Trim();
            }
            return string.Empty;
        }
        private string getOriginalTitle(string page)
        {
            // Here and in getYear and getGenres the raw page is used because the pattern needs the
            // line break: the label sits on one line and its value cell on the next.
            Regex reg = new Regex("Originaltitel:.*\\n.*?<td>(.*?)&nbsp;</td>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match match = reg.Match(page);
            if (match.Success)
            {
                return match.Groups[1].Value;
            }
            return string.Empty;
        }
        private string getYear(string page)
        {
            // Takes the first four digits in the cell on the line after the line containing
            // "Inspelnings".
            Regex reg = new Regex("Inspelnings.*\\n.*?<td>(\\d{4})", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match match = reg.Match(page);
            if (match.Success)
            {
                return match.Groups[1].Value;
            }
            return string.Empty;
        }
        private List<string> getGenres(string page)
        {
            List<string> retVal = new List<string>();
            Regex reg = new Regex("Kategori:.*\\n.*<td>(.*?)&nbsp;</td>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match match = reg.Match(page);
            if (match.Success)
            {
                // The cell is decoded, split on commas, and empty items, "Trailer" in any case,
                // and anything containing "Midprice:" are skipped, e.g. "Drama, Trailer, Thriller"
                // gives Drama and Thriller.
                string html = System.Web.HttpUtility.HtmlDecode(match.Groups[1].Value);
                string[] values = html.Split(',');
                foreach (string s in values)
                {
                    // Skip empty, trailers and midprice category
                    if ((s.Trim().Length > 0) && (string.Compare(s.Trim(), "Trailer", true) != 0) && (!s.Contains("Midprice:")))
                        retVal.Add(System.Web.HttpUtility.HtmlDecode(s.Trim()));
                }
            }
            return retVal;
        }
        private List<string> getActors(string page)
        {
            List<string> retVal = new List<string>();
            // The lazy wildcard allows any characters between "Sk" and "despelare"; the first
            // matching cell is then split into the text of each of its anchor tags.
            Regex reg = new Regex("Sk.*?despelare:.*?<td>(.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match match = reg.Match(page.Replace("\r\n", ""));
            if (match.Success)
            {
                Regex reg2 = new Regex("<a.*?>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                MatchCollection matches = reg2.Matches(match.Groups[1].Value);
                foreach (Match m in matches)
                    retVal.Add(System.Web.HttpUtility.HtmlDecode(m.Groups[1].Value.Trim()));
            }
            return retVal;
        }
        private List<string> getDirectors(string page)
        {
            List<string> retVal = new List<string>();
            // Collects every link on the page whose href contains "/film/regiss", in page order
            // and without removing duplicates.
            Regex reg = new Regex("/film/regiss.*?>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            MatchCollection matches = reg.Matches(page);
            foreach (Match match in matches)
            {
                retVal.Add(System.Web.HttpUtility.HtmlDecode(match.Groups[1].Value.Trim()));
            }
            return retVal;
        }
        #endregion
        /// <summary>
        /// Shared by Get and Search for their fetches; null until Proxy is assigned.
        /// </summary>
        private WebProxy proxy = null;
        /// <summary>
        /// %QUERY% is replaced by Search; 50 results per page are requested and only the first page
        /// is parsed.
        /// </summary>
        public const string SEARCH_ADVANCED = @"http://cdon.se/film/advanced-search?title=%QUERY%&title-matchtype=1&genre-id=&actor=&actor-matchtype=1&format-id=&director=&director-matchtype=1&price-from=&price-to=&page-size=50&sort-order=81";
    }
}
