namespace Quanotra.Swissdec.Storage
{
	/// <summary>
	/// The <c>ICaseManifestScheme</c> interface provides meta data which relates to
	/// maintaining a case manifest.
	/// Different storage providers can have different implementations for saving
	/// data in certain locations.
	/// </summary>
	public interface ICaseManifestScheme : INamingScheme
	{
		/// <summary>
		/// Name of the leaf that holds the manifest inside the case folder.
		/// </summary>
		string ManifestName
		{
			get;
		}

		/// <summary>
		/// Creates the case manifest data for the given case location.
		/// </summary>
		/// <param name="caseLocation">The case location.</param>
		/// <param name="buildInfo">Build info.</param>
		ICaseManifestData Create(IStoreNodeLocation caseLocation, CaseManifestBuildInfo buildInfo = null);

		/// <summary>
		/// Saves the specified manifest data.
		/// </summary>
		/// <param name="caseLocation">The case location.</param>
		/// <param name="source">The source.</param>
		/// <returns>The new manifest data.</returns>
		ICaseManifestData Save(IStoreNodeLocation caseLocation, ICaseManifestData source);
	}
}
