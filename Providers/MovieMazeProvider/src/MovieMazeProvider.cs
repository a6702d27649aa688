/*
 * Fetches German movie data from moviemaze.de and scrapes it with regular expressions. Search
 * posts the title as form data to the site's search page and turns each matching anchor that
 * points under /filme/ into a result with an absolute link. Get downloads one such link, and
 * ParseMovie fills a MovieInfo by running one pattern per field over the raw HTML. The only shared
 * state is the proxy, which both the search client and the page download read, so it must be set
 * before either call. Fields whose pattern finds nothing come back as empty strings or an empty
 * genre list rather than null.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Net;
using System.Web;
using System.Collections.Specialized;
using System.Text;

namespace GardeTia
{
    /// <summary>
    /// Provides methods for parsing movie information from moviemaze.de
    /// </summary>
    public class MovieMazeProvider : IMovieProviderExt, IMovieProvider
    {
        #region - Public -

            #region IMovieProvider implementation

        /// <summary>
        /// Passed to Utility.GetPage in Get and set on the WebClient in Search; while null, the
        /// client keeps its default proxy.
        /// </summary>
        private WebProxy proxy;

        public WebProxy Proxy
        {
            get { return proxy; }
            set { proxy = value; }
        }

        #region Properties

        /// <summary>
        /// Name of the Provider
        /// </summary>
        public string Name { get { return "MovieMaze.de"; } }

        /// <summary>
        /// Language of the Provider
        /// </summary>
        public string Language { get { return "German"; } }

        /// <summary>
        /// Homepage of the Provider
        /// </summary>
        public string Homepage { get { return "www.moviemaze.de"; } }

        /// <summary>
        /// Author of this the Provider Script
        /// </summary>
        public string Author { get { return "provider author"; } }

        /// <summary>
        /// Version of this provider script
        /// </summary>
        public string Version
        {
            get
            {
                // The assembly full name reads "Name, Version=x, Culture=..., PublicKeyToken=...",
                // so the second comma-separated part is " Version=x" and the text after '=' is the
                // version.
                string[] tmp = this.GetType().Module.Assembly.FullName.Split(',');
                string[] version = tmp[1].Split('=');
                return version[1];
            }
        }

        /// <summary>
        /// ParseMovie sets no cover, rating or cast fields, in line with these flags.
        /// </summary>
        public bool SupportsCover { get { return false; } }
        public bool SupportsPlot { get { return true; } }
        public bool SupportsRating { get { return false; } }
        public bool SupportsCastAndDirector { get { return false; } }

        /// <summary>
        /// Search url template
        /// </summary>
        public const string SEARCH_ADVANCED = "http://www.moviemeter.nl/film/search/%QUERY%";

        #endregion

        /// <summary>
        /// Returns an MovieInfo object, given a url, containing all parsed information; or null if an error ocurred
        /// </summary>
        public MovieInfo Get(string Url)
        {
            if (string.IsNullOrEmpty(Url))
                return null; // No Url passed

            // The page goes to ParseMovie unchecked, so a page without the expected markup yields
            // a MovieInfo with empty fields instead of null.
            string page = Utility.GetPage(Url, proxy);

            return ParseMovie(page);
        }

        /// <summary>
        /// Returns a list of MovieInfoSearchResult containing the link to the movie
        /// </summary>
        public List<MovieInfoSearchResult> Search(string Title)
        {
            List<MovieInfoSearchResult> Results = new List<MovieInfoSearchResult>();

            if (string.IsNullOrEmpty(Title))
                return Results; // No Title passed

            WebClient client = new WebClient();
            client.Headers[HttpRequestHeader.UserAgent] = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)";
            if (proxy != null)
                client.Proxy = proxy;

            client.DownloadData("http://www.moviemaze.de/");

            NameValueCollection reqparm = new NameValueCollection();
            // The title is given as is; UploadValues form-encodes it once.
            reqparm.Add("searchword", Title);
            // The remaining filter fields are sent with the same fixed values on every search.
            reqparm.Add("wertung_von", "0");
            reqparm.Add("wertung_bis", "100");
            reqparm.Add("genre[]", "0");
            reqparm.Add("autor[]", "0,9999");

            byte[] responsebytes = client.UploadValues("http://www.moviemaze.de/suche/filme_result.phtml", "POST", reqparm);

            // The body is decoded as UTF-8 whatever charset the response declares.
            string responsebody = Encoding.UTF8.GetString(responsebytes);

            // Group 1 is an href starting with /filme/ and a digit, group 2 the link text; since
            // '.' does not cross newlines, an anchor split over lines is not found.
            Regex regex = new Regex("<a href=\"(/filme/\\d.*?/.*?)\">(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            MatchCollection mc = regex.Matches(responsebody);
            
            MovieInfoSearchResult result;

            // Every matching anchor on the result page becomes a result, in page order, with
            // duplicates kept.
            foreach (Match m in mc)
            {
                result = new MovieInfoSearchResult();
                result.Link = "http://www.moviemaze.de" + m.Groups[1].Value;
                result.Title = HttpUtility.HtmlDecode(m.Groups[2].Value).Trim();

                Results.Add(result);
            }           

            return Results;
        }

        #endregion

        #endregion

        #region - Page Parsers -

        /// <summary>
        /// Creates and populates a MovieInfo object, given a page
        /// </summary>
        private MovieInfo ParseMovie(string page)
        {
            // Each getter returns an empty string or empty list when its pattern fails, so a field
            // that is not found never stops the others from being read.
            MovieInfo tmp = new MovieInfo();

            tmp.Title = getTitle(page);
            // getPlot already decodes once, so this decodes the text a second time. An entity
            // written as "&amp;lt;" on the page ends up as "<".
            tmp.Plot = HttpUtility.HtmlDecode(getPlot(page));            
            tmp.Runtime = getRunTime(page);
            tmp.Genres = getGenre(page);
            tmp.OriginalTitle = getOriginalTitle(page);
            tmp.Year = getYear(page);

            return tmp;
        }

        #region Get Content

        private string getTitle(string page)
        {
            // Only the first h1 is taken, and its opening and closing tags must sit on the same
            // line.
            Regex regex = new Regex("<h1>(.*?)</h1>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = regex.Match(page);
            if (m.Success)
            {

                return m.Groups[1].Value.Trim();
            }

            return string.Empty;
        }

        private string getCoverLink(string page)
        {
            Regex regex = new Regex("(http://www.moviemeter.nl/images/covers/\\d.*?/\\d.*?.jpg)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = regex.Match(page);
            if (m.Success)
            {
                return m.Groups[1].Value.Trim();
            }

            return string.Empty;
        }

        private string getPlot(string page)
        {
            Regex regex = new Regex("Inhalt.*?-->(.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            // Newlines are removed because '.' does not match them without
            // RegexOptions.Singleline; "<b>Inhalt:</b><br>\n<!-- Inhalt -->Text\n</td>" becomes
            // "...Inhalt:</b><br><!-- Inhalt -->Text</td>", the lazy match stops at the first
            // "-->" and group 1 is "Text".
            Match m = regex.Match(page.Replace("\n", ""));

            if (m.Success)
            {
                return HttpUtility.HtmlDecode(m.Groups[1].Value.Trim());
            }

            return string.Empty;
        }

        private string getRunTime(string page)
        {
            // "<nobr>105 min</nobr>" gives "105"; a one-digit runtime does not match, and the
            // result is empty.
            Regex regex = new Regex("(\\d{2,3})\\smin</nobr>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = regex.Match(page);
            if (m.Success)
            {

                return m.Groups[1].Value;
            }

            return string.Empty;
        }

        private string getRating(string page)
        {
            Regex regex = new Regex("gemiddelde <b>(\\d.*?)</b>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = regex.Match(page);
            if (m.Success)
            {

                return m.Groups[1].Value;
            }

            return string.Empty;
        }

        private string getOriginalTitle(string page)
        {
            // "<h2>(The Film, 1999)" gives "The Film"; the lazy match stops at the first comma
            // followed by whitespace, so "(Me, Myself, 2000)" gives "Me".
            Regex regex = new Regex("<h2>\\((.*?),\\s", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = regex.Match(page);
            if (m.Success)
            {
                return m.Groups[1].Value;
            }

            return string.Empty;
        }

        private string getYear(string page)
        {
            // Here the lazy part widens until ", " is followed by four digits and ')', so "(Me,
            // Myself, 2000)" still gives "2000".
            Regex regex = new Regex("<h2>\\(.*?,\\s(\\d{4})\\)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = regex.Match(page);
            if (m.Success)
            {
                return m.Groups[1].Value;
            }

            return string.Empty;
        }


        private List<string> getGenre(string page)
        {
            List<string> tmpList = new List<string>();

            // In "<b>Genre:</b></td><td valign="top">Drama, Komödie</td>" the first "top"> after
            // "Genre:" opens the second cell, so group 1 is "Drama, Komödie"; newlines are removed
            // below for the same reason as in getPlot.
            Regex regex = new Regex("Genre:.*?\"top\">(.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = regex.Match(page.Replace("\n", ""));

            if (m.Success)
            {
                // Split on commas and trimmed, this gives "Drama" and "Komödie" without HTML
                // decoding; an empty cell gives a list with one empty string.
                string[] genrelist = m.Groups[1].Value.Trim().Split(',');

                foreach (string genre in genrelist)
                {
                    tmpList.Add(genre.Trim());
                }
            }

            return tmpList;
        }
        #endregion

        #endregion
    }
}
