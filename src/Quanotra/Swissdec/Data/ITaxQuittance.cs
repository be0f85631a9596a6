/*
 * Counts the tax annuity tags and tax salary tags of a finished process.
 */
namespace Quanotra.Swissdec.Data
{
  public interface ITaxQuittance
  {
    int NumberOfTaxAnnuityTags { get; }
    int NumberOfTaxSalaryTags { get; }
  }
}
