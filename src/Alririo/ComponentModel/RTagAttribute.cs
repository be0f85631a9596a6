using System;
using System.Collections.Generic;

namespace Alririo.ComponentModel
{
  /// <summary>
  /// Tags an enum (or its members) with names that depend on a revision. The spec holds entries
  /// split by ';', each "range:value" or a bare "value" (wildcard: every revision no other entry
  /// names). Ranges follow <see cref="Range.TryParse"/>: "1", "4..", "..3" (below 3), "4..5".
  /// A "(-)" value marks revisions where the tag does not exist; "::" in a value is a literal ':'
  /// (e.g. "3:http:://host/path").
  /// </summary>
  [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
  public sealed class RTagAttribute : Attribute
  {
    public RTagAttribute(string spec)
    {
      this.Spec = spec;
    }

    public string Spec { get; private set; }

    public RString[] Strings
    {
      get { return Parse(this.Spec); }
    }

    public static RString[] Parse(string spec)
    {
      var result = new List<RString>();
      foreach (var item in (spec ?? "").Split(';'))
      {
        var entry = item.Trim();
        if (entry.Length == 0)
        {
          continue;
        }

        IRange revision = Range.Infinity;
        var value = entry;
        var separator = FindSeparator(entry);
        if (separator >= 0)
        {
          IRange parsed;
          var prefix = entry.Substring(0, separator).Trim();
          if (prefix.Length > 0 && Range.TryParse(prefix, out parsed))
          {
            revision = parsed;
            value = entry.Substring(separator + 1).Trim();
          }
        }
        result.Add(new RString(revision, value.Replace("::", ":")));
      }
      return result.ToArray();
    }

    /// <summary>
    /// The first ':' that is not part of an escaped "::", or -1.
    /// </summary>
    static int FindSeparator(string entry)
    {
      for (int i = 0; i < entry.Length; i++)
      {
        if (entry[i] != ':')
        {
          continue;
        }
        if (i + 1 < entry.Length && entry[i + 1] == ':')
        {
          i++;
          continue;
        }
        return i;
      }
      return -1;
    }

    public override string ToString()
    {
      return this.Spec;
    }
  }
}
