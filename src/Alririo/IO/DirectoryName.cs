using System.IO;

namespace Alririo.IO
{
    public static class DirectoryName
    {
        /// <summary>
        /// The directory name with the platform separator and without trailing separators (a root
        /// keeps its own); with <paramref name="trailingSeparator"/> it ends with one separator.
        /// </summary>
        public static string Normalize(string directoryName, bool trailingSeparator = false)
        {
            if (string.IsNullOrEmpty(directoryName))
            {
                return directoryName;
            }

            var name = directoryName.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
            var root = Path.GetPathRoot(name) ?? string.Empty;

            while (name.Length > root.Length && name[name.Length - 1] == Path.DirectorySeparatorChar)
            {
                name = name.Substring(0, name.Length - 1);
            }

            if (trailingSeparator && name[name.Length - 1] != Path.DirectorySeparatorChar)
            {
                name += Path.DirectorySeparatorChar;
            }

            return name;
        }
    }
}
