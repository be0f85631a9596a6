using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public abstract class ServiceRequest
        : Request
    {
        /// <summary>
        /// Configuration may be absent; subclasses decide the kind with or without it.
        /// </summary>
        public abstract RequestKind GetRequestKind(Configuration? configuration = default);

        protected ServiceRequest
        (
            RequestContext requestContext,
            SdstTag tag
        ) : base (requestContext.Version, tag)
        {
            // Stored in the document as an element, so a request loaded from XML exposes the same
            // context.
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


        /// <summary>
        /// Null means the request is not aimed at one receiver.
        /// </summary>
        public virtual IReceiverConsumer SpecificReceiver => null;


        /// <summary>
        /// Null when no specific receiver is set.
        /// </summary>
        public ReceiverId SpecificReceiverInstanceId => this.SpecificReceiver?.InstanceId;


        public ReceiverId GetSpecificReceiverReferenceId(IEnumerable<IReceiverInstance> sendRequestInstances)
        {
            return this.SpecificReceiverInstanceId.ToReferenceId (sendRequestInstances);
        }


        public RequestContext RequestContext
        {
            get
            {
                // A new RequestContext is built on every read; changes to it are only kept after
                // assigning it back.
                var e = this.Element (SdcTag.PrgRequestContext);
                if (e != null)
                {
                    return new RequestContext (e, this.Version);
                }
                return null;
            }
            set
            {
                this.SetElement (SdcTag.PrgRequestContext, value);
            }
        }

        public override void AssertValid()
        {
        }


        public override bool Equals(ISwissdecData other)
        {
            // Two requests are equal when their contexts are equal; two missing contexts count as
            // equal.
            return other is ServiceRequest sr
                && object.Equals (this.RequestContext, sr.RequestContext);
        }
    }
}
