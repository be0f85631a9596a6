using System;
using System.Security.Cryptography.X509Certificates;

namespace Alririo.Xml.Security
{
  /// <summary>
  /// What <see cref="SoapBuilder"/> signs with (certificates with private keys), what it
  /// encrypts for (a certificate; null: no encryption) and the time of the message.
  /// </summary>
  public class SoapBuilderOptions
  {
    public X509Certificate2[] SignatureCertificates { get; set; }

    public X509Certificate2 EncryptionCertificate { get; set; }

    public DateTimeOffset Timestamp { get; set; } = DateTimeOffset.Now;
  }
}
