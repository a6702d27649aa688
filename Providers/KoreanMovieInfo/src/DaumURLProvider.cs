/*
 * Presents the Daum movie source to the host as a provider by implementing three provider
 * interfaces explicitly, so its members can be reached only through those interface types. Get and
 * Search pass their argument straight to DaumMovieInfoGenerator.GetMovieInfo and
 * DaumSearcher.Search, and nothing is kept between calls. Every other member returns a fixed
 * value: the name, homepage, language, author, version and feature flags.
 */
using System;
using System.Collections.Generic;
using GardeTia;
using GardeTia.WebAccess;

namespace KoreanMovieInfo
{
    public class DaumURLProvider: IMovieProviderExt, IMovieProvider, IProviderBase
    {
        private static readonly string NAME = "Daum Movie in Korean";
        /// <summary>
        /// A bare host name with no scheme, returned as the homepage.
        /// </summary>
        private static readonly string URL = "www.daum.net";

        #region IMovieProvider Members

        /// <summary>
        /// Returns whatever the generator builds for the URL; the URL is neither checked nor cached
        /// here.
        /// </summary>
        MovieInfo IMovieProvider.Get(string Url)
        {
            return DaumMovieInfoGenerator.GetMovieInfo(Url);
        }

        List<MovieInfoSearchResult> IMovieProvider.Search(string Title)
        {
            return DaumSearcher.Search(Title);
        }

        /// <summary>
        /// All four Supports flags are constant true, so the host is told that cast, cover, plot
        /// and rating can all be supplied.
        /// </summary>
        bool IMovieProvider.SupportsCastAndDirector
        {
            get { return true; }
        }

        bool IMovieProvider.SupportsCover
        {
            get { return true; }
        }

        bool IMovieProvider.SupportsPlot
        {
            get { return true; }
        }

        /// <summary>
        /// Reports rating support; both page parsers read the rating through InfoGeneratorBase.GetRating.
        /// </summary>
        bool IMovieProvider.SupportsRating
        {
            get { return true; }
        }

        #endregion

        #region IMovieProviderExt Members

        string IMovieProviderExt.Author
        {
            get { return "GarnoRen Inc."; }
        }

        string IMovieProviderExt.Version
        {
            get { return "1.0.3"; }
        }
        #endregion

        #region IProviderBase Members

        string IProviderBase.Homepage
        {
            get { return URL; }
        }

        string IProviderBase.Language
        {
            get { return Constants.Language; }
        }

        string IProviderBase.Name
        {
            get { return NAME; }
        }

        System.Net.WebProxy IProviderBase.Proxy
        {
            get
            {
                return null;
            }
            set
            {

            }
        }

        #endregion
    }
}
