/*
 * Status marker with no members, used to tell processing statuses apart.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IProcessing : IStatus
  {
  }
}
