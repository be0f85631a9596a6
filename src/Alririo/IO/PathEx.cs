using System;
using System.IO;

namespace Alririo.IO
{
    public static class PathEx
    {
        /// <summary>
        /// The absolute path of <paramref name="path"/>; a relative path is taken relative to
        /// <paramref name="basePath"/> (the current directory when it is null or empty).
        /// </summary>
        public static string GetFullPath(this string path, string basePath)
        {
            if (Path.IsPathRooted(path) || string.IsNullOrEmpty(basePath))
            {
                return Path.GetFullPath(path);
            }

            return Path.GetFullPath(Path.Combine(basePath, path));
        }

        /// <summary>
        /// The last name of the path, also for a path that ends with a separator; null for null.
        /// </summary>
        public static string GetFileNameSafe(string path)
        {
            if (path == null)
            {
                return null;
            }

            var trimmed = path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

            if (trimmed.Length == 0)
            {
                return path;
            }

            try
            {
                return Path.GetFileName(trimmed);
            }
            catch (ArgumentException)
            {
                var start = trimmed.LastIndexOfAny(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });

                return trimmed.Substring(start + 1);
            }
        }
    }
}
