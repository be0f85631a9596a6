using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Alririo.Xml
{
    /// <summary>
    /// Copies between the DOM (<see cref="XmlDocument"/>) and LINQ to XML; whitespace is kept as
    /// it is, so signed content stays intact.
    /// </summary>
    public static class XmlConversionMixins
    {
        public static XmlDocument ToXmlDocument(this XDocument self)
        {
            var document = new XmlDocument { PreserveWhitespace = true };

            using (var reader = self.CreateReader())
            {
                document.Load(reader);
            }

            if (self.Declaration != null && !(document.FirstChild is XmlDeclaration))
            {
                var declaration = document.CreateXmlDeclaration(self.Declaration.Version ?? "1.0", self.Declaration.Encoding, self.Declaration.Standalone);

                document.InsertBefore(declaration, document.FirstChild);
            }

            return document;
        }

        public static XDocument ToXDocument(this XmlDocument self)
        {
            using (var reader = new XmlNodeReader(self))
            {
                return XDocument.Load(reader, LoadOptions.PreserveWhitespace);
            }
        }

        public static XElement ToXElement(this XmlElement self)
        {
            using (var reader = new XmlNodeReader(self))
            {
                return XElement.Load(reader, LoadOptions.PreserveWhitespace);
            }
        }

        /// <summary>
        /// The XML text of the element, each line after the margin of <paramref name="indent"/>;
        /// on one line for <see cref="Indent.None"/>.
        /// </summary>
        public static string ToString(this XmlElement self, IIndent indent)
        {
            return indent.Join(self.ToXElement().ToStringAtoms(indent));
        }
    }
}
