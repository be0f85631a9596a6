/*
 * Groups several request histories and, in its constructor, builds one combined initial
 * SendRequest from them. The sequence is stored as given and enumerated again on every pass, so a
 * lazy sequence is re-evaluated each time. AddReceiver applies the same case substitution to every
 * history and wraps the results in a new group.
 */
using Alririo;
using Alririo.Linq;
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Storage;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Quanotra.Swissdec.Model {

    public class RequestHistoryGroup : IEnumerable<RequestHistory> {

        /// <summary>
        /// InitialRequest is built right away. Through First, the constructor therefore needs at
        /// least one history.
        /// </summary>
        public RequestHistoryGroup(IEnumerable<RequestHistory> histories) {
            this.histories = histories;
            this.InitialRequest = this.CreateInitialRequest();
            
        }
        public SendRequest InitialRequest { get; }
        public IEnumerable<ReceiverAccountingPeriod> Ids => this.Select(history => history.Id);

        readonly IEnumerable<RequestHistory> histories;

        public IEnumerator<RequestHistory> GetEnumerator() => this.histories.GetEnumerator();


        public override string ToString() => this.Select(history => history.Id).ToStringEx();


        public RequestHistoryGroup AddReceiver(ICaseSubstitutionInfo caseSubstitutionInfo) {

            // ToArray evaluates AddReceiver once per history. Without it, the new group would
            // re-run AddReceiver on each enumeration and create new instances each time.
            var updatedHistories = this.Select(history => history.AddReceiver(caseSubstitutionInfo)).ToArray();
            return new RequestHistoryGroup(updatedHistories);
        }


        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();


        IEnumerable<SendRequest> RequestTemplates => this.Select(history => history.RequestTemplate);
        IEnumerable<ReceiverId> ReceiverIds => this.Select(history => history.Id.ReferenceId);
        /// <summary>
        /// Histories without a receiver group contribute null and are dropped here.
        /// </summary>
        IEnumerable<IReceiverSubstitutionInfo> FirstReceivers => this.Select(history => history.FirstReceiver).NonNull();
        IEnumerable<IReceiverSubstitutionInfo> FirstAcceptedReceivers => this.Select(history => history.FirstAcceptedReceiver).NonNull();


        /// <summary>
        /// Takes the template with the oldest CreationDate. It extracts a request for every
        /// history's receiver reference ID and stamps the creation date with local DateTime.Now. If
        /// the first history that has an accepted receiver also has an initial response for it, a
        /// substitution is built from that response context and applied. Example: templates dated
        /// day 3 and day 1 use the day-1 template; with no accepted receiver the extracted request
        /// is returned without substitution.
        /// </summary>
        SendRequest CreateInitialRequest() {

            var first = this.RequestTemplates.OrderBy(t => t.CreationDate).First();
            var sub = this.FirstAcceptedReceivers.FirstOrDefault()?.InitialResponse?.ResponseContext.CreateSubstitution();
            var request = first.Extract(null, this.ReceiverIds);
            request.SalaryDeclaration.GeneralSalaryDeclarationDescription.CreationDate = System.DateTime.Now;
            return sub == null ? request: request.SubstituteMutable(sub);
        }
    }
}
