/*
 * Marker that joins insurance instance and AHV/AVS info, adding no members.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IAhvAvsInstance : IInsuranceInstance, IAhvAvsInfo
  {
  }
}
