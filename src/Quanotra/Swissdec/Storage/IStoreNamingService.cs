using System;

namespace Quanotra.Swissdec.Storage
{
	// A store naming service deals with naming Swissdec nodes. Different strategies
	// for naming the nodes are possible.
	/// <summary>
	/// The <c>IStoreNamingService</c> interface provides a simple naming service
	/// based on node names and leaf names.
	/// </summary>
	public interface IStoreNamingService
	{
        /// <summary>
        /// Gets the name comparer used to match names.
        /// </summary>
        /// <value>
        /// The name comparer.
        /// </value>
        StringComparer NameComparer
        {
            // All name matching should use this comparer so that case handling stays consistent.
            get;
        }

		/// <summary>
		/// Merges the specified node name with the leaf name.
		/// </summary>
		/// <param name="nodeName">The node name.</param>
		/// <param name="name">The leaf name.</param>
		/// <returns>The combined name.</returns>
		string Combine(string nodeName, string name);

		/// <summary>
		/// Separates the leaf name from the specified concatenation.
		/// </summary>
		/// <param name="nodeName">The hard folder name.</param>
		/// <param name="fullName">The full name.</param>
		/// <returns>The leaf name.</returns>
		string Dissociate(string nodeName, string fullName);
	}
}
