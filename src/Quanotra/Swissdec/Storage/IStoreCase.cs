/*
 * Declares a case as a store item that enumerates its bundles and holds its manifest, case scheme
 * and preferred document scheme. Bundles, bundle ids and documents are looked up by request kind,
 * optionally narrowed by a specific receiver id and a request index. It also loads the initial
 * request and response, adds documents, and can move, reset, merge or drop bundles.
 */
using Quanotra.Swissdec.Data;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Threading;

namespace Quanotra.Swissdec.Storage
{
	/// <summary>
	/// The <c>IStoreCase</c> interface maps to the case folder.
	/// </summary>
	public interface IStoreCase : IStoreItem, IEnumerable<IStoreBundle>
	{
		IDrawer Drawer
		{
			get;
		}

		CaseId Id
		{
			get;
		}

		ICaseScheme Scheme
		{
			get;
		}

		IDocumentScheme PreferredDocumentScheme
		{
			get;
		}

		ICaseManifest Manifest
		{
			get;
		}

		IEnumerable<IStoreBundle> Bundles
		{
			get;
		}

		IEnumerable<BundleId> BundleIds
		{
			get;
		}

		/// <summary>
		/// The receiver id and request index default to null, so leaving them out asks by request
		/// kind alone.
		/// </summary>
		IEnumerable<IStoreBundle> GetLatestBundles(RequestKind requestKind, StoreReceiverId specificReceiverId = null);
		IEnumerable<IStoreBundle> GetBundles(RequestKind requestKind, StoreReceiverId specificReceiverId = null, int? requestIndex = null);

		IStoreBundle GetBundle(RequestKind requestKind, StoreReceiverId specificReceiverId = null, int? requestIndex = null);
		IStoreBundle GetBundle(BundleId bundleId);

		IEnumerable<BundleId> GetLatestBundleIds(RequestKind requestKind, StoreReceiverId specificReceiverId = null);
		IEnumerable<BundleId> GetBundleIds(RequestKind requestKind, StoreReceiverId specificReceiverId = null, int? requestIndex = null);

		BundleId GetBundleId(RequestKind requestKind, StoreReceiverId specificReceiverId = null, int? requestIndex = null);
		
		SendRequest LoadInitialRequest();
		ServiceResponse LoadInitialResponse();
		
		/// <summary>
		/// A document is addressed by three kinds: the request it belongs to, request or response
		/// message, and XML or SOAP form.
		/// </summary>
		IDocument GetDocument(RequestKind requestKind, MessageKind messageKind, DocumentKind documentKind, StoreReceiverId specificReceiverId = null, int? requestIndex = null);
		IDocument GetDocument(DocumentId documentId);

		/// <summary>
		/// The force flag defaults to false, so callers opt in to it explicitly.
		/// </summary>
		IDocument AddDocument(RequestKind requestKind, MessageKind messageKind, DocumentKind documentKind, StoreReceiverId specificReceiverId = null, int? requestIndex = null, bool force = false);

		IStoreCase MoveTo(DrawerKind destinationDrawerKind);

		IStoreCase Reset();
		/// <summary>
		/// Returns the case and reports the ids of the documents removed with the bundle through
		/// the out parameter.
		/// </summary>
		IStoreCase RemoveBundle(BundleId bundleId, out IEnumerable<DocumentId> removedDocumentIds);
		IStoreCase Merge(IStoreCase other, CancellationToken cancellationToken);
	}
}
