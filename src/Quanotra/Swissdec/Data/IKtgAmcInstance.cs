/*
 * Common insurance instance marked as KTG/AMC, with no members of its own.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IKtgAmcInstance : ICommonInsuranceInstance
  {
  }
}
