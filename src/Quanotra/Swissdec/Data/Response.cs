/*
 * Abstract base for response messages. Its constructors pass straight to Message, either to start
 * a new document rooted at a tag from one of the three tag sets or to wrap an existing document.
 */
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    // response := call.rInnerSoapMessage
    public abstract class Response : Message
    {
        protected Response(ElmVersion version, SdTag tag) : base(version, tag) { }
        protected Response(ElmVersion version, SdcTag tag) : base(version, tag) { }
        protected Response(ElmVersion version, SdstTag tag) : base(version, tag) { }
        protected Response(XDocument document) : base(document) { }
        protected Response(XDocument document, ElmVersion version) : base(document, version) { }
    }
}
