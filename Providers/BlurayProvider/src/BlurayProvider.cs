/*
 * Scrapes movie details from blu-ray.com pages with regular expressions. Search puts the encoded
 * title into a site search URL, fetches it through Utility.GetPage with the optional proxy, and
 * turns each matching movie link into a result with a title and a link. Get fetches a movie page
 * and passes its HTML to ParsePage, which runs one extractor per field over the same text. Each
 * extractor returns an empty string or an empty list when its pattern finds nothing, so a page the
 * patterns fail to match gives a MovieInfo with blank fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;

namespace GardeTia
{
    public class BlurayProvider : IMovieProviderExt
    {
        /// <summary>
        /// Search replaces %TITLE% with the URL-encoded title; the query itself limits results to
        /// the US site and the movies section.
        /// </summary>
        public const string SEARCH = "http://www.blu-ray.com/search/?quicksearch=1&quicksearch_country=US&quicksearch_keyword=%TITLE%&section=movies";                

        /// <summary>
        /// Passed unchanged to every Utility.GetPage call, including when it is null.
        /// </summary>
        private WebProxy proxy;
        public WebProxy Proxy
        {
            get { return proxy; }
            set { proxy = value; }
        }
        #region IProviderBase Members

        public string Name
        {
            get { return "Blu-ray.com"; }
        }

        public string Language
        {
            get { return "English"; }
        }

        public string Homepage
        {
            get { return "www.blu-ray.com"; }
        }

        public string Author
        {
            get { return "jdoe"; }
        }

        public string Version
        {
            get { return GetType().Module.Assembly.FullName.Split(',')[1].Split('=')[1]; }
        }

        public bool SupportsCover
        {
            get { return true; }
        }

        #endregion

        #region IMovieProvider Members

        public bool SupportsPlot
        {
            get { return true; }
        }

        public bool SupportsRating
        {
            get { return true; }
        }

        public bool SupportsCastAndDirector
        {
            get { return false; }
        }

        #endregion

        #region IMovieProvider Members

        public MovieInfo Get(string Url)
        {
            // A null or empty URL returns null without fetching anything.
            if (String.IsNullOrEmpty(Url))
                return null;
            string source = Utility.GetPage(Url, proxy);
            MovieInfo m = ParsePage(source);
            // Link is set after parsing, so it holds the URL that was requested.
            m.Link = Url;
            return m;
        }

        public List<MovieInfoSearchResult> Search(string Title)
        {
            List<MovieInfoSearchResult> results = new List<MovieInfoSearchResult>();
            // A null or empty title returns an empty list without sending a request.
            if (String.IsNullOrEmpty(Title))
                return results;
           
            // The title is turned into bytes with Encoding.Default, the system's default code
            // page, before URL encoding. Non-ASCII characters are therefore sent as that code
            // page's bytes.
            string url = SEARCH.Replace("%TITLE%", HttpUtility.UrlEncode(Encoding.Default.GetBytes(Title)));
            string page = Utility.GetPage(url, proxy);
            
            // The pattern needs a movie link with class noline, followed later by a second anchor
            // whose href is the same URL through the \1 backreference. Group 1 is the URL and
            // group 2 is the text of the second anchor. The lazy [\s\S]*? may cross line breaks.
            MatchCollection mc = Regex.Matches(page, "<a href=\"(http://www.blu-ray.com/movies/.*?)\"\\sclass=\"noline\">[\\s\\S]*?<a href=\"\\1\">(.*?)</a>");
            foreach (Match m in mc)
            {
                MovieInfoSearchResult result = new MovieInfoSearchResult();
                // "Blu-ray" is removed from the listed title and the rest is trimmed, so "Alien
                // Blu-ray" becomes "Alien".
                result.Title = m.Groups[2].Value.Replace("Blu-ray", "").Trim();
                result.Link = m.Groups[1].Value.Trim();
                results.Add(result);
            }
            return results;
        }

        #endregion

        private string makeTitleClean(string title)
        {
            // "(Blu-ray)" is removed before the bare word. In the other order, "Alien (Blu-ray)"
            // would keep an empty "()".
            string tempTitle = title.Replace("(Blu-ray)", "");
            tempTitle = tempTitle.Replace("Blu-ray", "");
            return tempTitle.Trim();
        }

        private MovieInfo ParsePage(string page)
        {
            MovieInfo movieInfo = new MovieInfo();            
            movieInfo.Title = makeTitleClean(getTitle(page));
            // The page gives only one title, so it is also used as the original title.
            movieInfo.OriginalTitle = movieInfo.Title;
            movieInfo.CoverLinkFront = getCoverLink(page);
            movieInfo.Plot = getPlot(page);
            movieInfo.Runtime = getRunTime(page);
            movieInfo.Genres = getGenres(page);
            movieInfo.Year = getYear(page);
            movieInfo.Rating = getRating(page);            
            movieInfo.Countries = getCountry(page);                     
            return movieInfo;
        }


        private string getTitle(string page)
        {            
            Match mTitle = Regex.Match(page, "<h3>(.*?)</h3>&nbsp;", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            if (mTitle.Success)
                return mTitle.Groups[1].Value.Trim();
            return String.Empty;
        }

        private List<String> getCountry(string page)
        {
            List<string> resutl = new List<string>();
            // Only the first flag after the first h2 with "title" in it is read, so the list holds
            // at most one country. Without Singleline, '.' stops at newlines, so the h2 and the
            // flag must be on the same line.
            Match mCoutry = Regex.Match(page, "<h2.*?title.*?>.*?</h2>.*?/flags/.*?title=\"(.*?)\"", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            if (mCoutry.Success)
                resutl.Add(mCoutry.Groups[1].Value.Replace("United States", "USA").Trim());
            return resutl;
        }

        private string getRating(string page)
        {            
            Regex regRating = new Regex("<td>overall</td><td><img\\ssrc.*?title=\"(.*?)\\sof\\s5\"", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            // Newlines and tabs are removed so that the "overall" cell and its image fall on one
            // line. Without Singleline, '.' cannot cross a newline.
            Match mRating = regRating.Match(page.Replace("\n", "").Replace("\t", ""));
            if (mRating.Success)
            {
                try
                {
                    Decimal rating = Convert.ToDecimal(mRating.Groups[1].Value.Trim(), CultureInfo.InvariantCulture);
                    // The site rates out of 5, so the value is doubled to a ten scale. For
                    // example, "3.5 of 5" becomes 7.0. Both the parse and ToString use the invariant
                    // culture, so the dot is the decimal point.
                    rating *= 2;
                    return rating.ToString(CultureInfo.InvariantCulture);
                }
                catch
                {
                    return String.Empty;
                }
            }
            return String.Empty;
        }
        private string getCoverLink(string page)
        {
            // Takes the first front-cover image URL found anywhere in the page.
            Regex regCover = new Regex("(http://images.blu-ray.com/movies/covers/\\d.*?_front.jpg)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match mCover = regCover.Match(page);
            if (mCover.Success)
                return mCover.Groups[1].Value.Trim();
            return String.Empty;
        }

        private string getPlot(string page)
        {
            string s = String.Empty;
            // The heading is an h3 followed by &nbsp; and a four-digit year in brackets; the plot
            // search starts from there.
            Match mHead = Regex.Match(page, "<h3>.*?</h3>&nbsp;\\(\\d{4}\\)", RegexOptions.IgnoreCase);
            if (mHead.Success)
            {
                s = page.Substring(mHead.Index);
                // Skips past the first <br><br> after the heading. The plot is then the text
                // between the next two <br><br> pairs, after line breaks are removed.
                s = s.Substring(s.IndexOf("<br><br>") + 8);                
                Match mDesc = Regex.Match(s.Replace("\n", "").Replace("\r", ""), "<br><br>(.*?)<br><br>", RegexOptions.IgnoreCase);
                if (mDesc.Success)
                {
                    // Links are removed together with their text, then any remaining tags are
                    // stripped. HTML entities stay encoded.
                    string desc = Regex.Replace(mDesc.Groups[1].Value, "<a href.*?</a>", "");
                    desc = Regex.Replace(desc, "<.*?>", "");
                    return desc;
                }
            }
            return String.Empty;            
        }
        private string getRunTime(string page)
        {
            // Takes the first number that has whitespace on both sides and is followed by "min".
            Regex regRuntime = new Regex("\\s(\\d+)\\smin\\s", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match mRuntime = regRuntime.Match(page);
            if (mRuntime.Success)
                return mRuntime.Groups[1].Value;
            return String.Empty;
        }
        private string getYear(string page)
        {
            // Takes the first year= parameter with four digits.
            Regex regYear = new Regex("year=(\\d{4})", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match mYear = regYear.Match(page);
            if (mYear.Success)
                return mYear.Groups[1].Value;
            return String.Empty;
        }
        private List<string> getGenres(string page)
        {
            List<string> results = new List<string>();
            // The greedy .* runs from the first genre link to the last <br><br> on the same line.
            // Every genre link inside that span is then collected, with entities such as &amp;
            // decoded.
            Match mGenre = Regex.Match(page, "genre=.*?>(.*?)</a>.*<br><br>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            if (mGenre.Success)
            {
                MatchCollection genres = Regex.Matches(mGenre.Groups[0].Value, "genre=.*?>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                foreach (Match m in genres)
                {
                    results.Add(HttpUtility.HtmlDecode(m.Groups[1].Value));
                }
            } 
            return results;
        }
        


    }
}
