/*
 * Status marker with no members, used to tell unsupported statuses apart.
 */
namespace Quanotra.Swissdec.Data
{
  public interface INotSupported : IStatus
  {
  }
}
