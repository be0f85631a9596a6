/*
 * Wraps a Delayed element and exposes only its end-user information text; the accepted root is
 * Delayed.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class Delayed : SwissdecData, IDelayed
    {
        public Delayed(XElement element) : base(element) { }
        public Delayed(XElement element, ElmVersion version) : base(element, version) { }

        // string := sdc10eand2:EndUserInformation
        public string EndUserInformation
            => Element<string>(SdcTag.EndUserInformation);


        protected override IEnumerable<SdcTag> AllowedSdcRootTags
        {
            get { yield return SdcTag.Delayed; }
        }
    }
}
