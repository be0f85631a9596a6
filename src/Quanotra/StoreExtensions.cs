/*
 * Extension methods for navigating a store by typed ids, flattening it into cases, bundles,
 * messages and documents, and deriving changes between store revisions. Store updates hand back a
 * store, so multi-step operations thread the latest store from one step to the next. Link
 * initialization persists each receiver substitution domain in turn and then cleans up links that
 * are still uninitialized. Stowing moves cases and then cleans the resulting store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Alririo.Linq;
using Alririo.Reactive.Linq;
using Quanotra.Swissdec;

namespace Quanotra
{
    using Swissdec;
    using Swissdec.Storage;

    public static partial class StoreExtensions
    {
        public static StoreChanges GetChanges(this IStore self, IStore older, IEqualityComparer<CaseId> caseIdComparer = null)
        {
            return StoreChanges.Create(self, older, caseIdComparer);
        }

        public static IDrawer ActiveDrawer(this IStore self)
        {
            return self.AddDrawer(DrawerKind.Active);
        }

        /// <summary>
        /// Each lookup walks down from the drawer named in the id, one level per id part, to the
        /// requested item.
        /// </summary>
        public static IStoreCase GetCase(this IStore self, CaseId id)
        {
            return self.GetDrawer(id.DrawerId).GetCase(id);
        }

        public static IStoreBundle GetBundle(this IStore self, BundleId id)
        {
            return self.GetDrawer(id.DrawerId).GetCase(id.CaseId).GetBundle(id);
        }

        public static IMessage GetMessage(this IStore self, MessageId id)
        {
            return self.GetDrawer(id.DrawerId).GetCase(id.CaseId).GetBundle(id.BundleId).GetMessage(id);
        }

        public static IDocument GetDocument(this IStore self, DocumentId id)
        {
            return self.GetDrawer(id.DrawerId).GetCase(id.CaseId).GetBundle(id.BundleId).GetMessage(id.MessageId).GetDocument(id);
        }
        
        /// <summary>
        /// Filters only on drawer kind; FaultFreeCases also drops cases whose manifest is faulted,
        /// even when they sit outside the Fault drawer.
        /// </summary>
        public static IEnumerable<IDrawer> FaultFreeDrawers(this IStore self)
        {
            return self.Drawers.Where(drawer => drawer.Id.Kind != DrawerKind.Fault);
        }

        public static IEnumerable<IStoreCase> FaultFreeCases(this IStore self)
        {
            return self.FaultFreeDrawers().Cases().Where(c => !c.Manifest.IsFaulted());
        }

        public static IEnumerable<IStoreCase> Cases(this IStore self)
        {
            return self.Drawers.Cases();
        }

        public static IEnumerable<IStoreBundle> Bundles(this IStore self)
        {
            // Bundles are collected through the drawers' Steps extension.
            return self.Drawers.Steps();
        }

        public static IEnumerable<IMessage> Messages(this IStore self)
        {
            return self.Drawers.Messages();
        }

        public static IEnumerable<IDocument> Documents(this IStore self)
        {
            return self.Drawers.Documents();
        }

        public static IEnumerable<IDrawer> Drawers(this IEnumerable<IStore> self)
        {
            return self.SelectMany(x => x.Drawers);
        }

        public static IEnumerable<IStoreCase> Cases(this IEnumerable<IStore> self)
        {
            return self.SelectMany(x => x.Cases());
        }

        public static IEnumerable<IStoreBundle> Bundles(this IEnumerable<IStore> self)
        {
            return self.SelectMany(x => x.Bundles());
        }

        public static IEnumerable<IMessage> Messages(this IEnumerable<IStore> self)
        {
            return self.SelectMany(x => x.Messages());
        }

        public static IEnumerable<IDocument> Documents(this IEnumerable<IStore> self)
        {
            return self.SelectMany(x => x.Documents());
        }

        /// <summary>
        /// For source revisions A, B, C this emits changes for B against A and then C against B;
        /// the first revision only seeds the pairing. Null results from StoreChanges.Create are
        /// dropped.
        /// </summary>
        public static IObservable<StoreChanges> GetChanges(this IObservable<IStore> self, IEqualityComparer<CaseId> caseIdComparer = null)
        {
            return Observable.Create<StoreChanges>(observer =>
            {
                // Publish shares one subscription to the source between the Zip and its Skip(1)
                // branch; without it each branch would subscribe separately.
                var revision = self.Publish();

                var d1 = revision
                    .Zip(revision.Skip(1), (previous, current) => StoreChanges
                        .Create(current, previous, caseIdComparer))
                    .NonNull()
                    .Subscribe(observer);

                // Connect runs only after the pipeline has subscribed, so the first revision is
                // not emitted before anyone listens. Disposing the composite tears down both.
                var d2 = revision.Connect();

                return new CompositeDisposable(d1, d2);
            });
        }

        public static IStore EnsureCaseLinksInitialized(this IStore self)
        {
            try
            {
                // ToArray builds every domain before persisting starts, and each Persist result
                // replaces self for the next domain.
                ReceiverSubstitutionDomain.Create(self.ToCaseSubstitutionInfos())
                    .ToArray()
                    .ForEach(domain => { self = domain.Persist(self); });

                return self.CleanUninitializedCaseLinks();
            }
            catch
            {
                return self;
            }
        }

        /// <summary>
        /// True only when every case's manifest reports initialized links; a store with no cases
        /// yields true.
        /// </summary>
        public static bool CaseLinksInitialized(this IStore self)
        {
            return self.Cases().Select(x => x.Manifest)
                .All(m => m.AreLinksInitialized());
        }

        public static IStore Stow(this IStore self)
        {
            // The moves reported by the Stow overload are discarded; only the cleaned store is
            // returned.
            IEnumerable<CaseMoveInfo> moves;

            return self
                   .Stow(out moves)
                   .Clean();
        }

        private static IEnumerable<ICaseSubstitutionInfo> ToCaseSubstitutionInfos(this IStore self)
        {
            return self
                   .Cases()
                   .Select(c => CaseSubstitutionInfo.Create(c))
                   .NonNull();
        }

        private static IStore CleanUninitializedCaseLinks(this IStore self)
        {
            var store = self;

            // Case ids come from the original store, but each manifest is looked up in the store
            // built so far, so each cleanup sees the previous one's result.
            self.CaseIds()
                .ForEach(caseId => { store = store.GetCase(caseId).Manifest.CleanUninitializedLinks().Store; });

            return store;
        }
    }
}
