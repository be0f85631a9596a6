/*
 * Builds status snapshots of receivers, cases and stores, and diffs consecutive snapshots.
 * CaseReceiverStatus wraps one receiver, CaseStatus groups receivers under their highest-version
 * store case, and StoreStatus groups the cases of one store. StoreStatusChanges.Create splits two
 * store snapshots into added, removed and changed cases; CaseStatusChanges.Create returns null for
 * unchanged ones. StoreStatusGenerator turns case frames pushed through TriggerStatus into a hot
 * stream of store statuses and a second stream pairing each status with its predecessor. ToChanges
 * does the same pairing for any status stream.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Alririo;
using Alririo.Diagnostics;
using Alririo.Linq;
using Quanotra.Swissdec.Storage;
using Quanotra.Swissdec.Model.Memos;


namespace Quanotra.Swissdec.Model.Status
{
	/// <summary>
	/// Holds the receiver by reference and reads IsCompleted and IsFailed from it on every call, so
	/// nothing is captured at construction.
	/// </summary>
	public class CaseReceiverStatus
	{
		public CaseReceiverStatus(CaseReceiver receiver)
		{
			this.receiver = receiver;
		}


		public CaseReceiver Receiver
		{
			get
			{
				return this.receiver;
			}
		}

		public bool IsCompleted
		{
			get
			{
				return this.receiver.IsCompleted;
			}
		}

		public bool IsFailed
		{
			get
			{
				return this.receiver.IsFailed;
			}
		}


		public override string ToString()
		{
			return this.receiver.ToString ();
		}

		internal ReceiverMemo ToMemo()
		{
			return ReceiverMemo.Create (this);
		}


		private readonly CaseReceiver receiver;
	}


	/// <summary>
	/// Two statuses are equal when their receivers are equal; neither argument nor its receiver may
	/// be null, since both are dereferenced.
	/// </summary>
	public class CaseReceiverStatusEqualityComparer : IEqualityComparer<CaseReceiverStatus>
	{
		public int GetHashCode(CaseReceiverStatus obj)
		{
			return obj.Receiver.GetHashCode ();
		}


		public bool Equals(CaseReceiverStatus x, CaseReceiverStatus y)
		{
			return x.Receiver.Equals (y.Receiver);
		}
	}


	public class CaseStatus : IEnumerable<CaseReceiverStatus>
	{
		public CaseStatus(IEnumerable<CaseReceiverStatus> receiverStatuses)
		{
			// The sequence is kept as given, so a deferred query is evaluated again on every
			// enumeration.
			this.receiverStatuses = receiverStatuses;
			// The status describes the store case with the highest version among its receivers'
			// store cases, as ranked by StoreVersionComparer.
			this.storeCase = receiverStatuses
				.Select (s => s.Receiver.StoreCase)
				.Max (StoreVersionComparer<IStoreCase>.Default);
		}

		/// <summary>
		/// Builds a status with no receivers; IsDone is then true, because All over an empty
		/// sequence is true.
		/// </summary>
		public CaseStatus(IStoreCase storeCase)
		{
			this.receiverStatuses = Enumerable.Empty<CaseReceiverStatus> ();
			this.storeCase = storeCase;
		}


		public CaseId CaseId
		{
			get
			{
				return this.storeCase.Id;
			}
		}

		public IStoreCase StoreCase
		{
			get
			{
				return this.storeCase;
			}
		}

		/// <summary>
		/// Done once any receiver has failed, or every receiver has completed. Example: completed
		/// and failed gives true; completed and pending gives false.
		/// </summary>
		public bool IsDone
		{
			get
			{
				return this.Any (receiverStatus => receiverStatus.IsFailed)
					|| this.All (receiverStatus => receiverStatus.IsCompleted);
			}
		}


		public void Save(IStoreLeafLocation location)
		{
			var memo = this.ToMemo ();
			
			memo?.Save (location);
		}


		public IEnumerator<CaseReceiverStatus> GetEnumerator()
		{
			return this.receiverStatuses.GetEnumerator ();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator ();
		}


		public override string ToString()
		{
			return $"{this.CaseId}";
		}

		
		internal CaseMemo ToMemo()
		{
			return new CaseMemo (this);
		}


		private readonly IStoreCase storeCase;
		private readonly IEnumerable<CaseReceiverStatus> receiverStatuses;
	}


	public class CaseStatusChanges
	{
		/// <summary>
		/// Returns null when the comparer sees no difference, so callers can drop unchanged cases
		/// with a null filter, as StoreStatusChanges.Create does.
		/// </summary>
		public static CaseStatusChanges Create(CaseStatus newStatus, CaseStatus oldStatus, IEqualityComparer<CaseStatus> equalityComparer)
		{
			if (equalityComparer.Equals (newStatus, oldStatus))
			{
				return null;
			}

			return new CaseStatusChanges (newStatus, oldStatus);
		}


		public CaseStatus NewStatus { get; private set; }
		public CaseStatus OldStatus { get; private set; }


		private CaseStatusChanges(CaseStatus newStatus, CaseStatus oldStatus)
		{
			this.NewStatus = newStatus;
			this.OldStatus = oldStatus;
		}
	}


	public class CaseStatusEqualityComparer
	{
		/// <summary>
		/// ByCaseId matches the same case across snapshots; ByContent tells whether that case's
		/// store case object has been replaced.
		/// </summary>
		public static readonly IEqualityComparer<CaseStatus> ByCaseId = new ByCaseIdEqualityComparer ();
		public static readonly IEqualityComparer<CaseStatus> ByContent = new ByContentEqualityComparer ();


		class ByCaseIdEqualityComparer : IEqualityComparer<CaseStatus>
		{
			public int GetHashCode(CaseStatus obj)
			{
				return obj.CaseId.GetHashCode ();
			}


			public bool Equals(CaseStatus x, CaseStatus y)
			{
				return x.CaseId.Equals (y.CaseId);
			}
		}


		class ByContentEqualityComparer : IEqualityComparer<CaseStatus>
		{
			public int GetHashCode(CaseStatus obj)
			{
				return obj.StoreCase.GetHashCode ();
			}


			/// <summary>
			/// Compares store cases by reference, because == cannot be overloaded for an interface
			/// type; a new store case object counts as a change even when its content is identical.
			/// </summary>
			public bool Equals(CaseStatus x, CaseStatus y)
			{
				return x.StoreCase == y.StoreCase;
			}
		}
	}


	public class StoreStatus : Alririo.Entity, IEnumerable<CaseStatus>
	{
		public StoreStatus(StoreId storeId)
		{
			this.caseStatuses = Enumerable.Empty<CaseStatus> ();
			this.storeId = storeId;
		}

		public StoreStatus(StoreId storeId, Guid entityId)
			: base (entityId)
		{
			this.caseStatuses = Enumerable.Empty<CaseStatus> ();
			this.storeId = storeId;
		}

		public StoreStatus(CaseStatus caseStatus)
			: this (EnumerableEx.Return (caseStatus))
		{
		}

		/// <summary>
		/// The store id comes from the first case, so the sequence must hold at least one case;
		/// First throws on an empty one.
		/// </summary>
		public StoreStatus(IEnumerable<CaseStatus> caseStatuses)
		{
			this.caseStatuses = caseStatuses;
			this.storeId = caseStatuses.First ().CaseId.StoreId;
		}


		/// <summary>
		/// Returns the first case whose id matches, or null when none does; each call scans the
		/// sequence from the start.
		/// </summary>
		public CaseStatus this [CaseId id]
		{
			get
			{
				return this.caseStatuses.Where (status => status.CaseId.Equals (id)).FirstOrDefault ();
			}
		}


		public StoreId StoreId
		{
			get
			{
				return this.storeId;
			}
		}


		/// <summary>
		/// Unlike CaseStatus, an empty store is not done: with no cases this returns false,
		/// otherwise every case must be done.
		/// </summary>
		public bool IsDone
		{
			get
			{
				if (this.Any ())
				{
					return this.All (caseStatus => caseStatus.IsDone);
				}
				else
				{
					return false;
				}
			}
		}


		public StoreMemo ToMemo()
		{
			return StoreMemo.Create (this);
		}


		public StoreMemo Save(IStoreLeafLocation location)
		{
			var memo = this.ToMemo ();

			memo?.Save (location);

			return memo;
		}



		public IEnumerator<CaseStatus> GetEnumerator()
		{
			return this.caseStatuses.AsEnumerable ().GetEnumerator ();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator ();
		}



		public override string ToString()
		{
			return $"{this.StoreId}";
		}


		private StoreStatus()
		{
			this.caseStatuses = Enumerable.Empty<CaseStatus> ();
		}


		private readonly StoreId storeId;
		private readonly IEnumerable<CaseStatus> caseStatuses;
	}


	/// <summary>
	/// Diff between two store snapshots; enumeration covers only the cases that are new or changed.
	/// </summary>
	public sealed class StoreStatusChanges : IEnumerable<CaseStatus>
	{
		public static StoreStatusChanges Create(StoreStatus newStoreStatus, StoreStatus oldStoreStatus, IEqualityComparer<CaseStatus> caseStatusEqualityComparer = null)
		{
			// Content comparison is the default, so a common case counts as changed only when its
			// store case object differs.
			caseStatusEqualityComparer = caseStatusEqualityComparer ?? CaseStatusEqualityComparer.ByContent;
			// A missing old status becomes an empty one for the same store, so every new case is
			// reported as added; the new status must not be null, because its store id is read
			// here.
			oldStoreStatus = oldStoreStatus ?? new StoreStatus (newStoreStatus.StoreId, Guid.Empty);

			// Cases are matched by id alone, and Intersect yields the elements of the new status.
			// Example: old A,B and new B,C give common B, added C and removed A.
			var common  = newStoreStatus.Intersect (oldStoreStatus, CaseStatusEqualityComparer.ByCaseId).ToArray ();
			var added   = newStoreStatus.Except (common, CaseStatusEqualityComparer.ByCaseId).ToArray ();
			var removed = oldStoreStatus.Except (common, CaseStatusEqualityComparer.ByCaseId).ToArray ();

			// Looks up both versions of a common case by id; the result is null when the content
			// comparer finds them equal.
			Func<CaseStatus, CaseStatusChanges> create =
				caseStatus => CaseStatusChanges.Create (newStoreStatus[caseStatus.CaseId], oldStoreStatus[caseStatus.CaseId], caseStatusEqualityComparer);

			// Dropping the nulls leaves CaseChanges with only the cases whose content differs.
			var changed = common.Select (create).NonNull ().ToArray ();

			return new StoreStatusChanges (newStoreStatus, oldStoreStatus, added, removed, changed);
		}



		public bool IsEmpty
		{
			get
			{
				return !this.AddedCases.Any ()
					&& !this.RemovedCases.Any ()
					&& !this.CaseChanges.Any ();
			}
		}

		public StoreId StoreId
		{
			get
			{
				return this.NewStatus.StoreId;
			}
		}


		public bool IsDone
		{
			get
			{
				return this.NewStatus.IsDone;
			}
		}



		public StoreStatus NewStatus { get; private set; }
		public StoreStatus OldStatus { get; private set; }

		public IEnumerable<CaseStatus> AddedCases { get; private set; }
		public IEnumerable<CaseStatus> RemovedCases { get; private set; }
		public IEnumerable<CaseStatusChanges> CaseChanges { get; private set; }


		public StoreMemo ToMemo()
		{
			return StoreMemo.Create (this);
		}


		/// <summary>
		/// The memos of these changes for the consumer channel: the Model.Memos generation, which
		/// the ELM JSON domain writes; none when the status has no store id.
		/// </summary>
		public IEnumerable<Memos.StoreMemo> ToMemos()
		{
			// The method is deferred by yield: Create runs only when the result is enumerated, and
			// a null memo gives an empty sequence.
			var memo = Memos.StoreMemo.Create (this);

			if (memo != null)
			{
				yield return memo;
			}
		}


		public StoreMemo Save(IStoreLeafLocation location)
		{
			var memo = this.ToMemo ();

			memo?.Save (location);

			return memo;
		}


		/// <summary>
		/// Yields the added cases first, then the new versions of the changed cases; removed and
		/// unchanged cases are left out. Example: added C and changed B yield C, then B.
		/// </summary>
		public IEnumerator<CaseStatus> GetEnumerator()
		{
			return this.AddedCases.Concat (this.CaseChanges.Select (x => x.NewStatus)).GetEnumerator ();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator ();
		}


		private StoreStatusChanges(StoreStatus newStatus, StoreStatus oldStatus, IEnumerable<CaseStatus> addedCases, IEnumerable<CaseStatus> removedCases, IEnumerable<CaseStatusChanges> caseChanges)
		{
			this.NewStatus = newStatus;
			this.OldStatus = oldStatus;

			this.AddedCases = addedCases;
			this.RemovedCases = removedCases;
			this.CaseChanges = caseChanges;
		}
	}


	public static class StoreStatusExtensions
	{
		/// <summary>
		/// Pairs each status with the one before it; the first status is paired with null, which
		/// Create replaces with an empty old status, so all of its cases show as added.
		/// </summary>
		public static IObservable<StoreStatusChanges> ToChanges(this IObservable<StoreStatus> self)
		{
			return Observable.Create<StoreStatusChanges> (o =>
			{
				// Publish shares a single subscription to the source between both inputs of Zip.
				var publish = self.Publish ();

				// StartWith shifts the first input by one element, so Zip produces (null, s0),
				// (s0, s1), (s1, s2) and so on.
				var zip = publish.StartWith ((StoreStatus) null).Zip (publish, (previous, current) => StoreStatusChanges.Create (current, previous, CaseStatusEqualityComparer.ByContent));
				
				// Array elements are evaluated in order, so Zip subscribes before Connect starts
				// the source and no early status is lost; disposing the composite ends both.
				return new CompositeDisposable (new[]
				{
					zip.Subscribe (o),
					publish.Connect (),
				});
			});
		}
	}


	/// <summary>
	/// Owns a subject of case frames and turns each frame into store statuses; Dispose disconnects
	/// both published streams and disposes the subject.
	/// </summary>
	public class StoreStatusGenerator : IDisposable
	{
		public StoreStatusGenerator(StoreId storeId)
		{
			// Starting with a default frame, whose GetStoreStatus yields a single null, gives the
			// pipeline a first element to pair with. SelectMany merges, so an earlier frame's
			// status stream keeps emitting after a later frame arrives.
			var statuses =
				from caseFrameInfo in this.caseFrameSubject.StartWith (new CaseFrameInfo ())
				from storeStatus in caseFrameInfo.GetStoreStatus (storeId)
				select storeStatus;

			var publishedStatuses = statuses.Publish ();
			// Zipping the stream with itself skipped by one pairs neighbours: (null, s1), (s1,
			// s2). The null from the default frame thus stands in as the missing old status for
			// the first real status.
			var publishedChanges  = publishedStatuses
				.Zip (publishedStatuses.Skip (1), (previous, current) => StoreStatusChanges.Create (current, previous))
				.Publish ();
			
			this.storeStatusChanges = publishedChanges;
			this.storeStatuses = publishedStatuses;

			// Changes connect before statuses, so both Zip inputs are already listening when
			// connecting statuses emits the default frame's null synchronously. Disposal follows
			// the same order and ends with the subject.
			this.disposable = new CompositeDisposable (new IDisposable[]
			{
				publishedChanges.Connect (),
				publishedStatuses.Connect (),
				this.caseFrameSubject,
			});
		}


		/// <summary>
		/// This is a hot stream: subscribers see only statuses produced after they subscribe, so
		/// the initial null, emitted during construction, never reaches them.
		/// </summary>
		public IObservable<StoreStatus> Statuses
		{
			get
			{
				return this.storeStatuses;
			}
		}

		public IObservable<StoreStatusChanges> StatusChanges
		{
			get
			{
				return this.storeStatusChanges;
			}
		}


		/// <summary>
		/// Each call pushes one frame, which GetStoreStatus on that frame turns into further
		/// statuses on both streams.
		/// </summary>
		public void TriggerStatus(IEnumerable<Case> caseFrame, Func<IObservable<IEnumerable<CaseReceiver>>, IObservable<IEnumerable<CaseReceiver>>> receiverFrameFilter)
		{
			this.caseFrameSubject.OnNext (new CaseFrameInfo (caseFrame, receiverFrameFilter));
		}



		public void Dispose()
		{
			TraceMT.WriteLine (">> StoreStatusGenerator[{0}].Dispose()", this);
			this.disposable.Dispose ();
			TraceMT.WriteLine ("<< StoreStatusGenerator[{0}].Dispose()", this);
		}


		/// <summary>
		/// Pairs a case frame with its receiver filter; the default value has a null frame.
		/// </summary>
		private struct CaseFrameInfo
		{
			public CaseFrameInfo(IEnumerable<Case> caseFrame, Func<IObservable<IEnumerable<CaseReceiver>>, IObservable<IEnumerable<CaseReceiver>>> receiverFrameFilter)
			{
				this.caseFrame = caseFrame;
				this.receiverFrameFilter = receiverFrameFilter;
			}


			/// <summary>
			/// A null frame, as in the default value, yields exactly one null status and queries no
			/// cases.
			/// </summary>
			public IObservable<StoreStatus> GetStoreStatus(StoreId storeId)
			{
				if (this.caseFrame != null)
				{
					return this.caseFrame.GetStoreStatus (this.receiverFrameFilter, storeId: storeId);
				}
				else
				{
					return Observable.Return (default (StoreStatus));
				}
			}


			public override string ToString()
			{
				return this.caseFrame.ToStringEx ();
			}


			private readonly IEnumerable<Case> caseFrame;
			private readonly Func<IObservable<IEnumerable<CaseReceiver>>, IObservable<IEnumerable<CaseReceiver>>> receiverFrameFilter;
		}


		private readonly IObservable<StoreStatus> storeStatuses;
		private readonly IObservable<StoreStatusChanges> storeStatusChanges;
		private readonly CompositeDisposable disposable;
		private readonly Subject<CaseFrameInfo> caseFrameSubject = new Subject<CaseFrameInfo> ();
	}
}
