using System.Xml;

namespace Alririo.Xml.Security
{
  /// <summary>
  /// The signed envelope (payload in the clear) and, when an encryption certificate was given,
  /// the same envelope with its body encrypted (else null).
  /// </summary>
  public class SoapBuilderResult
  {
    public SoapBuilderResult(XmlDocument signedDocument, XmlDocument encryptedDocument)
    {
      SignedDocument = signedDocument;
      EncryptedDocument = encryptedDocument;
    }

    public XmlDocument SignedDocument { get; }

    public XmlDocument EncryptedDocument { get; }

    /// <summary>
    /// The document to send: the encrypted one if there is one.
    /// </summary>
    public XmlDocument Document => EncryptedDocument ?? SignedDocument;
  }
}
