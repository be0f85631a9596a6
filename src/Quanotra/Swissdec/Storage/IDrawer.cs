/*
 * Declares a drawer as a store item that enumerates its cases and exposes its id, naming scheme
 * and case ids. It can look up, create or copy cases, and move single cases, several cases or the
 * whole drawer to another drawer kind.
 */
using Quanotra.Swissdec.Data;
using System.Collections.Generic;
using System.Threading;

namespace Quanotra.Swissdec.Storage
{
	/// <summary>
	/// A <i>drawer</i> is either located in the store or the archive.
	/// </summary>
	public interface IDrawer : IStoreItem, IEnumerable<IStoreCase>
	{
		DrawerId Id
		{
			get;
		}

		IDrawerScheme Scheme
		{
			get;
		}

		IEnumerable<IStoreCase> Cases
		{
			get;
		}

		IEnumerable<CaseId> CaseIds
		{
			get;
		}

		IStoreCase GetCase(CaseId caseId);
		/// <summary>
		/// The request is optional and defaults to null, so a case can be created from its settings
		/// alone.
		/// </summary>
		IStoreCase CreateCase(CaseSettings caseSettings, SendRequest request = null);
		IStoreCase CopyCase(IStoreCase other, CancellationToken cancellationToken);

		IStoreCase MoveCase(IStoreCase storeCase, DrawerKind destinationDrawerKind);
		IDrawer MoveCases(IEnumerable<IStoreCase> storeCases, DrawerKind destinationDrawerKind);
		IDrawer MoveTo(DrawerKind destinationDrawerKind);
	}

}
