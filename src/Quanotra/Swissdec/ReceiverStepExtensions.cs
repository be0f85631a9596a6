/*
 * Turns receiver steps into a read-only map from receiver id to step kind, skipping steps that
 * have no kind.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.Immutable;

namespace Quanotra.Swissdec
{
    public static class ReceiverStepExtensions
    {
        public static IReadOnlyDictionary<ReceiverId, ReceiverStepKind> ToImmutableDictionary(this IEnumerable<ReceiverStep> self)
        {
            // Keys use the loose equality of ReceiverId, so a later step for an equal id
            // overwrites an earlier one.
            return self.Aggregate(ImmutableDictionary<ReceiverId, ReceiverStepKind>.Empty.ToBuilder(), (acc, stepInfo) => { if (stepInfo.StepKind.HasValue) acc[stepInfo.ReferenceId] = stepInfo.StepKind.Value; return acc; }).ToImmutable();
        }
    }
}
