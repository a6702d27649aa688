/*
 * Fetches DVD listings and detail pages from a Danish film shop's site and turns them into
 * MovieInfo objects for a movie-provider plugin interface. Search strips a trailing year from the
 * title and makes one search request. It scrapes result rows by regex, trying Danish releases
 * first, then US, then UK, and moves on only when the previous region gave no rows. Get downloads
 * a detail page and passes it to ParsePage, whose get* helpers each run one regex over the HTML
 * and return an empty string or list when nothing matches. The proxy set through Proxy is passed
 * to both page requests.
 */
using System;
using System.Net;
using System.Text;
using System.Collections.Generic;
using System.Web;
using System.Text.RegularExpressions;
using GardeTia;

namespace GardeTia
{
    public class LaserdiskenDKProvider : IMovieProviderExt
    {
        public const string SEARCH_ADVANCED = "http://www.laserdisken.dk/html/search.dna?DO=sog&sogfelt=%QUERY%";

        /// <summary>
        /// Null until a caller sets Proxy; it is passed unchanged to every Utility.GetPage call in
        /// Search and Get.
        /// </summary>
        private WebProxy proxy = null;


        #region IMovieProviderExt Members

        public string Version
        {
            get
            {
                string version = this.GetType().Module.Assembly.FullName.Split(',')[1].Split('=')[1];
                return version;
            }
        }

        public string Author
        {
            get { return "Jane Sample"; }
        }

        public string Name
        {
            get { return "Laserdisken"; }
        }

        public string Language
        {
            get { return "Danish"; }
        }

        public string Homepage
        {
            get { return "www.laserdisken.dk"; }
        }

        public WebProxy Proxy
        {
            get
            {
                return this.proxy;
            }
            set
            {
                proxy = value;
            }
        }

        /// <summary>
        /// Each capability flag returns true, matching the cover, rating, plot, actor and director
        /// fields that ParsePage fills.
        /// </summary>
        public bool SupportsCover
        {
            get { return true; }
        }

        public bool SupportsRating
        {
            get { return true; }
        }

        public bool SupportsPlot
        {
            get { return true; }
        }

        public bool SupportsCastAndDirector
        {
            get { return true; }
        }

        /// <summary>
        /// Returns null for an empty URL, or when the parsed page lacks a title or a year, so a
        /// page that fails to match the title or year pattern counts as not found.
        /// </summary>
        public MovieInfo Get(string Url)
        {
            if (!String.IsNullOrEmpty(Url))
            {
                string page = Utility.GetPage(Url, this.proxy);
                MovieInfo movie = ParsePage(page);
                // The link is set before the check, but the movie is only returned if both fields
                // are non-empty.
                movie.Link = Url;
                if (movie.Title != "" && movie.Year != "")
                {
                    return movie;
                }
            }
            return null;
        }

        public List<MovieInfoSearchResult> Search(string Title)
        {
            List<MovieInfoSearchResult> outMovies = new List<MovieInfoSearchResult>();
            if (!String.IsNullOrEmpty(Title))
            {
                // Strips a trailing four-digit year. For "Alien 1979" or "Alien - 1979" the first
                // alternative captures "Alien " or "Alien - ", which the trimming below reduces to
                // "Alien". The other alternatives keep only the leading digits of a title that
                // starts with a number. A title matching none of them is searched unchanged.
                MatchCollection matchyear = Regex(Title, @"^(.+?)\d\d\d\d$|(^\d+).\d\d\d\d|(^\d+)", RegexOptions.IgnoreCase);
                if (matchyear.Count > 0)
                {
                    if (matchyear[0].Groups[1].ToString() != "") // Title and Year
                        Title = matchyear[0].Groups[1].ToString().Trim().TrimEnd(new Char[] { ' ', '-' });
                    else if (matchyear[0].Groups[2].ToString() != "") // First numbers Mad Max
                        Title = matchyear[0].Groups[2].ToString().Trim().TrimEnd(new Char[] { ' ', '-' });
                    else if (matchyear[0].Groups[3].ToString() != "") // End Numbers
                        Title = matchyear[0].Groups[3].ToString().Trim().TrimEnd(new Char[] { ' ', '-' });
                    else  // Just a normal movie with "-..." in the end
                        Title = Title.Trim().TrimEnd(new Char[] { ' ', '-' });
                }

                // The title is encoded as bytes in the system default encoding and URL-encoded
                // into the query, and the whole resulting URL is upper-cased before the request.
                string page = Utility.GetPage("http://www.laserdisken.dk/html/search.dna?DO=sog&typeField=all&sogfelt=%QUERY%".Replace("%QUERY%", HttpUtility.UrlEncode(Encoding.Default.GetBytes(Title))).ToUpper(), this.proxy);
                // Removing line breaks lets each row pattern's .+? span what were separate HTML
                // lines, since '.' does not match '\n'.
                page = page.Replace("\n", "").Replace("\r", "");

                // Each Danish DVD row yields group 1, the numeric item id used to build the detail
                // link, and group 2, the link text used as the title.
                MatchCollection movies = new Regex(@"<img src=""../images/DK-mini.gif"".+?alt=""DK""></td><td width=""35"" height=""22"">DVD</td><td height=""22"" width=""330""><a.*?href=""visvare.dna.vare=(\d+)""\s+?title=""Udgivelsesdato:.+?>(.+?)</a>", RegexOptions.IgnoreCase | RegexOptions.Multiline).Matches(page);
                foreach (Match m in movies)
                {
                    // The first Danish row is always kept, and any later row whose title contains
                    // "2-disc" is dropped. With rows "Alien", "Alien (2-disc)" and "Alien
                    // Resurrection", the result is the first and third.
                    if (outMovies.Count > 0 && !m.Groups[2].Value.Contains("2-disc"))
                    {
                        MovieInfoSearchResult mov = new MovieInfoSearchResult();
                        mov.Link = "http://www.laserdisken.dk/html/visvare.dna?vare=" + m.Groups[1].Value;
                        mov.Title = m.Groups[2].Value;
                        outMovies.Add(mov);
                    }
                    else if (outMovies.Count == 0)
                    {
                        MovieInfoSearchResult mov = new MovieInfoSearchResult();
                        mov.Link = "http://www.laserdisken.dk/html/visvare.dna?vare=" + m.Groups[1].Value;
                        mov.Title = m.Groups[2].Value;
                        outMovies.Add(mov);
                    }
                }

                // This fallback runs only when no Danish rows matched at all, not when the filter
                // above dropped some. US and UK rows are added without the "2-disc" filter.
                if (movies.Count == 0) // Nothing found - Try US
                {
                    movies = new Regex(@"<img src=""../images/USA-mini.gif"".+?alt=""USA""></td><td width=""35"" height=""22"">DVD</td><td height=""22"" width=""330""><a.*?href=""visvare.dna.vare=(\d+)""\s+?title=""Udgivelsesdato:.+?>(.+?)</a>", RegexOptions.IgnoreCase | RegexOptions.Multiline).Matches(page);
                    foreach (Match m in movies)
                    {
                        MovieInfoSearchResult mov = new MovieInfoSearchResult();
                        mov.Link = "http://www.laserdisken.dk/html/visvare.dna?vare=" + m.Groups[1].Value;
                        mov.Title = m.Groups[2].Value;
                        outMovies.Add(mov);
                    }

                    if (movies.Count == 0) // Nothing in US - Try UK
                    {
                        movies = new Regex(@"<img src=""../images/UK-mini.gif"".+?alt=""UK""></td><td width=""35"" height=""22"">DVD</td><td height=""22"" width=""330""><a.*?href=""visvare.dna.vare=(\d+)""\s+?title=""Udgivelsesdato:.+?>(.+?)</a>", RegexOptions.IgnoreCase | RegexOptions.Multiline).Matches(page);
                        foreach (Match m in movies)
                        {
                            MovieInfoSearchResult mov = new MovieInfoSearchResult();
                            mov.Link = "http://www.laserdisken.dk/html/visvare.dna?vare=" + m.Groups[1].Value;
                            mov.Title = m.Groups[2].Value;
                            outMovies.Add(mov);
                        }
                    }

                }

            }
            return outMovies;
        }

        #endregion

        /// <summary>
        /// Title and original title are cleaned of years and disc notes before HTML is stripped.
        /// Runtime, year, genres, actors, rating and directors are kept as the helpers return them.
        /// </summary>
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
            movie.Rating = getRating(page);
            movie.Directors = getDirectors(page);
            return movie;
        }

        private List<string> getGenres(string page)
        {
            // Each helper that removes '\n' does so for the same reason as in Search, so that lazy
            // '.*?' can cross line boundaries.
            string localpage = page.Replace("\n", "");
            List<string> genres = new List<string>();
            // Every alt attribute that follows a "lister2" marker becomes one genre, in page
            // order, with no de-duplication.
            foreach (Match m in new Regex(@"lister2.*?alt=""(.*?)""", RegexOptions.IgnoreCase | RegexOptions.Multiline).Matches(localpage))
            {
                genres.Add(m.Groups[1].Value.Trim());
            }
            return genres;
        }

        private List<string> getDirectors(string page)
        {
            string localpage = page.Replace("\n", "");
            List<string> directors = new List<string>();
            // Each "Instruktør:" label contributes the text of the first link after it,
            // HTML-decoded.
            foreach (Match m in new Regex(@"Instruktør:.*?<a.*?>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Multiline).Matches(localpage))
            {
                directors.Add(HttpUtility.HtmlDecode(m.Groups[1].Value.Trim()));
            }

            return directors;
        }

        private List<string> getActors(string page)
        {
            string localpage = page.Replace("\n", "");
            List<string> persons = new List<string>();
            // The cast block is the text between "Medvirkende:" and the "Vis alle medvirkende"
            // link; if either marker is missing, the actor list stays empty.
            Match cast = new Regex(@"Medvirkende:(.*?)Vis.alle.medvirkende", RegexOptions.IgnoreCase | RegexOptions.Multiline).Match(localpage);

            if (cast.Success)
            {
                // Parse Actors
                Regex actorLink = new Regex(@"<a.*?sogperson&person=.*?>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                foreach (Match m in actorLink.Matches(cast.Groups[1].Value))
                {
                    persons.Add(m.Groups[1].Value.Trim());
                }
            }

            // Only the first five actors are kept, so a cast of eight returns the first five names
            // in page order.
            if (persons.Count > 5)
                persons.RemoveRange(5, persons.Count - 5);

            return persons;
        }

        private string getYear(string page)
        {
            string localpage = page.Replace("\n", "");
            // Takes the first four consecutive digits in the cell before a "<br>". If the cell
            // reads "Drama 1979<br>", the result is "1979".
            Match year = new Regex(@"<td width=""221"" height=""50"" align=""center"">.*?(\d\d\d\d).*?<br>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Match(localpage);
            if (year.Success)
            {
                // Parse Year
                return year.Groups[1].Value;
            }
            return string.Empty;
        }

        private string getRating(string page)
        {
            // Captures the text from the first digit up to " ud af", e.g. "4,5" from "Gennemsnit:
            // 4,5 ud af 6", and returns it on the program's 0-10 scale with a dot, "7.5".
            Match rating = new Regex(@"<h3>Gennemsnit: (\d.*?) ud af.+?</h3>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Match(page);
            if (rating.Success)
            {
                // Parse Rating
                return (decimal.Parse(rating.Groups[1].Value.Trim().Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture) * 10 / 6).ToString("F1", System.Globalization.CultureInfo.InvariantCulture);
            }
            return string.Empty;
        }

        private string getCoverLink(string page)
        {
            // The cover is found by its small-image folder; the same file name is then returned
            // under the large-image folder.
            Match cover = new Regex(@"<img src=""../billeder/forsidealm/(.*?)""", RegexOptions.IgnoreCase | RegexOptions.Multiline).Match(page);
            if (cover.Success)
            {
                return "http://www.laserdisken.dk/billeder/forsidestor/" + cover.Groups[1].Value.Trim();
            }
            return string.Empty;
        }

        private string getPlot(string page)
        {
            string localpage = page.Replace("\n", "");
            // The plot is the cell text after the heading inside the section whose anchor name
            // starts with "Laserdiskensomtale". Any markup inside it is left for ParsePage to
            // strip.
            Match plot = new Regex(@"<a.*?name=""Laserdiskensomtale.*?</h1>(.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Multiline).Match(localpage);
            if (plot.Success)
            {
                // Parse Description
                return plot.Groups[1].Value.Trim();
            }
            return string.Empty;
        }

        private string getTitle(string page)
        {
            string localpage = page.Replace("\n", "");
            // The title cell is located by an HTML comment containing the words of that pattern,
            // followed by an image and then the first cell with class "overskrift".
            Match title = new Regex(@"<!--.*?Her.*?skal.*?indholdssiden.*?isættes.*?<img.*?src=.*?<td.*?class=""overskrift"".*?>(.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Multiline).Match(localpage);
            if (title.Success)
            {
                // Parse Title
                return title.Groups[1].Value.Trim();
            }

            return string.Empty;
        }

        private string getOriginalTitle(string page)
        {
            string localpage = page.Replace("\n", "");
            Match title = new Regex(@"Original.titel:.*?<td.*?>(.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Multiline).Match(localpage);
            if (title.Success)
            {
                // Parse Title
                return title.Groups[1].Value.Trim();
            }

            return string.Empty;
        }
        private string getRunTime(string page)
        {
            string localpage = page.Replace("\n", "");
            // Uses the same cell as getYear and takes the first number followed by a space after a
            // "<br>". If the cell reads "1979<br>117 min</b>", the result is "117".
            Match time = new Regex(@"<td width=""221"" height=""50"" align=""center"">.*?<br>.*?(\d+) .+?</b>", RegexOptions.IgnoreCase | RegexOptions.Multiline).Match(localpage);
            if (time.Success)
            {
                return time.Groups[1].Value;
            }
            return string.Empty;
        }

        private string makeTitleClean(string title)
        {
            // Cleaning order: remove "(dddd)" years, then the exact text "Blu-Ray", then any
            // parenthesised text ending in "disc". "Alien (1979) (2-disc) Blu-Ray" becomes
            // "Alien".
            string cleantitle = "";
            Regex pattern = new Regex(@"\(\d{4}\)", RegexOptions.IgnoreCase);
            cleantitle = pattern.Replace(title, "");
            // String.Replace here is case-sensitive, so "Blu-ray" or "BLU-RAY" would remain in the
            // title.
            cleantitle = cleantitle.Replace("Blu-Ray", "").Trim();

            pattern = new Regex(@"\(.*?disc\)", RegexOptions.IgnoreCase);
            cleantitle = pattern.Replace(cleantitle, "");
            cleantitle = cleantitle.Trim();

            // Moves a trailing ", The" to the front. For "Matrix, The" this gives "The Matrix".
            Match com = new Regex(@"^(.*), The$", RegexOptions.IgnoreCase).Match(cleantitle);
            if (com.Success)
            {
                cleantitle = "The " + com.Groups[1].Value.Trim();
            }
            return cleantitle;
        }

        /// <summary>
        /// A new Regex is built on each call and all matches are returned. Search uses only the
        /// first match.
        /// </summary>
        private MatchCollection Regex(string text, string pattern, RegexOptions option)
        {
            Regex r = new Regex(pattern, option);
            return r.Matches(text);
        }

    }
}
