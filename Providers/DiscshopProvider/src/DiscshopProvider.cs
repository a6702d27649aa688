/*
 * Fetches film data from the Discshop web shop by scraping its HTML with regular expressions.
 * Search sends a title to the advanced-search page and returns the title and link of each hit. Get
 * takes one of those links to ParseMovie, which follows any redirect, downloads the film page and
 * fills a MovieInfo from labelled paragraphs. The private get helpers each read one field and
 * return an empty string or empty list when their pattern is absent. The optional Proxy is used
 * for every request the class makes.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;

namespace GardeTia
{
    public class DiscshopProvider : IMovieProviderExt
    {
        /// <summary>
        /// Query template for the advanced search. Search replaces %TITLE% with the encoded title;
        /// the other filters are fixed, including years from 1900 and prices 0 to 5000.
        /// </summary>
        public const string DISCSHOP_SEARCH = "http://www.discshop.se/advanced_search.php?title=%TITLE%&person_1=&condition_person=AND&person_2=&year1=1900&year2=&country=&keyword_1=&condition_key=AND&keyword_2=&price_1=0&price_2=5000&subtitles=&soundsystem_1=&soundsystem_2=&media_type=&distributor=&origin=&package=&action=search&type=movies";

        #region Members

        /// <summary>
        /// Null means requests are sent without setting a proxy of their own.
        /// </summary>
        private System.Net.WebProxy proxy = null;

        #endregion

        #region Properties

        /// <summary>
        /// WebProxy to use
        /// </summary>
        public System.Net.WebProxy Proxy
        {
            get { return proxy; }
            set { proxy = value; }
        }

        #endregion
        #region IProviderBase Properties

        public string Name
        {
            get { return "Discshop"; }
        }

        public string Language
        {
            get { return "Swedish"; }
        }

        public string Homepage
        {
            get { return "www.discshop.se"; }
        }

        public string Author
        {
            get { return "ralsalia"; }
        }

        /// <summary>
        /// Get the version of this provider
        /// </summary>
        public string Version
        {
            get
            {
                return this.GetType().Module.Assembly.FullName.Split(',')[1].Split('=')[1];
            }
        }

        #endregion

        #region IMovieProvider Properties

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

        #endregion

        #region IMovieProvider Methods

        public MovieInfo Get(string Url)
        {
            MovieInfo mt = new MovieInfo();
            mt.Link = Url;

            // The MovieInfo is passed by reference so ParseMovie can replace Link with the final
            // address after a redirect.
            if (ParseMovie(ref mt))
            {
                return mt;
            }
            else
                return null;
        }

        public List<MovieInfoSearchResult> Search(string Title)
        {
            List<MovieInfoSearchResult> res = new List<MovieInfoSearchResult>();
            // A null or empty title returns an empty list without making any request.
            if (string.IsNullOrEmpty(Title))
                return res;

            // Search movie database
            string url = DISCSHOP_SEARCH.Replace("%TITLE%", System.Web.HttpUtility.UrlEncode(System.Text.Encoding.Default.GetBytes(Title)));
            // The title is turned into bytes with Encoding.Default before URL-encoding, so
            // non-ASCII letters are sent as that encoding's bytes.
            string movies = Utility.GetPage(url, proxy);

            // Only anchors inside <h3> that point under /filmer/ count as hits. Group 1 is the
            // link and group 2 the anchor text, taken raw without HTML decoding.
            MatchCollection mc = Regex.Matches(movies, "<h3><a href=\"(http://www.discshop.se/filmer/.*?)\".*?>(.*?)</a>", RegexOptions.IgnoreCase);
 
            foreach (Match m in mc)
            {
                MovieInfoSearchResult result = new MovieInfoSearchResult();
                result.Title = m.Groups[2].Value;
                result.Link = m.Groups[1].Value;

                res.Add(result);
            }

            return res;
        }

        #endregion

        #region Private Methods

        private string makeTitleClean(string title)
        {
            // Strips fixed edition markers from the title, e.g. "Alien (2-disc)" becomes "Alien"
            // after Trim.
            string ret = title.Replace("(2-disc)", "");
            ret = ret.Replace("(Limiterad plåtlåda)", "");
            ret = ret.Replace("(Video on Demand)", "");
            return ret.Trim();
        }

        private bool ParseMovie(ref MovieInfo mt)
        {
            string url = mt.Link;

            #region Check for redirect
            // The address is requested once just to learn where it ends up. If the server
            // redirected, Link becomes the final address, and the response is closed before the
            // page itself is fetched.
            Uri requestUri = new Uri(url);
            System.Net.WebRequest request = System.Net.WebRequest.Create(url);
            if (proxy != null)
                request.Proxy = proxy;
            System.Net.WebResponse response = request.GetResponse();
            if (!requestUri.Equals(response.ResponseUri))
            {
                mt.Link = response.ResponseUri.OriginalString;
            }
            response.Close();
            #endregion

            // Download the page
            string page = Utility.GetPage(url, proxy);

            // Get movie title
            mt.Title = makeTitleClean(getTitle(page));
            // An empty original title falls back to the cleaned title, so OriginalTitle is filled
            // whenever a title was found.
            mt.OriginalTitle = getOriginalTitle(page);
            if (mt.OriginalTitle == string.Empty)
                mt.OriginalTitle = mt.Title;
            
            // Other info
            mt.Year = getYear(page);
            mt.Runtime = getRuntime(page);
            mt.Countries = getCountries(page);
            mt.Genres = getGenres(page);
            mt.Plot = getPlot(page);
            mt.CoverLinkFront = getCoverLinkFront(page);
            mt.Directors = getDirectors(page);
            mt.Actors = getActors(page);

            // Exceptions from the requests are not caught here, so they reach the caller of Get.
            return true;
        }

        private string getTitle(string page)
        {
            // The capture is greedy but '.' does not cross line breaks, so it ends at the last
            // </h1> on the same line.
            Match m = Regex.Match(page, "<h1>(.*)</h1>", RegexOptions.IgnoreCase);
            if (m.Success)
                return m.Groups[1].Value.Trim();
            else
                return string.Empty;
        }

        private string getOriginalTitle(string page)
        {
            Match m = Regex.Match(page, "<b>Orginal titel</b><br/>(.*?)</p>", RegexOptions.IgnoreCase);
            if (m.Success)
                return m.Groups[1].Value.Trim();
            else
                return string.Empty;
        }

        private string getYear(string page)
        {
            //<b>Premiärår</b><br/>2006</p>
            Match m = Regex.Match(page, "<b>Premiärår</b><br/>(\\d{4})</p>", RegexOptions.IgnoreCase);
            if (m.Success)
                return m.Groups[1].Value.Trim();
            else
                return string.Empty;
        }

        private string getRuntime(string page)
        {
            // Takes the text before the whitespace and "min", e.g. "<br/>112 min</p>" gives "112".
            Match m = Regex.Match(page, "<b>Speltid</b><br/>(.*?)\\smin</p>", RegexOptions.IgnoreCase);
            if (m.Success)
                return m.Groups[1].Value.Trim();
            else
                return string.Empty;
        }

        private List<string> getGenres(string page)
        {
            List<string> temp = new List<string>();
            // The list ends with "<br/></p>", so the capture leaves out the last separator.
            // "Drama<br/>Komedi<br/></p>" gives "Drama<br/>Komedi", which splits into "Drama" and
            // "Komedi". A label followed directly by </p> does not match, leaving the list empty.
            Match m = Regex.Match(page, "<p><b>Genre</b><br/>(.*?)<br/></p>", RegexOptions.IgnoreCase);
            if (m.Success)
            {
                string data = m.Groups[1].Value.Replace("<br/>", "|");
                foreach (string s in data.Split('|'))
                {
                    temp.Add(s.Trim());
                }
            }
            return temp;
        }

        private List<string> getDirectors(string page)
        {
            List<string> temp = new List<string>();
            Match m = Regex.Match(page, "<p><b>Regi</b><br/>(.*?)<br/></p>", RegexOptions.IgnoreCase);
            if (m.Success)
            {
                string data = m.Groups[1].Value.Replace("<br/>", "|");
                foreach (string s in data.Split('|'))
                {
                    // Keeps only entries that contain a link, taking the text between the first
                    // tag's closing bracket and </a>. Entries that are plain text are skipped.
                    Match m1 = Regex.Match(s, "<.*?>(.*?)</a>", RegexOptions.IgnoreCase);
                    if (m1.Success)
                        temp.Add(m1.Groups[1].Value.Trim());
                }
            }
            return temp;
        }

        private List<string> getActors(string page)
        {
            List<string> temp = new List<string>();
            Match m = Regex.Match(page, "<p><b>Skådespelare</b><br/>(.*?)<br/></p>", RegexOptions.IgnoreCase);
            if (m.Success)
            {
                string data = m.Groups[1].Value.Replace("<br/>", "|");
                foreach (string s in data.Split('|'))
                {
                    // Same link extraction as for directors, so unlinked actor names are left out.
                    Match m1 = Regex.Match(s, "<.*?>(.*?)</a>", RegexOptions.IgnoreCase);
                    if (m1.Success)
                        temp.Add(m1.Groups[1].Value.Trim());
                }
            }
            return temp;
        }

        private List<string> getCountries(string page)
        {
            List<string> temp = new List<string>();
            // Countries are plain text like genres, so each piece is only trimmed.
            Match m = Regex.Match(page, "<p><b>Produktionsland</b><br/>(.*?)<br/></p>", RegexOptions.IgnoreCase);
            if (m.Success)
            {
                string data = m.Groups[1].Value.Replace("<br/>", "|");
                foreach (string s in data.Split('|'))
                {
                    temp.Add(s.Trim());
                }
            }
            return temp;
        }

        private string GetDescription(string text)
        {
            // [^\x00] matches any character, including line breaks, so the lazy capture runs from
            // the first <br/> to the first </div> even across lines.
            Regex desc_regex = new Regex("<br/>([^\\x00]*?)</div>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match desc_match = desc_regex.Match(text);
            if (desc_match.Success)
            {
                return desc_match.Groups[1].Value.Trim();
            }
            else
            {
                return string.Empty;
            }
        }

        private string getPlot(string page)
        {
            // The CRLF pairs are removed first because '.' does not cross line breaks and the
            // description block spans several lines. Lone '\n' or '\r' characters would still stop
            // the match.
            Match m = Regex.Match(page.Replace("\r\n",""), "<div class=\"desc desc_long\">(.*?)</div>", RegexOptions.IgnoreCase);
            if (m.Success)
            {
                string ret = m.Groups[1].Value.Trim();
                // Only this fixed set of tags, in these exact cases, is removed. Other markup such
                // as <br/> or </li> stays in the plot text.
                ret = ret.Replace("<b>", "");
                ret = ret.Replace("<B>", "");
                ret = ret.Replace("</b>", "");
                ret = ret.Replace("</B>", "");
                ret = ret.Replace("<i>", "");
                ret = ret.Replace("<I>", "");
                ret = ret.Replace("</i>", "");
                ret = ret.Replace("</I>", "");
                ret = ret.Replace("<li>", "");
                ret = ret.Replace("<LI>", "");
                ret = ret.Replace("<p>", "");
                ret = ret.Replace("</p>", "");
                
                return ret;
            }
            else
            {
                return string.Empty;
            }
        }

        private string getCoverLinkFront(string page)
        {
            // The first /img/front_large/ path after the img div is made absolute with the site
            // host. Because '.' does not cross line breaks, the path must be on the same line as
            // the div.
            Match m = Regex.Match(page, "<div class=\"img\".*?(/img/front_large/.*?)\"", RegexOptions.IgnoreCase);
            if (m.Success)
                return "http://www.discshop.se" + m.Groups[1].Value.Trim();
            else
                return string.Empty;
        }
        #endregion
    }
}
