/*
 * Converts between ElmVersion and its decimal number, for V4 and V5 only. ToDecimal throws for any
 * other version, while FromDecimal maps any other number, such as 4.5, to Unknown.
 */
namespace Elm
{
  public static class ElmVersions
  {
    public static decimal ToDecimal(ElmVersion version)
    {
      switch (version)
      {
        case ElmVersion.V4:
          return 4.0m;
        case ElmVersion.V5:
          return 5.0m;
        default:
          throw new System.NotImplementedException($"ELM version {version} conversion not implemented");
      }
    }

    public static ElmVersion FromDecimal(decimal version)
    {
      // Decimal equality ignores trailing zeros, so 4m and 4.00m both match 4.0m.
      switch (version)
      {
        case 4.0m:
          return ElmVersion.V4;
        case 5.0m:
          return ElmVersion.V5;
        default:
          return ElmVersion.Unknown;
      }
    }
  }
}
