namespace Quanotra.Swissdec.Storage
{
	/// <summary>
	/// A case manifest contains the meta data associated with a case.
	/// </summary>
	public interface ICaseManifest : IStoreItem
	{
		/// <summary>
		/// Gives the case this manifest describes.
		/// </summary>
		IStoreCase Case
		{
			get;
		}

		CaseManifestId Id
		{
			get;
		}

		IStoreLeafLocation Location
		{
			get;
		}

		ICaseManifestScheme Scheme
		{
			get;
		}

		ICaseManifestData Data
		{
			get;
		}

		/// <summary>
		/// Returns a manifest carrying the new data rather than being declared void, so callers
		/// should use the returned instance.
		/// </summary>
		ICaseManifest SetData(ICaseManifestData data);
	}
}
