using System.Collections.Generic;
using System.Linq;

namespace Quanotra.Swissdec.Storage
{
    /// <summary>
    /// Identifies a step by its kind plus an optional receiver. Equality, hashing, ordering and the
    /// text label all use these same two values, so a key can serve as a dictionary key or a sort
    /// key.
    /// </summary>
    public class StepKey : System.IEquatable<StepKey>, System.IComparable<StepKey>
    {
        public StepKey(StepKind stepKind, StoreReceiverId specificReceiverId)
        {
            this.StepKind = stepKind;
            this.SpecificReceiverId = specificReceiverId;
        }

        public StepKind StepKind
        {
            get;
            private set;
        }

        public StoreReceiverId SpecificReceiverId
        {
            get;
            private set;
        }

        public override string ToString()
        {
            return this.Label;
        }

        public override int GetHashCode()
        {
            // XORs the kind's hash with the receiver's hash, or uses the kind's hash alone when
            // the receiver is null; the seed of 0 leaves a single atom unchanged.
            return GetHashCodeAtoms.Aggregate(0, (x, y) => x ^ y);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as StepKey);
        }

        public bool Equals(StepKey other)
        {
            // The reference check covers the same instance, and object.Equals counts two null
            // receivers as equal.
            return (object)this == (object)other ||
                (
                    other != null &&
                    this.StepKind == other.StepKind &&
                    object.Equals(this.SpecificReceiverId, other.SpecificReceiverId)
                );
        }

        public int CompareTo(StepKey other)
        {
            // A null key sorts before any key.
            if (other == null)
            {
                return 1;
            }
            // Kind decides the order first; the receiver only breaks ties between equal kinds.
            var compareStepKind = Comparer<StepKind>.Default.Compare(this.StepKind, other.StepKind);
            if (compareStepKind == 0)
            {
                return Comparer<StoreReceiverId>.Default.Compare(this.SpecificReceiverId, other.SpecificReceiverId);
            }
            return compareStepKind;
        }

        private string Label
        {
            get
            {
                // Gives the kind name, then a dot and the receiver's text when a receiver is set.
                return string.Join(".", LabelAtoms);
            }
        }

        private IEnumerable<string> LabelAtoms
        {
            get
            {
                yield return this.StepKind.ToString();
                // A null receiver adds no atom, so the label is the kind name alone.
                if (SpecificReceiverId != null)
                {
                    yield return this.SpecificReceiverId.ToString();
                }
            }
        }

        private IEnumerable<int> GetHashCodeAtoms
        {
            get
            {
                yield return this.StepKind.GetHashCode();
                // Skips a null receiver just as Equals treats two nulls as equal, so equal keys
                // get equal hashes.
                if (SpecificReceiverId != null)
                {
                    yield return this.SpecificReceiverId.GetHashCode();
                }
            }
        }
    }
}
