using System;

namespace Alririo
{
  public static class DecimalExtensions
  {
    /// <summary>
    /// Rounded to two decimals (away from zero) and written with two decimals, e.g. 1 → 1.00.
    /// </summary>
    public static decimal Ensure2Decimals(this decimal self)
    {
      return Math.Round(self, 2, MidpointRounding.AwayFromZero) + 0.00m;
    }
  }
}
