/*
 * Wraps a FaultContext element and adds the institution name, response id and access information
 * to the members inherited from MessageContext.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class FaultContext : MessageContext<FaultContext>
    {
        public FaultContext(XElement element) : base(element) { }
        public FaultContext(XElement element, ElmVersion version) : base(element, version) { }

        public string InstitutionName // := sdc10eand2:InstitutionName?
            => Element<string>(SdcTag.InstitutionName);

        public string ResponseId // := sdc10eand2:ResponseId?
            => Element<string>(SdcTag.ResponseId);

        public AccessInfo Information
        {
            get
            {
                // From ElmVersion.V4 onward, reading this property throws the exception built by
                // PropertyNotAvailableException instead of returning null.
                if(Version >= ElmVersion.V4) throw PropertyNotAvailableException(SdcTag.Information);
                var e = Element(SdcTag.Information);
                return e == null ? null : new AccessInfo(e, Version);
            }
        }

        protected override IEnumerable<SdcTag> AllowedSdcRootTags
        {
            get { yield return SdcTag.FaultContext; }
        }
    }
}
