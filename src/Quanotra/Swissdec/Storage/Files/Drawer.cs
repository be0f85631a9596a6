/*
 * Exposes one drawer of a FileStore, a group of cases backed by an immutable DrawerState, as an
 * IDrawer. Reads go straight to the state and wrap each CaseState in a cached Case. Changes build
 * a new DrawerState, pass it to FileStore.UpdateDrawer and return wrappers looked up in the new
 * store, leaving this drawer on its old state. Moves between drawers are handed to the store,
 * since they touch more than one drawer.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;

using Alririo.Collections.Immutable;
using Alririo.IO;
using Alririo.Linq;
using Alririo.Reactive;
using Alririo.Xml;

using Quanotra.Swissdec;
using Quanotra.Swissdec.Data;

using Newtonsoft.Json;

namespace Quanotra.Swissdec.Storage.Files
{
	public class Drawer : IDrawer
	{
		private readonly FileStore			store;
		private readonly DrawerState		state;

		/// <summary>
		/// Case wrappers keyed by case id, filled lazily and swapped atomically, so there is one
		/// wrapper per id for this drawer's lifetime.
		/// </summary>
		private ImmutableDictionary<CaseId, Case>		storeCases;

		internal Drawer(FileStore store, DrawerState state)
		{
			this.store						= store;
			this.state						= state;

			this.storeCases					= ImmutableDictionary.Create<CaseId, Case>();
		}


		// IStoreItem implementation

		public IStore						Store
		{
			get
			{
				return this.store;
			}
		}

		public DrawerId						Id
		{
			get
			{
				return this.state.Id;
			}
		}


		// IDrawer implementation

		public IDrawerScheme				Scheme
		{
			get
			{
				return this.state.Info.Scheme;
			}
		}

		public IEnumerable<IStoreCase>		Cases
		{
			get
			{
				return this.state.Select (s => this.GetCase (s));
			}
		}

		public IEnumerable<CaseId>			CaseIds
		{
			get
			{
				return this.state.Select (s => s.Id);
			}
		}

		/// <summary>
		/// Returns null for an id not present in this drawer's state, rather than throwing.
		/// </summary>
		public IStoreCase					GetCase(CaseId caseId)
		{
			var caseState					= this.state.GetCaseState (caseId);

			if (caseState != null)
			{
				return this.GetCase (caseState);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// The case is read from the new drawer so that it points at the updated store; this drawer
		/// does not contain it.
		/// </summary>
		public IStoreCase					CreateCase(CaseSettings caseSettings, SendRequest request)
		{
			CaseState						newCaseState;

			var newDrawerState				= this.state.CreateCaseState (caseSettings, request, out newCaseState);
			var newStore					= this.store.UpdateDrawer (newDrawerState);
			var newDrawer					= newStore.GetDrawer (newDrawerState);
				
			return newDrawer.GetCase (newCaseState);
		}

		public IStoreCase					CopyCase(IStoreCase storeCase, CancellationToken cancellationToken)
		{
			CaseState						newCaseState;

			var newDrawerState				= this.state.CopyCaseState (storeCase, cancellationToken, out newCaseState);
			var newStore					= this.store.UpdateDrawer (newDrawerState);
			var newDrawer					= newStore.GetDrawer (newDrawerState);

			return newDrawer.GetCase (newCaseState);
		}

		public IStoreCase					MoveCase(IStoreCase storeCase, DrawerKind drawerDestinationKind)
		{
			return this.Store.MoveCase(storeCase, drawerDestinationKind);
		}

		public IDrawer						MoveCases(IEnumerable<IStoreCase> storeCases, DrawerKind drawerDestinationKind)
		{
			// The store call yields a new store, and this drawer's id is looked up there to return
			// its updated version.
			return this.Store.MoveCases (storeCases, drawerDestinationKind).GetDrawer (this.Id);
		}

		public IDrawer						MoveTo(DrawerKind drawerDestinationKind)
		{
			return this.Store.MoveDrawer (this.Id.Kind, drawerDestinationKind);
		}

		public IEnumerator<IStoreCase>		GetEnumerator()
		{
			return this.Cases.GetEnumerator ();
		}

		System.Collections.IEnumerator		System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator ();
		}

		public override string				ToString()
		{
			return string.Format ("{0}[{1}][V{2}]", this.GetType ().Name, this.Id, this.Store.Generation);
		}


		/// <summary>
		/// Keyed by id only, so a later call with a different CaseState for an id already cached
		/// returns the earlier Case; pass states taken from this drawer's own state.
		/// </summary>
		internal Case						GetCase(CaseState caseState)
		{
			return ImmutableInterlocked.GetOrAdd (ref this.storeCases, caseState.Id, _ => new Case (this, caseState));
		}
			
		/// <summary>
		/// AddCaseState uses ImmutableDictionary.Add, which throws ArgumentException when the id is
		/// already present with a different state.
		/// </summary>
		internal Drawer						AddCase(CaseState caseState)
		{
			var newState					= this.state.AddCaseState (caseState);
			var newStore					= this.store.UpdateDrawer (newState);
			var newDrawer					= newStore.GetDrawer (newState);

			return newDrawer;
		}

		internal FileStore					UpdateCase(CaseState caseState, out DrawerState newDrawerState)
		{
			newDrawerState					= this.state.UpdateCaseState (caseState);

			var newStore					= this.store.UpdateDrawer (newDrawerState);

			return newStore;
		}

		private Drawer						With(DrawerState drawerState = null)
		{
			if ((drawerState ?? this.state) == this.state)
			{
				return this;
			}
			else
			{
				return new Drawer (this.store, drawerState);
			}
		}
	}
}
