/*
 * Maps a drawer kind to its directory under a root, using the default drawer scheme when none is
 * given. A kind whose name is null or empty maps to the root itself. Get only resolves the path,
 * while Create also makes the directory.
 */
using Alririo.IO;
using System.IO;

namespace Quanotra
{
    using Swissdec;
    using Swissdec.Storage;

    public static class StoreMixins
    {
        public static DirectoryInfo GetDrawerSubdirectory(this DirectoryInfo self, DrawerKind type, IDrawerScheme scheme = null)
        {
            scheme = scheme ?? DrawerScheme.Default;

            var name = scheme.GetName(type);

            return string.IsNullOrEmpty(name)
                   ? self
                   : self.GetSubdirectory(name);
        }

        public static DirectoryInfo CreateDrawerSubdirectory(this DirectoryInfo self, DrawerKind type, IDrawerScheme scheme = null)
        {
            scheme = scheme ?? DrawerScheme.Default;

            var name = scheme.GetName(type);

            return string.IsNullOrEmpty(name)
                   ? self
                   : self.CreateSubdirectorySafe(name);
        }
    }
}
