/*
 * Extension methods that let a stored case, or a sequence of cases, be queried for its bundles,
 * messages and documents, compared with an older case, and checked against the drawer it ought to
 * sit in. A case's stowing drawer kind comes from its manifest's state kind together with its
 * canceled and faulted flags. IsStowed compares that kind with the drawer kind in the case's id.
 * Persisting an exception or an error goes through the manifest and hands back the case object
 * from that call's result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quanotra
{
    using System.Collections.Immutable;
    using Swissdec;
    using Swissdec.Storage;

    public static class CaseExtensions
    {
        public static IEnumerable<IMessage> Messages(this IStoreCase self)
        {
            return self.Bundles.Messages();
        }

        public static IEnumerable<IDocument> Documents(this IStoreCase self)
        {
            return self.Bundles.Documents();
        }

        public static IEnumerable<IStoreBundle> Bundles(this IEnumerable<IStoreCase> self)
        {
            return self.SelectMany(x => x.Bundles);
        }

        public static IEnumerable<IMessage> Messages(this IEnumerable<IStoreCase> self)
        {
            return self.SelectMany(x => x.Messages());
        }

        public static IEnumerable<IDocument> Documents(this IEnumerable<IStoreCase> self)
        {
            return self.SelectMany(x => x.Documents());
        }

        /// <summary>
        /// The receiver is the newer case and older is the baseline, in the order
        /// CaseChanges.Create takes them.
        /// </summary>
        public static CaseChanges GetChanges(this IStoreCase self, IStoreCase older, IEqualityComparer<CaseId> caseIdComparer = null)
        {
            return CaseChanges.Create(self, older, caseIdComparer);
        }

        public static DrawerKind CurrentDrawerKind(this IStoreCase self)
        {
            return self.Id.DrawerId.Kind;
        }

        public static DrawerKind StowingDrawerKind(this IStoreCase self)
        {
            var m = self.Manifest;

            // The case state kind, the canceled flag and the faulted flag are all read from the
            // same manifest.
            return CaseStateKindExtensions.ToStowingDrawerKind(m.CaseStateKind(), m.IsCanceled(), m.IsFaulted());
        }

        public static bool IsStowed(this IStoreCase self)
        {
            return self.Id.DrawerId.Kind == self.StowingDrawerKind();
        }

        /// <summary>
        /// Returns the case taken from the result of the manifest call, not self, so callers should
        /// carry on with the returned case.
        /// </summary>
        public static IStoreCase PersistException(this IStoreCase self, Exception e, ReceiverId specificReferenceId)
        {
            var store = self.Manifest.PersistException(e, specificReferenceId).Case;

            return store;
        }

        public static IStoreCase PersistError(this IStoreCase self, Exception e, IEnumerable<ReceiverId> referenceIds, Func<IReceiverManifestData, IReceiverManifestData> additionalChanges)
        {
            var store = self.Manifest.PersistError(e, referenceIds, additionalChanges).Case;

            return store;
        }
    }
}
