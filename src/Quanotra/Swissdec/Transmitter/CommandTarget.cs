/*
 * Base for objects that execute commands addressed to their EntityId. The constructor subscribes
 * to the command bus, keeps commands whose TargetEntityId matches, switches to the given scheduler
 * and runs each command there; Dispose ends that subscription.
 */
using Alririo;
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Quanotra.Swissdec.Transmitter
{
	public abstract class CommandTarget : Entity, ICommandTarget, IDisposable
	{
		public CommandTarget(ICommandBus commandBus, IScheduler commandScheduler)
		{
			this.CommandBus = commandBus;
			this.disposable = Listen (this, commandBus, commandScheduler);
		}

		public ICommandBus							CommandBus
		{
			get;
			private set;
		}

		public IEventBus							EventBus
		{
			get
			{
				return this.CommandBus.EventBus;
			}
		}

		public virtual void Dispose()
		{
			this.disposable.Dispose ();
		}

		/// <summary>
		/// Listens for commands addressed to target, not to this object, and runs them against
		/// target on commandScheduler.
		/// </summary>
		protected CommandTarget(ICommandTarget target, IScheduler commandScheduler)
		{
			this.CommandBus = target.CommandBus;
			this.disposable = Listen (target, target.CommandBus, commandScheduler);
		}
		
		
		private static IDisposable Listen(ICommandTarget target, ICommandBus commandBus, IScheduler commandScheduler)
		{
			// Without a bus nothing is subscribed, and Dispose does nothing.
			if (commandBus == null)
			{
				return Disposable.Empty;
			}

			return commandBus
				.Where (command => command.TargetEntityId == target.EntityId)
				.ObserveOn (commandScheduler)
				.Do (command => command.Execute (target))
				.Subscribe ();
		}


		private readonly IDisposable				disposable;
	}
}
