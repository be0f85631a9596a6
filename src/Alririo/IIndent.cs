using System.Collections.Generic;

namespace Alririo
{
  /// <summary>
  /// The layout of a nested text dump: the margin of the current level and how the atoms of one
  /// level are joined.
  /// </summary>
  public interface IIndent
  {
    /// <summary>
    /// The text put before a line of this level.
    /// </summary>
    string Margin { get; }

    /// <summary>
    /// The next deeper level.
    /// </summary>
    IIndent Increment();

    /// <summary>
    /// Joins the atoms of this level into one text.
    /// </summary>
    string Join(IEnumerable<string> atoms);
  }
}
