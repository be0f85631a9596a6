using Quanotra.Swissdec;
using System;

namespace Quanotra.Swissdec.Storage
{
	/// <summary>
	/// The <c>IReceiverManifestData</c> interface provides information for a particular
	/// receiver.
	/// </summary>
	public interface IReceiverManifestData
	{
		ReceiverId Id
		{
			get;
		}

		ReceiverStepKind StepKind
		{
			get;
		}

		Guid? PreviousCaseGuid
		{
			get;
		}

		Guid? NextCaseGuid
		{
			get;
		}

		Guid? PredecessorCaseGuid
		{
			get;
		}

		Guid? SuccessorCaseGuid
		{
			get;
		}

		ExceptionMemo Fault
		{
			get;
		}

		ExceptionMemo Error
		{
			get;
		}

		PollingStateKind PollingState
		{
			get;
		}

		/// <summary>
		/// Every setter returns an IReceiverManifestData instead of void, so callers should keep
		/// the returned value. Each Guid setter takes a non-nullable Guid, so none of them can set
		/// a nullable getter back to no value.
		/// </summary>
		IReceiverManifestData SetPollingStateKind(PollingStateKind pollingStateKind);
		IReceiverManifestData SetStepKind(ReceiverStepKind stepKind);
		IReceiverManifestData SetPreviousCaseGuid(Guid caseGuid);
		IReceiverManifestData SetNextCaseGuid(Guid caseGuid);
		IReceiverManifestData SetPredecessorCaseGuid(Guid caseGuid);
		IReceiverManifestData SetSuccessorCaseGuid(Guid caseGuid);
		IReceiverManifestData SetFault(Exception e);
		IReceiverManifestData SetError(Exception e);

		IReceiverManifestData Reset();
	}
}
