/*
 * Value key for a polling strategy, made of a case id and an optional specific receiver id;
 * equality and hashing use both parts.
 */
using System;
using Alririo;
using Quanotra.Swissdec.Storage;

namespace Quanotra.Swissdec.Services
{
	public sealed class PollingStrategyId : IEquatable<PollingStrategyId>
	{
		public			PollingStrategyId(CaseId caseId, ReceiverId specificReceiverId)
		{
			this.CaseId				= caseId;
			this.SpecificReceiverId	= specificReceiverId;
		}

		public CaseId					CaseId
		{
			get;
		}

		public ReceiverId				SpecificReceiverId
		{
			get;
		}

		public override string			ToString()
		{
			// A null receiver prints as the case id alone, otherwise as case[receiver].
			if (this.SpecificReceiverId == null)
			{
				return string.Format ("{0}", this.CaseId);
			}
			return string.Format ("{0}[{1}]", this.CaseId, this.SpecificReceiverId);
		}

		public override int GetHashCode()
		{
			return this.CaseId.GetHashCode () ^ this.SpecificReceiverId.GetHashCodeEx ();
		}

		public override bool Equals(object obj)
		{
			return this.Equals (obj as PollingStrategyId);
		}

		public bool Equals(PollingStrategyId other)
		{
			if (other == null)
			{
				return false;
			}
			// object.Equals lets two null receiver ids compare equal.
			return this.CaseId.Equals (other.CaseId)
				&& object.Equals (this.SpecificReceiverId, other.SpecificReceiverId);
		}

	}
}
