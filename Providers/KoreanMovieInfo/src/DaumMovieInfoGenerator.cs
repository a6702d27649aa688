/*
 * Downloads the page at a URL, parses it with a generator picked from the URL, and returns the
 * MovieInfo with Link set to that URL.
 */
using System;
using System.Linq;
using GardeTia;
using System.Net;
using System.IO;

namespace KoreanMovieInfo
{
    class DaumMovieInfoGenerator
    {
        internal static MovieInfo GetMovieInfo(string url)
        {
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            HttpWebResponse resp = request.GetResponse() as HttpWebResponse;
            StreamReader reader = new StreamReader(resp.GetResponseStream());
            string html = reader.ReadToEnd();
            // Closed so the connection is free again (Mono keeps it until the response is closed).
            resp.Close();
            InfoGeneratorBase generator;
            // URLs containing this TV detail path get the TV parser; any other URL goes to the
            // movie parser.
            if (url.Contains("/tv/detail/main.do?"))
                generator = new TVMovieInfoGenerator(html);
            else
                generator = new MovieInfoGenerator(html);
            var info = generator.GenerateInfo();
            info.Link = url;
            return info;
        }
    }
}
