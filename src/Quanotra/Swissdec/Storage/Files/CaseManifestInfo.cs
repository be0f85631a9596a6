/*
 * Holds a manifest id with its scheme as an immutable pair; the location comes from the id.
 */
namespace Quanotra.Swissdec.Storage.Files
{
	public sealed class CaseManifestInfo
	{
		public CaseManifestInfo(CaseManifestId id, ICaseManifestScheme scheme)
		{
			this.id = id;
			this.scheme = scheme;
		}

		public CaseManifestId Id { get { return this.id; } }


		public IStoreLeafLocation Location { get { return this.id.Location; } }

		public ICaseManifestScheme Scheme { get { return this.scheme; } }

		/// <summary>
		/// Null arguments keep current values, so neither can be cleared. When nothing differs by
		/// ==, the same instance is returned.
		/// </summary>
		public CaseManifestInfo With(CaseManifestId id = null, ICaseManifestScheme scheme = null)
		{
			var newId = id ?? this.Id;
			var newScheme = scheme ?? this.Scheme;

			if (newId == this.Id && newScheme == this.scheme)
			{
				return this;
			}

			return new CaseManifestInfo(newId, newScheme);
		}

		public override string ToString()
		{
			return $"{this.GetType().Name}[{this.Id}]";
		}

		private readonly CaseManifestId id;
		private readonly ICaseManifestScheme scheme;
	}
}
