/*
 * Plausibility status that is also processing; it adds no members.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IPlausibilityProcessing : IPlausibilityStatus, IProcessing
  {
  }
}
