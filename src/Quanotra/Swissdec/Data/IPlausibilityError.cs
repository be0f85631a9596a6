/*
 * Plausibility status that is also an error; it adds no members.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IPlausibilityError : IPlausibilityStatus, IError
  {
  }
}
