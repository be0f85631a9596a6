/*
 * Holds one case's immutable in-memory state: its info, its manifest state, and its bundles
 * grouped by request key, each bundle holding messages that hold documents. The static loaders
 * read a case folder and split its leaves into parsed documents and other names for the manifest.
 * They then load the bundles and record any load failure as a fault in the manifest. Most change
 * methods return a new CaseState through With, or the same instance when nothing changed, so
 * callers must keep the returned value. Nested updates rebuild each level, from message up to
 * case. ResetState and MergeState touch the disk and then reload the case from its folder.
 */
using Alririo.Collections;
using Alririo.IO;
using Quanotra.Swissdec.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Threading;


namespace Quanotra.Swissdec.Storage.Files
{
	/// <summary>
	/// Enumerating a case yields its bundles sorted by request kind, then receiver id, then index.
	/// </summary>
	internal class CaseState : IEnumerable<BundleState>
	{
		/// <summary>
		/// Lazily yields one state per subfolder of the drawer and skips folders whose name matches
		/// no case scheme. A missing drawer folder yields nothing, and cancellation is checked
		/// before listing and before each folder.
		/// </summary>
		public static IEnumerable<CaseState> Load(DrawerId drawerId, CaseSettings defaultSettings, CancellationToken cancellationToken)
		{
			if (drawerId.Location.Exists)
			{
				cancellationToken.ThrowIfCancellationRequested();
				
				var caseLocationNames = drawerId.Location.GetNodeNames(cancellationToken);

				foreach (var caseLocationName in caseLocationNames)
				{
					cancellationToken.ThrowIfCancellationRequested();

					var caseLocation = drawerId.Location.GetSubnode(caseLocationName);

					var state = CaseState.LoadExisting(new CaseBuildInfo(drawerId, caseLocation, defaultSettings), cancellationToken);

					if (state != null)
					{
						yield return state;
					}
				}
			}
		}

		/// <summary>
		/// Returns null when the case folder is gone, just as LoadExisting does for an unrecognised
		/// folder name, so callers of this overload must handle null.
		/// </summary>
		public static CaseState Load(DrawerId drawerId, IStoreNodeLocation caseLocation, CaseSettings defaultSettings, CancellationToken cancellationToken = default(CancellationToken))
		{
			if (!caseLocation.Exists)
			{
				return null;
			}

			var caseBuildInfo = new CaseBuildInfo(drawerId, caseLocation, defaultSettings);

			return CaseState.LoadExisting(caseBuildInfo, cancellationToken);
		}

		/// <summary>
		/// Returns null when the folder name matches no case scheme.
		/// </summary>
		public static CaseState LoadExisting(CaseBuildInfo buildInfo, CancellationToken cancellationToken = default(CancellationToken))
		{
			var caseScheme = CaseScheme.BestMatchFor(buildInfo.CaseLocation.Name);

			if (caseScheme == null)
			{
				return null;
			}

			cancellationToken.ThrowIfCancellationRequested();

			var leafNames = buildInfo.CaseLocation.GetLeafNames(cancellationToken);

			var documentNameInfos = DocumentScheme.Parse(buildInfo.CaseLocation, leafNames, cancellationToken);

			// Leaves that did not parse as documents go to the manifest as other names; for leaves
			// a, b and c where only b parsed, a and c remain.
			var otherNames = leafNames
				.Select(name => new StoreName(name))
				.Except(documentNameInfos.Select(name => name.DocumentName))
				.Select(name => name.Value);

			// The case id is taken from the manifest state, so the manifest is loaded before the
			// bundles, which are keyed by that id.
			var manifestState = CaseManifestState.LoadOrCreate(buildInfo.DrawerId, buildInfo.CaseLocation, buildInfo.DefaultSettings, caseScheme, documentNameInfos, otherNames, cancellationToken);

			var caseId = manifestState.Id.CaseId;

			var info = new CaseInfo(caseId, caseScheme);

			// A failure while loading bundles, other than cancellation, still yields a case. That
			// case has no bundles and stores the exception as a fault in the manifest data.
			// FixManifest runs only on success.
			try
			{
				var bundles = BundleState.Load(caseId, documentNameInfos, cancellationToken);

				return new CaseState(info, manifestState, bundles).FixManifest();
			}
			catch (Exception ex) when (!(ex is OperationCanceledException))
			{
				return new CaseState(info, manifestState, ex);
			}
		}

		/// <summary>
		/// Builds the state of a new case. Its manifest is created from the send request and the
		/// parsed document names, but no bundles are attached, so the step map starts empty.
		/// </summary>
		public static CaseState Create(CaseBuildInfo caseBuildInfo, ICaseManifestScheme manifestScheme, SendRequest request, CancellationToken cancellationToken = default(CancellationToken))
		{
			var leafNames = caseBuildInfo.CaseLocation.GetLeafNames(cancellationToken);

			var documentNameInfos = DocumentScheme.Parse(caseBuildInfo.CaseLocation, leafNames, cancellationToken);

			var manifestState = CaseManifestState.Create(caseBuildInfo.DrawerId, caseBuildInfo.CaseLocation, caseBuildInfo.DefaultSettings, caseBuildInfo.CaseScheme, documentNameInfos, manifestScheme, request, cancellationToken);

			var caseId = manifestState.Id.CaseId;

			var info = new CaseInfo(caseId, caseBuildInfo.CaseScheme);

			return new CaseState(info, manifestState);
		}

		public CaseState(CaseInfo info, CaseManifestState manifestState)
			: this(info, manifestState, ImmutableDictionary<RequestKey, ImmutableList<BundleState>>.Empty)
		{
		}

		/// <summary>
		/// Precomputes the sorted bundle array and the preferred document scheme once, since both
		/// derive from the immutable steps; a bundle without an index sorts as index 0.
		/// </summary>
		public CaseState(CaseInfo info, CaseManifestState manifestState, ImmutableDictionary<RequestKey, ImmutableList<BundleState>> bundles)
		{
			this.info = info;
			this.manifest = manifestState;
			this.steps = bundles;
			this.bundles = steps.Values.SelectMany(x => x).OrderBy(x => x.Id.RequestKind).ThenBy(x => x.Id.SpecificReceiverId).ThenBy(x => (x.Id.Index ?? 0)).ToArray();

			// Groups are ordered by descending count, so the first key is the scheme used by the
			// most documents; with no documents the default scheme is used.
			var schemeCounts = this.DocumentStates
				.GroupBy(document => document.Info.Scheme)
				.OrderByDescending(schemeGroup => schemeGroup.Count())
				.Select(schemeGroup => schemeGroup.Key);

			preferredDocumentScheme = schemeCounts.FirstOrDefault() ?? DocumentScheme.Default;
		}

		public CaseId Id
		{
			get
			{
				return this.info.Id;
			}
		}

		public CaseInfo Info
		{
			get
			{
				return this.info;
			}
		}

		public IDocumentScheme PreferredDocumentScheme
		{
			get
			{
				return preferredDocumentScheme;
			}
		}

		public CaseManifestState ManifestState
		{
			get
			{
				return this.manifest;
			}
		}

		public SendRequest GetInitialRequest()
		{
			// The initial step is the Send bundle of a declaration, or the Export bundle of an
			// EIV case.
			var initialStep = this.GetBundleState(RequestKind.Send, null, null) ?? this.GetBundleState(RequestKind.Export, null, null);
			// If neither bundle exists, initialStep is null and this call throws. A request of
			// another type gives null through the as cast.
			var initialRequest = initialStep.LoadRequest() as SendRequest;

			return initialRequest;
		}

		/// <summary>
		/// Returns, for each receiver found, the last bundle in list order. With a null receiver id
		/// every receiver of the kind is grouped, so bundles for A, A, B yield the second A and
		/// then B.
		/// </summary>
		public IEnumerable<BundleState> GetLatestBundleStates(RequestKind requestKind, StoreReceiverId specificReceiverId)
		{
			foreach (var receiverGroup in this.GetBundleStates(requestKind, specificReceiverId, null).GroupBy(s => s.Id.SpecificReceiverId))
			{
				var lastBundle = receiverGroup.LastOrDefault();

				yield return lastBundle;
			}
		}

		public IEnumerable<BundleState> GetBundleStates(RequestKind requestKind, StoreReceiverId specificReceiverId, int? requestIndex)
		{
			return this.GetBundleStates(new RequestKey(requestKind, specificReceiverId), requestIndex);
		}

		/// <summary>
		/// A null receiver id acts as a wildcard over every key of the request kind, while a
		/// non-null one needs an exact key match. A null index returns every bundle of the match.
		/// </summary>
		public IEnumerable<BundleState> GetBundleStates(RequestKey requestKey, int? requestIndex)
		{
			if (requestKey.SpecificReceiverId == null)
			{
				var results = this.steps.Values
					.SelectMany(a => a)
					.Where(bundle => bundle.Id.RequestKind == requestKey.RequestKind);
				if (requestIndex != null)
				{
					return results.Where(bundle => bundle.Id.Index == requestIndex);
				}
				else
				{
					return results;
				}
			}

			ImmutableList<BundleState> bundles;

			if (this.steps.TryGetValue(requestKey, out bundles))
			{
				if (requestIndex != null)
				{
					return bundles.Where(bundle => bundle.Id.Index == requestIndex);
				}
				else
				{
					return bundles;
				}
			}

			return Enumerable.Empty<BundleState>();
		}

		public BundleState GetBundleState(RequestKind requestKind, StoreReceiverId specificReceiverId, int? requestIndex)
		{
			return this.GetBundleState(new RequestKey(requestKind, specificReceiverId), requestIndex);
		}

		public BundleState GetBundleState(BundleId bundleId)
		{
			return this.GetBundleState(bundleId.RequestKey, bundleId.Index);
		}

		/// <summary>
		/// SingleOrDefault throws when more than one bundle matches, so a wildcard receiver or a
		/// null index only works where at most one bundle qualifies.
		/// </summary>
		public BundleState GetBundleState(RequestKey requestKey, int? requestIndex)
		{
			return this.GetBundleStates(requestKey, requestIndex).SingleOrDefault();
		}

		/// <summary>
		/// For single kinds, an existing match is reused and this is returned unchanged, while a
		/// new bundle becomes the only entry of its key. Other kinds go through
		/// AddBundleStateMulti, which numbers the indices.
		/// </summary>
		public CaseState AddBundleState(out BundleState bundle, RequestKind requestKind, StoreReceiverId specificReceiverId, int? requestIndex = null, bool force = false)
		{
			if (requestKind.IsSingle())
			{
				bundle = this.GetBundleState(requestKind, specificReceiverId, requestIndex);

				if (bundle == null)
				{
					bundle = BundleState.Create(this.Id, new RequestKey(requestKind, specificReceiverId), requestIndex);

					return this.SetBundleStateSingle(bundle);
				}
				else
				{
					return this;
				}
			}
			else
			{
				return this.AddBundleStateMulti(out bundle, requestKind, specificReceiverId, requestIndex, force);
			}
		}

		/// <summary>
		/// Adds a document and, where needed, its bundle and message. The changed message is then
		/// written back into the bundle and the bundle into the returned case, since each level is
		/// immutable.
		/// </summary>
		public CaseState AddDocumentState(out BundleState bundle, out MessageState message, out DocumentState document, RequestKind requestKind, MessageKind messageKind, DocumentKind documentKind, StoreReceiverId specificReceiverId, int? requestIndex, bool force)
		{
			var documentScheme = this.PreferredDocumentScheme;

			var buildInfo = DocumentNameInfo.CreateBuildTemplate(requestKind, messageKind, documentKind, specificReceiverId, requestIndex);

			// Without an index, the scheme derives the next free name from the case folder, which
			// also fixes the index; with an index, the name is built directly from the template.
			if (requestIndex == null)
			{
				buildInfo = documentScheme.NextName(this.Id.Location, buildInfo);
			}
			else
			{
				buildInfo = documentScheme.FromName(buildInfo);
			}

			// The index from buildInfo is used rather than requestIndex, so the bundle matches the
			// chosen document name.
			var state = this
				.AddBundleState(out bundle, requestKind, specificReceiverId, buildInfo.RequestIndex, force);

			bundle = bundle
				.AddMessageState(out message, messageKind);

			message = message
				.AddDocumentState(out document, buildInfo, documentScheme);

			bundle = bundle
				.UpdateMessageState(message);

			return state
				.UpdateBundleState(bundle);
		}

		/// <summary>
		/// A null index in bundleId matches every bundle of the key, and SingleOrDefault then
		/// throws if there is more than one. Only the in-memory state changes; the ids of the
		/// removed documents are handed back to the caller.
		/// </summary>
		public CaseState RemoveBundleState(BundleId bundleId, out IEnumerable<DocumentId> removedDocumentIds)
		{
			var requestKey = bundleId.RequestKey;

			ImmutableList<BundleState> bundles;

			if (this.steps.TryGetValue(requestKey, out bundles))
			{
				var bundle = bundles
					.Where(b => bundleId.Index == null || b.Id.Index == bundleId.Index)
					.SingleOrDefault();
				if (bundle != null)
				{
					removedDocumentIds = bundle
						.SelectMany(b => b)
						.Select(doc => doc.Id)
						.ToArray();

					var newBundles = bundles.Remove(bundle);

					// An emptied key is dropped rather than kept as an empty list, which
					// AddBundleStateMulti relies on when it takes the maximum index.
					if (newBundles.Count == 0)
					{
						return this.With(steps: this.steps.Remove(requestKey));
					}
					else
					{
						return this.With(steps: this.steps.SetItem(requestKey, newBundles));
					}
				}
			}

			removedDocumentIds = Enumerable.Empty<DocumentId>();

			return this;
		}

		/// <summary>
		/// When documents other than the initial request exist on disk, they are deleted and the
		/// case is reloaded from its folder; otherwise only the manifest is reset in memory.
		/// </summary>
		public CaseState ResetState()
		{
			var existingDocsLocations = this.GetExistingLeavesButInitialRequest().ToArray();

			if (existingDocsLocations.Any())
			{
				existingDocsLocations
					.ForEach(loc => loc.Delete());

				this.manifest.Reset();

				// Load returns null if the case folder no longer exists.
				return CaseState.Load(this.Id.DrawerId, this.Id.Location, this.Id.Settings);
			}
			else
			{
				var resetManifest = this.manifest.Reset();

				return this.With(manifest: resetManifest);
			}
		}

		/// <summary>
		/// If this case has a receiver in an earlier step than other, or other has a canceled
		/// receiver, other's folder is copied onto this case's folder and the case is reloaded.
		/// Otherwise this is returned unchanged.
		/// </summary>
		public CaseState MergeState(CaseState other, CancellationToken cancellationToken)
		{
			if (this.AnyReceiverInEarlierStepThan(other) || other.AnyReceiverIsCanceled())
			{
				new DirectoryInfo(other.Id.Location.FullName).CopySafe(this.Id.Location.FullName, true);

				return CaseState.Load(this.Id.DrawerId, this.Id.Location, this.Id.Settings, cancellationToken);
			}

			return this;
		}

		public CaseState Accept(StateVisitor visitor)
		{
			this.Accept(visitor, out var newCaseState);

			return newCaseState;
		}

		/// <summary>
		/// Returns the result of VisitLeave. If VisitEnter declines, the state stays as is, and if
		/// the manifest visit returns false the bundles are not visited. Builders are created only
		/// at the first changed bundle, so an unchanged tree gives back this through With.
		/// </summary>
		public bool Accept(StateVisitor visitor, out CaseState newCaseState)
		{
			newCaseState = this;

			if (visitor.VisitEnter(this))
			{
				var newInfo = visitor.Visit(this.Info);

				if (this.manifest.Accept(visitor, out var newManifest))
				{
					ImmutableDictionary<RequestKey, ImmutableList<BundleState>>.Builder sb = null;

					foreach (var pair in this.steps)
					{
						var requestKey = pair.Key;

						ImmutableList<BundleState>.Builder rb = null;

						foreach (var oldBundle in pair.Value)
						{
							var accepted = oldBundle.Accept(visitor, out var newBundle);

							// A changed bundle is removed and its replacement appended, so it
							// moves to the end of its list.
							if (oldBundle != newBundle)
							{
								if (rb == null)
								{
									rb = this.steps[requestKey].ToBuilder();
								}

								rb.Remove(oldBundle);
								rb.Add(newBundle);
							}

							// A false result stops visiting the remaining bundles of this key
							// only; the other keys are still visited.
							if (!accepted)
							{
								break;
							}
						}

						if (rb != null)
						{
							if (sb == null)
							{
								sb = this.steps.ToBuilder();
							}

							sb[requestKey] = rb.ToImmutable();
						}

					}

					if (sb == null)
					{
						newCaseState = this.With(info: newInfo, manifest: newManifest);
					}
					else
					{
						var newBundles = sb.ToImmutable();

						newCaseState = this.With(info: newInfo, manifest: newManifest, steps: newBundles);
					}
				}
				else
				{
					newCaseState = this.With(info: newInfo, manifest: newManifest);
				}
			}

			return visitor.VisitLeave(this, newCaseState);
		}

		public IEnumerator<BundleState> GetEnumerator()
		{
			return this.bundles.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		public override string ToString()
		{
			return $"{this.GetType().Name}[{this.Id}]";
		}

		/// <summary>
		/// Flattens bundles, messages and documents in the sorted bundle order.
		/// </summary>
		internal IEnumerable<DocumentState> DocumentStates
		{
			get
			{
				return this.SelectMany(t => t.SelectMany(m => m.Select(d => d)));
			}
		}

		internal CaseState UpdateManifestState(CaseManifestState manifestState)
		{
			return this.With(manifest: manifestState);
		}

		/// <summary>
		/// Builds a faulted state: the exception goes into the manifest data and the case has no
		/// bundles.
		/// </summary>
		private CaseState(CaseInfo info, CaseManifestState manifestState, Exception e)
			: this(info, manifestState.SetData(manifestState.Data.SetFault(e)))
		{
		}

		
		/// <summary>
		/// With an existing list and no index, the next index is the highest plus one, so indices 1
		/// and 3 give 4; a missing list starts at 1. An existing bundle at that index is returned
		/// unchanged unless force is set, and then the key's whole list is replaced by one new
		/// bundle.
		/// </summary>
		private CaseState AddBundleStateMulti(out BundleState bundle, RequestKind requestKind, StoreReceiverId specificReceiverId, int? requestIndex, bool force)
		{
			var requestKey = new RequestKey(requestKind, specificReceiverId);

			ImmutableList<BundleState> bundles;

			if (this.steps.TryGetValue(requestKey, out bundles))
			{
				requestIndex = requestIndex
					?? bundles.Max(s => s.Id.Index.Value) + 1;

				bundle = bundles.Find(t => t.Id.Index == requestIndex);

				if (bundle == null)
				{
					bundle = BundleState.Create(this.Id, requestKey, requestIndex);

					return this.With(steps: this.steps.SetItem(requestKey, bundles.Add(bundle)));
				}

				if (force)
				{
					bundle = BundleState.Create(this.Id, requestKey, requestIndex);

					return this.With(steps: this.steps.SetItem(requestKey, ImmutableList.Create(bundle)));
				}

				return this;
			}
			else
			{
				requestIndex = requestIndex ?? 1;
				bundle = BundleState.Create(this.Id, requestKey, requestIndex);

				return this.With(steps: this.steps.Add(requestKey, ImmutableList.Create(bundle)));
			}
		}

		/// <summary>
		/// Replaces the key's list with just this bundle unless its first entry is already the same
		/// instance.
		/// </summary>
		private CaseState SetBundleStateSingle(BundleState bundle)
		{
			var bundleId = bundle.Id;

			ImmutableList<BundleState> bundles;

			if (this.steps.TryGetValue(bundle.Id.RequestKey, out bundles))
			{
				if (bundles.First() != bundle)
				{
					return this.With(steps: this.steps.SetItem(bundleId.RequestKey, ImmutableList.Create(bundle)));
				}

				return this;
			}
			else
			{
				return this.With(steps: this.steps.Add(bundleId.RequestKey, ImmutableList.Create(bundle)));
			}
		}

		/// <summary>
		/// Expects the key to exist, since steps[requestKey] throws otherwise. When this instance
		/// is not yet in the list, the entry with the same id is removed and the new one appended.
		/// </summary>
		private CaseState UpdateBundleState(BundleState bundle)
		{
			var bundleId = bundle.Id;
			var requestKey = bundleId.RequestKey;

			var bundles = this.steps[requestKey];
			var foundBundle = bundles.Find(x => x == bundle);

			if (foundBundle == null)
			{
				var builder = bundles.ToBuilder();
				var oldFoundBundle = builder.Find(s => s.Id == bundleId);
				
				builder.Remove(oldFoundBundle);
				builder.Add(bundle);

				return this.With(steps: this.steps.SetItem(requestKey, builder.ToImmutable()));
			}

			return this;
		}
		
		/// <summary>
		/// Null arguments keep the current values. Returning this when nothing changed lets callers
		/// detect a change by comparing references.
		/// </summary>
		private CaseState With(CaseInfo info = null, CaseManifestState manifest = null, ImmutableDictionary<RequestKey, ImmutableList<BundleState>> steps = null)
		{
			var newInfo = info ?? this.info;
			var newManifest = manifest ?? this.manifest;
			var newSteps = steps ?? this.steps;

			if (newInfo == this.info && newManifest == this.manifest && newSteps == this.steps)
			{
				return this;
			}

			return new CaseState(newInfo, newManifest, newSteps);
		}

		/// <summary>
		/// Yields the locations of documents that exist on disk and are not the initial request;
		/// ResetState deletes these.
		/// </summary>
		private IEnumerable<IStoreLeafLocation> GetExistingLeavesButInitialRequest()
		{
			foreach (var documentState in this.DocumentStates.Where(doc => !doc.IsInitialRequest && doc.Id.Location.Exists))
			{
				yield return documentState.Id.Location;
			}
		}

		private bool AnyReceiverInEarlierStepThan(CaseState other)
		{
			return this.ManifestState.Data.AnyReceiverInEarlierStepThan(other.ManifestState.Data);
		}

		private bool AnyReceiverIsCanceled()
		{
			return this.ManifestState.Data.IsCanceled();
		}

		private CaseState FixManifest()
		{
			return this.FixWaitingForManualCompletionRelease();
		}

		private CaseState FixWaitingForManualCompletionRelease()
		{
			var manifestState = this.ManifestState;
			var manifest = manifestState.Data;

			// Runs only when no receiver is already waiting for manual completion release. Each
			// GetResult response whose receiver still misses the completion release then marks
			// its receiver as waiting.
			if (!manifest.ReceiverManifests.Any(rm => rm.StepKind == ReceiverStepKind.WaitingForManualCompletionRelease))
			{
				// Lazy, so the initial request is loaded only when a matching GetResult response
				// exists, and then only once for the whole aggregation.
				var sendRequest = new Lazy<SendRequest>(() => this.GetInitialRequest(), false);

				var newManifest = this
					.Where(bundle => bundle.Id.RequestKind == RequestKind.GetResult)
					.Select(bundle => new
					{
						Response = bundle.LoadResponseNoThrow() as GetResultResponse,
						Bundle = bundle
					})
					.Where(a => a.Response != null && a.Response.SalaryResult.ReceiverStateKind == ReceiverStateKind.CompletionReleaseIsMissing)
					.Aggregate(manifest, (cmdata, a) =>
					{
						// The receiver is resolved from the response using the receiver instances
						// of the initial request, and each step passes the updated manifest data
						// to the next.
						var receiverId = a.Response.GetSpecificReceiverReferenceId(sendRequest.Value.GetReceiverInstances(), a.Bundle.LoadRequest);
						var receiverManifest = cmdata
							.GetReceiverManifest(receiverId)
							.SetStepKind(ReceiverStepKind.WaitingForManualCompletionRelease);

						return cmdata.SetReceiverManifest(receiverManifest);
					});

				return this.With(manifest: manifestState.SetData(newManifest));
			}

			return this;
		}

		/// <summary>
		/// steps holds the bundles per request key; bundles is the same set flattened and sorted
		/// for enumeration.
		/// </summary>
		private readonly CaseInfo							info;
		private readonly CaseManifestState					manifest;
		private readonly ImmutableDictionary<RequestKey, ImmutableList<BundleState>>	steps;

		private readonly IDocumentScheme preferredDocumentScheme;
		private readonly IEnumerable<BundleState> bundles;
	}
}
