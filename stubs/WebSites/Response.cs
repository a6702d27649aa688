// Stand-in for the web hosts the providers name: the answer a site gives to one request.
using System;
using System.Collections.Generic;
using System.Text;

namespace WebSites
{
    public class Response
    {
        public int StatusCode = 200;
        public string ContentType = "text/html; charset=utf-8";
        public byte[] Body = new byte[0];
        /// <summary>Extra headers (Location, Set-Cookie, ...); a name may repeat.</summary>
        public List<KeyValuePair<string, string>> Headers = new List<KeyValuePair<string, string>>();

        public static Response Html(string html)
        {
            Response response = new Response();
            response.Body = Encoding.UTF8.GetBytes(html);
            return response;
        }

        public static Response Jpeg(byte[] image)
        {
            Response response = new Response();
            response.ContentType = "image/jpeg";
            response.Body = image;
            return response;
        }

        public static Response Redirect(string url)
        {
            Response response = Html("<html><body><a href=\"" + url + "\">Moved</a></body></html>");
            response.StatusCode = 301;
            response.Headers.Add(new KeyValuePair<string, string>("Location", url));
            return response;
        }

        public static Response NotFound()
        {
            Response response = Html("<html><body><h1>404 Not Found</h1></body></html>");
            response.StatusCode = 404;
            return response;
        }

        public void SetCookie(string name, string value)
        {
            // Each cookie carries only path=/, with no Expires or Max-Age, so a client keeps it
            // only as a session cookie.
            Headers.Add(new KeyValuePair<string, string>("Set-Cookie", name + "=" + value + "; path=/"));
        }
    }
}
