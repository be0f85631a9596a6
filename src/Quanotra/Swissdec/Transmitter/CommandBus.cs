/*
 * Routes commands from senders to listening targets through a subject. Each command stays in a
 * pending table until a done event with its id arrives on the event bus, and it is then disposed
 * on the task pool. Dispose completes the stream and disposes any commands still pending.
 */
using Alririo;
using Alririo.Diagnostics;
using Alririo.Runtime.Remoting;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Quanotra.Swissdec.Transmitter
{
	public class CommandBus : RemoteObject, ICommandBus
	{
		public CommandBus(IEventBus eventBus)
		{
			this.commandBus = new Subject<ICommand> ();
			this.eventBus   = eventBus;
			
			// ObserveOn moves disposal to the task pool, away from the call that raised the done
			// event, which a command may raise from inside its own Execute.
			this.commandsCompletedSubscription = this
				.eventBus
				.LocalEvents
				.OfType<ICommandDoneEvent>()
				.ObserveOn (TaskPoolScheduler.Default)
				.Subscribe (this.DisposeCommand);
		}

		public IEventBus EventBus
		{
			get
			{
				return this.eventBus;
			}
		}

		public void OnNext(ICommand command)
		{
			// A command whose EntityId is already pending is rejected before any target sees it.
			if (!this.pendingCommands.TryAdd (command.EntityId, command))
			{
				throw new InvalidOperationException ("Duplicate command");
			}

			this.commandBus.OnNext (command);
		}

		public void OnError(Exception error)
		{
			this.commandBus.OnError (error);
		}

		public void OnCompleted()
		{
			this.commandBus.OnCompleted ();
		}

		public IDisposable Subscribe(IObserver<ICommand> observer)
		{
			return this.commandBus.Subscribe (observer);
		}

		public void Dispose()
		{
			TraceMT.WriteLine (">> CommandBus.Dispose()");

			(this as IObserver<ICommand>).OnCompleted ();
			this.commandsCompletedSubscription.Dispose ();

			this.pendingCommands.Values.ForEach (pendingCommand => pendingCommand.Dispose ());
			this.pendingCommands.Clear ();

			TraceMT.WriteLine ("<< CommandBus.Dispose()");
		}


		private void DisposeCommand(ICommandDoneEvent commandDoneEvent)
		{
			ICommand command;

			// TryRemove ignores ids that are not pending, so each command is disposed at most once
			// here.
			if (this.pendingCommands.TryRemove (commandDoneEvent.CommandEntityId, out command))
			{
				command.Dispose ();
			}
		}


		private readonly ConcurrentDictionary<Guid, ICommand> pendingCommands = new ConcurrentDictionary<Guid, ICommand> ();
		private readonly IDisposable commandsCompletedSubscription;
		private readonly ISubject<ICommand> commandBus;
		private readonly IEventBus eventBus;
	}
}
