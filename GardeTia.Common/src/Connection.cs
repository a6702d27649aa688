using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace GardeTia.Common
{
    /// <summary>
    /// One entry of a folder listing.
    /// </summary>
    public class ListingObject
    {
        public string Name = string.Empty;
        public string FullName = string.Empty;
        public bool IsDirectory;
    }

    /// <summary>
    /// Where the title folders live: a local folder or an FTP server. CopyFile works both ways, between the
    /// connection and local (temp) files.
    /// </summary>
    public abstract class Connection
    {
        public abstract List<ListingObject> GetDirectoryListing(string dir);
        public abstract bool FileExists(string path);
        public abstract void CopyFile(string source, string destination);
        public abstract void CreateEmptyFile(string path);
        public abstract void DeleteFile(string path);
        public virtual void Close() { }
    }

    public class FileConnection : Connection
    {
        public override List<ListingObject> GetDirectoryListing(string dir)
        {
            List<ListingObject> list = new List<ListingObject>();
            foreach (string d in Directory.GetDirectories(dir))
                list.Add(new ListingObject { Name = Path.GetFileName(d), FullName = Helper.PathCombine(dir, Path.GetFileName(d)), IsDirectory = true });
            foreach (string f in Directory.GetFiles(dir))
                list.Add(new ListingObject { Name = Path.GetFileName(f), FullName = Helper.PathCombine(dir, Path.GetFileName(f)) });
            return list;
        }

        public override bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public override void CopyFile(string source, string destination)
        {
            File.Copy(source, destination, true);
        }

        public override void CreateEmptyFile(string path)
        {
            File.WriteAllBytes(path, new byte[0]);
        }

        public override void DeleteFile(string path)
        {
            File.Delete(path);
        }
    }

    /// <summary>
    /// A folder on an FTP server, addressed as ftp://user:password@host:port/folder.
    /// </summary>
    public class FtpConnection : Connection
    {
        private static bool IsFtp(string path)
        {
            return path.StartsWith("ftp://", StringComparison.OrdinalIgnoreCase);
        }

        private static FtpWebRequest Request(string url, string method)
        {
            // Names may hold '%', '#' or '?', which a URI would read as escapes, fragment or query.
            url = url.Replace("%", "%25").Replace("#", "%23").Replace("?", "%3F");
            // A password may hold '@': the host follows the last '@' before the path.
            int start = url.IndexOf("://") + 3;
            int end = url.IndexOf('/', start) < 0 ? url.Length : url.IndexOf('/', start);
            int at = url.LastIndexOf('@', end - 1, end - start);
            if (at > 0)
                url = url.Substring(0, start) + url.Substring(start, at - start).Replace("@", "%40") + url.Substring(at);
            Uri uri = new Uri(url);
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(uri);
            request.Method = method;
            request.UsePassive = true;
            request.Proxy = null;
            if (uri.UserInfo.Length > 0)
            {
                string[] user = Uri.UnescapeDataString(uri.UserInfo).Split(new char[] { ':' }, 2);
                request.Credentials = new NetworkCredential(user[0], user.Length > 1 ? user[1] : string.Empty);
            }
            return request;
        }

        /// <summary>
        /// Throws when the server can't be reached, refuses the login or lacks the folder.
        /// </summary>
        public void TestConnection(string ftpUrl)
        {
            GetDirectoryListing(ftpUrl);
        }

        public override List<ListingObject> GetDirectoryListing(string dir)
        {
            List<ListingObject> list = new List<ListingObject>();
            FtpWebRequest request = Request(dir.TrimEnd('/') + "/", WebRequestMethods.Ftp.ListDirectoryDetails);
            using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Unix style: "drwxr-xr-x 1 owner group 0 Jan 01 12:00 name"
                    string[] parts = line.Split(new char[] { ' ' }, 9, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length < 9 || parts[8] == "." || parts[8] == "..")
                        continue;
                    list.Add(new ListingObject { Name = parts[8], FullName = Helper.PathCombine(dir, parts[8]), IsDirectory = line.StartsWith("d") });
                }
            }
            return list;
        }

        public override bool FileExists(string path)
        {
            try
            {
                // Mono sends SIZE in ASCII mode, which servers may refuse; MDTM has no such limit.
                using (Request(path, WebRequestMethods.Ftp.GetDateTimestamp).GetResponse()) { }
                return true;
            }
            catch (WebException)
            {
                return false;
            }
        }

        public override void CopyFile(string source, string destination)
        {
            if (IsFtp(source))
            {
                using (WebResponse response = Request(source, WebRequestMethods.Ftp.DownloadFile).GetResponse())
                using (FileStream file = File.Create(destination))
                    response.GetResponseStream().CopyTo(file);
            }
            else
            {
                Upload(destination, File.ReadAllBytes(source));
            }
        }

        private void Upload(string url, byte[] data)
        {
            FtpWebRequest request = Request(url, WebRequestMethods.Ftp.UploadFile);
            using (Stream stream = request.GetRequestStream())
                stream.Write(data, 0, data.Length);
            using (request.GetResponse()) { }
        }

        public override void CreateEmptyFile(string path)
        {
            Upload(path, new byte[0]);
        }

        public override void DeleteFile(string path)
        {
            using (Request(path, WebRequestMethods.Ftp.DeleteFile).GetResponse()) { }
        }
    }
}
