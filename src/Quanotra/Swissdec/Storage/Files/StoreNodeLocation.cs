/*
 * Directory-backed node location that wraps a DirectoryInfo. Mutations return this or a new
 * location, depending on whether the DirectoryInfo produced by a helper extension differs from the
 * current one. Children can be enumerated as locations or as plain names, and child directories or
 * files can be created with GUID, timestamp or index based names, all through helpers on
 * DirectoryInfo. Enumerating the node yields its files first, then its subdirectories. Equality
 * uses the case-insensitive full name plus existence.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Quanotra.Swissdec;
using Alririo;
using Alririo.IO;
using Alririo.Core;

namespace Quanotra.Swissdec.Storage.Files
{
    public sealed class StoreNodeLocation : IStoreNodeLocation, IEquatable<IStoreNodeLocation>, IEnumerable<IStoreLocation>
    {
        public static bool operator ==(StoreNodeLocation left, StoreNodeLocation right)
        {
            // EqualityComparer.Default handles nulls and then calls Equals(object), so two nulls
            // are equal and a null never equals an instance.
            return EqualityComparer<StoreNodeLocation>.Default.Equals(left, right);
        }

        public static bool operator !=(StoreNodeLocation left, StoreNodeLocation right)
        {
            return !(left == right);
        }

        public StoreNodeLocation(string fullName):this(new DirectoryInfo(fullName))
        {
        }

        public StoreNodeLocation(IStoreNodeLocation parent, string name)
        {
            if (!(parent is StoreNodeLocation))
            {
                throw new ArgumentException("Expected StoreNodeLocation class", "parent");
            }
            // A null or empty name yields the parent's own path, so GetSubnode("") points at the
            // parent directory.
            var fullName = String.IsNullOrEmpty(name) ? parent.FullName : StoreName.Combine (parent.FullName, name).Value;
            // Constructing a DirectoryInfo does not touch the disk, so GetSubnode and GetSubleaf
            // only build paths.
            this.info    = new DirectoryInfo (fullName);
        }

        public StoreNodeLocation(DirectoryInfo info)
        {
            this.info = info;
        }

        #region IStoreNodeLocation Members

        public Boolean Exists => this.info.Exists;

        public String Name => this.info.Name;

        public String FullName => this.info.FullName;

        /// <summary>
        /// DirectoryInfo.Parent is null at a root directory, and the returned location then wraps
        /// null.
        /// </summary>
        public IStoreNodeLocation Parent => new StoreNodeLocation(this.Info.Parent);

        public IStoreNodeLocation EnsureExists()
        {
            return WithInfo(this.info.EnsureExists());
        }

        public IStoreNodeLocation Delete()
        {
            return WithInfo(this.info.DeleteSafe());
        }

        public IStoreNodeLocation Clean()
        {
            return WithInfo(this.info.Clean());
        }

        public IStoreNodeLocation MoveTo(IStoreNodeLocation value)
        {
            // The target must be a StoreNodeLocation, because ToDirectoryInfo throws
            // ArgumentException otherwise.
            return WithInfo(this.info.MoveSafe(value.ToDirectoryInfo(), true));
        }

        public IEnumerable<IStoreNodeLocation> EnumerateNodes()
        {
            // A missing directory gives an empty sequence instead of an enumeration error. The
            // Exists check runs at call time, while the Select runs lazily.
            return !this.info.Exists ? Enumerable.Empty<IStoreNodeLocation>() : this.info.EnumerateDirectoriesSafe().Select (di => new StoreNodeLocation(di));
        }

        public IEnumerable<IStoreLeafLocation> EnumerateLeaves()
        {
            return !this.info.Exists ? Enumerable.Empty<IStoreLeafLocation>() : this.info.EnumerateFilesSafe().Select (fi => new StoreLeafLocation(fi));
        }

        public IEnumerable<string> EnumerateNodeNames()
        {
            // Unlike EnumerateNodes, there is no Exists check. The full path goes straight to
            // DirectoryEx, and only the last path segment of each entry is kept.
            return DirectoryEx.EnumerateDirectoriesSafe(this.FullName).Select (x => PathEx.GetFileNameSafe(x));
        }

        public IEnumerable<string> EnumerateLeafNames()
        {
            return DirectoryEx.EnumerateFilesSafe(this.FullName).Select (x => PathEx.GetFileNameSafe(x));
        }

        public IStoreNodeLocation GetSubnode(string name)
        {
            return new StoreNodeLocation(this, name);
        }

        public IStoreLeafLocation GetSubleaf(String name)
        {
            return new StoreLeafLocation(this, name);
        }

        public IStoreNodeLocation CreateSubnode(String name)
        {
            // Unlike GetSubnode, this creates the directory through the helper and wraps the
            // DirectoryInfo it returns.
            return this.info.CreateSubdirectorySafe (name).ToNode();
        }

        public IStoreLeafLocation CreateSubleaf(String name)
        {
            return this.info.CreateFileSafe (name).ToLeaf();
        }

        public IStoreNodeLocation CreateGuidDSubnode(out Guid guid)
        {
            // The out overloads here and below also report the GUID, tick count or index produced
            // by the helper. The other overloads pass their remaining arguments unchanged.
            return this.info.CreateGuidDSubdirectory(out guid).ToNode();
        }

        public IStoreLeafLocation CreateGuidDSubleaf(out Guid guid)
        {
            return this.info.CreateGuidDFile(out guid).ToLeaf();
        }

        public IStoreNodeLocation CreateGuidDSubnode()
        {
            return this.info.CreateGuidDSubdirectory().ToNode();
        }

        public IStoreLeafLocation CreateGuidDSubleaf()
        {
            return this.info.CreateGuidDFile().ToLeaf();
        }

        public IStoreNodeLocation CreateTimeStampedSubnode(out long ticks, String prefix, String suffix)
        {
            return this.info.CreateTimeStampedSubdirectory(out ticks, prefix: prefix, suffix: suffix).ToNode();
        }

        public IStoreLeafLocation CreateTimeStampedSubleaf(out long ticks, String prefix, String suffix)
        {
            return this.info.CreateTimeStampedFile(out ticks, prefix: prefix, suffix: suffix).ToLeaf();
        }

        public IStoreNodeLocation CreateTimeStampedSubnode(String prefix, String suffix)
        {
            return this.info.CreateTimeStampedSubdirectory(prefix: prefix, suffix: suffix).ToNode();
        }

        public IStoreLeafLocation CreateTimeStampedSubleaf(String prefix, String suffix)
        {
            return this.info.CreateTimeStampedFile(prefix: prefix, suffix: suffix).ToLeaf();
        }


        public IStoreNodeLocation CreateIndexedSubnode(out int index, String prefix, String suffix, Boolean escaped = false)
        {
            return this.info.CreateIndexedSubdirectory(out index, prefix, suffix, escaped).ToNode();
        }

        public IStoreLeafLocation CreateIndexedSubleaf(out int index, String prefix, String suffix, Boolean escaped = false)
        {
            return this.info.CreateIndexedFile(out index, prefix, suffix, escaped).ToLeaf();
        }

        public IStoreNodeLocation CreateIndexedSubnode(String prefix, String suffix, Boolean escaped = false)
        {
            return this.info.CreateIndexedSubdirectory(prefix, suffix, escaped).ToNode();
        }

        public IStoreLeafLocation CreateIndexedSubleaf(String prefix, String suffix, Boolean escaped = false)
        {
            return this.info.CreateIndexedFile(prefix, suffix, escaped).ToLeaf();
        }

        public IEnumerable<int> ExtractSubleafIndexes(String prefix, String suffix, Boolean escaped = false)
        {
            // Takes the same prefix, suffix and escaped arguments as CreateIndexedSubleaf and
            // returns the helper's indexes unchanged.
            return info.ExtractFileIndexes(prefix, suffix, escaped);
        }

        #endregion

        #region IEnumerable<IStoreLocation> Members

        public IEnumerator<IStoreLocation> GetEnumerator()
        {
            // Files come first, then subdirectories. Both sequences are lazy, and each is empty
            // when the directory is missing.
            return this.EnumerateLeaves().AsEnumerable<IStoreLocation>().Concat (this.EnumerateNodes()).GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        public override String ToString()
        {
            return this.FullName;
        }

        public override Int32 GetHashCode()
        {
            return StoreLocation.NameComparer.GetHashCode(this.FullName);
        }

        public sealed override Boolean Equals(Object obj)
        {
            return this.Equals(obj as IStoreNodeLocation);
        }

        public Boolean Equals(IStoreNodeLocation other)
        {
            // Case-insensitive like the hash, so /Data and /data compare equal. Existence is
            // compared too, and DirectoryInfo caches it until refreshed, so two locations for the
            // same path can differ.
            return other != null
              && StoreLocation.NameComparer.Equals(this.FullName, other.FullName)
              && this.Exists == other.Exists;
        }

        /// <summary>
        /// Exposed for StoreLocation.ToDirectoryInfo, which unwraps it for MoveTo.
        /// </summary>
        internal DirectoryInfo Info
        {
            get
            {
                return this.info;
            }
        }

        internal IStoreNodeLocation WithInfo(DirectoryInfo value)
        {
            // Every mutator ends here. It returns this when DirectoryInfoComparer finds the
            // resulting DirectoryInfo equal to the current one, otherwise a new location around
            // it.
            if (!DirectoryInfoComparer.Instance.Equals(this.info, value))
            {
                return new StoreNodeLocation(value);
            }
            return this;
        }

        private readonly DirectoryInfo info;
    }
}
