/*
 * Store publishes frames of cases keyed by CaseId and runs store-changing operations through the
 * store service. Delete, stow, merge and repair dispose the Case objects they affect, apply the
 * change with ModifyAsync, and then read the case frame again so callers get cases built after the
 * change. Completion, polling and integration calls filter the current receiver frame by receiver
 * specs, run one side effect per matching receiver, and return the distinct cases those receivers
 * belong to. The services, the frames observable and a CompositeDisposable are the state the
 * operations share.
 */
using System;
using System.Collections.Immutable;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using Alririo;
using Alririo.Diagnostics;
using Alririo.Reactive;
using Alririo.Reactive.Linq;
using Alririo.Xml;
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Storage;

namespace Quanotra.Swissdec.Model
{
	/// <summary>
	/// The observable emits a frame of <see cref="Case"/>s whenever the observable <see cref="IStore"/> or
	/// any of its <see cref="IStoreCase"/>s change. <see cref="Store"/> implements <see cref="IDisposable"/>,
	/// which is used to deterministically dispose of all resources during <see cref="Dispose"/>. However,
	/// being deterministic, <see cref="Store"/> can not use finalization to dispose of otherwise forgotten
	/// <see cref="Store"/> objects. This has the side effect that an undisposed <see cref="Store"/> keeps
	/// running. Therefore, the user of a <see cref="Store"/> is responsible for disposing of it
	/// deterministically.
	/// </summary>
	public partial class Store : IObservable<ImmutableDictionary<CaseId, Case>>,
		                 IDisposable
	{
		private readonly IElmServices                                          services;
		/// <summary>
		/// Subscribe forwards to this source, and every emission maps each CaseId to its Case.
		/// </summary>
		private readonly IObservable<ImmutableDictionary<CaseId, Case>>        frames;
		/// <summary>
		/// Holds the subscriptions and resources that Dispose releases together.
		/// </summary>
		private readonly CompositeDisposable                                   disposable;

		public static Store Load
		(
			IElmServices        services
		)
		{
			// The factory builds each Case from the services, its id and the Case previously held
			// for that id.
			return new Store
			(
				services: services,
				caseFactory: (caseId, previousCase) => Case.Load(services, caseId, previousCase)
			);
		}

		/// <summary>
		/// Read from the store service on every access, not cached.
		/// </summary>
		public StoreId                                          Id { get { return Services.StoreService.StoreId; } }
		public IElmServices                                Services => services;
		
		public IObservable<IEnumerable<Case>> Complete()
		{
			return this.CurrentCaseFrame().Complete();
		}

		public IObservable<IEnumerable<Case>> DeleteCase(Guid caseGuid)
		{
			return Services.StoreService.CurrentStore
				.SelectMany(currentStore => 
					CurrentCaseFrame()
						.SelectMany(caseFrame =>
						{
							// Matches on the Guid alone and takes the first hit; an unknown Guid
							// leaves the store unchanged, but the frame is still read again.
							var @case = caseFrame.FirstOrDefault(c => c.Id.Guid == caseGuid);
							var result = default(IObservable<IStore>);
							if (@case == null)
							{
								result = Observable.Return(currentStore);
							}
							else
							{
								// The in-memory case is disposed before its data is deleted, so
								// that no live Case outlives its stored data.
								@case.Dispose();
								// The first lambda changes the data store, and the second projects
								// the result to the store that is emitted.
								result = Services.StoreService.ModifyAsync
								(
									(dataStore, ct) => dataStore.DeleteCase(dataStore.GetCase(@case.Id)),
									x => x.Store
								);
							}
							// Either branch emits a store, which then triggers a fresh read of the
							// case frame.
							return result;
						})
							.SelectMany(s => CurrentCaseFrame())
				)
				.Trace("Store.Delete.caseFrame");
		}

		public IObservable<IEnumerable<Case>> Stow()
		{
			IEnumerable<CaseMoveInfo> caseMoves   = null;
			var            storeService           = Services.StoreService;                           
			// Cases flagged NeedsCleaning are disposed first, then the data store is stowed and
			// cleaned in one modification, and the frame is read again.
			return storeService.CurrentStore               
				.SelectMany(currentStore => CurrentCaseFrame()
					.Do(caseFrame => caseFrame
						.Where(storeCase => storeCase.NeedsCleaning)
						.ForEach(storeCase => storeCase.Dispose()))
					.SelectMany(caseFrame => storeService.ModifyAsync
					(
						(dataStore, ct) =>
							dataStore.Stow(out caseMoves).Clean(),
						x => x.Store
					)
						.SelectMany(s => CurrentCaseFrame())
						)
				)
				.Trace("Store.Stow.caseFrame");                            
		}
		
		public IObservable<IEnumerable<Case>> Merge(IStore other, bool deleteSourceFolder = true)
		{
			// FirstAsync takes one snapshot frame, which is used to find and dispose the cases
			// that the merge replaced.
			return this.FirstAsync()
				.SelectMany(caseFrame =>
					Services.StoreService.ModifyAsync
					(
						(dataStore, ct) =>
						{
							// An empty CaseId list is passed, and the returned merge info
							// identifies the merged cases.
							var result = dataStore.Merge(other, deleteSourceFolder, Enumerable.Empty<CaseId>(), ct);
							// The cases are disposed inside the modification, after the merge
							// result is known and before it is returned.
							caseFrame.GetMergedCases(result)
								.ForEach(mergedCase => mergedCase.Dispose())
								;
							return result;
						},
						x => x.Store
					)
						.SelectMany(mergeInfo => this.FirstAsync()
							.Select(frame =>
								frame.GetMergedCases(mergeInfo)
							)
						)
				)
				.Trace("Store.Merge.caseFrame");
		}
		
		public IObservable<IEnumerable<Case>> StartCompletion(IEnumerable<string> caseReceiverSpecs)
		{
			// Keeps receivers that match at least one spec and whose step is waiting for
			// completion release, then attaches completion sessions.
			var res = this.CurrentReceiverFrame()
				.Select(receiverFrame =>
					receiverFrame
					.Where(receiver => receiver.CaseReferenceId.BestMatches(caseReceiverSpecs).Any())
					.Where(receiver => receiver.Bundle.GetReceiverStepKind(receiver.ReferenceId).IsWaitingForCompletionRelease())
				)
				.AddCompletionSessions(Services)
				.Select(receiverFrame =>
				{
					// Several receivers can belong to one case. Two receivers of case A yield A
					// once.
					var result = receiverFrame.Select(receiver => receiver.CaseId)
						.Distinct();
					return result;
				})
				.SelectMany(caseFrame =>
					CurrentCaseFrame(c => caseFrame.Contains(c.Id))
				)
				.Trace("Store.ReleaseCompletion");
			return res;
		}

		public IObservable<IEnumerable<Case>> NotifyCompletionStarted(IEnumerable<string> caseReceiverSpecs)
		{
			// The shared filter runs, then the session-started notice for each receiver's specific
			// completion login.
			return NotifyCompletion(caseReceiverSpecs, receiver => NotifyCompletionStarted(receiver))
				.Trace("Store.NotifyCompletionStarted");
		}
		
		public IObservable<IEnumerable<Case>> NotifyCompletionCompleted(IEnumerable<string> caseReceiverSpecs)
		{
			return NotifyCompletion(caseReceiverSpecs, receiver => NotifyCompletionCompleted(receiver))
				.Trace("Store.NotifyCompletionCompleted");
		}

		public IObservable<IEnumerable<Case>> NotifyResumePolling(IEnumerable<string> caseReceiverSpecs)
		{
			var pollingService = this.Services.PollingService;
			// ToArray runs the Resume side effect once per frame. A lazy sequence would resume
			// again every time Contains enumerates it.
			return this.CurrentReceiverFrame()
				.Select(receiverFrame => receiverFrame
					.Where(receiver => receiver.CaseReferenceId.BestMatches(caseReceiverSpecs).Any())
					.Do(receiver => pollingService.Resume(receiver.CaseReferenceId))
					.ToArray()
				)
				.Select(receiverIdFrame => receiverIdFrame.Select(receiverId => receiverId.CaseId).Distinct())
				.SelectMany(caseIdFrame =>
					CurrentCaseFrame(c => caseIdFrame.Contains(c.Id))
				)
				.Trace("Store.NotifyResumePolling");
		}

		public IObservable<IEnumerable<Case>> NotifyResultIntegrated(IEnumerable<string> caseReceiverSpecs)
		{
			var riService = this.Services.ResultIntegrationService;
			// Same shape as NotifyResumePolling, but each matching receiver is reported as
			// integrated to the result integration service.
			return this.CurrentReceiverFrame()
				.Select(receiverFrame => receiverFrame
					.Where(receiver => receiver.CaseReferenceId.BestMatches(caseReceiverSpecs).Any())
					.Do(receiver => riService.NotifyIntegrated(Services.StoreService, receiver.CaseReferenceId))
					.ToArray()
				)
				.Select(receiverIdFrame => receiverIdFrame.Select(receiverId => receiverId.CaseId).Distinct())
				.SelectMany(caseIdFrame =>
					CurrentCaseFrame(c => caseIdFrame.Contains(c.Id))
				)
				.Trace("Store.NotifyResultIntegrated");
		}

		public IDisposable Subscribe(IObserver<ImmutableDictionary<CaseId, Case>> observer)
		{
			return frames.Subscribe(observer);
		}

		public override string ToString()
		{
			// Used as the label in the Dispose trace lines.
			return Id.Location.Name.ToString();
		}
		
		public void Dispose()
		{
			TraceMT.WriteLine(string.Format(">> Store[{0}].Dispose()", this));
			// Releases everything added to the composite, and the trace lines bracket the call.
			disposable.Dispose();
			TraceMT.WriteLine(string.Format("<< Store[{0}].Dispose()", this));
		}

		/// <summary>
		/// Receivers must match a spec, carry a specific completion login and be waiting for or
		/// done with completion release. Receivers without that login are skipped.
		/// </summary>
		private IObservable<IEnumerable<Case>> NotifyCompletion(IEnumerable<string> caseReceiverSpecs, Action<CaseReceiver> notifyReceiverCompletion)
		{
			return this.CurrentReceiverFrame()
				.Select(receiverFrame => receiverFrame
					.Where(receiver => receiver.CaseReferenceId.BestMatches(caseReceiverSpecs).Any())
					.Where(receiver => receiver.Bundle.SpecificCompletionLoginInfo != null)
					.Where(receiver => receiver.Bundle.GetReceiverStepKind(receiver.ReferenceId).IsWaitingForOrDoneWithCompletionRelease())
					.Do(receiver => notifyReceiverCompletion(receiver))
					.ToArray()
				)
				.Select(receiverIdFrame => receiverIdFrame.Select(receiverId => receiverId.CaseId).Distinct())
				.SelectMany(caseIdFrame =>
					CurrentCaseFrame(c => caseIdFrame.Contains(c.Id))
				)
				;
		}

		private void NotifyCompletionStarted(CaseReceiver receiver)
		{
			Services.CompletionService.NotifySessionStarted(receiver.Bundle.SpecificCompletionLoginInfo);
		}
		
		private void NotifyCompletionCompleted(CaseReceiver receiver)
		{
			Services.CompletionService.NotifySessionCompleted(receiver.Bundle.SpecificCompletionLoginInfo);
		}
		
		private IObservable<Case> RepairCases()
		{
			// Every error the monitor emits is turned into a repair attempt, and each repaired
			// case is emitted.
			return services.ErrorMonitor.SelectMany(e => RepairCase(e));
		}
		
		private IObservable<Case> RepairCase(Exception e)
		{
			var bundleException = e as BundleException;
			if (bundleException == null)
			{
				// Errors that are not BundleException produce nothing and stay in the monitor.
				return Observable.Empty<Case>();
			}
			// The error is removed from the monitor before the repair starts.
			services.ErrorMonitor.Remove(e);
			// The exception's Context identifies the bundle whose cases need repair.
			var bundleId = bundleException.Context;
			// Waits for the first frame that has a case containing the bundle, and disposes cases
			// flagged NeedsCleaning. It then repairs and cleans each containing case in its own
			// modification and emits that case.
			return services.StoreService.CurrentStore
				.SelectMany(currentStore => 
							CurrentCaseFrame(c => c.ContainsBundle(bundleId)).FirstAsync(caseFrame => caseFrame.Any())
								.Do(caseFrame => caseFrame
									.Where(storeCase => storeCase.NeedsCleaning)
									.ForEach(storeCase => storeCase.Dispose()))
								.SelectMany(caseFrame => caseFrame.Where(c => c.ContainsBundle(bundleId)))
								.SelectMany(c => Services.StoreService.ModifyAsync
								(
									(dataStore, ct) => c.Repair(dataStore, bundleId).Clean(),
									x => x.Store
								)
									.Select(s => c))
				);
		}
	}
}
