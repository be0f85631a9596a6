/*
 * Institution reference narrowed to insurances by type alone, with no members.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IInsuranceReference : IInstitutionReference
  {
  }
}
