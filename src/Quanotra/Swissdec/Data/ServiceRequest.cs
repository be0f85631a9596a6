/*
 * Base for service requests. A request is built either from a RequestContext, for a new request,
 * or from an existing XML document. The context is stored as a child element. A specific
 * receiver's instance id can be resolved to a reference id against the send request's instances.
 * TryCreate maps a root tag to the matching concrete request type.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public abstract class ServiceRequest
        : Request
    {
        public abstract RequestKind GetRequestKind(Configuration? configuration = default);

        /// <summary>
        /// The base document takes its version from the context. The context is then written into
        /// the document as its element through the property setter.
        /// </summary>
        protected ServiceRequest
        (
            RequestContext requestContext,
            SdstTag tag
        ) : base (requestContext.Version, tag)
        {
            this.RequestContext = requestContext;
        }

        protected ServiceRequest(XDocument document)
            : base (document)
        {
        }

        protected ServiceRequest
        (
            XDocument document,
            ElmVersion version
        ) : base (document, version)
        {
        }


        public virtual IReceiverConsumer SpecificReceiver => null;


        /// <summary>
        /// Null when SpecificReceiver is null, which is the default for requests that do not target
        /// one receiver.
        /// </summary>
        public ReceiverId SpecificReceiverInstanceId => this.SpecificReceiver?.InstanceId;


        public ReceiverId GetSpecificReceiverReferenceId(IEnumerable<IReceiverInstance> sendRequestInstances)
        {
            return this.SpecificReceiverInstanceId.ToReferenceId (sendRequestInstances);
        }


        /// <summary>
        /// Each read wraps the element anew, or returns null when the document has no
        /// RequestContext element.
        /// </summary>
        public RequestContext RequestContext
        {
            get
            {
                var e = this.Element (SdcTag.RequestContext);
                if (e != null)
                {
                    return new RequestContext (e, this.Version);
                }
                return null;
            }
            set
            {
                this.SetElement (SdcTag.RequestContext, value);
            }
        }

        public override void AssertValid()
        {
        }


        /// <summary>
        /// Two requests are equal when both are ServiceRequests with equal contexts. Because
        /// object.Equals treats two nulls as equal, two requests without contexts compare equal,
        /// and the concrete request type is not compared.
        /// </summary>
        public override bool Equals(ISwissdecData other)
        {
            return other is ServiceRequest sr
                && object.Equals (this.RequestContext, sr.RequestContext);
        }

        /// <summary>
        /// The service request of a document, by its root tag; null when the tag names none.
        /// </summary>
        public static ServiceRequest TryCreate(XDocument document, SdstTag tag)
        {
            // Covers eight request tags. Any other tag, including response tags, gives null
            // instead of an exception.
            switch (tag)
            {
                case SdstTag.DeclareSalary: return new DeclareSalaryRequest(document);
                case SdstTag.DeclareSalarySync: return new DeclareSalarySyncRequest(document);
                case SdstTag.SynchronizeContract: return new SynchronizeContractRequest(document);
                case SdstTag.SynchronizeContractSync: return new SynchronizeContractSyncRequest(document);
                case SdstTag.GetStatusFromDeclareSalary: return new GetStatusFromDeclareSalaryRequest(document);
                case SdstTag.GetStatusFromSynchronizeContract: return new GetStatusFromSynchronizeContractRequest(document);
                case SdstTag.GetResultFromDeclareSalary: return new GetResultFromDeclareSalaryRequest(document);
                case SdstTag.GetResultFromSynchronizeContract: return new GetResultFromSynchronizeContractRequest(document);
                default: return null;
            }
        }
    }
}
