using Quanotra.Swissdec.Data;

namespace Quanotra.Swissdec.Storage
{
	/// <summary>
	/// The <c>IReceiverSubstitutionInfo</c> interface provides information about
	/// what must be substituted.
	/// </summary>
	public interface IReceiverSubstitutionInfo : ISubstitutionInfo
	{
		/// <summary>
		/// Gets the id of the receiver being substituted.
		/// </summary>
		ReceiverId ReferenceId
		{
			// Refers to the receiver in the predecessor case, not a receiver of the new case.
			get;
		}

		ReceiverAccountingPeriod ReceiverAccountingPeriod
		{
			get;
		}

		IReceiverManifestData ReceiverManifest
		{
			get;
		}
	}
}
