/*
 * Classifies request states: which ones are polled, which request kind each belongs to, and a name
 * qualified by that kind for display. GetRequestKind checks GetStatusStates before GetResultStates
 * and treats every other state as Send, so a state added to neither list counts as Send.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quanotra
{
    public static class RequestStateKindExtensions
    {
        public static bool IsPollable(this Swissdec.RequestStateKind self)
        {
            return RequestStateKindExtensions.PollableStates.Contains(self);
        }

        /// <summary>
        /// Compares by enum order against the first element of PollableStates,
        /// ValidityPlausibilityChecking, so moving another state to the front of that list changes
        /// this test.
        /// </summary>
        public static bool InPollingScope(this Swissdec.RequestStateKind self)
        {
            return self >= RequestStateKindExtensions.PollableStates.First();
        }

        /// <summary>
        /// Example: Pending gives "GetStatus.Pending", because Pending is in GetStatusStates.
        /// </summary>
        public static string FullName(this Swissdec.RequestStateKind self)
        {
            return string.Format("{0}.{1}", self.GetRequestKind(), self);
        }

        public static Swissdec.RequestKind GetRequestKind(this Swissdec.RequestStateKind self)
        {
            if (GetStatusStates.Contains(self))
            {
                return Swissdec.RequestKind.GetStatus;
            }
            if (GetResultStates.Contains(self))
            {
                return Swissdec.RequestKind.GetResult;
            }
            return Swissdec.RequestKind.Send;
        }

        private static IEnumerable<Swissdec.RequestStateKind> PollableStates
        {
            get
            {
                yield return Swissdec.RequestStateKind.ValidityPlausibilityChecking;
                yield return Swissdec.RequestStateKind.Pending;
                yield return Swissdec.RequestStateKind.NotSupported;
                yield return Swissdec.RequestStateKind.CompletionReleaseIsMissing;
                yield return Swissdec.RequestStateKind.Processing;
            }
        }

        private static IEnumerable<Swissdec.RequestStateKind> GetStatusStates
        {
            get
            {
                yield return Swissdec.RequestStateKind.ValidityPlausibilityChecking;
                yield return Swissdec.RequestStateKind.Pending;
                yield return Swissdec.RequestStateKind.JobFinished;
            }
        }

        /// <summary>
        /// Shares NotSupported, CompletionReleaseIsMissing and Processing with PollableStates, so
        /// those pollable states map to GetResult, while ValidityPlausibilityChecking and Pending
        /// map to GetStatus.
        /// </summary>
        private static IEnumerable<Swissdec.RequestStateKind> GetResultStates
        {
            get
            {
                yield return Swissdec.RequestStateKind.NotSupported;
                yield return Swissdec.RequestStateKind.CompletionReleaseIsMissing;
                yield return Swissdec.RequestStateKind.Processing;
                yield return Swissdec.RequestStateKind.Error;
                yield return Swissdec.RequestStateKind.Success;
            }
        }
    }
}
