/*
 * Describes one possible next request: the kind it follows, its own kind, an optional specific
 * receiver and a delegate that builds it. A factory without a delegate is terminal, and Create on
 * such a factory returns null rather than throwing.
 */
using System;

namespace Quanotra.Swissdec.Data
{
    /// <summary>
    /// This class is able to create <see cref="ServiceRequest" />.
    /// </summary>
    public class ServiceRequestFactory
    {
        public ServiceRequestFactory
        (
            RequestKind previousRequestKind,
            RequestKind requestKind,
            ReceiverId specificReceiverInstanceId,
            ReceiverId specificReceiverReferenceId,
            Func<ServiceRequest> factory = null
        )
        {
            this.RequestKind                = requestKind;
            this.PreviousRequestKind        = previousRequestKind;
            this.SpecificReceiverInstanceId = specificReceiverInstanceId;
            this.SpecificReceiverReferenceId = specificReceiverReferenceId;
            this.factory                    = factory;
        }


        public RequestKind RequestKind { get; }
        /// <summary>
        /// Return the kind of request that is used to create this instance.
        /// </summary>
        public RequestKind PreviousRequestKind { get; }


        public ReceiverId SpecificReceiverInstanceId { get; }


        public ReceiverId SpecificReceiverReferenceId { get; }


        public bool IsTerminalFactory => this.factory == null;


        public ServiceRequest Create() => this.Factory.Invoke ();


        public override string ToString()
        {
            // For example, a factory with previous kind Send, kind GetStatus and no reference id
            // prints "Send--GetStatus[*]". When a reference id is set, its string appears inside
            // the brackets instead.
            return $"{this.PreviousRequestKind}--{this.RequestKind}[{(this.SpecificReceiverReferenceId == null ? "*" : $"{this.SpecificReceiverReferenceId}")}]";
        }
        

        /// <summary>
        /// Substitutes a delegate that returns null, so Create works the same way on terminal
        /// factories.
        /// </summary>
        private Func<ServiceRequest> Factory => this.factory ?? (() => null);


        private readonly Func<ServiceRequest> factory;
    }
}
