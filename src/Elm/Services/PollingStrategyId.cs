/*
 * Identifies a polling strategy by case and an optional specific receiver. It has value equality
 * on both parts, so it can serve as a dictionary key.
 */
using Alririo;
using Elm.Storage;
using System;

namespace Elm.Services
{
    public sealed class PollingStrategyId : IEquatable<PollingStrategyId>
    {
        public PollingStrategyId(CaseId caseId, ReceiverId specificReceiverId)
        {
            CaseId = caseId;
            SpecificReceiverId = specificReceiverId;
        }


        public CaseId CaseId
        {
            get;
        }

        public ReceiverId SpecificReceiverId
        {
            get;
        }

        public override string ToString()
        {
            // Example: "C1" for a case-wide id, "C1[R2]" when a receiver is set.
            if (SpecificReceiverId == null)
            {
                return $"{CaseId}";
            }
            else
            {
                return $"{CaseId}[{SpecificReceiverId}]";
            }
        }

        public override int GetHashCode()
        {
            return CaseId.GetHashCode() ^ SpecificReceiverId.GetHashCodeEx();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PollingStrategyId);
        }

        public bool Equals(PollingStrategyId other)
        {
            // object.Equals treats two null receivers as equal, so case-wide ids for the same case
            // compare equal.
            return other != null &&
                CaseId.Equals(other.CaseId) &&
                object.Equals(this.SpecificReceiverId, other.SpecificReceiverId);
        }
    }

}
