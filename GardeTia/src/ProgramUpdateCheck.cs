using System;
using System.Net;
using GardeTia.Common;

namespace GardeTia
{
    /// <summary>
    /// Asks the program's update host for the newest published version.
    /// </summary>
    public class ProgramUpdateCheck
    {
        public const string VersionUrl = "http://www.media-enhancer.example/update/version.txt";

        /// <summary>
        /// The newest published version, after UpdateAvailable.
        /// </summary>
        public string Version = string.Empty;

        /// <summary>
        /// True when the host publishes a newer version than this one; false also when it can't be asked.
        /// </summary>
        public bool UpdateAvailable()
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Proxy = AppConfig.Instance.Proxy ?? WebRequest.DefaultWebProxy;
                    Version = client.DownloadString(VersionUrl).Trim();
                }
                return Updater.CompareVersion(Program.GetVersionString(), Version) > 0;
            }
            catch (Exception e)
            {
                Log.Write("Update check failed (" + e.Message + ")");
                return false;
            }
        }
    }
}
