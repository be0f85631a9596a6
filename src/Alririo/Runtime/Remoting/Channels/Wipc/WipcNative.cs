/*
 * Sends a value to another window as WM_COPYDATA and returns the target's reply. Each public
 * overload supplies an allocator that writes the payload into unmanaged memory and reports its
 * byte size, with the terminator included for strings. The private Send wraps that block in a
 * COPYDATASTRUCT, sends it with SendMessageTimeout, and frees both blocks afterwards.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Alririo.Runtime.InteropServices;
using Alririo.Win32;

namespace Alririo.Runtime.Remoting.Channels.Wipc
{
  public static class WipcNative
  {
    public static IntPtr SendAnsi(
      IntPtr targetWnd,
      IntPtr senderWnd,
      string value,
      TimeSpan? timeout = null)
    {
      return Send(
        targetWnd,
        senderWnd,
        value,
        timeout,
        v =>
        {
          var ptr = Marshal.StringToHGlobalAnsi(v);
          // Size is bytes in the system ANSI code page plus the zero terminator.
          return Tuple.Create((Encoding.Default.GetByteCount(v) + 1), ptr);
        });
    }

    public static IntPtr SendUnicode(
      IntPtr targetWnd,
      IntPtr senderWnd,
      string value,
      TimeSpan? timeout = null)
    {
      return Send(
        targetWnd,
        senderWnd,
        value, 
        timeout,
        v =>
        {
          var ptr = Marshal.StringToHGlobalUni(v);
          // UTF-16 takes two bytes per code unit, plus a two-byte terminator: "ab" gives 6, which
          // matches UnicodeListener.
          return Tuple.Create((Encoding.Unicode.GetByteCount(v) + 2), ptr);
        });
    }

    public static IntPtr SendUtf8(
      IntPtr targetWnd,
      IntPtr senderWnd,
      string value,
      TimeSpan? timeout = null)
    {
      return Send(
        targetWnd,
        senderWnd,
        value,
        timeout,
        v =>
        {
          var bytes = Encoding.UTF8.GetBytes(v);
          var size = bytes.Length + 1;
          var ptr = Marshal.AllocHGlobal(size);
          Marshal.Copy(bytes, 0, ptr, bytes.Length);
          // The terminator is written by hand after the UTF-8 bytes: "é" gives 2 bytes, so the
          // size is 3.
          Marshal.WriteByte(ptr + bytes.Length, 0);
          return Tuple.Create(size, ptr);
        });
    }

    /// <summary>
    /// Sends a marshaled structure of Marshal.SizeOf bytes with no terminator, so the receiver must
    /// read the same layout.
    /// </summary>
    public static IntPtr Send<T>(
      IntPtr targetWnd,
      IntPtr senderWnd,
      T value,
      TimeSpan? timeout = null)
    {
      return Send(
        targetWnd,
        senderWnd,
        value,
        timeout,
        v =>
        {
          int size;
          var ptr = MarshalEx.IntPtrAlloc(v, out size);
          return Tuple.Create(size, ptr);
        });
    }

    static IntPtr Send<T>(
      IntPtr targetWnd,
      IntPtr senderWnd,
      T value,
      TimeSpan? timeout,
      Func<T, Tuple<int, IntPtr>> alloc)
    {
      timeout = timeout ?? TimeSpan.FromSeconds(20).DebugAware();

      var valueInfo = alloc(value);
      var valuePtr = valueInfo.Item2;

      var cds = new Win32Native.COPYDATASTRUCT
      {
        dwData = IntPtr.Zero,
        cbData = valueInfo.Item1,
        lpData = valuePtr
      };

      var cdsPtr = MarshalEx.IntPtrAlloc(cds);

      try
      {
        // On Vista and later, the call does not time out while the target is merely busy (not
        // hung), and it fails if the target thread exits. Earlier systems use plain timeout
        // behavior.
        var safe = Platform.VistaAndHigher
          ? Win32Native.SendMessageTimeoutFlags.SMTO_NOTIMEOUTIFNOTHUNG | Win32Native.SendMessageTimeoutFlags.SMTO_ERRORONEXIT
          : 0;

        IntPtr result;
        if (Win32Native.SendMessageTimeout(
            targetWnd,
            Win32Native.WM_COPYDATA,
            senderWnd,
            cdsPtr,
            safe,
            (int)timeout.Value.TotalMilliseconds,
            out result) == IntPtr.Zero)
        {
          // A zero return means the call failed or timed out.
          Win32Native.ThrowLastError();
        }

        return result;
      }
      finally
      {
        // Both blocks are freed whether the send succeeds, fails or throws.
        MarshalEx.IntPtrFree(ref cdsPtr);
        MarshalEx.IntPtrFree(ref valuePtr);
      }
    }
  }
}
