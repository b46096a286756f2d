// Stand-in for the third-party ZipStorer class, which no package registry here serves: only the
// members that MainWindow.unzip_xml calls, written over System.IO.Compression.ZipArchive.
using System.Collections.Generic;

namespace System.IO.Compression
{
    /// <summary>
    /// Reads a zip file through ZipArchive in read mode: Open wraps a FileStream, ReadCentralDir
    /// lists the entries, and ExtractFile copies one entry into a new file.
    /// </summary>
    public class ZipStorer : IDisposable
    {
        private readonly ZipArchive archive;

        private ZipStorer(Stream stream)
        {
            archive = new ZipArchive(stream, ZipArchiveMode.Read);
        }

        public class ZipFileEntry
        {
            internal ZipArchiveEntry Entry;

            public string FilenameInZip { get; set; }
        }

        public static ZipStorer Open(string filename, FileAccess access)
        {
            Stream stream = new FileStream(filename, FileMode.Open, access);
            try
            {
                return new ZipStorer(stream);
            }
            catch
            {
                stream.Dispose();
                throw;
            }
        }

        /// <summary>
        /// The entries in the order of the archive's central directory.
        /// </summary>
        public List<ZipFileEntry> ReadCentralDir()
        {
            List<ZipFileEntry> entries = new List<ZipFileEntry>();
            foreach (ZipArchiveEntry entry in archive.Entries)
            {
                entries.Add(new ZipFileEntry { Entry = entry, FilenameInZip = entry.FullName });
            }
            return entries;
        }

        public bool ExtractFile(ZipFileEntry entry, string filename)
        {
            using (Stream input = entry.Entry.Open())
            using (Stream output = File.Create(filename))
            {
                input.CopyTo(output);
            }
            return true;
        }

        public void Dispose()
        {
            archive.Dispose();
        }
    }
}
