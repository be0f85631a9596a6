/*
 * Reads the warnings, infos and job state of a Plausible element; its Warning and Info properties
 * come from SdcNotificationsGroup.
 */
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class PlausibleNotifications : SdcNotificationsGroup
    {
        public PlausibleNotifications(XElement element) : base(element) { }
        public PlausibleNotifications(XElement element, ElmVersion version) : base(element, version) { }
        
        public JobState JobState // := sdc10eand2:JobState
        {
            get
            {
                // Returns null when there is no JobState element; otherwise the wrapper takes this
                // object's Version.
                var e = Element(SdcTag.JobState);
                return e == null ? null : new JobState(e, Version);
            }
        }

        /// <summary>
        /// Yields Warning, Info and then JobState, in that order.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<SdcTag> OrderedSdcTags
        {
            get
            {
                yield return SdcTag.Warning;
                yield return SdcTag.Info;
                yield return SdcTag.JobState;
            }
        }

        protected override System.Collections.Generic.IEnumerable<SdcTag> AllowedSdcRootTags
        {
            get { yield return SdcTag.Plausible; }
        }
    }
}
