/*
 * Extension methods that expose a Store's cases, receivers and status as observables, and that
 * create cases by substitution. The Current methods read only the store's first frame, while
 * GetStatus follows every frame. Case creation turns a SendRequest into substitution sections and
 * applies each section's store modifiers through the store service. It then looks up each
 * resulting bundle's case in a store frame read afterwards. The caseToSubstituteSpec string
 * chooses the candidates: null means every current case, blank means none, and any other value
 * means the cases whose id matches it.
 */
using Alririo.Reactive.Linq;
using Quanotra.Swissdec;
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Model;
using Quanotra.Swissdec.Model.Status;
using Quanotra.Swissdec.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Store = Quanotra.Swissdec.Model.Store;


namespace Quanotra
{
    public static partial class StoreExtensions
    {
        /// <summary>
        /// Only the store's first frame is converted, unlike GetStatus, which passes every store
        /// frame to ToFrames.
        /// </summary>
        public static IObservable<IEnumerable<Case>> CurrentCaseFrame(this Store self, Func<Case, bool> casePredicate = null)
        {
            return self.FirstAsync ().ToFrames (casePredicate);
        }

        public static IObservable<IEnumerable<CaseReceiver>> CurrentReceiverFrame(this Store self, Func<Case, bool> casePredicate = null, Func<CaseReceiver, bool> receiverPredicate = null)
        {
            var caseFrameObservable  = self.CurrentCaseFrame (casePredicate);

            return caseFrameObservable.CurrentReceiverFrame (receiverPredicate);
        }

        /// <summary>
        /// Both the receiver frame stream and the resulting status are cut to their first value,
        /// which turns GetStatus into a one-shot snapshot.
        /// </summary>
        public static IObservable<StoreStatus> GetCurrentStatus(this Store self, Func<Case, bool> casePredicate = null, Func<CaseReceiver, bool> receiverPredicate = null)
        {
            return self.GetStatus (casePredicate, receiverFrame => receiverFrame.FirstAsync (), receiverPredicate).FirstAsync ();
        }

        /// <summary>
        /// receiverFrameFilter lets a caller reshape each receiver frame stream, as
        /// GetCurrentStatus does with FirstAsync; the store id travels with the case frames into
        /// GetStoreStatus.
        /// </summary>
        public static IObservable<StoreStatus> GetStatus(this Store self, Func<Case, bool> casePredicate = null, Func<IObservable<IEnumerable<CaseReceiver>>, IObservable<IEnumerable<CaseReceiver>>> receiverFrameFilter = null, Func<CaseReceiver, bool> receiverPredicate = null)
        {
            var caseFrames = self.ToFrames (casePredicate);

            return caseFrames.GetStoreStatus (receiverFrameFilter, receiverPredicate, self.Id);
        }

        /// <summary>
        /// Gathers the cases created for the request into a single emitted collection.
        /// </summary>
        public static IObservable<IEnumerable<Case>> CreateCases(this Store self, CaseSettings caseSettings, SendRequest request, string caseToSubstituteSpec)
        {
            return self.CreateCase (caseSettings, request, caseToSubstituteSpec).Aggregate ();
        }

        /// <summary>
        /// Passes a null spec, so every current case becomes a substitution candidate; an empty
        /// string would mean none.
        /// </summary>
        public static IObservable<Case> CreateCase(this Store self, CaseSettings caseSettings, string templateDeclarationUri, bool? testCase, params DomainId[] domainIds)
        {
            return self.CreateCase (caseSettings, SendRequest.Extract (templateDeclarationUri, testCase, domainIds), null);
        }

        public static IObservable<Case> CreateCase(this Store self, CaseSettings caseSettings, string templateDeclarationUri, bool? testCase, string caseToSubstituteSpec, params DomainId[] domainIds)
        {
            return self.CreateCase (caseSettings, SendRequest.Extract (templateDeclarationUri, testCase, domainIds), caseToSubstituteSpec);
        }

        public static IObservable<Case> CreateCase(this Store self, CaseSettings caseSettings, string templateDeclarationUri, bool? testCase, IEnumerable<string> receiverInstanceNames, string caseToSubstituteSpec)
        {
            return self.CreateCase (caseSettings, SendRequest.Extract (templateDeclarationUri, testCase, receiverInstanceNames), caseToSubstituteSpec);
        }

        public static IObservable<Case> CreateCase(this Store self, CaseSettings caseSettings, SendRequest request, string caseToSubstituteSpec)
        {
            if (request == null)
            {
                // There's nothing to create since there's no request
                return Observable.Empty<Case> ();
            }

            // The store frame is subscribed only after a bundle arrives, so each case is looked up
            // by its case id in a frame read after that modification, giving one case per bundle.
            return
            (
                from bundleData in self.Substitute (caseSettings, request, caseToSubstituteSpec)
                from newStoreFrame in self.FirstAsync ()
                select newStoreFrame[bundleData.Id.CaseId]
            );
        }

        private static IObservable<BundleData> Substitute(this Store self, CaseSettings caseSettings, SendRequest request, string caseToSubstituteSpec)
        {
            // Merge starts every modifier of a section at once, so bundles arrive in completion
            // order, not modifier order. Each result's Store is cast, and a value that is not a
            // BundleData ends the stream with an error.
            return
			(
                from section in self.GetSubstitutionCandidates (caseToSubstituteSpec).GetSubstitutionSections (caseSettings, request)
                from bundleData in section.GetStoreModifiers (caseSettings).Select (storeModifier => self.Services.StoreService.ModifyAsync (storeModifier, x => x.Store).Cast<BundleData> ()).Merge ()
                select bundleData
			);
		}

        private static IObservable<IEnumerable<Case>> GetSubstitutionCandidates(this Store self, string caseToSubstituteSpec)
        {
            // A null candidate spec means all current cases are substitution candidates

            if (caseToSubstituteSpec == null)
            {
                return self.CurrentCaseFrame ();
            }

            // An empty candidate spec means no substitution/version checking is required

            if (string.IsNullOrWhiteSpace (caseToSubstituteSpec))
            {
				// Whitespace-only specs also take this path, because null was already handled
				// above.
				return Observable.Return (Enumerable.Empty<Case> ());
            }

            // A non-empty spec means version checking is required and we select the cases that match the spec

            return
            (
                from caseFrame in self.CurrentCaseFrame ()
                select caseFrame.Where (c => c.Id.Match (caseToSubstituteSpec))
            );
        }
    }
}
