/*
 * Tells whether a receiver state kind is one of the five states listed in PollableStates, using a
 * linear membership test.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quanotra
{
    public static class ReceiverStateKindExtensions
    {
        public static bool IsPollable(this Swissdec.ReceiverStateKind self)
        {
            return ReceiverStateKindExtensions.PollableStates.Contains(self);
        }

        /// <summary>
        /// The iterator yields the same five values on every IsPollable call, so adding a state
        /// here makes it pollable.
        /// </summary>
        private static IEnumerable<Swissdec.ReceiverStateKind> PollableStates
        {
            get
            {
                yield return Swissdec.ReceiverStateKind.ValidityPlausibilityChecking;
                yield return Swissdec.ReceiverStateKind.Delayed;
                yield return Swissdec.ReceiverStateKind.NotSupported;
                yield return Swissdec.ReceiverStateKind.CompletionReleaseIsMissing;
                yield return Swissdec.ReceiverStateKind.Processing;
            }
        }
    }
}
