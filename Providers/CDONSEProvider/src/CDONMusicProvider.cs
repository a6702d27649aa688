/*
 * Scrapes album metadata from the CDON.SE web shop by matching its HTML with regular expressions.
 * Search fills the artist and album into the advanced-search URL, fetches the page through
 * Utility.GetPage and turns each result-row link into a link/title pair. Get downloads one product
 * page, and ParsePage fills an AlbumInfo from separate extractor methods that each return an empty
 * string when their pattern is absent. The only shared state is the proxy, which both fetches
 * read, so it must be set before calling Search or Get to take effect.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Net;

namespace GardeTia
{
    public class CDONMusicProvider : IMusicProvider
    {
        #region IMusicProvider Members
        public WebProxy Proxy { get { return proxy; } set { proxy = value; } }
        public string Name { get { return "CDON.SE"; } }
        public string Language { get { return "Swedish"; } }
        public string Homepage { get { return "www.cdon.se"; } }
        public bool SupportsCover { get { return true; } }
        public bool SupportsInfo { get { return true; } }
        public bool SupportsRating { get { return false; } }
        /// <summary>
        /// Returns null for an empty URL, and also when the parsed page lacks a title or year, so
        /// callers never get a half-empty album.
        /// </summary>
        public AlbumInfo Get(string Url)
        {
            if (string.IsNullOrEmpty(Url))
                return null;
            string page = Utility.GetPage(Url, proxy);
            AlbumInfo albumInfo = ParsePage(page);
            if ((albumInfo.Title != "") && (albumInfo.Year != ""))
                return albumInfo;
            else
                return null;
        }
        public List<AlbumInfoSearchResult> Search(string Artist, string Album)
        {
            List<AlbumInfoSearchResult> retVal = new List<AlbumInfoSearchResult>();
            if (string.IsNullOrEmpty(Artist))
                return retVal;
            // The text is turned into bytes in the system default encoding before URL-encoding, so
            // non-ASCII letters are percent-encoded from those bytes; a null album becomes an
            // empty title filter.
            string searchUrl = SEARCH_ADVANCED.Replace("%ARTIST%", System.Web.HttpUtility.UrlEncode(System.Text.Encoding.Default.GetBytes(Artist)));
            searchUrl = searchUrl.Replace("%ALBUM%", System.Web.HttpUtility.UrlEncode(System.Text.Encoding.Default.GetBytes(Album ?? string.Empty)));
            string page = Utility.GetPage(searchUrl, proxy);
            // Each result row captures the href and the link text; a page with no rows gives an
            // empty list.
            Regex lineReg = new Regex("<td class=\"title\"><a href=\"(.*?)\".*?>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            MatchCollection matches = lineReg.Matches(page);
            foreach (Match match in matches)
            {
                AlbumInfoSearchResult albumInfo = new AlbumInfoSearchResult();
                albumInfo.Link = match.Groups[1].Value;
                albumInfo.Title = System.Web.HttpUtility.HtmlDecode(match.Groups[2].Value);
                // Remove extras from cdon (tshirt/hoodies etc)
                if (!match.Groups[2].Value.Contains("Hoodie") && !match.Groups[2].Value.Contains("T-Shirt"))
                    retVal.Add(albumInfo);
            }
            return retVal;
        }
        #endregion
        #region Misc functions
        /// <summary>
        /// Drops a four-digit year in parentheses and the "(Album)" tag, then trims, e.g. "Abbey
        /// Road (1969) (Album)" becomes "Abbey Road".
        /// </summary>
        private string makeTitleClean(string title)
        {
            Regex reg = new Regex(@"\(\d{4}\)", RegexOptions.IgnoreCase);
            string retVal = reg.Replace(title, "");
            retVal = retVal.Replace("(Album)", "");
            return retVal.Trim();
        }
        private AlbumInfo ParsePage(string page)
        {
            AlbumInfo albumInfo = new AlbumInfo();
            albumInfo.CoverLinkFront = getCoverLink(page);
            albumInfo.Artist = System.Web.HttpUtility.HtmlDecode(makeTitleClean(getArtist(page)));
            albumInfo.Title = System.Web.HttpUtility.HtmlDecode(makeTitleClean(getAlbum(page)));
            albumInfo.Label = getLabel(page);
            albumInfo.Year = getYear(page);
            return albumInfo;
        }
        /// <summary>
        /// Tries the link labelled "St&amp;#246;rre framsida" in the raw page first, and if that
        /// fails, the image in the product-image container; the captured path is relative, so the
        /// site root is prepended.
        /// </summary>
        private string getCoverLink(string page)
        {
            Regex reg = new Regex("<a href=\"(/media-dynamic/images/product/.*?.jpg).*?St&#246;rre framsida</a>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match match = reg.Match(page);
            if (match.Success)
            {
                return "http://cdon.se" + match.Groups[1].Value.Trim();
            }
            else
            {
                reg = new Regex("<div class=\"product-image-container\">.*?<img src=\"(/media-dynamic/images/product/.*?.jpg).*?class=\"product\"", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                // CRLF pairs are removed because "." does not match a newline, and the container
                // div and its img tag may sit on different lines.
                match = reg.Match(page.Replace("\r\n", ""));
                if (match.Success)
                {
                    return "http://cdon.se" + match.Groups[1].Value.Trim();
                }
            }

            return string.Empty;
        }
        private string getLabel(string page)
        {
            // Takes the cell text after "Label:" up to the first "&nbsp;", trimmed.
            Regex reg = new Regex("Label:.*?<td>(.*?)&nbsp;", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match match = reg.Match(page.Replace("\r\n", ""));
            if (match.Success)
            {
                return match.Groups[1].Value.Trim();
            }
            return string.Empty;
        }
        private string getArtist(string page)
        {
            // Artist comes from the first h2 and album from the first h1 after the main content
            // container.
            Regex reg = new Regex("<div class=\"main-content-container\">.*?<h2>(.*?)</h2>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match match = reg.Match(page.Replace("\r\n", ""));
            if (match.Success)
            {
                return match.Groups[1].Value.Trim();
            }
            return string.Empty;
        }
        private string getAlbum(string page)
        {
            Regex reg = new Regex("<div class=\"main-content-container\">.*?<h1>(.*?)</h1>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match match = reg.Match(page.Replace("\r\n", ""));
            if (match.Success)
            {
                return match.Groups[1].Value.Trim();
            }
            return string.Empty;
        }
        private string getYear(string page)
        {
            // Takes the first four consecutive digits anywhere after "Releasedatum:".
            Regex reg = new Regex(@"Releasedatum:.*?(\d{4})", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match match = reg.Match(page.Replace("\r\n", ""));
            if (match.Success)
            {
                return match.Groups[1].Value;
            }
            return string.Empty;
        }
        #endregion
        /// <summary>
        /// Read by both Search and Get when they fetch pages; starts as null until Proxy is set.
        /// </summary>
        private WebProxy proxy = null;
        /// <summary>
        /// %ARTIST% and %ALBUM% are replaced by Search; the query asks for 50 results per page and
        /// only that first page is read.
        /// </summary>
        public const string SEARCH_ADVANCED = @"http://cdon.se/musik/advanced-search?artist=%ARTIST%&artist-matchtype=1&format-id=&title=%ALBUM%&title-matchtype=1&genre-id=&track=&track-matchtype=1&price-from=&price-to=&soloist=&soloist-matchtype=1&orchestra=&orchestra-matchtype=1&composer=&composer-matchtype=1&conductor=&conductor-matchtype=1&catalognumber=&page-size=50&sort-order=60";
    }
}
