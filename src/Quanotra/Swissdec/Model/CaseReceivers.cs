using Alririo;
using Alririo.Reactive.Linq;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Quanotra.Swissdec.Data;

namespace Quanotra.Swissdec.Model
{
    public static class CaseReceivers
    {
        public static IObservable<IEnumerable<CaseReceiver>> Load(
                IStoreService storeService,
                CaseId caseId,
                bool instantiateCantonsOfTaxation)
        {
            return Bundles
                .Load(storeService, caseId)
                .ToReceivers(storeService, instantiateCantonsOfTaxation);
        }

        /// <summary>
        /// Builds a new receiver frame for the <see cref="IObservable{T}"/> of receiver bundles.
        /// 
        /// 1. For each receiver found in the existing bundles, delivers a bundle with up-to-date information from the store.
        /// 2. For all other receivers (new ones) in the existing bundles, complete he bundles.
        ///    This notably works with multiple revisions of the same receiver (only the newest being active, others will be exempted automatically)!
        /// </summary>
        public static IObservable<IEnumerable<CaseReceiver>> CompleteReceivers(this IObservable<IEnumerable<IBundle>> caseBundles,
                                                                               IElmServices services, bool instantiateCantonsOfTaxation)
        {
            // Each emitted set of bundles produces its own frame stream.
            return caseBundles.SelectMany(existingBundles =>
            {
                var existingReceivers = existingBundles.ToReceivers(services.StoreService, instantiateCantonsOfTaxation);

                // Steps are computed once and passed to both the filter and the completion, so
                // they agree on the same view of the bundles.
                var currentSteps = existingBundles.ToTransmissionSteps();

                var completionReceivers = Bundles
                    .Complete(existingBundles.ToBeCompleted(currentSteps), services, currentSteps)
                    .ToReceivers(services.StoreService, instantiateCantonsOfTaxation);

                // NB: because of the missing receivers, we're using a dictionary and not a hashset.
                return existingReceivers
                    .Merge(completionReceivers)
                    .ToImmutableDictionary(receiver => receiver.CaseReferenceId,
                                           (previous, current) => current.IsAheadOf(previous),
                                           CaseReceiverIdComparer.Get(instantiateCantonsOfTaxation))
                    .Select(dic => dic.Values);
            });
        }
    }
}
