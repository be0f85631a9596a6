/*
 * Institution identification narrowed to insurances by type alone, with no members.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IInsuranceIdentification : IInstitutionIdentification
  {
  }
}
