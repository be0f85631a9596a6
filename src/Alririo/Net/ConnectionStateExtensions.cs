using Quanotra.Swissdec.Services;

namespace Alririo.Net
{
  /// <summary>
  /// Status tests on a connection state.
  /// </summary>
  public static class ConnectionStateExtensions
  {
    /// <summary>
    /// True while nothing is known yet about the connection.
    /// </summary>
    public static bool IsChecking(this IConnectionState self)
    {
      return self.Status == ConnectionStatus.Checking;
    }

    /// <summary>
    /// True when the service could not be reached or answered with a failure status.
    /// </summary>
    public static bool IsOffline(this IConnectionState self)
    {
      return self.Status == ConnectionStatus.Offline;
    }
  }
}
