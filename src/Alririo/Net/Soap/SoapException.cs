using System;
using System.Net;
using System.Runtime.Serialization;
using Alririo.Xml.Security;

namespace Alririo.Net.Soap
{
  /// <summary>
  /// A reply that cannot be taken: a SOAP fault, a failure status, or an envelope that does not
  /// decrypt, verify or read (then the cause is the inner exception).
  /// </summary>
  [Serializable]
  public class SoapException : Exception
  {
    public SoapException(string message, Exception innerException = null)
      : base(message, innerException)
    {
    }

    public SoapException(SoapFault fault, HttpStatusCode? statusCode)
      : base(fault.ToString())
    {
      Fault = fault;
      StatusCode = statusCode;
    }

    protected SoapException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    /// <summary>
    /// The fault the peer sent; null for other failures.
    /// </summary>
    [field: NonSerialized]
    public SoapFault Fault { get; }

    public HttpStatusCode? StatusCode { get; }
  }
}
