/*
 * Reads German DVD data from amazon.de. Search fills a search URL with the encoded title,
 * downloads the result page and turns each product-title link into a search result. Get downloads
 * one product page and hands it to ParseMovie, which fills a MovieInfo by running one regular
 * expression per field over the page text; a field whose pattern does not match is left empty. The
 * cover is the only field that needs a second download: the image-caption link leads to a page
 * whose prodImage tag holds the picture address. Every download passes the instance's Proxy to
 * Utility.GetPage, so Proxy must be set before Search or Get.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using System.Globalization;


namespace GardeTia
{
    /// <summary>
    /// Supports reading data from amazon.de. Specialized on movies.
    /// </summary>
    public class AmazonDEProvider : IMovieProviderExt
    {
        /// <summary>
        /// Search replaces %QUERY% with the URL-encoded title; the encoded search-alias parameter
        /// keeps results to the dvd category.
        /// </summary>
        public const string SEARCH_ADVANCED = "http://www.amazon.de/s/ref=nb_ss_w?__mk_de_DE=%C5M%C5Z%D5%D1&url=search-alias%3Ddvd&field-keywords=%QUERY%";

        /// <summary>
        /// Every download in this class is made with this value, including the second download for
        /// the cover.
        /// </summary>
        private WebProxy proxy = null; 
        public WebProxy Proxy
        {
            get { return proxy; }
            set { proxy = value; }
        }
        #region IMovieProvider Members

        public string Name
        {
            get { return "AmazonDE"; }
        }

        public string Language
        {
            get { return "German"; }
        }

        public string Homepage
        {
            get { return "www.amazon.de"; }
        }

        public string Author
        {
            get { return "mfischer"; }
        }

        public string Version
        {
            // Takes the second comma-separated part of the assembly's full name, which for a
            // standard full name is the Version=... entry, and returns the text after its '='.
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
            // ParseMovie sets no rating, so this reports false.
            get { return false; }
        }

        public bool SupportsCastAndDirector
        {
            // ParseMovie reads no actors or directors, so this reports false.
            get { return false; }
        }

        /// <summary>
        /// Gets the movie info by URL.
        /// </summary>
        /// <param name="Url">The URL.</param>
        public MovieInfo Get(string Url)
        {
            // A null or empty URL gives null without any download, so callers must expect null.
            if (string.IsNullOrEmpty(Url))
            {
                return null;
            }
            string page = Utility.GetPage(Url, proxy);
            return ParseMovie(page);
        }

        /// <summary>
        /// Seaches the specified title.
        /// </summary>
        /// <param name="Title">The title.</param>
        public List<MovieInfoSearchResult> Search(string Title)
        {
            List<MovieInfoSearchResult> list = new List<MovieInfoSearchResult>();
            if (string.IsNullOrEmpty(Title))
            {
                return list;
            }
            // The title is turned into bytes of the system's default code page before encoding, so
            // a letter such as an umlaut becomes that code page's escaped bytes rather than UTF-8.
            string url = SEARCH_ADVANCED.Replace("%QUERY%", HttpUtility.UrlEncode(Encoding.Default.GetBytes(Title)));
            string page = Utility.GetPage(url, proxy).Replace("\r\n", Environment.NewLine);
            // Without RegexOptions.Singleline, '.' does not cross a line break, so the div, the
            // link and its closing tag must share one line; Multiline changes nothing here because
            // the pattern has no ^ or $. Group 1 is the link, group 2 the link text.
            Regex regex = new Regex("<div class=\"productTitle\">.*?<a href=\"(http://www.amazon.de/.*?)\">(.*?)</a>.*?</div>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            MatchCollection matches = regex.Matches(page);
            foreach (Match match in matches)
            {
                MovieInfoSearchResult r = new MovieInfoSearchResult();
                r.Title = match.Groups[2].Value.Trim();
                r.Link = match.Groups[1].Value;
                list.Add(r);
            }
            return list;
        }
        #endregion

        #region Parse methods
        /// <summary>
        /// Parses the movie.
        /// </summary>
        /// <param name="page">The page.</param>
        private MovieInfo ParseMovie(string page)
        {
            MovieInfo movie = new MovieInfo();
            movie.Title = getTitle(page);
            movie.CoverLinkFront = getCoverLink(page);
            movie.Plot = getPlot(page);
            movie.Runtime = getRunTime(page);
            // No separate original title is read, so the German title is copied.
            movie.OriginalTitle = movie.Title;
            movie.Year = getYear(page);
            movie.Genres = getGenre(page);
            return movie;
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <param name="page">The page.</param>
        private string getTitle(string page)
        {
            Regex regex = new Regex("<span id=\"btAsinTitle\" >(.*?)</span>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match mat = regex.Match(page);

            if (mat.Success)
            {
                // The greedy pattern removes everything from the first '(' to the last ')': "Film
                // (2005)" becomes "Film", but "A (x) B (y)" becomes "A".
                regex = new Regex("\\(.*\\)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                string tmp = regex.Replace(mat.Groups[1].Value, "");
                return tmp.Trim();
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the cover link.
        /// </summary>
        /// <param name="page">The page.</param>
        private string getCoverLink(string page)
        {
            // The greedy '.*' takes the last quote-then-" target" that follows prodImageCaption on
            // the same line, so a later link on that line would win over the caption's own.
            Regex regex = new Regex("prodImageCaption.*<a href=\"(.*)?\\\" target", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match mat = regex.Match(page);
            if (mat.Success)
            {
                string newUrl = mat.Groups[1].Value.Trim();
                // The second download happens only when the caption link is found; its result is
                // searched for the prodImage tag.
                string tmpPage = Utility.GetPage(newUrl, proxy);
                Regex subregex = new Regex("img src=\"http://(.*)?\"\\sid=\"prodImage\"", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                Match submat = subregex.Match(tmpPage);
                if (submat.Success)
                {
                    return "http://" + submat.Groups[1].Value.Trim();
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the plot.
        /// </summary>
        /// <param name="page">The page.</param>
        private string getPlot(string page)
        {
            // Removing '\n' lets the heading and the plot sit on one line for '.', which does not
            // match '\n'; any '\r' left behind is matched by '.'.
            string tmpPage = page.Replace("\n", "");
            Regex regex = new Regex("Aus der Amazon.de-Redaktion.*?<br />(.*?)<br />", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match mat = regex.Match(tmpPage);
            if (mat.Success)
            {
                // HtmlDecode turns entities such as &auml; into their characters.
                return HttpUtility.HtmlDecode(mat.Groups[1].Value.Trim());
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the run time.
        /// </summary>
        /// <param name="page">The page.</param>
        private string getRunTime(string page)
        {
            // Case-insensitive, so "Minuten" matches; the lazy group stops at the first single
            // whitespace before "minuten": "Spieldauer:</b> 105 Minuten" gives "105".
            Regex regex = new Regex("Spieldauer:</b>\\s(\\d.*?)\\sminuten", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match mat = regex.Match(page);
            if (mat.Success)
            {
                return mat.Groups[1].Value;
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the year.
        /// </summary>
        /// <param name="page">The page.</param>
        private string getYear(string page)
        {
            // Takes the first run of four digits after the label on the same line, even if other
            // text comes between.
            Regex regex = new Regex("Produktionsjahr:.*?(\\d{4})", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match mat = regex.Match(page);
            if (mat.Success)
            {
                return mat.Groups[1].Value;
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the genres.
        /// </summary>
        /// <param name="page">The page.</param>
        private List<string> getGenre(string page)
        {
            List<string> list = new List<string>();
            // Greedy, so the group runs from the first word character after "Genre:&nbsp;" to the
            // last "Rating:" on that line.
            Regex regex = new Regex("Genre:&nbsp;(\\w.*)Rating:", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match mat = regex.Match(page);
            if (mat.Success)
            {
                string v = mat.Groups[1].Value;
                string[] parts = v.Split('/');
                // A fixed en-US culture without user overrides keeps the casing the same on every
                // machine: "DRAMA / komödie" splits into "DRAMA " and " komödie" and becomes
                // "Drama" and "Komödie".
                TextInfo ti = new CultureInfo("en-US", false).TextInfo;
                foreach (string p in parts)
                {
                    list.Add(ti.ToTitleCase(p.Trim().ToLower()));
                }
            }
            return list;
        }
        #endregion
    }
}
