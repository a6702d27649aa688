/*
 * Scrapes movie details from a Finnish online store's web pages for a movie provider plug-in.
 * Search puts the encoded title into a URL template, downloads the result page through the
 * optional proxy and collects link and title pairs from title cells. Get downloads one product
 * page and passes it to ParsePage, which runs a separate regex extractor for each field. Each
 * extractor returns an empty string or an empty list when its pattern does not match, so a missing
 * field leaves a blank value rather than stopping the parse. Get returns the result only when both
 * a title and a year were found.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;

namespace GardeTia
{
    public class CDONFIProvider : IMovieProviderExt
    {
        /// <summary>
        /// Search replaces %QUERY% with the URL-encoded title; the template asks for 50 results per
        /// page, and Search fetches only that first page.
        /// </summary>
        public const String SEARCH_ADVANCED = @"http://cdon.fi/elokuvat/advanced-search?title=%QUERY%&title-matchtype=1&genre-id=&actor=&actor-matchtype=1&format-id=&director=&director-matchtype=1&price-from=&price-to=&page-size=50&sort-order=81";
        /// <summary>
        /// Passed to every download in Get and Search, so it must be set through Proxy before those
        /// calls to take effect.
        /// </summary>
        private WebProxy proxy;

        public WebProxy Proxy
        {
            get { return proxy; }
            set { proxy = value; }
        }

        public String Name
        {
            get
            {
                return "CDON.FI";
            }
        }

        public String Language
        {
            get
            {
                return "Finnish";
            }
        }

        public String Homepage
        {
            get
            {
                return @"www.cdon.fi";
            }
        }

        public String Author
        {
            get
            {
                return "jdoe";
            }
        }

        public String Version
        {
            get
            {
                return GetType().Module.Assembly.FullName.Split(',')[1].Split('=')[1];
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
            get { return false; }
        }

        public bool SupportsCastAndDirector
        {
            get { return true; }
        }

        public MovieInfo Get(String Url)
        {
            String page;
            MovieInfo info;

            if (String.IsNullOrEmpty(Url))
                return null;

            page = Utility.GetPage(Url, proxy);

            info = ParsePage(page);
            // The page itself carries no link back to the product, so the requested URL is stored
            // here.
            info.Link = Url;

            // Title and year are the only fields treated as required; a page missing either yields
            // null even if the other fields parsed.
            if (info.Title != "" && info.Year != "") return info;
            return null;
        }

        public List<MovieInfoSearchResult> Search(String Title)
        {
            MovieInfoSearchResult res;
            List<MovieInfoSearchResult> results = new List<MovieInfoSearchResult>();
            String url, page;
            if (String.IsNullOrEmpty(Title))
                return results;

            // The title is turned into bytes with the system's default encoding before URL
            // encoding, so letters such as ä become percent-escapes of that code page rather than
            // of UTF-8.
            url = SEARCH_ADVANCED.Replace("%QUERY%", System.Web.HttpUtility.UrlEncode(System.Text.Encoding.Default.GetBytes(Title)));
            page = Utility.GetPage(url, proxy);

            // Group 1 is the href and group 2 the anchor text; both use lazy matching, so each
            // stops at the first closing quote or closing anchor.
            System.Text.RegularExpressions.Regex regx = new System.Text.RegularExpressions.Regex(@"<td class=""title""><a href=""(.*?)"".*?>(.*?)</a>", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
            System.Text.RegularExpressions.MatchCollection matches = regx.Matches(page);

            foreach (System.Text.RegularExpressions.Match match in matches)
            {
                res = new MovieInfoSearchResult();
                res.Link = match.Groups[1].Value;
                res.Title = match.Groups[2].Value;
                // Any result whose title contains a slash is left out of the list.
                if (!res.Title.Contains(@"/"))
                    results.Add(res);
            }

            return results;
        }

        /// <summary>
        /// Strips a four-digit year in parentheses and a few fixed suffixes, e.g. "Movie (2008)
        /// (Blu-Ray)" becomes "Movie". The suffix replacements are case-sensitive, so "(blu-ray)"
        /// would stay.
        /// </summary>
        String makeTitleClean(String title)
        {
            string retval;
            //remove (year)
            System.Text.RegularExpressions.Regex regx = new System.Text.RegularExpressions.Regex(@"\(\d{4}\)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            retval = regx.Replace(title, "");
            retval = retval.Replace("(2 disc)", "");
            retval = retval.Replace("(3 disc)", "");
            retval = retval.Replace("(Blu-Ray)", "");
            retval = retval.Replace("(Svensk udgave)", "");
            return retval.Trim();
        }

        MovieInfo ParsePage(String page)
        {
            MovieInfo info = new MovieInfo();

            info.CoverLinkFront = getCoverLink(page);
            // Cleaning runs before tag removal, so the suffixes are matched against the raw HTML
            // text of the title.
            info.Title = Utility.RemoveHTMLTagsAndDecodeHTML(makeTitleClean(getTitle(page)));
            info.OriginalTitle = Utility.RemoveHTMLTagsAndDecodeHTML(makeTitleClean(getOriginalTitle(page)));
            info.Plot = Utility.RemoveHTMLTagsAndDecodeHTML(getPlot(page));
            info.Runtime = getRunTime(page);
            info.Year = getYear(page);
            info.Genres = getGenres(page);
            info.Actors = getActors(page);
            info.Directors = getDirectors(page);
            return info;
        }

        private String getCoverLink(string page)
        {
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"<a href=""(/media-dynamic/images/product/.*?.jpg).*?Suurempi etukansi</a>", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
            System.Text.RegularExpressions.Match match = reg.Match(page);
            if (match.Success)
            {
                // The captured path is relative to the site, so it is prefixed with the host to
                // form a full address.
                return "http://cdon.fi" + match.Groups[1].Value.Trim();
            }
            return String.Empty;
        }


		private String getPlot(String page)
		{
            // Removing CRLF pairs lets '.' span a description that runs over several lines; a lone
            // '\n' would still end the match early and leave the plot empty.
            page = page.Replace("\r\n", "");
			System.Text.RegularExpressions.Regex regPlot = new System.Text.RegularExpressions.Regex(@"<div class=""description-container"">(.*?)</div>", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
			System.Text.RegularExpressions.Match match = regPlot.Match(page);
			if (match.Success) 
			{
				return match.Groups[1].Value.Trim();
			}
            return String.Empty;
		}

		private String getRunTime(String page)
		{
			// Takes the first table cell holding only two or three digits followed by &nbsp;, e.g.
			// "<td>118&nbsp;</td>" gives "118"; any earlier cell of that shape would be taken
			// instead.
			System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"<td>(\d{2,3})&nbsp;</td>", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
			System.Text.RegularExpressions.Match match = reg.Match(page);
			if (match.Success) 
			{
				return match.Groups[1].Value;
			}
			return String.Empty;
		}

        private String getTitle(String page)
        {
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"<title>(.*?)- CDON.COM", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
            System.Text.RegularExpressions.Match match = reg.Match(page);
            if (match.Success)
            {
                return match.Groups[1].Value.Trim();
            }
            return String.Empty;
        }

        private String getOriginalTitle(String page)
        {
            // The greedy '.*\n' runs to the end of the label's line, so the value must sit in the
            // first table cell ending in &nbsp; on the very next line; '.' also matches a trailing
            // '\r', so CRLF pages work.
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"Alkuper.*\n.*?<td>(.*?)&nbsp;</td>", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
            System.Text.RegularExpressions.Match match = reg.Match(page);
            if (match.Success)
            {
                return match.Groups[1].Value;
            }
            return String.Empty;
        }

        private String getYear(String page)
        {
            // Same two-line layout as the original title: the label's line, then the first four
            // digits opening a cell on the following line.
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"Tuotantovuosi:.*\n.*?<td>(\d{4})", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
            System.Text.RegularExpressions.Match match = reg.Match(page);
            if (match.Success)
            {
                return match.Groups[1].Value;
            }
            return String.Empty;
        }

        private List<String> getGenres(String page)
        {
            List<String> lista = new List<String>();
            // Here '.*<td>' on the second line is greedy, so the last cell on that line is taken
            // rather than the first.
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"Kategoria:.*\n.*<td>(.*?)&nbsp;</td>", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
            System.Text.RegularExpressions.Match match = reg.Match(page);
            if (match.Success)
            {                
                string genreText = System.Web.HttpUtility.HtmlDecode(match.Groups[1].Value);
                string[] genres = genreText.Split(',');
                foreach (string s in genres)
                {
                    // Pieces are trimmed and dropped if empty, equal to "Trailer" ignoring case,
                    // or containing "Midprice:"; e.g. "Draama, Trailer, Komedia" gives ["Draama",
                    // "Komedia"].
                    if (s.Trim().Length != 0 && String.Compare(s.Trim(), "Trailer", true) != 0 && !s.Contains("Midprice:"))
                    {
                        // The text was already decoded once before splitting; each piece is
                        // decoded again here.
                        lista.Add(System.Web.HttpUtility.HtmlDecode(s.Trim()));
                    }
                }                                           
            }
            return lista;
        }
        private System.Collections.Generic.List<string> getActors(string page)
        {
            System.Collections.Generic.List<string> ret = new System.Collections.Generic.List<string>();
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"ytteli.*?<td>(.*?)</td>", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
            System.Text.RegularExpressions.Match match;
            // Line breaks are removed first so the lazy gap after the label can reach a table cell
            // on a later line; the cell ends at its first closing tag.
            page = page.Replace("\r\n", "");
            match = reg.Match(page);
            if (match.Success)
            {
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("<a.*?>(.*?)</a>", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
                // Each anchor text inside the cell becomes one name, e.g. "<a href=x>A</a>, <a
                // href=y>B</a>" gives ["A", "B"]; plain text outside anchors is ignored.
                System.Text.RegularExpressions.MatchCollection names = regex.Matches(match.Groups[1].Value);


                foreach (System.Text.RegularExpressions.Match m in names)
                {
                    ret.Add(System.Web.HttpUtility.HtmlDecode(m.Groups[1].Value.Trim()));
                }
            }
            return ret;
        }
        private System.Collections.Generic.List<string> getDirectors(string page)
        {
            System.Collections.Generic.List<string> ret = new System.Collections.Generic.List<string>();
            // Scans the whole page for every link whose href contains the director path; repeated
            // links give repeated names, and no line breaks are removed because each link is
            // expected on one line.
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"/elokuvat/ohjaaja.*?>(.*?)</a>", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
            System.Text.RegularExpressions.MatchCollection matches = reg.Matches(page);
            foreach (System.Text.RegularExpressions.Match m in matches)
            {
                ret.Add(System.Web.HttpUtility.HtmlDecode(m.Groups[1].Value.Trim()));
            }
            return ret;
        }
    }
}
