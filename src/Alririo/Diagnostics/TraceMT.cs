using System;
using System.Globalization;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;

namespace Alririo.Diagnostics
{
  /// <summary>
  /// Trace lines stamped with the time and the managed thread id, written to
  /// <see cref="System.Diagnostics.Trace"/> (not to the console, so they never mix with the
  /// program's output).
  /// </summary>
  public static class TraceMT
  {
    public static void WriteLine(string message)
    {
      var line = string.Format
      (
        CultureInfo.InvariantCulture,
        "{0:HH:mm:ss.fff} [{1,3}] {2}",
        DateTime.Now,
        Thread.CurrentThread.ManagedThreadId,
        message
      );
      System.Diagnostics.Trace.WriteLine(line);
    }

    public static void WriteLine(string format, params object[] args)
    {
      WriteLine(string.Format(CultureInfo.InvariantCulture, format, args ?? new object[] { null }));
    }

    /// <summary>
    /// Writes "&gt;&gt; text" now and "&lt;&lt; text" when the result is disposed; meant for a
    /// using block around a method body.
    /// </summary>
    public static IDisposable Method(string text)
    {
      WriteLine(">> " + text);
      return Disposable.Create(() => WriteLine("<< " + text));
    }

    /// <summary>
    /// Like <see cref="Method(string)"/> with the text "type.method(arg, ...)".
    /// </summary>
    public static IDisposable Method(string typeName, string methodName, params object[] args)
    {
      var arguments = string.Join(", ", (args ?? new object[0]).Select(arg => arg == null ? "null" : arg.ToString()));
      return Method($"{typeName}.{methodName}({arguments})");
    }
  }
}
