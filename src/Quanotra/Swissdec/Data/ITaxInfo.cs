/*
 * Adds an optional canton to office info, where null means no canton is set.
 */
namespace Quanotra.Swissdec.Data
{
  public interface ITaxInfo : IOfficeInfo
  {
    Canton? CantonId { get; }
  }
}
