/*
 * Pairs a receiver id with an optional step kind and folds a sequence of such pairs into an
 * immutable map from each receiver to its step kind. Pairs without a kind are skipped, and a later
 * pair replaces an earlier one for the same receiver.
 */
using System.Collections.Immutable;
using System.Linq;

namespace Quanotra.Swissdec
{
    
    public struct ReceiverStepInfo
    {

        public readonly ReceiverId ReferenceId;
        public readonly ReceiverStepKind? StepKind;

        public ReceiverStepInfo(ReceiverId referenceId, ReceiverStepKind? stepKind)
        {
            ReferenceId = referenceId;
            StepKind = stepKind;
        }

        public override string ToString()
        {
            // A null StepKind interpolates as empty, so the text then ends in "->".
            return $"{ReferenceId}->{StepKind}";
        }
    }

    public static class ReceiverStepInfoExtensions
    {
        public static System.Collections.Generic.IReadOnlyDictionary<ReceiverId, ReceiverStepKind> Reduce(this System.Collections.Generic.IEnumerable<ReceiverStepInfo> self)
        {
            return self.Aggregate(ImmutableDictionary<ReceiverId, ReceiverStepKind>.Empty.ToBuilder(), (acc, stepInfo) =>
            {
                // Skipping null keeps any earlier kind, so [(A,k1),(A,null)] yields A->k1, while
                // [(A,k1),(A,k2)] yields A->k2.
                if (stepInfo.StepKind != null)
                {
                    acc[stepInfo.ReferenceId] = stepInfo.StepKind.Value;
                }
                return acc;
            }).ToImmutable();
        }

    }
}
