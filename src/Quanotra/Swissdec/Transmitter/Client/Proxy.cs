/*
 * Runs one command-line invocation against the remote transmitter application and blocks until it
 * ends. Run registers an IPC channel, activates the remote application and passes it to
 * RunCommand. RunCommand subscribes to the server's event bus, sends the command with the current
 * directory added, and pings every three seconds. Events for this command's context are printed or
 * turned into an exit code and a pending exit message. A client-released or application-exiting
 * event, an error or stream completion sets the shared wait handle. Disposing the event
 * subscription waits on that handle, prints the recorded message, then unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive;
using Quanotra.Runtime.Remoting;
using Quanotra.ConsoleUI;
using Quanotra.Swissdec.Transmitter.Interfaces;
using System.IO;

namespace Quanotra.Swissdec.Transmitter.Client
{

	public class Proxy : IDisposable
	{


		/// <summary>
		/// Holds the first non-null exit message recorded; later ones are dropped until
		/// DisplayExitMessage takes and clears it.
		/// </summary>
		private ExitMessage exitMessage;


		public void Run(object context, bool serverStarting, params string[] args)
		{
			using (Remoting.Configure())
			{
				var application = Remoting.Activate();
				// Without a given context a new Guid identifies this invocation, so only its own
				// events and context-free events are handled.
				RunCommand(application, context ?? Guid.NewGuid(), args);
			}
		}


		public void Dispose() => disposable.Dispose();


		private void RunCommand(IRemoteApplication application, object context, IEnumerable<string> args)
		{
			using (var released = new ManualResetEvent(false))
			{
				// Disposing this subscription at the end of the block waits for release, then
				// prints the exit message before unsubscribing.
				using (Subscribe(application.EventBus, context, released))
				{
					// Sends the command once with "--cwd=" plus the current directory as the first
					// argument, so args {"a"} become {"--cwd=C:\work", "a"}.
					var executions =
						Observable
						   .Return(Unit.Default)
						   .Do(_ => application.ExecuteCommand(context, args.StartWith("--cwd=" + Directory.GetCurrentDirectory()).ToArraySlim()));

					// A failing ping errors the merged stream, which reaches OnError and releases
					// the waiter.
					var pings =
						Observable
						   .Interval(TimeSpan.FromSeconds(3))
						   .Do(_ => application.Ping<IRemoteApplication>())
						   .ToVoid();

					// The interval never completes, so this stream ends only by error; keeping it
					// here lets Dispose stop the pings.
					disposable.Disposable =
						executions
						   .Merge(pings)
						   .Trace("Client.Proxy.RunCommand")
						   .Subscribe(_ => { }, e => OnError(e, released), () => released.Set());
				}
			}
		}


		private IDisposable Subscribe(IEventBus eventBus, object context, ManualResetEvent released)
		{

			IDisposable remoteEventsSubscription;
			IObservable<IEvent> remoteEvents;

			// On Mono a local proxy object is registered with the bus and must be unsubscribed by
			// id; elsewhere the bus's RemoteEvents is used directly.
			if (Quanotra.Platform.Mono)
			{
				var remoteEventsProxy = new RemoteEventsProxy();
				var remoteEventsProxyId = eventBus.SubscribeEx(remoteEventsProxy);
				remoteEventsSubscription = Disposable.Create(() => eventBus.Unsubscribe(remoteEventsProxyId));
				remoteEvents = remoteEventsProxy;
			}
			else
			{
				remoteEventsSubscription = Disposable.Empty;
				remoteEvents = eventBus.RemoteEvents;
			}

			var subscription =
				remoteEvents
					.Where(e => e.CommandContext == null || Object.Equals(context, e.CommandContext))
					.Subscribe(x => OnNext(x, released), e => OnError(e, released), () => released.Set());

			return
				Disposable.Create
				(
					() =>
					{
						// Blocks until a release event, an error or completion, so RunCommand
						// cannot leave its using block earlier.
						released.WaitOne();
						DisplayExitMessage();
						// Remoting exceptions while unsubscribing are ignored; any other exception
						// propagates.
						try
						{
							subscription.Dispose();
							remoteEventsSubscription.Dispose();
						}
						catch (Exception e) when (e.IsRemotingException())
						{
						}
					}
				);
		}


		private void SetExitMessage(ExitMessage exitMessage)
		{
			if (exitMessage != null)
			{
				// Writes only while the field is still null, so the first message wins.
				Interlocked.CompareExchange(ref this.exitMessage, exitMessage, null);
			}
		}


		private void DisplayExitMessage()
		{
			// Takes and clears atomically, so a message is printed at most once.
			var exitMessage = Interlocked.Exchange(ref this.exitMessage, null);
			if (exitMessage != null)
			{
				Con.WriteLine(exitMessage.MessageKind.ToConsoleColor(), exitMessage.Message);
			}
		}


		/// <summary>
		/// Event types not listed here are ignored; a handler failure goes to OnError, which also
		/// releases the waiter.
		/// </summary>
		private void OnNext(IEvent self, ManualResetEvent released)
		{
			try
			{
				if (self is ICommandLogEvent)
				{
					Process(self as ICommandLogEvent);
				}
				else if (self is IClientReleasedEvent)
				{
					Process(self as IClientReleasedEvent, released);
				}
				else if (self is ICommandCompletedEvent)
				{
					Process(self as ICommandCompletedEvent);
				}
				else if (self is ICommandErrorEvent)
				{
					Process(self as ICommandErrorEvent);
				}
				else if (self is IApplicationExitingEvent)
				{
					Process(self as IApplicationExitingEvent, released);
				}
			}
			catch (Exception e)
			{
				OnError(e, released);
			}
		}


		private void OnError(Exception self, ManualResetEvent released)
		{
			try
			{
				// The finally releases the waiter even if building the message throws.
				Environment.ExitCode = -1;
				SetExitMessage(self.ToExitMessage());
			}
			finally
			{
				released.Set();
			}
		}


		private void Process(ICommandLogEvent self)
		{
			Con.WriteLine(self.MessageKind.ToConsoleColor(), self.ToString());
		}


		/// <summary>
		/// Sets success and the message but does not release; waiting goes on until a release event
		/// or error.
		/// </summary>
		private void Process(ICommandCompletedEvent self)
		{
			Environment.ExitCode = 0;
			SetExitMessage(self.ToExitMessage());
		}


		private void Process(ICommandErrorEvent self)
		{
			Environment.ExitCode = -1;
			SetExitMessage(self.ToExitMessage());
		}


		private void Process(IClientReleasedEvent self, ManualResetEvent released)
		{
			try
			{
				Environment.ExitCode = 0;
				SetExitMessage(self.ToExitMessage());
			}
			finally
			{
				released.Set();
			}
		}


		/// <summary>
		/// Server shutdown counts as failure: exit code -1, then release.
		/// </summary>
		private void Process(IApplicationExitingEvent self, ManualResetEvent released)
		{
			try
			{
				Environment.ExitCode = -1;
				SetExitMessage(self.ToExitMessage());
			}
			finally
			{
				released.Set();
			}
		}


		/// <summary>
		/// Holds the merged execution-and-ping subscription; it can be assigned only once.
		/// </summary>
		private readonly SingleAssignmentDisposable disposable = new SingleAssignmentDisposable();


	}

	public class ExitMessage
	{
		public string Message;
		public EventMessageKind MessageKind;
	}
}
