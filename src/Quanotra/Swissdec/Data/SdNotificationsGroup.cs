/*
 * Abstract group that exposes its sd Warning and Info children as notification sequences obtained
 * through GetNotifications.
 */
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public abstract class SdNotificationsGroup : SwissdecData, INotificationsGroup
    {
        public SdNotificationsGroup(XElement element) : base(element) { }
        public SdNotificationsGroup(XElement element, ElmVersion version) : base(element, version) { }

        public INotifications Warning
            => GetNotifications(SdTag.Warning);

        public INotifications Info
            => GetNotifications(SdTag.Info);
    }
}
