/*
 * Pings the engine a set number of times for a configuration and protocol version, and logs each
 * connection state. The ping stream is published and connected only after the event stream
 * subscribes. With a status path, every state is collected and saved as one memo when pinging
 * completes, and the file path is reported before completion.
 */
using Alririo;
using Alririo.Net;
using Alririo.Reactive;
using Alririo.Reactive.Linq;
using System;
using Quanotra.Swissdec.Services;
using System.Linq;
using System.Collections.Generic;
using System.Reactive.Linq;
using Quanotra.Swissdec.Commands;
using Quanotra.Swissdec.Storage;
using System.Collections.Immutable;
using Quanotra.Swissdec.Model.Memos;

namespace Quanotra.Swissdec.Transmitter
{
	public class EnginePingCommand
		: Command
	{
		public EnginePingCommand(IEnginePingOptions options, Guid engineId)
			: base(options, engineId)
		{
			;
		}

		protected override void DoExecute(ICommandTarget target)
		{
			this.RaiseConfigurationInfoEvents
			(
				target,
				this.CommandOptions.Configuration,
				this.CommandOptions.Version
			);

			var engine = this.ProcessArguments(target as Engine);
			var options = this.CommandOptions;
			var statusFile = this.CreateFile(options.StatusPath, null, null);

			// The first signal fires at once, then one follows every Period, up to Count. Count 3
			// with Period 10 s gives signals at 0, 10 and 20 s.
			var signals = Observable.Timer
			(
				TimeSpan.Zero,
				options.Period
			)
			.Take(options.Count);

			var observableEvents = Observable.Empty<IEnumerable<ICommandEvent>>();

			var pingObservable = engine.Ping
			(
				options.Configuration,
				options.Version,
				signals.ToVoid(),
				options.Delay
			)
				.Do(state => this.RaiseLogConnectionState(target, state))
				.Publish();

			if (statusFile == null)
			{
				observableEvents = this.ToEvents(pingObservable, this.CreateCommandCompletedEvents);
			}
			else
			{
				var seed = ImmutableList<IConnectionState>.Empty;

				// Aggregate emits only once, when the ping stream completes, so the memo is
				// written a single time and holds the states in arrival order.
				var statusPublisher = pingObservable
					.Aggregate(seed, (acc, state) => acc.Add(state))
					.Do(states =>
					{
						new PingMemo(options.Configuration, options.Version, states).Save(statusFile);
					});

				observableEvents = this.ToEvents
				(
					statusPublisher,
					() => this.CreateFilePathEvents("Status", statusFile.FullName)
							  .Concat(this.CreateCommandCompletedEvents())
				);
			}

			this.Disposable.Add(observableEvents.Subscribe(x => this.RaiseEvent(target, x)));
			this.Disposable.Add(pingObservable.Connect());
		}


		private IEnginePingOptions CommandOptions
		{
			get
			{
				return this.Options as IEnginePingOptions;
			}
		}

		/// <summary>
		/// This only checks the version; the engine is returned unchanged.
		/// </summary>
		private Engine ProcessArguments(Engine engine)
		{
			var options = this.CommandOptions;

			if (!options.Configuration.IsVersionValid(options.Version))
			{
				throw new CommandLineException(this.Options, "Invalid PIV protocol version");
			}
			
			return engine;
		}
	}
}
