using System.IO;

namespace Alririo.IO
{
    public static class FileInfoMixins
    {
        /// <summary>
        /// Deletes the file when it exists.
        /// </summary>
        public static FileInfo DeleteSafe(this FileInfo self)
        {
            try
            {
                File.Delete(self.FullName);
            }
            catch (DirectoryNotFoundException)
            {
            }

            return new FileInfo(self.FullName);
        }

        /// <summary>
        /// Moves the file to <paramref name="target"/>, creating its directory. A file that exists
        /// there is replaced with <paramref name="overwrite"/> and is an <see cref="IOException"/>
        /// otherwise. Returns the target.
        /// </summary>
        public static FileInfo MoveSafe(this FileInfo self, string target, bool overwrite)
        {
            var result = new FileInfo(target);

            if (FileInfoComparer.PathComparer.Equals(self.FullName, result.FullName))
            {
                return result;
            }

            result.Directory?.Create();

            if (overwrite && File.Exists(result.FullName))
            {
                File.Delete(result.FullName);
            }

            File.Move(self.FullName, result.FullName);

            return new FileInfo(result.FullName);
        }
    }
}
