/*
 * Pairs a receiver id with an optional step kind, compared by value on both.
 */
using System;
using System.Collections.Generic;
using Alririo;
using Alririo.Collections;

namespace Elm
{
	public class ReceiverStep : IEquatable<ReceiverStep>
	{
		public ReceiverStep(ReceiverId referenceId, ReceiverStepKind? stepKind)
		{
			this.ReferenceId  = referenceId;
			this.StepKind     = stepKind;
		}


		public readonly ReceiverId      ReferenceId;

		/// <summary>
		/// Null means no step kind is known; ReceiverStepExtensions skips such steps.
		/// </summary>
		public readonly ReceiverStepKind? StepKind;


		/// <summary>
		/// Ignores the step kind.
		/// </summary>
		public static IEqualityComparer<ReceiverStep> ByReceiverIdComparer
			= AnonymousEqualityComparer.Create<ReceiverStep, ReceiverId>(pi => pi.ReferenceId);


		public override string ToString()
		{
			return $"{this.ReferenceId}->{this.StepKind}";
		}


		public override int GetHashCode()
		{
			return this.ReferenceId.GetHashCode () ^ this.StepKind.GetHashCodeEx ();
		}


		public override bool Equals(object obj)
		{
			return this.Equals (obj as ReceiverStep);
		}


		public bool Equals(ReceiverStep other)
		{
			// Under nullable comparison a null kind equals only another null kind, and the ids
			// compare with loose ReceiverId equality.
			return other != null && this.ReferenceId.Equals (other.ReferenceId) && this.StepKind == other.StepKind;
		}
	}
}
