/*
 * Fetches movie details from IMDb pages and turns them into MovieInfo objects by matching regular
 * expressions against raw HTML. Search sends a title query, then either reads the popular and
 * exact-match result tables or, when the site answers with a title page directly, builds a single
 * result from that page's canonical link. Get downloads a title page and hands it to ParsePage,
 * which calls one private extractor per field on the same page string; most extractors return an
 * empty string or empty list when their pattern does not match. The proxy is the only shared
 * state, and every download, including the extra cover page fetched by getCoverLink, goes through
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Net;

namespace GardeTia
{
    public class IMDBProvider : IMovieProviderExt
    {
        /// <summary>
        /// Stays null until Proxy is set; it is handed unchanged to Utility.GetPage on every
        /// request this class makes.
        /// </summary>
        WebProxy proxy;

        public WebProxy Proxy
        {
            get
            {
                return this.proxy;
            }
            set
            {
                this.proxy = value;
            }
        }

        public string Name
        {
            get { return "IMDB"; }
        }

        public string Language
        {
            get { return "English"; }
        }

        public string Homepage
        {
            get { return "www.imdb.com"; }
        }

        public string Author
        {
            get { return "jdoe"; }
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

        public bool SupportsRating
        {
            get
            {
                return true;
            }
        }

        public bool SupportsCastAndDirector
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// A null or empty URL yields null rather than an empty MovieInfo; otherwise both IMDBLink
        /// and Link keep the URL exactly as passed in.
        /// </summary>
        public MovieInfo Get(string Url)
        {
            if (String.IsNullOrEmpty(Url))
                return null;

            string page = Utility.GetPage(Url, this.proxy);

            MovieInfo result = ParsePage(page);
            result.IMDBLink = Url;
            result.Link = Url;

            return result;
        }

        public List<MovieInfoSearchResult> Search(string Title)
        {
            List<MovieInfoSearchResult> result = new List<MovieInfoSearchResult>();
            if (String.IsNullOrEmpty(Title))
                return result;

            // The title is turned into bytes with the system default code page before URL
            // encoding, so non-ASCII characters are sent in that encoding rather than UTF-8.
            string url = "http://www.imdb.com/find?s=tt&q=" + HttpUtility.UrlEncode(Encoding.Default.GetBytes(Title)) + "&x=0&y=0";
            string page = Utility.GetPage(url, this.proxy);

            // This meta title marks a search-result page; any other response is treated as a
            // possible direct title page.
            if (Regex.IsMatch(page, "<meta name=\"title\" content=\"IMDb Title Search\"", RegexOptions.IgnoreCase))
            {
                result.AddRange(parseSearch(page));
            }
            else // If not search page, maybe we got a movie page
            {
                // The group stops before the trailing slash, so a Link built here has no trailing
                // slash, while links from parseSearch keep theirs.
                Regex rg = new Regex("<link rel=\"canonical\" href=\"http://www.imdb.com(/title/tt\\d{7})/", RegexOptions.IgnoreCase);
                Match m = rg.Match(page);

                if (m.Success)
                {
                    MovieInfoSearchResult res = new MovieInfoSearchResult();
                    res.Link = "http://www.imdb.com" + m.Groups[1].Value.Trim();

                    // The title is taken only when it is followed by a four-digit year, e.g.
                    // "<title>Alien (1979)</title>" gives "Alien"; if this fails, the result is
                    // still added with only Link set.
                    rg = new Regex("<title>(.*?)\\s\\(\\d{4}\\)</title>", RegexOptions.IgnoreCase);
                    m = rg.Match(page);
                    if (m.Success)
                        res.Title = m.Groups[1].Value.Trim();

                    result.Add(res);
                }
            }

            return result;
        }

        private List<MovieInfoSearchResult> parseSearch(string page)
        {
            // The popular table is read before the exact-match table, so popular entries come
            // first and a title that appears in both keeps its popular position.
            List<MovieInfoSearchResult> result = new List<MovieInfoSearchResult>();

            // Try to parse page for Popular Titles
            Regex rg = new Regex("popular titles.*?<table>(.*?)</table>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = rg.Match(page);
            if (m.Success)
            {
                // Group 1 is the title path with trailing slash, group 2 the link text used as the
                // title (not HTML-decoded), and group 3 the text after the link up to the next
                // tag, which is checked for "(VG)" to drop those entries.
                rg = new Regex("<br><a href=\"(/title/tt\\d{7}/)\".*?>(.*?)</a>(.*?)<", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                MatchCollection mc = rg.Matches(m.Groups[1].Value);
                foreach (Match m1 in mc)
                {
                    if (!m1.Groups[3].Value.Contains("(VG)"))
                    {
                        // Check for duplicates
                        if (!result.Select(x => x.Link).Contains("http://www.imdb.com" + m1.Groups[1].Value))
                        {
                            MovieInfoSearchResult res = new MovieInfoSearchResult();
                            res.Link = "http://www.imdb.com" + m1.Groups[1].Value;
                            res.Title = m1.Groups[2].Value;
                            result.Add(res);
                        }
                    }
                }
            }

            // The exact-match table uses the same entry pattern and appends to the same list, so
            // the duplicate check covers entries from both tables.
            rg = new Regex("titles \\(exact matches.*?<table>(.*?)</table>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            m = rg.Match(page);
            if (m.Success)
            {
                rg = new Regex("<br><a href=\"(/title/tt\\d{7}/)\".*?>(.*?)</a>(.*?)<", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                MatchCollection mc = rg.Matches(m.Groups[1].Value);
                foreach (Match m1 in mc)
                {
                    if (!m1.Groups[3].Value.Contains("(VG)"))
                    {
                        // Check for duplicates
                        if (!result.Select(x => x.Link).Contains("http://www.imdb.com" + m1.Groups[1].Value))
                        {
                            MovieInfoSearchResult res = new MovieInfoSearchResult();
                            res.Link = "http://www.imdb.com" + m1.Groups[1].Value;
                            res.Title = m1.Groups[2].Value;
                            result.Add(res);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Title must be set before getOriginalTitle, which falls back to it. getCoverLink makes a
        /// second network request. Because the method is public, an already downloaded page can be
        /// parsed without Get.
        /// </summary>
        public MovieInfo ParsePage(string page)
        {
            MovieInfo result = new MovieInfo();
            result.Title = getTitle(page);
            result.OriginalTitle = this.getOriginalTitle(page, result.Title);
            result.Runtime = this.getRunTime(page);
            result.Year = this.getYear(page);
            result.Rating = this.getRating(page);
            result.Plot = this.getPlot(page);
            result.CoverLinkFront = this.getCoverLink(page);
            result.Genres = this.getGenres(page);
            result.Actors = this.getActors(page);
            result.Directors = this.getDirectors(page);
            result.Countries = this.getCountries(page);
            result.Certification = this.getCertification(page);

            return result;
        }

        private string getTitle(string page)
        {
            // Captures the text before " (" when a year, "Video" plus a year, or "TV Series"
            // follows, e.g. "<title>IMDb - Heat (1995)" captures "IMDb - Heat", which after
            // decoding, quote trimming and prefix removal becomes "Heat".
            Regex rg = new Regex("<title>(.*?)\\s\\((?:\\d{4}|Video\\s\\d{4}|TV Series)", RegexOptions.IgnoreCase);
            Match m = rg.Match(page);
            if (m.Success)
            {
                string title = HttpUtility.HtmlDecode(m.Groups[1].Value.Trim());
                return title.Trim('"').Replace("IMDb - ", "");
            }

            return String.Empty;
        }

        private string getOriginalTitle(string page, string title)
        {
            Regex rg = new Regex("<span class=\"title-extra\">(.*?)<i>\\(original title\\)</i>", RegexOptions.IgnoreCase);
            // Newlines are removed first because '.' does not match them; the other extractors
            // that call Replace("\n", "") do this for the same reason.
            Match m = rg.Match(page.Replace("\n", ""));
            if (m.Success)
            {
                return HttpUtility.HtmlDecode(m.Groups[1].Value.Trim());
            }

            return title;
        }

        private string getRunTime(string page)
        {
            // Takes the first "N min" anywhere on the page, with one to three digits, so "117 min"
            // yields "117" as a string of digits.
            Regex rg = new Regex("(\\d{1,3})\\smin", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = rg.Match(page);
            if (m.Success)
            {
                return m.Groups[1].Value;
            }

            return String.Empty;
        }

        private string getCoverLink(string page)
        {
            // Works in two steps: it finds the media page linked after the img_primary marker,
            // downloads that page, then takes the first image URL that contains "sy" followed by a
            // digit and ends in "_.jpg". A miss at either step gives an empty string.
            Regex rg = new Regex("img_primary.*?href=\"(/media/rm\\d+/tt\\d{7})", RegexOptions.IgnoreCase);
            Match m = rg.Match(page.Replace("\n", ""));
            if (m.Success)
            {
                string coverpage = Utility.GetPage("http://www.imdb.com" + m.Groups[1].Value, this.proxy);
                Regex rg2 = new Regex("src=\"(http://ia.media.imdb.com/images/.*sy\\d.*?_.jpg)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                Match m2 = rg2.Match(coverpage);

                if (m2.Success)
                {
                    return m2.Groups[1].Value;
                }
            }

            return String.Empty;
        }

        private string getYear(string page)
        {
            // Only one group is filled: group 1 for a plain year, group 2 for "Video" plus a year.
            // A title marked only "TV Series" matches neither branch, so the year comes back
            // empty.
            Regex rg = new Regex("<title>.*?\\s\\((?:(\\d{4})|Video\\s(\\d{4}))", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = rg.Match(page);
            if (m.Success)
            {
                if (m.Groups[1].Value != String.Empty)
                    return m.Groups[1].Value;
                else if (m.Groups[2].Value != String.Empty)
                    return m.Groups[2].Value;
            }

            return String.Empty;
        }

        private string getPlot(string page)
        {
            // This match is case-sensitive. Links starting with "<a class" are cut out of the
            // paragraph, then the text is decoded, trimmed, and a trailing pipe and a "» | »"
            // remnant are removed.
            Match match = Regex.Match(page.Replace("\n", ""), "<p itemprop=\"description\">(.*?)</p>");
            if (match.Success)
            {
                string plot = Regex.Replace(match.Groups[1].Value, "<a class.*?</a>", "");
                return HttpUtility.HtmlDecode(plot).Trim().TrimEnd('|').Replace("» | \u00A0»", "").TrimEnd();
            }

            return String.Empty;
        }

        private string getRating(string page)
        {
            // Returns the raw span text, e.g. "7.8", without parsing it as a number; the pattern
            // is case-sensitive.
            Match match = Regex.Match(page, "itemprop=\"ratingValue\">(.*?)</span>");

            if (match.Success)
            {
                return match.Groups[1].Value;
            }

            return String.Empty;
        }

        private List<string> getCountries(string page)
        {
            List<string> result = new List<string>();

            // Limits the search to the text between "Country:" and the first following </div>,
            // then collects the text of every country link inside it.
            Regex rg = new Regex("Country:(.*?)</div>", RegexOptions.IgnoreCase);
            Match m = rg.Match(page.Replace("\n", ""));
            if (m.Success)
            {
                rg = new Regex("/country/.*?>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                MatchCollection mc = rg.Matches(m.Groups[1].Value);
                foreach (Match m1 in mc)
                {
                    result.Add(HttpUtility.HtmlDecode(m1.Groups[1].Value));
                }
            }

            return result;
        }

        private List<string> getGenres(string page)
        {
            // Scans the whole page, so every genre link anywhere counts, and repeated genres are
            // kept in page order.
            Regex rg = new Regex("/genre/.*?\">(.*?)</a>", RegexOptions.IgnoreCase);
            MatchCollection mc = rg.Matches(page);

            List<string> result = new List<string>();
            foreach (Match m in mc)
            {
                result.Add(HttpUtility.HtmlDecode(m.Groups[1].Value.Trim()));
            }

            return result;
        }

        private List<string> getActors(string page)
        {
            // Matches only cast cells that hold a single name link surrounded by whitespace; names
            // are returned in page order, and duplicates are not removed.
            Regex rg = new Regex("<td class=\"name\">\\s+<a\\s+href=\"/name/nm\\d{7}/\">(.*?)</a>\\s+</td>", RegexOptions.IgnoreCase);
            MatchCollection mc = rg.Matches(page.Replace("\n", ""));

            List<string> result = new List<string>();

            foreach (Match m in mc)
            {
                result.Add(HttpUtility.HtmlDecode(m.Groups[1].Value.Trim()));
            }

            return result;
        }


        private List<string> getDirectors(string page)
        {

            // Collects the text of every anchor carrying itemprop="director", in page order.
            Regex rg = new Regex("<a.*?itemprop=\"director\">(.*?)</a>", RegexOptions.IgnoreCase);
            MatchCollection mc = rg.Matches(page.Replace("\n", ""));

            List<string> result = new List<string>();

            foreach (Match m in mc)
            {
                result.Add(HttpUtility.HtmlDecode(m.Groups[1].Value.Trim()));
            }

            return result;
        }

        private string getCertification(string page)
        {
            // Newlines are kept here, so the image tag and the word "certificates" must be on the
            // same line; the alt text of the first image tag on such a line is returned as is.
            Match match = Regex.Match(page, "<img.*?alt=\"(.*?)\".*?certificates");
            if (match.Success)
            {
                return match.Groups[1].Value;
            }

            return String.Empty;
        }
    }
}
