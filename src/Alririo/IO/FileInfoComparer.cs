using System;
using System.Collections.Generic;
using System.IO;

namespace Alririo.IO
{
    /// <summary>
    /// Orders and equates file infos by full name (ignoring case on Windows), then by existence
    /// (a missing file first).
    /// </summary>
    public sealed class FileInfoComparer : IComparer<FileInfo>, IEqualityComparer<FileInfo>
    {
        public static readonly FileInfoComparer Instance = new FileInfoComparer();

        /// <summary>
        /// How the platform compares paths.
        /// </summary>
        public static StringComparer PathComparer => Platform.WinNT ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal;

        public int Compare(FileInfo x, FileInfo y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }

            if (x == null || y == null)
            {
                return x == null ? -1 : 1;
            }

            var byName = PathComparer.Compare(x.FullName, y.FullName);

            return byName != 0 ? byName : x.Exists.CompareTo(y.Exists);
        }

        public bool Equals(FileInfo x, FileInfo y)
        {
            return this.Compare(x, y) == 0;
        }

        public int GetHashCode(FileInfo obj)
        {
            return obj == null ? 0 : PathComparer.GetHashCode(obj.FullName);
        }

        private FileInfoComparer()
        {
        }
    }
}
