/*
 * Answers case-level questions by scanning the manifest's per-receiver manifests, and recomputes
 * the case state kind from them. Most of the checks are true as soon as any single receiver
 * matches, and false when there are no receivers. The faulted checks also return true when the
 * case manifest itself carries a Fault. A step comparison against another manifest is allowed only
 * when both belong to the same case and hold the same number of receivers.
 */
using System;
using System.Linq;

namespace Quanotra
{
    using Swissdec;
    using Swissdec.Storage;

    public static class ICaseManifestDataExtensions
    {
        public static bool AnyReceiverHasError(this ICaseManifestData self)
        {
            return self.ReceiverManifests.Any(receiverManifest => receiverManifest.HasError());
        }

        public static bool AnyReceiverIsFaulted(this ICaseManifestData self)
        {
            if (self?.Fault != null)
            {
                return true;
            }

            return self.ReceiverManifests.Any(receiverManifest => receiverManifest.IsFaulted());
        }

        public static bool AnyReceiverIsCanceled(this ICaseManifestData self)
        {
            return self.ReceiverManifests.Any(r => r.IsCanceled());
        }

        public static bool AnyReceiverIsSubstituted(this ICaseManifestData self)
        {
            return self.ReceiverManifests.Any(r => r.IsSubstituted());
        }

        /// <summary>
        /// Applies the same per-receiver test as AnyReceiverIsCanceled.
        /// </summary>
        public static bool IsCanceled(this ICaseManifestData self)
        {
            return self.ReceiverManifests.Any(r => r.IsCanceled());
        }

        public static bool IsFailed(this ICaseManifestData self)
        {
            return self.ReceiverManifests.Any(r => r.IsFailed());
        }

        public static bool IsFaulted(this ICaseManifestData self)
        {
            if (self.Fault != null)
            {
                return true;
            }

            return self.ReceiverManifests.Any(r => r.IsFaulted());
        }

        /// <summary>
        /// True once at least one receiver has initialized links, not all of them; a manifest with
        /// no receivers yields false.
        /// </summary>
        public static bool AreLinksInitialized(this ICaseManifestData self)
        {
            return self.ReceiverManifests.Any(r => r.AreLinksInitialized());
        }

        public static bool AnyReceiverInEarlierStepThan(this ICaseManifestData self, ICaseManifestData other)
        {
            // Comparing a manifest with itself short-circuits to false before any of the checks
            // below.
            if (ReferenceEquals(self, other))
            {
                return false;
            }
            if (self.CaseGuid != other.CaseGuid)
            {
                throw new InvalidOperationException("Can not compare two manifests belonging to different cases");
            }
            // Only the counts are compared here; each receiver is then matched to its counterpart
            // in other through GetSibling.
            if (self.ReceiverManifests.Count() != other.ReceiverManifests.Count())
            {
                throw new InvalidOperationException("Given manifests should contain the same receivers");
            }
            return self.ReceiverManifests.Any(r => r.InEarlierStepThan(r.GetSibling(other)));
        }

        public static ICaseManifestData UpdateCaseStateKind(this ICaseManifestData self)
        {
            // The step kind of every receiver is coerced together with the current case state and
            // the error flag, and the resulting manifest is returned.
            var caseStateKind = self.ReceiverManifests
                .Select(receiverManifest => receiverManifest.StepKind)
                .CoerceCaseState(self.CaseState, self.AnyReceiverHasError());

            return self.SetCaseStateKind(caseStateKind);
        }
    }
}
