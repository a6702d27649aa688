using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace GardeTia.Common
{
    /// <summary>
    /// Paths, info files and title names.
    /// </summary>
    public static partial class Helper
    {
        /// <summary>
        /// Joins a folder and a name: with '/' for an ftp address, with the system's separator for a local path.
        /// </summary>
        public static string PathCombine(string dir, string name)
        {
            if (dir.StartsWith("ftp://", StringComparison.OrdinalIgnoreCase))
                return dir.TrimEnd('/') + "/" + name;
            return Path.Combine(dir, name);
        }

        /// <summary>
        /// Turns a folder name into a search title: dots and underscores become spaces, bracketed parts go, and the
        /// name is cut at a year or at the first word of CleanWords.txt in the program's folder (release tags).
        /// </summary>
        public static string MakeClean(string appPath, string folderName)
        {
            string name = Regex.Replace(folderName, @"[\._]", " ");
            name = Regex.Replace(name, @"\[.*?\]|\{.*?\}", " ");
            Match year = Regex.Match(name, @"(?<=\S.*)[\(\s](19|20)\d\d\b");
            if (year.Success)
                name = name.Substring(0, year.Index);
            string wordFile = Path.Combine(appPath, "CleanWords.txt");
            if (File.Exists(wordFile))
            {
                foreach (string word in File.ReadAllLines(wordFile))
                {
                    if (word.Trim().Length == 0)
                        continue;
                    Match m = Regex.Match(name, @"(?<=\S.*)\b" + Regex.Escape(word.Trim()) + @"\b", RegexOptions.IgnoreCase);
                    if (m.Success)
                        name = name.Substring(0, m.Index);
                }
            }
            return Regex.Replace(name, @"\s+", " ").Trim(' ', '-', '(');
        }

        public static MovieInfo LoadMovieInfo(string file, Connection connection)
        {
            return Load<MovieInfo>(file, connection);
        }

        public static void SaveMovieInfo(string file, MovieInfo mi, Connection connection)
        {
            Save(file, mi, connection);
        }

        public static AlbumInfo LoadAlbumInfo(string file, Connection connection)
        {
            return Load<AlbumInfo>(file, connection);
        }

        public static void SaveAlbumInfo(string file, AlbumInfo ai, Connection connection)
        {
            Save(file, ai, connection);
        }

        /// <summary>
        /// Reads an info file through the connection; null when it is missing or unreadable.
        /// </summary>
        private static T Load<T>(string file, Connection connection) where T : class
        {
            string temp = Path.GetTempFileName();
            try
            {
                connection.CopyFile(file, temp);
                using (FileStream stream = File.OpenRead(temp))
                    return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
            catch (Exception e)
            {
                Log.Write("Could not load '" + file + "' (" + e.Message + ")");
                return null;
            }
            finally
            {
                File.Delete(temp);
            }
        }

        private static void Save<T>(string file, T info, Connection connection)
        {
            string temp = Path.GetTempFileName();
            try
            {
                using (FileStream stream = File.Create(temp))
                    new XmlSerializer(typeof(T)).Serialize(stream, info);
                connection.CopyFile(temp, file);
            }
            finally
            {
                File.Delete(temp);
            }
        }
    }
}
