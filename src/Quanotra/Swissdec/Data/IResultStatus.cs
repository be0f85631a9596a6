/*
 * Gives a result status its addressee context and the receiving institution.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IResultStatus : IStatus
  {
    AddresseeContext AddresseeContext { get; }
    IReceiverConsumer Institution { get; }
  }
}
