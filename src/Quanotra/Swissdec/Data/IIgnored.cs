/*
 * Status marker with no members; callers tell ignored statuses apart with type tests.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IIgnored : IStatus
  {
  }
}
