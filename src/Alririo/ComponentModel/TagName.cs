namespace Alririo.ComponentModel
{
  /// <summary>
  /// Builds the names handed to the reverse lookups of <see cref="RTag"/>.
  /// </summary>
  public static class TagName
  {
    /// <summary>
    /// A local name valid for every revision, in any namespace.
    /// </summary>
    public static RTagName Get(string localName)
    {
      return new RTagName(Range.Infinity, localName, null);
    }
  }
}
