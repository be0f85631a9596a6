namespace Alririo.Json
{
  /// <summary>
  /// How the type names written into JSON are cased.
  /// </summary>
  public enum TypeNameCase
  {
    Unchanged,
    Lower,
    Upper,
  }
}
