/*
 * Unregisters a remoting channel. For an IPC receiver channel on Mono under Windows NT, it also
 * opens the channel's named pipe once after unregistering, through its first URL.
 */
using System;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using Alririo.Win32;
using Microsoft.Win32.SafeHandles;

namespace Alririo.Runtime.Remoting.Channels
{
    public static class ChannelServicesEx
    {
        public static void UnregisterChannel(IChannel channel)
        {
            if (Platform.Mono && Platform.WinNT && channel is IpcChannel && channel is IChannelReceiver)
            {
                // The URLs are read before unregistering, while the channel still reports them.
                var urls = (channel as IChannelReceiver).GetUrlsForUri(string.Empty);
                ChannelServices.UnregisterChannel(channel);
                if (urls.Length > 0)
                    using (Win32Native.CreateFile(@"\\.\pipe\" + urls[0].Substring(6).TrimEnd('/'), unchecked((int)0x80000000), FileShare.Read, IntPtr.Zero, FileMode.Open, 0x80, IntPtr.Zero)) {}
            }
            else { ChannelServices.UnregisterChannel(channel); }
        }
    }
}
