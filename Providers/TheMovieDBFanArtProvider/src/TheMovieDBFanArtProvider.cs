using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;

namespace GardeTia
{
    /// <summary>
    /// Backdrops (fan art) from www.themoviedb.org: the movie search, then each movie's backdrops page.
    /// </summary>
    public class TheMovieDBFanArtProvider : IFanArtProvider
    {
        public const string SEARCH = @"http://www.themoviedb.org/search/movies?search=%QUERY%";
        public const string SITE = @"http://www.themoviedb.org";

        public WebProxy Proxy { get; set; }

        public string Name { get { return "TheMovieDB"; } }
        public string Language { get { return "English"; } }
        public string Homepage { get { return "www.themoviedb.org"; } }

        /// <summary>
        /// Url is a backdrops page as Search links it. A page without a title gives null.
        /// </summary>
        public FanArtInfo Get(string Url)
        {
            if (string.IsNullOrEmpty(Url))
                return null;

            string page = Utility.GetPage(Url, Proxy);
            Match m = Regex.Match(page, @"<h2 id=""title""><a href=""/movie/\d+"">(.*?)</a>\s*<span class=""year"">\((\d{4})\)</span>", RegexOptions.IgnoreCase);
            if (!m.Success)
                return null;

            FanArtInfo info = new FanArtInfo();
            info.Link = Url;
            info.Title = HttpUtility.HtmlDecode(m.Groups[1].Value.Trim());
            info.Year = m.Groups[2].Value;
            // Each backdrop links its full-size image around its thumbnail.
            foreach (Match b in Regex.Matches(page, @"<div class=""backdrop""><a href=""(http://[^""]+)""><img src=""(http://[^""]+)""", RegexOptions.IgnoreCase))
            {
                BackDrop backDrop = new BackDrop();
                backDrop.Url = b.Groups[1].Value;
                backDrop.ThumbUrl = b.Groups[2].Value;
                info.BackDrops.Add(backDrop);
            }
            return info;
        }

        /// <summary>
        /// Each movie found links to its backdrops page.
        /// </summary>
        public List<FanArtSearchResult> Search(string Title)
        {
            List<FanArtSearchResult> results = new List<FanArtSearchResult>();
            if (string.IsNullOrEmpty(Title))
                return results;

            string page = Utility.GetPage(SEARCH.Replace("%QUERY%", HttpUtility.UrlEncode(Title)), Proxy);
            foreach (Match m in Regex.Matches(page, @"<li class=""movie""><a href=""(/movie/\d+)"">(.*?)</a>\s*<span class=""year"">\((\d{4})\)</span>", RegexOptions.IgnoreCase))
            {
                FanArtSearchResult result = new FanArtSearchResult();
                result.Title = HttpUtility.HtmlDecode(m.Groups[2].Value.Trim()) + " (" + m.Groups[3].Value + ")";
                result.Link = SITE + m.Groups[1].Value + "/backdrops";
                results.Add(result);
            }
            return results;
        }
    }
}
