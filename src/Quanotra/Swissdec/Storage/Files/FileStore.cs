/*
 * Presents a store on disk as an immutable value. Each change to drawers, cases or schemes builds
 * a new StoreState and wraps it in a new FileStore, and the original instance is left as it was. A
 * public method calls a StoreState operation and passes the result through With, which carries the
 * generation counter over and returns the same instance when the state did not change. Drawer
 * objects are created on demand and cached per FileStore by drawer kind, so every new instance
 * starts with an empty cache. Load and Create both finish with EnsureCaseLinksInitialized, and
 * callers must go on with the store each call returns.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Threading;
using Alririo.Linq;
using Alririo.Diagnostics;

namespace Quanotra.Swissdec.Storage.Files
{
	/// <summary>
	/// Only two things change after construction: the generation counter and the drawer cache.
	/// </summary>
	public class FileStore : IStore
	{
		/// <summary>
		/// The cache starts empty; GetDrawer(DrawerState) fills it on demand.
		/// </summary>
		internal FileStore(int version, StoreState state)
		{
			this.version = version;
			this.state = state;
			this.drawers = ImmutableDictionary.Create<DrawerKind, Drawer>();
		}
		

		public static IStore Load(IStoreNodeLocation storeLocation, CaseSettings defaultCaseSettings, CancellationToken cancellationToken = default)
		{
			return FileStore.Load(new StoreId(storeLocation), defaultCaseSettings, cancellationToken);
		}
		public static IStore Load(StoreId storeId, CaseSettings defaultCaseSettings, CancellationToken cancellationToken)
		{
			try
			{
				TraceMT.WriteLine(">>>> FileStore.Load");

				// StoreState.Load returns null when the store location does not exist, so this
				// method returns null and creates nothing; only Create makes the folder.
				var state = StoreState.Load(storeId, defaultCaseSettings, cancellationToken);

				if (state == null)
				{
					return null;
				}

				// A store that has just been loaded always starts at generation 0.
				return new FileStore(version: 0, state: state).EnsureCaseLinksInitialized();
			}
			finally
			{
				// This closing trace line runs on every exit, including the null return and a
				// thrown exception.
				TraceMT.WriteLine("<<<< FileStore.Load");
			}
		}

		public static IStore Create(IStoreNodeLocation storeLocation, CaseSettings defaultCaseSettings, CancellationToken cancellationToken = default)
		{
			return FileStore.Create(new StoreId(storeLocation), defaultCaseSettings, cancellationToken);
		}
		public static IStore Create(StoreId storeId, CaseSettings defaultCaseSettings, CancellationToken cancellationToken)
		{
			// StoreState.Create reuses a store that already exists at that location, so calling
			// Create on an existing store gives the same result as loading it at generation 0.
			return new FileStore(version: 0, state: StoreState.Create(storeId, defaultCaseSettings, cancellationToken)).EnsureCaseLinksInitialized();
		}

		public int Generation
		{
			get
			{
				// Changes only through IncrementVersion; With copies the current value into each
				// derived store.
				return this.version;
			}
		}

		public StoreId Id
		{
			get
			{
				return this.state.Id;
			}
		}

		public IDrawerScheme PreferredDrawerScheme
		{
			get
			{
				return this.state.PreferredDrawerScheme;
			}
		}

		public IEnumerable<IDrawer> Drawers
		{
			// Drawers come out ordered by kind, because StoreState enumerates its drawer states
			// sorted by kind; each one goes through the per-instance drawer cache.
			get { return this.state.Select(s => this.GetDrawer(s)); }
		}

		public IEnumerable<DrawerId> DrawerIds
		{
			get { return this.state.Select(s => s.Id); }
		}

		public IEnumerable<DrawerKind> DrawerKinds
		{
			get { return this.state.Select(s => s.Id.Kind); }
		}

		public IStore Store
		{
			get { return this; }
		}

		public DrawerId GetDrawerId(DrawerKind drawerKind)
		{
			// Returns null when this store has no drawer of that kind.
			var state = this.state.GetDrawerState(drawerKind);
			if (state != null)
			{
				return state.Id;
			}
			return null;
		}

		public IDrawer GetDrawer(DrawerId id)
		{
			// Only the kind is used; this method does not compare the id's store part.
			return this.GetDrawer(id.Kind);
		}
		public IDrawer GetDrawer(DrawerKind drawerKind)
		{
			var state = this.state.GetDrawerState(drawerKind);
			if (state != null)
			{
				return this.GetDrawer(state);
			}
			return null;
		}

	    /// <summary>
	    /// Returns the existing drawer when this kind is present; otherwise it returns a drawer
	    /// taken from a new store that holds the new drawer state, and the receiver is not
	    /// modified.
	    /// </summary>
	    public IDrawer AddDrawer(DrawerKind drawerKind, IDrawerScheme drawerScheme = null)
		{
			// Saved before the fallback so that only a scheme passed by the caller is checked
			// against an existing drawer below.
			var requestedScheme = drawerScheme;
			drawerScheme = drawerScheme ?? this.state.PreferredDrawerScheme;

			var drawerState = this.state.GetDrawerState(drawerKind);
			if (drawerState == null)
			{
				drawerState = DrawerState.Create(this.Id, drawerKind, drawerScheme);
				// The drawer is taken from the new store returned by AddDrawer, so it belongs to
				// the state that contains it.
				return this.AddDrawer(drawerState).GetDrawer(drawerState);
			}


			// Ensure that the drawer uses the scheme specified
			if (requestedScheme != null && drawerScheme != drawerState.Info.Scheme)
			{
				throw new InvalidOperationException("Drawer scheme mismatch");
			}
			return this.GetDrawer(drawerState);
		}

		public IDrawer MoveDrawer(DrawerKind sourceDrawerKind, DrawerKind destinationDrawerKind)
		{
			var oldSourceState = this.state.GetDrawerState(sourceDrawerKind);
			if (oldSourceState != null)
			{
				// This can be a new state that is not yet in the store; the SetItems call inside
				// MoveDrawerState adds it. It reuses the source drawer's scheme.
				var oldDestinationState = this.EnsureDrawerState(destinationDrawerKind, oldSourceState.Info.Scheme);

				DrawerState newSourceState;
				DrawerState newDestinationState;
				var newStore = this.state.MoveDrawerState(oldSourceState, oldDestinationState, out newSourceState, out newDestinationState);

				// Returns null when there is no source drawer; otherwise returns the destination
				// drawer as seen from the new store.
				return this.With(state: newStore).GetDrawer(newDestinationState);
			}
			return null;
		}

		/// <summary>
		/// storeCase must be a Case of this file store, because its State is read through a cast. A
		/// missing destination drawer is created with the preferred scheme. The result is the moved
		/// case as seen from the new store.
		/// </summary>
		public IStoreCase MoveCase(IStoreCase storeCase, DrawerKind destinationDrawerKind)
		{
			var destinationDrawerState = this.EnsureDrawerState(destinationDrawerKind);

			DrawerState newSourceDrawerState;
			DrawerState newDestinationDrawerState;
			CaseState newCaseState;

			var newState = this.state.MoveCaseState((storeCase as Case).State, destinationDrawerState, out newSourceDrawerState, out newDestinationDrawerState, out newCaseState);

			return this.With(state: newState)
					.GetDrawer(newDestinationDrawerState)
					.GetCase(newCaseState);
		}

		public IStore MoveCases(IEnumerable<IStoreCase> storeCases, DrawerKind destinationDrawerKind)
		{
			var destinationDrawerState = this.EnsureDrawerState(destinationDrawerKind);
			// Cast throws InvalidCastException while enumerating if an item is not a Case;
			// MoveCaseStates skips cases that are already in the destination drawer.
			var newState = this.state.MoveCaseStates(storeCases.Cast<Case>().Select(c => c.State), destinationDrawerState);

			return this.With(state: newState);
		}

		public IStore DeleteCase(IStoreCase storeCase)
		{
			// StoreState drops the case's drawer entirely when the deletion leaves it empty.
			var newState = this.state.DeleteCaseState(storeCase);
			return this.With(state: newState);
		}

		public StoreMergeInfo Merge(IStore other, bool deleteSourceFolder, IEnumerable<CaseId> except, CancellationToken cancellationToken)
		{
			//
			// Compute which cases are specific to the other store and which are in both stores
			// 
			var caseIdsA = this.CaseIds().Except(except).ToArray();
			// Example: this store holds cases 1, 2 and 3, except is {3} and the other store holds
			// 2, 3 and 4; caseIdsA is then {1, 2}, commonCaseIds is {2} and missingCaseIds is {3,
			// 4}, so cases 3 and 4 are copied and case 2 is merged.
			var caseIdsB = other.CaseIds().ToArray();

			var commonCaseIds = caseIdsA.Intersect(caseIdsB).ToArray();

			var missingCaseIds = caseIdsB.Except(commonCaseIds).ToArray();


			// Each copy or merge returns a case bound to a newer store; newStoreA follows that
			// case so the next step builds on every earlier change.
			IStore newStoreA = this;
			
			// 
			// Copy cases specific to the other store
			// 
			var copiedStoreCasesA = new List<IStoreCase>();
			foreach (var caseIdB in missingCaseIds)
			{
				var originalCaseB = other.GetCase(caseIdB);
				// Reuses the drawer of the same kind, or creates it when missing.
				var drawerIdA = newStoreA.AddDrawer(caseIdB.DrawerId.Kind);

				var newCaseA = drawerIdA.CopyCase(originalCaseB, cancellationToken);

				newStoreA = newCaseA.Store;
				copiedStoreCasesA.Add(newCaseA);
			}

			//
			// Merge manifests of cases common to both stores; if the merge fails, copy the other case
			// 
			var mergedStoreCasesA = new List<IStoreCase>();

			foreach (var commonCaseIdA in commonCaseIds)
			{
				// Picks the other store's own id instance that equals the common id; Single throws
				// if the other store lists that id more than once.
				var commonCaseIdB = caseIdsB.Where(id => id.Equals(commonCaseIdA)).Single();

				var storeCaseB = other.GetCase(commonCaseIdB);

				IStoreCase copiedStoreCaseA;
				// When the merge throws any exception, the other case is copied instead as a new
				// case into a drawer of the same kind.
				try
				{
					var storeCaseA = newStoreA.GetCase(commonCaseIdA);
					copiedStoreCaseA = storeCaseA.Merge(storeCaseB, cancellationToken);
				}
				catch (Exception)
				{
					copiedStoreCaseA = newStoreA.AddDrawer(commonCaseIdA.DrawerId.Kind).CopyCase(storeCaseB, cancellationToken);
				}
				newStoreA = copiedStoreCaseA.Store;
				
				mergedStoreCasesA.Add(copiedStoreCaseA);
			}

			if (deleteSourceFolder)
			{
				// Runs only after every case has been copied or merged; the store returned by
				// Delete is not used.
				other.Delete();
			}

			return new StoreMergeInfo(store: newStoreA, newCases: copiedStoreCasesA, updatedCases: mergedStoreCasesA);
		}

		/// <summary>
		/// Move the cases for which the stowing drawer kind doesn't match the current drawer kind.
		/// </summary>
		/// <returns>The updated store; <paramref name="caseMoves"/> receives the moves performed.</returns>
		public IStore Stow(out IEnumerable<CaseMoveInfo> caseMoves)
		{
			// Stays null until the first move, so no list is allocated when nothing needs to move.
			List<CaseMoveInfo> caseMoveList = null;
			IStore newStoreA = this;

			// OrderByDescending buffers the whole sequence before the first ForEach action runs,
			// so each GetCase call and drawer-kind check uses the original store. The moves then
			// run in descending order of target drawer kind.
			this.CaseIds()
				.Select(caseId =>
				{
					var storeCase = newStoreA.GetCase(caseId);

					var currentDrawerKind = storeCase.CurrentDrawerKind();
					var stowingDrawerKind = storeCase.StowingDrawerKind();

					if (currentDrawerKind != stowingDrawerKind)
					{
						return new { Case = storeCase, TargetDrawer = stowingDrawerKind };
					}
					else
					{
						return null;
					}
				})
				.NonNull()
				.OrderByDescending(a => a.TargetDrawer)
				.ForEach(a =>
				{
					if (caseMoveList == null)
					{
						caseMoveList = new List<CaseMoveInfo>(1);
					}

					// Each move runs on the store produced by the previous move.
					var newCase = newStoreA.MoveCase(a.Case, a.TargetDrawer);
					newStoreA = newCase.Store;
					
					// Records the case id before and after the move, because a case id includes
					// its drawer and so changes when the case moves.
					caseMoveList.Add(new CaseMoveInfo(a.Case.Id, newCase.Id));
				});

			caseMoves = caseMoveList == null
						? Enumerable.Empty<CaseMoveInfo>()
						: caseMoveList.AsEnumerable<CaseMoveInfo>();

			return newStoreA;
		}

		public IStore Delete()
		{
			try
			{
				// IO and access errors are only traced, and Nil is returned in every case.
				this.Id.Location.Delete();
			}
			catch (Exception e) when (e is System.IO.IOException || e is UnauthorizedAccessException)
			{
				TraceMT.WriteLine(e.ToString());
			}

			return Swissdec.Storage.Store.Nil;
		}

		public IStore Clean()
		{
			var id = this.state.Info.Id;
			// Location.Clean gives a location that is threaded back through a new id, info and
			// state; With keeps the version.
			var cleanLocation = id.Location.Clean();

			var cleanId = id.With(location: cleanLocation);
			var cleanInfo = this.state.Info.With(id: cleanId);

			var cleanState = this.state.With(info: cleanInfo);

			var newStore = this.With(state: cleanState);

			return newStore;
		}

		public IStore IncrementVersion()
		{
			// Unlike the other operations, this changes the instance itself, atomically, and
			// returns it; stores derived earlier keep the value they copied.
			Interlocked.Increment(ref this.version);

			return this;
		}

		public IStore ChangeSchemes(IDrawerScheme drawerScheme = null, ICaseScheme caseScheme = null, ICaseManifestScheme manifestScheme = null, IDocumentScheme documentScheme = null)
		{
			// Each scheme that is not passed is replaced by its default before switching, so this
			// resets all four scheme kinds; use a single Change method to change only one of them.
			drawerScheme = drawerScheme ?? DrawerScheme.Default;
			caseScheme = caseScheme ?? CaseScheme.Default;
			manifestScheme = manifestScheme ?? CaseManifestScheme.Default;
			documentScheme = documentScheme ?? DocumentScheme.Default;

			// The four switches run one after another, each on the state the previous switch
			// returned.
			var newState = this.state.Accept(new DrawerSchemeSwitch(drawerScheme))
										.Accept(new CaseSchemeSwitch(caseScheme))
										.Accept(new CaseManifestSchemeSwitch(manifestScheme))
										.Accept(new DocumentSchemeSwitch(documentScheme));

			return this.With(state: newState);
		}

		public IStore ChangeDrawerScheme(IDrawerScheme scheme = null)
		{
			var visitor = new DrawerSchemeSwitch(scheme ?? DrawerScheme.Default);

			var newState = this.state.Accept(visitor);

			return this.With(state: newState);
		}

		public IStore ChangeCaseScheme(ICaseScheme scheme = null)
		{
			var visitor = new CaseSchemeSwitch(scheme ?? CaseScheme.Default);

			var newState = this.state.Accept(visitor);

			return this.With(state: newState);
		}

		public IStore ChangeCaseManifestScheme(ICaseManifestScheme scheme = null)
		{
			var visitor = new CaseManifestSchemeSwitch(scheme ?? CaseManifestScheme.Default);

			var newState = this.state.Accept(visitor);

			return this.With(state: newState);
		}

		public IStore ChangeDocumentScheme(IDocumentScheme scheme = null)
		{
			var visitor = new DocumentSchemeSwitch(scheme ?? DocumentScheme.Default);

			var newState = this.state.Accept(visitor);

			return this.With(state: newState);
		}

		public IEnumerator<IDrawer> GetEnumerator()
		{
			return this.Drawers.GetEnumerator();
		}

		public override string ToString()
		{
			// Count enumerates the whole sequence returned by Cases() each time ToString is
			// called.
			return string.Format("{0}[{1}][g{2}]({3})", this.GetType().Name, this.Id, this.Generation, this.Cases().Count());
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		internal StoreState State
		{
			get
			{
				return this.state;
			}
		}

		internal Drawer GetDrawer(DrawerState drawerState)
		{
			// Holds one Drawer per kind for this instance. When the kind is already cached, the
			// cached Drawer is returned and drawerState is ignored. GetOrAdd updates the field
			// atomically, so concurrent callers share one Drawer.
			return ImmutableInterlocked.GetOrAdd(ref this.drawers, drawerState.Id.Kind,
										_ => new Drawer(this, drawerState));
		}

		internal FileStore AddDrawer(DrawerState drawerState)
		{
			// ImmutableDictionary.Add throws when that kind already holds a different state;
			// UpdateDrawer replaces it instead.
			var newState = this.state.AddDrawerState(drawerState);
			return this.With(state: newState);
		}

		internal FileStore UpdateDrawer(DrawerState drawerState)
		{
			var newState = this.state.UpdateDrawerState(drawerState);
			return this.With(state: newState);
		}

		/// <summary>
		/// Returns this when the state is the same reference, which keeps the instance and its
		/// drawer cache. Otherwise the new instance copies the current version and starts with an
		/// empty cache.
		/// </summary>
		private FileStore With(StoreState state = null)
		{
			var newState = state ?? this.state;

			if (newState == this.state)
			{
				return this;
			}

			return new FileStore(this.version, newState);
		}
		
		/// <summary>
		/// Returns the existing state of that kind, or a new state with the given or preferred
		/// scheme that is not added here; the move methods add it when they write the destination
		/// back.
		/// </summary>
		private DrawerState EnsureDrawerState(DrawerKind drawerKind, IDrawerScheme drawerScheme = null)
		{
			drawerScheme = drawerScheme ?? this.PreferredDrawerScheme;

			var drawerState = this.state.GetDrawerState(drawerKind);
			if (drawerState == null)
			{
				drawerState = DrawerState.Create(this.Id, drawerKind, drawerScheme);
			}
			return drawerState;
		}


		/// <summary>
		/// Not readonly, so that Interlocked can update it.
		/// </summary>
		private int version;
		private readonly StoreState state;
		/// <summary>
		/// Not readonly, because ImmutableInterlocked replaces it.
		/// </summary>
		private ImmutableDictionary<DrawerKind, Drawer> drawers;
	}
}
