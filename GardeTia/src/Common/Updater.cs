using System;
using System.IO;
using System.Xml.Serialization;

namespace GardeTia.Common
{
    /// <summary>
    /// The update list as the update host publishes it:
    /// &lt;UpdaterList&gt;&lt;Item&gt;&lt;Name/&gt;&lt;Version/&gt;…&lt;/Item&gt;…&lt;/UpdaterList&gt;.
    /// </summary>
    [XmlRoot("UpdaterList")]
    public class UpdaterList
    {
        [XmlElement("Item")]
        public UpdateItem[] Item = new UpdateItem[0];
    }

    /// <summary>
    /// Reads the update list from the program's update host and compares versions.
    /// </summary>
    public static class Updater
    {
        public const string UpdateHost = "http://www.media-enhancer.example/";
        public const string UpdateListUrl = UpdateHost + "update/updater.xml";

        private static UpdaterList updaterList = new UpdaterList();

        /// <summary>
        /// The list read by the last LoadUpdater; empty until then, or when it failed.
        /// </summary>
        public static UpdaterList UpdaterList
        {
            get { return updaterList; }
        }

        /// <summary>
        /// Downloads and parses the update list. On failure the list is empty and the reason is
        /// logged.
        /// </summary>
        public static void LoadUpdater()
        {
            UpdaterList list = new UpdaterList();
            string file = Web.DownloadFile(UpdateListUrl);
            if (file != "")
            {
                try
                {
                    using (FileStream fs = File.OpenRead(file))
                    {
                        list = (UpdaterList)new XmlSerializer(typeof(UpdaterList)).Deserialize(fs);
                    }
                    if (list.Item == null)
                    {
                        list.Item = new UpdateItem[0];
                    }
                }
                catch (InvalidOperationException e)
                {
                    Log.Write("update error: the update list could not be read (" + e.Message + ")");
                    list = new UpdaterList();
                }
                File.Delete(file);
            }
            updaterList = list;
        }

        /// <summary>
        /// Compares dotted version numbers part by part (a missing or non-numeric part counts as
        /// 0). Greater than 0 when published is newer than installed, 0 when equal, less than 0
        /// when older.
        /// </summary>
        public static int CompareVersion(string installed, string published)
        {
            string[] a = (installed ?? string.Empty).Split('.');
            string[] b = (published ?? string.Empty).Split('.');
            for (int i = 0; i < Math.Max(a.Length, b.Length); i++)
            {
                int x = i < a.Length ? ToNumber(a[i]) : 0;
                int y = i < b.Length ? ToNumber(b[i]) : 0;
                if (x != y)
                {
                    return y.CompareTo(x);
                }
            }
            return 0;
        }

        private static int ToNumber(string part)
        {
            int n;
            return int.TryParse(part.Trim(), out n) ? n : 0;
        }
    }
}
