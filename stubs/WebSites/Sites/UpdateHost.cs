// Stand-in for the program's update host, www.media-enhancer.example/update/*: the files of the
// server's update folder (given on the command line), e.g. version.txt, updater.xml and package zips.
using System;
using System.IO;

namespace WebSites
{
    /// <summary>
    /// Serves files from Server.UpdateFolder under /update/, returning null for names that resolve
    /// outside that folder or do not exist.
    /// </summary>
    public class UpdateHost : Site
    {
        public override string[] Hosts
        {
            get { return new string[] { "www.media-enhancer.example" }; }
        }

        public override Response Handle(Request request)
        {
            if (Server.UpdateFolder == null || !request.Path.StartsWith("/update/", StringComparison.Ordinal))
                return null;
            string name = Uri.UnescapeDataString(request.Path.Substring("/update/".Length));
            string root = Path.GetFullPath(Server.UpdateFolder) + Path.DirectorySeparatorChar;
            string file = Path.GetFullPath(Path.Combine(root, name));
            if (!file.StartsWith(root, StringComparison.Ordinal) || !File.Exists(file))
                return null;

            Response response = new Response();
            response.Body = File.ReadAllBytes(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".txt": response.ContentType = "text/plain; charset=utf-8"; break;
                case ".xml": response.ContentType = "text/xml; charset=utf-8"; break;
                case ".zip": response.ContentType = "application/zip"; break;
                default: response.ContentType = "application/octet-stream"; break;
            }
            return response;
        }
    }
}
