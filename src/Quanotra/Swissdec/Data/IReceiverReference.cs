/*
 * Extends a receiver reference entity with a writable flag for processing by the distributor.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IReceiverReference : IReceiverReferenceEntity
  {
    bool ProcessByDistributor { get; set; }
  }
}
