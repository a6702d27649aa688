/*
 * Scrapes movie details and search results from the MovieMeter site by downloading HTML and
 * matching it with regular expressions. Search first fetches the home page to get a session
 * cookie. It then sends the query and reads the results page with that cookie, and collects film
 * links without duplicates. Get downloads a film page, and ParseMovie runs separate extractors
 * over it; each returns an empty string or empty list when its pattern finds nothing. The Proxy
 * value is used by every request, so it must be set before Search or Get is called.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Net;
using System.Threading;
using System.Web;

namespace GardeTia
{
    public class MovieMeterProvider : IMovieProviderExt
    {
        public const string SEARCH_ADVANCED = @"http://www.moviemeter.nl/film/search/%QUERY%";
   
        private WebProxy proxy;
        public WebProxy Proxy { get { return proxy; } set { proxy = value; } }

        public string Name { get { return "MovieMeter"; } }
        public string Language { get { return "Dutch"; } }
        public string Homepage { get { return "www.moviemeter.nl"; } }
        public string Author { get { return "jdoe"; } }
        public string Version { get { return this.GetType().Module.Assembly.FullName.Split(',')[1].Split('=')[1]; } }

        public bool SupportsCover { get { return true; } }
        public bool SupportsPlot { get { return true; } }
        public bool SupportsRating { get { return true; } }
        public bool SupportsCastAndDirector { get { return true; } }

        /// <summary>
        /// A null or empty URL returns null without any request; otherwise the page is fetched
        /// through the proxy and parsed.
        /// </summary>
        public MovieInfo Get(String Url)
        {
            if (String.IsNullOrEmpty(Url))
                return null;
            
            string page = Utility.GetPage(Url, proxy);

            return ParseMovie(page);
        }

        /// <summary>
        /// An empty title returns an empty list and sends no request.
        /// </summary>
        public List<MovieInfoSearchResult> Search(String Title)
        {
            List<MovieInfoSearchResult> results = new List<MovieInfoSearchResult>();

            if (String.IsNullOrEmpty(Title))
                return results;

            // The title is turned into bytes with the system default code page and URL-encoded,
            // and '+' is swapped for %20, so "Die Hard" becomes "Die%20Hard" in the query.
            string url = SEARCH_ADVANCED.Replace(@"%QUERY%", HttpUtility.UrlEncode(Encoding.Default.GetBytes(Title)).Replace(@"+", @"%20"));

            // heuristics: get a session cookie from the home page
            WebClient request = new WebClient();
            request.Headers[HttpRequestHeader.UserAgent] = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)";
            if (proxy != null)
                request.Proxy = proxy;
            request.DownloadData("http://www.moviemeter.nl/");
            // Only the Set-Cookie header of the home page is kept and its body is discarded; if
            // the header is absent the cookie is null.
            string cookie = request.ResponseHeaders[HttpResponseHeader.SetCookie];

            // This page is overwritten on the next statement, so only the request itself, sent
            // with the session cookie, counts here.
            string page = Utility.GetPage(url, proxy, cookie).Replace("\r\n", Environment.NewLine);
            
            // heuristics: one click on the 'search' button
            page = Utility.GetPage("http://www.moviemeter.nl/film/searchresults#results", proxy, cookie).Replace("\r\n", Environment.NewLine);

            // Group 1 captures the absolute film URL, which must have a digit right after the film
            // path, and group 2 captures the link text; the pattern expects exactly one space
            // before the closing '>'.
            Regex rex = new Regex(@"<a href=""(http://www.moviemeter.nl/film/\d.*?)"" >(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            MatchCollection mCol = rex.Matches(page);

            foreach (Match m in mCol)
            {
                // Each match is checked against every result collected so far, ignoring case, so
                // the first occurrence of a link wins and page order is kept.
                bool dup = false;
                foreach (MovieInfoSearchResult result in results)
                {
                    if (result.Link.Equals(m.Groups[1].Value, StringComparison.CurrentCultureIgnoreCase))
                    {
                        dup = true;
                        break;
                    }
                }

                if (!dup)
                {
                    MovieInfoSearchResult mr = new MovieInfoSearchResult();
                    mr.Title = m.Groups[2].Value.Trim();
                    mr.Link = m.Groups[1].Value;

                    results.Add(mr);
                }
            }

            return results;
        }

        private MovieInfo ParseMovie(string page)
        {
            MovieInfo mi = new MovieInfo();

            mi.CoverLinkFront = getCoverLink(page);
            mi.Plot = getPlot(page);
            mi.Runtime = getRunTime(page);
            mi.Genres = getGenre(page);
            mi.Title = getTitle(page);
            // The page yields no separate original title, so the parsed title is copied.
            mi.OriginalTitle = mi.Title;
            mi.Year = getYear(page);
            mi.Rating = getRating(page);
            mi.Actors = getActors(page);
            mi.Directors = getDirectors(page);

            return mi;
        }

        private string getTitle(string page)
        {
            // Takes the h1 text before a space and a four-digit year in parentheses; "<h1>Alien
            // (1979)</h1>" gives "Alien".
            Regex rex = new Regex(@"<h1>(.*?)\s\(\d{4}\).*?</h1>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = rex.Match(page);

            if (m.Success)
                return m.Groups[1].Value.Trim();

            return string.Empty;
        }
    
        private string getCoverLink(string page)
        {
            // Returns the first cover image URL found; the unescaped dots in the pattern match any
            // character.
            Regex rex = new Regex(@"(http://www.moviemeter.nl/images/covers/\d.*?/\d.*?.jpg)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = rex.Match(page);

            if (m.Success)
                return m.Groups[1].Value.Trim();

            return string.Empty;
        }

        private string getPlot(string page)
        {
            string plot = string.Empty;
            // The plot is the text after the first "<br /><br />" that follows the runtime, up to
            // the closing div.
            Regex rex = new Regex(@"<br />\d+\sminuten.*?<br /><br />(.*?)</div>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = rex.Match(page);

            if (m.Success)
                plot = m.Groups[1].Value;

            return plot.Trim();
        }

        private string getRunTime(string page)
        {
            // Captures from the first digit after a line break up to the whitespace before the
            // minutes word; "<br />117 minuten" gives "117".
            Regex rex = new Regex(@"<br />(\d.*?)\sminuten", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = rex.Match(page);

            if (m.Success)
                return m.Groups[1].Value;
            return string.Empty;
        }

        private string getRating(string page)
        {
            Regex rex = new Regex(@"gemiddelde <b>(\d.*?)</b>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = rex.Match(page);

            if (m.Success)
            {
                // The site writes decimals with a comma, which is swapped for the current
                // culture's separator so double.Parse reads it; input that is not a number makes
                // double.Parse throw a FormatException.
                string value = m.Groups[1].Value.Replace(@",", Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                // The value is doubled and formatted with one decimal, and any comma becomes a dot
                // so the result is culture-independent; "3,45" gives 6.9 and then "6.9".
                return (double.Parse(value)*2).ToString("F1").Replace(@",", @".");
            }
            
            return string.Empty;
        }

        private string getYear(string page)
        {
            // The year is read from the page title element, taking the first four-digit year in
            // parentheses.
            Regex rex = new Regex(@"<title>.*?\((\d{4})\)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = rex.Match(page);

            if (m.Success)
                return m.Groups[1].Value;

            return string.Empty;
        }


        private List<string> getGenre(string page)
        {
            List<string> l = new List<string>();
            // Genres are read from the line right before the runtime line and split on "/".
            Regex rex = new Regex(@"<br />([^<]*)<br />\d+\sminuten", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = rex.Match(page);

            if (m.Success)
            {
                // A line such as "<br />Actie / Thriller<br />117 minuten" yields "Actie" and
                // "Thriller"; a trailing '/' would add an empty entry.
                string[] genresinfo = m.Groups[1].Value.Split('/');
                foreach (string s in genresinfo)
                {
                    l.Add(s.Trim());
                }
            }

            return l;
        }

        private List<string> getActors(string page)
        {
            List<string> l = new List<string>();
            Regex rex = new Regex(@"<br />met (?:de stemmen van)?(.*?)<br />", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = rex.Match(page);

            if (m.Success)
            {
                // The " en " before the last name is turned into a comma so every name splits on
                // ','; "met A, B en C<br />" gives A, B and C, with Trim removing the space left
                // after the prefix.
                string actors = m.Groups[1].Value.Replace(@" en ", @", ");
                string[] actorsinfo = actors.Split(',');
                foreach (string s in actorsinfo)
                {
                    l.Add(s.Trim());
                }
            }
            return l;
        }

        private List<string> getDirectors(string page)
        {
            List<string> l = new List<string>();
            // Only the first director link is captured, so the list holds at most one name.
            Match m = Regex.Match(page, "geregisseerd door <a href=.*?>(.*?)</a><br />", RegexOptions.IgnoreCase);
            if (m.Success)
            {
                l.Add(m.Groups[1].Value);
            }
            return l;
        }
    }
}
