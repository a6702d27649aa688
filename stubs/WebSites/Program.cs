// Stand-in for every web host the providers name: the console entry.
// Usage: mono WebSites.exe <port> [updateFolder]; point the program's proxy (and http_proxy) at
// http://127.0.0.1:<port>/.
using System;
using System.Threading;

namespace WebSites
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("Usage: WebSites.exe <port> [updateFolder]");
                return 1;
            }
            Server server = Server.Start(port, args.Length > 1 ? args[1] : null);
            server.Log = Console.Out;
            Console.WriteLine("Web sites stand-in: proxy on http://127.0.0.1:" + server.Port + "/");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
