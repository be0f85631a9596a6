/*
 * Adds insurance and contract identification strings, plus the company name, to the base insurance
 * info.
 */
namespace Quanotra.Swissdec.Data
{
  public interface ICommonInsuranceInfo : IInsuranceInfo
  {
    string InsuranceId { get; }
    string InsuranceCompanyName { get; }
    string CustomerIdentity { get; }
    string ContractIdentity { get; }
  }
}
