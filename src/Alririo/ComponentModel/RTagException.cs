using System;

namespace Alririo.ComponentModel
{
  /// <summary>
  /// A tag has no name for the asked revision, or a name matches no tag.
  /// </summary>
  [Serializable]
  public class RTagException : Exception
  {
    public RTagException(string message)
      : base(message)
    {
    }
  }
}
