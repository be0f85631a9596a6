using System;
using System.Xml;
using System.Xml.Serialization;

namespace Alririo.Xml
{
    /// <summary>
    /// Reads and writes instances of the types an <see cref="IXmlTypeResolver"/> resolves.
    /// </summary>
    public interface IXmlTypeSerializer
    {
        /// <summary>
        /// Reads an instance of <paramref name="type"/> from the element the reader is on.
        /// </summary>
        object Deserialize(Type type, XmlReader reader);

        void Serialize(XmlWriter writer, object value, XmlSerializerNamespaces namespaces);
    }
}
