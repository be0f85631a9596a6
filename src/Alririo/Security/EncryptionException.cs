/*
 * Serializable exception with the standard constructors; its private serialization constructor
 * rebuilds it on deserialization and demands serialization-formatter permission.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Alririo.Security
{
  [Serializable]
  public sealed class EncryptionException : Exception
  {
    public EncryptionException() { }
    public EncryptionException(string message) : base(message) { }
    public EncryptionException(string message, Exception innerException) : base(message, innerException) { }

    [SecurityPermission(SecurityAction.Demand, SerializationFormatter=true)]
    EncryptionException(SerializationInfo info, StreamingContext context) : base(info, context) { }
  }
}
