/*
 * Gives read-only typed access to a check-interoperability response document. Each property reads
 * one child element on every access, and the only accepted root is CheckInteroperabilityResponse.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class CheckInteropResponse : ControlResponse, ICheckInteropResponse
    {
        /// <summary>
        /// Default ctor required by <see cref="Alririo.Xml.XmlTypeConverter"/>.
        /// </summary>
        /// <param name="document">The source document.</param>
        public CheckInteropResponse(XDocument document) : base(document) { }

        /// <summary>
        /// Always null; this response reads no user agent element.
        /// </summary>
        public IUserAgent UserAgent { get { return null; } }

        /// <summary>
        /// These two flags are read from the document as they stand; this class computes nothing
        /// from the request values.
        /// </summary>
        public bool UmlautStringIsCorrect { get { return Element<bool>(SdstTag.UmlautStringIsCorrect); } }

        public bool FirstOperandIsCorrect { get { return Element<bool>(SdstTag.FirstOperandIsCorrect); } }

        public string UmlautString { get { return Element<string>(SdstTag.UmlautString); } }

        public decimal AdditionResult { get { return Element<decimal>(SdstTag.AdditionResult); } }

        public decimal SubtractionResult { get { return Element<decimal>(SdstTag.SubtractionResult); } }

        public System.DateTime SystemDateTime { get { return Element<System.DateTime>(SdstTag.SystemDateTime); } }

        protected override IEnumerable<SdstTag> AllowedSdstRootTags
        {
            get { yield return SdstTag.CheckInteroperabilityResponse; }
        }
    }
}
