/*
 * Pairs a receiver id with an optional step kind; equality needs loosely equal ids and equal
 * kinds, while ByReceiverIdComparer keys on the id alone.
 */
using System;
using System.Collections.Generic;
using Alririo;
using Alririo.Collections;

namespace Quanotra.Swissdec
{
    public class ReceiverStep : IEquatable<ReceiverStep>
    {
        public readonly ReceiverId ReferenceId;
        public readonly ReceiverStepKind? StepKind;

        public ReceiverStep(ReceiverId referenceId, ReceiverStepKind? stepKind)
        {
            ReferenceId = referenceId;
            StepKind = stepKind;
        }

        public override string ToString()
        {
            return string.Format("{0}->{1}", ReferenceId, StepKind);
        }

        public static IEqualityComparer<ReceiverStep> ByReceiverIdComparer = AnonymousEqualityComparer.Create<ReceiverStep, ReceiverId>(pi => pi.ReferenceId);

        public override int GetHashCode()
        {
            // A null ReferenceId throws NullReferenceException, because the constructor does not
            // check it.
            return ReferenceId.GetHashCode() ^ StepKind.GetHashCodeEx();
        }
        
        public override bool Equals(object obj)
        {
            return Equals(obj as ReceiverStep);
        }

        public bool Equals(ReceiverStep other)
        {
            // Under nullable comparison, two missing step kinds are equal, while a missing and a
            // present kind are not.
            return other != null && ReferenceId.Equals(other.ReferenceId) && StepKind == other.StepKind;
        }
    }
}
