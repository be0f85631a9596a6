/*
 * Store edits wrapped as observables. Each IStoreService helper calls ModifyAsync with two
 * arguments: a lambda that changes the store or a case found by its CaseId, and a selector that
 * returns the store the result belongs to. The IStore method CreateActiveCase does the actual case
 * creation, and CreateActiveCaseAsync runs it inside ModifyAsync and passes the result through
 * NonNull.
 */
using Alririo.Reactive;
using Alririo.Reactive.Linq;
using Quanotra.Swissdec;
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Storage;
using System;
using System.Reactive.Linq;

namespace Quanotra
{
	public static class StoreServiceExtensions
	{
		public static IObservable<BundleData> CreateActiveCaseAsync(this IStoreService self, CaseSettings settings, SendRequest request)
		{
			return self
				.ModifyAsync ((store, ct) => { return store.CreateActiveCase (settings, request); }, b => b.Store)
				.NonNull ();
		}
		
		public static IObservable<IStoreCase> MoveCaseAsync(this IStoreService self, Swissdec.Storage.CaseId caseId, DrawerKind destinationDrawerKind)
		{
			return self.ModifyAsync ((store, ct) => { return store.GetCase (caseId).MoveTo (destinationDrawerKind); }, c => c.Store);
		}

		public static IObservable<IStoreCase> PersistCaseException(this IStoreService self, Swissdec.Storage.CaseId caseId, ReceiverId receiverReferenceId, Exception e)
		{
			return self.ModifyAsync ((store, ct) => store.GetCase (caseId).PersistException (e, receiverReferenceId), x => x.Store);
		}

		public static IObservable<IStoreCase> PersistReceiversError(this IStoreService self, Swissdec.Storage.CaseId caseId, System.Collections.Generic.IEnumerable<ReceiverId> receiverReferenceIds, Exception e, System.Func<IReceiverManifestData, IReceiverManifestData> additionalChanges)
		{
			return self.ModifyAsync ((store, ct) => store.GetCase (caseId).PersistError (e,  receiverReferenceIds, additionalChanges), x => x.Store);
		}

		/// <summary>
		/// Splits the combined CaseReceiverId into its case and receiver parts and uses the
		/// overload below.
		/// </summary>
		public static IObservable<ICaseManifest> SetCompleted(this IStoreService self, CaseReceiverId caseReceiverId)
		{
			return self.SetCompleted (caseReceiverId.CaseId, caseReceiverId.ReceiverId);
		}

		public static IObservable<ICaseManifest> SetCompleted(this IStoreService self, Swissdec.Storage.CaseId caseId, ReceiverId receiverReferenceId)
		{
			return self
				.ModifyAsync ((store, ct) =>
				{
					// Only the named receiver's manifest moves to Completed, and the manifest is
					// then written back into the case manifest. The case manifest returned by
					// SetReceiverManifest is the value the observable emits.
					var c = store.GetCase (caseId).Manifest;
					var m = c.GetReceiverManifest (receiverReferenceId).SetStepKind (ReceiverStepKind.Completed);
					return c.SetReceiverManifest (m);
				}
				, x => x.Store);
		}
		
		public static BundleData CreateActiveCase(this IStore self, CaseSettings settings, SendRequest request)
		{
			// A null request creates no drawer, case or document and returns null, so the async
			// wrapper gets a null result.
			if (request == null)
			{
				return null;
			}

			// The case goes into the active drawer. Case settings whose configuration is ELM EIV
			// get an Export request document; all others get a Send request document.
			var document = self
				.AddDrawer (DrawerKind.Active)
				.CreateCase (settings, request)
				.AddDocument (settings.Configuration.IsElmEiv () ? RequestKind.Export : RequestKind.Send, MessageKind.Request, DocumentKind.Xml);
			
			// The request XML is written to the full path of the new document's location before
			// the BundleData pairing that document's bundle with the request document is returned.
			request.Document.Save (document.Id.Location.FullName);

			return new BundleData (document.Bundle, request.Document);
		}
	}
}
