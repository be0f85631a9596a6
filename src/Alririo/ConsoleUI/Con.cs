using System;

namespace Alririo.ConsoleUI
{
  /// <summary>
  /// Console output for the user: colored lines and separator lines as wide as the console.
  /// Colors are only set on a real console, so redirected output stays plain text.
  /// </summary>
  public static class Con
  {
    /// <summary>
    /// The width of the console buffer, 80 when there is no console to ask.
    /// </summary>
    public static int BufferWidth
    {
      get
      {
        try
        {
          if (!Console.IsOutputRedirected && Console.BufferWidth > 0)
          {
            return Console.BufferWidth;
          }
        }
        catch (Exception)
        {
          // No console attached.
        }
        return DefaultBufferWidth;
      }
    }

    /// <summary>
    /// A line of '-' one character narrower than the console, so it never wraps.
    /// </summary>
    public static string ThinSeparator => new string('-', BufferWidth - 1);

    /// <summary>
    /// A line of '=' one character narrower than the console.
    /// </summary>
    public static string ThickSeparator => new string('=', BufferWidth - 1);

    public static void WriteLine()
    {
      lock (Gate)
      {
        Console.WriteLine();
      }
    }

    public static void WriteLine(string text)
    {
      WriteLine(null, text);
    }

    /// <summary>
    /// Writes the text in the color (the current color when null) and restores the color.
    /// </summary>
    public static void WriteLine(ConsoleColor? color, string text)
    {
      lock (Gate)
      {
        var colored = color.HasValue && !Console.IsOutputRedirected;
        var previous = colored ? Console.ForegroundColor : default(ConsoleColor);
        if (colored)
        {
          Console.ForegroundColor = color.Value;
        }
        try
        {
          Console.WriteLine(text);
        }
        finally
        {
          if (colored)
          {
            Console.ForegroundColor = previous;
          }
        }
      }
    }

    public static void WriteThinSeparator()
    {
      WriteLine(ThinSeparator);
    }

    private const int DefaultBufferWidth = 80;

    private static readonly object Gate = new object();
  }
}
