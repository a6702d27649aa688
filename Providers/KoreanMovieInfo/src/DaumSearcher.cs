using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using GardeTia;
using GardeTia.WebAccess;
using HtmlAgilityPack;

namespace KoreanMovieInfo
{
    /// <summary>
    /// Asks Daum's movie search for a title and returns the links of the film and TV detail pages it lists.
    /// </summary>
    class DaumSearcher
    {
        private static readonly string SEARCH_URL = "http://movie.daum.net/search.do?type=all&q=";

        internal static List<MovieInfoSearchResult> Search(string Title)
        {
            HttpWebRequest request = WebRequest.Create(SEARCH_URL + HttpUtility.UrlEncode(Title, Encoding.UTF8)) as HttpWebRequest;
            HttpWebResponse resp = request.GetResponse() as HttpWebResponse;
            StreamReader reader = new StreamReader(resp.GetResponseStream());
            var doc = new HtmlDocument();
            doc.LoadHtml(reader.ReadToEnd());
            resp.Close();

            var results = new List<MovieInfoSearchResult>();
            var links = doc.DocumentNode.SelectNodes("//" + HTMLElement.A + "[@href]");
            if (links == null)
                return results;
            foreach (HtmlNode link in links)
            {
                string href = HttpUtility.HtmlDecode(link.GetAttributeValue("href", string.Empty));
                if (!href.Contains("/moviedetail/moviedetailMain.do?") && !href.Contains("/tv/detail/main.do?"))
                    continue;
                if (href.StartsWith("/"))
                    href = "http://movie.daum.net" + href;
                if (results.Exists(r => r.Link == href))
                    continue;
                results.Add(new MovieInfoSearchResult { Title = Utility.CleanHtmlText(link.InnerText), Link = href });
            }
            return results;
        }
    }
}
