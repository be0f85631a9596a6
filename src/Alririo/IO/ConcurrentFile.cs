using System;
using System.IO;
using System.Text;
using System.Threading;

namespace Alririo.IO
{
    /// <summary>
    /// Whole-file text access that other readers and writers may share: a reader lets other
    /// readers in, a writer locks the file, and an access that finds the file locked is retried
    /// for a while before its IOException passes on.
    /// </summary>
    public static class ConcurrentFile
    {
        public static string ReadAllText(string path)
        {
            return Retry(() =>
            {
                using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (var reader = new StreamReader(stream, Encoding.UTF8, true))
                {
                    return reader.ReadToEnd();
                }
            });
        }

        /// <summary>
        /// Writes the text as UTF-8 without byte order mark, replacing the file.
        /// </summary>
        public static void WriteAllText(string path, string contents)
        {
            Retry(() =>
            {
                using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
                using (var writer = new StreamWriter(stream, new UTF8Encoding(false)))
                {
                    writer.Write(contents);
                }

                return true;
            });
        }

        private static T Retry<T>(Func<T> access)
        {
            for (var attempt = 1; ; attempt++)
            {
                try
                {
                    return access();
                }
                catch (IOException e) when (attempt < Attempts && !(e is FileNotFoundException) && !(e is DirectoryNotFoundException))
                {
                    Thread.Sleep(Pause);
                }
            }
        }

        private const int Attempts = 20;
        private static readonly TimeSpan Pause = TimeSpan.FromMilliseconds(50);
    }
}
