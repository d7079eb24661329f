// Stand-in for the outside ZipStorer class that WebControl.Files calls (not served by NuGet):
// only the members Files uses, handing the work on to the framework's ZipArchive.
// Zip comments are not written (ZipArchive on .NET Framework has no comment support).
using System.IO;

namespace System.IO.Compression
{
    public class ZipStorer
    {
        public enum Compression { Store, Deflate }

        private readonly ZipArchive archive;

        private ZipStorer(string fileName)
        {
            archive = ZipFile.Open(fileName, ZipArchiveMode.Create);
        }

        public static ZipStorer Create(string fileName, string comment)
        {
            return new ZipStorer(fileName);
        }

        public void AddFile(Compression method, string pathname, string filenameInZip, string comment)
        {
            archive.CreateEntryFromFile(pathname, filenameInZip,
                method == Compression.Store ? CompressionLevel.NoCompression : CompressionLevel.Optimal);
        }

        public void Close()
        {
            archive.Dispose();
        }
    }
}
