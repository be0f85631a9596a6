using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Alririo.Json
{
  /// <summary>
  /// How a type's name is written into JSON: its simple name without one of the
  /// <see cref="Suffixes"/> (e.g. "StoreMemo" → "Store"), cased as <see cref="NameCase"/> says.
  /// </summary>
  public sealed class TypeNameOptions
  {
    public TypeNameOptions(TypeNameCase nameCase, IEnumerable<string> suffixes = null)
    {
      NameCase = nameCase;
      Suffixes = (suffixes ?? Enumerable.Empty<string>()).Where(suffix => !string.IsNullOrEmpty(suffix)).ToArray();
    }

    public TypeNameCase NameCase { get; }

    public IReadOnlyList<string> Suffixes { get; }

    /// <summary>
    /// The short name of the type (the suffix removed when <paramref name="stripSuffix"/>).
    /// </summary>
    public string GetName(Type type, bool stripSuffix = true)
    {
      var name = type.Name;
      var arity = name.IndexOf('`');
      if (arity >= 0)
      {
        name = name.Substring(0, arity);
      }
      if (stripSuffix)
      {
        var suffix = Suffixes.FirstOrDefault(s => name.Length > s.Length && name.EndsWith(s, StringComparison.Ordinal));
        if (suffix != null)
        {
          name = name.Substring(0, name.Length - suffix.Length);
        }
      }
      switch (NameCase)
      {
        case TypeNameCase.Lower:
          return name.ToLower(CultureInfo.InvariantCulture);
        case TypeNameCase.Upper:
          return name.ToUpper(CultureInfo.InvariantCulture);
        default:
          return name;
      }
    }
  }
}
