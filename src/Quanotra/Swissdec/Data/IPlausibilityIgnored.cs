/*
 * Plausibility status that is also ignored; it adds no members.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IPlausibilityIgnored : IPlausibilityStatus, IIgnored
  {
  }
}
