using System.Xml.Linq;

namespace Alririo.Xml
{
    /// <summary>
    /// Converts between objects and XML: the type of a document is resolved from its root
    /// element.
    /// </summary>
    public interface IXmlTypeConverter
    {
        object Deserialize(XDocument document);

        XDocument ToXDocument(object value);
    }
}
