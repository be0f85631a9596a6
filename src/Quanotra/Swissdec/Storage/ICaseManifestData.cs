using Quanotra.Swissdec;
using System;
using System.Collections.Generic;

namespace Quanotra.Swissdec.Storage
{
	/// <summary>
	/// The <c>ICaseManifestData</c> interface gives access to the meta data of a case.
	/// </summary>
	public interface ICaseManifestData
	{
		/// <summary>
		/// Gets the revision for the manifest, which can be used to check the version.
		/// </summary>
		int Revision
		{
			get;
		}

		/// <summary>
		/// Identifies the case itself; receiver manifests refer to other cases through guids of the
		/// same kind.
		/// </summary>
		Guid CaseGuid
		{
			get;
		}

        DateTimeOffset CreationDate
		{
			get;
		}

        CaseSettings Settings
        {
            get;
        }

        Configuration Configuration
		{
			get;
		}

		/// <summary>
		/// Null means no polling strategy was recorded for the case.
		/// </summary>
		PollingStrategyKind? PollingStrategy
		{
			get;
		}

		PollingRateKind? PollingRate
		{
			get;
		}

		CaseStateKind CaseState
		{
			get;
		}

		IEnumerable<IReceiverManifestData> ReceiverManifests
		{
			get;
		}

		ExceptionMemo Fault
		{
			get;
		}

		/// <summary>
		/// Looks up the per-receiver state by receiver id.
		/// </summary>
		IReceiverManifestData GetReceiverManifest(ReceiverId receiverId);

		/// <summary>
		/// Setters return manifest data, so callers must keep the returned value to see the change.
		/// </summary>
		ICaseManifestData SetCaseStateKind(CaseStateKind caseStateKind);
		ICaseManifestData SetReceiverManifest(IReceiverManifestData receiverManifest);
		ICaseManifestData SetReceiverManifests(IEnumerable<IReceiverManifestData> receiverManifests);
		ICaseManifestData SetFault(Exception e);

		ICaseManifestData Reset();

		/// <summary>
		/// Writes the data to the given leaf location of the store.
		/// </summary>
		void Save(IStoreLeafLocation manifestLocation);
	}
}
