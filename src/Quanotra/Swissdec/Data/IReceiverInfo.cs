/*
 * Attaches comment notifications and a comments string to a receiver instance.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IReceiverInfo : IReceiverInstanceEntity
  {
    INotifications Comment { get; }
    string Comments { get; }
  }
}
