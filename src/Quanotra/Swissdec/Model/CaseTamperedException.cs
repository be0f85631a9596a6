/*
 * Plain exception built from a message, optionally with an inner exception; it is marked
 * serializable, and its private constructor restores it from SerializationInfo.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Quanotra.Swissdec.Model
{
    [Serializable]
    public sealed class CaseTamperedException
        : Exception
    {
        public CaseTamperedException(string message)
            : base(message)
        {
        }

        public CaseTamperedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        private CaseTamperedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
