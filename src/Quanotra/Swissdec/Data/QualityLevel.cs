/*
 * Names four quality levels a notification can have, from validity through to comment.
 */
namespace Quanotra.Swissdec.Data
{
  public enum QualityLevel
  {
    Validity,
    Plausibility,
    Acceptance,
    Comment,
  }
}
