/*
 * Gives domain entities the ReceiverId they refer to.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IReceiverReferenceEntity : IDomainEntity
  {
    ReceiverId ReferenceId { get; }
  }
}
