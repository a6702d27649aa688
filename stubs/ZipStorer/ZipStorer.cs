// Stand-in for ZipStorer (a single-file zip library, not served): the members that GardeTia's UpdatePane calls,
// handing on to System.IO.Compression.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace GardeTia.Common
{
    public class ZipStorer
    {
        public class ZipFileEntry
        {
            internal ZipArchiveEntry Entry;

            /// <summary>Path of the entry inside the zip, with '/' between folders.</summary>
            public string FilenameInZip;
        }

        private ZipArchive archive;

        private ZipStorer(ZipArchive archive)
        {
            this.archive = archive;
        }

        public static ZipStorer Open(string filename, FileAccess access)
        {
            ZipArchiveMode mode = access == FileAccess.Read ? ZipArchiveMode.Read : ZipArchiveMode.Update;
            return new ZipStorer(ZipFile.Open(filename, mode));
        }

        public List<ZipFileEntry> ReadCentralDir()
        {
            List<ZipFileEntry> list = new List<ZipFileEntry>();
            foreach (ZipArchiveEntry entry in archive.Entries)
            {
                ZipFileEntry zfe = new ZipFileEntry();
                zfe.Entry = entry;
                zfe.FilenameInZip = entry.FullName;
                list.Add(zfe);
            }
            return list;
        }

        /// <summary>Writes the entry to the file path (a folder entry makes the folder); an existing file is replaced.</summary>
        public bool ExtractStoredFile(ZipFileEntry zfe, string filename)
        {
            if (zfe.FilenameInZip.EndsWith("/"))
            {
                Directory.CreateDirectory(filename);
                return true;
            }
            string folder = Path.GetDirectoryName(filename);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            zfe.Entry.ExtractToFile(filename, true);
            return true;
        }

        public void Close()
        {
            archive.Dispose();
        }
    }
}
