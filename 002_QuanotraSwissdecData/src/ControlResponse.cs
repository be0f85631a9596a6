using System.Xml.Linq;
using Quanotra.Swissdec.ELM;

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
    }
}
