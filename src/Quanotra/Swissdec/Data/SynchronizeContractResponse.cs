/*
 * Response to SynchronizeContract. It inherits the job-key handling of SendResponse and supplies
 * the follow-up request: a GetStatusFromSynchronizeContractRequest built from the original
 * request's context and this response's job key.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class SynchronizeContractResponse
        : SendResponse
    {
        public SynchronizeContractResponse(XDocument document)
            : base(document)
        {
        }

        public SynchronizeContractResponse
        (
            XDocument document,
            ElmVersion version
        )
            : base(document, version)
        {
        }


        public override IEnumerable<ServiceRequestFactory> NextRequestFactories
        (
            IEnumerable<ServiceBundle> currentAndPreviousServiceBundles,
            IEnumerable<ReceiverTransmissionStep> currentSteps
        )
        {
            // The lambda receives the request context and the job key, and it runs only when the
            // yielded factory's Create is called.
            return this.NextRequestFactories
            (
                currentAndPreviousServiceBundles,
                currentSteps,
                (r, j) => new GetStatusFromSynchronizeContractRequest (r, j)
            );
        }


        protected override IEnumerable<SdstTag> AllowedSdstRootTags
        {
            get
            {
                yield return SdstTag.SynchronizeContractResponse;
            }
        }
    }
}
