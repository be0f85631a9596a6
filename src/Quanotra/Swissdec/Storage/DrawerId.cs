/*
 * Identity of a drawer within a store: its store, kind and name, plus a Guid that alone decides
 * equality and hashing. With returns a renamed or relocated copy that keeps the Guid, so the copy
 * still equals the original.
 */
using System;

namespace Quanotra.Swissdec.Storage
{
    [Serializable]
    public class DrawerId : IEquatable<DrawerId>
    {
        //-----------------------------------------------------------------------
        // API public

        public DrawerId(StoreId storeId, DrawerKind type, StoreName name)
            : this (storeId, type, name, Guid.NewGuid()) { }

        public StoreId StoreId
        {
            get
            {
                return this.storeId;
            }
        }

        public Guid Guid
        {
            get
            {
                return this.guid;
            }
        }

        public DrawerKind Kind
        {
            get
            {
                return this.kind;
            }
        }

        public StoreName Name
        {
            get
            {
                return this.name;
            }
        }
        
        /// <summary>
        /// Computed on each access as the subnode of the store's location that is named after Name.
        /// </summary>
        public IStoreNodeLocation Location
        {
            get
            {
                return this.StoreId.Location.GetSubnode ((string) this.Name);
            }
        }
        
        /// <summary>
        /// Returns the same value as Name.
        /// </summary>
        public StoreName RelativePath
        {
            get
            {
                return this.name;
            }
        }

        /// <summary>
        /// Null arguments keep the current values. The StoreId check compares references, because
        /// StoreId defines no == operator, so an equal but distinct StoreId instance still yields a
        /// new copy.
        /// </summary>
        public DrawerId With(StoreId storeId = null, StoreName? name = null)
        {
            var x = storeId ?? this.StoreId;
            var y = name ?? this.Name;

            if (x != this.StoreId
                || y != this.Name)
            {
                return new DrawerId (x, Kind, y, Guid);
            }

            return this;
        }

        /// <summary>
        /// Shows only the kind, so two drawers of the same kind print alike.
        /// </summary>
        public override string ToString()
        {
            return this.Label;
        }
        /// <summary>
        /// Only the Guid counts. Two DrawerIds built by the public constructor from the same store,
        /// kind and name get different Guids and are unequal.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Guid.GetHashCode ();
        }
        public override bool Equals(object obj)
        {
            return this.Equals (obj as DrawerId);
        }
        public bool Equals(DrawerId other)
        {
            return other != null && this.Guid == other.Guid;
        }

        //-----------------------------------------------------------------------
        // Implémentation

        private DrawerId(StoreId storeId, DrawerKind type, StoreName name, Guid id)
        {
            this.storeId = storeId;
            this.kind = type;
            this.name = name;
            this.guid = id;
        }
        
        private string Label
        {
            get
            {
                return this.Kind.ToString ();
            }
        }
        
        private readonly StoreId storeId;
        private readonly DrawerKind kind;
        private readonly StoreName name;
        private readonly Guid guid;
    }
}
