/*
 * Marks Swissdec data that carries a DomainId identifying it as an entity.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IDomainEntity : ISwissdecData
  {
    DomainId DomainId { get; }
  }
}
