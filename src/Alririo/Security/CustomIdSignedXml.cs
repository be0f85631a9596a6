using System.Linq;
using System.Xml;

namespace Alririo.Security
{
  /// <summary>
  /// Resolves signature references by an "Id" attribute in any namespace as well as by the base
  /// lookup; an id that more than one element carries resolves to nothing.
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

      foreach (var attr in idAttrs)
      {
        // Matches by local name, so prefixed attributes such as wsu:Id also count; an id carried by
        // more than one element resolves to nothing.
        foreach (XmlElement candidate in doc.SelectNodes("//*[@*[local-name()='" + attr + "']]"))
        {
          if (candidate.Attributes.Cast<XmlAttribute>().Any(a => a.LocalName == attr && a.Value == id))
          {
            if (element != null && element != candidate)
              return null;
            element = candidate;
          }
        }
        if (element != null)
          break;
      }

      return element;
    }
  }
}
