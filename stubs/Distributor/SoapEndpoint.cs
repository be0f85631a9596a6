// Stand-in for the Swissdec distributor (not Swissdec software): the HTTP and SOAP side.

using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Alririo.Security;
using Alririo.Xml.Security;

namespace Stubs.Distributor
{
  /// <summary>
  /// Takes one POST: reads the envelope of 009 Alririo/Xml/Security/SoapBuilder.cs (decrypts the
  /// body with the server key, verifies the signature), has the <see cref="ElmService"/> answer
  /// the payload, and sends the answer signed with the server key and encrypted for the
  /// certificate that signed the request. A request that cannot be read gets HTTP 500 with a
  /// plain soap:Fault (soap:Client); a fault of the service goes out the same way, with its
  /// detail.
  /// </summary>
  internal sealed class SoapEndpoint
  {
    public SoapEndpoint(ElmService service, X509Certificate2 serverCertificate, X509Certificate2[] clientCertificates)
    {
      this.service = service;
      this.serverCertificate = serverCertificate;
      this.clientCertificates = clientCertificates;
    }

    public void Handle(HttpListenerContext context)
    {
      var path = context.Request.Url.AbsolutePath;
      Answer answer;
      X509Certificate2 signer = null;

      try
      {
        answer = Take(context.Request, out signer);
      }
      catch (Exception e)
      {
        answer = Answer.Fault(500, "soap:Server", "The stand-in failed: " + e.Message);
      }

      try
      {
        string text;
        if (answer.Payload != null)
        {
          var options = new SoapBuilderOptions
          {
            SignatureCertificates = new[] { serverCertificate },
            EncryptionCertificate = signer,
            Timestamp = DateTimeOffset.Now,
          };
          text = new SoapBuilder(new XDocument(answer.Payload)).Build(options).Document.OuterXml;
          Log.Write("{0} {1} -> {2} {3}", path, answer.Operation, answer.Status, answer.Payload.Name.LocalName);
        }
        else
        {
          text = FaultEnvelope(answer).ToString(SaveOptions.DisableFormatting);
          Log.Write("{0} {1} -> {2} {3}: {4}", path, answer.Operation, answer.Status, answer.FaultCode, answer.FaultString);
        }

        var bytes = new UTF8Encoding(false).GetBytes(text);
        context.Response.StatusCode = answer.Status;
        context.Response.ContentType = "text/xml; charset=utf-8";
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
      }
      catch (Exception e)
      {
        Log.Write("{0}: the answer could not be sent: {1}", path, e);
        context.Response.Abort();
      }
    }

    private Answer Take(HttpListenerRequest request, out X509Certificate2 signer)
    {
      signer = null;

      if (request.HttpMethod != "POST")
      {
        return Answer.Fault(405, "soap:Client", "Only POST is served.");
      }

      var address = ServiceAddress.Parse(request.Url.AbsolutePath);
      if (address == null)
      {
        return Answer.Fault(404, "soap:Client", $"No service at {request.Url.AbsolutePath}; the stand-in serves /<configuration>/<elm4|elm5|kle1|sua1|sua1renew>.");
      }
      if (address.IsProduction)
      {
        return Answer.Fault(404, "soap:Client", $"Production configurations are not served by the stand-in ({request.Url.AbsolutePath}).");
      }

      string text;
      using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
      {
        text = reader.ReadToEnd();
      }

      SoapParserResult parsed;
      try
      {
        var options = new SoapParserOptions
        {
          DecryptionCertificate = serverCertificate,
          SignatureCertificates = clientCertificates,
          RequireSignature = true,
        };
        parsed = new SoapParser(new SoapData(text)).Parse(options);
      }
      catch (EncryptionException e)
      {
        return Answer.Fault(500, "soap:Client", $"The request cannot be read: {e.Message} (encrypted for {EncryptedFor(text)}; the stand-in's key is {serverCertificate.Subject})");
      }
      catch (Exception e) when (e is SignatureException || e is XmlException || e is InvalidOperationException)
      {
        return Answer.Fault(500, "soap:Client", "The request cannot be read: " + e.Message);
      }

      if (parsed.Fault != null || parsed.BodyDocument?.DocumentElement == null)
      {
        return Answer.Fault(500, "soap:Client", "The request body holds no payload.");
      }

      signer = parsed.SignerCertificate;

      XElement payload;
      using (var reader = new XmlNodeReader(parsed.BodyDocument))
      {
        payload = XElement.Load(reader, LoadOptions.PreserveWhitespace);
      }

      Log.Write("{0} received {1} ({2})", address, payload.Name.LocalName, payload.Name.NamespaceName);
      return service.Handle(address, payload);
    }

    /// <summary>
    /// The subject of the certificate the body's key was encrypted for, as the request names it.
    /// </summary>
    private static string EncryptedFor(string text)
    {
      try
      {
        XNamespace xenc = SoapBuilder.XencNamespace;
        XNamespace ds = SoapBuilder.DsNamespace;
        var data = XDocument.Parse(text).Descendants(xenc + "EncryptedKey").Descendants(ds + "X509Certificate").FirstOrDefault();
        return data == null ? "an unnamed key" : new X509Certificate2(Convert.FromBase64String(data.Value.Trim())).Subject;
      }
      catch (Exception)
      {
        return "an unreadable key";
      }
    }

    private static XDocument FaultEnvelope(Answer answer)
    {
      XNamespace soap = SoapBuilder.SoapNamespace;
      return new XDocument(
        new XElement(soap + "Envelope",
          new XAttribute(XNamespace.Xmlns + "soap", soap.NamespaceName),
          new XElement(soap + "Body",
            new XElement(soap + "Fault",
              new XElement("faultcode", answer.FaultCode),
              new XElement("faultstring", answer.FaultString),
              answer.FaultDetail == null ? null : new XElement("detail", answer.FaultDetail)))));
    }

    private readonly ElmService service;
    private readonly X509Certificate2 serverCertificate;
    private readonly X509Certificate2[] clientCertificates;
  }

  /// <summary>
  /// The answer to one request: a payload to sign and encrypt, or a fault.
  /// </summary>
  internal sealed class Answer
  {
    public static Answer Reply(string operation, XElement payload) => new Answer { Operation = operation, Status = 200, Payload = payload };

    public static Answer Fault(int status, string code, string text, XElement detail = null, string operation = null)
      => new Answer { Operation = operation ?? "-", Status = status, FaultCode = code, FaultString = text, FaultDetail = detail };

    public string Operation { get; private set; }

    public int Status { get; private set; }

    public XElement Payload { get; private set; }

    public string FaultCode { get; private set; }

    public string FaultString { get; private set; }

    public XElement FaultDetail { get; private set; }
  }

  /// <summary>
  /// The address of a request, /&lt;configuration&gt;/&lt;service&gt; as in the project's
  /// Resources.resx: the service names the standard and its version (elm4, elm5, kle1, sua1,
  /// sua1renew).
  /// </summary>
  internal sealed class ServiceAddress
  {
    public static ServiceAddress Parse(string path)
    {
      var parts = path.Trim('/').Split('/');
      if (parts.Length != 2 || parts[0].Length == 0)
      {
        return null;
      }
      var service = parts[1].ToLowerInvariant();
      if (!new[] { "elm4", "elm5", "kle1", "sua1", "sua1renew" }.Contains(service))
      {
        return null;
      }
      return new ServiceAddress { Configuration = parts[0].ToLowerInvariant(), Service = service };
    }

    public string Configuration { get; private set; }

    public string Service { get; private set; }

    /// <summary>
    /// The release configuration is the production one (its Resources.resx addresses point
    /// here as well); it is never served.
    /// </summary>
    public bool IsProduction => Configuration == "release";

    /// <summary>
    /// "4.0" or "5.0" for an ELM address, else null.
    /// </summary>
    public string ElmVersion => Service == "elm4" ? "4.0" : Service == "elm5" ? "5.0" : null;

    public override string ToString() => "/" + Configuration + "/" + Service;
  }
}
