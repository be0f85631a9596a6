namespace Alririo
{
  public static class StringExtensions
  {    /// <summary>
    /// "012" gives "12"; a string of zeros keeps one: "000" gives "0".
    /// </summary>
    public static string TrimLeadingZeros(this string self)
    {
      var trimmed = self.TrimStart('0');
      return trimmed.Length == 0 && self.Length != 0 ? "0" : trimmed;
    }
  }
}
