/*
 * Identity of a store: its location plus a Guid that alone decides equality and hashing. With
 * relocates the id while keeping the Guid, so the copy still equals the original.
 */
using System;
using Alririo.Linq;

namespace Quanotra.Swissdec.Storage
{
    [Serializable]
    public class StoreId : IEquatable<StoreId>
    {
        //-----------------------------------------------------------------------
        // API public

        public StoreId(IStoreNodeLocation location)
            : this (location, Guid.NewGuid ())
        {
        }

        public Guid Guid
        {
            get
            {
                return this.guid;
            }
        }

        public IStoreNodeLocation Location
        {
            get
            {
                return this.location;
            }
        }

        /// <summary>
        /// A null argument keeps the current location. A location that is equal by its own Equals
        /// returns this instance instead of a copy.
        /// </summary>
        public StoreId With(IStoreNodeLocation location = null)
        {
            var x = location ?? Location;

            if (!x.Equals (Location))
            {
                return new StoreId (x, Guid);
            }

            return this;
        }

        /// <summary>
        /// Prints only the location's name, so stores in same-named locations look alike even when
        /// their Guids differ.
        /// </summary>
        public override string ToString()
        {
            return this.Label;
        }
        public override int GetHashCode()
        {
            return this.Guid.GetHashCode ();
        }
        public override bool Equals(object obj)
        {
            return this.Equals (obj as StoreId);
        }
        public bool Equals(StoreId other)
        {
            return other != null && this.guid == other.Guid;
        }

        //-----------------------------------------------------------------------
        // Implémentation

        private StoreId(IStoreNodeLocation location, Guid id)
        {
            this.location = location;
            this.guid = id;
        }

        private string Label
        { 
            get
            {
                return this.Location.Name;
            }
        }

        readonly IStoreNodeLocation location;
        readonly Guid guid;
    }
}
