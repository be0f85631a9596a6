using System;
using System.Net;
using System.Xml;

namespace Alririo.Net.Soap
{
  /// <summary>
  /// The reply to one <see cref="SoapRequest"/>: HTTP status and text as received and, once the
  /// middleware took it, the reply object and the decrypted, signed reply envelope. A reply the
  /// middleware could not take, or a request that got no reply at all (no status, no text),
  /// keeps the reason in <see cref="Error"/>.
  /// </summary>
  public class SoapResponse
  {
    public SoapResponse(SoapRequest soapRequest, HttpStatusCode? statusCode, string content)
      : this(soapRequest, statusCode, content, null, null)
    {
    }

    /// <summary>
    /// A request that got no reply (it could not be built or sent, or the service did not answer).
    /// </summary>
    public static SoapResponse Failed(SoapRequest soapRequest, SoapException error)
    {
      var result = new SoapResponse(soapRequest, null, null);
      result.Fail(error);
      return result;
    }

    private SoapResponse(SoapRequest soapRequest, HttpStatusCode? statusCode, string content, object response, XmlDocument signedResponseDocument)
    {
      SoapRequest = soapRequest;
      StatusCode = statusCode;
      Content = content;
      Response = response;
      SignedResponseDocument = signedResponseDocument;
    }

    public SoapRequest SoapRequest { get; }

    public object Request => SoapRequest.Request;

    public XmlDocument SignedRequestDocument => SoapRequest.SignedDocument;

    /// <summary>
    /// Null when no reply came.
    /// </summary>
    public HttpStatusCode? StatusCode { get; }

    /// <summary>
    /// The reply text as received (encrypted).
    /// </summary>
    public string Content { get; }

    /// <summary>
    /// The reply object; null until taken or when it could not be taken.
    /// </summary>
    public object Response { get; }

    public XmlDocument SignedResponseDocument { get; }

    public SoapException Error { get; private set; }

    public bool IsSuccess => Error == null && Response != null;

    /// <summary>
    /// Throws the reason why the reply cannot be used; returns this otherwise.
    /// </summary>
    public SoapResponse EnsureSuccess()
    {
      if (Error != null)
      {
        throw Error;
      }
      if (Response == null)
      {
        throw new SoapException($"No reply was read (HTTP {(int?) StatusCode} {StatusCode}).");
      }
      return this;
    }

    public SoapResponse WithResponse(object response, XmlDocument signedResponseDocument)
    {
      return new SoapResponse(SoapRequest, StatusCode, Content, response, signedResponseDocument);
    }

    internal void Fail(SoapException error)
    {
      Error = error;
    }

    public override string ToString() => $"{SoapRequest} -> HTTP {(int?) StatusCode} {Response?.GetType().Name ?? Error?.Message}";
  }
}
