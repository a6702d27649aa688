/*
 * Looks up movie cover art on posters.motechnet.com by scraping HTML pages with regular
 * expressions. Search fills the SEARCH template with the encoded title, fetches the results page
 * and turns each matching title link into a search result. Get fetches one of those links, and
 * ParseMovie pulls the cover URL, title and year from it, leaving an empty string for any field it
 * cannot find. Both calls pass the proxy field to Utility.GetPage, so Proxy must be set before
 * either call for it to take effect.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;


namespace GardeTia
{
    public class MoTechPostersProvider : IMovieProviderExt
    {
        public WebProxy Proxy
        {
            get { return proxy; }
            set { proxy = value; }
        }

        public string Name
        {
            get { return "MoTechPosters"; }
        }

        public string Language
        {
            get { return ""; }
        }

        public string Homepage
        {
            get { return "posters.motechnet.com"; }
        }

        public string Author
        {
            get { return "provider author"; }
        }

        public string Version
        {
            get
            {

                // Takes the second comma-separated part of the assembly's full name, which has the
                // form " Version=a.b.c.d", and returns what follows the '='.
                return GetType().Module.Assembly.FullName.Split(new char[] { ',' })[1].Split(new char[] { '=' })[1];
            }
        }
        public bool SupportsCover
        {
            get { return true; }
        }
        public bool SupportsPlot
        {
            get { return false; }
        }
        public bool SupportsRating
        {
            get { return false; }
        }
        public bool SupportsCastAndDirector
        {
            get { return false; }
        }


        /// <summary>
        /// The %QUERY% token is the only part replaced at run time; Search swaps it for the
        /// URL-encoded title.
        /// </summary>
        public const string SEARCH = "http://www.google.com/custom?domains=posters.motechnet.com&q=%QUERY%&sitesearch=posters.motechnet.com&client=pub-XXXXXXXXXXXXXXXX&forid=1&ie=ISO-8859-1&oe=ISO-8859-1&cof=GALT%3A%23CCCCCC%3BGL%3A1%3BDIV%3A%23333333%3BVLC%3AEEEEEE%3BAH%3Acenter%3BBGC%3A333333%3BLBGC%3A444455%3BALC%3AFFFFFF%3BLC%3AFFFFFF%3BT%3A999999%3BGFNT%3ADDDDDD%3BGIMP%3ADDDDDD%3BLH%3A45%3BLW%3A550%3BL%3Ahttp%3A%2F%2Fposters.motechnet.com%2Fimages%2Fmotechpostersgooglebanner.png%3BS%3Ahttp%3A%2F%2Fposters.motechnet.com%3BFORID%3A1&hl=en";



        #region internal members
        private WebProxy proxy = null;
        #endregion

        #region internal methods
        public MovieInfo Get(string Url)
        {
            // A null or empty link yields null rather than an empty MovieInfo.
            if (String.IsNullOrEmpty(Url))
                return null;

            string page = Utility.GetPage(Url, proxy);

            return ParseMovie(page);
        }


        public List<MovieInfoSearchResult> Search(string Title)
        {
            List<MovieInfoSearchResult> results = new List<MovieInfoSearchResult>();

            if (String.IsNullOrEmpty(Title))
                return results;

            // The title becomes bytes in the system's default code page before URL-encoding, so
            // each non-ASCII character becomes percent-escapes of those bytes.
            string url = SEARCH.Replace("%QUERY%", System.Web.HttpUtility.UrlEncode(Encoding.Default.GetBytes(Title)));
            string page = GardeTia.Utility.GetPage(url, proxy);
            // Group 1 is the title page link ending in "tt" plus seven digits; group 2 is the text
            // between "poster / cover for " and a four-digit year in parentheses.
            Regex Linkregex = new Regex("<a href=\"(http://posters.motechnet.com/title/tt\\d{7}/)\".*?poster / cover for\\s(.*?)\\(\\d{4}\\)</a>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            MatchCollection indexmatches = Linkregex.Matches(page);
            foreach (Match m in indexmatches)
            {
                MovieInfoSearchResult result = new MovieInfoSearchResult();
                // Strips the <em> tags around matched words before HTML-decoding. For example,
                // "<em>Alien</em> " becomes "Alien".
                result.Title = HttpUtility.HtmlDecode(m.Groups[2].Value.Replace("<em>","").Replace("</em>","")).Trim();
                result.Link = m.Groups[1].Value;
                results.Add(result);
            }
            

            return results;
        }
        #endregion

        private MovieInfo ParseMovie(string page)
        {
            MovieInfo movie = new MovieInfo();
            movie.CoverLinkFront = getCoverLink(page);
            movie.Title = getTitle(page);
            // The page gives only one title, so it is also used as the original title.
            movie.OriginalTitle = movie.Title;
            movie.Year = getYear(page);
            return movie;
        }

        private string getTitle(string page)
        {
            // If the <title> text lacks a four-digit year in parentheses, no match occurs and the
            // title is empty.
            Regex TitleRegex = new Regex(@"<title>.*?Cover for\s(.*?)\(\d{4}\).*?</title>", RegexOptions.IgnoreCase | RegexOptions.Multiline);

            Match m = TitleRegex.Match(page);
            if (m.Success)
            {
                return m.Groups[1].Value.Trim();
            }
            return string.Empty;
        }

        private string getCoverLink(string page)
        {
            Regex CoverRegex = new Regex(@"(/covers/tt\d{7}_largeCover.jpg)", RegexOptions.IgnoreCase | RegexOptions.Multiline);

            Match m = CoverRegex.Match(page);
            if (m.Success)
            {
                // The match is a site-relative path, so the host is prefixed to make an absolute
                // cover URL.
                return "http://posters.motechnet.com"+m.Groups[1].Value.Trim();
            }
            return string.Empty;
        }
        private string getYear(string page)
        {
            Regex YearRegex = new Regex(@"Poster / Cover for.*?\((\d{4})\)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = YearRegex.Match(page);
            if (m.Success)
            {
                return m.Groups[1].Value;
            }
            return string.Empty;
        }
    }
}
