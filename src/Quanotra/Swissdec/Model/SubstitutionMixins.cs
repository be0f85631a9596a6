using Alririo.Linq;
using Quanotra.Swissdec.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;

namespace Quanotra.Swissdec.Model
{
    public static class SubstitutionMixins
    {
        /// <summary>
        /// Considers the frame of cases changes and returns all the substitutions that are required.
        /// </summary>
        /// <param name="caseFrames">The frames of currently active cases for a receiver.</param>
        /// <param name="caseSettings">The settings for the old cases.</param>
        /// <param name="comparer">An optional comparer to compare if a receiver is already in the request. Otherwise a loose default is taken (i.e. SOCIETY and INSURER are exchangeable)</param>
        public static IObservable<IEnumerable<RequestHistoryGroup>> GetSubstitutionSections(this IObservable<IEnumerable<Case>> caseFrames, CaseSettings caseSettings, SendRequest request, IReceiverAccountingPeriodComparer comparer = null)
        {
            // Without a comparer the loose default treats SOCIETY and INSURER as the same
            // receiver.
            comparer = comparer ?? ReceiverAccountingPeriodComparer.LooseByReference;
            var requestSubstitutionDomain = request.GetSubstitutionDomain(caseSettings.Configuration);


            return
                (from caseFrame in caseFrames
                 from receiverFrame in caseFrame.CurrentReceiverFrame()
                 select new { receiverFrame, caseFrame })
                .SelectMany(frames =>
                {
                    // The request's receiver periods are re-read for every frame; the loose comparer
                    // matches them with the case receivers.
                    var requestReceiverIds = request.GetReceiverAccountingPeriods().ToArraySlim();

                    // A case is relevant only if one of its receivers is also in the request and
                    // one of its receivers shares the request's substitution domain; other cases
                    // are left untouched.
                    var relevantCaseGroupings =
                      (from r in frames.receiverFrame
                      group r by r.CaseId into g
                      where g.Select(r => r.ReceiverAccountingPeriod)
                             .Intersect(requestReceiverIds, comparer)
                             .Any()
                                  //Not sending to a received receiver results in cancel
                                  && g.Any(r => r.SubstitutionDomain//Not sending a wrong substitiuation domain results in cancel
                                  .Equals(requestSubstitutionDomain))
                      select g).ToArray();
                    var casesToCancelIds = relevantCaseGroupings.Select(group => group.Key).ToArray();
                    // Every relevant case in the frame is disposed before its receivers are
                    // regrouped, so each superseded case is closed once per frame that lists it.
                    frames.caseFrame.Where(c => casesToCancelIds.Contains(c.Id)).ForEach(c => c.Dispose());


                    //All receiver of the cases we want over-write
                    var caseReceivers = relevantCaseGroupings.Flatten().ToArray();

                    //Now active receivers of the cases we want to substitute in the request
                    var caseReceiverIdsInRequest = 
                        caseReceivers.Select(r => r.ReceiverAccountingPeriod)
                        .Intersect(requestReceiverIds, comparer).ToArray();
                    //Not receiving in a case means cancellation
                    var caseReceiverIdsNotInRequest =
                        requestReceiverIds.Except(caseReceiverIdsInRequest,comparer)
                        .ToArray();

                    // Receivers of closed cases that the request also targets get a history
                    // carrying the request; the others keep their old history without a request.
                    // Request receivers not found in any closed case get a fresh history.
                    return Storage.ReceiverSubstitutionGroup.FromDomain(caseReceivers)
                        .Select(receiverHistory =>
                                //If we have a receiver in the request, create the history for it
                                requestReceiverIds.Contains(receiverHistory.Id, comparer) ?
                                new RequestHistory(request, receiverHistory) :
                                new RequestHistory(receiverHistory))
                                //Concat the created request substitution histories
                                .Concat(caseReceiverIdsNotInRequest
                                        .Select(id => new RequestHistory(id, request))

                                )
                                //The groups become case groups
                                .ToLookup(history => ((Storage.ISubstitutionInfo)(history.FirstAcceptedReceiver))?.CaseId)

                                //Only requests with receivers to send
                                .Where(caseGrouping => caseGrouping.Any(history => history.Request != null))
                                .Select(caseGrouping =>
                                    caseGrouping //Each case is split into request groups, the number of substitution sections
                                        .ToLookup(history => history.Request) //The groups become the request groups
                                        .Select(requestGrouping => new RequestHistoryGroup(requestGrouping.ToArray())) //For each group repeat request and the histories of it
                                        .ToArray()
                                )
                                .ToArray();
                });
        }

        /// <summary>
        /// Each group yields a deferred store change; nothing is written until the returned
        /// function is invoked, and the cancellation token is not passed on.
        /// </summary>
        public static IEnumerable<Func<Storage.IStore, System.Threading.CancellationToken, Storage.IStoreItem>> GetStoreModifiers(this IEnumerable<RequestHistoryGroup> self, CaseSettings caseSettings) 
            => self.Select(requestGroup => (Func<Storage.IStore, System.Threading.CancellationToken, Storage.IStoreItem>)((store, ct) => CreateCaseAndUpdateManifests(store,caseSettings,requestGroup)));

        private static Storage.IStoreItem CreateCaseAndUpdateManifests(this Storage.IStore self, CaseSettings caseSettings, RequestHistoryGroup requestGroup)
        {
            // The new case is created from the group's initial request before any receiver
            // manifest is copied into it.
            Storage.BundleData bundleData = self.CreateActiveCase(caseSettings, requestGroup.InitialRequest);
            Storage.CaseSubstitutionInfo caseInfo = Storage.CaseSubstitutionInfo.Create(bundleData.StoreBundle.Case);
            // Each receiver history is persisted onto the store produced by the previous one, so
            // the order of receivers sets the order of writes.
            var allUpdatedStores = requestGroup.AddReceiver(caseInfo)
                .Scan(
                    bundleData.Store,
                     (store, requestHistory) => //Copy the receiver manifest already in place receiver first
                         requestHistory.ReceiverHistory.Persist(store)
                ).ToArray();
            // Last throws on an empty sequence, so a group must add at least one receiver for this
            // to succeed.
            return bundleData.With(allUpdatedStores.Last());
        }
    }
}
