/*
 * Adds the FakCaf branch, customer and sub numbers to the shared insurance info.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IFakCafInfo : IInsuranceInfo
  {
    string FakCafBranchNumber { get; }
    string FakCafCustomerNumber { get; }
    string FakCafSubNumber { get; }
  }
}
