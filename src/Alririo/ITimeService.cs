using System;

namespace Alririo
{
  /// <summary>
  /// A clock. The local clock and clocks shifted to another time (a server's) share this face so
  /// that requests can be stamped with either.
  /// </summary>
  public interface ITimeService
  {
    DateTimeOffset Now { get; }
  }
}
