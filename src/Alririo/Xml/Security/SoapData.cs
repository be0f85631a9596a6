using System;
using System.Xml;

namespace Alririo.Xml.Security
{
  /// <summary>
  /// A SOAP 1.1 envelope as a document, with access to its header and body.
  /// </summary>
  public class SoapData
  {
    /// <summary>
    /// Parses envelope text; throws XmlException for text that is not XML.
    /// </summary>
    public SoapData(string text, bool preserveWhitespace = true)
    {
      var document = new XmlDocument { PreserveWhitespace = preserveWhitespace };
      document.LoadXml(text);
      Document = document;
    }

    public SoapData(XmlDocument document)
    {
      Document = document ?? throw new ArgumentNullException(nameof(document));
    }

    public XmlDocument Document { get; }

    /// <summary>
    /// The soap:Envelope root; null when the root is something else.
    /// </summary>
    public XmlElement Envelope
    {
      get
      {
        var root = Document.DocumentElement;
        return root != null && root.LocalName == "Envelope" && root.NamespaceURI == SoapBuilder.SoapNamespace ? root : null;
      }
    }

    public XmlElement Header => Child(Envelope, "Header");

    public XmlElement Body => Child(Envelope, "Body");

    /// <summary>
    /// The first element in the body; null without a body or body content.
    /// </summary>
    public XmlElement BodyContentElement
    {
      get
      {
        var body = Body;
        if (body == null)
        {
          return null;
        }
        foreach (XmlNode node in body.ChildNodes)
        {
          if (node is XmlElement element)
          {
            return element;
          }
        }
        return null;
      }
    }

    /// <summary>
    /// The first element in the body as a document of its own (null when there is none).
    /// </summary>
    public XmlDocument GetBodyDocument()
    {
      var content = BodyContentElement;
      if (content == null)
      {
        return null;
      }
      var document = new XmlDocument { PreserveWhitespace = Document.PreserveWhitespace };
      document.AppendChild(document.ImportNode(content, true));
      return document;
    }

    public override string ToString() => Document.OuterXml;

    private static XmlElement Child(XmlElement parent, string localName)
    {
      if (parent == null)
      {
        return null;
      }
      foreach (XmlNode node in parent.ChildNodes)
      {
        if (node is XmlElement element && element.LocalName == localName && element.NamespaceURI == SoapBuilder.SoapNamespace)
        {
          return element;
        }
      }
      return null;
    }
  }
}
