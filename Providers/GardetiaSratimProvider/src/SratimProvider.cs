/*
 * Scrapes movie details and search results from a Hebrew movie site for a host that uses this
 * class as a movie provider. Search sends the URL-encoded title to the browse page, cuts each
 * result block out of the returned HTML and builds a title and view-page link for it. Get
 * downloads one such page and pulls each field out with its own regex, each inside its own try
 * block, so one failed field leaves the rest intact. Both methods read the shared Proxy property
 * and never throw: a failed request returns whatever was filled so far. The capability flags and
 * info properties are fixed values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Net;
using System.IO;
using System.Web;

using GardeTia;


namespace GardetiaSratimProvider
{
    public class SratimProvider : IMovieProviderExt
    {
        /// <summary>
        /// Search appends the URL-encoded query to SearchURL; MoviePageURL is the base for every
        /// link Search builds.
        /// </summary>
        private const string SearchURL = @"http://www.sratim.co.il/browse.php?q=";
        private const string MoviePageURL = @"http://www.sratim.co.il/view.php?id=";
        private const string Q = "\"";

        public SratimProvider()
        {
        }

        #region IMDBProvider methods
        /// <summary>
        /// Url is fetched as given, such as a link built by Search. The result is never null; a
        /// field whose pattern finds nothing is left as an empty string.
        /// </summary>
        public MovieInfo Get(string Url)
        {
            string Actors, Directors, mCountry, Genres;
            MovieInfo movie = new MovieInfo();
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            StreamReader stream = null;
            string html = null;

            try
            {
                //get object from url
                request = (HttpWebRequest)WebRequest.Create(Url);
                // The timeout is in milliseconds, so 40000 is 40 seconds.
                request.Timeout = 40000;
                // If the host never sets Proxy it is null, and a null proxy makes the request go
                // out directly.
                request.Proxy = Proxy;
                request.AllowAutoRedirect = true;

                // Network errors and error status codes throw here and land in the outer catch,
                // which returns the still empty movie.
                response = (HttpWebResponse)request.GetResponse();
                stream = new StreamReader(response.GetResponseStream());
                html = stream.ReadToEnd();

                try
                {
                    // The lookbehind starts right after the heading tag, and [^<]+ stops at the
                    // next tag. HtmlDecode turns entities back into characters.
                    movie.Title = HttpUtility.HtmlDecode(Regex.Match(html, "(?<=h1 class=\"subtext_view\">)[^<]+").Value);
                }
                catch (Exception ex) { movie.Title = ""; }

                //OriginalTitle
                try { movie.OriginalTitle = HttpUtility.HtmlDecode(Regex.Match(html, "(?<=<div class=\"smtext\" style=\"direction:ltr;text-align:right;\">)[^<]+").Value); }
                catch (Exception ex) { movie.OriginalTitle = ""; }

                try
                {
                    // Singleline lets .*? cross line breaks, and laziness stops at the first
                    // closing div; inner tags are stripped before decoding.
                    movie.Plot = HttpUtility.HtmlDecode(Regex.Replace(Regex.Match(html, "(?<=<div id=\"profilememo\" style=\"font-size:14px;text-align:justify;\">).*?(?=</div>)", RegexOptions.Singleline).Value, "<[^>]*>", ""));
                }
                catch (Exception ex) { movie.Plot = ""; }

                //Cast
                try
                {
                    // Takes everything after the Hebrew row label up to the row end and strips the
                    // tags, so "<td>A, B</td>" becomes "A, B" and splits into "A" and " B" with
                    // the space kept. When the row is missing, splitting the empty string still
                    // adds one empty entry.
                    Actors = Regex.Replace(Regex.Match(html, "(?<=<tr><td class=\"paramsub\" valign=\"top\" width=\"62\">שחקנים:).*?(?=</tr>)", RegexOptions.Singleline).Value, "<[^>]*>", ""); 
                    movie.Actors.AddRange(Actors.Split(','));
                }
                catch (Exception ex){}

                //Directors
                try
                {
                    Directors = Regex.Replace(Regex.Match(html, "(?<=<tr><td class=\"paramsub\" valign=\"top\" width=\"62\">בימוי:).*?(?=</tr>)", RegexOptions.Singleline).Value, "<[^>]*>", ""); 
                    movie.Directors.AddRange(Directors.Split(','));
                }
                catch (Exception ex){}


                try
                {
                    // The year is the link text of the first link whose href contains
                    // browse.php?uy=.
                    movie.Year = Regex.Match(html, "(?<=browse\\.php\\?uy=.*?>).*?(?=<)").Value;
                }
                catch (Exception ex){movie.Year = "";}

                try
                {
                    // Takes the digits just before whitespace and the Hebrew unit label: for "120
                    // דק'" the match begins at "1" and grows until the lookahead fits, giving
                    // "120".
                    movie.Runtime = Regex.Match(html, "\\d*?(?=\\sדק')").Value.Trim();
                }
                catch (Exception ex){movie.Runtime = "";}

                //CoverLink
                try
                {
                    // The site prefix is added only when a cover matches, so a missing cover stays empty.
                    Match mCover = Regex.Match(html, "(?<=lrg_cover\" src=\").*?\\.jpg");
                    movie.CoverLinkFront = mCover.Success ? @"http://www.sratim.co.il" + mCover.Value : "";
                }
                catch (Exception ex) { movie.CoverLinkFront = ""; }

                try
                {
                    // The country cell must sit on one line, since Singleline is not set here. The
                    // empty check keeps a missing row from adding an empty entry.
                    mCountry = Regex.Match(html, "(?<=<tr><td class=\"paramsub\" valign=\"top\" width=\"62\">מדינה:</td><td>).*?(?=</td></tr>)").Value;
                    if (mCountry != "")
                        movie.Countries.AddRange(mCountry.Split(','));
                }
                catch (Exception ex){}

                try
                {
                    // First the genre cell is cut out, then each link text after a g=<digits>">
                    // attribute inside it becomes one genre, in page order.
                    Genres = Regex.Match(html, "(?<=<td style=\"padding-right:8px;\" class=\"smtext\">).*?(?=</td)").Value;
                    Match mGenre = Regex.Match(Genres, "(?<=g=\\d+?\">)[^<]+");
                    while (mGenre.Success)
                    {
                        movie.Genres.Add(mGenre.Value);
                        mGenre = mGenre.NextMatch();
                    }
                }
                catch (Exception ex)
                {
                }

                return movie; //we return the Online movie info
            }
            
            catch (Exception ex)
            {
                // Reached only when the request or the read fails, because each field has its own
                // catch.
                return movie; //we return what we have
            }
            
            finally
            {
                // The finally block runs after both returns, closing the reader before the
                // response.
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
                if (response != null)
                    response.Close();
            }
        }

        /// <summary>
        /// Searches the site for titles matching the given name
        /// </summary>
        public List<MovieInfoSearchResult> Search(string Title)
        {
            string html;
            Match match;
            StreamReader stream = null;
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            html = null;

            List<MovieInfoSearchResult> mr = new List<MovieInfoSearchResult>();
            match = null;

            try
            {
                // UrlEncode escapes spaces and Hebrew letters so the title is safe in the query
                // string.
                request = (HttpWebRequest)HttpWebRequest.Create(SearchURL + HttpUtility.UrlEncode(Title));
                request.Timeout = 40000;
                request.Proxy = Proxy;

                response = (HttpWebResponse)request.GetResponse();
                stream = new StreamReader(response.GetResponseStream());
                html = stream.ReadToEnd();

                // Each match spans from a link to view.php or viewseries.php up to the next
                // Quick_Nav marker; group 1 captures "series" when the link is a series page.
                match = Regex.Match(html, "<a href=.view(series)?.php.+?Quick_Nav", RegexOptions.Singleline);

                while (match.Success)
                {
                    Match dbname;
                    Match icon;
                    Match mid;

                    icon = Regex.Match(match.Value, "tvshowicon", RegexOptions.Singleline);
                    //title
                    dbname = Regex.Match(match.Value, "(?<=<div.+?smtext.+?>)[^<]+", RegexOptions.Singleline);
                    //id
                    mid = Regex.Match(match.Value, "(?<=id=)\\d+", RegexOptions.Singleline);
                    // Title is the text of the first div with smtext in the block; the id is the
                    // first run of digits after "id=".
                    MovieInfoSearchResult msr = new MovieInfoSearchResult();
                    msr.Title = dbname.Value.Trim();

                    // Series link to viewseries.php. When no id is found, the link is just the base
                    // page URL with nothing after "id=".
                    msr.Link = MoviePageURL.Replace("view", "view" + match.Groups[1].Value) + mid.Value.Trim();
                    mr.Add(msr);
                    // NextMatch resumes after the current block, so result blocks never overlap.
                    match = match.NextMatch();
                }

                return mr;
            }
            
            catch (Exception ex)
            {
                // On any failure the results gathered so far are returned, possibly an empty list.
                return mr;
            }
            
            finally
            {
                if (response != null)
                    response.Close();
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
            }
        }
        #endregion
    

        #region IExtended implementation
        /// <summary>
        /// These flags tell the host which fields Get fills; rating is false, and Get never sets a
        /// rating.
        /// </summary>
        public bool SupportsCastAndDirector
        {
            get { return true; }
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
        #endregion


        #region IInfoProvider implementation
        /// <summary>
        /// Fixed descriptive values for the host; nothing in this class reads them.
        /// </summary>
        public string Author
        {
            get { return @"ZalvoDor"; }
        }

        public string Version
        {
            get { return "7.2"; }
        }

        public string Homepage
        {
            get { return @"www.sratim.co.il"; }
        }

        public string Language
        {
            get { return @"Hebrew"; }
        }

        public string Name
        {
            get { return @"Sratim 2011 June"; }
        }
        #endregion

        #region IProxyEnabled implementation
        /// <summary>
        /// Read by both Get and Search at request time, so it must be set before either call to
        /// take effect.
        /// </summary>
        public WebProxy Proxy { get; set; }
        #endregion
    }
}
