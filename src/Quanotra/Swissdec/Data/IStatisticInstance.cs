/*
 * Receiver instance that carries statistic info; it declares nothing itself.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IStatisticInstance : IReceiverInstance, IStatisticInfo
  {
  }
}
