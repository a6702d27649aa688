// Stand-in for every web host the providers name: an HTTP proxy on 127.0.0.1 that answers the
// proxy-style requests ("GET http://www.amazon.com/... HTTP/1.1") itself. Each host is served by a
// Site subclass in this assembly (Sites/*.cs), found by reflection; unknown hosts answer 404.
// It is written on TcpListener because Mono's HttpListener answers "400 Invalid host" to a request
// whose host differs from its prefix.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace WebSites
{
    public sealed class Server : IDisposable
    {
        private readonly TcpListener listener;
        private readonly Dictionary<string, Site> sites = new Dictionary<string, Site>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The port listened on (useful when started on port 0).</summary>
        public int Port { get; private set; }
        /// <summary>The folder the update host serves (from the command line), or null.</summary>
        public string UpdateFolder { get; private set; }
        public Catalogue Catalogue { get; private set; }
        /// <summary>When set, one line per request is written here.</summary>
        public TextWriter Log;

        private Server(int port, string updateFolder)
        {
            UpdateFolder = updateFolder;
            Catalogue = Catalogue.Load(Catalogue.DefaultPath);
            foreach (Type type in typeof(Site).Assembly.GetTypes())
            {
                if (!type.IsSubclassOf(typeof(Site)) || type.IsAbstract)
                    continue;
                Site site = (Site)Activator.CreateInstance(type);
                site.Catalogue = Catalogue;
                site.Server = this;
                foreach (string host in site.Hosts)
                    sites[host] = site;
            }
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        /// <summary>Starts the proxy on 127.0.0.1:port (0 picks a free port) and returns it running.</summary>
        public static Server Start(int port)
        {
            return Start(port, null);
        }

        public static Server Start(int port, string updateFolder)
        {
            Server server = new Server(port, updateFolder);
            server.listener.Start();
            server.Port = ((IPEndPoint)server.listener.LocalEndpoint).Port;
            Thread thread = new Thread(server.AcceptLoop);
            thread.IsBackground = true;
            thread.Start();
            return server;
        }

        public void Stop()
        {
            listener.Stop();
        }

        public void Dispose()
        {
            Stop();
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(Serve, client);
            }
        }

        private void Serve(object state)
        {
            using (TcpClient client = (TcpClient)state)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    Request request = ReadRequest(stream);
                    if (request == null)
                        return;
                    Response response = Dispatch(request);
                    WriteResponse(stream, request, response);
                    // Every response closes the connection, so unlike a usual HTTP/1.1 server no
                    // connection is kept alive, and a client must open a new one for each request.
                    client.Client.Shutdown(SocketShutdown.Send);
                    if (Log != null)
                        Log.WriteLine(request.Method + " " + request.Url + " -> " + response.StatusCode);
                }
                catch (IOException)
                {
                    // The client went away.
                }
            }
        }

        private Response Dispatch(Request request)
        {
            Site site;
            if (!sites.TryGetValue(request.Host, out site))
                return Response.NotFound();
            try
            {
                return site.Handle(request) ?? Response.NotFound();
            }
            catch (Exception e)
            {
                Response response = Response.Html("<html><body><pre>" + System.Web.HttpUtility.HtmlEncode(e.ToString()) + "</pre></body></html>");
                response.StatusCode = 500;
                return response;
            }
        }

        private static Request ReadRequest(NetworkStream stream)
        {
            string head = ReadHead(stream);
            if (head == null)
                return null;
            string[] lines = head.Split(new string[] { "\r\n" }, StringSplitOptions.None);
            string[] first = lines[0].Split(' ');
            if (first.Length < 2)
                return null;

            Request request = new Request();
            request.Method = first[0].ToUpperInvariant();
            for (int i = 1; i < lines.Length; i++)
            {
                int colon = lines[i].IndexOf(':');
                if (colon > 0)
                    request.Headers.Add(lines[i].Substring(0, colon).Trim(), lines[i].Substring(colon + 1).Trim());
            }

            // A proxy receives the absolute address; a plain server request names the host in Host.
            string target = first[1];
            string host = request.Headers["Host"] ?? string.Empty;
            string pathAndQuery = target;
            if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
            {
                int slash = target.IndexOf('/', 7);
                host = slash < 0 ? target.Substring(7) : target.Substring(7, slash - 7);
                pathAndQuery = slash < 0 ? "/" : target.Substring(slash);
            }
            else if (request.Method == "CONNECT")
            {
                // A CONNECT request opens no tunnel here, unlike a real proxy. It is passed to the
                // site for the named host, port stripped, as a request for "/", which gives 404
                // unless a site claims that host.
                host = target;
                pathAndQuery = "/";
            }
            if (host.IndexOf(':') >= 0)
                host = host.Substring(0, host.IndexOf(':'));
            request.Host = host.ToLowerInvariant();
            int hash = pathAndQuery.IndexOf('#');
            if (hash >= 0)
                pathAndQuery = pathAndQuery.Substring(0, hash);
            request.Url = "http://" + request.Host + pathAndQuery;
            int question = pathAndQuery.IndexOf('?');
            request.Path = question < 0 ? pathAndQuery : pathAndQuery.Substring(0, question);
            if (question >= 0)
                request.Query = Request.ParseQuery(pathAndQuery.Substring(question + 1));

            string cookie = request.Headers["Cookie"];
            if (cookie != null)
            {
                foreach (string part in cookie.Split(';'))
                {
                    int eq = part.IndexOf('=');
                    if (eq > 0)
                        request.Cookies[part.Substring(0, eq).Trim()] = part.Substring(eq + 1).Trim();
                }
            }

            int length;
            // The body is read only by Content-Length. A body sent with chunked Transfer-Encoding
            // and no Content-Length is not read and Body stays empty, though HTTP/1.1 servers must
            // accept chunked bodies.
            if (int.TryParse(request.Headers["Content-Length"], out length) && length > 0)
            {
                if (string.Equals(request.Headers["Expect"], "100-continue", StringComparison.OrdinalIgnoreCase))
                {
                    byte[] go = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                    stream.Write(go, 0, go.Length);
                }
                request.Body = new byte[length];
                int read = 0;
                while (read < length)
                {
                    int n = stream.Read(request.Body, read, length - read);
                    if (n <= 0)
                        break;
                    read += n;
                }
                string type = request.Headers["Content-Type"] ?? string.Empty;
                if (type.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
                    request.Form = Request.ParseQuery(Encoding.ASCII.GetString(request.Body, 0, read));
            }
            return request;
        }

        /// <summary>Reads the request line and headers up to the blank line, byte by byte so the body stays in the stream.</summary>
        private static string ReadHead(NetworkStream stream)
        {
            MemoryStream head = new MemoryStream();
            int matched = 0;
            while (matched < 4)
            {
                int b = stream.ReadByte();
                if (b < 0)
                    return null;
                head.WriteByte((byte)b);
                if (b == (matched % 2 == 0 ? '\r' : '\n'))
                    matched++;
                else
                    matched = b == '\r' ? 1 : 0;
            }
            return Encoding.GetEncoding(28591).GetString(head.GetBuffer(), 0, (int)head.Length - 4);
        }

        private static void WriteResponse(NetworkStream stream, Request request, Response response)
        {
            StringBuilder head = new StringBuilder();
            head.Append("HTTP/1.1 ").Append(response.StatusCode).Append(' ').Append(Reason(response.StatusCode)).Append("\r\n");
            head.Append("Content-Type: ").Append(response.ContentType).Append("\r\n");
            head.Append("Content-Length: ").Append(response.Body.Length).Append("\r\n");
            foreach (KeyValuePair<string, string> header in response.Headers)
                head.Append(header.Key).Append(": ").Append(header.Value).Append("\r\n");
            head.Append("Connection: close\r\n\r\n");
            byte[] bytes = Encoding.UTF8.GetBytes(head.ToString());
            stream.Write(bytes, 0, bytes.Length);
            if (request.Method != "HEAD")
                stream.Write(response.Body, 0, response.Body.Length);
            stream.Flush();
        }

        private static string Reason(int code)
        {
            switch (code)
            {
                case 200: return "OK";
                case 301: return "Moved Permanently";
                case 302: return "Found";
                case 404: return "Not Found";
                // Any status besides these four gets the reason phrase "Error", so a 500 goes out
                // as "500 Error" rather than the standard "Internal Server Error".
                default: return "Error";
            }
        }
    }
}
