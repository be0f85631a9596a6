/*
 * Holds one drawer's cases as an immutable map from CaseId to CaseState, together with the
 * drawer's info, and builds these maps when a store folder is loaded. Loading scans the store root
 * as the Active drawer, then each remaining subfolder whose name a DrawerScheme recognises. Along
 * the way it drops duplicate and already-seen cases and deletes their folders. Every change
 * (create, copy, delete, update, visitor pass) returns a new DrawerState via With, which goes
 * through the main constructor so the preferred schemes are recomputed for the new case set.
 * Creation, copy and deletion also act on disk before the new state is built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;

using Alririo.Collections.Immutable;
using Alririo.IO;
using Alririo.Linq;

using Quanotra.Swissdec.Data;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Quanotra.Swissdec.Storage.Files
{
	internal class DrawerState : IEnumerable<CaseState>
	{
		/// <summary>
		/// Cases stored directly under the store root load first as the revision 1 Active drawer,
		/// which has no folder of its own (an empty name); its case
		/// folders are then excluded so they are not mistaken for drawers.
		/// </summary>
		public static IEnumerable<DrawerState> Load(StoreId storeId, CaseSettings defaultCaseSettings, CancellationToken cancellationToken)
		{
			var accu						= new List<DrawerState> ();

			var drawerState					= DrawerState.LoadFromRoot (storeId, defaultCaseSettings, accu, cancellationToken);

			// These case folders already belong to the root drawer and are excluded from the
			// folder scan below; with no root cases the list is empty and every node is examined.
			var loadedCaseLocations			= drawerState?.Select (c => c.Id.Location as StoreNodeLocation).ToList () ?? Enumerable.Empty<StoreNodeLocation> ();

			if (drawerState != null)
			{
				accu.Add (drawerState);
			}

			var remainingLocations			= storeId.Location
				.EnumerateNodes ()
				.Except (loadedCaseLocations);

			// Each drawer is given accu, the drawers loaded so far, so a case id seen in an
			// earlier drawer is discarded from later ones.
			foreach (var currentLocation in remainingLocations)
			{
				drawerState					= DrawerState.Load (storeId, currentLocation, defaultCaseSettings, accu, cancellationToken);

				if (drawerState!= null)
				{
					accu.Add (drawerState);
				}
			}

			return accu;
		}



		/// <summary>
		/// Creates the drawer folder if needed and returns a state with no cases; a null scheme
		/// uses DrawerScheme.Default.
		/// </summary>
		public static DrawerState Create(StoreId storeId, DrawerKind drawerKind, IDrawerScheme drawerScheme)
		{
			drawerScheme					= drawerScheme ?? DrawerScheme.Default;

			var drawerName					= drawerScheme.GetName (drawerKind);
			var drawerId					= new DrawerId (storeId, drawerKind, drawerName);
			var drawerInfo					= new DrawerInfo (drawerId, drawerScheme);

			drawerId.Location.EnsureExists ();

			var drawerState					= new DrawerState (drawerInfo);

			return drawerState;
		}

		public DrawerState(DrawerInfo info)
			: this (info, ImmutableDictionary<CaseId, CaseState>.Empty)
		{ }

		public DrawerState(DrawerInfo info, CaseState caseState)
			: this (info, ImmutableDictionary.CreateRange (EnumerableEx.Return (new KeyValuePair<CaseId, CaseState> (caseState.Id, caseState))))
		{ }

		/// <summary>
		/// The preferred schemes are computed once here from the cases present; with no cases they
		/// fall back to CaseScheme.Default and CaseManifestScheme.Default.
		/// </summary>
		public DrawerState(DrawerInfo info, ImmutableDictionary<CaseId, CaseState> caseStates)
		{
			this.info						= info;
			this.caseStates					= caseStates ?? ImmutableDictionary<CaseId, CaseState>.Empty;
			this.preferredCaseScheme		= this.GroupBy (caseState => caseState.Info.Scheme)
													.OrderBy (schemeGroup => schemeGroup.Count ())
													.Select (schemeGroup => schemeGroup.Key)
													.FirstOrDefault ()
													?? CaseScheme.Default;
			this.preferredCaseManifestScheme= this.Select (caseState => new { caseState, manifest = caseState.ManifestState })
													.GroupBy (a => a.manifest.Scheme, a => a.manifest)
													.OrderBy (schemeGroup => schemeGroup.Count ())
													.Select (schemeGroup => schemeGroup.Key)
													.FirstOrDefault ()
													?? CaseManifestScheme.Default;
		}

		public DrawerId						Id
		{
			get
			{
				return this.info.Id;
			}
		}

		public DrawerInfo					Info
		{
			get
			{
				return this.info;
			}
		}

		public ICaseScheme					PreferredCaseScheme
		{
			get
			{
				return this.preferredCaseScheme;
			}
		}

		public ICaseManifestScheme			PreferredCaseManifestScheme
		{
			get
			{
				return this.preferredCaseManifestScheme;
			}
		}


		public CaseState					GetCaseState(CaseId caseId)
		{
			var caseState					= default (CaseState);

			this.caseStates.TryGetValue (caseId, out caseState);

			return caseState;
		}


		/// <summary>
		/// New cases take this drawer's preferred case and manifest schemes; AddCaseState throws if
		/// the id is already held with a different state.
		/// </summary>
		public DrawerState					CreateCaseState(CaseSettings caseSettings, SendRequest request, out CaseState caseState)
		{
			var caseBuildInfo				= new CaseBuildInfo (this.Id, this.preferredCaseScheme, caseSettings);
			
			caseState						= CaseState.Create (caseBuildInfo, this.preferredCaseManifestScheme, request);

			return this.AddCaseState (caseState);
		}

		/// <summary>
		/// The source case folder is copied on disk to the location derived from this drawer and
		/// the source settings, then loaded from there and stored under its id via UpdateCaseState.
		/// </summary>
		public DrawerState					CopyCaseState(IStoreCase storeCase, CancellationToken cancellationToken, out CaseState caseState)
		{
			var caseBuildInfo				= new CaseBuildInfo (this.Id, this.preferredCaseScheme, storeCase.Id.Settings);

			new System.IO.DirectoryInfo (storeCase.Id.Location.FullName).CopySafe (caseBuildInfo.CaseLocation.FullName, false);

			caseState						= CaseState.LoadExisting (caseBuildInfo, cancellationToken);

			var drawerState					= this.UpdateCaseState (caseState);

			return drawerState;
		}


		/// <summary>
		/// The folder is deleted before the map entry is removed, so if the delete throws, no new
		/// state is produced.
		/// </summary>
		public DrawerState					DeleteCaseState(IStoreCase storeCase)
		{
			storeCase.Id.Location.Delete ();

			return this.With (null, this.caseStates.Remove (storeCase.Id));
		}


		/// <summary>
		/// Visits every case and discards the continue flag returned by VisitLeave.
		/// </summary>
		public DrawerState					Accept(StateVisitor visitor)
		{
			return this.Accept (visitor, this);
		}

		public DrawerState					Accept(StateVisitor visitor, IEnumerable<CaseState> caseStates)
		{
			DrawerState						newDrawerState;

			this.Accept (visitor, caseStates, out newDrawerState);

			return newDrawerState;
		}


		public bool							Accept(StateVisitor visitor, out DrawerState newDrawerState)
		{
			return this.Accept (visitor, this, out newDrawerState);
		}


		/// <summary>
		/// VisitLeave is always called and its result is returned as the continue flag, even when
		/// VisitEnter declined the children and the state comes back unchanged.
		/// </summary>
		public bool							Accept(StateVisitor visitor, IEnumerable<CaseState> caseStates, out DrawerState newDrawerState)
		{
			newDrawerState					= this;

			var shouldVisitChildren			= visitor.VisitEnter (this);

			if (shouldVisitChildren)
			{
				var updatedInfo				= visitor.Visit (this.Info);

				// The builder is created only on the first change and starts from the full case
				// map, so cases outside the caseStates argument are kept as they were.
				var updatedCases			= null as ImmutableDictionary<CaseId, CaseState>.Builder;

				foreach (var caseState in caseStates)
				{
					CaseState				updatedCaseState;
					var							stop = !caseState.Accept (visitor, out updatedCaseState);

					// A changed case whose DrawerId no longer matches this drawer has left it and
					// is removed; otherwise it replaces the old entry.
					if (caseState != updatedCaseState)
					{
						if (updatedCases == null)
						{
							updatedCases	= this.caseStates.ToBuilder ();
						}

						if (updatedCaseState.Id.DrawerId.Equals (this.Id))
						{
							updatedCases[updatedCaseState.Id] = updatedCaseState;
						}
						else
						{
							updatedCases.Remove (caseState.Id);
						}
					}

					// Stopping ends the case loop only: cases from NewCaseStatesFactory are still
					// added and VisitLeave still runs.
					if (stop)
					{
						break;
					}
				}

				foreach (var newCaseState in visitor.NewCaseStatesFactory (this))
				{
					if (updatedCases == null)
					{
						updatedCases			= this.caseStates.ToBuilder ();
					}

					// New cases belonging to another drawer are skipped.
					if (newCaseState.Id.DrawerId == this.Id)
					{
						updatedCases[newCaseState.Id]	= newCaseState;
					}
				}

				// With returns this when the visitor left the info unchanged and no case changed.
				if (updatedCases == null)
				{
					newDrawerState				= this.With (updatedInfo, null);
				}
				else
				{
					var updatedCaseStates		= updatedCases.ToImmutable ();

					newDrawerState				= this.With (updatedInfo, updatedCaseStates);
				}
			}

			var shouldContinue					= visitor.VisitLeave (this, newDrawerState);

			return shouldContinue;
		}

		/// <summary>
		/// Enumerates the map's values, so the order is that of the ImmutableDictionary, not the
		/// order in which cases were added.
		/// </summary>
		public IEnumerator<CaseState>		GetEnumerator()
		{
			return this.caseStates.Values.GetEnumerator ();
		}

		public override string				ToString()
		{
			return string.Format ("{0}[{1}]", this.GetType ().Name, this.Id);
		}

		IEnumerator							IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator ();
		}

		internal DrawerState				AddCaseState(CaseState caseState)
		{
			return this.With (null, this.caseStates.Add (caseState.Id, caseState));
		}

		internal DrawerState				UpdateCaseState(CaseState caseState)
		{
			return this.With (null, this.caseStates.SetOrAdd (caseState.Id, caseState));
		}


		private static DrawerState			LoadFromRoot(StoreId storeId, CaseSettings defaultCaseSettings, IEnumerable<DrawerState> alreadyLoaded, CancellationToken cancellationToken)
		{
			var drawerKind					= DrawerKind.Active;
			var drawerScheme				= DrawerScheme.Rev1.Instance;
			var drawerName					= drawerScheme.GetName (drawerKind);
			var drawerId					= new DrawerId (storeId, drawerKind, drawerName);
			var drawerInfo					= new DrawerInfo (drawerId, drawerScheme);
			var drawerState					= DrawerState.Load (drawerInfo, defaultCaseSettings, alreadyLoaded, cancellationToken);

			return drawerState;
		}

		/// <summary>
		/// A folder whose name no DrawerScheme matches is not treated as a drawer and yields null,
		/// which the caller skips.
		/// </summary>
		private static DrawerState			Load(StoreId storeId, IStoreNodeLocation drawerLocation, CaseSettings defaultCaseSettings, IEnumerable<DrawerState> alreadyLoaded, CancellationToken cancellationToken)
		{
			var match						= DrawerScheme.BestMatchFor (drawerLocation.Name);

			if (match != null)
			{
				var drawerName				= match.Name;
				var drawerScheme			= match.Scheme;
				var drawerKind				= match.Type;
				var drawerId				= new DrawerId (storeId, drawerKind, drawerName);
				var drawerInfo				= new DrawerInfo (drawerId, drawerScheme);
				var drawerState				= DrawerState.Load (drawerInfo, defaultCaseSettings, alreadyLoaded, cancellationToken);

				return drawerState;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// A drawer folder with no loadable cases yields null and is left out, so empty drawers are
		/// not restored on load.
		/// </summary>
		private static DrawerState			Load(DrawerInfo drawerInfo, CaseSettings defaultCaseSettings, IEnumerable<DrawerState> alreadyLoaded, CancellationToken cancellationToken)
		{
			var loadedCase					= CaseState.Load (drawerInfo.Id, defaultCaseSettings, cancellationToken);
			var loadedCaseList				= loadedCase.ToArray ();

			if (loadedCaseList.Any ())
			{
				var alreadyLoadedCases		= alreadyLoaded.Flatten ();
				// Within the folder only one state per case id survives, and ids already loaded
				// into earlier drawers are dropped as well.
				var uniqueCases				= loadedCaseList.Distinct (s => s.Id)	// handle duplicates
					.Except (alreadyLoadedCases, s => s.Id)
					.ToArray ();
				var discardedCases			= loadedCaseList.Except (uniqueCases);

				// Every case dropped above has its folder deleted from disk during loading.
				discardedCases.ForEach (s => s.Id.Location.Delete ());

				var resultingStates			= ImmutableDictionary.CreateRange (uniqueCases.ToKeyValuePair (s => s.Id));
				var resultingDrawerState	= new DrawerState (drawerInfo, resultingStates);
				
				return resultingDrawerState;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Null arguments keep the current parts; if nothing changes this instance is returned,
		/// otherwise the constructor rebuilds the preferred schemes for the new case set.
		/// </summary>
		private DrawerState					With(DrawerInfo info = null, ImmutableDictionary<CaseId, CaseState> caseStates = null)
		{
			var effectiveInfo				= info ?? this.info;
			var effectiveCaseStates			= caseStates ?? this.caseStates;

			var unchanged					= (effectiveInfo == this.info) && (effectiveCaseStates == this.caseStates);

			if (unchanged)
			{
				return this;
			}
			else
			{
				return new DrawerState (effectiveInfo, effectiveCaseStates);
			}
		}


		private readonly DrawerInfo									info;
		/// <summary>
		/// Keyed by case id, holding at most one state per id; AddCaseState enforces this by
		/// throwing on a differing duplicate.
		/// </summary>
		private readonly ImmutableDictionary<CaseId, CaseState>		caseStates;
		private readonly ICaseScheme								preferredCaseScheme;
		private readonly ICaseManifestScheme						preferredCaseManifestScheme;
	}
}
