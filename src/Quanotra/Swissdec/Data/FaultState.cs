/*
 * Reads the fault code and the grouped error, warning and info notifications from a FaultState
 * element.
 */
using System;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class FaultState : SdcNotificationsGroup
    {
        public FaultState(XElement element) : base(element) { }
        public FaultState(XElement element, ElmVersion version) : base(element, version) { }

        /// <summary>
        /// Removes underscores and then parses ignoring case; for example, raw text "A_B" is
        /// matched as "AB". Enum.Parse throws when no member matches.
        /// </summary>
        public FaultCode Code => (FaultCode)Enum.Parse(typeof(FaultCode), RawCode.Replace("_", string.Empty), true); // := sdc10eand2:FisException?

        public INotifications Error => GetNotifications(SdcTag.Error);

        protected override System.Collections.Generic.IEnumerable<SdcTag> AllowedSdcRootTags
        {
            get { yield return SdcTag.FaultState; }
        }

        private string RawCode => Element<string>(SdcTag.Code);
    }
}
