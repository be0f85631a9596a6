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
    }
}
