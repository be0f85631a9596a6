/*
 * Loads a case's stored bundles, drives each unfinished bundle through further service calls, and
 * derives per-receiver records from the results. Loading resolves store bundle links in order,
 * hands each response to the bundle that follows it, and keeps only the newest bundle per request
 * key. Completion fans out over the bundles, runs each chain of verification and scheduling on the
 * task pool, and merges the response that ends every chain into one stream. All chains of one
 * Complete call share one list of transmission steps, which is rewritten in place under a lock.
 * The ToReceivers overloads pair bundles with the current store and build CaseReceiver records
 * from templates taken from the initial send request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Alririo.Linq;
using Alririo.Reactive.Linq;
using Quanotra.Swissdec;
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Model;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Storage;

namespace Quanotra
{
    /// <summary>
    /// Extension methods only; the public ones are the entry points for loading, completing and
    /// reporting on cases, and the private ones are the steps those entry points chain together.
    /// </summary>
    public static class BundleMixins
    {
        // receiver

        public static IObservable<IEnumerable<IBundle>> ToBeCompleted(this IObservable<IEnumerable<IBundle>> casesBundles)
        {
            // For each emitted set, the steps come from that same set, so every bundle is judged
            // against the furthest step each receiver has reached within it; sets where no bundle
            // remains are dropped rather than emitted empty.
            return casesBundles.Select (bundles => bundles.ToBeCompleted (bundles.ToTransmissionSteps ()))
                               .Where (bundles => bundles.Any ());
        }


        public static IEnumerable<IBundle> ToBeCompleted(this IEnumerable<IBundle> caseBundles, IEnumerable<ReceiverTransmissionStep> currentSteps)
        {
            // Materialized so the per-bundle test runs once, against the steps as they are at this
            // moment.
            return caseBundles.Where (bundle => bundle.ToBeCompleted (currentSteps)).ToArray ();
        }


        /// <summary>
        /// Emits one receiver set for each pairing of bundle and store, holding only the receivers
        /// that bundle touches; merging sets across bundles is left to the subscriber.
        /// </summary>
        public static IObservable<IEnumerable<CaseReceiver>> ToReceivers(this IObservable<IBundle> bundles, IStoreService storeService, bool instantiateCantonsOfTaxation)
        {
            // Observable.Create gives each subscription its own cached periods, instances and
            // templates, so separate subscribers never share them.
            return Observable.Create<IEnumerable<CaseReceiver>> ((IObserver<IEnumerable<CaseReceiver>> observer) =>
            {
                IDictionary<ReceiverId, AccountingPeriod>                                                                                  periods        = null;
                IEnumerable<IReceiverInstance>                                                                                             instances      = null;
                IEnumerable<CaseReceiver>                                                                                                  sendTemplates  = null;
                // A BundleException is replaced by one emission of the bundle it carries, so the
                // failed bundle still yields receivers; the sequence then completes instead of
                // erroring.
                return bundles.Catch ((BundleException e) => Observable.Return<IBundle> (e.Context))
                              .SelectMany (bundle => storeService.CurrentStore.Select (store => new { bundle, store }))
                              .Subscribe (response =>
                                {
                                    IBundle  bundle     = response.bundle;
                                    IStore   store      = response.store;
                                    IStoreCase storeCase = store.GetCase (bundle.CaseId);

                                    // Periods, instances and templates are built once, from the
                                    // initial request of the first bundle, and are then reused for
                                    // every later emission; a case not sent yet has its receivers
                                    // too.
                                    if (periods == null)
                                    {
                                        periods        = bundle.InitialRequest.GetReceiverAccountingPeriods (instantiateCantonsOfTaxation).ToReferenceDictionary ();
                                        instances      = bundle.InitialRequest.GetReceiverInstances (r => r.ProcessByDistributor, instantiateCantonsOfTaxation);
                                        // One template per receiver instance, each with its
                                        // accounting period; the periods indexer throws if an
                                        // instance's reference has no period.
                                        sendTemplates  = instances.Select (instance => new CaseReceiver (instance, periods[instance.ReferenceId]))
                                                                  .ToArray ();
                                    }

                                    CaseReceiver[] receivers = bundle.GetCaseReceivers (storeCase, instances, periods, sendTemplates)
                                                                     .ToArray ();

                                    observer.OnNext (receivers);
                                },
                                observer.OnError,
                                observer.OnCompleted);
            });
        }


        /// <summary>
        /// Unlike the single-bundle overload, each emission is a whole bundle set and the output is
        /// one merged set per set and store, one receiver per reference id; there is no
        /// BundleException catch here, so errors go straight to the observer.
        /// </summary>
        public static IObservable<IEnumerable<CaseReceiver>> ToReceivers(this IObservable<IEnumerable<IBundle>> caseBundles, IStoreService storeService, bool instantiateCantonsOfTaxation)
        {
            return Observable.Create<IEnumerable<CaseReceiver>> ((IObserver<IEnumerable<CaseReceiver>> observer) =>
            {
                IDictionary<ReceiverId, AccountingPeriod>                                                                                  periods        = null;
                IEnumerable<IReceiverInstance>                                                                                             instances      = null;
                IEnumerable<CaseReceiver>                                                                                                  sendTemplates  = null;
                return caseBundles.SelectMany (bundles => storeService.CurrentStore.Select (store => new Tuple<IEnumerable<IBundle>, IStore> (bundles, store)))
                                  .Subscribe (tuple =>
                                  {
                                      IEnumerable<IBundle>        bundles  = tuple.Item1;
                                      IStore                      store    = tuple.Item2;
                                      Dictionary<ReceiverId, CaseReceiver> receivers;

                                      if (periods == null)
                                      {
                                          // Cached from the first emitted set only, so later sets
                                          // reuse these receivers even if they carry a different
                                          // send request.
                                          periods        = bundles.InitialRequest ().GetReceiverAccountingPeriods (instantiateCantonsOfTaxation).ToReferenceDictionary ();
                                          instances      = bundles.InitialRequest ().GetReceiverInstances (r => r.ProcessByDistributor, instantiateCantonsOfTaxation);
                                          sendTemplates  = instances.Select (instance => new CaseReceiver (instance, periods[instance.ReferenceId]))
                                                                    .ToArray ();
                                      }

                                      // Grouping by case id means each store case is looked up
                                      // once. The aggregate keeps the last record per reference
                                      // id: if a send response gives R1 a record and a later
                                      // GetResult response for R1 follows in the same set, only
                                      // the GetResult record remains, so input order decides which
                                      // wins.
                                      receivers = bundles.GroupBy (bundle => bundle.CaseId)
                                                       .Select (group => new { Key = store.GetCase (group.Key), Value = group.AsEnumerable () })
                                                       .SelectMany (p => p.Value.SelectMany (bundle => bundle.GetCaseReceivers (p.Key, instances, periods, sendTemplates)))
                                                       .Aggregate (new Dictionary<ReceiverId, CaseReceiver> (), (acc, r) =>
                                                       {
                                                           acc[r.ReferenceId] = r;
                                                           
                                                           return acc;
                                                       });

                                      observer.OnNext (receivers.Values);
                                  },
                                  observer.OnError,
                                  observer.OnCompleted);
            });
        }

        /// <summary>
        /// Treats every bundle as belonging to the case of the first one; First throws on an empty
        /// sequence. Periods, instances and templates are rebuilt for each store emitted, with
        /// nothing cached between emissions.
        /// </summary>
        public static IObservable<IEnumerable<CaseReceiver>> ToReceivers(this IEnumerable<IBundle> caseBundles, IStoreService storeService, bool instantiateCantonsOfTaxation)
        {
            return storeService.CurrentStore.Select (store =>
            {
                CaseId id = caseBundles.First ()
                                       .CaseId;

                IStoreCase                                storeCase     = store.GetCase (id);
                ServiceResponse                           caseResponse  = caseBundles.InitialResponse ();
                IDictionary<ReceiverId, AccountingPeriod> periods       = caseBundles.InitialRequest ().GetReceiverAccountingPeriods (instantiateCantonsOfTaxation).ToReferenceDictionary ();
                IEnumerable<IReceiverInstance>            instances     = caseBundles.InitialRequest ().GetReceiverInstances (r => r.ProcessByDistributor, instantiateCantonsOfTaxation);
                CaseReceiver[]                            sendTemplates = instances.Select (instance => new CaseReceiver (instance, periods[instance.ReferenceId]))
                                                                                   .ToArray ();

                // As in the set overload, a later bundle overwrites an earlier receiver with the
                // same reference id.
                return caseBundles.Aggregate (new Dictionary<ReceiverId, CaseReceiver> (), (acc, bundle) =>
                                  {
                                      bundle.GetCaseReceivers (storeCase, instances, periods, sendTemplates)
                                            .ForEach (r => acc[r.ReferenceId] = r);

                                      return acc;
                                  })
                                  .Values;
            });
        }


        public static SendRequest InitialRequest(this IEnumerable<IBundle> self)
        {
            // Returns the request of the first bundle whose request is a SendRequest, or null if
            // there is none.
            return self.Select (x => x.Request).OfType<SendRequest> ().FirstOrDefault ();
        }


        public static ServiceResponse InitialResponse(this IEnumerable<IBundle> self)
        {
            // Only response bundles count; the first whose response is a SendResponse or
            // DeclareSalarySyncResponse wins, otherwise null.
            return self.OfType<IResponseBundle> ().Select (x => x.Response).Where (r => r is SendResponse || r is DeclareSalarySyncResponse).FirstOrDefault ();
        }


        public static IObservable<IEnumerable<IBundle>> LoadCase(this IStoreService storeService, IBundleMonitor monitor, CaseId caseId)
        {
            // Every store CurrentStore emits triggers a load of the case from it. Any failure,
            // from the store or the load, goes with the case id to
            // CaseMixins.ProcessCaseException, and the observable it returns takes the place of
            // the failed sequence.
            return storeService.CurrentStore.SelectMany (store => store.LoadCase (monitor, caseId))
                               .Catch ((Exception e) => CaseMixins.ProcessCaseException<IEnumerable<IBundle>> (caseId, e, storeService));
        }


        public static IObservable<IResponseBundle> Complete(this IEnumerable<IBundle> bundles, IElmServices services, IBundleMonitor monitor, IEnumerable<ReceiverTransmissionStep> currentSteps)
        {
            // Every recursive branch of this call receives this same list and updates it in place,
            // so steps reached in one chain are seen by the others.
            return bundles.CompleteRecursive (services, monitor, currentSteps.ToListSlim ());
        }


        public static IEnumerable<ReceiverTransmissionStep> ToTransmissionSteps(this IEnumerable<IBundle> self)
        {
            // Steps from all bundles are merged and reduced by Latest to one per receiver; ToList
            // fixes the result so it is computed once.
            return self.SelectMany (bundle => bundle.ToTransmissionSteps ())
                       .Latest ()
                       .ToList ();
        }


        // context

        private static IObservable<IEnumerable<IBundle>> LoadCase(this IStore store, IBundleMonitor monitor, CaseId caseId)
        {
            // Runs on the task pool under the monitor's completion monitor; the token goes both to
            // Task.Run and into the load, so cancelling can stop a load before it starts or while
            // bundles are being read.
            return monitor.TaskPoolCompletionMonitor.StartAsync (ct => Task.Run (() => store.LoadCase (monitor, caseId, ct), ct));
        }


        private static IEnumerable<IBundle> LoadCase(this IStore store, IBundleMonitor monitor, CaseId caseId, CancellationToken cancellationToken)
        {
            return store.GetCase (caseId).LoadBundles (monitor, cancellationToken);
        }


        private static IEnumerable<IBundle> LoadBundles(this IStoreCase storeCase, IBundleMonitor monitor, CancellationToken cancellationToken)
        {
            IEnumerable<IStoreBundle> storeBundles = storeCase.Bundles;

            // Stored bundles become links, which are loaded in link order and reduced to the
            // newest bundle per request key.
            if (storeBundles.Any ())
            {
                return storeBundles.ToLinks ()
                                   .LoadBundles (monitor, cancellationToken)
                                   .LatestOfEachStep ();
            }

            // A case with no stored bundles yields a single new request bundle built from its
            // manifest data, so the case starts from scratch.
            return EnumerableEx.Return (RequestBundle.Create (storeCase.Id, storeCase.Manifest.Data));
        }


        private static IEnumerable<IBundle> LoadBundles(this IEnumerable<BundleLink> bundleLinks, IBundleMonitor monitor, CancellationToken cancellationToken)
        {
            // Seeded with BundleId.Null mapped to null, so a link without a Previous finds null as
            // its predecessor.
            var previousBundles = new Dictionary<BundleId, IResponseBundle> { { BundleId.Null, null } };

            return bundleLinks.ToArraySlim ()
                              .Select (bundleLink =>
                                       {
                                           BundleId      previousId      = bundleLink.Previous == null ? BundleId.Null : bundleLink.Previous.Id;
                                           // The lookup needs the previous bundle to be a response
                                           // bundle loaded earlier in this pass, or the indexer
                                           // throws; links must list predecessors first.
                                           IBundle         bundle          = bundleLink.Current.LoadBundle (previousBundles[previousId], cancellationToken);
                                           IResponseBundle responseBundle  = bundle as IResponseBundle;

                                           if (responseBundle != null)
                                           {
                                               // Registered after loading, so any later link naming
                                               // this bundle as Previous gets the parsed response.
                                               previousBundles[responseBundle.Id] = responseBundle;
                                           }

                                           return bundle;
                                       })
                              .TakeWhile (bundle => bundle != null)
                              .ToArray ();
        }


        private static IBundle LoadBundle(this IStoreBundle storeBundle, IResponseBundle previousBundle, CancellationToken cancellationToken)
        {
            // A missing request part and a part without a document both give null, which ends the
            // load at this bundle.
            IDocument request = storeBundle.Request?.XmlDocument;

            if (request == null)
            {
                return null;
            }

            IDocument response = storeBundle.Response?.XmlDocument;
            IBundle bundle;

            // Without a response document the bundle is rebuilt as a pending request; otherwise
            // request and response are parsed together. Both receive the preceding response
            // bundle.
            if (response == null)
            {
                bundle = RequestBundle.Create (request, previousBundle, true, cancellationToken);
            }
            else
            {
                bundle = ResponseBundle.Create (response, request, previousBundle, true, cancellationToken);
            }

            return bundle;
        }


        private static IObservable<IResponseBundle> CompleteRecursive(this IEnumerable<IBundle> bundles, IElmServices services, IBundleMonitor monitor, IList<ReceiverTransmissionStep> currentSteps)
        {
            // Merge runs the chains of all bundles concurrently and emits their final responses in
            // whatever order they arrive.
            return bundles.Select (bundle => bundle.CompleteRecursive (services, monitor, currentSteps))
                          .Merge ();
        }


        private static IObservable<IResponseBundle> CompleteRecursive(this IBundle bundle, IElmServices services, IBundleMonitor monitor, IList<ReceiverTransmissionStep> currentSteps)
        {
            // Terminal bundles are emitted as they are, with no service call.
            if (bundle is TerminalBundle)
            {
                return Observable.Return (bundle as IResponseBundle);
            }

            return bundle.CompleteAny (services, monitor, currentSteps);
        }


        private static IObservable<IResponseBundle> CompleteAny(this IBundle bundle, IElmServices services, IBundleMonitor monitor, IList<ReceiverTransmissionStep> currentSteps)
        {
            // The Catch covers the call and every later step of the chain, so a failure anywhere
            // goes to PersistAsFaultAndRethrowAsBundleException with this bundle; since nested
            // requests pass through this method again, the innermost bundle's handler sees the
            // error first.
            return bundle.CompleteBundle (services, monitor, currentSteps).SelectMany (response => response.CompleteNextAsync (services, monitor, currentSteps))
                                                                          .Catch ((Exception e) => bundle.PersistAsFaultAndRethrowAsBundleException<IResponseBundle> (e, services.StoreService, monitor));
        }


        private static IObservable<IResponseBundle> CompleteNextAsync(this IResponseBundle response, IElmServices services, IBundleMonitor monitor, IList<ReceiverTransmissionStep> currentSteps)
        {
            // An EivBundle response ends its chain without verification or scheduling.
            if (response is EivBundle)
            {
                return Observable.Return (response);
            }

            // The task's result is itself an observable, so StartAsync yields an observable of
            // observables; Flatten turns it into the responses of the inner chain.
            return monitor.TaskPoolCompletionMonitor.StartAsync (ct => Task.Run (() => response.CompleteNext (services, monitor, currentSteps, ct), ct)).Flatten ();
        }


        private static IObservable<IResponseBundle> CompleteNext(this IResponseBundle response, IElmServices services, IBundleMonitor monitor, IList<ReceiverTransmissionStep> currentSteps, CancellationToken cancellationToken)
        {
            // Updating first lets ScheduleNextRequests see the step this response has reached
            // together with those recorded by other branches.
            response.UpdateTransmissionSteps (currentSteps);

            return response.Verify ()
                           .ScheduleNextRequests (currentSteps, services.Scheduler)
                           .SelectMany (nextRequests => nextRequests.ContinueOrStop (response, services, monitor, currentSteps));
        }


        /// <summary>
        /// Only the response that ends a chain is emitted; responses that lead to further requests
        /// are not passed on.
        /// </summary>
        private static IObservable<IResponseBundle> ContinueOrStop(this IEnumerable<IRequestBundle> nextRequests, IResponseBundle response, IElmServices services, IBundleMonitor monitor, IList<ReceiverTransmissionStep> currentSteps)
        {
            if (!nextRequests.Any ())
            {
                // There are no continuations for this bundle

                return Observable.Return (response);
            }

            // Next requests go back through CompleteRecursive with the same shared list, so each
            // may end at a terminal bundle, an EivBundle, or lead to more requests.
            return nextRequests.CompleteRecursive (services, monitor, currentSteps);
        }


        private static IList<ReceiverTransmissionStep> UpdateTransmissionSteps(this IResponseBundle self, IList<ReceiverTransmissionStep> currentSteps)
        {
            // One step per receiver this response names, all carrying its request kind.
            var newSteps = self.ToTransmissionSteps ();

            // Only update if steps are different; compared under the lock, since other branches
            // clear and refill the same list
            lock (currentSteps)
            {
                if (!currentSteps.SequenceEquivalent (newSteps))
                {
                    // Example: current [(Send, R1), (Send, R2)] and new [(GetResult, R1)]; if
                    // GetResult compares above Send, the merge gives [(GetResult, R1), (Send,
                    // R2)], so receivers this response does not name keep their steps.
                    var newCurrentSteps = currentSteps.Concat (newSteps).Latest ().ToList ();

                    // Cleared and refilled rather than replaced, because every branch holds a
                    // reference to this same list.
                    currentSteps.Clear ();
                    newCurrentSteps.ForEach (step => currentSteps.Add (step));
                }
            }

            return currentSteps;
        }


        private static IEnumerable<ReceiverTransmissionStep> ToTransmissionSteps(this IBundle self)
        {
            var requestKind = self.RequestKind;

            // A bundle for one receiver gives one step; otherwise one per receiver of its initial
            // request, or none when it has none.
            return self.ReceiverReferenceIds ()
                       .Select (refId => new ReceiverTransmissionStep (requestKind, refId))
                       .ToArray ();
        }


        private static IEnumerable<ReceiverTransmissionStep> Latest(this IEnumerable<ReceiverTransmissionStep> self)
        {
            // Distinct drops exact repeats, then each receiver keeps only the step with the
            // greatest RequestKind; groups keep the order in which receivers first appear.
            return self.Distinct ()
                       .GroupBy (step => step.ReceiverId)
                       .Select (group => new ReceiverTransmissionStep (group.Max (step => step.RequestKind), group.Key));
        }


        private static IEnumerable<ReceiverId> ReceiverReferenceIds(this IBundle self)
        {
            // A non-null specific reference id limits the bundle to that single receiver.
            ReceiverId refId = self.SpecificReceiverReferenceId;

            if (refId == null)
            {
                SendRequest initialRequest = self.InitialRequest;

                if (initialRequest != null)
                {
                    return initialRequest.ReceiverReferences.Select (r => r.ReferenceId);
                }
                else
                {
                    return Enumerable.Empty<ReceiverId> ();
                }
            }
            else
            {
                return EnumerableEx.Return (refId);
            }
        }


        /// <summary>
        /// Send and status requests and responses touch every receiver of the case, so each send
        /// template is copied with this bundle and case through With. A GetResult request or
        /// response names one receiver instance; requests get a null status, responses take the
        /// institution from the salary result status. Any other request or response yields an empty
        /// sequence, so callers that key by reference id keep their earlier records.
        /// </summary>
        private static IEnumerable<CaseReceiver> GetCaseReceivers(this IBundle bundle, IStoreCase storeCase, IEnumerable<IReceiverInstance> instances, IDictionary<ReceiverId, AccountingPeriod> periods, IEnumerable<CaseReceiver> sendReceivers)
        {
            IRequestBundle requestBundle = bundle as IRequestBundle;
            if (requestBundle != null)
            {
                ServiceRequest request = requestBundle.Request;

                if (request is SendRequest || request is GetStatusRequest)
                {
                    return sendReceivers.Select (sendReceiver => sendReceiver.With (bundle, storeCase)).ToArray ();
                }

                GetResultRequest getResultRequest = request as GetResultRequest;
                if (getResultRequest != null)
                {
                    IReceiverInstance instance = getResultRequest.GetSpecificReceiverInstance (instances);

                    // The periods indexer throws if the chosen instance has no accounting period.
                    return EnumerableEx.Return (new CaseReceiver (bundle, storeCase, instance, null, periods[instance.ReferenceId]))
                                       .ToArray ();
                }
            }
            else
            {
                IResponseBundle responseBundle = bundle as IResponseBundle;
                if (responseBundle != null)
                {
                    ServiceResponse response = responseBundle.Response;

                    if (response is SendResponse || response is GetStatusResponse)
                    {
                        return sendReceivers.Select (sendReceiver => sendReceiver.With (bundle, storeCase)).ToArray ();
                    }

                    GetResultResponse getResultResponse = response as GetResultResponse;
                    if (getResultResponse != null)
                    {
                        IReceiverInstance instance = getResultResponse.GetSpecificReceiverInstance (instances, () => bundle.Request);

                        IReceiverConsumer  status   = getResultResponse.SalaryResult
                                                                       .Status
                                                                       .Institution;

                        return EnumerableEx.Return (new CaseReceiver (bundle, storeCase, instance, status, periods[instance.ReferenceId]))
                                           .ToArray ();
                    }
                }
            }

            return Enumerable.Empty<CaseReceiver> ();
        }


        private static IEnumerable<IBundle> LatestOfEachStep(this IEnumerable<IBundle> self)
        {
            // Bundles are grouped by the request key of their id and each group keeps only the one
            // BundleComparerByIndex ranks highest, leaving one bundle per request key in
            // first-appearance order.
            return self.GroupBy (bundle => bundle.Id.RequestKey)
                       .Select (group => group.Max (Swissdec.Model.BundleComparerByIndex.Default))
                       .ToArray ();
        }
    }
}
