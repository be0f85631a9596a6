/*
 * Identifies a Paul service by its store location. Equality, hashing and ToString all use Location
 * only, so two ids with the same location but a different CabReferenceId or services object count
 * as equal.
 */
using System;
using System.Collections.Generic;

using Quanotra.Swissdec.Storage;
using Quanotra.Swissdec;

namespace Quanotra.Swissdec.Services
{
    public class PaulServiceId : IEquatable<PaulServiceId>
    {
        public PaulServiceId(string cabReferenceId, IStoreNodeLocation location, IKleServices services)
        {
            this.CabReferenceId = cabReferenceId;
            this.Location = location;
            this.Services = services;
        }

        public string CabReferenceId
        {
            get;
        }
        public IStoreNodeLocation Location
        {
            get;
        }
        public IKleServices Services
        {
            get;
        }

        #region Object Members

        public override string ToString()
        {
            return this.Location.ToString ();
        }
        public override bool Equals(object obj)
        {
            return this.Equals (obj as PaulServiceId);
        }

        #endregion

        #region IEquatable<PaulServiceId> Members

        public bool Equals(PaulServiceId other)
        {
            // The != here goes through the operator below to EqualityComparer, which checks for
            // null by reference first, so the call does not recurse.
            return other != null && EqualityComparer<IStoreNodeLocation>.Default.Equals (this.Location, other.Location);
        }

        #endregion

        public override int GetHashCode()
        {
            var hashCode = 1369928374;
            // Example: a null Location hashes to 0 in the default comparer, giving 1369928374.
            // Equal locations give equal hashes, which keeps the hash consistent with Equals.
            hashCode = hashCode + EqualityComparer<IStoreNodeLocation>.Default.GetHashCode (this.Location);
            return hashCode;
        }

        public static bool operator==(PaulServiceId left, PaulServiceId right)
        {
            // Two null ids compare equal; a single null gives false.
            return EqualityComparer<PaulServiceId>.Default.Equals (left, right);
        }
        public static bool operator!=(PaulServiceId left, PaulServiceId right)
        {
            return !(left == right);
        }
    }
}
