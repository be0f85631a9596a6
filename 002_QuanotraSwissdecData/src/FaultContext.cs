using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    /// <summary>
    /// Context attached to faults; it offers read access only.
    /// </summary>
    public class FaultContext : MessageContext<FaultContext>
    {
        public FaultContext(XElement element) : base(element) { }
        public FaultContext(XElement element, ElmVersion version) : base(element, version) { }

        public string InstitutionName // := sdc10eand2:InstitutionName?
            => Element<string>(SdcTag.TagSdc10InstitutionName);

        public string ResponseId // := sdc10eand2:ResponseId?
            => Element<string>(SdcTag.TagSdc10ResponseId);

        public AccessInfo Information
        {
            get
            {
                // AccessInfo is treated as unavailable inside fault contexts from 4.0 onward, so
                // reading it then throws.
                if(Version >= ElmVersion.Decimal4_0) throw PropertyNotAvailableException(SdcTag.TagSdc10AccessInfo);
                var e = Element(SdcTag.TagSdc10AccessInfo);
                return e == null ? null : new AccessInfo(e, Version);
            }
        }

        protected override IEnumerable<SdcTag> AllowedSdcRootTags
        {
            get { yield return SdcTag.TagSdc10FaultContext; }
        }
    }
}
