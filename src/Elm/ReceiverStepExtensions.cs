/*
 * Folds receiver steps into an immutable map from receiver id to step kind.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace Elm
{
	public static class ReceiverStepExtensions
	{
		public static IReadOnlyDictionary<ReceiverId,ReceiverStepKind> ToImmutableDictionary(this IEnumerable<ReceiverStep> self)
		{
			return
				self
					.Aggregate
					(
						ImmutableDictionary.Create<ReceiverId, ReceiverStepKind> ().ToBuilder (),
						(acc, stepInfo) => {
							// Steps with no kind are skipped, and a later step whose id equals an
							// earlier key overwrites that key's kind.
							if (stepInfo.StepKind != null)
							{
								acc[stepInfo.ReferenceId] = stepInfo.StepKind.Value;
							}

							return acc;
						}
					)
					.ToImmutable ();
		}
	}
}
