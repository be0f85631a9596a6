/*
 * Enumerates the sdc Notification children of a notifications element and wraps each one as an
 * SdcNotification.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;

namespace Quanotra.Swissdec.Data
{
    // warning notification infos := sdc10eand2:plausibleNotifications_type/sdc10eand2:sdWarnings?
    // warning notification infos := sdc10eand2:plausibleNotifications_type/sdc10eand2:sdInfoWarnings?
    public class SdcNotifications : Notifications
    {
        public SdcNotifications(XElement element) : base(element) { }
        public SdcNotifications(XElement element, ElmVersion version) : base(element, version) { }

        /// <summary>
        /// The elements are wrapped lazily, so every enumeration creates new SdcNotification
        /// objects.
        /// </summary>
        public override IEnumerator<INotification> GetEnumerator() => Elements(SdcTag.Notification).Select(e => new SdcNotification(e, Version) as INotification).GetEnumerator();

        /// <summary>
        /// Narrows the sd roots inherited from Notifications to Comment alone; the inherited sdc
        /// roots stay as they are.
        /// </summary>
        protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get
            {
                yield return SdTag.Comment;
            }
        }
    }
}
