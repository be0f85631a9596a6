using System;
using System.Net.Http;
using System.Xml;
using System.Xml.Linq;
using Alririo.Xml;
using Alririo.Xml.Security;

namespace Alririo.Net.Soap
{
  /// <summary>
  /// Turns request objects into signed (and encrypted) envelopes and reply envelopes back into
  /// objects, with the keys of <see cref="ISoapOptionsFactory"/> and the XML mapping of
  /// <see cref="IXmlTypeConverter"/>. Derived classes hook into each step.
  /// </summary>
  public class SoapMiddleware
  {
    protected SoapMiddleware(ISoapOptionsFactory soapOptionsFactory, IXmlTypeConverter typeConverter)
    {
      SoapOptionsFactory = soapOptionsFactory ?? throw new ArgumentNullException(nameof(soapOptionsFactory));
      TypeConverter = typeConverter ?? throw new ArgumentNullException(nameof(typeConverter));
    }

    public ISoapOptionsFactory SoapOptionsFactory { get; }

    public IXmlTypeConverter TypeConverter { get; }

    /// <summary>
    /// Called with each HTTP request (each try) just before it goes out.
    /// </summary>
    public virtual void OnSending(HttpRequestMessage httpRequest)
    {
    }

    /// <summary>
    /// Builds the envelope of a request sent at <paramref name="timestamp"/>.
    /// </summary>
    public SoapRequest CreateRequest(object request, DateTimeOffset timestamp)
    {
      var committed = CommitRequest(request, timestamp);
      var payload = TypeConverter.ToXDocument(committed);
      var result = new SoapBuilder(payload).Build(SoapOptionsFactory.CreateBuilderOptions(timestamp));

      return new SoapRequest(committed, timestamp, result.SignedDocument, result.Document);
    }

    /// <summary>
    /// Takes a received reply through <see cref="CommitResponse"/>.
    /// </summary>
    public SoapResponse Receive(SoapResponse soapResponse)
    {
      return CommitResponse(soapResponse);
    }

    /// <summary>
    /// The request as it is to be sent; the base sends it unchanged.
    /// </summary>
    protected virtual object CommitRequest(object request, DateTimeOffset timestamp)
    {
      return request;
    }

    /// <summary>
    /// Decrypts and verifies the reply and reads its payload. A fault, a failure status or an
    /// envelope that cannot be read throws <see cref="SoapException"/>, which is also kept in the
    /// given response's <see cref="SoapResponse.Error"/>; a request that got no reply throws its
    /// error.
    /// </summary>
    protected virtual SoapResponse CommitResponse(SoapResponse soapResponse)
    {
      if (soapResponse.Error != null)
      {
        throw soapResponse.Error;
      }

      try
      {
        var parsed = new SoapParser(new SoapData(soapResponse.Content)).Parse(SoapOptionsFactory.CreateParserOptions());

        if (parsed.Fault != null)
        {
          throw new SoapException(parsed.Fault, soapResponse.StatusCode);
        }
        if ((int?) soapResponse.StatusCode < 200 || (int?) soapResponse.StatusCode > 299)
        {
          throw new SoapException($"HTTP {(int?) soapResponse.StatusCode} {soapResponse.StatusCode} with a reply that is not a fault.");
        }
        if (parsed.BodyDocument == null)
        {
          throw new SoapException("The reply body is empty.");
        }

        var response = TypeConverter.Deserialize(ToXDocument(parsed.BodyDocument));

        return soapResponse.WithResponse(response, parsed.DecryptedDocument);
      }
      catch (SoapException e)
      {
        soapResponse.Fail(e);
        throw;
      }
      catch (Exception e)
      {
        var error = new SoapException($"The reply cannot be read (HTTP {(int?) soapResponse.StatusCode}): {e.Message}", e);
        soapResponse.Fail(error);
        throw error;
      }
    }

    private static XDocument ToXDocument(XmlDocument document)
    {
      using (var reader = new XmlNodeReader(document))
      {
        return XDocument.Load(reader, LoadOptions.PreserveWhitespace);
      }
    }
  }
}
