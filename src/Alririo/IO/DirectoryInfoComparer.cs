using System;
using System.Collections.Generic;
using System.IO;

namespace Alririo.IO
{
    /// <summary>
    /// Orders and equates directory infos by full name without trailing separator (ignoring case
    /// on Windows), then by existence (a missing directory first).
    /// </summary>
    public sealed class DirectoryInfoComparer : IComparer<DirectoryInfo>, IEqualityComparer<DirectoryInfo>
    {
        public static readonly DirectoryInfoComparer Instance = new DirectoryInfoComparer();

        /// <summary>
        /// How the platform compares paths.
        /// </summary>
        public static StringComparer PathComparer => FileInfoComparer.PathComparer;

        public int Compare(DirectoryInfo x, DirectoryInfo y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }

            if (x == null || y == null)
            {
                return x == null ? -1 : 1;
            }

            var byName = PathComparer.Compare(DirectoryName.Normalize(x.FullName), DirectoryName.Normalize(y.FullName));

            return byName != 0 ? byName : x.Exists.CompareTo(y.Exists);
        }

        public bool Equals(DirectoryInfo x, DirectoryInfo y)
        {
            return this.Compare(x, y) == 0;
        }

        public int GetHashCode(DirectoryInfo obj)
        {
            return obj == null ? 0 : PathComparer.GetHashCode(DirectoryName.Normalize(obj.FullName));
        }

        private DirectoryInfoComparer()
        {
        }
    }
}
