using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// A message could not be read as the Swissdec document it claims to be: bad XML, an unknown
  /// root tag or a document that fails schema validation.
  /// </summary>
  [Serializable]
  public class MessageTamperedException : Exception
  {
    public MessageTamperedException(string message)
      : base(message)
    {
    }

    public MessageTamperedException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    // Needed when the exception propagates from a remoting server to the client.
    [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
    protected MessageTamperedException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }
}
