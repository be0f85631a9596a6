/*
 * Adds an end-user text to a plausibility status that is also delayed.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IPlausibilityDelayed : IPlausibilityStatus, IDelayed
  {
    string EndUserInformation { get; }
  }
}
