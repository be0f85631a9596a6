/*
 * Sets up the client side of the IPC remoting link to the transmitter server and gets its
 * application object. Configure registers a channel under a random port name, authorised for the
 * current Windows user's name, with full type filtering on the server sink so the server can call
 * back into this process. It returns a handle that unregisters the channel. Activate belongs after
 * Configure: it waits for the server's published event before connecting.
 */
using System;
using System.Collections;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Security.Principal;
using Quanotra.Runtime.Remoting.Channels;
using Quanotra.Swissdec.Transmitter.Interfaces;

namespace Quanotra.Swissdec.Transmitter.Client
{
	public static class Remoting
	{

		
		public static IDisposable Configure()
		{

			BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full };
			var clientProvider = new BinaryClientFormatterSinkProvider { };
			// A new Guid port name per call keeps channels of separate client processes apart.
			IDictionary properties = new Hashtable { ["portName"] = Guid.NewGuid().ToString(), ["typeFilterLevel"] = TypeFilterLevel.Full, ["authorizedGroup"] = WindowsIdentity.GetCurrent().Name };
			var channel = new IpcChannel(properties, clientProvider, serverProvider);

			ChannelServices.RegisterChannel(channel, ensureSecurity: false);
			return Disposable.Create(() => ChannelServicesEx.UnregisterChannel(channel));

		}


		public static IRemoteApplication Activate()
		{
			try
			{
				WaitPublished();
				return Runtime.Remoting.RemoteClient.Activate<IRemoteApplication>(Settings.Ipc.GetServiceUrl("Cli.App"));
			}
			catch (Exception e) when (e.Trace())
			{
			}
			// Reached only when the trace filter swallowed the activation failure.
			throw new InvalidOperationException();
		}


		private static void WaitPublished()
		{
			// Throws TimeoutException when the server has not signalled its published event within
			// the wait.
			using (var eventWaitHandle = Settings.OpenOrCreatePublishedEvent("Cli.App"))
			{
				if (!eventWaitHandle.WaitOne(TimeSpanEx.DebugAware(TimeSpan.FromSeconds(5))))
				{
					throw new TimeoutException("Transmitter server not available");
				}
			}
		}


	}

	/// <summary>
	/// Passed to the server by reference; the server pushes events into it and local Rx subscribers
	/// receive them.
	/// </summary>
	public class RemoteEventsProxy : MarshalByRefObject, ISubject<IEvent>
	{


		/// <summary>
		/// Null gives the object no lease, so it stays reachable for server callbacks.
		/// </summary>
		public override object InitializeLifetimeService() => null;


		public void OnNext(IEvent e) => subject.OnNext(e);

		public void OnError(Exception e) => subject.OnError(e);

		public void OnCompleted() => subject.OnCompleted();

		public IDisposable Subscribe(IObserver<IEvent> observer) => subject.Subscribe(observer);


		private readonly System.Reactive.Subjects.Subject<IEvent> subject = new System.Reactive.Subjects.Subject<IEvent>();


	}

}
