/*
 * Implements a movie metadata provider that scrapes a Danish online store's film pages with
 * regular expressions. Search fills the advanced-search URL template with the encoded title,
 * fetches the results page and turns each title link into a search result. Get fetches a product
 * page and hands it to ParsePage, which runs one extractor per field against the raw HTML. The
 * Proxy value is passed to every page fetch.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

// Info: http://www.cdon.dk/film/top-100-film-pa-blu-ray
// Info: http://www.cdon.dk/film/advanced-search?title=kantarellis&title-matchtype=1&genre-id=&actor=&actor-matchtype=1&format-id=&director=&director-matchtype=1&price-from=&price-to=&page-size=15&sort-order=81
// Info: http://www.cdon.dk/film/advanced-search?title=hom&title-matchtype=1&genre-id=&actor=&actor-matchtype=1&format-id=&director=&director-matchtype=1&price-from=&price-to=&page-size=15&sort-order=81

namespace GardeTia
{
	public class CDONDKProvider : IMovieProviderExt
	{
        /// <summary>
        /// The %QUERY% placeholder is swapped for the URL-encoded title in Search; the template
        /// asks for up to 50 results per page.
        /// </summary>
        public const string SEARCH_ADVANCED = "http://cdon.dk/film/advanced-search?title=%QUERY%&title-matchtype=1&genre-id=&actor=&actor-matchtype=1&format-id=&director=&director-matchtype=1&price-from=&price-to=&page-size=50&sort-order=81";

        private System.Net.WebProxy proxy;
        public System.Net.WebProxy Proxy { 
            get { return proxy; }
            set { proxy = value; }
        }
		
		#region IMovieProvider Members
		public string Name { get {return "CDON.DK";} }
		public string Language { get { return "Danish"; } }
		public string Homepage { get { return "www.cdon.dk"; } }
		public string Author { get { return "ralsalia";} }
		public string Version { get { return this.GetType().Module.Assembly.FullName.Split(',')[1].Split('=')[1]; } }
		public bool SupportsCover {get {return true; } }
		public bool SupportsPlot { get { return true; } }
		public bool SupportsRating { get { return false; } }
        public bool SupportsCastAndDirector { get { return true; } }

		public MovieInfo Get(string Url)
		{
			if (string.IsNullOrEmpty(Url))
				return null;
			
			string page = Utility.GetPage(Url, this.proxy);      
			MovieInfo mi = ParsePage(page);
			mi.Link = Url;
			// A page counts as a movie only if both the title and the year were found; otherwise
			// the caller gets null, even though the page was fetched and parsed.
			if (mi.Title != "" && mi.Year != "")
				return mi;
			else
				return null;
		}
	
		public List<MovieInfoSearchResult> Search(string Title)
		{
			List<MovieInfoSearchResult> movieInfos = new List<MovieInfoSearchResult> ();
			if (string.IsNullOrEmpty(Title))
				return movieInfos;
			
            // The title is turned into bytes with the system's default encoding before
            // URL-encoding, so non-ASCII letters are escaped using that code page's bytes.
            string search_url = SEARCH_ADVANCED.Replace("%QUERY%", System.Web.HttpUtility.UrlEncode(System.Text.Encoding.Default.GetBytes(Title)));
			string page = Utility.GetPage(search_url, this.proxy);
			
			Regex r = new Regex(@"<td class=""title""><a href=""(.*?)"".*?>(.*?)</a>",
			                    RegexOptions.IgnoreCase | RegexOptions.Multiline);
			MatchCollection m = r.Matches(page);
			foreach (Match ma in m)
        	{
				MovieInfoSearchResult mi = new MovieInfoSearchResult();
									
				mi.Link = ma.Groups[1].Value;
				mi.Title = ma.Groups[2].Value;			
				
				// Results whose title contains a slash are dropped from the list.
				if (!mi.Title.Contains("/"))
					movieInfos.Add(mi);
			}
			return movieInfos;
		}
		#endregion
		

		
		/// <summary>
		/// Strips a four-digit year in parentheses and a fixed set of edition tags, then trims; for
		/// example "Heat (1995) (Blu-Ray)" becomes "Heat". The tag replacements are case-sensitive,
		/// while the year pattern is not.
		/// </summary>
		private string makeTitleClean(string title)
		{
			string s;
			Regex r = new Regex(@"\(\d{4}\)", RegexOptions.IgnoreCase);
			s = r.Replace(title, "");
			
			s = s.Replace("(2 disc)", "");
			s = s.Replace("(3 disc)", "");
			s = s.Replace("(Blu-Ray)", "");
			s = s.Replace("(Svensk udgave)", "");
			return s.Trim();
		}

		private MovieInfo ParsePage(string page)
		{		
			MovieInfo movie = new MovieInfo();
			
			movie.CoverLinkFront = getCoverLink(page);			
			movie.Title = Utility.RemoveHTMLTagsAndDecodeHTML(makeTitleClean(getTitle(page)));
			movie.OriginalTitle = Utility.RemoveHTMLTagsAndDecodeHTML(makeTitleClean(getOriginalTitle(page)));
			movie.Plot = Utility.RemoveHTMLTagsAndDecodeHTML(getPlot(page));
			movie.Runtime = getRunTime(page);
			movie.Year = getYear(page);
			movie.Genres = getGenres(page);
			movie.Actors = getActors(page);
			movie.Directors = getDirectors(page);
					
			return movie;
		}
					
		/// <summary>
		/// Takes the first product image link whose anchor text ends in "Forside" and prefixes the
		/// site host, because the href is site-relative.
		/// </summary>
		private string getCoverLink(string page)
		{
			Regex r = new Regex(@"<a href=""(/media-dynamic/images/product/.*?.jpg).*?Forside</a>",
			                    RegexOptions.IgnoreCase);
			Match m = r.Match(page);
			if (m.Success)
			{
				return "http://cdon.dk" + m.Groups[1].Value.Trim();
			}
			return string.Empty;
		}
		
		private string getPlot(string page)
		{
			// Line breaks are removed because '.' does not match a newline here, so the
			// description container and its first paragraph may otherwise sit on different lines.
			string page_tmp  = page.Replace("\r\n", "");
			Regex r = new Regex(@"<div class=""description-container"">.*?<p>(.*?)</p>" ,
			                    RegexOptions.IgnoreCase | RegexOptions.Multiline);
			Match m = r.Match(page_tmp);
			if (m.Success)
			{
				return m.Groups[1].Value.Trim();
			}
			return string.Empty;
		}
		
		private string getRunTime(string page)
		{
			// The runtime is the first table cell holding 2 or 3 digits followed by &nbsp;. For
			// example, "<td>112&nbsp;</td>" gives "112".
			Regex r = new Regex(@"<td>(\d{2,3})&nbsp;</td>" ,
			                    RegexOptions.IgnoreCase | RegexOptions.Multiline);
			Match m = r.Match(page);
			if (m.Success)
			{
				return m.Groups[1].Value;
			}
			return string.Empty;
		}
		
		private string getTitle(string page)
		{
			Regex r = new Regex(@"<title>(.*?)- CDON.COM" ,
			                    RegexOptions.IgnoreCase | RegexOptions.Multiline);
			Match m = r.Match(page);
			if (m.Success)
			{
				return m.Groups[1].Value.Trim();
			}
			return string.Empty;
		}
	
		private string getOriginalTitle(string page)
		{
			// The ".*\n" part requires the value cell to start on the line right after the
			// "Originaltitel:" label.
			Regex r = new Regex(@"Originaltitel:.*\n.*?<td>(.*?)&nbsp;</td>" ,
			                    RegexOptions.IgnoreCase | RegexOptions.Multiline);
			Match m = r.Match(page);
			if (m.Success)
			{
				return m.Groups[1].Value;
			}
			return string.Empty;
		}
		
		private string getYear(string page)
		{
			// Takes the first four digits of the cell on the line after the label that starts with
			// "Indspilnings".
			Regex r = new Regex(@"Indspilnings.*\n.*?<td>(\d{4})" ,
			                    RegexOptions.IgnoreCase | RegexOptions.Multiline);
			Match m = r.Match(page);
			if (m.Success)
			{
				return m.Groups[1].Value;
			}
			return string.Empty;
		}
		
		private List<string> getGenres(string page)
		{
			List<string> genres = new List<string>();
			Regex r = new Regex(@"Kategori:.*\n.*<td>(.*?)&nbsp;</td>" ,
			                    RegexOptions.IgnoreCase | RegexOptions.Multiline);
			Match m = r.Match(page);
			if (m.Success)
			{
				string genreText = System.Web.HttpUtility.HtmlDecode(m.Groups[1].Value);
				// The cell holds a comma-separated list; for example "Drama, Trailer, Thriller"
				// yields ["Drama", "Thriller"] once blanks, "Trailer" (case-insensitive) and any
				// entry containing "Midprice:" are skipped.
				string[] gen = genreText.Split(',');
				
				foreach (string i in gen)
				{
					if (i.Trim().Length > 0)
					{
						if ((string.Compare(i.Trim(), "Trailer", true) != 0) && (!i.Contains("Midprice:")))
						{
							genres.Add(System.Web.HttpUtility.HtmlDecode(i.Trim()));
						}
					}
				}
			}
			return genres;
		}
		
		private List<string> getActors(string page)
		{
			List<string> actors = new List<string>();
			Regex r = new Regex(@"Skuespillere:.*?<td>(.*?)</td>",
			                    RegexOptions.IgnoreCase | RegexOptions.Multiline);
			// Line breaks are removed so the label and the cell after it can match even when they
			// sit on separate lines.
			Match m = r.Match(page.Replace("\r\n", ""));
			if (m.Success)
			{
				// Each link text inside the actors cell becomes one actor, in page order.
				Regex r2 = new Regex(@"<a.*?>(.*?)</a>",
			                    RegexOptions.IgnoreCase | RegexOptions.Multiline);
				MatchCollection m2 = r2.Matches(m.Groups[1].Value);
				foreach (Match a in m2)
				{
					actors.Add(System.Web.HttpUtility.HtmlDecode(a.Groups[1].Value.Trim()));
				}
			}
			return actors;
		}
		
		private List<string> getDirectors(string page)
		{
			List<string> directors = new List<string>();
			
			// Scans the whole page, so every link whose path starts with "/film/instrukt" adds its
			// link text as a director, duplicates included.
			Regex r = new Regex(@"/film/instrukt.*?>(.*?)</a>",
			                    RegexOptions.IgnoreCase | RegexOptions.Multiline);
			MatchCollection m = r.Matches(page);
			foreach (Match d in m)
			{
				directors.Add(System.Web.HttpUtility.HtmlDecode(d.Groups[1].Value.Trim()));
			}
			return directors;
		}
	}
}
