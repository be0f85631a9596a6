/*
 * Pairs a receiver id with its state kind; two states are equal when their ids are loosely equal
 * and their kinds match. ByReceiverIdComparer compares by id alone, so it treats states of one
 * receiver as duplicates whatever their kind.
 */
using System;
using System.Collections.Generic;
using Alririo.Collections;

namespace Quanotra.Swissdec
{
    public class ReceiverState : IEquatable<ReceiverState>
    {
        public readonly ReceiverId ReferenceId;
        public readonly ReceiverStateKind StateKind;

        public ReceiverState(ReceiverId referenceId, ReceiverStateKind stateKind)
        {
            ReferenceId = referenceId;
            StateKind = stateKind;
        }

        public override string ToString()
        {
            return string.Format("{0}->{1}", ReferenceId, StateKind);
        }

        public static IEqualityComparer<ReceiverState> ByReceiverIdComparer = AnonymousEqualityComparer.Create<ReceiverState, ReceiverId>(pi => pi.ReferenceId);

        public override int GetHashCode()
        {
            // A null ReferenceId throws NullReferenceException here and in Equals, because the
            // constructor accepts null.
            return ReferenceId.GetHashCode() ^ StateKind.GetHashCode();
        }
        
        public override bool Equals(object obj)
        {
            return Equals(obj as ReceiverState);
        }

        public bool Equals(ReceiverState other)
        {
            return other != null && ReferenceId.Equals(other.ReferenceId) && StateKind == other.StateKind;
        }
    }
}
