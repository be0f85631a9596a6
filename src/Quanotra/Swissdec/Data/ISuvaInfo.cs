/*
 * Adds the Suva customer and sub numbers to the shared insurance info.
 */
namespace Quanotra.Swissdec.Data
{
  public interface ISuvaInfo : IInsuranceInfo
  {
    string SuvaCustomerNumber { get; }
    string SuvaSubNumber { get; }
  }
}
