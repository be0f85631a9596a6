using System.Security.Cryptography.X509Certificates;

namespace Alririo.Xml.Security
{
  /// <summary>
  /// What <see cref="SoapParser"/> decrypts with (a certificate with private key; null: the body
  /// must not be encrypted) and whose signature it accepts.
  /// </summary>
  public class SoapParserOptions
  {
    public X509Certificate2 DecryptionCertificate { get; set; }

    /// <summary>
    /// The certificates a valid signature may come from. Null or empty: the certificate the
    /// signature carries in its key info is taken, so any well-formed signature passes (for a
    /// receiver that learns its peer from the message).
    /// </summary>
    public X509Certificate2[] SignatureCertificates { get; set; }

    /// <summary>
    /// A reply other than a fault must carry a valid signature over its body.
    /// </summary>
    public bool RequireSignature { get; set; } = true;
  }
}
