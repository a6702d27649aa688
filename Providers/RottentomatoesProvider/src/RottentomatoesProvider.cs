/*
 * Scrapes movie details from the site's HTML pages. Search puts the URL-encoded title into a query
 * URL, downloads the results page through the optional proxy, and turns each movie result link
 * into a title and an absolute link. Get downloads one such link and hands the page to ParseMovie.
 * ParseMovie parses the page once and fills each MovieInfo field by calling one private extractor.
 * Each extractor runs its own XPath query on the same root node and mostly falls back to an empty
 * string or empty list when its node is missing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Net;
using System.Web;
using HtmlAgilityPack;

namespace GardeTia
{
    public class RottentomatoesProvider : IMovieProviderExt
    {
        /// <summary>
        /// Search replaces the %TITLE% placeholder with the URL-encoded title.
        /// </summary>
        public const String SEARCH_URL = "http://www.rottentomatoes.com/search/full_search.php?search=%TITLE%";

        /// <summary>
        /// This is null unless a caller sets it, and it is passed to every page download in both
        /// Get and Search.
        /// </summary>
        private WebProxy proxy;
        public WebProxy Proxy {
            set { proxy = value; }
            get { return proxy; }
        }
        public string Name
        {
            get { return "RottenTomatoes"; }
        }
        public string Language
        {
            get { return "English"; }
        }
        public string Homepage
        {
            get { return "www.rottentomatoes.com"; }
        }
        public string Author
        {
            get { return "jdoe"; }
        }
        public string Version
        {
            get
            {
                // The assembly FullName is a comma-separated list whose second field has the form
                // "Version=...".
                string v = this.GetType().Module.Assembly.FullName;
                // Splitting that field on '=' and taking the second part returns only the version
                // text.
                return v.Split(',')[1].Split('=')[1];
            }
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
            get { return true; }
        }

        public bool SupportsCastAndDirector
        {
            get { return true; }
        }

        public MovieInfo Get(string Url)
        {
            // A null or empty URL returns null, not an empty MovieInfo.
            if (string.IsNullOrEmpty(Url))
                return null;
            String page = Utility.GetPage(Url, proxy);
            return ParseMovie(page);
        }

        public List<MovieInfoSearchResult> Search(string Title)
        {
            var lst = new List<MovieInfoSearchResult>();
            if (string.IsNullOrEmpty(Title))
                return lst;
            // The title is encoded from its bytes in the system default code page, so non-ASCII
            // characters become percent escapes of those bytes; spaces become '+'.
            String url = SEARCH_URL.Replace("%TITLE%", HttpUtility.UrlEncode(Encoding.Default.GetBytes(Title)));
            String page = Utility.GetPage(url, proxy);
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(page);
            // Only heading anchors inside the movie results list are taken, so other result
            // sections are ignored. SelectNodes returns null rather than an empty collection when
            // nothing matches, which is why the next check is needed.
            HtmlNodeCollection titles = doc.DocumentNode.SelectNodes("//div[@id='results_all_tab']/ul[@class='results_ul' and @id='movie_results_ul']/li[@class='media_block bottom_divider']/div[@class='media_block_content']/h3/a");
            if (titles == null)
                return lst;
            foreach (HtmlNode title in titles)
            {
                MovieInfoSearchResult res = new MovieInfoSearchResult();
                res.Title = title.InnerText.Trim();
                // The href is site-relative, so the host is prepended to make a link that Get can
                // download.
                res.Link = "http://www.rottentomatoes.com" + title.Attributes["href"].Value;
                lst.Add(res);
            }
            return lst;
        }

        private MovieInfo ParseMovie(String page)
        {
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(page);
            MovieInfo movie = new MovieInfo();
            movie.Title = getTitle(doc.DocumentNode);
            // The page yields only one title, so the original title simply copies it.
            movie.OriginalTitle = movie.Title;
            movie.CoverLinkFront = getCoverLink(doc.DocumentNode);
            movie.Plot = getPlot(doc.DocumentNode);
            movie.Runtime = getRunTime(doc.DocumentNode);
            movie.Genres = getGenre(doc.DocumentNode);
            movie.Year = getYear(doc.DocumentNode);
            movie.Rating = getRating(doc.DocumentNode);
            movie.Actors = getActors(doc.DocumentNode);
            movie.Directors = getDirectors(doc.DocumentNode);
            return movie;
        }

        private string getTitle(HtmlNode doc)
        {
            HtmlNode title = doc.SelectSingleNode("//span[@property='v:name']");
            if (title != null)
            {
                // The lazy group captures the text before the first parenthesized four-digit year;
                // for "Heat (dddd)" it returns "Heat". A name without such a year gives an empty
                // string even though the node exists.
                Match m1 = Regex.Match(title.InnerText, @"(.*?)\(\d{4}\)");
                if (m1.Success)
                {
                    return m1.Groups[1].Value.Trim();
                }
            }
            return string.Empty;
        }


        private string getCoverLink(HtmlNode doc)
        {
            HtmlNode overview = doc.SelectSingleNode("//img[@rel='v:image']");
            if (overview != null)
            {
                return overview.Attributes["src"].Value.Trim();
            }
            return string.Empty;
        }

        private string getPlot(HtmlNode doc)
        {
            // The full synopsis span is preferred, and the shorter summary span is used only when
            // it is absent.
            HtmlNode syn = doc.SelectSingleNode("//span[@id='movie_synopsis_all']");
            if (syn == null)
                syn = doc.SelectSingleNode("//span[@property='v:summary']");
            if (syn != null)
            {
                return syn.InnerText.Trim();
            }
            return string.Empty;
        }

        private string getRunTime(HtmlNode doc)
        {
            HtmlNode rt = doc.SelectSingleNode("//span[@property='v:runtime']");
            if (rt != null)
            {
                string time = rt.InnerText.Trim();
                // Runtime text without "hr" is returned trimmed but unconverted.
                if (time.Contains("hr"))
                {
                    // Any conversion failure inside this block turns the runtime into an empty
                    // string.
                    try
                    {
                        // The first two digit runs are taken as hours and minutes; "1 hr. 45 min."
                        // gives 1*60+45 = 105.
                        Match t1 = Regex.Match(time, @"(\d{1,2}).*?(\d{1,2})", RegexOptions.IgnoreCase);
                        if (t1.Success)
                        {
                            int minutes = Convert.ToInt16(t1.Groups[1].Value) * 60 + Convert.ToInt16(t1.Groups[2].Value);
                            time = minutes.ToString();
                        }
                        else
                        {
                            // This fallback is reached only when the text holds fewer than two
                            // digit runs; for example, "2 hr." gives 120.
                            t1 = Regex.Match(time, @"(\d{1,2})\shr", RegexOptions.IgnoreCase);
                            if (t1.Success)
                            {
                                time = (Convert.ToInt16(t1.Groups[1].Value) * 60).ToString();
                            }
                        }
                    }
                    catch { time = String.Empty; }
                }
                return time;
            }
            return string.Empty;
        }

        private string getRating(HtmlNode doc)
        {
            HtmlNodeCollection rt = doc.SelectNodes("//p[@class='critic_stats']/span");
            if (rt != null)
            {
                foreach (HtmlNode s in rt)
                {
                    // Only the first span containing "/10" counts, and the text before the slash
                    // is returned; "7.5/10" gives "7.5".
                    if (s.InnerText.Contains("/10"))
                        return s.InnerText.Substring(0, s.InnerText.IndexOf('/'));
                }
            }
            return string.Empty;
        }
        private string getYear(HtmlNode doc)
        {
            HtmlNode title = doc.SelectSingleNode("//span[@property='v:name']");
            if (title != null)
            {
                // This reads the same name node as getTitle but captures the digits inside the
                // parentheses. Without a parenthesized year, it returns an empty string.
                Match m1 = Regex.Match(title.InnerText, @".*?\((\d{4})\)");
                if (m1.Success)
                {
                    return m1.Groups[1].Value.Trim();
                }
            }
            return string.Empty;
        }
        private List<string> getGenre(HtmlNode doc)
        {
            List<string> res = new List<string>();
            // Genres are returned in document order, and duplicates are kept.
            HtmlNodeCollection genres = doc.SelectNodes("//span[@property='v:genre']");
            if (genres != null)
            {
                foreach (HtmlNode node in genres)
                {
                    res.Add(node.InnerText.Trim());
                }
            }
            return (res);
        }
        private List<string> getActors(HtmlNode doc)
        {
            List<string> res = new List<string>();
            // Only starring links under list items whose class is "left_column" or empty are
            // collected, in document order.
            HtmlNodeCollection cast = doc.SelectNodes("//li[@class='left_column' or @class='']/div/a[@rel='v:starring']");
            if (cast != null)
            {
                foreach (HtmlNode node in cast)
                {
                    res.Add(node.InnerText.Trim());
                }
            }
            return (res);
        }
        private List<string> getDirectors(HtmlNode doc)
        {
            List<string> res = new List<string>();
            // Every directedBy link on the page is taken, so a name that appears twice is listed
            // twice.
            HtmlNodeCollection director = doc.SelectNodes("//a[@rel='v:directedBy']");
            if (director != null)
            {
                foreach (HtmlNode node in director)
                {
                    res.Add(node.InnerText.Trim());
                }
            }
            return (res);
        }
    }
}
