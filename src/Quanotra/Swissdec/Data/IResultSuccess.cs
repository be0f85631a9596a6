/*
 * Result status that is also a success; it adds no members.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IResultSuccess : IResultStatus, ISuccess
  {
  }
}
