/*
 * Declares the root store as a store item that enumerates its drawers. It looks up drawers by id
 * or kind, adds or moves drawers, and moves, deletes or merges cases. Its management members
 * delete, clean, version the store or swap its naming schemes.
 */
using Quanotra.Swissdec.Data;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Threading;

namespace Quanotra.Swissdec.Storage
{
	/// <summary>
	/// The <c>IStore</c> interface points to the folder marking the storage of
	/// interest.
	/// </summary>
	public interface IStore : IStoreItem, IEnumerable<IDrawer>
	{
		int Generation
		{
			get;
		}

		StoreId Id
		{
			get;
		}

		IDrawerScheme PreferredDrawerScheme
		{
			get;
		}

		IEnumerable<IDrawer> Drawers
		{
			get;
		}

		IEnumerable<DrawerId> DrawerIds
		{
			get;
		}

		IEnumerable<DrawerKind> DrawerKinds
		{
			get;
		}

		DrawerId GetDrawerId(DrawerKind drawerKind);
		IDrawer GetDrawer(DrawerId id);
		IDrawer GetDrawer(DrawerKind drawerKind);
		IDrawer AddDrawer(DrawerKind drawerKind, IDrawerScheme scheme = null);
		IDrawer MoveDrawer(DrawerKind sourceDrawerKind, DrawerKind destinationDrawerKind);

		/// <summary>
		/// These mirror IDrawer's MoveCase and MoveCases at store level. The plural form returns
		/// the store rather than a case.
		/// </summary>
		IStoreCase MoveCase(IStoreCase storeCase, DrawerKind destinationDrawerKind);
		IStore MoveCases(IEnumerable<IStoreCase> storeCases, DrawerKind destinationDrawerKind);

		IStore DeleteCase(IStoreCase storeCase);
		/// <summary>
		/// The except ids name cases to leave out of the merge, and the cancellation token lets a
		/// long merge be stopped. The result reports what was merged.
		/// </summary>
		StoreMergeInfo Merge(IStore other, bool deleteSourceFolder, IEnumerable<CaseId> except, CancellationToken cancellationToken);
		/// <summary>
		/// Returns the store and reports each case it moved through the out parameter.
		/// </summary>
		IStore Stow(out IEnumerable<CaseMoveInfo> caseMoves);

		#region Management methods

		IStore Delete();
		IStore Clean();
		IStore IncrementVersion();

		/// <summary>
		/// Every scheme parameter defaults to null, so a caller names only the schemes it passes.
		/// The single-scheme methods below take one scheme each.
		/// </summary>
		IStore ChangeSchemes
					(
						IDrawerScheme drawerScheme        = null,
						ICaseScheme caseScheme            = null,
						ICaseManifestScheme manifestScheme = null,
						IDocumentScheme documentScheme     = null
					);

		IStore ChangeDrawerScheme(IDrawerScheme drawerScheme           = null);
        IStore ChangeCaseScheme(ICaseScheme caseScheme                 = null);
        IStore ChangeCaseManifestScheme(ICaseManifestScheme manifestScheme = null);
        IStore ChangeDocumentScheme(IDocumentScheme documentScheme         = null);

		#endregion
	}
}
