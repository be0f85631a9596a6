using System;
using System.Xml;
using System.Xml.Linq;

namespace Alririo.Xml
{
    /// <summary>
    /// Either an <see cref="XmlDocument"/> or an <see cref="XDocument"/>, for code that accepts
    /// both; each converts to it implicitly.
    /// </summary>
    public sealed class XmlOrXDocument
    {
        public XmlOrXDocument(XmlDocument document)
        {
            this.XmlDocument = document ?? throw new ArgumentNullException(nameof(document));
        }

        public XmlOrXDocument(XDocument document)
        {
            this.XDocument = document ?? throw new ArgumentNullException(nameof(document));
        }

        /// <summary>
        /// Null when this holds an <see cref="XDocument"/>.
        /// </summary>
        public XmlDocument XmlDocument { get; }

        /// <summary>
        /// Null when this holds an <see cref="XmlDocument"/>.
        /// </summary>
        public XDocument XDocument { get; }

        /// <summary>
        /// Saves the document held as UTF-8 without byte order mark; an <see cref="XmlDocument"/>
        /// is written as it is (see <see cref="XDocumentMixins.SaveNoBom(XmlDocument, string, bool)"/>).
        /// </summary>
        public void SaveNoBom(string path)
        {
            if (this.XmlDocument != null)
            {
                this.XmlDocument.SaveNoBom(path, true);
            }
            else
            {
                this.XDocument.SaveNoBom(path);
            }
        }

        public override string ToString()
        {
            return this.XmlDocument != null ? this.XmlDocument.OuterXml : this.XDocument.ToString();
        }

        public static implicit operator XmlOrXDocument(XmlDocument document)
        {
            return document == null ? null : new XmlOrXDocument(document);
        }

        public static implicit operator XmlOrXDocument(XDocument document)
        {
            return document == null ? null : new XmlOrXDocument(document);
        }
    }
}
