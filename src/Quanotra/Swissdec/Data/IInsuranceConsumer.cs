/*
 * Institution consumer that also carries insurance info; it declares no members.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IInsuranceConsumer : IInstitutionConsumer, IInsuranceInfo
  {
  }
}
