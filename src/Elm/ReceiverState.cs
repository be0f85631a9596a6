/*
 * Pairs a receiver id with a receiver state kind as an immutable value compared on both fields.
 */
using System;
using System.Collections.Generic;
using Alririo.Collections;

namespace Elm
{
	public class ReceiverState : IEquatable<ReceiverState>
	{
		public ReceiverState(ReceiverId referenceId, ReceiverStateKind stateKind)
		{
			this.ReferenceId = referenceId;
			this.StateKind = stateKind;
		}


		public readonly ReceiverId				ReferenceId;

		public readonly ReceiverStateKind		StateKind;


		/// <summary>
		/// Compares states by their receiver id alone, ignoring the state kind.
		/// </summary>
		public static IEqualityComparer<ReceiverState> ByReceiverIdComparer
			= AnonymousEqualityComparer.Create<ReceiverState, ReceiverId>(pi => pi.ReferenceId);


		public override string ToString()
		{
			return $"{this.ReferenceId}->{this.StateKind}";
		}


		public override int GetHashCode()
		{
			return this.ReferenceId.GetHashCode() ^ this.StateKind.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return this.Equals(obj as ReceiverState);
		}

		public bool Equals(ReceiverState other)
		{
			// Id equality here is the loose ReceiverId equality, so an id with no instance matches
			// one of the same domain that has an instance, provided the kinds match.
			return other != null && this.ReferenceId.Equals(other.ReferenceId) && this.StateKind == other.StateKind;
		}
	}
}
