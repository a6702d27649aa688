/*
 * Gathers movie details, cover images and fan art for a list of movies by querying pluggable
 * providers on a SmartThreadPool. Collect builds a fresh pool, then for each movie and each
 * provider queues a Search and waits for it. Each Search asks its provider for matching titles and
 * queues one Get per match into the same pool. Get downloads the details and images and appends
 * results to shared lists under a lock. Collect waits until the pool is idle, then sorts the movie
 * results newest year first; progress is reported through OnStatusUpdate, raised on pool threads.
 */
namespace GardeTia
{
	#region Using Directives
	using System;
	using System.Collections.Generic;
	using System.Net;
	using System.IO;
	using System.Threading;
	using System.Drawing;
	using System.Text.RegularExpressions;

	using Amib.Threading;

	using GardeTia.Common;
	#endregion

	public class MovieCollector
	{
		#region Events
		/// <summary>
		/// Raised from inside Search and Get, which run on pool worker threads, so handlers run on
		/// those threads rather than on the thread that called Collect.
		/// </summary>
		public event MovieCollectorEvent OnStatusUpdate;
		#endregion

		#region Private Members
		private List<MovieInfo> movies = new List<MovieInfo>();
		private List<IMovieProviderExt> providers = new List<IMovieProviderExt>();
		/// <summary>
		/// Get downloads covers only when its provider is found here with Contains; a provider also
		/// has to be in Providers for Collect to search with it at all.
		/// </summary>
		private List<IMovieProviderExt> coverProviders = new List<IMovieProviderExt>();
		private List<IFanArtProvider> fanArtProviders = new List<IFanArtProvider>();

		/// <summary>
		/// Filled concurrently by Get on pool threads, with each Add made under a lock on the list
		/// itself, and cleared at the start of every Collect.
		/// </summary>
		private List<MovieCollectorSearchResult> searchResult = new List<MovieCollectorSearchResult>();
		private List<FanArtCollectorSearchResult> searchResultFanArt = new List<FanArtCollectorSearchResult>();

		/// <summary>
		/// Defaults to 10 and becomes MaxWorkerThreads for the pool, while MinWorkerThreads stays
		/// at 1.
		/// </summary>
		private int threadCount = 10;
		private STPStartInfo stpStartInfo;
		/// <summary>
		/// Replaced on every Collect. Search queues Get work items into it, so Search depends on
		/// Collect having created it first.
		/// </summary>
		private SmartThreadPool smartThreadPool;
		#endregion

		#region Public Properties
		public List<MovieInfo> Movies
		{
			get
			{
				return movies;
			}
		}

		public List<IMovieProviderExt> Providers
		{
			get
			{
				return providers;
			}
		}

		public List<IFanArtProvider> FanArtProviders
		{
			get
			{
				return fanArtProviders;
			}
		}

		public List<IMovieProviderExt> CoverProviders
		{
			get
			{
				return coverProviders;
			}
		}

		public List<MovieCollectorSearchResult> SearchResult
		{
			get
			{
				return searchResult;
			}
		}

		public List<FanArtCollectorSearchResult> SearchResultFanArt
		{
			get
			{
				return searchResultFanArt;
			}
		}

		public int Threads
		{
			get
			{
				return threadCount;
			}
			set
			{
				threadCount = value;
				// Only stpStartInfo is updated here, and Collect builds each new pool from it.
				stpStartInfo.MaxWorkerThreads = threadCount;
			}
		}
		#endregion

		#region Constructor
		public MovieCollector()
		{
			stpStartInfo = new STPStartInfo();
			stpStartInfo.MinWorkerThreads = 1;
			stpStartInfo.MaxWorkerThreads = threadCount;
		}
		#endregion

		#region Public Methods
		public void Collect()
		{
			// A pool left over from an earlier Collect is disposed before a new one is built from
			// the current settings.
			if (smartThreadPool != null)
			{
				smartThreadPool.Dispose();
				smartThreadPool = null;
			}
			smartThreadPool = new SmartThreadPool(stpStartInfo);

			searchResult.Clear();
			searchResultFanArt.Clear();

			//scanning Movies
			foreach (MovieInfo movieInfo in movies)
			{
				//scanning FanArtProviders
				foreach (IFanArtProvider ffProvider in fanArtProviders)
				{
					// Each work item is handed movieInfo.Copy(), and Search may set IMDBLink on
					// the MovieInfo it receives.
					MovieInfo m = movieInfo.Copy();
					IWorkItemResult<bool> ffItemResult = smartThreadPool.QueueWorkItem(new Amib.Threading.Func<MovieInfo, IFanArtProvider, bool>(Search), m, ffProvider);
					Exception ffException = null;
					// GetResult blocks until this Search has run, so the searches themselves go
					// one at a time and only the Get items they queue run in parallel. The out
					// parameter receives any exception the work item threw.
					ffItemResult.GetResult(out ffException);
					if (ffException != null)
						Log.Write("ERROR (MovieCollect): " + ffException.Message);
				}

				//scanning Providers
				foreach (IMovieProviderExt movieProvider in providers)
				{
					MovieInfo m = movieInfo.Copy();
					IWorkItemResult<bool> ffItemResult = smartThreadPool.QueueWorkItem(new Amib.Threading.Func<MovieInfo, IMovieProviderExt, bool>(Search), m, movieProvider);
					Exception ffException = null;
					ffItemResult.GetResult(out ffException);
					if (ffException != null)
						Log.Write("ERROR (MovieCollect): " + ffException.Message);
				}
			}

			// WaitForIdle returns once no work items remain, including every Get queued from
			// inside Search. Only after that is searchResult complete and safe to sort.
			smartThreadPool.WaitForIdle();
			smartThreadPool.Shutdown();

			// sort searchResult
			searchResult.Sort(new MovieCollectorSearchResultComparer());
		}

		/// <summary>
		/// Downloads the fan art behind mi.Link and adds one result per backdrop thumbnail to
		/// searchResultFanArt. It always returns true, and failures show up only in the log.
		/// </summary>
		public bool Get(MovieInfo mi, IFanArtProvider provider)
		{
			string ffThreadID = string.Empty;
			try
			{
				if (OnStatusUpdate != null)
					OnStatusUpdate(this, new MovieCollectorEventArgs(MovieCollectorStatus.DownloadingMovieInfo, mi));

				// Thread id as lowercase hex padded to three digits, so id 26 becomes "01a"; it
				// tags every log line from this call.
				ffThreadID = Thread.CurrentThread.ManagedThreadId.ToString("x3");
				Log.Write("Downloading '" + mi.Link + "' from " + provider.Name + " (thread 0x" + ffThreadID + ")");

				FanArtInfo ffFanArtInfo = provider.Get(mi.Link);
				if (ffFanArtInfo != null)
				{
					foreach (BackDrop ffBackDrop in ffFanArtInfo.BackDrops)
					{
						// Backdrops with an empty ThumbUrl are skipped. Each other thumbnail is
						// read into memory and stored with its own copy of the movie info. An
						// exception here leaves the loop, so later backdrops and the Finished
						// event are skipped.
						if (ffBackDrop.ThumbUrl != string.Empty)
						{
							MovieInfo ffMovieInfo = mi.Copy();

							WebClient ffWebClient = new WebClient();
							Stream ffResStream = ffWebClient.OpenRead(ffBackDrop.ThumbUrl);
							Image ffImage = Image.FromStream(ffResStream);
							ffResStream.Close();

							lock (searchResultFanArt)
								searchResultFanArt.Add(new FanArtCollectorSearchResult(ffMovieInfo, ffFanArtInfo, ffBackDrop, ffImage, provider));
						}
					}
				}

				if (OnStatusUpdate != null)
					OnStatusUpdate(this, new MovieCollectorEventArgs(MovieCollectorStatus.Finished, mi));
			}
			catch (Exception e)
			{
				Log.Write("ERROR (thread 0x" + ffThreadID + "): " + e.Message);
			}
			return true;
		}

		/// <summary>
		/// Downloads the full details behind mi.Link and, for cover providers, writes cover images
		/// and 147 by 200 thumbnails to the temp folder. It adds the details to searchResult when a
		/// title came back, and always returns true.
		/// </summary>
		public bool Get(MovieInfo mi, IMovieProviderExt provider)
		{
			string ffThreadID = string.Empty;
			try
			{
				if (OnStatusUpdate != null)
					OnStatusUpdate(this, new MovieCollectorEventArgs(MovieCollectorStatus.DownloadingMovieInfo, mi));

				ffThreadID = Thread.CurrentThread.ManagedThreadId.ToString("x3");
				Log.Write("Downloading '" + mi.Link + "' from " + provider.Name + " (thread 0x" + ffThreadID + ")");

				// The downloaded MovieInfo has no folder data of its own, so the folder fields are
				// taken from the copy that Search prepared.
				MovieInfo ffMI = provider.Get(mi.Link);
				if (ffMI != null)
				{
					// use settings from search routine
					ffMI.FolderName = string.Copy(mi.FolderName);
					ffMI.FolderNameClean = string.Copy(mi.FolderNameClean);
					ffMI.TitleDirectory = string.Copy(mi.TitleDirectory);

					// front cover
					if (coverProviders.Contains(provider) && ffMI.CoverLinkFront.Length > 0)
					{
						if (OnStatusUpdate != null)
							OnStatusUpdate(this, new MovieCollectorEventArgs(MovieCollectorStatus.DownloadingMovieInfo, mi));

						// A new GUID names both temp files and is stored on the result, which ties
						// tmp_<guid>.jpg and tmp_thumb_<guid>.jpg to this movie.
						ffMI.GUID = Guid.NewGuid().ToString();
						string ffFileImageTemp = Path.Combine(Path.GetTempPath(), "tmp_" + ffMI.GUID + ".jpg");
						string ffFileImageTempThumb = Path.Combine(Path.GetTempPath(), "tmp_thumb_" + ffMI.GUID + ".jpg");

						// Caught on its own so a bad front cover does not drop the movie result.
						try
						{
							Log.Write("Downloading cover picture '" + ffMI.CoverLinkFront + "' -> '" + ffFileImageTemp + "' (thread 0x" + ffThreadID + ")");

							WebClient ffWebClient = new WebClient();
							Stream ffResStream = ffWebClient.OpenRead(ffMI.CoverLinkFront);
							Image ffImage = Image.FromStream(ffResStream);
							// A case-insensitive prefix test, so any provider whose name starts
							// with Amazon in any casing gets AdjustAmazonCover.
							if (provider.Name.StartsWith("Amazon", StringComparison.CurrentCultureIgnoreCase))
							{
								ffImage = Utility.AdjustAmazonCover(ffImage);
							}
							// The full image is written to disk first and then read back from that
							// file to build the thumbnail.
							ffImage.Save(ffFileImageTemp);
							ffImage.Dispose();
							ffResStream.Close();

							//generating Thumbnails
							if (OnStatusUpdate != null)
								OnStatusUpdate(this, new MovieCollectorEventArgs(MovieCollectorStatus.DownloadingMovieInfo, mi));

							Log.Write("Generating thumbnail image '" + ffFileImageTempThumb + "' Quality: " + AppConfig.Instance.Settings.CoverQuality + " (thread 0x" + ffThreadID + ")");
							Image ffTmp = Image.FromFile(ffFileImageTemp);
							// The thumbnail is resized to 147 by 200 and saved as JPEG at the
							// configured CoverQuality.
							Image ffTmpThumb = HelperEx.ResizeImage(ffTmp, 147, 200);
							Utility.SaveJpeg(ffFileImageTempThumb, ffTmpThumb, AppConfig.Instance.Settings.CoverQuality);
							ffTmpThumb.Dispose();
							ffTmp.Dispose();
						}
						catch (Exception e)
						{
							Log.Write("ERROR (thread 0x" + ffThreadID + "): " + e.Message);
						}
					}

					// other covers
					if (coverProviders.Contains(provider) && ffMI.Covers != null)
					{
						foreach (string ffLink in ffMI.Covers)
						{
							// Each extra cover has its own try, so a failing link skips only that
							// cover and the loop goes on.
							try
							{
								if (OnStatusUpdate != null)
									OnStatusUpdate(this, new MovieCollectorEventArgs(MovieCollectorStatus.DownloadingMovieInfo, mi));

								// These files are named from the link's hash code instead of a
								// GUID, so the same link gives the same name within one process. A
								// negative hash gives names like tmp_-1234.jpg.
								string ffGUID = ffLink.GetHashCode().ToString();
								string ffFileImageTemp = Path.Combine(Path.GetTempPath(), "tmp_" + ffGUID + ".jpg");
								string ffFileImageTempThumb = Path.Combine(Path.GetTempPath(), "tmp_thumb_" + ffGUID + ".jpg");

								Log.Write("Downloading cover picture '" + ffLink + "' -> '" + ffFileImageTemp + "' (thread 0x" + ffThreadID + ")");

								WebClient ffWebClient = new WebClient();
								Stream ffResStream = ffWebClient.OpenRead(ffLink);
								Image ffImage = Image.FromStream(ffResStream);
								if (provider.Name.StartsWith("Amazon", StringComparison.CurrentCultureIgnoreCase))
								{
									ffImage = Utility.AdjustAmazonCover(ffImage);
								}
								ffImage.Save(ffFileImageTemp);
								ffImage.Dispose();
								ffResStream.Close();

								//generating Thumbnails
								if (OnStatusUpdate != null)
									OnStatusUpdate(this, new MovieCollectorEventArgs(MovieCollectorStatus.DownloadingMovieInfo, mi));

								Log.Write("Generating thumbnail image '" + ffFileImageTempThumb + "' Quality: " + AppConfig.Instance.Settings.CoverQuality + " (thread 0x" + ffThreadID + ")");
								Image ffTmp = Image.FromFile(ffFileImageTemp);
								Image ffTmpThumb = HelperEx.ResizeImage(ffTmp, 147, 200);
								Utility.SaveJpeg(ffFileImageTempThumb, ffTmpThumb, AppConfig.Instance.Settings.CoverQuality);
								ffTmpThumb.Dispose();
								ffTmp.Dispose();
							}
							catch (Exception e)
							{
								Log.Write("ERROR (thread 0x" + ffThreadID + "): " + e.Message);
							}
						}
					}

					// Only results with a non-empty title are kept. A cover failure above does not
					// prevent this, because those errors were already caught.
					if (ffMI.Title != string.Empty)
						lock (searchResult)
							searchResult.Add(new MovieCollectorSearchResult(ffMI, provider));
				}

				if (OnStatusUpdate != null)
					OnStatusUpdate(this, new MovieCollectorEventArgs(MovieCollectorStatus.Finished, mi));
			}
			catch (Exception e)
			{
				Log.Write("ERROR (thread 0x" + ffThreadID + "): " + e.Message);
			}
			return true;
		}

		/// <summary>
		/// Runs a fan-art search for mi.FolderNameClean and queues one Get per hit into the shared
		/// pool. It returns before those Gets run and always returns true.
		/// </summary>
		public bool Search(MovieInfo mi, IFanArtProvider provider)
		{
			string ffThreadID = string.Empty;
			try
			{
				ffThreadID = Thread.CurrentThread.ManagedThreadId.ToString("x3");
				Log.Write("Searching for '" + mi.FolderNameClean + "' at " + provider.Name + " (thread 0x" + ffThreadID + ")");

				if (OnStatusUpdate != null)
					OnStatusUpdate(this, new MovieCollectorEventArgs(MovieCollectorStatus.Searching, mi));

				List<FanArtSearchResult> ffSearchResult = provider.Search(mi.FolderNameClean);
				Log.Write(provider.Name + " returned " + ffSearchResult.Count + " title(s) for '" + mi.FolderNameClean + "' (thread 0x" + ffThreadID + ")");
				for (int i = 0; i < ffSearchResult.Count; i++)
				{
					// Each hit gets its own copy of mi with Link set to that hit. A search with no
					// hits queues nothing but still reports SearchCompleted.
					MovieInfo ffMI = mi.Copy();
					ffMI.Link = ffSearchResult[i].Link;
					// queue it
					smartThreadPool.QueueWorkItem(new Amib.Threading.Func<MovieInfo, IFanArtProvider, bool>(Get), ffMI, provider);
				}

				if (OnStatusUpdate != null)
					OnStatusUpdate(this, new MovieCollectorEventArgs(MovieCollectorStatus.SearchCompleted, mi));
			}
			catch (Exception e)
			{
				// Any failure is logged and reported as Error instead of SearchCompleted,
				// including a null pool when Search is called outside Collect.
				Log.Write("ERROR (thread 0x" + ffThreadID + "): " + e.Message);

				if (OnStatusUpdate != null)
					OnStatusUpdate(this, new MovieCollectorEventArgs(MovieCollectorStatus.Error, mi));
			}
			return true;
		}

		/// <summary>
		/// Looks for an IMDB link in .nfo files when mi has none, then either queues a Get straight
		/// from that link or searches the provider and queues one Get per hit. It always returns
		/// true.
		/// </summary>
		public bool Search(MovieInfo mi, IMovieProviderExt provider)
		{
			string ffThreadID = string.Empty;
			try
			{
				ffThreadID = Thread.CurrentThread.ManagedThreadId.ToString("x3");
				Log.Write("Searching for '" + mi.FolderNameClean + "' at " + provider.Name + " (thread 0x" + ffThreadID + ")");

				if (OnStatusUpdate != null)
					OnStatusUpdate(this, new MovieCollectorEventArgs(MovieCollectorStatus.Searching, mi));

				// trying to get IMDB link
				if (mi.IMDBLink.Length == 0)
				{
					// The title directory is listed through the configured connection, and .nfo
					// files (matched in any case) are scanned in listing order. The first file
					// with a match sets IMDBLink and ends the scan.
					List<ListingObject> ffNFOFileList = AppConfig.Instance.Connection.GetDirectoryListing(mi.TitleDirectory);
					foreach (ListingObject m in ffNFOFileList)
					{
						if (m.Name.EndsWith(".nfo",StringComparison.CurrentCultureIgnoreCase))
						{
							if (mi.TitleDirectory.StartsWith("ftp://"))
							{
								// get file
								string ffTempFile = Path.GetTempFileName();
								Log.Write("Copy '" + m.FullName + "' to '" + ffTempFile + "' (thread 0x" + ffThreadID + ")");
								AppConfig.Instance.Connection.CopyFile(m.FullName, ffTempFile);
								TextReader ffTR = File.OpenText(ffTempFile);
								Regex ffRGX = new Regex(@"http://\b.*imdb.com/title/tt\d{7}/", RegexOptions.IgnoreCase | RegexOptions.Multiline);
								Match ffRGXMatch = ffRGX.Match(ffTR.ReadToEnd());
								ffTR.Close();
								if (ffRGXMatch.Success)
								{
									mi.IMDBLink = ffRGXMatch.Value;
									Log.Write("Got IMDB Link '" + mi.IMDBLink + "' from file '" + m.FullName + "' (thread 0x" + ffThreadID + ")");

									if (File.Exists(ffTempFile)) File.Delete(ffTempFile);
									break;
								}

								if (File.Exists(ffTempFile))
									File.Delete(ffTempFile);
							}
							else
							{
								TextReader ffTR = File.OpenText(m.FullName);
								Regex ffRGX = new Regex(@"http://\b.*imdb.com/title/tt\d{7}/", RegexOptions.IgnoreCase | RegexOptions.Multiline);
								Match ffRGXMatch = ffRGX.Match(ffTR.ReadToEnd());
								ffTR.Close();
								if (ffRGXMatch.Success)
								{
									mi.IMDBLink = ffRGXMatch.Value;
									Log.Write("Got IMDB Link '" + mi.IMDBLink + "' from file '" + m.FullName + "' (thread 0x" + ffThreadID + ")");
									break;
								}
							}
						}
					}
				}

				if (mi.IMDBLink != string.Empty)
				{
					Log.Write("IMDB Link: " + mi.IMDBLink + " (thread 0x" + ffThreadID + ")");
				}

				// An exact, case-sensitive name test: only a provider named IMDB uses the known
				// link, queuing a single Get and skipping its search. Every other provider still
				// searches by FolderNameClean even when a link was found.
				if (provider.Name == "IMDB" && mi.IMDBLink != string.Empty)
				{
					// we have found a good imdb link - use this instead of doing a search
					MovieInfo ffMI = mi.Copy();
					ffMI.Link = mi.IMDBLink;
					smartThreadPool.QueueWorkItem(new Amib.Threading.Func<MovieInfo, IMovieProviderExt, bool>(Get), ffMI, provider);
				}
				else
				{
					// doing the search
					List<MovieInfoSearchResult> ffSearchResult = provider.Search(mi.FolderNameClean);
					// One Get is queued per returned title, each on a copy of mi whose Link is
					// that title's link.
					Log.Write(provider.Name + " returned " + ffSearchResult.Count + " title(s) for '" + mi.FolderNameClean + "' (thread 0x" + ffThreadID + ")");
					for (int i = 0; i < ffSearchResult.Count; i++)
					{
						MovieInfo ffMI = mi.Copy();
						ffMI.Link = ffSearchResult[i].Link;
						// queue it
						smartThreadPool.QueueWorkItem(new Amib.Threading.Func<MovieInfo, IMovieProviderExt, bool>(Get), ffMI, provider);
					}
				}

				if (OnStatusUpdate != null)
					OnStatusUpdate(this, new MovieCollectorEventArgs(MovieCollectorStatus.SearchCompleted, mi));
			}
			catch (Exception e)
			{
				Log.Write("ERROR (thread 0x" + ffThreadID + "): " + e.Message);

				if (OnStatusUpdate != null)
					OnStatusUpdate(this, new MovieCollectorEventArgs(MovieCollectorStatus.Error, mi));
			}
			return true;
		}
		#endregion
	}

	class MovieCollectorSearchResultComparer : IComparer<MovieCollectorSearchResult>
	{
		#region IComparer<MovieCollectorSearchResult> Members

		public int Compare(MovieCollectorSearchResult x, MovieCollectorSearchResult y)
		{
			// Sorts descending by Year as text, using culture-sensitive comparison. For "1999" and
			// "2001", Compare("2001","1999") is positive, so 2001 comes first. A null Year sorts
			// after all others, and years of other lengths compare as text, so "999" ranks above
			// "1999".
			return string.Compare(y.MovieInfo.Year, x.MovieInfo.Year);
		}

		#endregion
	}
}
