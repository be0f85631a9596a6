/*
 * Recognizes a SOAP 1.1 Fault element and copies out its code, string and detail, so that a reader
 * of a reply can report the fault instead of treating it as payload.
 */
using System.Xml;

namespace Alririo.Xml.Security
{
  /// <summary>
  /// A SOAP 1.1 fault: code, text and the optional detail element.
  /// </summary>
  public class SoapFault
  {
    public SoapFault(string code, string text, XmlElement detail)
    {
      Code = code;
      Text = text;
      Detail = detail;
    }

    /// <summary>
    /// Returns null unless the element is soap:Fault. Children are matched by local name alone, in
    /// any namespace. A missing faultcode or faultstring leaves that property null, and a repeated
    /// child overwrites the earlier one.
    /// </summary>
    public static SoapFault TryParse(XmlElement element)
    {
      if (element == null || element.LocalName != "Fault" || element.NamespaceURI != SoapBuilder.SoapNamespace)
      {
        return null;
      }
      string code = null, text = null;
      XmlElement detail = null;
      foreach (XmlNode node in element.ChildNodes)
      {
        if (node is XmlElement child)
        {
          switch (child.LocalName)
          {
            case "faultcode": code = child.InnerText.Trim(); break;
            case "faultstring": text = child.InnerText.Trim(); break;
            case "detail": detail = child; break;
          }
        }
      }
      return new SoapFault(code, text, detail);
    }

    public string Code { get; }

    public string Text { get; }

    public XmlElement Detail { get; }

    public override string ToString() => $"SOAP fault {Code}: {Text}";
  }
}
