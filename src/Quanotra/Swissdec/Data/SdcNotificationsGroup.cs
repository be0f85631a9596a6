/*
 * Abstract group that exposes its sdc Warning and Info children as notification sequences obtained
 * through GetNotifications.
 */
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public abstract class SdcNotificationsGroup : SwissdecData, INotificationsGroup
    {
        public SdcNotificationsGroup(XElement element) : base(element) { }
        public SdcNotificationsGroup(XElement element, ElmVersion version) : base(element, version) { }

        public INotifications Warning
            => GetNotifications(SdcTag.Warning);

        public INotifications Info
            => GetNotifications(SdcTag.Info);

    }
}
