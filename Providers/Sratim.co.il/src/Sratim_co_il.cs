/*
 * Scrapes movie details from the Sratim site for the IMovieProviderExt contract. Search
 * URL-encodes a title and downloads the site's search page. It turns each distinct movie id on
 * that page into a MovieInfoSearchResult whose Link is the movie page URL. Get takes such a URL,
 * downloads that page and fills a MovieInfo field by field, using the regex constants below and
 * the mUtils helpers. Both downloads read the page as UTF-8 and go through the one WebProxy held
 * by the instance, which a host can replace through Proxy before calling either method.
 */
using System;
using System.Text;
using Sratim.co.il.My;
using GardeTia;
using System.Reflection;

namespace Sratim.co.il
{
    /// <summary>
    /// The provider reports cover, plot and cast/director support but not rating, and Get never
    /// sets a rating.
    /// </summary>
    public class Sratim_co_il : IMovieProviderExt
    {
        #region "Private fields"
        /// <summary>
        /// Every download goes through this proxy. It starts as a new, empty WebProxy and can be
        /// swapped through Proxy.
        /// </summary>
        private System.Net.WebProxy oWebProxy;
        #endregion

        #region "Constants"
        private const string s_Name = "Sratim";
        private const string s_HomePage = "www.sratim.co.il";
        private const string s_Language = "Hebrew";
        private const string s_Author = "Ralveza";

        /// <summary>
        /// {0} receives the title after Search has already URL-encoded it.
        /// </summary>
        private const string s_Url_Recherche = @"http://www.sratim.co.il/movies/search.aspx?keyword={0}";
        /// <summary>
        /// Group 1 captures the movie id from each link to a movie page, and Search turns it into a
        /// full link with s_Url_File.
        /// </summary>
        private const string s_Pattern_ResultList = @"[\s|\t]<a\shref=""/movies/view\.aspx\?id\=(?<1>[^""]*)""";
        private const string s_Url_File = @"http://www.sratim.co.il/movies/view.aspx?id={0}";
        /// <summary>
        /// GetRegexResult applies each of the patterns below to the movie page and keeps group 1 of
        /// the first match, so every pattern must capture the wanted text in group 1.
        /// </summary>
        private const string s_Pattern_Title = @"<td\svalign=""top""\sstyle=""width:100%"">(?<1>.*?)</td>";
        private const string s_Pattern_OriginalTitle = @"Box_Corner""\salign\=""left""\snowrap\=""nowrap""><span\sdir\=""ltr""><b>(?<1>.*?)</b>";
        private const string s_Pattern_Year = @"Box_ProductionYear"">(?<1>.*?)</span>";
        private const string s_Pattern_Genre = @"ז'אנר:(?<1>.*?)<br";
        /// <summary>
        /// The director and actor patterns let the lazy group cross line breaks and stop one
        /// character before the next &lt;br. The result is a comma-separated run that Get strips of
        /// HTML and splits.
        /// </summary>
        private const string s_Pattern_Directors = @"במאי:</b>(?<1>(?:.|[\t\r\v\n\f])*?).<br";
        private const string s_Pattern_Actors = @"שחקנים:</b>(?<1>(?:.|[\t\r\v\n\f])*?).<br";
        private const string s_Pattern_Runtime = @"אורך:</b>\s(?<1>.*?)\s";
        private const string s_Pattern_Plot = @"תקציר:</u></b><br\s/>(?<1>.*)</";
        /// <summary>
        /// Prefixes the relative src of the main picture with the site root to form an absolute
        /// cover URL.
        /// </summary>
        private const string s_Url_Cover = "http://www.sratim.co.il/{0}";
        private const string s_Pattern_CoverLinkFront = @"src=""(?<1>.*?)""\sid=""ctl00_ctl00_Body_Body_Box_MainPicture";
        #endregion

        #region "Constructor"
        public Sratim_co_il()
        {
            oWebProxy = new System.Net.WebProxy();
        }
        #endregion

        #region "Properties"
        public string Name
        {
            get { return s_Name; }
        }

        public string Homepage
        {
            get { return s_HomePage; }
        }

        public string Language
        {
            get { return s_Language; }
        }

        public string Author
        {
            get { return s_Author; }
        }

        public string Version
        {
            // Assembly.FullName has the form "Name, Version=..., Culture=..., PublicKeyToken=...",
            // so the second comma field, split at '=', yields the version number.
            get { return GetType().Module.Assembly.FullName.Split(',')[1].Split('=')[1]; }
        }

        public System.Net.WebProxy Proxy
        {
            get { return oWebProxy; }
            set { oWebProxy = value; }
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
        #endregion

        #region "ProviderInterface"
        /// <summary>
        /// Fields whose pattern does not match come back empty, because GetRegexResult then returns
        /// its default. A failed download makes URLGet return error text instead of HTML, so every
        /// pattern misses. The plot is trimmed to 700 characters, and the line breaks that
        /// StripHTML makes from &lt;br&gt; tags are turned into spaces.
        /// </summary>
        public MovieInfo Get(string Url)
        {
            string sResult;
            sResult = mUtils.URLGet(Url, oWebProxy, Encoding.UTF8);
            var oReturnValue = new MovieInfo();

            // title

            oReturnValue.Title = System.Web.HttpUtility.HtmlDecode(mUtils.GetRegexResult(sResult, s_Pattern_Title));
            // The original title defaults to the Title just read, so a page without its own
            // original title repeats the title here.
            oReturnValue.OriginalTitle = System.Web.HttpUtility.HtmlDecode(mUtils.GetRegexResult(sResult, s_Pattern_OriginalTitle, oReturnValue.Title));

            // year

            oReturnValue.Year = mUtils.GetRegexResult(sResult, s_Pattern_Year);

            // runtime

            oReturnValue.Runtime = mUtils.TransformRuntime(mUtils.GetRegexResult(sResult, s_Pattern_Runtime));

            // genres

            var oGenres = new System.Collections.Generic.List<string>();
            // The capture is HTML-decoded, stripped of tags and split on commas. Items keep any
            // surrounding spaces, and a missing match gives a one-item list holding an empty
            // string.
            oGenres.AddRange(mUtils.StripHTML(System.Web.HttpUtility.HtmlDecode(mUtils.GetRegexResult(sResult, s_Pattern_Genre))).Split(','));
            oReturnValue.Genres = oGenres;

            // directors

            var oDirectors = new System.Collections.Generic.List<string>();
            oDirectors.AddRange(mUtils.StripHTML(System.Web.HttpUtility.HtmlDecode(mUtils.GetRegexResult(sResult, s_Pattern_Directors))).Split(','));
            oReturnValue.Directors = oDirectors;

            // actors

            var oActors = new System.Collections.Generic.List<string>();
            oActors.AddRange(mUtils.StripHTML(System.Web.HttpUtility.HtmlDecode(mUtils.GetRegexResult(sResult, s_Pattern_Actors))).Split(','));
            oReturnValue.Actors = oActors;

            // plot

            oReturnValue.Plot = mUtils.TrimPlot(System.Web.HttpUtility.HtmlDecode(mUtils.GetRegexResult(sResult, s_Pattern_Plot)), 700).Replace("\n", " ").Replace("\r", " ");

            // cover link
            oReturnValue.CoverLinkFront = mUtils.GetRegexResult(sResult, s_Pattern_CoverLinkFront);
            // Only a found src is prefixed. A page without the main picture therefore leaves
            // CoverLinkFront empty instead of pointing at the site root.
            if (!string.IsNullOrEmpty(oReturnValue.CoverLinkFront))
            {
                oReturnValue.CoverLinkFront = string.Format(s_Url_Cover, oReturnValue.CoverLinkFront);
            }

            return oReturnValue;
        }

        /// <summary>
        /// Only Link is filled on each result, in page order, one per distinct id. A page with no
        /// movie links, or a failed download, yields an empty list.
        /// </summary>
        public System.Collections.Generic.List<MovieInfoSearchResult> Search(string Title)
        {
            var oResults = new System.Collections.Generic.List<MovieInfoSearchResult>();
            string sUrl;
            bool bExist;
            string sResult;
            System.Text.RegularExpressions.Regex oRegex = new System.Text.RegularExpressions.Regex("");

            // get results
            int i = 0;
            // The title is encoded as UTF-8, the site's encoding, before it goes into the query string.
            Title = System.Web.HttpUtility.UrlEncode(Title, Encoding.UTF8);
            sUrl = Utility.FixUrl(string.Format(s_Url_Recherche, Title));
            sResult = mUtils.URLGet(sUrl, oWebProxy, Encoding.UTF8);

            // loop results
            oRegex = new System.Text.RegularExpressions.Regex(s_Pattern_ResultList);
            if (oRegex.IsMatch(sResult))
            {
                foreach (System.Text.RegularExpressions.Match oMatchCurr in oRegex.Matches(sResult))
                {
                    sUrl = oMatchCurr.Groups[1].Value;
                    if (!string.IsNullOrEmpty(sUrl))
                    {
                        bExist = false;
                        foreach (var oResultCurr in oResults)
                        {
                            // Duplicates are found by comparing the full link built from the id,
                            // so a movie linked several times on the page is listed once.
                            if (oResultCurr.Link == string.Format(s_Url_File, oMatchCurr.Groups[1].Value))
                            {
                                bExist = true;
                                break;
                            }
                        }

                        // new result
                        if (!bExist)
                        {
                            var oNewResult = new MovieInfoSearchResult();
                            oNewResult.Link = string.Format(s_Url_File, oMatchCurr.Groups[1].Value);
                            oResults.Add(oNewResult);
                        }

                        i = i + 1;
                    }
                }
            }

            return oResults;
        }
        #endregion

    }
}
