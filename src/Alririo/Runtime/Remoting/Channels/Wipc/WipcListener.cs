/*
 * Receives WM_COPYDATA messages on a window and publishes each payload as a WipcMessage to Rx
 * subscribers. WndProc hands the message to OnCopyData. That method reads the COPYDATASTRUCT,
 * decodes it through the encoding-specific Marshal override chosen by the Ansi, Unicode or Utf8
 * factory, and pushes the result into a shared Subject. Dispose completes that stream and then
 * destroys the window.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Alririo.Win32;

namespace Alririo.Runtime.Remoting.Channels.Wipc
{
  public abstract class WipcListener : NativeWindow, IObservable<WipcMessage>, IDisposable
  {
    readonly ISubject<WipcMessage> receivedMessages = new Subject<WipcMessage>();

    protected WipcListener()
    {
      // The handle is what senders address, so it exists as soon as the listener is constructed.
      CreateHandle(new CreateParams());
    }

    protected abstract string Marshal(Win32Native.COPYDATASTRUCT cds);

    public static WipcListener Ansi() => new AnsiListener();

    public static WipcListener Unicode() => new UnicodeListener();

    public static WipcListener Utf8() => new Utf8Listener();

    protected override void WndProc(ref Message m)
    {
      if (m.Msg == Win32Native.WM_COPYDATA)
      {
        OnCopyData(m.WParam, m.LParam);
        // Returning 1 tells the sender the data was processed.
        m.Result = new IntPtr(1);
      }
      base.WndProc(ref m);
    }

    void OnCopyData(IntPtr sender, IntPtr data)
    {
      try
      {
        // The payload is only valid while the message is being handled, so it is decoded here,
        // synchronously.
        var cds = (Win32Native.COPYDATASTRUCT)System.Runtime.InteropServices.Marshal.PtrToStructure(data, typeof(Win32Native.COPYDATASTRUCT));

        var message = new WipcMessage(sender, Marshal(cds));
        receivedMessages.OnNext(message);
      }
      catch (Exception e)
      {
        // Decoding errors, and exceptions thrown by subscribers in OnNext, become OnError, which
        // ends the Subject, so later messages are no longer delivered.
        receivedMessages.OnError(e);
      }
    }

    public IDisposable Subscribe(IObserver<WipcMessage> observer) => receivedMessages.Subscribe(observer);

    public void Dispose()
    {
      receivedMessages.OnCompleted();
      DestroyHandle();
    }

    sealed class AnsiListener : WipcListener
    {
      protected override string Marshal(Win32Native.COPYDATASTRUCT cds)
      {
        // cbData counts bytes; the sender includes the terminating zero, so that byte is left out
        // of the length passed to PtrToStringAnsi.
        var length = (int)cds.cbData - 1;
        if (length <= 0 || cds.lpData == IntPtr.Zero)
        {
          return string.Empty;
        }
        return System.Runtime.InteropServices.Marshal.PtrToStringAnsi(cds.lpData, length);
      }
    }

    sealed class UnicodeListener : WipcListener
    {
      protected override string Marshal(Win32Native.COPYDATASTRUCT cds)
      {
        // cbData includes the two-byte terminator: "ab" arrives as 6 bytes, and 4 are decoded.
        if ((int)cds.cbData <= 2 || cds.lpData == IntPtr.Zero)
        {
          return string.Empty;
        }
        var bytes = new Byte[cds.cbData - 2];
        System.Runtime.InteropServices.Marshal.Copy(cds.lpData, bytes, 0, bytes.Length);
        return Encoding.Unicode.GetString(bytes);
      }
    }

    sealed class Utf8Listener : WipcListener
    {
      protected override string Marshal(Win32Native.COPYDATASTRUCT cds)
      {
        // One terminating byte is dropped: "é" arrives as 3 bytes, and 2 are decoded.
        if ((int)cds.cbData <= 1 || cds.lpData == IntPtr.Zero)
        {
          return string.Empty;
        }
        var bytes = new Byte[cds.cbData - 1];
        System.Runtime.InteropServices.Marshal.Copy(cds.lpData, bytes, 0, bytes.Length);
        return Encoding.UTF8.GetString(bytes);
      }
    }
  }
}
