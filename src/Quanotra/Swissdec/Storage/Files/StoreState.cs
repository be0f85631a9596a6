/*
 * Holds an immutable snapshot of one store: its info and its drawer states keyed by drawer kind,
 * enumerated in kind order. Every operation returns a new StoreState through With, which returns
 * the same instance when nothing changed, and the constructor recomputes the preferred drawer
 * scheme for each snapshot. Case and drawer moves run one CaseMover over the source drawers and
 * then the destination, and write the changed drawers back with SetItems. Accept walks a
 * StateVisitor over the info and each drawer, and copies the dictionary only once a drawer
 * actually changes.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Threading;
using Alririo.Collections.Immutable;
using Alririo.Linq;
using Alririo.Diagnostics;

namespace Quanotra.Swissdec.Storage.Files
{
	internal class StoreState : IEnumerable<DrawerState>
	{
		public static StoreState Load(StoreId storeId, CaseSettings defaultCaseSettings, CancellationToken cancellationToken)
		{
			// Returns null when the location does not exist; FileStore.Load passes that null on to
			// its caller.
			if (!storeId.Location.Exists)
			{
				return null;
			}

			return StoreState.LoadExisting(storeId, defaultCaseSettings, cancellationToken);
		}

		public static StoreState Create(StoreId storeId, CaseSettings defaultCaseSettings, CancellationToken cancellationToken)
		{
			// A store that already exists at the location is loaded as it is; otherwise the
			// location is created and the store starts with no drawers.
			var state = StoreState.Load(storeId, defaultCaseSettings, cancellationToken);
			if (state == null)
			{
				// EnsureExists returns the location to use, so the id is rebuilt from it.
				storeId = storeId.With(storeId.Location.EnsureExists());
				state = new StoreState(new StoreInfo(storeId), ImmutableDictionary.Create<DrawerKind, DrawerState>());
			}
			return state;
		}

		public StoreState(StoreInfo info, ImmutableDictionary<DrawerKind, DrawerState> drawerStates)
		{
			this.info = info;
			// A null dictionary counts as empty.
			this.drawerStates = drawerStates ?? ImmutableDictionary.Create<DrawerKind, DrawerState>();
			// Picks the scheme used by the most drawers; with no
			// drawers it falls back to DrawerScheme.Default. Ties go to the first group in drawer
			// kind order.
			this.preferredDrawerScheme = this.GroupBy(drawer => drawer.Info.Scheme)
											.OrderByDescending(schemeGroup => schemeGroup.Count())
											.Select(schemeGroup => schemeGroup.Key)
											.FirstOrDefault()
											?? DrawerScheme.Default;
		}
		
		public StoreId Id
		{
			get { return this.info.Id; }
		}

		public StoreInfo Info
		{
			get { return this.info; }
		}
		
		public IDrawerScheme PreferredDrawerScheme
		{
			get { return this.preferredDrawerScheme; }
		}

		public DrawerState GetDrawerState(DrawerId drawerId)
		{
			// A drawer id that belongs to another store yields null, as does a missing kind.
			if (drawerId.StoreId != this.Id)
			{
				return null;
			}
			
			return this.GetDrawerState(drawerId.Kind);
		}

		public DrawerState GetDrawerState(DrawerKind drawerKind)
		{
			DrawerState state;
			// TryGetValue leaves state null when the kind is absent.
			this.drawerStates.TryGetValue(drawerKind, out state);
			return state;
		}

		public StoreState AddDrawerState(DrawerState drawer)
		{
			// ImmutableDictionary.Add throws ArgumentException when this kind already maps to a
			// different state; UpdateDrawerState replaces the entry instead.
			return this.With(drawerStates: this.drawerStates.Add(drawer.Id.Kind, drawer));
		}

		public StoreState UpdateDrawerState(DrawerState drawer)
		{
			return this.With(drawerStates: this.drawerStates.SetOrAdd(drawer.Id.Kind, drawer));
		}

		public StoreState MoveDrawerState(DrawerState sourceDrawer, DrawerState destinationDrawer, out DrawerState newSourceDrawer, out DrawerState newDestinationDrawer)
		{
			// One CaseMover instance visits the source first and the destination second, so
			// whatever it keeps from the first visit is available in the second.
			var caseMover = new CaseMover(destinationDrawer);
			newSourceDrawer = sourceDrawer.Accept(caseMover);
			newDestinationDrawer = destinationDrawer.Accept(caseMover);

			// SetItems adds the destination when it was newly created and replaces both entries
			// otherwise.
			return this.With(drawerStates: this.drawerStates.SetItems(ToStateItems(new[] { newSourceDrawer }.EndWith(newDestinationDrawer))));
		}

		public StoreState MoveCaseStates(IEnumerable<CaseState> storeCases, DrawerState destinationDrawer)
		{
			// Cases that are already in the destination drawer are dropped. The rest are grouped
			// by source drawer, so each source drawer state is visited once with only its own
			// cases.
			var srcDrawers = storeCases.Where(c => c.Id.DrawerId != destinationDrawer.Id)
										.GroupBy(c => c.Id.DrawerId)
										.Select(drawerGroup => new { DrawerId = drawerGroup.Key, Cases = drawerGroup.Select(x => x) });

			var caseMover = new CaseMover(destinationDrawer);

			var list = new List<DrawerState>();

			foreach (var enumGroup in srcDrawers)
			{
				var newSourceDrawer = this.GetDrawerState(enumGroup.DrawerId).Accept(caseMover, enumGroup.Cases);

				list.Add(newSourceDrawer);
			}

			// The destination is visited after all source drawers, using the same mover.
			var newDestinationDrawer = destinationDrawer.Accept(caseMover);

			return this.With(drawerStates: this.drawerStates.SetItems(ToStateItems(list.Concat(new[] { newDestinationDrawer }))));
		}

		public StoreState MoveCaseState(CaseState caseState, DrawerState destinationDrawer, out DrawerState newSourceDrawer, out DrawerState newDestinationDrawer, out CaseState newCaseState)
		{
			var caseMover = new CaseMover(destinationDrawer);

			var srcDrawer = this.GetDrawerState(caseState.Id.DrawerId);

			newSourceDrawer = srcDrawer.Accept(caseMover, new[] { caseState });
			newDestinationDrawer = destinationDrawer.Accept(caseMover);

			// Single throws unless the mover produced exactly one new case state for the single
			// case passed in.
			newCaseState = caseMover.NewCaseStates.Single();

			return this.With(drawerStates: this.drawerStates.SetItems(ToStateItems(new[] { newSourceDrawer }.EndWith(newDestinationDrawer))));
		}

		public StoreState DeleteCaseState(IStoreCase storeCase)
		{
			var newDrawerState = this.GetDrawerState(storeCase.Id.DrawerId)
										.DeleteCaseState(storeCase);

			// A drawer that the deletion leaves empty is removed from the store instead of being
			// kept.
			if (newDrawerState.IsEmpty())
			{
				return this.With(drawerStates: this.drawerStates.Remove(newDrawerState.Id.Kind));
			}
			else
			{
				return this.UpdateDrawerState(newDrawerState);
			}
		}

		public StoreState Accept(StateVisitor visitor)
		{
			StoreState state;
			// The continue flag is discarded; only the resulting state is returned.
			this.Accept(visitor, out state);
			return state;
		}

		public bool Accept(StateVisitor visitor, out StoreState newStore)
		{
			newStore = this;

			// When VisitEnter declines, nothing is visited and VisitLeave receives this unchanged.
			if (visitor.VisitEnter(this))
			{
				var newInfo = visitor.Visit(this.Info);

				ImmutableDictionary<DrawerKind, DrawerState>.Builder stateBuilder = null;

				foreach (var drawerState in this)
				{
					DrawerState newState;

					// A false result from a drawer means stop; that drawer's changed state is
					// still recorded before the loop breaks.
					var cancel = !drawerState.Accept(visitor, out newState);

					if (drawerState != newState)
					{
						// The builder is created only at the first changed drawer, so a walk that
						// changes nothing copies nothing.
						if (stateBuilder == null)
						{
							stateBuilder = this.drawerStates.ToBuilder();
						}

						stateBuilder[newState.Id.Kind] = newState;
					}
					if (cancel)
					{
						break;
					}
				}

				if (stateBuilder == null)
				{
					// With returns this when the visitor also left the info unchanged.
					newStore = this.With(info: newInfo);
				}
				else
				{
					newStore = this.With(info: newInfo,
										drawerStates: stateBuilder.ToImmutable());
				}
			}

			// VisitLeave decides the flag returned to the caller.
			return visitor.VisitLeave(this, newStore);
		}

		public StoreState With(StoreInfo info = null, ImmutableDictionary<DrawerKind, DrawerState> drawerStates = null)
		{
			var newInfo = info ?? this.info;
			var newDrawerStates = drawerStates ?? this.drawerStates;

			// Both are compared by reference. Returning this also skips recomputing the preferred
			// scheme in the constructor.
			if (newInfo == this.info && newDrawerStates == this.drawerStates)
			{
				return this;
			}

			return new StoreState(newInfo, newDrawerStates);
		}

		public IEnumerator<DrawerState> GetEnumerator()
		{
			// Sorted on every enumeration, which fixes the order that visitors see and the
			// tie-break for the preferred scheme.
			return this.drawerStates.Values.OrderBy(x => x.Id.Kind).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		public override string ToString()
		{
			return string.Format("{0}[{1}]", this.GetType().Name, this.Id);
		}

		private static StoreState LoadExisting(StoreId storeId, CaseSettings defaultCaseSettings, CancellationToken cancellationToken)
		{
			// ImmutableDictionary.CreateRange throws when two loaded drawers share a kind but have
			// different states.
			var drawerStates = DrawerState.Load(storeId, defaultCaseSettings, cancellationToken)
											.ToKeyValuePair(x => x.Id.Kind);
			var storeState = new StoreState(new StoreInfo(storeId), ImmutableDictionary.CreateRange(drawerStates));

			return storeState;
		}

		private static IEnumerable<KeyValuePair<DrawerKind, DrawerState>> ToStateItems(IEnumerable<DrawerState> states)
		{
			// Keys each state by its own kind, the same key used everywhere else in the
			// dictionary.
			return states.Select(x => new KeyValuePair<DrawerKind, DrawerState>(x.Id.Kind, x));
		}

		private readonly StoreInfo info;
		private readonly ImmutableDictionary<DrawerKind, DrawerState> drawerStates;
		/// <summary>
		/// Computed once per instance, in the constructor.
		/// </summary>
		private readonly IDrawerScheme preferredDrawerScheme;
	}
}
