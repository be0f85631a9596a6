namespace Alririo.Net
{
  /// <summary>
  /// Whether HTTP services go through the system default proxy (they do unless the host program
  /// turns it off).
  /// </summary>
  public static class ProxyEnvironment
  {
    public static bool UseProxy { get; set; } = true;
  }
}
