/*
 * Presents one stored case, a folder-backed CaseState held by a Drawer, as a view whose queries
 * over bundles, messages and documents are answered from that state. The state never changes
 * inside a Case. Every edit (AddDocument, RemoveBundle, Reset, Merge, manifest updates) builds a
 * new CaseState and passes it to the owning Drawer's UpdateCase, which yields a new FileStore and
 * DrawerState. The edit then walks back down that new store to the matching Case, so callers must
 * continue with the returned object; the Case they called stays on the old state. Bundle wrappers
 * are created on demand and cached per bundle id for the life of this Case.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Linq.Expressions;

using Alririo.Collections.Immutable;
using Alririo.Reactive;

using Quanotra.Swissdec;
using Quanotra.Swissdec.Data;

using Newtonsoft.Json;

namespace Quanotra.Swissdec.Storage.Files
{
	public class Case : IStoreCase, IEquatable<Case>
	{
		private readonly Drawer										drawer;
		private readonly CaseState									state;

		/// <summary>
		/// Built on the first read of Manifest from the state's manifest part, so a Case that never
		/// reads its manifest builds none.
		/// </summary>
		private readonly Lazy<CaseManifest>							manifest;
		/// <summary>
		/// Cache of Bundle wrappers keyed by BundleId, swapped atomically through
		/// ImmutableInterlocked so concurrent readers share one wrapper per id.
		/// </summary>
		private ImmutableDictionary<BundleId, Bundle>				bundles;

		internal Case(Drawer drawer, CaseState state)
		{
			this.drawer					= drawer;
			this.state					= state;
			this.manifest				= new Lazy<CaseManifest> (() => new CaseManifest (this, this.state.ManifestState));
			this.bundles				= ImmutableDictionary.Create<BundleId, Bundle> ();
		}

		internal CaseState						State
		{
			get
			{
				return this.state;
			}
		}


		// IStoreItem

		public IStore							Store
		{
			get
			{
				return this.Drawer.Store;
			}
		}


		// IStoreCase

		public IDrawer							Drawer
		{
			get
			{
				return this.drawer;
			}
		}

		public CaseId							Id
		{
			get
			{
				return this.state.Id;
			}
		}

		public ICaseScheme						Scheme
		{
			get
			{
				return this.state.Info.Scheme;
			}
		}

		public IDocumentScheme					PreferredDocumentScheme
		{
			get
			{
				return this.state.PreferredDocumentScheme;
			}
		}


		public ICaseManifest					Manifest
		{
			get
			{
				return this.manifest.Value;
			}
		}

		public IEnumerable<IStoreBundle>     Bundles
		{
			get
			{
				// Evaluated lazily: each enumeration walks the state's bundle states in the
				// state's own order and reuses cached wrappers.
				return this.state.Select (s => this.GetBundle (s));
			}
		}

		public IEnumerable<BundleId>		BundleIds
		{
			get
			{
				return this.state.Select (s => s.Id);
			}
		}

		public IEnumerable<IStoreBundle> GetLatestBundles(RequestKind requestKind, StoreReceiverId specificReceiverId = null)
		{
			var latestBundles				= this.state
				.GetLatestBundleStates (requestKind, specificReceiverId)
				.Select (s => this.GetBundle (s));

			return latestBundles;
		}

		public IEnumerable<IStoreBundle> GetBundles(RequestKind requestKind, StoreReceiverId specificReceiverId = null, int? requestIndex = default (int?))
		{
			var bundleStates				= this.state.GetBundleStates (requestKind, specificReceiverId, requestIndex);

			return bundleStates
				.Select (s => this.GetBundle (s));
		}

		/// <summary>
		/// Of all bundles matching the filter, the last in the state's order is returned, or null
		/// when none match.
		/// </summary>
		public IStoreBundle GetBundle(RequestKind requestKind, StoreReceiverId specificReceiverId = null, int? requestIndex = default (int?))
		{
			return this.GetBundles (requestKind, specificReceiverId, requestIndex).LastOrDefault ();
		}

		/// <summary>
		/// Resolves through the kind, receiver and index carried in the id rather than by a direct
		/// id lookup, so the result is the last bundle matching those three parts.
		/// </summary>
		public IStoreBundle GetBundle(BundleId bundleId)
		{
			return this.GetBundle (bundleId.RequestKind, bundleId.SpecificReceiverId, bundleId.Index);
		}

		public IEnumerable<BundleId>		GetLatestBundleIds(RequestKind requestKind, StoreReceiverId specificReceiverId = null)
		{
			var latestBundles				= this.state
				.GetLatestBundleStates (requestKind, specificReceiverId)
				.Select (s => s.Id);

			return latestBundles;
		}

		public IEnumerable<BundleId>		GetBundleIds(RequestKind requestKind, StoreReceiverId specificReceiverId = null, int? requestIndex = default (int?))
		{
			var bundles = this.state
				.GetBundleStates (requestKind, specificReceiverId, requestIndex)
				.Select (s => s.Id);

			return bundles;
		}
		/// <summary>
		/// SingleOrDefault gives the default value for no match and throws
		/// InvalidOperationException when the filter matches more than one bundle, whereas
		/// GetBundle takes the last one.
		/// </summary>
		public BundleId						GetBundleId(RequestKind requestKind, StoreReceiverId specificReceiverId = null, int? requestIndex = default (int?))
		{
			var bundles = this.GetBundleIds (requestKind, specificReceiverId, requestIndex).SingleOrDefault ();

			return bundles;
		}

		/// <summary>
		/// The initial request comes from the first bundle in enumeration order; the result is null
		/// if that bundle's request is not a SendRequest, and also for a case without bundles.
		/// </summary>
		public SendRequest					LoadInitialRequest()
		{
			var bundle						= this.FirstOrDefault ();

			if (bundle != null)
			{
				return bundle.LoadRequest () as SendRequest;
			}
			else
			{
				return null;
			}
		}

		public ServiceResponse				LoadInitialResponse()
		{
			var bundle						= this.FirstOrDefault ();

			if (bundle != null)
			{
				return bundle.LoadResponse ();
			}
			else
			{
				return null;
			}
		}

		public IDocument GetDocument(RequestKind requestKind, MessageKind messageKind, DocumentKind documentKind, StoreReceiverId specificReceiverId = null, int? requestIndex = default(int?))
		{
			var document = this.GetBundle (requestKind, specificReceiverId, requestIndex).GetMessage (messageKind).GetDocument (documentKind);

			return document;
		}

		public IDocument GetDocument(DocumentId documentId)
		{
			var document = this.GetBundle (documentId.BundleId).GetMessage (documentId.MessageId).GetDocument (documentId);

			return document;
		}

		/// <summary>
		/// The new objects must be read from newStore downward, because this Case, its drawer and
		/// its store keep the old state; the Document returned wraps the freshly produced
		/// DocumentState.
		/// </summary>
		public IDocument                 AddDocument(RequestKind requestKind, MessageKind messageKind, DocumentKind documentKind, StoreReceiverId specificReceiverId = null, int? requestIndex = default(int?), bool force = false)
		{
			DocumentState	newDocumentState;
			MessageState	newMessageState;
			BundleState		newBundleState;

			var newCaseState				= this.state.AddDocumentState (out newBundleState, out newMessageState, out newDocumentState, requestKind, messageKind, documentKind, specificReceiverId, requestIndex, force);
			var newStore					= this.drawer.UpdateCase (newCaseState, out var newDrawerState);
			var newDrawer					= newStore.GetDrawer (newDrawerState);
			var newCase						= newDrawer.GetCase (newCaseState);
			var newBundle					= newCase.GetBundle (newBundleState);
			var newMessage					= newBundle.GetMessage (newMessageState);
			var newDocument					= newMessage.GetDocument (newDocumentState);

			return newDocument;
		}


		/// <summary>
		/// Delegates to the store, since a move touches two drawers; continue with the returned
		/// case.
		/// </summary>
		public IStoreCase                   MoveTo(DrawerKind destinationDrawerKind)
		{
			return this.Store.MoveCase (this, destinationDrawerKind);
		}

		/// <summary>
		/// The state reports through removedDocumentIds which documents went with the bundle; the
		/// returned case is the one read from the updated store.
		/// </summary>
		public IStoreCase					RemoveBundle(BundleId bundleId, out IEnumerable<DocumentId> removedDocumentIds)
		{
			var newState					= this.state.RemoveBundleState (bundleId, out removedDocumentIds);
			var newStore					= this.drawer.UpdateCase (newState, out var newDrawerState);
			var newCase						= newStore.GetDrawer (newDrawerState).GetCase (newState);

			return newCase;
		}

		public IStoreCase					Reset()
		{
			var newState					= this.state.ResetState ();
			var newStore					= this.drawer.UpdateCase (newState, out var newDrawerState);
			var newCase						= newStore.GetDrawer (newDrawerState).GetCase (newState);

			return newCase;
		}

		/// <summary>
		/// other must be a Case of this file store; for any other IStoreCase the cast yields null
		/// and reading State throws.
		/// </summary>
		public IStoreCase					Merge(IStoreCase other, System.Threading.CancellationToken cancellationToken)
		{
			var newState					= this.state.MergeState ((other as Case).State, cancellationToken);
			var newStore					= this.drawer.UpdateCase (newState, out var newDrawerState);
			var newCase						= newStore.GetDrawer (newDrawerState).GetCase (newState);

			return newCase;
		}

		public override int					GetHashCode()
		{
			return this.Id.GetHashCode ();
		}

		/// <summary>
		/// Identity is the case id only, matching GetHashCode, so two Case objects over different
		/// states of the same case compare equal.
		/// </summary>
		public bool							Equals(Case other)
		{
			var otherStoreCase				= other as IStoreCase;

			return otherStoreCase != null
				&& this.Id == otherStoreCase.Id;
		}

		/// <summary>
		/// For example, id A in a store at generation 3 prints as Case[A][V3].
		/// </summary>
		public override string				ToString()
		{
			return string.Format ("{0}[{1}][V{2}]", this.GetType ().Name, this.Id, this.Store.Generation);
		}

		public System.Collections.Generic.IEnumerator<IStoreBundle> GetEnumerator()
		{
			return this.Bundles.GetEnumerator ();
		}

		System.Collections.IEnumerator		System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator ();
		}



		/// <summary>
		/// GetOrAdd keeps the first wrapper stored for an id; under contention the factory may run
		/// more than once, but only one result is kept and returned to all callers.
		/// </summary>
		private Bundle						GetBundle(BundleState step)
		{
			return ImmutableInterlocked.GetOrAdd (ref this.bundles, step.Id, _ => new Bundle (this, step));
		}

		/// <summary>
		/// Only computes and publishes the new state; the caller receives the new store plus the
		/// new case and drawer states and must look up fresh wrappers from them.
		/// </summary>
		internal FileStore					UpdateManifest(CaseManifestState manifestState, out CaseState newCaseState, out DrawerState newDrawerState)
		{
			newCaseState					= this.state.UpdateManifestState (manifestState);

			return this.drawer.UpdateCase (newCaseState, out newDrawerState);
		}

		/// <summary>
		/// A null argument means the current state; when the states compare equal with ==, this
		/// instance is returned rather than a copy with an empty bundle cache.
		/// </summary>
		private Case							With(CaseState state = null)
		{
			if ((state ?? this.state) == this.state)
			{
				return this;
			}
			else
			{
				return new Case (this.drawer, state);
			}
		}
	}
}
