/*
 * Base for service responses. It reads the ResponseContext, finds which receivers a response
 * concerns and their current steps, and says which requests follow. When the response names no
 * specific receiver, the associated request's receiver is used instead. The request and the
 * send-request instances are passed as delegates, so each implementation decides whether to fetch
 * them. TryCreate maps a root tag to the matching concrete response type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public abstract class ServiceResponse
        : Response
    {
        public abstract RequestStateKind StateKind { get; }


        public ResponseContext ResponseContext
        {
            get
            {
                var element = this.Element (SdcTag.ResponseContext);
                if (element != null)
                {
                    return new ResponseContext (element, this.Version);
                }
                return null;
            }
        }


        public virtual IReceiverConsumer SpecificReceiver => null;


        public virtual ReceiverId SpecificReceiverInstanceId => this.SpecificReceiver?.InstanceId;


        public ReceiverId GetSpecificReceiverInstanceId(System.Func<ServiceRequest> getAssociatedRequest)
        {
            var id = this.SpecificReceiverInstanceId;
            // Falls back when the id is null or its InstanceName is null or empty.
            // getAssociatedRequest is invoked only in that case, and the request's own
            // SpecificReceiverInstanceId may itself be null.
            if (id == null || string.IsNullOrEmpty (id.InstanceName))
            {
                return getAssociatedRequest ().SpecificReceiverInstanceId;
            }
            return id;
        }


        public ReceiverId GetSpecificReceiverReferenceId
        (
            IEnumerable<IReceiverInstance> sendRequestInstances,
            System.Func<ServiceRequest> getAssociatedRequest
        )
        {
            // First resolves the instance id, with its fallback to the request, then translates it
            // to a reference id using the send request's instances.
            return this.GetSpecificReceiverInstanceId (getAssociatedRequest)
                    .ToReferenceId (sendRequestInstances);
        }


        public abstract IEnumerable<ReceiverId> GetReceiverReferenceIds
        (
            System.Func<IEnumerable<IReceiverInstance>> sendRequestInstancesFactory,
            System.Func<ServiceRequest> getAssociatedRequest
        );


        public IReadOnlyDictionary<ReceiverId, ReceiverStepKind> GetReceiversSteps
        (
            System.Func<IEnumerable<IReceiverInstance>> sendRequestInstancesFactory,
            System.Func<ServiceRequest> getAssociatedRequest,
            Configuration configuration,
            System.Func<ReceiverId, ICompletionLoginInfo> getCompletionLoginInfo = null
        )
        {
            // Without a lookup, every receiver's step is computed with null login info.
            getCompletionLoginInfo = getCompletionLoginInfo ?? (id => null);

            // Maps each reference id that the subclass reports to the step returned by
            // GetReceiverStep for it, with that receiver's login info passed in.
            return this.GetReceiverReferenceIds (sendRequestInstancesFactory, getAssociatedRequest)
                       .Select (referenceId => this.GetReceiverStep (configuration, referenceId, getCompletionLoginInfo (referenceId)))
                       .ToImmutableDictionary ();
        }


        public abstract IEnumerable<ServiceRequestFactory> NextRequestFactories
        (
            IEnumerable<ServiceBundle> currentAndPreviousServiceBundles,
            IEnumerable<ReceiverTransmissionStep> currentSteps
        );


        /// <summary>
        /// By default nothing is checked. Subclasses override this method to validate the response
        /// against the bundle history.
        /// </summary>
        public virtual void Verify
        (
            IEnumerable<ServiceBundle> currentAndPreviousServiceBundles
        )
        {
        }

        public abstract bool HasSameStatus(ServiceResponse other);

        protected ServiceResponse(XDocument document)
            : base(document)
        {
        }

        protected ServiceResponse
        (
            XDocument document,
            ElmVersion version
        ) : base (document, version)
        {
        }

        /// <summary>
        /// The service response of a document, by its root tag; null when the tag names none.
        /// </summary>
        public static ServiceResponse TryCreate(XDocument document, SdstTag tag)
        {
            // Covers eight response tags. Any other tag gives null, so callers must handle a
            // document that is not a response.
            switch (tag)
            {
                case SdstTag.DeclareSalaryResponse: return new DeclareSalaryResponse(document);
                case SdstTag.DeclareSalarySyncResponse: return new DeclareSalarySyncResponse(document);
                case SdstTag.SynchronizeContractResponse: return new SynchronizeContractResponse(document);
                case SdstTag.SynchronizeContractSyncResponse: return new SynchronizeContractSyncResponse(document);
                case SdstTag.GetStatusFromDeclareSalaryResponse: return new GetStatusFromDeclareSalaryResponse(document);
                case SdstTag.GetStatusFromSynchronizeContractResponse: return new GetStatusFromSynchronizeContractResponse(document);
                case SdstTag.GetResultFromDeclareSalaryResponse: return new GetResultFromDeclareSalaryResponse(document);
                case SdstTag.GetResultFromSynchronizeContractResponse: return new GetResultFromSynchronizeContractResponse(document);
                default: return null;
            }
        }
    }
}
