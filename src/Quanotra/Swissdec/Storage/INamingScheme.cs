namespace Quanotra.Swissdec.Storage
{
	/// <summary>
	/// The <c>INamingScheme</c> interface specifies the minimum meta information
	/// that must accompany a naming scheme for a specific class (<i>e.g.</i>
	/// drawer, case or case manifest).
	/// </summary>
	public interface INamingScheme
	{
		/// <summary>
		/// Gets the revision. This must match the revision from the persisted
		/// data to guarantee compatibility.
		/// </summary>
		int Revision
		{
			// Persisted data written under another revision is not guaranteed to be compatible
			// with this scheme.
			get;
		}

		/// <summary>
		/// Determines whether the specified name matches the pattern.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>
		///   <c>true</c> if the specified name matches the pattern; otherwise, <c>false</c>.
		/// </returns>
		bool Matches(string name);
	}
}
