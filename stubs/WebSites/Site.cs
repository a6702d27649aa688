// Stand-in for the web hosts the providers name: the base of one site. To add a site, add a class
// deriving from Site under Sites/ that names its hosts; the server finds it by reflection.
using System;
using System.Text;
using System.Web;

namespace WebSites
{
    public abstract class Site
    {
        public Catalogue Catalogue { get; internal set; }
        public Server Server { get; internal set; }

        /// <summary>The host names this site answers, e.g. "www.amazon.com".</summary>
        public abstract string[] Hosts { get; }

        /// <summary>Answers one request (HEAD is handled as GET); null means 404.</summary>
        public abstract Response Handle(Request request);

        /// <summary>ASCII letters and digits of a title joined by '-', for use in addresses.</summary>
        protected static string Slug(string text)
        {
            StringBuilder slug = new StringBuilder();
            foreach (char c in text)
            {
                if (c < 128 && char.IsLetterOrDigit(c))
                    slug.Append(c);
                else if (slug.Length > 0 && slug[slug.Length - 1] != '-')
                    slug.Append('-');
            }
            return slug.ToString().Trim('-');
        }

        protected static string Encode(string text)
        {
            return HttpUtility.HtmlEncode(text);
        }
    }
}
