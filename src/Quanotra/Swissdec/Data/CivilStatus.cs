/*
 * Lists the civil states a person can hold, including three partnership dissolutions, with Unknown
 * first and so the default value.
 */
namespace Quanotra.Swissdec.Data
{
  public enum CivilStatus
  {
    Unknown,
    Single,
    Married,
    Widowed,
    Divorced,
    Separated,
    RegisteredPartnership,
    PartnershipDissolvedByLaw,
    PartnershipDissolvedByDeath,
    PartnershipDissolvedByDeclarationOfLost,
  }
}
