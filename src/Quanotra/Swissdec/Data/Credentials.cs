/*
 * Wraps a Credentials element and exposes its optional Key and Password child text; Credentials is
 * the only root tag it accepts.
 */
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class Credentials : SwissdecData
    {
        public Credentials(XElement element) : base(element) { }
        public Credentials(XElement element, ElmVersion version) : base(element, version) { }

        // string := sdc10:Key?
        public string Key => Element<string>(SdcTag.Key);

        // string := sdc10:Password?
        public string Password => Element<string>(SdcTag.Password);

        protected override System.Collections.Generic.IEnumerable<SdcTag> AllowedSdcRootTags
        {
            get
            {
                yield return SdcTag.Credentials;
            }
        }

    }
}
