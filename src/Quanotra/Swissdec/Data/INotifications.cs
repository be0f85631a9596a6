using System.Collections.Generic;

namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// A list of notifications; Notifications.Empty stands for none.
  /// </summary>
  public interface INotifications : ISwissdecData, IEnumerable<INotification>
  {
  }
}
