/*
 * Abstract base for request messages. Its constructors pass straight to Message, either to start a
 * new document rooted at a tag from one of the three tag sets or to wrap an existing document.
 */
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    // request := call.eaInnerSoapMessage
    public abstract class Request : Message
    {
        protected Request(ElmVersion version, SdTag tag) : base(version, tag) { }
        protected Request(ElmVersion version, SdcTag tag) : base(version, tag) { }
        protected Request(ElmVersion version, SdstTag tag) : base(version, tag) { }
        protected Request(XDocument document) : base(document) { }
        protected Request(XDocument document, ElmVersion version) : base(document, version) { }
    }
}
