/*
 * Exception that wraps an inner failure and carries the bundle it happened in as its context; the
 * private constructor rebuilds it when it is deserialized from SerializationInfo.
 */
using Alririo;
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Quanotra.Swissdec.Model
{
    [Serializable]
    public sealed class BundleException
        : ContextException<IBundle>, ISwissdecException
    {
        public BundleException(IBundle bundle, Exception innerException)
            : base(bundle, innerException)
        {
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        private BundleException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
