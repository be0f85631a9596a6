/*
 * Extension helpers that convert between the storage location interfaces and System.IO info
 * objects, plus the name comparer shared by the location classes. Converting back to FileInfo or
 * DirectoryInfo throws ArgumentException for any other implementation of the interface.
 */
using System;
using System.IO;
using Quanotra.Swissdec;
using Alririo;

namespace Quanotra.Swissdec.Storage.Files
{
    public static class StoreLocation
    {
 
        /// <summary>
        /// Invariant-culture, case-insensitive comparison. Both location classes hash their full
        /// names with it, and StoreNamingService exposes it.
        /// </summary>
        public static StringComparer NameComparer => StringComparer.InvariantCultureIgnoreCase;

        public static DirectoryInfo ToDirectoryInfo(this IStoreNodeLocation source)
        {
            var directorySource = source as StoreNodeLocation;
            if (source as StoreNodeLocation == null)
            {
                throw new ArgumentException("FileStoreDirectoryLocation class expected", "source");
            }
            return directorySource.Info;
        }

        public static FileInfo ToFileInfo(this IStoreLeafLocation source)
        {
            var fileSource = source as StoreLeafLocation;
            if (!(source is StoreLeafLocation))
            {
                throw new ArgumentException("StoreLeafLocation class expected", "source");
            }
            return fileSource.Info;
        }

        public static StoreNodeLocation ToNode(this DirectoryInfo source)
        {
            return new StoreNodeLocation(source);
        }

        public static StoreLeafLocation ToLeaf(this FileInfo source)
        {
            return new StoreLeafLocation(source);
        }
    }
}
