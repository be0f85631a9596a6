/*
 * Exception that only wraps an inner exception with an empty message, plus the protected
 * constructor that serialization uses to rebuild it.
 */
using System;

namespace Quanotra.Swissdec.Services
{
    [Serializable]
    public class PollingException
        : Exception
    {
        public PollingException(System.Exception innerException)
            : base(string.Empty, innerException)
        {
        }

        protected PollingException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base (info, context)
        {
        }
    }
}
