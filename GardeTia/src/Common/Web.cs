using System;
using System.IO;
using System.Net;

namespace GardeTia.Common
{
    /// <summary>
    /// Downloads for the update manager, through the proxy of the Options dialog.
    /// </summary>
    public static class Web
    {
        /// <summary>
        /// Downloads url into a new temp file and returns its path, or "" when the download fails.
        /// </summary>
        public static string DownloadFile(string url)
        {
            string file = Path.GetTempFileName();
            if (WebHelper.DownloadBinaryFile(url, file, AppConfig.Instance.Proxy))
            {
                return file;
            }

            try
            {
                File.Delete(file);
            }
            catch (IOException) { }
            return "";
        }
    }

    public static class WebHelper
    {
        /// <summary>
        /// Saves the response to url as localFile (overwritten). A null proxy uses the default
        /// one. Returns false, and logs why, when the download fails.
        /// </summary>
        public static bool DownloadBinaryFile(string url, string localFile, WebProxy proxy)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    if (proxy != null)
                    {
                        client.Proxy = proxy;
                    }
                    client.DownloadFile(url, localFile);
                }
                return true;
            }
            catch (Exception e)
            {
                Log.Write("Download of '" + url + "' failed (" + e.Message + ")");
                return false;
            }
        }
    }
}
