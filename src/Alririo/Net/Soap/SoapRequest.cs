using System;
using System.Xml;

namespace Alririo.Net.Soap
{
  /// <summary>
  /// A request as sent: the request object, its time, the signed envelope (payload in the clear)
  /// and the envelope that goes over the wire (encrypted when the peer has a certificate).
  /// </summary>
  public class SoapRequest
  {
    public SoapRequest(object request, DateTimeOffset timestamp, XmlDocument signedDocument, XmlDocument sentDocument)
    {
      Request = request;
      Timestamp = timestamp;
      SignedDocument = signedDocument;
      SentDocument = sentDocument;
    }

    public object Request { get; }

    public DateTimeOffset Timestamp { get; }

    public XmlDocument SignedDocument { get; }

    public XmlDocument SentDocument { get; }

    public override string ToString() => $"{Request?.GetType().Name} at {Timestamp:o}";
  }
}
