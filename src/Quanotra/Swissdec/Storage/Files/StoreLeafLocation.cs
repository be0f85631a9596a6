/*
 * File-backed leaf location that wraps a FileInfo. EnsureExists, Delete and MoveTo run through
 * helper extensions on FileInfo. Each returns this when the resulting FileInfo compares equal to
 * the current one, otherwise a new location, so the instance's own FileInfo is never replaced.
 * Equality combines full name and existence.
 */
using System;
using System.IO;
using Quanotra.Swissdec;
using Alririo.Core;
using Alririo.IO;
using Alririo;

namespace Quanotra.Swissdec.Storage.Files
{
    public sealed class StoreLeafLocation : IStoreLeafLocation, IEquatable<IStoreLeafLocation>
    {
        public StoreLeafLocation(StoreName fullName) : this(new FileInfo(fullName))
        {
        }

        public StoreLeafLocation(IStoreNodeLocation parent, string name)
        {
            if (!(parent is StoreNodeLocation))
            {
                throw new ArgumentException("Expected StoreNodeLocation class", "parent");
            }
            // A null or empty name makes the leaf share the parent's full path. For example,
            // parent /data/store with name "" gives /data/store.
            var fullName = String.IsNullOrEmpty(name) ? parent.FullName : StoreName.Combine (parent.FullName, name).Value;
            this.info    = new FileInfo(fullName);
        }

        public StoreLeafLocation(FileInfo info)
        {
            this.info = info;
        }

        #region IStoreLeafLocation Members

        public Boolean Exists => this.info.Exists;

        public String Name => this.info.Name;

        public String FullName => this.info.FullName;

        public IStoreNodeLocation Parent => new StoreNodeLocation(this.Info.Parent());

        /// <summary>
        /// FileInfo.Length throws FileNotFoundException when the file does not exist.
        /// </summary>
        public Int64 Length => this.info.Length;

        public IStoreLeafLocation EnsureExists()
        {
            return WithInfo(this.info.EnsureExists());
        }

        public IStoreLeafLocation Delete()
        {
            return WithInfo(this.info.DeleteSafe());
        }

        public IStoreLeafLocation MoveTo(IStoreLeafLocation value)
        {
            return WithInfo(this.info.MoveSafe(value.FullName, true));
        }

        #endregion

        internal FileInfo Info
        {
            get
            {
                return this.info;
            }
        }

        internal IStoreLeafLocation WithInfo(FileInfo value)
        {
            if (FileInfoComparer.Instance.Compare(this.info, value) == 0.0)
            {
                return this;
            }
            return new StoreLeafLocation(value);
        }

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
            return this.Equals(obj as IStoreLeafLocation);
        }

        public Boolean Equals(IStoreLeafLocation other)
        {
            // Names are compared case-sensitively here while the hash ignores case, which still
            // gives equal instances equal hashes. Existence is part of equality, so two locations
            // for one path differ when one saw the file and the other did not.
            return other != null
              && this.FullName == other.FullName
              && this.Exists == other.Exists;
        }

        private readonly FileInfo info;
    }
}
