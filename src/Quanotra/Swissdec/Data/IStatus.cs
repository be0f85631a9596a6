namespace Quanotra.Swissdec.Data
{
  /// <summary>
  /// Marker of every status.
  /// </summary>
  public interface IStatus
  {
  }
}
