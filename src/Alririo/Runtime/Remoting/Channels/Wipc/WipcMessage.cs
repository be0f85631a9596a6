/*
 * Immutable pair of the sending window's handle and the decoded text, printed as the handle in hex
 * followed by the text.
 */
using System;

namespace Alririo.Runtime.Remoting.Channels.Wipc
{
  [Serializable]
  public struct WipcMessage
  {
    public WipcMessage(IntPtr sender, string data)
    {
      this.Sender = sender;
      this.Data = data;
    }

    public IntPtr Sender { get; }

    public string Data { get; }

    public override string ToString() => string.Format("[{0:X8}] {1}", Sender, Data);
  }
}
