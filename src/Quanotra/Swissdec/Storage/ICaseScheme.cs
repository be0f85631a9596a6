using System;

namespace Quanotra.Swissdec.Storage
{
	/// <summary>
	/// The <c>ICaseScheme</c> interface provides meta data which relates to
	/// maintaining a case.
	/// Different storage providers can have different implementations for saving
	/// data in certain locations.
	/// </summary>
	public interface ICaseScheme : INamingScheme
	{
		/// <summary>
		/// Produces the location for a new case under the given parent, normally a drawer.
		/// </summary>
		IStoreNodeLocation NewLocation(IStoreNodeLocation parentLocation);

		/// <summary>
		/// Returns null when the location yields no case guid.
		/// </summary>
		Guid? TryGetCaseGuid(IStoreNodeLocation caseLocation);
	}
}
