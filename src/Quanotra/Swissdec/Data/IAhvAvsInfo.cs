/*
 * Adds the AkCc branch, customer and sub numbers to the shared insurance info.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IAhvAvsInfo : IInsuranceInfo
  {
    string AkCcBranchNumber { get; }
    string AkCcCustomerNumber { get; }
    string AkCcSubNumber { get; }
  }
}
