/*
 * Receiver instance that carries tax info; it declares no members.
 */
namespace Quanotra.Swissdec.Data
{
  public interface ITaxInstance : IReceiverInstance, ITaxInfo
  {
  }
}
