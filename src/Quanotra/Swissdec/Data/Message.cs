using Alririo;
using Alririo.Xml;
using Alririo.Xml.Security.Pdf;
using Quanotra;
using System;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Schema;
using Elm.Xsd;

namespace Quanotra.Swissdec.Data
{
    /// <summary>
    /// A message owns the entire XML document, not only its root element.
    /// </summary>
    public abstract class Message : SwissdecData
    {
        /// <summary>
        /// Gets the entire XML document associated with this message.
        /// </summary>
        /// <param name="service">The message to extract the associated XML document from.</param>
        /// <returns>The entire XML document associated with <paramref name="service"/>.</returns>
        public static implicit operator XDocument(Message service) { return service == null ? null : service.Document; }

        /// <summary>
        /// These constructors build a new root, which the private constructor wraps in a fresh
        /// UTF-8 document.
        /// </summary>
        protected Message(ElmVersion version, SdTag tag) : this(new XElement(tag.XName(version))) { }
        protected Message(ElmVersion version, SdcTag tag) : this (new XElement(tag.XName(version))) { }
        protected Message(ElmVersion version, SdstTag tag) : this (new XElement(tag.XName(version))) { }

        /// <summary>
        /// Default ctor required by <see cref="Alririo.Xml.XmlTypeConverter"/>.
        /// </summary>
        /// <param name="document">The source document.</param>
        protected Message(XDocument document) : this(document, document.Root.Version()) { }
        /// <summary>
        /// Default ctor required by <see cref="Alririo.Xml.XmlTypeConverter"/>.
        /// </summary>
        /// <param name="document">The source document.</param>
        protected Message(XDocument document, ElmVersion version) : base(document.Root, version) => Document = document;

        private Message(XElement root) : this(root, root.Version()) { }
        private Message(XElement root, ElmVersion version) : base(root, version)
        {
            // An element that already has a parent cannot become the root of a new document, so it
            // is rejected instead of being moved silently.
            if(root.Parent != null) throw new InvalidOperationException("Cannot convert non root element to XDocument");
            Document = new XDocument(
                    new XDeclaration("1.0", "UTF-8", null),
                    root
            );
        }

        /// <summary>
        /// Gets the Xml document associated with this message.
        /// </summary>
        /// <value>The Xml document representing the data modeled and encapsulated by this message.</value>
        public XDocument Document { get; }

        /// <summary>
        /// Gets the textual (UTF-8) representation of <see cref="Document"/>.
        /// </summary>
        public string AsText() => Document.AsText();
        

        /// <summary>
        /// Validates the content of this message against <see cref="ElmXmlSchemas"/>.
        /// </summary>
        public void Validate()
        {
            // Validates against the schema set of this message's version; schema errors are
            // rethrown as a tamper exception named after the concrete type.
            try { Document.ValidateEx(ElmXmlSchemas.Get(DecimalVersion), null); }
            catch (System.Xml.Schema.XmlSchemaException ex) { throw new MessageTamperedException(GetType().Name + " bad format", ex); }
        }

        /// <summary>
        /// By default the receiver state is Unknown and there is no step kind; subclasses override
        /// these as needed.
        /// </summary>
        public virtual ReceiverStateKind GetReceiverStateKind(ReceiverId referenceId)
            => ReceiverStateKind.Undefined;

        public virtual ReceiverStepKind? GetReceiverStepKind(Configuration configuration, ReceiverId referenceId, ICompletionLoginInfo loginInfo)
            => null;

        public ReceiverStep GetReceiverStep(Configuration configuration, ReceiverId referenceId, ICompletionLoginInfo loginInfo)
            => new ReceiverStep(referenceId, GetReceiverStepKind(configuration, referenceId, loginInfo));

        /// <summary>
        /// Creates a copy of this message with another identity.
        /// </summary>
        /// <typeparam name="TMessage">The targeted service message type.</typeparam>
        /// <returns>The resulting message.</returns>
        public TMessage Clone<TMessage>() where TMessage : Message
            => ElmXmlTypeConverter.Instance.Deserialize<TMessage>(Document);

        /// <summary>
        /// Creates a clone of this message, but removes all empty lines (including comments).
        /// </summary>
        /// <typeparam name="TMessage">The targeted service message type.</typeparam>
        public TMessage CloneRemoveBlankLines<TMessage>() where TMessage : Message
            => ElmXmlTypeConverter.Instance.Deserialize<TMessage>(Document.RemoveBlankLines());
    }
}
