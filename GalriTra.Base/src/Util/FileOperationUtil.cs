using System.IO;

namespace GalriTra.Base.Util
{
    public static class FileOperationUtil
    {
        /// <summary>
        /// Copies the file through streams, reading the source even while another program has it
        /// open, and replaces the target if it exists.
        /// </summary>
        public static void FileStreamUseCopy(string sourceFile, string targetFile)
        {
            using (var source = new FileStream(sourceFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var target = new FileStream(targetFile, FileMode.Create, FileAccess.Write))
            {
                source.CopyTo(target);
            }
        }
    }
}
