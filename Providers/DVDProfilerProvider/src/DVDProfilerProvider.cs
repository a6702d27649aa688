/*
 * Answers movie title searches from an XML collection export in the application's base directory,
 * giving plot, year, runtime and genres but no cover, rating or cast. LookupAll rebuilds one
 * shared list on each call from the export titles that contain the search text. Search turns those
 * matches into results whose link is the title itself. Get searches again with that link and keeps
 * the exact match. Both lock the shared list so one call cannot clear it while another reads it.
 */
using System;
using System.IO;
using System.Xml;
using System.Net;
using System.Security.Cryptography;
using System.Collections.Generic;

namespace GardeTia
{
    #region DVDProfiler MovieProvider
    public class DVDProfilerProvider : IMovieProviderExt
    {
        #region provider details
        private WebProxy proxy;

        public WebProxy Proxy
        {
            get { return proxy; }
            set { proxy = value; }
        }

        public string Name { get { return "DVDProfiler"; } }
        public string Language { get { return ""; } }
        public string Homepage { get { return "www.invelos.com"; } }
        public string Author { get { return "jdoe"; } }
        public string Version { get { return GetType().Module.Assembly.FullName.Split(",".ToCharArray())[1].Split("=".ToCharArray())[1]; } }
        public bool SupportsCover { get { return false; } }
        public bool SupportsPlot { get { return true; } }
        public bool SupportsRating { get { return false; } }
        public bool SupportsCastAndDirector { get { return false; } }
        #endregion

        #region IMovieProvider

        /// <summary>
        /// The link is the title as the export holds it; the list LookupAll shares is locked, as the
        /// host calls Get for several links at once.
        /// </summary>
        public MovieInfo Get(string Url)
        {
            lock (movies)
                return LookupAll(Url).Find(m => m.Title == Url);
        }

        public List<MovieInfoSearchResult> Search(string Title)
        {
            lock (movies)
                return LookupAll(Title).ConvertAll(m => new MovieInfoSearchResult { Title = m.Title, Link = m.Title });
        }

        public MovieProviderError Lookup(ref MovieInfo mt)
        {
            throw new NotImplementedException(); 
        }

        List<MovieInfo> movies = new List<MovieInfo>();
        string cookie = string.Empty;

        /// <summary>
        /// Returns the shared field itself, not a copy, so callers must finish with it before the
        /// next call clears it.
        /// </summary>
        public List<MovieInfo> LookupAll(string MovieTitle)
        {
            movies.Clear();
            // Any failure, such as a missing file or a missing child element, ends the scan
            // silently and keeps the entries added so far.
            try
            {
                XmlDocument xml = new XmlDocument();
                xml.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DVDProfilerExport.xml"));

                // The contains test is a case-sensitive substring match, so an empty search
                // matches every title.
                XmlNodeList titles = xml.SelectNodes("/Collection/DVD/Title[contains(.," + XPathLiteral(MovieTitle) + ")]");
                foreach (XmlNode subnode in titles)
                {
                    MovieInfo mvi = new MovieInfo();

                    mvi.Title = subnode.InnerText;
                    mvi.OriginalTitle = mvi.Title;
                    mvi.Year = subnode.ParentNode["ProductionYear"].InnerText;
                    mvi.Runtime = subnode.ParentNode["RunningTime"].InnerText;
                    mvi.Plot = subnode.ParentNode["Overview"].InnerText;
                    foreach (XmlNode genreNode in subnode.ParentNode["Genres"].ChildNodes)
                    {
                        mvi.Genres.Add(genreNode.InnerText);
                    }

                    movies.Add(mvi);
                }
            }
            catch { }

            return movies;
        }

        /// <summary>
        /// Quotes text as an XPath literal, which has no escape character, so it picks a quote type
        /// the value lacks. When both kinds are present it builds a concat: a'b"c becomes
        /// concat('a',"'",'b"c').
        /// </summary>
        private static string XPathLiteral(string value)
        {
            if (value == null) return "''";
            if (value.IndexOf('\'') < 0) return "'" + value + "'";
            if (value.IndexOf('"') < 0) return "\"" + value + "\"";
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }
        #endregion
    }
    #endregion
}
