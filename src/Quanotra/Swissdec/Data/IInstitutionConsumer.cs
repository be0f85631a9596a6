/*
 * Receiver consumer that also carries institution info; it declares nothing itself.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IInstitutionConsumer : IReceiverConsumer, IInstitutionInfo
  {
  }
}
