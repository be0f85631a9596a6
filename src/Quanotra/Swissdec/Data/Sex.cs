/*
 * Names the two values for a person's sex, F and M.
 */
namespace Quanotra.Swissdec.Data
{
  public enum Sex
  {
    F,
    M,
  }
}
