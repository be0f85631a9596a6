/*
 * Describes one receiver accounting period as an optional send request together with an optional
 * group of receiver substitution records. Instances never change; AddReceiver returns a new
 * history with one more substitution record. RequestTemplate prefers the explicit request and
 * otherwise falls back to the first receiver's initial request. ToString labels the entry as a
 * create, a resend, a cancel or a substitution, depending on which of the two parts are present
 * and whether any receiver was accepted.
 */
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Storage;
using System.Linq;

namespace Quanotra.Swissdec.Model {
    public class RequestHistory {

        public RequestHistory(Quanotra.Swissdec.Storage.ReceiverSubstitutionGroup receiverHistory)
            : this(receiverHistory.Id, null, receiverHistory) { }


        public RequestHistory(Quanotra.Swissdec.Data.SendRequest request, ReceiverSubstitutionGroup receiverHistory)
            : this(receiverHistory.Id, request, receiverHistory) { }

        public RequestHistory(ReceiverAccountingPeriod id, SendRequest request)
            : this(id, request, null) { }

        /// <summary>
        /// All other constructors end here. The group-based ones take Id from the group, so Id and
        /// ReceiverHistory cannot disagree in those cases.
        /// </summary>
        public RequestHistory(ReceiverAccountingPeriod id, SendRequest request, ReceiverSubstitutionGroup receiverHistory) {

            this.Id = id;
            this.Request = request;
            this.ReceiverHistory = receiverHistory;
        }



        public SendRequest Request { get; }
        public ReceiverSubstitutionGroup ReceiverHistory { get; }
        public ReceiverAccountingPeriod Id { get; }
        /// <summary>
        /// Null when there is no receiver history, because FirstReceiver is then null.
        /// </summary>
        public CaseId CaseId => this.FirstReceiver?.CaseId;
        public IReceiverSubstitutionInfo FirstReceiver => this.ReceiverHistory?.First();
        public IReceiverSubstitutionInfo FirstAcceptedReceiver => this.ReceiverHistory?.FirstOrDefault(r => r.IsAccepted());


        /// <summary>
        /// Null only when there is no request and no receiver history.
        /// </summary>
        public SendRequest RequestTemplate => this.Request ?? this.FirstReceiver?.InitialRequest;




        public override string ToString() => $"{this.Id} {this.TypeDescription}";


        /// <summary>
        /// Leaves this instance untouched. The new substitution record is keyed by this Id and is
        /// appended to the existing group, or starts a new group if there is none. Request is
        /// carried over unchanged.
        /// </summary>
        public RequestHistory AddReceiver(ICaseSubstitutionInfo caseSubstitutionInfo) {
            
            var subInfo = new ReceiverSubstitutionInfo(this.Id, caseSubstitutionInfo);
           
            if (this.ReceiverHistory != null) {
                return new RequestHistory(this.Id, this.Request, this.ReceiverHistory.Add(subInfo));
            }
            
            return new RequestHistory(this.Id, this.Request, new ReceiverSubstitutionGroup(subInfo));
        }


        /// <summary>
        /// The cases are: no history with a request gives "(create)"; no history and no request
        /// throws; a history without a request is a resend; a history with a request is a create
        /// that also carries the substitution text.
        /// </summary>
        string TypeDescription {
            get {
                if (this.ReceiverHistory == null) {
                    if (this.Request == null) {
                        throw new System.InvalidOperationException();
                    }
                    return "(create)";

                }
                if (this.Request == null) {
                    return $"(resend: {this.SubstitutionDescription})";
                }
                return $"(create: {this.SubstitutionDescription})";
            }
        }


        /// <summary>
        /// If any receiver was accepted, the first accepted one's case path is shown as a
        /// substitution. Otherwise the first receiver's path is shown as a cancel.
        /// </summary>
        string SubstitutionDescription {
            get {
                var accepted = this.FirstAcceptedReceiver;
                if (accepted == null) {

                    return $"cancel [{this.FirstReceiver.CaseId.RelativePath}]";
                }
                return $"substitute [{accepted.CaseId.RelativePath}]";
            }
        }
    }
}
