using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace Alririo.Xml.Security
{
  /// <summary>
  /// A read envelope: the envelope with its body in the clear (signature kept), the payload,
  /// the certificate whose signature was checked, or the fault it carries.
  /// </summary>
  public class SoapParserResult
  {
    public SoapParserResult(XmlDocument decryptedDocument, XmlDocument bodyDocument, X509Certificate2 signerCertificate, SoapFault fault)
    {
      DecryptedDocument = decryptedDocument;
      BodyDocument = bodyDocument;
      SignerCertificate = signerCertificate;
      Fault = fault;
    }

    public XmlDocument DecryptedDocument { get; }

    public XmlDocument BodyDocument { get; }

    /// <summary>
    /// Null for a fault or when no signature was required and none was there.
    /// </summary>
    public X509Certificate2 SignerCertificate { get; }

    public SoapFault Fault { get; }
  }
}
