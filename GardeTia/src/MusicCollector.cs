/*
 * Gathers album metadata and cover images from several music providers in parallel on a
 * SmartThreadPool. Collect queues one Search work item per album and provider pair. Each Search
 * asks its provider for matches and queues one Get work item per match into the same pool. Each
 * Get downloads the full album info, may save a cover and thumbnail to the temp folder, and
 * appends to the shared result list under a lock. Collect blocks until the pool is idle, then
 * sorts the results by year, newest first.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Drawing;
using System.Threading;
using System.Web;
using Amib.Threading;

using GardeTia.Common;
using GardeTia.Localization;

namespace GardeTia
{
    public class MusicCollector
    {
        #region Properties

        private List<AlbumInfo> albums = new List<AlbumInfo>();
        public List<AlbumInfo> Albums
        {
            get { return albums; }
        }

        private List<IMusicProvider> providers = new List<IMusicProvider>();
        public List<IMusicProvider> Providers
        {
            get { return providers; }
        }

        /// <summary>
        /// A provider must also be in this list for Get to download covers from it; List.Contains
        /// checks membership, so it uses the provider object's Equals.
        /// </summary>
        private List<IMusicProvider> coverProviders = new List<IMusicProvider>();
        public List<IMusicProvider> CoverProviders
        {
            get { return coverProviders; }
        }

        /// <summary>
        /// Get writes to this list from several pool threads at once, so additions lock on it;
        /// Collect clears it at the start of each run.
        /// </summary>
        private List<AlbumCollectorSearchResult> searchResult = new List<AlbumCollectorSearchResult>();
        public List<AlbumCollectorSearchResult> SearchResult
        {
            get { return searchResult; }
        }

        /// <summary>
        /// Handlers run on whichever pool thread raises the event, not on the thread that called
        /// Collect.
        /// </summary>
        public event AlbumCollectorEvent OnStatusUpdate;

        private int threadCount = 10;
        public int Threads
        {
            // Collect builds each new pool from stpStartInfo, so setting this before Collect sets
            // the worker limit for that run; the default is 10.
            set
            {
                threadCount = value;
                stpStartInfo.MaxWorkerThreads = threadCount;
            }
            get
            {
                return threadCount;
            }
        }
        #endregion

        
        private STPStartInfo stpStartInfo;
        private SmartThreadPool smartThreadPool;

        public MusicCollector()
        {
            stpStartInfo = new STPStartInfo();
            stpStartInfo.MinWorkerThreads = 1;
            stpStartInfo.MaxWorkerThreads = threadCount;
        }

        #region Methods
        /// <summary>
        /// Any earlier pool is disposed before a new one is built from the current settings. Each
        /// album is copied once per provider, so concurrent searches never share an AlbumInfo; for
        /// example, 3 albums and 2 providers queue 6 Search items.
        /// </summary>
        public void Collect()
        {
            if (smartThreadPool != null)
            {
                smartThreadPool.Dispose();
                smartThreadPool = null;
            }
            smartThreadPool = new SmartThreadPool(stpStartInfo);

            searchResult.Clear();
            AlbumInfo ai;
            foreach (AlbumInfo album in albums)
            {
                foreach (IMusicProvider provider in providers)
                {
                    ai = album.Copy();
                    smartThreadPool.QueueWorkItem<AlbumInfo, IMusicProvider, bool>(Search, ai, provider);
                }
            }


            // WaitForIdle also covers the Get items that Search queues, because each Search queues
            // them before it finishes, so the pool never becomes idle in between.
            smartThreadPool.WaitForIdle();
            searchResult.Sort(new AlbumCollectorSearchResultComparer());
        }

        /// <summary>
        /// Fetches full info for ai.Link and copies the folder fields from the search copy onto the
        /// provider's result before recording it. On an exception the error is only logged: nothing
        /// is added and no Finished event is raised. The return value is always true.
        /// </summary>
        public bool Get(AlbumInfo ai, IMusicProvider provider)
        {
            string ts = string.Empty;
            try
            {
                if (OnStatusUpdate != null)
                {
                    OnStatusUpdate(this, new AlbumCollectorEventArgs(AlbumCollectorStatus.DownloadingMovieInfo, ai));
                }
                // The thread id is written as three-digit lowercase hex to tag log lines; for
                // example, 26 becomes "01a".
                ts = Thread.CurrentThread.ManagedThreadId.ToString("x3");
                Log.Write("Downloading '" + ai.Link + "' from " + provider.Name + " (thread 0x" + ts + ")");
                AlbumInfo albumInfo;

                albumInfo = provider.Get(ai.Link);

                if (albumInfo != null)
                {
                    albumInfo.FolderName = string.Copy(ai.FolderName);
                    albumInfo.FolderNameClean = string.Copy(ai.FolderNameClean);
                    albumInfo.TitleDirectory = string.Copy(ai.TitleDirectory);

                    if (coverProviders.Contains(provider))
                    {
                        //Download cover
                        if (albumInfo.CoverLinkFront.Length > 0)
                        {
                            if (OnStatusUpdate != null)
                            {
                                OnStatusUpdate(this, new AlbumCollectorEventArgs(AlbumCollectorStatus.DownloadingMovieInfo, ai));
                            }
                            Image cImage;
                            Image cSavedImage;
                            Image cThumbImage;
                            WebClient wc;

                            // A fresh GUID gives each downloaded cover its own temp file names, so
                            // parallel Get calls never write to the same files.
                            albumInfo.GUID = Guid.NewGuid().ToString();

                            string cName = Path.Combine(System.IO.Path.GetTempPath(), "tmp_" + albumInfo.GUID + ".jpg");
                            string cThumb = Path.Combine(System.IO.Path.GetTempPath(), "tmp_thumb_" + albumInfo.GUID + ".jpg");

                            Log.Write("Downloading cover picture '" + albumInfo.CoverLinkFront + "' -> '" + cName + "' (thread 0x" + ts + ")");
                            wc = new WebClient();

                            Stream cStream = wc.OpenRead(albumInfo.CoverLinkFront);
                            cImage = Image.FromStream(cStream);

                            // When the provider name starts with this prefix, ignoring case, the
                            // cover goes through a provider-specific adjustment before it is
                            // saved.
                            if (provider.Name.StartsWith("Amazon", StringComparison.CurrentCultureIgnoreCase))
                            {
                                cImage = Utility.AdjustAmazonCover(cImage);
                            }
                            cImage.Save(cName);
                            cImage.Dispose();
                            cStream.Close();
                            if (OnStatusUpdate != null)
                            {
                                OnStatusUpdate(this, new AlbumCollectorEventArgs(AlbumCollectorStatus.DownloadingMovieInfo, ai));
                            }
                            Log.Write("Generating thumbnail image '" + cThumb + "' Quality: " + AppConfig.Instance.Settings.CoverQuality + " (thread 0x" + ts + ")");
                            // The thumbnail is made from the saved file, because the in-memory
                            // image was disposed above; it is resized to 147 by 200 and saved at
                            // the configured cover quality.
                            cSavedImage = Image.FromFile(cName);
                            cThumbImage = HelperEx.ResizeImage(cSavedImage, 147, 200);
                            Utility.SaveJpeg(cThumb, cThumbImage, AppConfig.Instance.Settings.CoverQuality);
                            cThumbImage.Dispose();
                            cSavedImage.Dispose();

                        }
                    }

                    // The lock is needed because several Get items can append at once and List is
                    // not thread-safe.
                    lock (searchResult)
                    {
                        searchResult.Add(new AlbumCollectorSearchResult(albumInfo, provider));
                    }


                }
                if (OnStatusUpdate != null)
                {
                    OnStatusUpdate(this, new AlbumCollectorEventArgs(AlbumCollectorStatus.Finished, ai));
                }


            }
            catch (Exception ex)
            {
                Log.Write("ERROR (thread 0x" + ts + "): " + ex.Message);
            }
            return true;
        }

        /// <summary>
        /// Runs once per album and provider. Each match becomes a copy of ai with its Link set and
        /// is queued for Get on the same pool. On any exception it logs and raises Error instead of
        /// SearchCompleted; it always returns true.
        /// </summary>
        public bool Search(AlbumInfo ai, IMusicProvider provider)
        {
            string ts = string.Empty;
            try
            {
                ts = Thread.CurrentThread.ManagedThreadId.ToString("x3");
                Log.Write("Searching for '" + ai.FolderNameClean + "' at " + provider.Name + " (thread 0x" + ts + ")");
                if (OnStatusUpdate != null)
                {
                    OnStatusUpdate(this, new AlbumCollectorEventArgs(AlbumCollectorStatus.Searching, ai));
                }
                List<AlbumInfoSearchResult> matches = provider.Search(ai.Artist, ai.Title);

                Log.Write(provider.Name + " returned " + matches.Count + " title(s) for '" + ai.FolderNameClean + "' (thread 0x" + ts + ")");

                for (int i = 0; i < matches.Count; i++)
                {
                    AlbumInfo album = ai.Copy();
                    album.Link = matches[i].Link;

                    smartThreadPool.QueueWorkItem<AlbumInfo, IMusicProvider, bool>(Get, album, provider);
                }


                if (OnStatusUpdate != null)
                {
                    OnStatusUpdate(this, new AlbumCollectorEventArgs(AlbumCollectorStatus.SearchCompleted, ai));
                }

            }
            catch (Exception ex)
            {
                Log.Write("ERROR (thread 0x" + ts + "): " + ex.Message);

                if (OnStatusUpdate != null)
                {
                    OnStatusUpdate(this, new AlbumCollectorEventArgs(AlbumCollectorStatus.Error, ai));
                }
            }
            return true;
        }

        #endregion

    }

    /// <summary>
    /// Sorts by Year in descending order by comparing y with x using culture-sensitive string
    /// comparison; for example, "2005" sorts before "1999".
    /// </summary>
    internal class AlbumCollectorSearchResultComparer : IComparer<AlbumCollectorSearchResult>
    {
        public int Compare(AlbumCollectorSearchResult x, AlbumCollectorSearchResult y)
        {
            return string.Compare(y.AlbumInfo.Year, x.AlbumInfo.Year);
        }
    }
}
