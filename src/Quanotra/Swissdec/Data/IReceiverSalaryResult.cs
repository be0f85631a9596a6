namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// One receiver's answer in a salary result: its status choice and notifications.
  /// </summary>
  public interface IReceiverSalaryResult : IResultStatusChoice, INotificationsGroup, IReceiverInstanceEntity
  {
  }
}
