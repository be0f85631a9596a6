using System;
using System.Collections.Generic;
using System.Linq;

namespace Alririo
{
  /// <summary>
  /// <see cref="Zero"/> lays out one atom per line, each deeper level with two more spaces of
  /// margin; <see cref="None"/> puts everything on one line.
  /// </summary>
  public sealed class Indent : IIndent
  {
    public static readonly IIndent Zero = new Indent(0, "  ", Environment.NewLine);

    public static readonly IIndent None = new Indent(0, string.Empty, ", ");

    public int Level { get; }

    public string Margin { get; }

    public IIndent Increment()
    {
      return new Indent(Level + 1, step, separator);
    }

    public string Join(IEnumerable<string> atoms)
    {
      return string.Join(separator, (atoms ?? Enumerable.Empty<string>()).Where(atom => atom != null));
    }

    public override string ToString() => $"Indent[{Level}]";

    private Indent(int level, string step, string separator)
    {
      Level = level;
      this.step = step;
      this.separator = separator;
      Margin = string.Concat(Enumerable.Repeat(step, level));
    }

    private readonly string step;
    private readonly string separator;
  }
}
