/*
 * Exception that wraps an inner failure and carries the id of the case it happened in as its
 * context; the private constructor rebuilds it when it is deserialized from SerializationInfo.
 */
using Alririo;
using Quanotra.Swissdec.Storage;
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Quanotra.Swissdec.Model
{
    [Serializable]
    public sealed class CaseException
        : ContextException<CaseId>, ISwissdecException
    {
        public CaseException(CaseId caseId, Exception innerException)
            : base(caseId, innerException)
        {
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        private CaseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
