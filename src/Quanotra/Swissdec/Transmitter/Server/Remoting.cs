/*
 * Opens a .NET Remoting IPC channel and publishes an application object over it, returning
 * disposables that undo each step. Configure registers a channel whose port name is
 * Settings.ServiceName; Publish marshals the object under the URI "Cli.App", then sets a named
 * wait handle to signal that it is ready.
 */
using Quanotra.Runtime.Remoting.Channels;

using System;
using System.Collections;
using System.Threading;

using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;

using System.Reactive.Disposables;


namespace Quanotra.Swissdec.Transmitter.Server
{
	public static class Remoting
	{
		public static IDisposable Configure()
		{
			// Full filter level lets the server deserialize any serializable type, including
			// object references passed by clients.
			var serverSinkProvider = new BinaryServerFormatterSinkProvider ()
            {
                TypeFilterLevel = TypeFilterLevel.Full
            };

            var clientSinkProvider = new BinaryClientFormatterSinkProvider ();

			var properties = new Hashtable ()
			{
				{ "portName", Settings.ServiceName },
                { "typeFilterLevel", TypeFilterLevel.Full },
			};

			var channel = new IpcChannel (properties, clientSinkProvider, serverSinkProvider);

			// Passing false for ensureSecurity registers the channel without requiring security.
			ChannelServices.RegisterChannel (channel, ensureSecurity: false);

			return Disposable.Create (() =>
			{
				ChannelServicesEx.UnregisterChannel (channel);
			});
		}

		public static IDisposable Publish(IRemoteApplication application)
		{
			var reference = System.Runtime.Remoting.RemotingServices.Marshal ((MarshalByRefObject) (object) application, "Cli.App", typeof (IRemoteApplication));

			// CompositeDisposable disposes in order, so the readiness handle is closed before
			// Unmarshal runs on the saved reference.
			return new CompositeDisposable
			(
				SignalServicePublished (),
				Disposable.Create (() => System.Runtime.Remoting.RemotingServices.Unmarshal (reference))
			);
		}

		private static IDisposable SignalServicePublished()
		{
			// signal we are ready
			EventWaitHandle completedEvent = Settings.OpenOrCreatePublishedEvent ("Cli.App");

			// The event is set only after Marshal has returned, so anything waiting on it finds
			// the object already marshaled.
			completedEvent.Set ();

			return completedEvent;
		}
	}
}
