/*
 * Exception that carries a Reasons value besides its message. GetObjectData stores the reason
 * under the key "Reason" and the private serialization constructor reads it back, so the reason
 * survives serialization. Both demand serialization-formatter permission.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Alririo.Security
{
  [Serializable]
	public sealed class SignatureException : Exception
	{
    /// <summary>
    /// Missing means no signature was found; Tampered means verification failed;
    /// ConfigurationInvalid means no signing certificate exists for the configuration.
    /// </summary>
    public enum Reasons
    {
      Missing,
      Tampered,
      ConfigurationInvalid
    }

    public SignatureException(Reasons reason)
      : this(reason, null, null)
    {
    }

    public SignatureException(Reasons reason, string message)
      : this(reason, message, null)
    {
    }

    public SignatureException(Reasons reason, string message, Exception innerException)
      : base(message, innerException)
    {
      Reason = reason;
    }

    [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
    SignatureException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      Reason = (Reasons) info.GetValue("Reason", typeof (SignatureException.Reasons));
    }

    public Reasons Reason { get; private set; }

    [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // The key must match the one read in the serialization constructor.
      info.AddValue("Reason", Reason);
      base.GetObjectData(info, context);
    }
	}
}
