using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Alririo.Win32
{
  /// <summary>
  /// Windows API declarations (user32, kernel32). They only work on Windows; the callers check
  /// the platform first.
  /// </summary>
  public static class Win32Native
  {
    public const int WM_COPYDATA = 0x004A;

    [StructLayout(LayoutKind.Sequential)]
    public struct COPYDATASTRUCT
    {
      public IntPtr dwData;
      public int cbData;
      public IntPtr lpData;
    }

    [Flags]
    public enum SendMessageTimeoutFlags : uint
    {
      SMTO_NOTIMEOUTIFNOTHUNG = 0x0008,
      SMTO_ERRORONEXIT = 0x0020,
    }

    [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
    public static extern IntPtr SendMessageTimeout(
      IntPtr hWnd,
      int msg,
      IntPtr wParam,
      IntPtr lParam,
      SendMessageTimeoutFlags flags,
      int timeout,
      out IntPtr result);

    [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
    public static extern SafeFileHandle CreateFile(
      string fileName,
      int desiredAccess,
      FileShare shareMode,
      IntPtr securityAttributes,
      FileMode creationDisposition,
      int flagsAndAttributes,
      IntPtr templateFile);

    /// <summary>
    /// Throws the error of the last Windows call made with SetLastError.
    /// </summary>
    public static void ThrowLastError()
    {
      throw new Win32Exception(Marshal.GetLastWin32Error());
    }
  }
}
