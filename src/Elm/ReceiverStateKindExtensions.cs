/*
 * Tells whether a receiver state is pollable by membership in a fixed list of five kinds, which
 * the iterator rebuilds on each call.
 */
using System.Collections.Generic;
using System.Linq;

namespace Elm
{
	public static class ReceiverStateKindExtensions
	{
		public static bool IsPollable(this ReceiverStateKind self)
		{
			return PollableStates.Contains(self);
		}


		static IEnumerable<ReceiverStateKind> PollableStates
		{
			get
			{
				yield return ReceiverStateKind.ValidityPlausibilityChecking;
				yield return ReceiverStateKind.Delayed;
				yield return ReceiverStateKind.NotSupported;
				yield return ReceiverStateKind.CompletionReleaseIsMissing;
				yield return ReceiverStateKind.Processing;
			}
		}
	}
}
