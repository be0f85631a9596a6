/*
 * Distinguishes four kinds of contribution data, from Valid through to none available.
 */
namespace Quanotra.Swissdec.Data
{
  public enum BvgLppContributionKind
  {
    Valid,
    Unknown,
    Missing,
    NoContributionsAvailable,
  }
}
