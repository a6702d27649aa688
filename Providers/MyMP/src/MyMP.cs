/*
 * Implements a movie-information provider whose site-specific behavior comes from an XML
 * configuration: search URL templates, a regular expression per field, encodings and limits.
 * Construction picks a configuration file, deserializes it into a MyMPConfig and copies names,
 * flags and patterns into fields. Search formats each enabled site's URL with the encoded title
 * and a page number. It turns regex matches into results whose Link holds detail URLs separated by
 * newlines. Get later splits that Link, downloads each page and fills a MovieInfo from the
 * configured patterns. Dbg appends to a log beside the module when Debug is set.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;
using System.IO;
using System.Net;
using System.Xml;
using System.Web;
using System.Xml.Serialization;

namespace MyMP
{
    public class MyMP : GardeTia.IMovieProviderExt
    {
        #region variables
        /// <summary>
        /// Trimmed copies of the configuration's descriptive strings, filled by
        /// InitializeConfiguration.
        /// </summary>
        private string s_Name = "";
        private string s_HomePage = "";
        private string s_Language = "";
        private string s_Version = "";
        private string s_Author = "";
        /// <summary>
        /// Proxy handed to every Utils download and file-existence call in this class; it can be
        /// replaced through Proxy.
        /// </summary>
        WebProxy oWebProxy = new WebProxy();
        /// <summary>
        /// Current configuration; Dbg reads its Debug flag, so it has to be assigned before
        /// anything is logged.
        /// </summary>
        private MyMPConfig oConfig;

        /// <summary>
        /// Configuration path chosen by the string constructor; empty means Load picks a file
        /// through GetFirstIniFile.
        /// </summary>
        private string s_IniFile = "";

        private bool b_SupportsCastAndDirector;
        private bool b_SupportsCover;
        private bool b_SupportsPlot;
        private bool b_SupportsRating;

        /// <summary>
        /// Single-field patterns copied at construction; the list patterns, separators and cover
        /// options are instead read from oConfig on each Get call.
        /// </summary>
        private string s_Pattern_Title;
        private string s_Pattern_OriginalTitle;
        private string s_Pattern_Year;
        private string s_Pattern_Certification;
        private string s_Pattern_Runtime;
        private string s_Pattern_Plot;
        private string s_Pattern_CoverLinkFront;
        private string s_Pattern_CoverUrl;
        private string s_Pattern_HowGotoCoverUrl;
        private string s_Pattern_CoverLinkFront2;

        private string s_DebugFile;
        #endregion

        /// <summary>
        /// Replacing the configuration swaps oConfig only; the name, flags and patterns already
        /// copied by InitializeConfiguration keep their old values.
        /// </summary>
        public MyMPConfig Configuration
        {
            set
            {
                oConfig = value;
            }
            get
            {
                return oConfig;
            }
        }

        #region Constructor

        /// <summary>
        /// Builds the log path by cutting the module's full path at its last directory separator,
        /// then loads with no explicit file, so Load falls back to GetFirstIniFile.
        /// </summary>
        public MyMP()
        {
            s_DebugFile = GetType().Module.FullyQualifiedName.Remove(GetType().Module.FullyQualifiedName.LastIndexOf(Path.DirectorySeparatorChar)) + Path.DirectorySeparatorChar + "MyMovieProvider.log";

            InitializeConfiguration();
        }

        /// <param name="sFileName">path for the configuration file to load *or not*.
        /// if it's a file, then load the configuration from it
        /// if the file with ".ini" appended is found then load the configuration from it
        /// else load the default configuration.
        /// </param>
        public MyMP(string sFileName)
        {
            // Resolution order: the given path if it exists, else the path with ".ini" appended,
            // else empty so Load searches the module directory.
            if (!File.Exists(sFileName))
            {
                s_IniFile = sFileName + ".ini";
                if (!File.Exists(s_IniFile))
                {
                    s_IniFile = "";
                }
            }
            else
            {
                s_IniFile = sFileName;
            }

            s_DebugFile = GetType().Module.FullyQualifiedName.Remove(GetType().Module.FullyQualifiedName.LastIndexOf(Path.DirectorySeparatorChar)) + Path.DirectorySeparatorChar + "MyMovieProvider.log";

            InitializeConfiguration();
        }

        /// <summary>
        /// Chooses a configuration among the .ini files beside the module and rotates across calls,
        /// remembering the last choice in a temp file named from the hash of the assembly name.
        /// Only files whose text contains &lt;/mympconfig&gt; in any case count, and the first
        /// listed one is the default. The loop takes the first listed candidate whose path compares
        /// greater than the remembered one. Example with a.ini then b.ini listed: nothing
        /// remembered gives a.ini, a.ini remembered gives b.ini, and b.ini remembered finds nothing
        /// greater, so it falls back to a.ini.
        /// </summary>
        private string GetFirstIniFile()
        {
            string sIni = "";
            string sIni_Cached = "";
            string sIni_Default = "";
            string sContent;
            string sTempFile = "\\xini" + GetType().Assembly.FullName.GetHashCode().ToString() + ".tmp";
            string sDirectorySearch = GetType().Module.FullyQualifiedName.TrimEnd(GetType().Module.Name.ToCharArray());

            if (File.Exists(System.IO.Path.GetTempPath() + sTempFile))
            {
                sIni = File.ReadAllText(System.IO.Path.GetTempPath() + sTempFile);

                sIni_Cached = sIni;
            }

            foreach (string sFileScript in Directory.GetFiles(sDirectorySearch, "*.ini", SearchOption.TopDirectoryOnly))
            {

                sContent = File.ReadAllText(sFileScript);

                if (sContent.ToLower().Contains("</mympconfig>"))
                {
                    if (sIni_Default == "")
                        sIni_Default = sFileScript;

                    if (sFileScript.CompareTo(sIni) > 0)
                    {
                        sIni = sFileScript;
                        break;
                    }
                }
            }

            // Nothing picked leaves sIni equal to the remembered value (or empty), and both cases
            // take the default.
            if (sIni == "" || sIni == sIni_Cached)
            {
                sIni = sIni_Default;
            }

            // The choice is written back so the next call moves on to the following file; an empty
            // choice is written too.
            File.WriteAllText(System.IO.Path.GetTempPath() + sTempFile, sIni);

            return sIni;
        }

        /// <summary>
        /// Starts from a fresh MyMPConfig so its declared defaults remain if Load finds no file or
        /// deserialization fails, then copies values out of whichever object Load left in oConfig.
        /// </summary>
        private void InitializeConfiguration()
        {
            oConfig = new MyMPConfig();

            Load();

            // Descriptive strings are trimmed of tabs, line breaks and spaces that surround XML
            // element text.
            s_Name = oConfig.Name.Trim("\t\r\n ".ToCharArray());
            s_HomePage = oConfig.HomePage.Trim("\t\r\n ".ToCharArray());
            s_Language = oConfig.Language.Trim("\t\r\n ".ToCharArray());
            s_Version = oConfig.Version.Trim("\t\r\n ".ToCharArray());
            s_Author = oConfig.Author.Trim("\t\r\n ".ToCharArray());

            b_SupportsCastAndDirector = oConfig.SupportsCastAndDirector;
            b_SupportsCover = oConfig.SupportsCover;
            b_SupportsPlot = oConfig.SupportsPlot;
            b_SupportsRating = oConfig.SupportsRating;

            s_Pattern_Title = oConfig.RegExp_Title;
            s_Pattern_OriginalTitle = oConfig.RegExp_OriginalTitle;
            s_Pattern_Year = oConfig.RegExp_Year;
            s_Pattern_Certification = oConfig.RegExp_Certification;
            s_Pattern_Runtime = oConfig.RegExp_Runtime;
            s_Pattern_Plot = oConfig.RegExp_Plot;
            s_Pattern_CoverLinkFront = oConfig.RegExp_CoverLinkFront;
            s_Pattern_CoverUrl = oConfig.RegExp_CoverUrl;
            s_Pattern_HowGotoCoverUrl = oConfig.RegExp_HowGotoCoverUrl;
            s_Pattern_CoverLinkFront2 = oConfig.RegExp_CoverLinkFront2;
        }

        #endregion

        #region Properties

        public string Homepage
        {
            get
            {
                return s_HomePage;
            }
        }

        public string Language
        {
            get
            {
                return s_Language;
            }
        }

        public string Name
        {
            get
            {
                return s_Name;
            }
        }

        public string Version
        {
            get
            {
                string sVersion;
 
                sVersion = GetType().Module.Assembly.FullName;
                sVersion = sVersion.Split(",".ToCharArray())[1].Split("=".ToCharArray())[1];
                sVersion = sVersion.Split(".".ToCharArray())[0] + "." + sVersion.Split(".".ToCharArray())[1] + "." + s_Version;

                return sVersion;
            }
        }

        public string Author
        {
            get
            {
                return s_Author;
            }
        }

        public WebProxy Proxy
        {
            set
            {
                oWebProxy = value;
            }
            get
            {
                return oWebProxy;
            }
        }

        public bool SupportsCover
        {
            get
            {
                return b_SupportsCover;
            }
        }

        public bool SupportsPlot
        {
            get
            {
                return b_SupportsPlot;
            }
        }

        public bool SupportsRating
        {
            get
            {
                return b_SupportsRating;
            }
        }

        public bool SupportsCastAndDirector
        {
            get
            {
                return b_SupportsCastAndDirector;
            }
        }
        #endregion
        #region public Method

        /// <summary>
        /// Url may hold several detail-page URLs separated by newlines, as built by Search. Each is
        /// downloaded and parsed in turn, and the loop stops after the first page that yields a
        /// non-empty plot. Fields start empty or null before the try block, so a partly filled
        /// object is still returned after an exception, which is only logged.
        /// </summary>
        public GardeTia.MovieInfo Get(string Url)
        {
            GardeTia.MovieInfo oMovieInfo = new GardeTia.MovieInfo();

            string sContent = "";
            int iRetry = 0;

            // initialize
            oMovieInfo.Link = "";
            oMovieInfo.Title = "";
            oMovieInfo.OriginalTitle = "";
            oMovieInfo.Year = "";
            oMovieInfo.Runtime = "";
            oMovieInfo.ProviderName = Name;
            oMovieInfo.Plot = "";
            oMovieInfo.Description = "";
            oMovieInfo.Genres = null;
            oMovieInfo.Directors = null;
            oMovieInfo.Actors = null;
            oMovieInfo.Covers = null;
            oMovieInfo.Rating = "";
            oMovieInfo.CoverLinkFront = "";
            oMovieInfo.Certification = "";
            oMovieInfo.Countries = null;

            Dbg("Get details at: " + Url + " (through " + oWebProxy.ToString() + ")");
            try
            {
                foreach (string sUrl in Url.Split("\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
                {
                    // try with the server ...
                    do
                    {
                        if (iRetry > 0)
                        {
                            Dbg("Retry download for " + sUrl);
                        }
                        // The last two arguments are derived flags: whether Method is empty and
                        // whether a cookie-priming URL is configured.
                        sContent = Utils.URLGet(sUrl, oWebProxy, oConfig.Content_Encoding, oConfig.Referer, oConfig.Method == "", oConfig.Cookies_First_Call != "");
                        // A response starting with "error on" is logged and replaced by an empty
                        // string, which passes the null check below, so the patterns then run
                        // against empty text.
                        if (sContent.StartsWith("error on"))
                        {
                            Dbg(sContent);
                            sContent = "";
                        }
                        iRetry++;
                    }
                    while (sContent == null && iRetry < 1);

                    // In debug mode the raw page is stored on the result; each later URL
                    // overwrites it.
                    if (oConfig.Debug)
                    {
                        oMovieInfo.HTML = sContent;
                    }

                    if (sContent != null)
                    {
                        Dbg("Content length=" + sContent.Length.ToString() + " for " + sUrl);

                        // The current field value, possibly set from an earlier URL, goes in as
                        // GetRegexResult's third argument. Titles are HTML-decoded and stripped of
                        // markup, and OriginalTitle falls back to Title when it comes out empty.
                        oMovieInfo.Title = Utils.StripHTML(HttpUtility.HtmlDecode(Utils.GetRegexResult(sContent, s_Pattern_Title, oMovieInfo.Title, 0, false)).Trim());
                        oMovieInfo.OriginalTitle = Utils.StripHTML(HttpUtility.HtmlDecode(Utils.GetRegexResult(sContent, s_Pattern_OriginalTitle, oMovieInfo.OriginalTitle, 0, false)));
                        if (oMovieInfo.OriginalTitle == "") oMovieInfo.OriginalTitle = oMovieInfo.Title;
                        oMovieInfo.Year = Utils.GetRegexResult(sContent, s_Pattern_Year, oMovieInfo.Year, 0, false);
                        oMovieInfo.Certification = Utils.GetRegexResult(sContent, s_Pattern_Certification, oMovieInfo.Certification, 0, false);
                        oMovieInfo.Runtime = Utils.TransformRuntime(Utils.GetRegexResult(sContent, s_Pattern_Runtime, oMovieInfo.Runtime, 0, false), oConfig.RuntimeHourSeparator);

                        // The plot pattern runs on a copy in which line feeds, carriage returns
                        // and tabs can each be turned into spaces, so a pattern using '.' can span
                        // wrapped HTML; every other field keeps reading the untouched content.
                        string sTemp = sContent;
                        if (oConfig.ReplaceLFbySpaceBeforeRegExpPlot)
                        {
                            sTemp = sTemp.Replace("\n", " ");
                        }
                        if (oConfig.ReplaceCRbySpaceBeforeRegExpPlot)
                        {
                            sTemp = sTemp.Replace("\r", " ");
                        }
                        if (oConfig.ReplaceTBbySpaceBeforeRegExpPlot)
                        {
                            sTemp = sTemp.Replace("\t", " ");
                        }

                        // Plot and Description are reset for each URL, and the plot's emptiness
                        // decides whether the URL loop ends; Plot is cut to PlotMaxSize and
                        // Description to 128 through Utils.TrimPlot.
                        oMovieInfo.Plot = "";
                        oMovieInfo.Description = "";
                        if (b_SupportsPlot)
                        {
                            oMovieInfo.Plot = Utils.TrimPlot(Utils.StripHTML(HttpUtility.HtmlDecode(Utils.GetRegexResult(sTemp, s_Pattern_Plot, "", 0, false)))
                                            , oConfig.PlotMaxSize);
                            oMovieInfo.Description = Utils.TrimPlot(oMovieInfo.Plot, 128);
                        }

                        // List fields share one scheme. The match, or all matches when the
                        // MultipleMatches flag is set, is trimmed, the separator becomes a comma,
                        // HTML is decoded and stripped, and the text is split on commas with empty
                        // parts dropped. Each item is trimmed and, with FirstUpper, gets an
                        // upper-case first letter. Example: "drama / comedy" with separator " / "
                        // becomes "drama,comedy", then "Drama" and "Comedy". A comma inside a name
                        // also splits it, and the field stays null when nothing matched.
                        List<string> generes = new List<string>();
                        sTemp = Utils.GetRegexResult(sContent, oConfig.RegExp_Genres, "", 0, oConfig.Genres_MultipleMatches).Trim();
                        if (sTemp != "")
                        {
                            if (oConfig.Genres_Separator != "")
                            {
                                sTemp = sTemp.Replace(oConfig.Genres_Separator, ",");
                            }
                            generes.AddRange(Utils.StripHTML(HttpUtility.HtmlDecode(sTemp)).Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries));

                            for (int i = 0; i <= generes.Count - 1; i++)
                            {
                                generes[i] = generes[i].Trim();

                                if (oConfig.Genres_FirstUpper && generes[i] != "")
                                {
                                    generes[i] = generes[i].Substring(0, 1).ToUpper() + generes[i].Substring(1);
                                }
                            }
                            oMovieInfo.Genres = generes;
                        }

                        // Genres and countries are read whatever the support flags say, unlike
                        // directors and actors below.
                        List<string> countries = new List<string>();
                        sTemp = Utils.GetRegexResult(sContent, oConfig.RegExp_Countries, "", 0, oConfig.Countries_MultipleMatches).Trim();
                        if (sTemp != "")
                        {
                            if (oConfig.Countries_Separator != "")
                            {
                                sTemp = sTemp.Replace(oConfig.Countries_Separator, ",");
                            }
                            countries.AddRange(Utils.StripHTML(HttpUtility.HtmlDecode(sTemp)).Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries));

                            for (int i = 0; i <= countries.Count - 1; i++)
                            {
                                countries[i] = countries[i].Trim();

                                if (oConfig.Countries_FirstUpper && countries[i] != "")
                                    countries[i] = countries[i].Substring(0, 1).ToUpper() + countries[i].Substring(1);
                            }
                            oMovieInfo.Countries = countries;
                        }

                        // Directors and actors are extracted only when cast support is declared;
                        // otherwise both stay null.
                        if (b_SupportsCastAndDirector)
                        {
                            List<string> directors = new List<string>();
                            sTemp = Utils.GetRegexResult(sContent, oConfig.RegExp_Directors, "", 0, oConfig.Directors_MultipleMatches).Trim();
                            if (sTemp != "")
                            {
                                if (oConfig.Directors_Separator != "")
                                {
                                    sTemp = sTemp.Replace(oConfig.Directors_Separator, ",");
                                }
                                directors.AddRange(Utils.StripHTML(HttpUtility.HtmlDecode(sTemp)).Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries));

                                for (int i = 0; i <= directors.Count - 1; i++)
                                {
                                    directors[i] = directors[i].Trim();

                                    if (oConfig.Directors_FirstUpper && directors[i] != "")
                                    {
                                        directors[i] = directors[i].Substring(0, 1).ToUpper() + directors[i].Substring(1);
                                    }
                                }
                                oMovieInfo.Directors = directors;
                            }

                            List<string> actors = new List<string>();
                            sTemp = Utils.GetRegexResult(sContent, oConfig.RegExp_Actors, "", 0, oConfig.Actors_MultipleMatches).Trim();
                            if (sTemp != "")
                            {
                                if (oConfig.Actors_Separator != "")
                                {
                                    sTemp = sTemp.Replace(oConfig.Actors_Separator, ",");
                                }
                                actors.AddRange(Utils.StripHTML(HttpUtility.HtmlDecode(sTemp)).Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries));

                                for (int i = 0; i <= actors.Count - 1; i++)
                                {
                                    actors[i] = actors[i].Trim();

                                    if (oConfig.Actors_FirstUpper && actors[i] != "")
                                    {
                                        actors[i] = actors[i].Substring(0, 1).ToUpper() + actors[i].Substring(1);
                                    }
                                }
                                oMovieInfo.Actors = actors;
                            }
                        }

                        if (b_SupportsRating)
                        {
                            // Rating patterns are tried in configured order. The first whose
                            // result after Utils.TransformRating with RatingRate passes
                            // Utils.IsSingle and converts to a non-zero number wins, with a
                            // decimal comma turned into a dot. A rating of zero counts as no
                            // match.
                            foreach (string sRegExp in oConfig.RegExp_Rating)
                            {
                                sTemp = Utils.TransformRating(Utils.GetRegexResult(sContent, sRegExp, "", 0, false), oConfig.RatingRate);
                                if (Utils.IsSingle(sTemp) && Convert.ToSingle(sTemp) != 0)
                                {
                                    oMovieInfo.Rating = sTemp.Replace(",", ".");
                                    break;
                                }
                            }
                        }

                        // The front cover can come from two routes: a direct link on the page,
                        // then an indirect one in which a captured value is formatted into
                        // HowGotoCoverUrl, that page is fetched and CoverLinkFront2 extracts the
                        // image link. The indirect result replaces the direct one only when
                        // Utils.URLFileExists succeeds and reports the file present.
                        if (b_SupportsCover)
                        {
                            string sCoverUrl = "";
                            string sContentTemp = "";
                            bool bFileExists = false;

                            // CoverLinkFront
                            sCoverUrl = Utils.GetRegexResult(sContent, s_Pattern_CoverLinkFront, "", 0, false);
                            if (sCoverUrl != "" && !sCoverUrl.StartsWith("http://") && !sCoverUrl.StartsWith("https://"))
                            {
                                sCoverUrl = sUrl.Remove(sUrl.IndexOf("/", 8)) + sCoverUrl;
                            }
                            // A direct link whose existence can't be checked or confirmed is
                            // dropped.
                            if (!Utils.URLFileExists(sCoverUrl, oWebProxy, out bFileExists) || !bFileExists)
                            {
                                sCoverUrl = "";
                            }

                            // CoverUrl
                            sTemp = Utils.GetRegexResult(sContent, s_Pattern_CoverUrl, "", 0, false);
                            if (sTemp != "")
                            {
                                // get the cover image url
                                sContentTemp = Utils.URLGet(string.Format(s_Pattern_HowGotoCoverUrl, sTemp), oWebProxy, oConfig.Content_Encoding, oConfig.Referer, oConfig.Method == "", oConfig.Cookies_First_Call != "");

                                // CoverLinkFront2
                                sTemp = Utils.GetRegexResult(sContentTemp, s_Pattern_CoverLinkFront2, "", 0, false);
                                if (Utils.URLFileExists(sTemp, oWebProxy, out bFileExists))
                                {
                                    if (bFileExists)
                                    {
                                        sCoverUrl = sTemp;
                                    }
                                }
                            }

                            if (sCoverUrl != "")
                            {
                                oMovieInfo.CoverLinkFront = sCoverUrl;
                            }

                            // Extra covers are gathered only when RegExp_GetCovers is set. If
                            // RegExp_GetCovers_Url captures something, it is formatted into
                            // RegExp_GetCovers_Url_Transform and that page is searched; otherwise
                            // the detail page itself is.
                            if (oConfig.RegExp_GetCovers != "")
                            {
                                sTemp = Utils.GetRegexResult(sContent, oConfig.RegExp_GetCovers_Url, "", 0, false);

                                if (sTemp != "")
                                {
                                    sContentTemp = Utils.URLGet(string.Format(oConfig.RegExp_GetCovers_Url_Transform, sTemp), oWebProxy, oConfig.Content_Encoding, oConfig.Referer, oConfig.Method == "", oConfig.Cookies_First_Call != "");
                                }
                                else
                                {
                                    sContentTemp = sContent;
                                }

                                // Matches are requested in multiple mode and split on commas; each
                                // candidate is trimmed and optionally rewritten by a plain string
                                // replace of Results_Replace_From with Results_Replace_To.
                                sTemp = Utils.GetRegexResult(sContentTemp, oConfig.RegExp_GetCovers, "", 0, true).Trim();

                                List<string> covers = new List<string>();
                                int iCoverCount = 0;

                                covers.AddRange(sTemp.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries));

                                foreach (string sCover in covers)
                                {
                                    if (sCover != "")
                                    {
                                        if (oConfig.RegExp_GetCovers_Results_Replace_From != "")
                                        {
                                            sCoverUrl = sCover.Trim().Replace(oConfig.RegExp_GetCovers_Results_Replace_From, oConfig.RegExp_GetCovers_Results_Replace_To);
                                        }
                                        else
                                        {
                                            sCoverUrl = sCover.Trim();
                                        }

                                        // Covers becomes a list as soon as one non-empty candidate
                                        // is seen, so it can end up empty rather than null when
                                        // none is accepted.
                                        if (oMovieInfo.Covers == null)
                                        {
                                            oMovieInfo.Covers = new List<string>();
                                        }

                                        // A candidate is kept only if it differs from the front
                                        // cover, isn't listed yet and is confirmed to exist. The
                                        // conditions short-circuit, so no request is made for a
                                        // duplicate. Collection stops once RegExp_GetCovers_Max
                                        // covers are added, 5 with the default.
                                        if ((sCoverUrl != oMovieInfo.CoverLinkFront) && !oMovieInfo.Covers.Contains(sCoverUrl) && Utils.URLFileExists(sCoverUrl, oWebProxy, out bFileExists) && bFileExists)
                                        {
                                            oMovieInfo.Covers.Add(sCoverUrl);
                                            iCoverCount++;
                                        }
                                    }
                                    if (iCoverCount >= oConfig.RegExp_GetCovers_Max)
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        // Link records the URL parsed last; a non-empty plot ends the loop so
                        // later alternatives aren't fetched.
                        oMovieInfo.Link = sUrl;

                        if (oMovieInfo.Plot != "")
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Dbg("Error in get method (url=" + Url + "), " + e.Message);
            }
            Dbg("Returned details for url '" + Url + "'" + System.Environment.NewLine
                + "    * Title: " + oMovieInfo.Title + " (" + oMovieInfo.OriginalTitle + ")" + System.Environment.NewLine
                + "    * Link: " + oMovieInfo.Link + System.Environment.NewLine
                + "    * year: " + oMovieInfo.Year + " | runtime: " + oMovieInfo.Runtime + " | rating: " + oMovieInfo.Rating + System.Environment.NewLine
                + "    * plot length: " + oMovieInfo.Plot.Length.ToString() + " | cover: " + oMovieInfo.CoverLinkFront);

            return oMovieInfo;
        }

        /// <summary>
        /// Queries each enabled site in configured order and collects results until the global
        /// MaxResult or the site's own MaxResult is reached. Each result's Link is every
        /// MoviePlotLink template formatted with the captured Link group, joined by newlines, which
        /// is the form Get splits.
        /// </summary>
        public List<GardeTia.MovieInfoSearchResult> Search(string Title)
        {
            List<GardeTia.MovieInfoSearchResult> lOMovieInfoSearch = new List<GardeTia.MovieInfoSearchResult>();

            int iPage;

            string sEncodedTitle;
            string sUrl;
            string sOriginal;
            string sTitleFound;

            string sDataHTML = "";
            Regex rRE = new Regex("");

            Dbg("Assembly: " + GetType().Module.Assembly.FullName + ", " + GetType().Module.Assembly.ImageRuntimeVersion);
  
            // A configured cookie URL is fetched first, and only while Utils.dCookie is empty; its
            // response is overwritten by the first search page.
            if (oConfig.Cookies_First_Call != "" && Utils.dCookie.Count < 1)
            {
                sDataHTML = Utils.URLGet(oConfig.Cookies_First_Call, oWebProxy, oConfig.Content_Encoding, oConfig.Referer, oConfig.Method == "", oConfig.Cookies_First_Call != "");
            }

            int imax, i;

            foreach (Search oSearchUrl in oConfig.SearchUrls)
            {
                if (oSearchUrl.Enabled)
                {
                    Dbg("Using '" + oSearchUrl.Url + "'");
                    // iPage feeds the {1} placeholder. i starts at 1 and rises with each result
                    // this site adds, so the site cap is hit when MaxResult < i: with the default
                    // 15, i is 16 after the 15th result.
                    iPage = 1;
                    i = 1;
                    do
                    {
                        // In the URL template, {0} is the title URL-encoded with TitleEncoding and
                        // {1} is the page number.
                        sEncodedTitle = HttpUtility.UrlEncode(Title, oConfig.Title_Encoding);
                        sUrl = string.Format(oSearchUrl.Url, sEncodedTitle, iPage);

                        //Get url
                        sDataHTML = Utils.URLGet(sUrl, oWebProxy, oConfig.Content_Encoding, oConfig.Referer, oConfig.Method == "", oConfig.Cookies_First_Call != "");
                        Dbg("Get url: '" + sUrl + "' (using " + oConfig.ContentEncoding + ")");

                        //process the result
                        rRE = new Regex(oSearchUrl.RegExp);
                        if (rRE.IsMatch(sDataHTML))
                        {
                            imax = rRE.Matches(sDataHTML).Count;

                            Dbg(imax + " matches found");

                            foreach (System.Text.RegularExpressions.Match oMRE in rRE.Matches(sDataHTML))
                            {
                                sUrl = oMRE.Groups["Link"].Value;

                                if (sUrl != "")
                                {

                                    // A match is a duplicate when an existing result's Link
                                    // contains any of this site's templates formatted with the new
                                    // Link value. The inner break leaves only the template loop,
                                    // but the flag stays set.
                                    bool b_isAlreadyAdded = false;
                                    foreach (GardeTia.MovieInfoSearchResult m in lOMovieInfoSearch)
                                    {
                                        foreach (String s in oSearchUrl.MoviePlotLink)
                                        {
                                            if (m.Link.Contains(string.Format(s,
                                                new object[] { sUrl })))
                                            {
                                                b_isAlreadyAdded = true;
                                                break;
                                            }
                                        }
                                    }

                                    if (!b_isAlreadyAdded)
                                    {
                                        sEncodedTitle = oMRE.Groups["Title"].Value;
                                        sOriginal = oMRE.Groups["Original"].Value;
                                        if (sOriginal == "") sOriginal = sEncodedTitle;

                                        sEncodedTitle = Utils.StripHTML(sEncodedTitle);
                                        sOriginal = Utils.StripHTML(sOriginal);

                                        // Titles are compared after lower-casing, turning : / * ?
                                        // < > and backslash into spaces, and trimming.
                                        sTitleFound = sEncodedTitle.ToLower().Replace(':', ' ').Replace('/', ' ').Replace('*', ' ').Replace('?', ' ').Replace('<', ' ').Replace('>', ' ').Replace('\\', ' ').Trim();
                                        string sTitleSearch = Title.ToLower().Replace(':', ' ').Replace('/', ' ').Replace('*', ' ').Replace('?', ' ').Replace('<', ' ').Replace('>', ' ').Replace('\\', ' ').Trim();
                                        string sOriginalFound = sOriginal.ToLower().Replace(':', ' ').Replace('/', ' ').Replace('*', ' ').Replace('?', ' ').Replace('<', ' ').Replace('>', ' ').Replace('\\', ' ').Trim();

                                        // With filtering on, a result still passes if it is this
                                        // site's first and AlwaysGetFirstResult is set, or if the
                                        // found title is at most 15 characters longer than the
                                        // query. It also passes if the lowered original or the
                                        // found title equals the query, if either length is within
                                        // 3 of the query's, or if page 1 had fewer than 4 matches.
                                        // Example: a 5-letter query accepts any found title of up
                                        // to 20 characters.
                                        if (!oConfig.FilterEnabled || (i < 2 && oConfig.AlwaysGetFirstResult)
                                            || sTitleFound.Length <= sTitleSearch.Length + 15
                                            || sOriginal.ToLower() == sTitleSearch
                                            || sTitleFound == sTitleSearch
                                            || Math.Abs(sOriginalFound.Length - sTitleSearch.Length) < 4
                                            || Math.Abs(sTitleFound.Length - sTitleSearch.Length) < 4
                                            || imax < 4 && iPage == 1)
                                        {
                                            GardeTia.MovieInfoSearchResult oMovieInfoSearch = new GardeTia.MovieInfoSearchResult();
                                            oMovieInfoSearch.Title = sEncodedTitle;
                                            oMovieInfoSearch.Link = "";

                                            foreach (String sURL in oSearchUrl.MoviePlotLink)
                                            {
                                                // Each template's {0} receives the captured Link;
                                                // the trailing newline is trimmed after the loop.
                                                oMovieInfoSearch.Link += string.Format(sURL, new object[] { sUrl }) + '\n';
                                            }

                                            oMovieInfoSearch.Link = oMovieInfoSearch.Link.TrimEnd(new char[] { '\n' });
                                            Dbg("Add title '" + sEncodedTitle + "' at '" + oMovieInfoSearch.Link + "' to result list");

                                            lOMovieInfoSearch.Add(oMovieInfoSearch);
                                            i++;

                                            // This break leaves the match loop; the same check
                                            // after the page repeats it to leave the page loop
                                            // too.
                                            if (lOMovieInfoSearch.Count >= oConfig.MaxResult || oSearchUrl.MaxResult < i)
                                            {
                                                Dbg("Maximum result reached!");
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            Dbg("Title '" + sEncodedTitle + "' doesn't sound good enough, skipped");
                                        }
                                    }
                                    else
                                    {
                                        Dbg("Url '" + sUrl + "' already added, skipped");
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With no list match, a match of the detail title pattern means the
                            // search landed directly on a movie page. Its first group becomes the
                            // title, and the search URL itself becomes the link.
                            rRE = new Regex(oConfig.RegExp_Title);
                            if (rRE.IsMatch(sDataHTML))
                            {
                                Dbg("Search send us directly to the movie page!");

                                Match oRE = rRE.Matches(sDataHTML)[0];
                                GardeTia.MovieInfoSearchResult oMovieInfoSearch = new GardeTia.MovieInfoSearchResult();

                                oMovieInfoSearch.Title = HttpUtility.HtmlDecode(oRE.Groups[1].Value);
                                oMovieInfoSearch.Link = sUrl;

                                Dbg("Add title '" + sEncodedTitle + "' to result list");

                                lOMovieInfoSearch.Add(oMovieInfoSearch);
                                i++;

                                if (lOMovieInfoSearch.Count >= oConfig.MaxResult || oSearchUrl.MaxResult < i)
                                {
                                    Dbg("Maximum result reached!");
                                    break;
                                }
                            }
                            else
                            {
                                Dbg("Regexp did not find any match!");
                            }
                        }

                        iPage++;
                        if (lOMovieInfoSearch.Count >= oConfig.MaxResult || oSearchUrl.MaxResult < i)
                        {
                            Dbg("Maximum result reached!");
                            break;
                        }
                    }
                    while (oSearchUrl.NextPage != "" && oSearchUrl.Url.Contains("{1}") && sDataHTML.ToLower().Contains(oSearchUrl.NextPage));
                    // Only the global cap skips the remaining sites; a site that reaches its own
                    // cap just hands over to the next one.
                    if (lOMovieInfoSearch.Count >= oConfig.MaxResult)
                    {
                        break;
                    }
                }
                else
                {
                    Dbg("Skip '" + oSearchUrl.Url + "' (disabled)");
                }
            }

            return lOMovieInfoSearch;
        }

        #endregion

        #region config

        /// <summary>
        /// Deserializes the chosen file into oConfig with DTD processing prohibited and no XML
        /// resolver. If the file is missing or deserialization throws, oConfig stays the default
        /// object created by InitializeConfiguration.
        /// </summary>
        void Load()
        {
            string sIni;

            if (s_IniFile != "")
            {
                sIni = s_IniFile;
            }
            else
            {
                sIni = GetFirstIniFile();
            }

            if (File.Exists(sIni))
            {
                XmlSerializer oXmlSerializer = new XmlSerializer(typeof(MyMPConfig), new Type[] { typeof(MyMPConfig), typeof(Search) });
                StringReader oStringReader = new StringReader(File.ReadAllText(sIni));
                XmlReaderSettings oXmlReaderSettings = new XmlReaderSettings();
                oXmlReaderSettings.DtdProcessing = DtdProcessing.Prohibit;
                oXmlReaderSettings.XmlResolver = null;

                try
                {
                    oConfig = (MyMPConfig)oXmlSerializer.Deserialize(XmlReader.Create(oStringReader, oXmlReaderSettings));
                }
                catch (Exception)
                {
                }

                oStringReader.Close();
                oStringReader.Dispose();
            }
        }

        /// <summary>
        /// Appends one line tagged with the time and provider name when Debug is on, opening and
        /// closing the log on each call; FileShare.ReadWrite lets other handles hold the file
        /// meanwhile.
        /// </summary>
        void Dbg(string sText)
        {
            if (oConfig.Debug)
            {
                sText = string.Format("{1:yyyy-MM-dd HH:mm:ss} [{2}] - {0}", sText, DateTime.Now, s_Name);

                StreamWriter oSW = new StreamWriter(new FileStream(s_DebugFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite, 512, true), Encoding.UTF8);
                oSW.WriteLine(sText);
                oSW.Close();
                oSW.Dispose();
                oSW = null;
            }
        }

        #endregion
    }
}
