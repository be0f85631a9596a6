/*
 * Result status that is also unsupported; it adds no members.
 */
namespace Quanotra.Swissdec.Data
{
  public interface IResultNotSupported : IResultStatus, INotSupported
  {
  }
}
