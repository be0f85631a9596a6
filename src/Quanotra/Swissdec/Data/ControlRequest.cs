using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    /// <summary>
    /// Represents an eCH REST async control request.
    /// </summary>
    public abstract class ControlRequest : Request
    {
        /// <summary>
        /// Base class for asynchronous control requests; it accepts only sdst roots when built from
        /// a version.
        /// </summary>
        protected ControlRequest(ElmVersion version, SdstTag tag) : base(version, tag) { }
        protected ControlRequest(XDocument document) : base(document) { }
        protected ControlRequest(XDocument document, ElmVersion version) : base(document, version) { }

        /// <summary>
        /// The control request of a document, by its root tag; null when the tag names none.
        /// </summary>
        public static ControlRequest TryCreate(XDocument document, SdstTag tag)
        {
            switch (tag)
            {
                case SdstTag.Ping: return PingRequest.Create(document);
                case SdstTag.CheckInteroperability: return new CheckInteropRequest(document);
                default: return null;
            }
        }
    }
}
