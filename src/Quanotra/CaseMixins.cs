/*
 * Extension methods that read values out of Case streams, where each Case emits frames whose
 * values are CaseReceiver items. Single-case helpers take the first frame to get the bundle,
 * initial request, configuration id, substitution or store case. The collection helpers merge the
 * per-case streams and aggregate them into one list, or combine per-case statuses into a
 * StoreStatus that Publish and RefCount share. Further helpers keep running collections keyed by
 * case id, and the last one turns unexpected case errors into persisted CaseException failures.
 * The Aggregate-based methods emit only after every source stream completes.
 */
using Alririo.Collections.Generic;
using Alririo.Linq;
using Alririo.Reactive.Linq;
using Quanotra.Swissdec;
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Model;
using Quanotra.Swissdec.Model.Status;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Storage;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive.Linq;

namespace Quanotra
{
	public static class CaseMixins
	{
		/// <summary>
		/// Reads the bundle from the first receiver of the first frame that has any receivers. If
		/// the case completes with no such frame, FirstOrDefaultAsync yields null instead of
		/// failing, and that null goes to NonNull rather than reaching Select.
		/// </summary>
		public static IObservable<IBundle> GetInitialBundle(this Case self)
		{
			return
				self
				.Where(frame => frame.Any())
				.FirstOrDefaultAsync()
				.NonNull()
				.Select(frame => frame.First().Value.Bundle)
				.NonNull();
		}

		public static IObservable<SendRequest> GetInitialRequest(this Case self)
		{
			return
				self
				.GetInitialBundle()
				.Select(bundle => bundle.InitialRequest)
				.NonNull();
		}

		public static IObservable<ConfigurationId> GetConfigurationId(this Case self)
		{
			return
				self
				.GetInitialBundle()
				.Select(bundle => bundle.ConfigurationId);
		}

		/// <summary>
		/// Uses the first frame even if it is empty. An empty frame, or one where no receiver has
		/// completion released, maps to a null substitution. Otherwise the substitution comes from
		/// the response context of the receivers' initial response.
		/// </summary>
		public static IObservable<ISubstitution> GetSubstitutionInfo(this Case self)
		{
			return
				self
				.CurrentReceiverFrame()
				.Select(receivers =>
				{
					if (!(receivers.Any(receiver => receiver.IsCompletionReleased)))
					{
						return default(ISubstitution);
					}
					return
						receivers
						.InitialResponse()
						.ResponseContext
						.CreateSubstitution();
				});
		}

		/// <summary>
		/// Defer re-enumerates self and creates a fresh List seed for each subscription, so no two
		/// subscribers share one list. Aggregate emits once, after every per-case stream completes.
		/// An empty self gives one empty list, and the list order follows arrival order, not input
		/// order.
		/// </summary>
		public static IObservable<IEnumerable<IStoreCase>> CurrentStoreCaseFrame(this IEnumerable<Case> self)
		{
			return
				Observable.Defer(() =>
				self
				.Select(c => c.CurrentStoreCase())
				.Merge()
				.Aggregate(
					new List<IStoreCase>(),
					(acc, storeCase) =>
					{
						acc.Add(storeCase);

						return acc;
					}));
		}

		/// <summary>
		/// Unlike GetInitialBundle, this uses FirstAsync, so a case that completes without a
		/// non-empty frame ends in an InvalidOperationException instead of completing quietly.
		/// </summary>
		public static IObservable<IStoreCase> CurrentStoreCase(this Case self)
		{
			return
				self
				.Where(frame => frame.Any())
				.FirstAsync()
				.Select(frame => frame.First().Value.StoreCase);
		}

		/// <summary>
		/// Only the first collection of cases is used; later collections are ignored.
		/// </summary>
		public static IObservable<IEnumerable<CaseReceiver>> CurrentReceiverFrame(this IObservable<IEnumerable<Case>> self, Func<CaseReceiver, bool> receiverPredicate = default(Func<CaseReceiver, bool>))
		{
			return
				self
				.FirstAsync()
				.SelectMany(caseFrame => caseFrame.CurrentReceiverFrame(receiverPredicate));
		}

		/// <summary>
		/// Defer gives each subscription its own List, as in CurrentStoreCaseFrame. AddRange
		/// flattens every case's receivers into one list, which is emitted once after all cases
		/// have answered.
		/// </summary>
		public static IObservable<IEnumerable<CaseReceiver>> CurrentReceiverFrame(this IEnumerable<Case> self, Func<CaseReceiver, bool> receiverPredicate = default(Func<CaseReceiver, bool>))
		{
			return
				Observable.Defer(() =>
				self
				.Select(c => c.CurrentReceiverFrame(receiverPredicate))
				.Merge()
				.Aggregate(
					new List<CaseReceiver>(),
					(acc, receiverFrame) =>
					{
						acc.AddRange(receiverFrame);

						return acc;
					}));
		}

		public static IObservable<IEnumerable<CaseReceiver>> CurrentReceiverFrame(this Case self, Func<CaseReceiver, bool> receiverPredicate = default(Func<CaseReceiver, bool>))
		{
			// A null predicate becomes accept-all. The Where below is lazy, so the predicate runs
			// each time the result is enumerated.
			receiverPredicate = receiverPredicate ?? (_ => true);

			return
				self
				.FirstOrDefaultAsync()
				.NonNull()
				.Select(rid => rid.Values.Where(receiverPredicate));
		}

		/// <summary>
		/// Each case collection becomes a sequence of per-case ToFrames streams, and that nested
		/// result is passed to Flatten.
		/// </summary>
		public static IObservable<IEnumerable<CaseReceiver>> ToReceiverFrames(this IObservable<IEnumerable<Case>> self, Func<CaseReceiver, bool> receiverPredicate = default(Func<CaseReceiver, bool>))
		{
			return
				self
				.SelectMany(
					caseFrame =>
						caseFrame
						.Select(c => c.ToFrames(receiverPredicate)))
				.Flatten();
		}

		/// <summary>
		/// Emits the case itself at once and subscribes to it only to forward its error or
		/// completion. Frames are ignored, so the returned stream ends exactly when the case ends.
		/// </summary>
		public static IObservable<Case> WithInnerCompletion(this Case self)
		{
			return Observable.Create<Case>(
				(observer) =>
				{
					observer.OnNext(self);

					return self.Subscribe(_ => {}, observer.OnError, observer.OnCompleted);
				});
		}

		/// <summary>
		/// For a non-empty collection, CombineLatest emits the cases once each has emitted itself,
		/// and completes after all of them complete. Observable.If checks at subscription time, and
		/// an empty collection yields one empty sequence so subscribers still get a value.
		/// </summary>
		public static IObservable<IEnumerable<Case>> WithInnerCompletion(this IObservable<IEnumerable<Case>> self)
		{
			return
				self
				.SelectMany(
					cases =>
						Observable.If(
							() => cases.Any(),
							cases
							.Select(c => c.WithInnerCompletion())
							.CombineLatest(),
							Observable.Return<IEnumerable<Case>>(Enumerable.Empty<Case>())));
		}

		public static IObservable<Case> WithInnerCompletion(this IObservable<Case> self)
		{
			return
				self
				.Select(c => c.WithInnerCompletion())
				.Merge();
		}

		/// <summary>
		/// Applies Case.Complete to every case, then uses WithInnerCompletion so the output lasts
		/// until the completed cases end.
		/// </summary>
		public static IObservable<IEnumerable<Case>> Complete(this IObservable<IEnumerable<Case>> self)
		{
			return
				self
				.Select(cases => cases.Select(c => c.Complete()))
				.WithInnerCompletion();
		}

		public static IObservable<Case> Complete(this IObservable<Case> self)
		{
			return
				self
				.Select(c => c.Complete())
				.WithInnerCompletion();
		}

		/// <summary>
		/// The selector keeps only each case's first receiver frame, and the outer FirstAsync keeps
		/// only the first resulting status.
		/// </summary>
		public static IObservable<StoreStatus> GetCurrentStoreStatus(this IObservable<IEnumerable<Case>> self, Func<CaseReceiver, bool> receiverPredicate = default(Func<CaseReceiver, bool>), StoreId storeId = default(StoreId))
		{
			return
				self
				.GetStoreStatus(
					receiverFrames => receiverFrames.FirstAsync(),
					receiverPredicate,
					storeId)
				.FirstAsync();
		}

		/// <summary>
		/// LastAsync on frames and on statuses means nothing is emitted until every case and the
		/// outer stream have completed.
		/// </summary>
		public static IObservable<StoreStatus> GetLastStoreStatus(this IObservable<IEnumerable<Case>> self, Func<CaseReceiver, bool> receiverPredicate = default(Func<CaseReceiver, bool>), StoreId storeId = default(StoreId))
		{
			return
				self
				.GetStoreStatus(
					receiverFrames => receiverFrames.LastAsync(),
					receiverPredicate,
					storeId)
				.LastAsync();
		}

		public static IObservable<StoreStatus> GetStoreStatus(this IObservable<IEnumerable<Case>> self, Func<IObservable<IEnumerable<CaseReceiver>>, IObservable<IEnumerable<CaseReceiver>>> receiverFrameSelector = default(Func<IObservable<IEnumerable<CaseReceiver>>, IObservable<IEnumerable<CaseReceiver>>>), Func<CaseReceiver, bool> receiverPredicate = default(Func<CaseReceiver, bool>), StoreId storeId = default(StoreId))
		{
			// Publish with RefCount lets concurrent subscribers share one upstream subscription.
			// It disconnects when the last subscriber leaves.
			return
				self
				.SelectMany(caseFrame => caseFrame.GetStoreStatus(receiverFrameSelector, receiverPredicate, storeId))
				.Publish()
				.RefCount();
		}

		public static IObservable<StoreStatus> GetStoreStatus(this IEnumerable<Case> self, Func<IObservable<IEnumerable<CaseReceiver>>, IObservable<IEnumerable<CaseReceiver>>> receiverFrameSelector = default(Func<IObservable<IEnumerable<CaseReceiver>>, IObservable<IEnumerable<CaseReceiver>>>), Func<CaseReceiver, bool> receiverPredicate = default(Func<CaseReceiver, bool>), StoreId storeId = default(StoreId))
		{
			// With two cases, a StoreStatus appears once both have produced a status, and a new
			// one appears on each later status. With no cases, a given storeId yields one status
			// built from that id alone; without one, the stream completes empty.
			if (self.Any())
			{
				return
					self
					.Select(c => c.GetStatus(receiverFrameSelector, receiverPredicate))
					.CombineLatest()
					.Select(caseStatusList => new StoreStatus(caseStatusList))
					.Publish()
					.RefCount();
			}
			else if (storeId != null)
			{
				return Observable.Return(new StoreStatus(storeId));
			}
			else
			{
				return Observable.Empty<StoreStatus>();
			}
		}

		private static IObservable<CaseStatus> GetStatus(this Case self, Func<IObservable<IEnumerable<CaseReceiver>>, IObservable<IEnumerable<CaseReceiver>>> receiverFrameSelector = default(Func<IObservable<IEnumerable<CaseReceiver>>, IObservable<IEnumerable<CaseReceiver>>>), Func<CaseReceiver, bool> receiverPredicate = default(Func<CaseReceiver, bool>))
		{
			// The selector is optional; with null, every receiver frame is turned into a status.
			var receiverFrames = self.ToFrames(receiverPredicate);

			if (receiverFrameSelector != null)
			{
				receiverFrames = receiverFrameSelector(receiverFrames);
			}

			return
				receiverFrames
				.SelectMany(
					frame =>
					{
						// A non-empty frame gives its status directly. An empty frame falls back
						// to the store's current record for this case id.
						if (frame.Any())
						{
							return Observable.Return(frame.GetStatus());
						}
						else
						{
							// If we use InitialStore, we clone the case and inherit the parent store, which isn't what we usually want.
							return
								self
								.Services
								.StoreService
								.CurrentStore
								.Select(store => new CaseStatus(store.GetCase(self.Id)));
						}
					});
		}

		/// <summary>
		/// Looks up each updated store case by id. Ids missing from the dictionary become null and
		/// are handed to NonNull. The order follows UpdatedCases.
		/// </summary>
		public static IEnumerable<Case> GetMergedCases(this ImmutableDictionary<CaseId, Case> self, StoreMergeInfo mergeInfo)
		{
			return
				mergeInfo
				.UpdatedCases
				.Select(storeCase => self.TryGetValue(storeCase.Id, out var mergedCase) ? mergedCase : null)
				.NonNull();
		}

		/// <summary>
		/// Cases are keyed by Guid, so a later case with the same Guid replaces the earlier one. A
		/// single collection is emitted on completion, and empty input gives an empty collection.
		/// </summary>
		public static IObservable<IEnumerable<Case>> Aggregate(this IObservable<Case> self)
		{
			return
				self
				.Aggregate(
					ImmutableDictionary<Guid, Case>.Empty,
					(acc, c) => acc.SetItem(c.Id.Guid, c))
				.Select(acc => acc.Values);
		}

		public static IObservable<IEnumerable<Case>> Scan(this IObservable<IEnumerable<Case>> self)
		{
			return self.Flatten().Scan();
		}

		/// <summary>
		/// Emits the running collection after every case instead of once at the end. For A, B, then
		/// A' with A's id, it emits {A}, {A,B}, {A',B}. Aggregate serves only as the accumulator;
		/// its final value is muted, and disposing the subscription stops the updates.
		/// </summary>
		public static IObservable<IEnumerable<Case>> Scan(this IObservable<Case> self)
		{
			return Observable.Create<IEnumerable<Case>>(
				observer =>
				{
					return
						self
						.Aggregate(
							ImmutableDictionary<CaseId, Case>.Empty,
							(acc, x) =>
							{
								acc = acc.SetItem(x.Id, x);

								observer.OnNext(acc.Values);

								return acc;
							})
						.Mute()
						.Subscribe();
				});
		}

		public static IObservable<T> ProcessCaseException<T>(this CaseId caseId, Exception e, IStoreService storeService)
		{
			// Cancellations and existing CaseExceptions pass through unchanged, so they are not
			// wrapped twice. Any other error is first persisted with a default ReceiverId, then
			// raised as a CaseException once for each store case that PersistCaseException emits.
			if (e is OperationCanceledException || e is CaseException)
			{
				return Observable.Throw<T>(e);
			}
			else
			{
				return
					storeService
					.PersistCaseException(caseId, default(ReceiverId), e)
					.SelectMany(storeCase => Observable.Throw<T>(new CaseException(caseId, e)));
			}
		}
	}
}
