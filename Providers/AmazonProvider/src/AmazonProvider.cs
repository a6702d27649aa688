/*
 * Scrapes DVD details from Amazon pages over HTTP, with every fetch going through the optional
 * Proxy. Search fills the query template with the title, fetches the results page and pulls title
 * and link pairs out with a regex. Get fetches one product page, and ParseMovie runs several regex
 * helpers over its HTML to fill a MovieInfo. getCoverLink makes a second request, to the
 * enlarged-image page. A helper whose pattern finds nothing returns an empty string or an empty
 * list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Net;

namespace GardeTia
{
    public class AmazonProvider : IMovieProviderExt
    {
        /// <summary>
        /// Search replaces the %QUERY% placeholder with the URL-encoded title and leaves every
        /// other search field empty.
        /// </summary>
        public const string SEARCH_ADVANCED = "http://www.amazon.com/gp/search/ref=sr_adv_d/?search-alias=dvd&unfiltered=1&field-keywords=&field-title=%QUERY%&field-actor=&field-director=&field-price=&field-mpaa=&node=&field-original=&field-subtitled=&field-picture-format=&field-audio-type=&field-dvd-region=&field-dvd-supplements=&sort=relevancerank&Adv-Srch-DVD-Submit.x=31&Adv-Srch-DVD-Submit.y=14";

        /// <summary>
        /// Passed to every page fetch, including the second cover-image request, so it should be
        /// set before Search or Get is called.
        /// </summary>
        private WebProxy proxy;

        #region IMovieProviderExt
        public WebProxy Proxy
        {
            get { return proxy; }
            set { proxy = value; }
        }
        #endregion

        #region IMovieProvider Member
        public string Name
        {
            get
            {
                return "Amazon";
            }
        }
        public string Language
        {
            get
            {
                return "English";
            }
        }
        public string Homepage
        {
            get
            {
                return "www.amazon.com";
            }
        }
        public string Author
        {
            get
            {
                return "ralsalia";
            }
        }
        public string Version
        {
            get
            {
                return GetType().Module.Assembly.FullName.Split(',')[1].Split('=')[1];
            }
        }
        public bool SupportsCover
        {
            get
            {
                return true;
            }
        }
        public bool SupportsPlot
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// The parser fills no rating, cast or director, which is why these two flags are false.
        /// </summary>
        public bool SupportsRating
        {
            get
            {
                return false;
            }
        }
        public bool SupportsCastAndDirector
        {
            get
            {
                return false;
            }
        }
        public MovieInfo Get(string Url)
        {
            // A null or empty URL returns null without fetching anything.
            if (String.IsNullOrEmpty(Url))
            {
                return null;
            }
            string page = Utility.GetPage(Url, proxy);
 
            return ParseMovie(page);
        }
        public List<MovieInfoSearchResult> Search(string Title)
        {
            List<MovieInfoSearchResult> searchResult = new List<MovieInfoSearchResult>();
            if (String.IsNullOrEmpty(Title))
            {
                return searchResult;
            }

            // The title is turned into bytes with Encoding.Default, the system ANSI code page,
            // before URL encoding, so non-ASCII characters are escaped in that code page rather
            // than in UTF-8.
            string searchurl = SEARCH_ADVANCED.Replace("%QUERY%",
                System.Web.HttpUtility.UrlEncode(System.Text.Encoding.Default.GetBytes(Title)));
            string page = Utility.GetPage(searchurl, proxy);

            // Group 1 is the product link, limited to the site's own host, and group 2 is the link
            // text. No Singleline option is set, so the title div and its anchor must sit on one
            // line.
            Regex r = new Regex("<div class=\"productTitle\">.*?<a href=\"(http://www.amazon.com/.*?)\">(.*?)</a>.*?</div>",
              RegexOptions.IgnoreCase | RegexOptions.Multiline);

            MatchCollection mc = r.Matches(page);

            foreach (Match m in mc)
            {
                MovieInfoSearchResult s = new MovieInfoSearchResult();
                s.Title = m.Groups[2].Value.Trim();
                s.Link = m.Groups[1].Value;
                searchResult.Add(s);
            }
            return searchResult;
        }

        #endregion

        #region Helpers
        private MovieInfo ParseMovie(string page)
        {
            MovieInfo movie = new MovieInfo();

            // parse the titel over the page
            movie.Title = getTitle(page);

            // parse the coverlink over the page
            movie.CoverLinkFront = getCoverLink(page);

            // parse the plot over the page
            movie.Plot = getPlot(page);

            // parse the runtime over the page
            movie.Runtime = getRunTime(page);

            // parse the genre over the page
            movie.Genres = getGenre(page);

            // The page offers no separate original title, so the display title is reused.
            movie.OriginalTitle = movie.Title;
            movie.Year = getYear(page);
            
            return movie;
        }
        private string getTitle(string page)
        {
            Regex r = new Regex("<span id=\"btAsinTitle\">(.*?)</span>", RegexOptions.IgnoreCase | RegexOptions.Multiline);

            Match m = r.Match(page);

            if (m.Success)
            {
                // The greedy pattern removes everything from the first '(' to the last ')', so
                // "Heat (1995) (Special Edition)" becomes "Heat". getYear reads the same span on
                // its own, so the year is not lost here.
                r = new Regex("\\(.*\\)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                string ret = r.Replace(m.Groups[1].Value, "");
                return ret.Trim();
            }

            return String.Empty;
        }
        private string getCoverLink(string page)
        {
            // Group 1 is the href that follows the image caption marker on the same line. That
            // page is fetched to find the full-size image.
            Regex r = new Regex("prodImageCaption.*<a href=\"(.*)?\\\" target", RegexOptions.IgnoreCase | RegexOptions.Multiline);

            Match m = r.Match(page);

            if (m.Success)
            {
                string url = m.Groups[1].Value.Trim();

                string enlargedPage = Utility.GetPage(url, proxy);

                r = new Regex("img src=\"http://(.*)?\"\\sid=\"prodImage\"", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                Match m2 = r.Match(enlargedPage);

                if (m2.Success)
                {
                    return "http://" + m2.Groups[1].Value.Trim();
                }
            }
            return String.Empty;
        }
        private string getPlot(string page)
        {
            // Newlines are removed because '.' does not cross them, which lets a description that
            // spans several lines still match. The lazy group then stops at the first </div>.
            string pp = page.Replace("\n", "");

            Regex r = new Regex("Product Description</b><br />(.*?)</div>", RegexOptions.IgnoreCase | RegexOptions.Multiline);

            Match m = r.Match(pp);

            if (m.Success)
            {
                // Entities such as &amp; are decoded, but any tags inside the description stay in
                // the text.
                return System.Web.HttpUtility.HtmlDecode(m.Groups[1].Value.Trim());
            }

            return String.Empty;
        }
        private string getRunTime(string page)
        {
            // Captures from the first digit up to " minutes", so "Run Time:</b> 170 minutes" gives
            // "170", returned as a string.
            Regex r = new Regex("Run Time:</b>\\s(\\d.*?)\\sminutes", RegexOptions.IgnoreCase | RegexOptions.Multiline);

            Match m = r.Match(page);

            if (m.Success)
            {
                return m.Groups[1].Value;
            }

            return String.Empty;
        }
        private string getYear(string page)
        {
            Regex r = new Regex("<span id=\"btAsinTitle\">(.*?)</span>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = r.Match(page);

            if (m.Success)
            {
                // Only exactly four digits inside parentheses count, so "Heat (1995)" gives "1995"
                // and "(Special Edition)" gives nothing.
                r = new Regex("\\((\\d{4})\\)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                m = r.Match(m.Groups[1].Value);
                if (m.Success)
                {
                    return m.Groups[1].Value;
                }
            }

            return String.Empty;
        }
        private List<string> getGenre(string page)
        {
            List<string> ret = new List<string>();
            // The greedy group takes everything between the genre label and the last "Rating:" on
            // that line.
            Regex r = new Regex("Genre:&nbsp;(\\w.*)Rating:", RegexOptions.IgnoreCase | RegexOptions.Multiline);

            Match m = r.Match(page);

            if (m.Success)
            {
                string[] genres = m.Groups[1].Value.Split('/');
                // A fixed en-US culture, without user overrides, keeps title-casing the same on
                // every machine.
                TextInfo textInfo = new CultureInfo("en-US", false).TextInfo;
                foreach (string genre in genres)
                {
                    // The text is lowered first because ToTitleCase leaves all-caps words
                    // unchanged, so "ACTION / drama" becomes "Action" and "Drama".
                    ret.Add(textInfo.ToTitleCase(genre.Trim().ToLower()));
                }
            }
            return ret;
        }

        #endregion
    }
}
