namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// Info of the statistic office.
  /// </summary>
  public interface IStatisticInfo : IOfficeInfo
  {
  }
}
