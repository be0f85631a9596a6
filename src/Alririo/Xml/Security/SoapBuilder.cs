using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using System.Xml.Linq;
using Alririo.Security;

namespace Alririo.Xml.Security
{
  /*
   * The SOAP / WS-Security envelope (SOAP 1.1), the one format this builder writes and
   * SoapParser reads; a peer (the Swissdec distributor or a stand-in of it) writes and reads
   * exactly this, in both directions: the sender signs with its own private key, then encrypts
   * for the receiver's certificate; the receiver decrypts with its private key, then verifies.
   *
   *   <soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/"
   *       xmlns:wsse="http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd"
   *       xmlns:wsu="http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd">
   *     <soap:Header>
   *       <wsse:Security soap:mustUnderstand="1">
   *         <wsu:Timestamp wsu:Id="TS-{guid}">
   *           <wsu:Created>{UTC, yyyy-MM-ddTHH:mm:ss.fffZ}</wsu:Created>
   *           <wsu:Expires>{Created + 5 minutes}</wsu:Expires>
   *         </wsu:Timestamp>
   *         <ds:Signature xmlns:ds="http://www.w3.org/2000/09/xmldsig#">     (one per signing certificate)
   *           <ds:SignedInfo>
   *             <ds:CanonicalizationMethod Algorithm="http://www.w3.org/2001/10/xml-exc-c14n#"/>
   *             <ds:SignatureMethod Algorithm="http://www.w3.org/2001/04/xmldsig-more#rsa-sha256"/>
   *             <ds:Reference URI="#TS-{guid}">  and  <ds:Reference URI="#Body-{guid}">, each with
   *               <ds:Transforms><ds:Transform Algorithm="http://www.w3.org/2001/10/xml-exc-c14n#"/></ds:Transforms>
   *               <ds:DigestMethod Algorithm="http://www.w3.org/2001/04/xmlenc#sha256"/>
   *               <ds:DigestValue>...</ds:DigestValue>
   *           </ds:SignedInfo>
   *           <ds:SignatureValue>...</ds:SignatureValue>
   *           <ds:KeyInfo><ds:X509Data><ds:X509Certificate>{signer's certificate, base64 DER}</ds:X509Certificate></ds:X509Data></ds:KeyInfo>
   *         </ds:Signature>
   *       </wsse:Security>
   *     </soap:Header>
   *     <soap:Body wsu:Id="Body-{guid}">
   *       {payload root element, e.g. sdst:Ping}           (signed document)
   *       or, encrypted, the payload replaced by:
   *       <xenc:EncryptedData xmlns:xenc="http://www.w3.org/2001/04/xmlenc#" Type="http://www.w3.org/2001/04/xmlenc#Content">
   *         <xenc:EncryptionMethod Algorithm="http://www.w3.org/2001/04/xmlenc#aes256-cbc"/>
   *         <ds:KeyInfo xmlns:ds="http://www.w3.org/2000/09/xmldsig#">
   *           <xenc:EncryptedKey>
   *             <xenc:EncryptionMethod Algorithm="http://www.w3.org/2001/04/xmlenc#rsa-oaep-mgf1p"/>
   *             <ds:KeyInfo><ds:X509Data><ds:X509Certificate>{receiver's certificate}</ds:X509Certificate></ds:X509Data></ds:KeyInfo>
   *             <xenc:CipherData><xenc:CipherValue>{RSA-OAEP (SHA-1, MGF1) of the 32-byte AES key}</xenc:CipherValue></xenc:CipherData>
   *           </xenc:EncryptedKey>
   *         </ds:KeyInfo>
   *         <xenc:CipherData><xenc:CipherValue>{16-byte IV, then AES-256-CBC/PKCS7 of the UTF-8 body content}</xenc:CipherValue></xenc:CipherData>
   *       </xenc:EncryptedData>
   *     </soap:Body>
   *   </soap:Envelope>
   *
   * The signature is made before the encryption, over the payload in the clear, so it checks
   * only after decryption. Documents keep their whitespace (PreserveWhitespace) and are sent
   * without indentation or XML declaration, as UTF-8, "text/xml; charset=utf-8", SOAPAction "".
   * A failure reply is HTTP 500 with a plain (neither signed nor encrypted) envelope whose body
   * holds <soap:Fault><faultcode>soap:Client|soap:Server</faultcode><faultstring/><detail/>?</soap:Fault>.
   */

  /// <summary>
  /// Wraps a payload document into the SOAP envelope above, signs it and, with an encryption
  /// certificate, encrypts the body.
  /// </summary>
  public class SoapBuilder
  {
    public const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
    public const string WsseNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
    public const string WsuNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
    public const string DsNamespace = SignedXml.XmlDsigNamespaceUrl;
    public const string XencNamespace = EncryptedXml.XmlEncNamespaceUrl;
    public const string ExcC14nAlgorithm = SignedXml.XmlDsigExcC14NTransformUrl;
    public const string RsaSha256Algorithm = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";
    public const string Sha256Algorithm = "http://www.w3.org/2001/04/xmlenc#sha256";

    /// <summary>
    /// How long a message is valid after its creation (wsu:Expires).
    /// </summary>
    public static readonly TimeSpan TimeToLive = TimeSpan.FromMinutes(5);

    public SoapBuilder(XDocument payload)
      : this(ToXmlDocument(payload))
    {
    }

    public SoapBuilder(XmlDocument payload)
    {
      this.payload = payload ?? throw new ArgumentNullException(nameof(payload));
    }

    public SoapBuilderResult Build(SoapBuilderOptions options)
    {
      var document = CreateEnvelope(options.Timestamp, out var body, out var security, out var timestampId);
      var bodyId = body.GetAttribute("Id", WsuNamespace);

      foreach (var certificate in options.SignatureCertificates ?? new X509Certificate2[0])
      {
        security.AppendChild(Sign(document, certificate, timestampId, bodyId));
      }

      var signedDocument = document;
      XmlDocument encryptedDocument = null;

      if (options.EncryptionCertificate != null)
      {
        encryptedDocument = (XmlDocument) signedDocument.Clone();
        var encryptedBody = (XmlElement) encryptedDocument.DocumentElement.SelectSingleNode("*[local-name()='Body' and namespace-uri()='" + SoapNamespace + "']");
        Encrypt(encryptedBody, options.EncryptionCertificate);
      }

      return new SoapBuilderResult(signedDocument, encryptedDocument);
    }

    private XmlDocument CreateEnvelope(DateTimeOffset timestamp, out XmlElement body, out XmlElement security, out string timestampId)
    {
      var document = new XmlDocument { PreserveWhitespace = true };
      var envelope = document.CreateElement("soap", "Envelope", SoapNamespace);
      envelope.SetAttribute("xmlns:wsse", WsseNamespace);
      envelope.SetAttribute("xmlns:wsu", WsuNamespace);
      document.AppendChild(envelope);

      var header = document.CreateElement("soap", "Header", SoapNamespace);
      envelope.AppendChild(header);

      security = document.CreateElement("wsse", "Security", WsseNamespace);
      var mustUnderstand = document.CreateAttribute("soap", "mustUnderstand", SoapNamespace);
      mustUnderstand.Value = "1";
      security.Attributes.Append(mustUnderstand);
      header.AppendChild(security);

      timestampId = "TS-" + Guid.NewGuid().ToString("N");
      var timestampElement = document.CreateElement("wsu", "Timestamp", WsuNamespace);
      SetWsuId(timestampElement, timestampId);
      var created = document.CreateElement("wsu", "Created", WsuNamespace);
      created.InnerText = FormatTime(timestamp);
      var expires = document.CreateElement("wsu", "Expires", WsuNamespace);
      expires.InnerText = FormatTime(timestamp + TimeToLive);
      timestampElement.AppendChild(created);
      timestampElement.AppendChild(expires);
      security.AppendChild(timestampElement);

      body = document.CreateElement("soap", "Body", SoapNamespace);
      SetWsuId(body, "Body-" + Guid.NewGuid().ToString("N"));
      envelope.AppendChild(body);

      if (payload.DocumentElement != null)
      {
        body.AppendChild(document.ImportNode(payload.DocumentElement, true));
      }

      return document;
    }

    /// <summary>
    /// The attribute gets its wsu prefix in the document itself: with an empty prefix it would be
    /// canonicalized (and so signed) otherwise than it reads back from the sent text.
    /// </summary>
    private static void SetWsuId(XmlElement element, string id)
    {
      var attribute = element.OwnerDocument.CreateAttribute("wsu", "Id", WsuNamespace);
      attribute.Value = id;
      element.Attributes.Append(attribute);
    }

    private static XmlElement Sign(XmlDocument document, X509Certificate2 certificate, params string[] ids)
    {
      var key = certificate.GetRSAPrivateKey();
      if (key == null)
      {
        throw new SignatureException(SignatureException.Reasons.Missing, $"No private key for signing with {certificate.Subject}");
      }

      var signedXml = new CustomIdSignedXml(document) { SigningKey = key };
      signedXml.SignedInfo.CanonicalizationMethod = ExcC14nAlgorithm;
      signedXml.SignedInfo.SignatureMethod = RsaSha256Algorithm;

      foreach (var id in ids)
      {
        var reference = new Reference("#" + id) { DigestMethod = Sha256Algorithm };
        reference.AddTransform(new XmlDsigExcC14NTransform());
        signedXml.AddReference(reference);
      }

      var keyInfo = new KeyInfo();
      keyInfo.AddClause(new KeyInfoX509Data(certificate));
      signedXml.KeyInfo = keyInfo;

      signedXml.ComputeSignature();

      return (XmlElement) document.ImportNode(signedXml.GetXml(), true);
    }

    private static void Encrypt(XmlElement body, X509Certificate2 certificate)
    {
      var key = certificate.GetRSAPublicKey();

      using (var aes = new AesManaged { KeySize = 256, Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7 })
      {
        var encryptedKey = new EncryptedKey
        {
          EncryptionMethod = new EncryptionMethod(EncryptedXml.XmlEncRSAOAEPUrl),
          CipherData = new CipherData(EncryptedXml.EncryptKey(aes.Key, key, true)),
        };
        encryptedKey.KeyInfo.AddClause(new KeyInfoX509Data(certificate));

        var encryptedData = new EncryptedData
        {
          Type = EncryptedXml.XmlEncElementContentUrl,
          EncryptionMethod = new EncryptionMethod(EncryptedXml.XmlEncAES256Url),
          CipherData = new CipherData(new EncryptedXml().EncryptData(body, aes, true)),
        };
        encryptedData.KeyInfo.AddClause(new KeyInfoEncryptedKey(encryptedKey));

        EncryptedXml.ReplaceElement(body, encryptedData, true);
      }
    }

    private static string FormatTime(DateTimeOffset time)
    {
      return time.UtcDateTime.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture);
    }

    private static XmlDocument ToXmlDocument(XDocument document)
    {
      var result = new XmlDocument { PreserveWhitespace = true };
      using (var reader = document.CreateReader())
      {
        result.Load(reader);
      }
      return result;
    }

    private readonly XmlDocument payload;
  }
}
