/*
 * Extension methods on IBundle that read a bundle's chain of earlier bundles, work out which
 * receivers it covers, persist failures and build debug labels. Most queries walk
 * SelfAndPreviousBundles and take the first match as the latest. Receiver lookups hinge on
 * SpecificReceiverReferenceId: when it is null the bundle covers every receiver of its initial
 * request or manifest, otherwise only that one. The label methods first pass the receiver through
 * CheckReceiverReferenceId and then join the header, status and receiver atoms.
 */
using      Quanotra.Swissdec;
using      Quanotra.Swissdec.Data;
using      Quanotra.Swissdec.Model;
using      Quanotra.Swissdec.Services;
using      Quanotra.Swissdec.Storage;
using      System;
using      System.Collections.Generic;
using      System.Diagnostics;
using      System.Linq;
using      System.Reactive;
using      System.Reactive.Linq;
using      LinqEx = System.Linq.EnumerableEx;
using static Quanotra.Swissdec.RequestKind;
using static Quanotra.Swissdec.ReceiverStepKind;
using static Quanotra.Swissdec.ReceiverIdComparer;

namespace Quanotra
{
	public static class BundleExtensions
	{
		public static bool IsTransmissionCompleted(this IBundle self)
		{
			// Eiv and terminal bundles count as complete outright; for others All returns true
			// when there are no associated manifests.
			return self is EivBundle
				|| self is TerminalBundle
				|| self.GetAssociatedReceiverManifests ().All (r => r.IsTransmissionCompleted ());
		}


		public static IBundle GetInitialBundle(this IBundle self)
		{
			// Single throws if the chain holds no initial bundle or more than one.
			return self.SelfAndPreviousBundles
				.Where (bundle => bundle.RequestKind.IsInitial ())
				.Single ();
		}


		public static IBundle GetLatestStatusBundle(this IBundle self)
		{
			// Takes the first GetStatus bundle in SelfAndPreviousBundles order as the latest, or
			// null if none.
			return self.SelfAndPreviousBundles
				.Where (bundle => bundle.RequestKind == RequestKind.GetStatus)
				.FirstOrDefault ();
		}


		public static IBundle GetLatestResultBundle(this IBundle self)
		{
			return self.SelfAndPreviousBundles
				.Where (bundle => bundle.RequestKind == RequestKind.GetResult)
				.FirstOrDefault ();
		}


		public static IResponseBundle GetLatestSyncStatusResponseBundle(this IBundle self)
		{
			return self
				.SelfAndPreviousBundles
				.OfType<IResponseBundle> ()
				.Where (bundle => bundle.Response is DeclareSalarySyncResponse)
				.FirstOrDefault ();
		}


		public static IResponseBundle GetLatestStatusResponseBundle(this IBundle self)
		{
			return self
				.SelfAndPreviousBundles
				.OfType<IResponseBundle> ()
				.Where (bundle => bundle.RequestKind == RequestKind.GetStatus)
				.FirstOrDefault ();
		}


		public static CaseReceiverId GetSpecificCaseReceiverReferenceId(this IBundle self)
		{
			return new CaseReceiverId (self.CaseId, self.SpecificReceiverReferenceId);
		}


		public static IEnumerable<CaseReceiverId> GetCaseReceiverReferenceIds(this IBundle self)
		{
			return (from _referenceId in self.GetReceiverReferenceIds ()
				    select new CaseReceiverId (self.Id.CaseId, _referenceId)).ToArray ();
		}


		public static IEnumerable<ReceiverId> GetReceiverReferenceIds(this IBundle self)
		{
			// Reads the properties once into locals so the test and the query use the same values.
			var localReferenceId = self.SpecificReceiverReferenceId;
			var localInitialRequest = self.InitialRequest;

			if ((localReferenceId == null) &&
				(localInitialRequest != null))
			{
				// Without a specific receiver, the IDs come from the initial request's references
				// that pass the ProcessByDistributor filter; ToArray fixes the result at call
				// time.
				return (from receiverReference in localInitialRequest
						   .GetReceiverReferences (r => r.ProcessByDistributor, true)
					    select receiverReference.ReferenceId).ToArray ();
			}
			else
			{
				// Yields one element, which is null when the bundle has neither a specific
				// receiver nor an initial request.
				return LinqEx.Return (localReferenceId);
			}
		}


		public static IEnumerable<ReceiverStepKind> GetReceiverStepKinds(this IBundle self)
		{
			return self.ManifestData
				.ReceiverManifests
				.Select (rm => rm.StepKind);
		}


		public static IEnumerable<Swissdec.ReceiverState> GetReceiverStates(this IBundle self)
		{
			return self.GetReceiverReferenceIds ()
				.Select (receiverId => new Swissdec.ReceiverState (receiverId, self.GetReceiverStateKind (receiverId)));
		}


		public static IEnumerable<ReceiverStep> GetReceiverSteps(this IBundle self)
		{
			return self.GetReceiverReferenceIds ()
				.Select (receiverId => new ReceiverStep (receiverId, self.GetReceiverStepKind (receiverId)));
		}


		public static RequestStateKind? GetRequestStateKind(this IBundle self)
		{
			// The state comes from the first response bundle in the chain; with no response bundle
			// the result is null.
			var response = self
				.SelfAndPreviousBundles
				.OfType<IResponseBundle> ()
				.FirstOrDefault ();

			return response?.Response.StateKind;
		}


		public static ICompletionLoginInfo GetCompletionLoginInfo(this IBundle self, ReceiverId referenceId)
		{
			var statusResponse = self.GetLatestStatusResponseBundle ();

			if (statusResponse != null)
			{
				var getStatusResponse = statusResponse.Response as GetStatusResponse;
				return getStatusResponse.GetReceiverCompletionLoginInfo (referenceId);
			}

			return null;
		}


		public static void Monitor(this IBundle self, IBundleMonitor monitor)
		{
			// Only created bundles are pushed to the monitor; other bundles are ignored.
			if (self.IsCreated)
			{
				monitor.OnNext (self);
			}
		}


		public static IObservable<T> PersistAsFaultAndRethrowAsBundleException<T>(this IBundle self, Exception e, IStoreService storeService, IBundleMonitor monitor)
		{
			// Cancellations and existing BundleExceptions pass through unchanged, so they are
			// neither persisted nor wrapped a second time.
			if ((e is OperationCanceledException) ||
				(e is BundleException))
			{
				return Observable.Throw<T>(e);
			}
			else
			{
				return storeService
					.PersistCaseException (self.CaseId, self.SpecificReceiverReferenceId, e)
					.SelectMany (
						storeCase =>
						{
							// Rebuilds the bundle from the stored case's manifest data, so the
							// exception carries the persisted fault state.
							var faultedBundle   = self.SetManifestData (storeCase.Manifest.Data);

							// The monitor is told only when the faulted bundle is also a T.
							if (faultedBundle is T)
							{
								faultedBundle.Monitor (monitor);
							}

							var bundleException = new BundleException (faultedBundle, e);
							return Observable.Throw<T> (bundleException);
						}
					);
			}
		}


		public static IEnumerable<IReceiverManifestData> GetAssociatedReceiverManifests(this IBundle self)
		{
			// A null specific ID means the bundle covers all receivers in its manifest; otherwise
			// only the matching manifest is returned.
			if (self.SpecificReceiverReferenceId == null)
			{
				return self.ManifestData.ReceiverManifests;
			}
			else
			{
				return LinqEx.Return (self.ManifestData.GetReceiverManifest (self.SpecificReceiverReferenceId));
			}
		}


		public static string GetFullLabel(this IBundle self, ReceiverId referenceId)
		{
			self.CheckReceiverReferenceId (referenceId);
			// After the check, a null argument falls back to the bundle's own receiver, which may
			// itself be null and then selects the all-receivers branches below.
			referenceId = referenceId ?? self.SpecificReceiverReferenceId;

			var statusLabelAtoms = self.GetStatusAtoms (referenceId);
			var headerLabelAtoms = self.GetHeaderAtoms  (referenceId);
			var receiverLabelAtoms = self.GetReceiverAtoms (referenceId);

			// Builds "header.atoms (status|atoms) [receiver+atoms]"; for example, header atoms
			// {label, "Request"} and status atoms {"Created", step} give "label.Request
			// (Created|step) [...]".
			return $"{string.Join (".", headerLabelAtoms)} ({string.Join ("|", statusLabelAtoms)}) [{string.Join ("+", receiverLabelAtoms)}]";
		}


		public static string GetStatusLabel(this IBundle self, ReceiverId referenceId)
		{
			self.CheckReceiverReferenceId (referenceId);
			referenceId = referenceId ?? self.SpecificReceiverReferenceId;
			
			// Skip(1) drops the first status atom, which is Loaded or Created when either flag is
			// set; if neither is set it drops the next atom present instead.
			return string.Join ("|", self.GetStatusAtoms (referenceId).Skip (1));
		}


		internal static string ToString(this IBundle self, ReceiverId referenceId)
		{
			return self.GetFullLabel (referenceId);
		}


		/// <summary>
		/// Calls to this method are removed by the compiler unless DEBUG is defined, so these
		/// checks run only in debug builds.
		/// </summary>
		[Conditional ("DEBUG")]
		internal static void CheckReceiverReferenceId(this IBundle self, ReceiverId referenceId)
		{
			var bundleReferenceId = self.SpecificReceiverReferenceId;

			if (bundleReferenceId == null)
			{
				// A bundle without its own receiver needs an explicit ID that is either
				// ReceiverId.Unknown or one of its receivers under the Strict comparer.
				if (referenceId == null)
				{
					throw new ArgumentNullException (nameof (referenceId));
				}

				if ((referenceId != ReceiverId.Unknown) &&
					(self.GetReceiverReferenceIds ().Contains (referenceId, Strict) == false))
				{
					throw new ArgumentOutOfRangeException (nameof (referenceId), $"ERROR: receiver ID ({referenceId}) does not match any bundle receivers");
				}
			}
			else
			{
				// A bundle with its own receiver accepts null or that same receiver only.
				if ((referenceId != null) &&
					(Strict.Equals (bundleReferenceId, referenceId) == false))
				{
					throw new InvalidOperationException ($"ERROR: given receiver ({referenceId}) does not match bundle receiver ({bundleReferenceId})");
				}
			}
		}


		private static IEnumerable<string> GetReceiverAtoms(this IBundle self, ReceiverId referenceId)
		{
			var initialRequest = self.InitialRequest;

			if (initialRequest == null)
			{
				return LinqEx.Return (ReceiverAccountingPeriod.Unknown.ToString ());
			}
			else if (referenceId == null)
			{
				// For all receivers, periods are grouped by domain and then by accounting period,
				// and one display name without instance is kept per domain and period pair.
				var groupWithDomains         = initialRequest.GetReceiverAccountingPeriods (true)
					.GroupBy (p => p.DomainId);

				return from domainGroup in groupWithDomains
					   from yearGroup   in domainGroup.GroupBy (p => p.AccountingPeriod)
					   select yearGroup.First ().DisplayNameNoInstance;
			}
			else
			{
				return from receiverAccountingPeriod in initialRequest
						   .GetReveiverAccountingPeriods (p => Strict.Equals (p.ReferenceId, referenceId), true)
						   select receiverAccountingPeriod.ToString ();
			}
		}


		private static IEnumerable<string> GetHeaderAtoms(this IBundle self, ReceiverId referenceId)
		{
			yield return self.Id.Label;
			yield return self is IResponseBundle ? "Response" : "Request";
		}


		private static IEnumerable<string> GetStatusAtoms(this IBundle self, ReceiverId referenceId)
		{
			// Loaded takes precedence over Created and Substituted over Canceled, so at most one
			// atom of each pair appears.
			if (self.IsLoaded)
			{
				yield return "Loaded";
			}
			else if (self.IsCreated)
			{
				yield return "Created";
			}

			if (self.IsSubstituted)
			{
				yield return "Substituted";
			}
			else if (self.IsCanceled)
			{
				yield return "Canceled";
			}

			if (self.IsFaulted)
			{
				yield return "Faulted";
			}

			if (referenceId == null)
			{
				// With no receiver given, the distinct step kinds of all manifests become one atom
				// joined with "+".
				yield return string.Join ("+", self.GetReceiverStepKinds ().Distinct ().Select (x => x.ToString ()));
			}
			else
			{
				yield return self.GetReceiverStepKind (referenceId).ToString ();

				// Paused is added after the step kind only for a specific receiver's manifest.
				if (self.ManifestData.GetReceiverManifest (referenceId).IsPaused ())
				{
					yield return "Paused";
				}
			}
		}
	}
}
