/*
 * Scrapes movie data from a Danish film site by downloading HTML pages through a shared proxy and
 * pulling fields out with regular expressions. Search builds a query URL from a title, reads the
 * film section of the results page and returns title and link pairs. Get takes one of those links,
 * downloads that page once and hands the same HTML to each field extractor. Most extractors remove
 * newlines first so their lazy patterns can span lines, and each returns an empty string or empty
 * list when its pattern finds nothing.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;

namespace GardeTia
{

    public class Provider : IMovieProviderExt
    {
        #region Constants
        /// <summary>
        /// The %TITLE% placeholder is replaced in Search with the encoded title.
        /// </summary>
        public const string SEARCH_URL = @"http://www.scope.dk/sogning?sog=%TITLE%";
        #endregion

        #region Private members

        /// <summary>
        /// Passed unchanged to every Utility.GetPage call, so it has to be set before Search or Get
        /// if the download needs a proxy.
        /// </summary>
        private WebProxy proxy;

        #endregion

        #region IProviderBase Members
        public WebProxy Proxy
        {
            set { proxy = value; }
            get { return proxy; }
        }
        public string Name
        {
            get { return "Scope.dk"; }
        }

        public string Language
        {
            get { return "Danish"; }
        }

        public string Homepage
        {
            get { return "www.scope.dk"; }
        }

        public string Author
        {
            get { return "tvfan"; }
        }

        public string Version
        {
            get { return this.GetType().Module.Assembly.FullName.Split(',')[1].Split('=')[1]; }
        }
        #endregion

        #region IMovieProvider Members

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

        #region FillMovieInfo Members

        public MovieInfo Get(string Url)
        {
            MovieInfo mi = new MovieInfo();
            // ParseMovie downloads from mi.Link, so the link must be set before it runs.
            mi.Link = Url;
            // ParseMovie always returns true, so this method never returns null on its own. Any
            // failure has to come from an exception.
            if (ParseMovie(ref mi))
                return mi;
            return null;
        }

        #endregion

        #region Search Members

        public List<MovieInfoSearchResult> Search(string Title)
        {            
            List<MovieInfoSearchResult> res = new List<MovieInfoSearchResult>();
            
            if (string.IsNullOrEmpty(Title))
                return res;

            // The title is turned into bytes with the system default code page before URL
            // encoding, so non-ASCII letters become percent escapes in that code page. A space
            // becomes '+', so "Ab c" gives "sog=Ab+c".
            string url = SEARCH_URL.Replace("%TITLE%", HttpUtility.UrlEncode(System.Text.Encoding.Default.GetBytes(Title)));            
            
            string page = Utility.GetPage(url, proxy);

            // Newlines are removed because '.' does not match them without Singleline. Only the
            // text between the "Film" headline and the first closing table tag after it is
            // searched.
            Match m = Regex.Match(page.Replace("\n", ""), @"<div class=""headline"">Film</div>(.*?)</table>", RegexOptions.IgnoreCase);            
            if (m.Success)
            {
                // For each anchor whose href starts with "film/", group 1 is the relative path up
                // to the closing quote and group 2 is the anchor text. The path is made absolute
                // by prefixing the site root.
                MatchCollection mc = Regex.Matches(m.Groups[1].Value, @"(film/.*?)"".*?>(.*?)</a>", RegexOptions.IgnoreCase);
                foreach (Match m1 in mc)
                {
                    MovieInfoSearchResult mr = new MovieInfoSearchResult();
                    mr.Title = m1.Groups[2].Value;
                    mr.Link = "http://www.scope.dk/" + m1.Groups[1].Value;
                    res.Add(mr);
                }
            }
            return res;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Fills the passed MovieInfo in place from a single download of mt.Link. The extractors
        /// only read the page string, so their order does not matter.
        /// </summary>
        private bool ParseMovie(ref MovieInfo mt)
        {
            string page = Utility.GetPage(mt.Link, proxy);            
            mt.Title = getTitle(page);
            mt.OriginalTitle = getOriginalTitle(page);
            // getOriginalTitle always returns an empty string, so OriginalTitle always ends up
            // equal to Title.
            if (mt.OriginalTitle == string.Empty)
                mt.OriginalTitle = mt.Title;
            mt.Year = getYear(page);            
            mt.Runtime = getRuntime(page);
            mt.Countries = getCountries(page);
            mt.Genres = getGenres(page);
            mt.Plot = getPlot(page);
            mt.CoverLinkFront = getCoverLinkFront(page);
            mt.Directors = getDirectors(page);
            mt.Actors = getActors(page);
            return true;
        }

        private string getTitle(string page)
        {
            // Reads the content attribute of the og:title meta tag. Newlines are not removed here,
            // so the property and its content must be on the same line.
            Match m = Regex.Match(page, @"og:title.*?content=""(.*?)""", RegexOptions.IgnoreCase);
            if (m.Success)
                return m.Groups[1].Value.Trim();
            return string.Empty;
        }

        private string getOriginalTitle(string page)
        {
            return string.Empty;
        }

        private string getYear(string page)
        {
            // Takes the text of the first anchor whose href begins with "aarstal?id=" as the year.
            Match m = Regex.Match(page, @"<a href=""aarstal\?id=.*?"">(.*?)</a>", RegexOptions.IgnoreCase);
            if (m.Success)
                return m.Groups[1].Value.Trim();
            return string.Empty;
        }

        private string getRuntime(string page)
        {
            // Captures one to three digits before whitespace and "min", so "<td>112 min.</td>"
            // after the Spilletid header yields "112".
            Match m = Regex.Match(page.Replace("\n",""), @"<th>Spilletid</th>.*?<td>(\d{1,3})\smin.</td>", RegexOptions.IgnoreCase);
            if (m.Success)
                return m.Groups[1].Value.Trim();
            return string.Empty;
        }

        private List<string> getGenres(string page)
        {
            List<string> l = new List<string>();
            // Only the first cell after the Genre header is used. Each anchor text in it becomes
            // one entry, and plain text outside anchors is ignored.
            Match m = Regex.Match(page.Replace("\n", ""), @"<th class=""thin"">Genre</th>.*?<td>(.*?)</td>", RegexOptions.IgnoreCase);
            if (m.Success)
            {
                MatchCollection mc = Regex.Matches(m.Groups[1].Value, @"<a.*?>(.*?)</a>", RegexOptions.IgnoreCase);
                foreach (Match m1 in mc)
                    l.Add(m1.Groups[1].Value.Trim());
            }
            return l;            
        }

        private List<string> getDirectors(string page)
        {
            List<string> l = new List<string>();
            // Works like getGenres, but reads the cell after the Instruktør header.
            Match m = Regex.Match(page.Replace("\n", ""), @"<th>Instruktør</th>.*?<td>(.*?)</td>", RegexOptions.IgnoreCase);
            if (m.Success)
            {
                MatchCollection mc = Regex.Matches(m.Groups[1].Value, @"<a.*?>(.*?)</a>", RegexOptions.IgnoreCase);
                foreach (Match m1 in mc)
                    l.Add(m1.Groups[1].Value.Trim());
            }
            return l;
        }

        private List<string> getActors(string page)
        {
            List<string> l = new List<string>();
            // Works like getGenres, but reads the cell after the Medvirkende header. Every linked
            // name in that cell becomes one actor.
            Match m = Regex.Match(page.Replace("\n", ""), @"<th>Medvirkende</th>.*?<td>(.*?)</td>", RegexOptions.IgnoreCase);
            if (m.Success)
            {                                  
                MatchCollection mc = Regex.Matches(m.Groups[1].Value, @"<a.*?>(.*?)</a>", RegexOptions.IgnoreCase);                
                foreach (Match m1 in mc)
                    l.Add(m1.Groups[1].Value.Trim());
            }            
            return l;
        }

        private List<string> getCountries(string page)
        {
            List<string> l = new List<string>();
            // Works like getGenres, but reads the cell after the Land header.
            Match m = Regex.Match(page.Replace("\n", ""), @"<th class=""thin"">Land</th>.*?<td>(.*?)</td>", RegexOptions.IgnoreCase);
            if (m.Success)
            {
                MatchCollection mc = Regex.Matches(m.Groups[1].Value, @"<a.*?>(.*?)</a>", RegexOptions.IgnoreCase);
                foreach (Match m1 in mc)
                    l.Add(m1.Groups[1].Value.Trim());
            }
            return l;
        }

        private string GetDescription(string text)
        {
            // The class [^\x00] matches newlines too, so the capture runs from the first <br/> to
            // the nearest following </div> across lines.
            Regex r = new Regex("<br/>([^\\x00]*?)</div>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match m = r.Match(text);
            if (m.Success)
                return m.Groups[1].Value.Trim();

            return string.Empty;

        }

        private string getPlot(string page)
        {
            // Captures everything from the film-top-middle div up to the first "<span" after it.
            Match m = Regex.Match(page.Replace("\n", ""), @"<div id=""film-top-middle"">(.*?)<span", RegexOptions.IgnoreCase);                       
            if (m.Success)
            {
                string plot =  m.Groups[1].Value.Trim();
                // Removes only these bold, italic, list-item and paragraph tags, in the cases
                // listed. Other markup, including a closing </li>, stays in the returned text.
                plot = plot.Replace("<b>", "");
                plot = plot.Replace("<B>", "");
                plot = plot.Replace("</b>", "");
                plot = plot.Replace("</B>", "");
                plot = plot.Replace("<i>", "");
                plot = plot.Replace("<I>", "");
                plot = plot.Replace("</i>", "");
                plot = plot.Replace("</I>", "");
                plot = plot.Replace("<li>", "");
                plot = plot.Replace("<LI>", "");
                plot = plot.Replace("<p>", "");
                plot = plot.Replace("</p>", "");
                return plot;
            }
            return string.Empty;
        }

        private string getCoverLinkFront(string page)
        {
            // The cover URL is the content attribute of the og:image meta tag, and it must sit on
            // the same line as the property.
            Match m = Regex.Match(page, @"og:image.*?content=""(.*?)""", RegexOptions.IgnoreCase);           
            if (m.Success)
                return m.Groups[1].Value.Trim();
            return string.Empty;
        }
        #endregion

    }
}
