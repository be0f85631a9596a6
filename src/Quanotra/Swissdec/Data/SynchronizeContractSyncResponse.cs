/*
 * Interprets the response to a synchronous contract synchronization, accepting only the
 * SynchronizeContractResponse root tag. It reuses the status-response logic to plan follow-ups, of
 * which only result requests can actually be built.
 */
using Quanotra.Swissdec.Data.SdcTags;
using Quanotra.Swissdec.Data.SdstTags;

namespace Quanotra.Swissdec.Data
{
	/// <summary>
	/// Class for "SynchronizeContractResponse" for messages of type `SynchronizeContractSync'.
	/// </summary>
	public class SynchronizeContractSyncResponse : GetStatusResponse
	{
		public SynchronizeContractSyncResponse(System.Xml.Linq.XDocument document)
			: base(document)
		{
		}
		public SynchronizeContractSyncResponse(System.Xml.Linq.XDocument document, ElmVersion version)
			: base(document, version)
		{
		}
		public override System.Collections.Generic.IEnumerable<ServiceRequestFactory> NextRequestFactories(
			System.Collections.Generic.IEnumerable<ServiceBundle> currentAndPreviousServiceBundles,
			System.Collections.Generic.IEnumerable<ReceiverTransmissionStep> currentSteps)
		{
			return this.NextRequestFactories(
				currentAndPreviousServiceBundles,
				currentSteps,
				((requestContext, jobKey) => { throw new System.InvalidOperationException(); }),
				((sendRequest, domain) => new GetResultFromSynchronizeContractRequest(sendRequest, domain))
				);
		}
		protected override System.Collections.Generic.IEnumerable<SdstTag> AllowedSdstRootTags
		{
			get
			{
				yield return SdstTagsHelper.SynchronizeContractResponse;
			}
		}
	}
}
