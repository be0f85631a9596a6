/*
 * Identifies a receiver instance by key and password, together with its consuming institution.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IReceiverIdentification : IReceiverInstanceEntity
  {
    string Key { get; }
    string Password { get; }
    IReceiverConsumer Institution { get; }
  }
}
