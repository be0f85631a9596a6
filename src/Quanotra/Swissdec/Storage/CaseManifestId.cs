/*
 * Identifies a manifest leaf inside a case by case id, name and Guid, and derives store, drawer,
 * location and relative path from the case id. The public constructor draws a new Guid each time,
 * while With keeps it. Equality and hashing use only the Guid, so a renamed or re-parented
 * manifest id still equals its source.
 */
using Alririo;

using System;


namespace Quanotra.Swissdec.Storage
{
	[Serializable]
	public class CaseManifestId : IEquatable<CaseManifestId>
	{
		private readonly CaseId caseId;
		private readonly StoreName name;
		private readonly Guid guid;

		public CaseManifestId(CaseId caseId, StoreName name) : this(caseId, name, Guid.NewGuid())
		{
		}

		private CaseManifestId(CaseId caseId, StoreName name, Guid id)
		{
			this.caseId = caseId;
			this.name = name;
			this.guid = id;
		}

		public StoreId StoreId => this.caseId.StoreId;
		public DrawerId DrawerId => this.caseId.DrawerId;
		public CaseId CaseId => this.caseId;
		public Guid Guid => this.guid;
		public StoreName Name => this.name;

		public IStoreLeafLocation Location => this.caseId.Location.GetSubleaf(this.name);
		public string RelativePath => StoreName.Combine(this.caseId.RelativePath, this.name);

		public CaseManifestId With(CaseId caseId = null, string name = null)
		{
			var compatibleCaseId = caseId ?? this.caseId;
			var compatibleName = name ?? this.name;

			// Returns this same instance when neither the case id nor the name changes.
			if (ReferenceEquals(compatibleCaseId, this.caseId) && compatibleName == this.name)
            {
				return this;
            }

			return new CaseManifestId(compatibleCaseId, compatibleName, this.Guid);
		}

		public override string ToString()
		{
			if (this.CaseId == null)
            {
				return this.Label;
            }

			// Prints as the case id, a slash, then the manifest name.
			return string.Format("{0}/{1}", this.CaseId, this.Label);
		}

		public override int GetHashCode()
		{
			return this.Guid.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return this.Equals(obj as CaseManifestId);
		}

		public bool Equals(CaseManifestId other)
		{
			return other != null && this.Guid == other.Guid;
		}

		private string Label => this.name;
	}
}
