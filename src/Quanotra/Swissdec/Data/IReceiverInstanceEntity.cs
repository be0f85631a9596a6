/*
 * Gives domain entities the ReceiverId of the receiver instance they belong to.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IReceiverInstanceEntity : IDomainEntity
  {
    ReceiverId InstanceId { get; }
  }
}
