/*
 * Adds status queries and an immutable update helper to receiver manifest entries. Several
 * predicates accept a null entry and answer false, and the combined ones such as IsFailed and
 * IsDone are built from the single checks. With merges optional new values into a copy, never lets
 * the step go backwards and hands back the same instance when nothing changes, so a reference
 * comparison shows whether an update did anything.
 */
using System.Linq;
using Quanotra.Swissdec;

namespace Quanotra.Swissdec.Storage
{
    public static class IReceiverManifestDataExtensions
    {
        /// <summary>
        /// A receiver counts as canceled as soon as a next case Guid has been recorded, whatever
        /// its step.
        /// </summary>
        public static bool IsCanceled(this IReceiverManifestData self)
        {
            if (self == null)
            {
                return false;
            }

            return self.NextCaseGuid.HasValue;
        }

        /// <summary>
        /// Substituted means a successor case Guid is present.
        /// </summary>
        public static bool IsSubstituted(this IReceiverManifestData self)
        {
            if (self == null)
            {
                return false;
            }

            return self.SuccessorCaseGuid.HasValue;
        }
        
        public static bool IsAccepted(this IReceiverManifestData self)
        {
            if (self == null)
            {
                return false;
            }

            return self.StepKind.IsAccepted();
        }
        
        public static bool AreLinksInitialized(this IReceiverManifestData self)
        {
            // A missing previous case Guid counts as initialized; a present one must differ from
            // CaseGuid.NotInitialized.
            if (self.PreviousCaseGuid.HasValue)
            {
                return self.PreviousCaseGuid != CaseGuid.NotInitialized;
            }
            return true;
        }

        public static bool IsPaused(this IReceiverManifestData self)
        {
            if (self == null)
            {
                return false;
            }

            return self.PollingState == PollingStateKind.Paused;
        }


        public static bool IsFaulted(this IReceiverManifestData self)
        {
            // The null-conditional makes a null entry read as not faulted.
            return (self?.Fault) != null;
        }

        public static bool HasError(this IReceiverManifestData self)
        {
            return (self?.Error) != null;
        }

        public static bool IsFailed(this IReceiverManifestData self)
        {
            // Fault and Error are checked separately, and either one alone marks the entry failed.
            return self.IsFaulted() || self.HasError();
        }

        public static bool IsCompleted(this IReceiverManifestData self)
        {
            return self.StepKind.IsCompleted();
        }

        public static bool IsDone(this IReceiverManifestData self)
        {
            // Done covers failure and cancellation as well as a completed step, so a canceled or
            // faulted entry is done at any step.
            return self.IsFailed() || self.IsCanceled() || self.IsCompleted();
        }

        public static bool IsTransmissionCompleted(this IReceiverManifestData self)
        {
            // Like IsDone, except that the step only has to satisfy IsTransmissionCompleted.
            return self.IsFailed() || self.IsCanceled() || self.StepKind.IsTransmissionCompleted();
        }

        public static bool InEarlierStepThan(this IReceiverManifestData self, IReceiverManifestData other)
        {
            var selfStepKind = self?.StepKind;
            var otherStepKind = other?.StepKind;

            // A lifted comparison of nullable steps is false when either side is null, so a
            // missing entry is never in an earlier step than another.
            return selfStepKind < otherStepKind
                && selfStepKind.HasValue
                && otherStepKind.HasValue;
        }

        public static IReceiverManifestData GetSibling(this IReceiverManifestData self, ICaseManifestData other)
        {
            // Matches by receiver Id: gives null when the other case has no such receiver, and
            // SingleOrDefault throws if it lists the Id twice.
            return other
                .ReceiverManifests
                .SingleOrDefault(o => o.Id == self.Id);
        }

        public static IReceiverManifestData With
        (
            this IReceiverManifestData self,
            ReceiverStepKind? stepKind = null,
            System.Guid? previousCaseGuid = null,
            System.Guid? nextCaseGuid = null,
            System.Guid? predecessorCaseGuid = null,
            System.Guid? successorCaseGuid = null,
            ExceptionMemo fault = null,
            ExceptionMemo error = null,
            PollingStateKind ? pollingStateKind = null
        )
        {
            // A null argument means keep the current value, so With cannot clear Fault or Error;
            // clearing a fault needs SetFault, which builds its copy directly.
            var nextStepKind = stepKind ?? self.StepKind;
            // Merging of each case Guid is left to CaseGuid.Set, with the requested value first
            // and the current one second.
            var nextPreviousCaseGuid = CaseGuid.Set(previousCaseGuid, self.PreviousCaseGuid);
            var nextNextCaseGuid = CaseGuid.Set(nextCaseGuid, self.NextCaseGuid);
            var nextPredecessorCaseGuid = CaseGuid.Set(predecessorCaseGuid, self.PredecessorCaseGuid);
            var nextSuccessorCaseGuid = CaseGuid.Set(successorCaseGuid, self.SuccessorCaseGuid);
            var nextFault = fault ?? self.Fault;
            var nextError = error ?? self.Error;
            var nextPollingStateKind = pollingStateKind ?? self.PollingState;

            // Steps only move forward: asking for a step that sorts before the current one keeps
            // the current step, and if nothing else changed the same instance comes back.
            if (nextStepKind < self.StepKind)
            {
                nextStepKind = self.StepKind;
            }

            // Fault and Error are compared by reference, since ExceptionMemo does not override
            // equality; only passing back the same memo counts as unchanged.
            if ((nextStepKind == self.StepKind)
                && (nextPreviousCaseGuid == self.PreviousCaseGuid)
                && (nextNextCaseGuid == self.NextCaseGuid)
                && (nextPredecessorCaseGuid == self.PredecessorCaseGuid)
                && (nextSuccessorCaseGuid == self.SuccessorCaseGuid)
                && (nextFault == self.Fault)
                && (nextError == self.Error)
                && (nextPollingStateKind == self.PollingState))
            {
                return self;
            }

            // The receiver Id is carried over as is; only the merged fields can differ from the
            // original.
            return new ReceiverManifestData
            (
                self.Id,
                nextStepKind,
                nextPreviousCaseGuid,
                nextNextCaseGuid,
                nextPredecessorCaseGuid,
                nextSuccessorCaseGuid,
                nextFault,
                nextError,
                nextPollingStateKind
            );
        }
    }
}
