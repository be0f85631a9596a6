/*
 * Marker that joins insurance instance and FAK/CAF info, adding no members.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IFakCafInstance : IInsuranceInstance, IFakCafInfo
  {
  }
}
