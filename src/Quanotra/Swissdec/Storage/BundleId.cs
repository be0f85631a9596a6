/*
 * Identifies one request bundle within a case by its request key and an optional index, and
 * carries a Guid that alone decides equality and hashing. With swaps the case part while keeping
 * the Guid, so a moved id still equals the one it came from. For display, a label of case, request
 * kind and index is joined with dots.
 */
using System.Collections.Generic;
using System;

namespace Quanotra.Swissdec.Storage
{
    [Serializable]
    public class BundleId : IEquatable<BundleId>
    {
        /// <summary>
        /// Each call draws a fresh Guid, so two ids built from the same case, key and index are not
        /// equal.
        /// </summary>
        public BundleId(CaseId caseId, RequestKey requestKey, int? requestIndex)
            : this(caseId, requestKey, requestIndex, Guid.NewGuid())
        {
        }

        private BundleId()
        {
        }

        private BundleId(CaseId caseId, RequestKey requestKey, int? requestIndex, Guid id)
        {
            // Request kinds for which IsSingle is true may not carry an index; passing one throws
            // InvalidOperationException.
            if (requestKey.RequestKind.IsSingle() && requestIndex.HasValue)
            {
                throw new System.InvalidOperationException();
            }

            this.caseId = caseId;
            this.id = id;
            this.requestKey = requestKey;
            this.index = requestIndex;
        }

        public StoreId StoreId => this.caseId.StoreId;

        public DrawerId DrawerId => this.caseId.DrawerId;

        public CaseId CaseId => this.caseId;

        public Guid Guid => this.id;

        public RequestKey RequestKey => this.requestKey;

        public RequestKind RequestKind => this.requestKey.RequestKind;

        /// <summary>
        /// An index of null or at most 1 points back to the preceding request kind, e.g. index 1
        /// yields RequestKind - 1, while index 3 keeps RequestKind.
        /// </summary>
        public RequestKind PreviousRequestKind => (this.Index ?? 1) <= 1
            ? this.RequestKind - 1
            : this.RequestKind;

        public StoreReceiverId SpecificReceiverId => this.requestKey.SpecificReceiverId;

        public int? Index => this.index;

        public IStoreNodeLocation Location => this.caseId.Location;

        public string RelativePath => (string) this.caseId.RelativePath;

        public string Label => string.Join(".", this.LabelAtoms);

        public BundleId With(CaseId caseId = null)
        {
            // Passing null, or the same case instance, returns this; otherwise the copy keeps the
            // key, the index and the Guid.
            var nextCaseId = caseId ?? this.caseId;

            if (object.ReferenceEquals(nextCaseId, this.caseId))
            {
                return this;
            }

            return new BundleId(nextCaseId, this.requestKey, this.index, this.id);
        }

        public override string ToString()
        {
            if (this.SpecificReceiverId == null)
            {
                return this.Label;
            }
            else
            {
                // A specific receiver becomes a bracketed prefix, e.g. receiver R, case C, kind K
                // and index 2 print as [R]C.K.2.
                return $"[{this.SpecificReceiverId}]{this.Label}";
            }
        }

        public override int GetHashCode()
        {
            return this.Guid.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as BundleId);
        }

        public bool Equals(BundleId other)
        {
            return other != null && this.Guid == other.Guid;
        }

        private IEnumerable<string> LabelAtoms
        {
            get
            {
                // When CaseId is null the label starts with the request kind.
                if (this.CaseId != null)
                {
                    yield return this.CaseId.ToString();
                }
                yield return this.RequestKind.ToString();

                if (this.Index.HasValue)
                {
                    yield return this.Index.Value.ToString();
                }
            }
        }

        /// <summary>
        /// Shared instance made with the private parameterless constructor, so none of its fields
        /// is set.
        /// </summary>
        public static readonly BundleId Null = new BundleId();

        private readonly CaseId caseId;
        private readonly Guid id;
        private readonly RequestKey requestKey;
        private readonly int? index;
    }
}
