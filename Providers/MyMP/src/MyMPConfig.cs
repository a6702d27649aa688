/*
 * Holds the settings MyMP deserializes from XML: descriptive fields, capability flags, search
 * sites, the regular expression for each detail field, and limits for results, plot size and
 * covers. Public fields carry declared defaults that remain when an element is absent. Encodings
 * are written as names in the XML and reach MyMP as Encoding objects through separate read-only
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MyMP
{
    public class MyMPConfig
    {
        #region informations

        public string Name;
        public string HomePage;
        public string Language;
        public bool SupportsCastAndDirector;
        public bool SupportsCover;
        public bool SupportsPlot;
        public bool SupportsRating;

        public string Version = "0.0";
        public string Author = "";

        #endregion

        #region Search
        private Encoding o_TitleEncoding;
        /// <summary>
        /// Maps the configured name to an encoding: "utf-8" in any case gives UTF8, names starting
        /// with "windows-" go to Encoding.GetEncoding, and anything else falls back to
        /// Encoding.Default. Reading it back gives "Default" or the encoding's BodyName.
        /// </summary>
        public string TitleEncoding
        {
            get
            {
                if (o_TitleEncoding.Equals(Encoding.Default))
                {
                    return "Default";
                }
                else
                {
                    return o_TitleEncoding.BodyName;
                }
            }
            set
            {
                switch (value.ToLower())
                {
                    case "utf-8":
                        o_TitleEncoding = Encoding.UTF8;
                        break;
                    default:
                        if (value.ToLower().StartsWith("windows-"))
                        {
                            o_TitleEncoding = Encoding.GetEncoding(value.ToLower());
                        }
                        else
                        {
                            o_TitleEncoding = Encoding.Default;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Having only a getter, XmlSerializer leaves this out; MyMP uses it to URL-encode search
        /// titles.
        /// </summary>
        public Encoding Title_Encoding
        {
            get
            {
                return o_TitleEncoding;
            }
        }

        public int MaxResult = 15;
        public bool AlwaysGetFirstResult = true;
        public bool FilterEnabled = true;

        public List<Search> SearchUrls;
        #endregion

        #region Details

        private Encoding o_ContentEncoding;
        /// <summary>
        /// Same mapping as TitleEncoding; the resulting Content_Encoding is handed to every
        /// Utils.URLGet call in MyMP.
        /// </summary>
        public string ContentEncoding
        {
            get
            {
                if (o_ContentEncoding.Equals(Encoding.Default))
                {
                    return "Default";
                }
                else
                {
                    return o_ContentEncoding.BodyName;
                }
            }
            set
            {
                switch (value.ToLower())
                {
                    case "utf-8":
                        o_ContentEncoding = Encoding.UTF8;
                        break;
                    default:
                        if (value.ToLower().StartsWith("windows-"))
                        {
                            o_ContentEncoding = Encoding.GetEncoding(value.ToLower());
                        }
                        else
                        {
                            o_ContentEncoding = Encoding.Default;
                        }
                        break;
                }
            }
        }

        public Encoding Content_Encoding
        {
            get
            {
                return o_ContentEncoding;
            }
        }

        /// <summary>
        /// MyMP passes only whether Method is empty. Cookies_First_Call is both a URL fetched
        /// before searching and, through its non-emptiness, a flag for each download.
        /// </summary>
        public string Method = "";
        public string Referer = "";
        public string Cookies_First_Call = "";

        public string RegExp_Title;
        public string RegExp_OriginalTitle;
        public string RegExp_Year = "";
        public string RegExp_Certification = "";
        public string RuntimeHourSeparator = "";
        public string RegExp_Runtime = "";

        public bool ReplaceLFbySpaceBeforeRegExpPlot;
        public bool ReplaceCRbySpaceBeforeRegExpPlot;
        public bool ReplaceTBbySpaceBeforeRegExpPlot;
        public string RegExp_Plot;
        /// <summary>
        /// Maximum plot length handed to Utils.TrimPlot.
        /// </summary>
        public int PlotMaxSize = 724;

        public bool Genres_FirstUpper;
        public bool Genres_MultipleMatches;
        public string Genres_Separator = "";
        public string RegExp_Genres;

        public bool Directors_FirstUpper;
        public bool Directors_MultipleMatches;
        public string Directors_Separator = "";
        public string RegExp_Directors;

        public bool Actors_FirstUpper;
        public bool Actors_MultipleMatches;
        public string Actors_Separator = "";
        public string RegExp_Actors;

        public bool Countries_FirstUpper;
        public bool Countries_MultipleMatches;
        public string Countries_Separator = "";
        public string RegExp_Countries;

        public string RegExp_CoverLinkFront;
        public string RegExp_CoverUrl;
        public string RegExp_HowGotoCoverUrl;
        public string RegExp_CoverLinkFront2;

        public string RegExp_GetCovers_Url = "";
        public string RegExp_GetCovers_Url_Transform = "";
        public string RegExp_GetCovers = "";
        public string RegExp_GetCovers_Results_Replace_From = "";
        public string RegExp_GetCovers_Results_Replace_To = "";
        /// <summary>
        /// Maximum number of extra covers Get collects beyond the front cover.
        /// </summary>
        public int RegExp_GetCovers_Max = 5;

        /// <summary>
        /// Rating patterns tried in order until one yields a non-zero number; RatingRate goes with
        /// each to Utils.TransformRating.
        /// </summary>
        public List<string> RegExp_Rating;
        public float RatingRate = 2;

        #endregion

        /// <summary>
        /// The lists are created up front so a configuration without search or rating elements
        /// leaves them empty rather than null.
        /// </summary>
        public MyMPConfig()
        {
            SearchUrls = new List<Search>();
            RegExp_Rating = new List<string>();
        }

        /// <summary>
        /// Turns on MyMP's log and keeps each downloaded page's HTML on the returned MovieInfo.
        /// </summary>
        public bool Debug;
    }
}
