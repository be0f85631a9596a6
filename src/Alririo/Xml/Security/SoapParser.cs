/*
 * Turns a received envelope into a result in a fixed order. It copies the envelope and decrypts
 * any encrypted body elements in the copy. It returns early if the body then holds a fault;
 * otherwise it finds a signature over the body and checks it against candidate certificates.
 * Decrypt and Verify work on the same copy, so the signature is checked against the body in the
 * clear. The SoapData given at construction is never modified.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using Alririo.Security;

namespace Alririo.Xml.Security
{
  /// <summary>
  /// Reads an envelope of the format described at <see cref="SoapBuilder"/>: decrypts the body,
  /// then checks that a signature covers the body and verifies with an accepted certificate.
  /// A fault is returned as such, without signature check. Failures throw
  /// <see cref="EncryptionException"/>, <see cref="SignatureException"/> or XmlException.
  /// </summary>
  public class SoapParser
  {
    public SoapParser(SoapData data)
    {
      this.data = data ?? throw new ArgumentNullException(nameof(data));
    }

    public SoapParserResult Parse(SoapParserOptions options)
    {
      // Importing the root into a fresh, whitespace-preserving document leaves the caller's
      // document unchanged and keeps the whitespace that signature digests depend on; nodes
      // outside the root are not copied.
      var document = new XmlDocument { PreserveWhitespace = true };
      document.AppendChild(document.ImportNode(data.Document.DocumentElement, true));

      var soap = new SoapData(document);
      if (soap.Envelope == null || soap.Body == null)
      {
        throw new XmlException("Not a SOAP 1.1 envelope with a body.");
      }

      // Decryption comes first so that the fault check and the signature reference both see the
      // clear body.
      var encrypted = Decrypt(document, soap.Body, options.DecryptionCertificate);

      // A fault returns before the encryption and signature requirements, so an unsigned or
      // unencrypted fault still reaches the caller.
      var fault = SoapFault.TryParse(soap.BodyContentElement);
      if (fault != null)
      {
        return new SoapParserResult(document, soap.GetBodyDocument(), null, fault);
      }

      // A decryption certificate means encryption is expected, so a clear body is refused.
      if (!encrypted && options.DecryptionCertificate != null)
      {
        throw new EncryptionException("The body is not encrypted.");
      }

      var signer = Verify(document, soap, options);

      return new SoapParserResult(document, soap.GetBodyDocument(), signer, null);
    }

    /// <summary>
    /// Replaces each xenc:EncryptedData in the body by its clear content; false when there was
    /// none.
    /// </summary>
    private static bool Decrypt(XmlDocument document, XmlElement body, X509Certificate2 certificate)
    {
      // Only direct element children of the body are taken, and the list is built before any
      // replacing, because ReplaceData changes the child collection.
      var elements = body.ChildNodes.OfType<XmlElement>()
        .Where(e => e.LocalName == "EncryptedData" && e.NamespaceURI == SoapBuilder.XencNamespace)
        .ToList();

      if (elements.Count == 0)
      {
        return false;
      }
      if (certificate == null)
      {
        throw new EncryptionException("The body is encrypted, but no key to decrypt it was given.");
      }
      var rsa = certificate.GetRSAPrivateKey();
      if (rsa == null)
      {
        throw new EncryptionException($"No private key to decrypt with {certificate.Subject}.");
      }

      foreach (var element in elements)
      {
        try
        {
          var encryptedData = new EncryptedData();
          encryptedData.LoadXml(element);

          // Only the first EncryptedKey clause is used; its cipher value is unwrapped with the RSA
          // private key using OAEP, which the true argument selects.
          var encryptedKey = encryptedData.KeyInfo.OfType<KeyInfoEncryptedKey>().Select(clause => clause.EncryptedKey).FirstOrDefault();
          if (encryptedKey == null)
          {
            throw new EncryptionException("The encrypted body carries no encrypted key.");
          }

          var key = EncryptedXml.DecryptKey(encryptedKey.CipherData.CipherValue, rsa, true);

          // The key size follows the unwrapped key; for example, 32 bytes give 256 bits, that is
          // AES-256.
          using (var aes = new AesManaged { KeySize = key.Length * 8, Key = key, Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7 })
          {
            var encryptedXml = new EncryptedXml(document);
            var clear = encryptedXml.DecryptData(encryptedData, aes);
            encryptedXml.ReplaceData(element, clear);
          }
        }
        catch (CryptographicException e)
        {
          // Any cryptographic failure, such as a wrong key or bad padding, becomes an
          // EncryptionException that keeps the original as its inner exception.
          throw new EncryptionException("The body cannot be decrypted: " + e.Message, e);
        }
      }

      return true;
    }

    /// <summary>
    /// The certificate of the first signature in wsse:Security that references the body by its
    /// wsu:Id and verifies.
    /// </summary>
    private static X509Certificate2 Verify(XmlDocument document, SoapData soap, SoapParserOptions options)
    {
      // Only ds:Signature elements that are direct children of a wsse:Security header are
      // collected; without a header the list is empty.
      var signatures = soap.Header?.ChildNodes.OfType<XmlElement>()
        .Where(e => e.LocalName == "Security" && e.NamespaceURI == SoapBuilder.WsseNamespace)
        .SelectMany(security => security.ChildNodes.OfType<XmlElement>())
        .Where(e => e.LocalName == "Signature" && e.NamespaceURI == SoapBuilder.DsNamespace)
        .ToList() ?? new List<XmlElement>();

      // With RequireSignature off, an unsigned message yields a null signer instead of an error.
      if (signatures.Count == 0)
      {
        if (options.RequireSignature)
        {
          throw new SignatureException(SignatureException.Reasons.Missing, "The message is not signed.");
        }
        return null;
      }

      // The body must carry a wsu:Id, since a signature can point at the body only through that
      // id.
      var bodyId = soap.Body.GetAttribute("Id", SoapBuilder.WsuNamespace);
      if (string.IsNullOrEmpty(bodyId))
      {
        throw new SignatureException(SignatureException.Reasons.Missing, "The body has no wsu:Id to be signed by.");
      }

      // The id must name the body alone, or a signed copy elsewhere could stand in for it.
      var sameId = document.SelectNodes("//*[@*[local-name()='Id']]").OfType<XmlElement>()
        .Count(e => e.Attributes.OfType<XmlAttribute>().Any(a => a.LocalName == "Id" && a.Value == bodyId));
      // Any attribute whose local name is Id counts, in any namespace; a second element with a
      // plain Id equal to the body's makes the count 2, and the message is rejected.
      if (sameId != 1)
      {
        throw new SignatureException(SignatureException.Reasons.Tampered, $"The body id {bodyId} is not unique.");
      }

      foreach (var signature in signatures)
      {
        var signedXml = new CustomIdSignedXml(document);
        signedXml.LoadXml(signature);

        // Signatures whose references lack "#" plus the body id are skipped; a signature that
        // covers other parts as well still counts.
        var coversBody = signedXml.SignedInfo.References.OfType<Reference>().Any(r => r.Uri == "#" + bodyId);
        if (!coversBody)
        {
          continue;
        }

        // When no accepted certificates are configured, the certificates embedded in the
        // signature's X509Data are tried instead.
        var candidates = options.SignatureCertificates != null && options.SignatureCertificates.Length > 0
          ? options.SignatureCertificates
          : signedXml.KeyInfo.OfType<KeyInfoX509Data>().SelectMany(x => x.Certificates.OfType<X509Certificate2>()).ToArray();

        foreach (var certificate in candidates)
        {
          bool valid;
          try
          {
            // The true argument checks the signature value only, with no chain building. A false
            // result moves on to the next candidate, but an exception ends the whole check.
            valid = signedXml.CheckSignature(certificate, true);
          }
          catch (CryptographicException e)
          {
            throw new SignatureException(SignatureException.Reasons.Tampered, "The signature cannot be checked: " + e.Message, e);
          }
          if (valid)
          {
            return certificate;
          }
        }
      }

      // Reached when no signature covers the body, when none verifies, or when there were no
      // candidates to try.
      throw new SignatureException(SignatureException.Reasons.Tampered, "No signature over the body verifies with an accepted certificate.");
    }

    /// <summary>
    /// The envelope given at construction; Parse reads it but works only on a copy.
    /// </summary>
    private readonly SoapData data;
  }
}
