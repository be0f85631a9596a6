/*
 * Keeps warning and info notifications as two separate collections.
 */
namespace Quanotra.Swissdec.Data
{
  public interface INotificationsGroup
  {
    INotifications Warning { get; }
    INotifications Info { get; }
  }
}
