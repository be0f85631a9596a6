using System;
using System.Xml;

namespace Alririo.Xml
{
    /// <summary>
    /// Maps the qualified name of a root element to the type that represents it.
    /// </summary>
    public interface IXmlTypeResolver
    {
        Type this[XmlQualifiedName qualifiedName] { get; }
    }
}
