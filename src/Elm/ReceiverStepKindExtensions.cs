/*
 * Derives case states, polling states and progress checks from receiver step kinds. Several checks
 * compare enum positions rather than exact values, so the declared order of ReceiverStepKind
 * matters. A frozen case state passes through both coercions untouched.
 */
using System.Linq;
using Quanotra.Swissdec;

namespace Elm
{
	public static class ReceiverStepKindExtensions
	{
		public static CaseStateKind CoerceCaseState(this System.Collections.Generic.IEnumerable<ReceiverStepKind> self, CaseStateKind caseState, bool hasCustomError)
		{
			// A frozen case state or an empty step list leaves the case state as given.
			if (caseState.IsFreezed() || !self.Any ())
			{
				return caseState;
			}

			bool statusOfAll(ReceiverStepKind s) => s == ReceiverStepKind.Completed;
			bool statusOfAnyAsError(ReceiverStepKind s) => s == ReceiverStepKind.Error;
			bool statusOfAnyAsUndef(ReceiverStepKind s) => s == ReceiverStepKind.Undefined;

			// Checks run in priority order: all Completed wins even over hasCustomError, then any
			// Error or a custom error, then all Undefined, else Active. For example, {Completed,
			// Error} gives Error and {Completed, Ready} gives Active.
			if (self.All (statusOfAll))
			{
				return CaseStateKind.Completed;
			}

			if (hasCustomError || self.Any (statusOfAnyAsError))
			{
				return CaseStateKind.Error;
			}

			if (self.All (statusOfAnyAsUndef))
			{
				return CaseStateKind.Undefined;
			}

			return CaseStateKind.Active;
		}


		public static CaseStateKind CoerceCaseState(this ReceiverStepKind self, CaseStateKind caseState)
		{
			if (caseState.IsFreezed ())
			{
				return caseState;
			}

			// Maps Undefined, Completed and Error to the case state of the same name, and every
			// other step kind to Active.
			switch (self)
			{
				case ReceiverStepKind.Undefined:
					return CaseStateKind.Undefined;

				case ReceiverStepKind.Completed:
					return CaseStateKind.Completed;

				case ReceiverStepKind.Error:
					return CaseStateKind.Error;

				default:
					return CaseStateKind.Active;
			}
		}


		public static bool IsAccepted(this ReceiverStepKind self)
		{
			// True for kinds ordered after WaitingForAgreement, except Error.
			return self > ReceiverStepKind.WaitingForAgreement && self != ReceiverStepKind.Error;
		}


		public static PollingStateKind GuessPollingState(this ReceiverStepKind self)
		{
			switch (self)
			{
				// Ready idles. Undefined, Completed, Error and the waits for manual release or
				// result integration stop polling. Every other kind keeps it running.
				case ReceiverStepKind.Ready:
					return PollingStateKind.Idle;

				case ReceiverStepKind.Undefined:
				case ReceiverStepKind.WaitingForManualCompletionRelease:
				case ReceiverStepKind.WaitingForResultIntegration:
				case ReceiverStepKind.Completed:
				case ReceiverStepKind.Error:
					return PollingStateKind.Stopped;

				default:
					return PollingStateKind.Running;
			}
		}


		public static bool IsTransmissionCompleted(this ReceiverStepKind self)
		{
			// True for Completed, Error, WaitingForResultIntegration and
			// WaitingForManualCompletionRelease.
			return self.IsDone() || self.IsWaitingForResultIntegration() || self.IsWaitingForManualCompletionRelease();
		}


		public static bool IsWaitingForManualCompletionRelease(this ReceiverStepKind self)
		{
			return self == ReceiverStepKind.WaitingForManualCompletionRelease;
		}

		public static bool IsWaitingForCompletionRelease(this ReceiverStepKind self)
		{
			return self == ReceiverStepKind.WaitingForCompletionRelease || self == ReceiverStepKind.WaitingForManualCompletionRelease;
		}

		public static bool IsCompletionReleased(this ReceiverStepKind self)
		{
			// True only for kinds ordered strictly after both WaitingForAgreement and
			// WaitingForCompletionRelease.
			return self > ReceiverStepKind.WaitingForAgreement && self > ReceiverStepKind.WaitingForCompletionRelease;
		}

		public static bool IsWaitingForOrDoneWithCompletionRelease(this ReceiverStepKind self)
		{
			// Covers both waiting-for-release kinds plus every kind ordered at or after
			// WaitingForCompletionRelease.
			return self.IsWaitingForCompletionRelease() || self >= ReceiverStepKind.WaitingForCompletionRelease;
		}


		public static bool IsWaitingForResultIntegration(this ReceiverStepKind self)
		{
			return self == ReceiverStepKind.WaitingForResultIntegration;
		}

		public static bool IsResultIntegrated(this ReceiverStepKind self)
		{
			return self > ReceiverStepKind.WaitingForResultIntegration;
		}


		public static bool IsWaiting(this ReceiverStepKind self)
		{
			return self.IsWaitingForCompletionRelease() || self.IsWaitingForResultIntegration();
		}


		public static bool IsCompleted(this ReceiverStepKind self)
		{
			return self == ReceiverStepKind.Completed;
		}


		public static bool IsError(this ReceiverStepKind self)
		{
			return self == ReceiverStepKind.Error;
		}


		public static bool IsDone(this ReceiverStepKind self)
		{
			return self.IsCompleted() || self.IsError();
		}
	}
}
