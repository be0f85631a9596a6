using System;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Alririo.Xml
{
    /// <summary>
    /// An <see cref="IXmlTypeConverter"/> made of a serializer and a resolver. The root element
    /// of a document names its type; when that type is no <c>T</c> (an unknown root),
    /// <c>T</c> itself is read. The namespaces and the declaration flag given here are the
    /// defaults of <see cref="ToXDocument(object)"/>.
    /// </summary>
    public class XmlTypeAnonymousConverter : IXmlTypeConverter
    {
        public XmlTypeAnonymousConverter(IXmlTypeSerializer serializer, IXmlTypeResolver resolver, XmlSerializerNamespaces namespaces, bool omitXmlDeclaration)
        {
            this.Serializer = serializer;
            this.Resolver = resolver;
            this.namespaces = namespaces;
            this.omitXmlDeclaration = omitXmlDeclaration;
        }

        public IXmlTypeSerializer Serializer { get; }

        public IXmlTypeResolver Resolver { get; }

        public object Deserialize(XDocument document)
        {
            return this.Deserialize<object>(document);
        }

        public T Deserialize<T>(XmlReader reader)
        {
            reader.MoveToContent();

            var type = this.Resolver[new XmlQualifiedName(reader.LocalName, reader.NamespaceURI)];

            if (type == null || !typeof(T).IsAssignableFrom(type))
            {
                type = typeof(T);
            }

            return (T)this.Serializer.Deserialize(type, reader);
        }

        public T Deserialize<T>(XDocument document)
        {
            using (var reader = document.CreateReader())
            {
                return this.Deserialize<T>(reader);
            }
        }

        public T Deserialize<T>(string uri)
        {
            using (var reader = XmlReader.Create(uri))
            {
                try
                {
                    reader.MoveToContent();
                }
                catch (XmlException)
                {
                    // No root element to resolve: the serializer reads the document again and
                    // reports the fault its own way.
                    using (var again = XmlReader.Create(uri))
                    {
                        return (T)this.Serializer.Deserialize(typeof(T), again);
                    }
                }

                return this.Deserialize<T>(reader);
            }
        }

        public XDocument ToXDocument(object value)
        {
            return this.ToXDocument(value, this.namespaces, this.omitXmlDeclaration);
        }

        public XDocument ToXDocument(object value, XmlSerializerNamespaces namespaces, bool omitXmlDeclaration)
        {
            var document = new XDocument();

            using (var writer = document.CreateWriter())
            {
                this.Serializer.Serialize(writer, value, namespaces);
            }

            if (!omitXmlDeclaration)
            {
                document.Declaration = new XDeclaration("1.0", "utf-8", null);
            }

            return document;
        }

        private readonly XmlSerializerNamespaces namespaces;
        private readonly bool omitXmlDeclaration;
    }
}
