/*
 * Wraps common store edits as ModifyAsync calls: each lambda returns a changed case, case manifest
 * or bundle, and the selector picks out the store that StoreService versions and publishes. Edits
 * that find a case by id work through GetCase on the store handed in. CreateActiveCase itself
 * works on a plain IStore, and its null result for a null request leaves the store unchanged
 * before NonNull is applied.
 */
using System;
using System.Collections.Generic;
using Alririo.Reactive.Linq;
using Elm.Data;
using Elm.Storage;
using Quanotra.Swissdec;

namespace Elm.Services
{
	public static class StoreServiceExtensions
	{
		public static IObservable<BundleData> CreateActiveCaseAsync(this IStoreService self, CaseSettings settings, SendRequest request)
		{
			return
				self.ModifyAsync
				(
					(store, ct) => store.CreateActiveCase (settings, request),
					b => b.Store
				)
				.NonNull ();
		}

		public static IObservable<IStoreCase> MoveCaseAsync(this IStoreService self, CaseId caseId, DrawerKind destinationDrawerKind)
		{
			return
				self.ModifyAsync
				(
					(store, ct) => store.GetCase (caseId).MoveTo (destinationDrawerKind),
					c => c.Store
				);
		}

		public static IObservable<IStoreCase> PersistCaseException(this IStoreService self, CaseId caseId, ReceiverId receiverReferenceId, System.Exception e)
		{
			return
				self.ModifyAsync
				(
					(store, ct) => store.GetCase (caseId).PersistException (e, receiverReferenceId),
					x => x.Store
				);
		}

		public static IObservable<IStoreCase> PersistReceiversError(this IStoreService self, CaseId caseId, IEnumerable<ReceiverId> receiverReferenceIds, System.Exception e, System.Func<IReceiverManifestData, IReceiverManifestData> additionalChanges)
		{
			return
				self.ModifyAsync
				(
					(store, ct) => store.GetCase (caseId).PersistError (e, receiverReferenceIds, additionalChanges),
					x => x.Store
				);
		}

		public static IObservable<ICaseManifest> SetCompleted(this IStoreService self, CaseReceiverId caseReceiverId)
		{
			return
				self.SetCompleted (caseReceiverId.CaseId, caseReceiverId.ReceiverId);
		}

		/// <summary>
		/// Reads the case manifest, sets the receiver's step to Completed, and returns the updated
		/// manifest, whose Store becomes the new store.
		/// </summary>
		public static IObservable<ICaseManifest> SetCompleted(this IStoreService self, CaseId caseId, ReceiverId receiverReferenceId)
		{
			return
				self.ModifyAsync
				(
					(store, ct) =>
					{
						var c = store.GetCase (caseId).Manifest;
						var b = c.GetReceiverManifest (receiverReferenceId).SetStepKind (ReceiverStepKind.Completed);

						return c.SetReceiverManifest (b);
					},
					x => x.Store
				);
		}

		/// <summary>
		/// Adds an active drawer, creates the case and one document, of Eiv kind when the
		/// configuration is Elm Eiv and Application kind otherwise, then saves the request document
		/// to that document's file. A null request returns null without touching the store.
		/// </summary>
		public static BundleData CreateActiveCase(this IStore self, CaseSettings settings, SendRequest request)
		{
			if (request == null)
			{
				return null;
			}
			else
			{
				var drawer		= self.AddDrawer (DrawerKind.Active);
				var _case		= drawer.CreateCase (settings, request);
				var document	= _case.AddDocument (settings.Configuration.IsElmEiv () ? RequestKind.Eiv : RequestKind.Application);

				request.Document.Save (document.Id.Location.FullName);

				return new BundleData (document.Bundle, request.Document, null, null, null);
			}
		}
	}
}
