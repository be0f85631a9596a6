using System.Linq;
using System.Xml;

namespace Alririo.Security
{
  /// <summary>
  /// Resolves signature references by a plain "Id" attribute in any namespace when the base lookup
  /// finds nothing.
  /// </summary>
  class CustomIdSignedXml : System.Security.Cryptography.Xml.SignedXml
  {
    static readonly string[] idAttrs = new[] { "Id" };

    public CustomIdSignedXml(XmlDocument doc)
      : base(doc)
    {
    }

    public override XmlElement GetIdElement(XmlDocument doc, string id)
    {
      var element = base.GetIdElement(doc, id);
      if (element != null)
        return element;

      foreach (var attr in idAttrs)
      {
        // Matches by local name, so prefixed attributes such as wsu:Id also count; the first match
        // in document order wins.
        foreach (XmlElement candidate in doc.SelectNodes("//*[@*[local-name()='" + attr + "']]"))
        {
          if (candidate.Attributes.Cast<XmlAttribute>().Any(a => a.LocalName == attr && a.Value == id))
          {
            element = candidate;
            break;
          }
        }
        if (element != null)
          break;
      }

      return element;
    }
  }
}
