/*
 * Status marker with no members, used to tell successful statuses apart.
 */
namespace Quanotra.Swissdec.Data
{
  public interface ISuccess : IStatus
  {
  }
}
