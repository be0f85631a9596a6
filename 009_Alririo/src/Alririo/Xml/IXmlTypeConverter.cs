using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Alririo.Xml
{
    /// <summary>
    /// Converts between objects and XML: the type of a document is resolved from its root
    /// element.
    /// </summary>
    public interface IXmlTypeConverter
    {
        IXmlTypeSerializer Serializer { get; }

        IXmlTypeResolver Resolver { get; }

        object Deserialize(XmlReader reader);

        object Deserialize(XDocument document);

        T Deserialize<T>(XmlReader reader);

        T Deserialize<T>(XDocument document);

        /// <summary>
        /// Reads the document at <paramref name="uri"/> (a file path or a URI).
        /// </summary>
        T Deserialize<T>(string uri);

        XDocument ToXDocument(object value);

        XDocument ToXDocument(object value, XmlSerializerNamespaces namespaces, bool omitXmlDeclaration);
    }
}
