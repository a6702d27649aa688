/*
 * Finds movie poster images on IMP Awards pages. Search queries IMDb's title search, then fetches
 * each title hit's IMDb posters page, or the posters page of the single title IMDb lands on. From
 * each posters page it keeps the first impawards.com link as a result Link. Get downloads such a
 * link and hands the HTML to ParsePage, which reads title and year and turns each thumbnail path
 * into a poster URL, taking the large variant when a HEAD request answers. Page downloads go
 * through Utility.GetPage with the shared proxy.
 */
#region Using Directives

using System;
using System.Text;
using System.Net;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;

#endregion

namespace GardeTia
{
    public class IMPAwardsProvider : IMovieProviderExt
    {
        /// <summary>
        /// Passed to every Utility.GetPage call; the HEAD probes in ParsePage are created without
        /// it.
        /// </summary>
        private WebProxy proxy;
        public WebProxy Proxy
        {
            get { return proxy; }
            set { proxy = value; }
        }

        public string Name { get { return "IMPAwards"; } }
        public string Language { get { return "English"; } }
        public string Homepage { get { return "www.impawards.com"; } }
        public string Author { get { return "jdoe"; } }
        /// <summary>
        /// Takes the second comma-separated part of the assembly full name, the Version= field, and
        /// returns the text after its '='.
        /// </summary>
        public string Version { get { return this.GetType().Module.Assembly.FullName.Split(',')[1].Split('=')[1]; } }
        public bool SupportsCover { get { return true; } }
        public bool SupportsPlot { get { return false; } }
        public bool SupportsRating { get { return false; } }
        public bool SupportsCastAndDirector { get { return false; } }

        public MovieInfo Get(string Url)
        {
            if (String.IsNullOrEmpty(Url))
                return null;

            string page = Utility.GetPage(Url, proxy);
            MovieInfo movie = ParsePage(Url, page);
            movie.Link = Url;

            // A page with no poster gives null; the first poster goes to CoverLinkFront, the rest
            // to Covers.
            return (movie.CoverLinkFront != string.Empty ? movie : null);
        }

        public List<MovieInfoSearchResult> Search(string Title)
        {
            var results = new List<MovieInfoSearchResult>();

            if (String.IsNullOrEmpty(Title)) return results;

            // The title is turned into bytes with the system default code page before
            // URL-encoding, so non-ASCII characters are percent-encoded in that code page.
            string url = "http://www.imdb.com/find?s=tt&q=" +
                HttpUtility.UrlEncode(Encoding.Default.GetBytes(Title)) +
                "&x=0&y=0";
            string page = Utility.GetPage(url, proxy);

            // Only a results list carries one of these headings; any other page is treated as a
            // single title page.
            if (page.IndexOf("Popular Titles") > 0 ||
                page.IndexOf("Titles (Exact Matches)") > 0 ||
                page.IndexOf("Titles (Approx Matches)") > 0)
                results.AddRange(parseSearch(page));
            else
            {
                // Group 1 is the title's base path, such as /title/tt0123456/, to which "posters"
                // is appended.
                Regex regex = new Regex("<a href=\"(/title/tt\\d{7}/)fullcredits\"", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                Match match = regex.Match(page);
                if (match.Success)
                {
                    string postersPage = Utility.GetPage("http://www.imdb.com" + match.Groups[1].Value.Trim() + "posters", proxy);

                    MatchCollection mPosters = Regex.Matches(postersPage, "http://([^\"]*)impawards.com/([^\"]*)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                    if (mPosters.Count > 0)
                    {
                        MovieInfoSearchResult result = new MovieInfoSearchResult();
                        result.Link = mPosters[0].Value;
                        results.Add(result);
                    }
                }
            }

            return results;
        }

        private List<MovieInfoSearchResult> parseSearch(string page)
        {
            var results = new List<MovieInfoSearchResult>();
            // Holds poster links already added, so a title found in several sections yields one
            // result.
            List<string> findedLinks = new List<string>();

            // Sections are read in this order. Without Singleline, '.' does not cross newlines, so
            // a heading and its table must sit on one line.
            string[] patterns = new string[] { "popular titles.*?<table>(.*?)</table>",
                "titles \\(exact matches.*?<table>(.*?)</table>", "titles \\(approx matches.*?<table>(.*?)</table>" };
            foreach (string pattern in patterns)
            {
                Regex regex = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
                Match match = regex.Match(page);
                if (match.Success)
                {
                    // Group 1 is the title path, group 2 the link text used as Title, group 3 the
                    // text up to the next tag.
                    regex = new Regex("<br><a href=\"(/title/tt\\d{7}/)\".*?>(.*?)</a>(.*?)<", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                    MatchCollection matches = regex.Matches(match.Groups[1].Value);
                    foreach (Match m in matches)
                    {
                        // Hits marked (VG) are skipped.
                        if (!m.Groups[3].Value.Contains("(VG)"))
                        {
                            // Each remaining hit costs one more page download.
                            string pageDetails = Utility.GetPage("http://www.imdb.com" + m.Groups[1].Value + "posters", proxy);

                            MatchCollection mPosters = Regex.Matches(pageDetails, "http://([^\"]*)impawards.com/([^\"]*)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                            if ((mPosters.Count > 0) && (!findedLinks.Contains(mPosters[0].Value)))
                            {
                                MovieInfoSearchResult result = new MovieInfoSearchResult();
                                result.Link = mPosters[0].Value;
                                result.Title = m.Groups[2].Value;
                                results.Add(result);
                                findedLinks.Add(mPosters[0].Value);
                            }
                        }
                    }
                }
            }
            return results;
        }

        public MovieInfo ParsePage(string url, string page)
        {
            MovieInfo movie = new MovieInfo();

            // Title is the text before "(", year the four digits of the following link; without a
            // match both stay unset.
            Match match = Regex.Match(page, "<p class=\"name white\">(.*?)\\(<.*?>(\\d{4})</a>");
            if (match.Success)
            {
                movie.Title = match.Groups[1].Value.Trim();
                movie.Year = match.Groups[2].Value.Trim();
            }

            // Matches come in page order, which decides which poster becomes the front cover.
            MatchCollection mPosters = Regex.Matches(page, "(thumbs/imp_([^>]*ver[^>]*.jpg))|(thumbs/imp_([^>]*.jpg))");
            foreach (Match m in mPosters)
            {
                // For url .../2005/name.html and thumbnail thumbs/imp_name_ver2.jpg this gives
                // .../2005/posters/name_ver2.jpg, and imageUrl .../2005/posters/name_ver2_xlg.jpg.
                string imageThumbUrl = url.Substring(0, url.LastIndexOf('/')) + "/" + m.Value.Replace("thumbs", "posters").Replace("imp_", "");
                string imageUrl = imageThumbUrl.Insert(imageThumbUrl.LastIndexOf('.'), "_xlg");

                WebRequest req = WebRequest.Create(new Uri(imageUrl));
                req.Method = "HEAD";
                // A WebException, such as for a missing large file, leaves the normal-size URL in
                // place.
                try
                {
                    WebResponse resp = req.GetResponse();
                    // A length of -1 means the response gave none, so the large URL is not used.
                    if (resp.ContentLength != -1) // big pic exists
                        imageThumbUrl = imageUrl;
                    resp.Close();
                }
                catch (WebException)
                {
                }

                // Only while CoverLinkFront still equals string.Empty does a poster fill it.
                if (movie.CoverLinkFront == string.Empty)
                    movie.CoverLinkFront = imageThumbUrl;
                else
                    movie.Covers.Add(imageThumbUrl);
            }

            return movie;
        }
    }
}
