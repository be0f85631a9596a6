/*
 * Base for responses to send requests. These responses acknowledge a job through a JobKey rather
 * than carrying per-receiver results. Every receiver listed in the send request is reported at the
 * ValidatingData step. NextRequestFactories turns the job key into at most one follow-up status
 * request, and each subclass supplies that request's concrete type through a factory delegate.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public abstract class SendResponse
        : ServiceResponse
    {
        public SendResponse(XDocument document)
            : base(document)
        {
        }

        public SendResponse
        (
            XDocument document,
            ElmVersion version
        )
            : base(document, version)
        {
        }

        public override RequestStateKind StateKind => RequestStateKind.JobKey;

        public string JobKey
        {
            get { return (string)this.Element (SdcTag.JobKey); }
            internal set { this.SetValue (SdcTag.JobKey, value); }
        }


        public override IEnumerable<ReceiverId> GetReceiverReferenceIds
        (
            System.Func<IEnumerable<IReceiverInstance>> sendRequestInstancesFactory,
            System.Func<ServiceRequest> getAssociatedRequest
        )
        {
            // The receiver ids come from the send request's instances, not from this response's
            // content.
            return sendRequestInstancesFactory ().Select (i => i.ReferenceId);
        }


        public override ReceiverStepKind? GetReceiverStepKind
        (
            Configuration configuration, ReceiverId referenceId, ICompletionLoginInfo loginInfo
        )
        {
            // Fixed step for every receiver, whatever the configuration, receiver or login info.
            return ReceiverStepKind.ValidatingData;
        }


        /// <summary>
        /// Send responses only acknowledge the job, so two of them have the same status when
        /// their state kinds match.
        /// </summary>
        public override bool HasSameStatus(ServiceResponse otherServiceResponse)
        {
            return otherServiceResponse is SendResponse other && this.StateKind == other.StateKind;
        }


        /// <summary>
        /// This is an iterator, so the Single calls and receiver lookups run only when the result
        /// is enumerated. Single requires exactly one bundle, and exactly one current step per
        /// receiver, and throws otherwise.
        /// </summary>
        protected IEnumerable<ServiceRequestFactory> NextRequestFactories
        (
            IEnumerable<ServiceBundle> currentAndPreviousServiceBundles,
            IEnumerable<ReceiverTransmissionStep> currentSteps,
            System.Func<RequestContext, string, GetStatusRequest> getStatusRequestFactory
        )
        {
            var associatedBundle = currentAndPreviousServiceBundles.Single ();

            var receiverIds =
                this.GetReceiverReferenceIds
                (
                    () => currentAndPreviousServiceBundles.SendRequest (),
                    () => associatedBundle.Request
                );

            // At most one GetStatus factory is produced, because one job key covers all receivers.
            // For example, receivers A and B both at Send give one factory, and if no receiver is
            // at Export or Send nothing is yielded.
            var yieldFactory = true;
            foreach (var referenceId in receiverIds)
            {
                var currentStep = currentSteps.Single (step => step.ReceiverId == referenceId);
                switch (currentStep.RequestKind)
                {
                    case RequestKind.Export:
                    case RequestKind.Send:
                        if (yieldFactory)
                        {
                            yieldFactory = false;
                            // The factory records the request's own kind as the previous kind and
                            // GetStatus as the next, with no specific receiver. It builds the
                            // status request only when Create is called, reading JobKey at that
                            // moment.
                            yield return new ServiceRequestFactory
                            (
                                associatedBundle.Request.GetRequestKind (),
                                RequestKind.GetStatus,
                                null,
                                null,
                                () => getStatusRequestFactory.Invoke (associatedBundle.Request.RequestContext, this.JobKey)
                            );
                        }
                        break;
                }
            }
        }
    }
}
