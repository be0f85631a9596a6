namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// Info of an office (tax or statistic).
  /// </summary>
  public interface IOfficeInfo : IReceiverInfo
  {
  }
}
