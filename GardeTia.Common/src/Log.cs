using System;
using System.IO;

namespace GardeTia.Common
{
    /// <summary>
    /// Kinds of log lines; Normal is a plain line.
    /// </summary>
    public static class AppEvent
    {
        public const int Normal = 0;
    }

    /// <summary>
    /// Writes GardeTia.log beside the program. Safe to call from worker threads.
    /// </summary>
    public static class Log
    {
        private static readonly object sync = new object();
        public static readonly string FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GardeTia.log");

        public static void Write(string text)
        {
            Write(text, AppEvent.Normal);
        }

        /// <summary>
        /// Writes a line indented by the given level.
        /// </summary>
        public static void Write(string text, int level)
        {
            lock (sync)
            {
                try
                {
                    File.AppendAllText(FileName, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + new string(' ', level * 2) + text + Environment.NewLine);
                }
                catch (IOException) { }
            }
        }
    }
}
