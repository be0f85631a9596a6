using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    /// <summary>
    /// Represents an eCH REST async control response.
    /// </summary>
    public abstract class ControlResponse : Response
    {
        /// <summary>
        /// Base class for asynchronous control responses; it accepts only sdst roots when built
        /// from a version.
        /// </summary>
        protected ControlResponse(ElmVersion version, SdstTag tag) : base(version, tag) { }
        protected ControlResponse(XDocument document) : base(document) { }
        protected ControlResponse(XDocument document, ElmVersion version) : base(document, version) { }

        /// <summary>
        /// The control response of a document, by its root tag; null when the tag names none.
        /// </summary>
        public static ControlResponse TryCreate(XDocument document, SdstTag tag)
        {
            switch (tag)
            {
                case SdstTag.PingResponse: return new PingResponse(document);
                case SdstTag.CheckInteroperabilityResponse: return new CheckInteropResponse(document);
                default: return null;
            }
        }
    }
}
