// Stand-in for the web hosts the providers name: one HTTP request as the proxy received it.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Web;

namespace WebSites
{
    public class Request
    {
        public string Method = "GET";
        /// <summary>Host name without port, lower case, e.g. "www.amazon.com".</summary>
        public string Host = string.Empty;
        /// <summary>Path as sent, without the query, e.g. "/gp/search/ref=sr_adv_d/".</summary>
        public string Path = "/";
        /// <summary>The full address, e.g. "http://www.amazon.com/gp/search/?a=b".</summary>
        public string Url = string.Empty;
        public NameValueCollection Query = new NameValueCollection();
        public NameValueCollection Form = new NameValueCollection();
        public NameValueCollection Headers = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, string> Cookies = new Dictionary<string, string>();
        public byte[] Body = new byte[0];

        /// <summary>
        /// Splits "a=b&amp;c=d" into a collection. Each value is URL-decoded as UTF-8, or as Latin-1 when
        /// its bytes are not UTF-8 (a Windows client URL-encodes titles in its ANSI code page).
        /// </summary>
        public static NameValueCollection ParseQuery(string query)
        {
            NameValueCollection result = new NameValueCollection();
            foreach (string pair in query.Split('&'))
            {
                if (pair.Length == 0)
                    continue;
                int eq = pair.IndexOf('=');
                if (eq < 0)
                    result.Add(Decode(pair), string.Empty);
                else
                    result.Add(Decode(pair.Substring(0, eq)), Decode(pair.Substring(eq + 1)));
            }
            return result;
        }

        private static string Decode(string text)
        {
            byte[] bytes = HttpUtility.UrlDecodeToBytes(text);
            try
            {
                return new UTF8Encoding(false, true).GetString(bytes);
            }
            catch (ArgumentException)
            {
                return Encoding.GetEncoding(28591).GetString(bytes);
            }
        }
    }
}
