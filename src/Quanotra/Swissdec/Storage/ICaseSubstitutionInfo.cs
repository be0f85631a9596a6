using Quanotra.Swissdec.Data;
using System.Collections.Generic;

namespace Quanotra.Swissdec.Storage
{
	/// <summary>
	/// The <c>ICaseSubstitutionInfo</c> interface contains the information related
	/// to the receiver manifests of the predecessor case.
	/// </summary>
	public interface ICaseSubstitutionInfo : ISubstitutionInfo
	{
		/// <summary>
		/// One accounting period per receiver of the predecessor case being substituted.
		/// </summary>
		IEnumerable<ReceiverAccountingPeriod> ReceiverAccountingPeriods
		{
			get;
		}

		/// <summary>
		/// Looks up the predecessor receiver manifest by the id of the receiver being replaced.
		/// </summary>
		IReceiverManifestData GetReceiverManifest(ReceiverId referenceId);
	}
}
