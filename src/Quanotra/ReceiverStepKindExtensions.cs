/*
 * Derives case states, polling states and progress checks from receiver step kinds. Several checks
 * compare with < and >, so they depend on the declaration order of ReceiverStepKind, and
 * reordering that enum changes their results. The collection overload of CoerceCaseState
 * summarizes the steps of many receivers and the single overload handles one step; both leave a
 * frozen case state untouched.
 */
using System.Collections.Generic;
using System.Linq;
using Quanotra.Swissdec;

namespace Quanotra
{
    public static class ReceiverStepKindExtensions
    {
        /// <summary>
        /// Enumerates self several times, so a lazy sequence is rebuilt on each pass. For example,
        /// {Completed, Error} gives Error, {Undefined, Ready} gives Active, and {Completed,
        /// Completed} gives Completed even when hasCustomError is true.
        /// </summary>
        public static Swissdec.CaseStateKind CoerceCaseState(this IEnumerable<Swissdec.ReceiverStepKind> self, Swissdec.CaseStateKind caseState, bool hasCustomError)
        {
            // A frozen state (Completed or later) and an empty step list both keep the incoming
            // case state.
            if (caseState.IsFreezed() || !self.Any())
            {
                return caseState;
            }
            if (self.All(s => s == Swissdec.ReceiverStepKind.Completed))
            {
                return Swissdec.CaseStateKind.Completed;
            }
            // A custom error forces Error only when not every step is Completed.
            if (hasCustomError || self.Any(s => s == Swissdec.ReceiverStepKind.Error))
            {
                return Swissdec.CaseStateKind.Error;
            }
            if (self.All(s => s == Swissdec.ReceiverStepKind.Undefined))
            {
                return Swissdec.CaseStateKind.Undefined;
            }
            // Any other mix, including some Completed steps alongside pending ones, counts as
            // Active.
            return Swissdec.CaseStateKind.Active;
        }

        /// <summary>
        /// Applies the same mapping as the collection overload to a single step, but takes no
        /// custom error flag, so Error comes only from the step itself.
        /// </summary>
        public static Swissdec.CaseStateKind CoerceCaseState(this Swissdec.ReceiverStepKind self, Swissdec.CaseStateKind caseState)
        {
            if (caseState.IsFreezed())
            {
                return caseState;
            }
            switch (self)
            {
                case Swissdec.ReceiverStepKind.Undefined: return Swissdec.CaseStateKind.Undefined;
                case Swissdec.ReceiverStepKind.Completed: return Swissdec.CaseStateKind.Completed;
                case Swissdec.ReceiverStepKind.Error: return Swissdec.CaseStateKind.Error;
                default: return Swissdec.CaseStateKind.Active;
            }
        }

        /// <summary>
        /// True for any step declared after WaitingForManualCompletionRelease, except Error.
        /// </summary>
        public static bool IsAccepted(this Swissdec.ReceiverStepKind self)
        {
            return
                self > Swissdec.ReceiverStepKind.WaitingForManualCompletionRelease
                && self != Swissdec.ReceiverStepKind.Error;
        }

        /// <summary>
        /// Ready maps to Idle and the listed waiting and terminal steps map to Stopped. Every other
        /// kind keeps polling as Running, including WaitingForCompletionRelease without the manual
        /// variant.
        /// </summary>
        public static Swissdec.PollingStateKind GuessPollingState(this Swissdec.ReceiverStepKind self)
        {
            switch (self)
            {
                case Swissdec.ReceiverStepKind.Ready:
                    return Swissdec.PollingStateKind.Idle;
                case Swissdec.ReceiverStepKind.Undefined:
                case Swissdec.ReceiverStepKind.WaitingForManualCompletionRelease:
                case Swissdec.ReceiverStepKind.WaitingForResultIntegration:
                case Swissdec.ReceiverStepKind.Completed:
                case Swissdec.ReceiverStepKind.Error:
                    return Swissdec.PollingStateKind.Stopped;
                default:
                    return Swissdec.PollingStateKind.Running;
            }
        }

        /// <summary>
        /// True once sending is over: Completed, Error, WaitingForResultIntegration or
        /// WaitingForManualCompletionRelease.
        /// </summary>
        public static bool IsTransmissionCompleted(this Swissdec.ReceiverStepKind self)
        {
            return self.IsDone() || self.IsWaitingForResultIntegration() || self.IsWaitingForManualCompletionRelease();
        }

        public static bool IsWaitingForManualCompletionRelease(this Swissdec.ReceiverStepKind self)
        {
            return self == Swissdec.ReceiverStepKind.WaitingForManualCompletionRelease;
        }

        public static bool IsWaitingForCompletionRelease(this Swissdec.ReceiverStepKind self)
        {
            return self == Swissdec.ReceiverStepKind.WaitingForCompletionRelease || self == Swissdec.ReceiverStepKind.WaitingForManualCompletionRelease;
        }

        /// <summary>
        /// The kind must be declared after both waiting-for-release values, whichever of the two
        /// comes later.
        /// </summary>
        public static bool IsCompletionReleased(this Swissdec.ReceiverStepKind self)
        {
            return
                self > Swissdec.ReceiverStepKind.WaitingForManualCompletionRelease
                && self > Swissdec.ReceiverStepKind.WaitingForCompletionRelease;
        }

        public static bool IsWaitingForOrDoneWithCompletionRelease(this Swissdec.ReceiverStepKind self)
        {
            // The first test keeps the manual wait included even if it is declared before
            // WaitingForCompletionRelease. The second test accepts everything from
            // WaitingForCompletionRelease onward.
            return self.IsWaitingForCompletionRelease() || !(self < Swissdec.ReceiverStepKind.WaitingForCompletionRelease);
        }

        public static bool IsWaitingForResultIntegration(this Swissdec.ReceiverStepKind self)
        {
            return self == Swissdec.ReceiverStepKind.WaitingForResultIntegration;
        }

        public static bool IsResultIntegrated(this Swissdec.ReceiverStepKind self)
        {
            // Relies on enum order: every kind declared after WaitingForResultIntegration counts
            // as integrated.
            return self > Swissdec.ReceiverStepKind.WaitingForResultIntegration;
        }

        public static bool IsWaiting(this Swissdec.ReceiverStepKind self)
        {
            return self.IsWaitingForCompletionRelease() || self.IsWaitingForResultIntegration();
        }

        public static bool IsCompleted(this Swissdec.ReceiverStepKind self)
        {
            return self == Swissdec.ReceiverStepKind.Completed;
        }

        public static bool IsError(this Swissdec.ReceiverStepKind self)
        {
            return self == Swissdec.ReceiverStepKind.Error;
        }

        public static bool IsDone(this Swissdec.ReceiverStepKind self)
        {
            return self.IsCompleted() || self.IsError();
        }
    }
}
