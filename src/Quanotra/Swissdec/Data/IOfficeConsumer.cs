/*
 * Receiver consumer that also carries office info; it declares no members.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IOfficeConsumer : IReceiverConsumer, IOfficeInfo
  {
  }
}
