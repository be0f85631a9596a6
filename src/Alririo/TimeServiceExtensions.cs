using System;
using Alririo.Reactive;

namespace Alririo
{
  public static class TimeServiceExtensions
  {
    /// <summary>
    /// A clock that runs <paramref name="offset"/> ahead of this one; a negative offset gives a
    /// clock that lags behind.
    /// </summary>
    public static ITimeService Delayed(this ITimeService self, TimeSpan offset)
    {
      if (self == null)
      {
        throw new ArgumentNullException(nameof(self));
      }
      return new DelayedTimeService(self, offset);
    }
  }
}
