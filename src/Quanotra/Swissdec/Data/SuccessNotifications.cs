/*
 * Reads the optional success code of a ResponseState element, with Warning and Info inherited from
 * SdcNotificationsGroup.
 */
using System;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class SuccessNotifications : SdcNotificationsGroup
    {
        public SuccessNotifications(XElement element) : base(element) { }
        public SuccessNotifications(XElement element, ElmVersion version) : base(element, version) { }
        
        public SuccessCode? Code
        {
            get
            {
                // Null when the element is absent; otherwise the text is parsed ignoring case.
                // Underscores are kept, unlike in FaultState.Code.
                var raw = Element<string>(SdcTag.Code);
                return raw == null ? default(SuccessCode?) : (SuccessCode)Enum.Parse(typeof(SuccessCode), raw, true);
            }
        }

        protected override System.Collections.Generic.IEnumerable<SdcTag> AllowedSdcRootTags
        {
            get { yield return SdcTag.ResponseState; }
        }
    }
}
