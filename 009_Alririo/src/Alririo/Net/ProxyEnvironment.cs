using System;

namespace Alririo.Net
{
  /// <summary>
  /// Whether HTTP services go through the system proxy. The environment variable SD_NO_PROXY
  /// set to "1" or "true" turns the proxy off; otherwise the system default proxy is used.
  /// </summary>
  public static class ProxyEnvironment
  {
    public static bool UseProxy { get; } = !IsTrue(Environment.GetEnvironmentVariable("SD_NO_PROXY"));

    private static bool IsTrue(string value)
    {
      return value != null && (value.Trim() == "1" || value.Trim().Equals("true", StringComparison.OrdinalIgnoreCase));
    }
  }
}
