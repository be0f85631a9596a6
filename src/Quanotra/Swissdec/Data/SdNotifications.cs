/*
 * Enumerates the sd Notification children of a notifications element and wraps each one as an
 * SdNotification.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    // warning notification errors := sd:notifications/sd:errors
    // warning notification infos := sd:notifications/sd:warnings or sd:notifications/sd:infos
    public class SdNotifications : Notifications
    {
        public SdNotifications(XElement element) : base(element) { }
        public SdNotifications(XElement element, ElmVersion version) : base(element, version) { }

        /// <summary>
        /// The elements are wrapped lazily, so every enumeration creates new wrapper objects, which
        /// take this object's Version.
        /// </summary>
        public override IEnumerator<INotification> GetEnumerator()
            => Elements(SdTag.Notification).Select(e => new SdNotification(e, Version) as INotification).GetEnumerator();
    }
}
