namespace Alririo
{
  /// <summary>
  /// Actions doing nothing, to fill in handlers that are required but not wanted.
  /// </summary>
  public static class Actions
  {
    public static void Nop()
    {
    }

    public static void Nop<T>(T value)
    {
    }
  }
}
