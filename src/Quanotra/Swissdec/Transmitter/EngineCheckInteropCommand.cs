/*
 * Runs one interop check against the engine for a chosen configuration and protocol version, and
 * logs each request, response and error as it arrives. Event subscribers attach first, and Connect
 * starts the run afterwards. Without a status path, the command completes when the check ends.
 * With one, the final state is saved as a memo and the file path is reported before completion.
 */
using Alririo;
using Alririo.Diagnostics;
using Alririo.Reactive.Linq;
using System;
using System.Reactive.Linq;
using Quanotra.Swissdec.Commands;
using Quanotra.Swissdec.Storage;
using Quanotra.Swissdec.Model.Memos;
using System.Linq;

namespace Quanotra.Swissdec.Transmitter
{
	public class EngineCheckInteropCommand
		: Command
	{
		public EngineCheckInteropCommand(IEngineCheckInteropOptions options, Guid engineId)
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

			var observableEvents = Observable.Empty<System.Collections.Generic.IEnumerable<ICommandEvent>>();

			// Each state is logged as it passes. The timeout restarts after every state, so 30 s
			// with no new state ends the check: it raises the error and completes the stream
			// empty. Publish lets one run feed both the logging and the events built below.
			var interopChecker = engine.CheckInterop
			(
				options.Configuration,
				options.Version,
				options.Operand2,
				options.Delay
			)
				.Do(state => { this.ProcessState(target, state); })
				.Timeout(TimeSpanEx.DebugAware(TimeSpan.FromSeconds(30)))
				.Catch<ICheckInteropState, TimeoutException>(e => {
					this.RaiseError(target, e);

					return Observable.Empty<ICheckInteropState>();
				})
				.Trace("EngineCheckInteropCommand")
				.Publish ();

			if (statusFile == null)
			{
				observableEvents = this.ToEvents(interopChecker, this.CreateCommandCompletedEvents);
			}
			else
			{
				var statusPublisher = interopChecker
					.LastAsync()
					.Do(state =>
					{
						new CheckInteropMemo(options.Configuration, options.Version, state).Save(statusFile);
					});

				observableEvents = this.ToEvents(statusPublisher, () =>
				{
					return
						this.CreateFilePathEvents("status", statusFile.FullName)
						.Concat(this.CreateCommandCompletedEvents());
				});
			}

			// Subscribing before Connect means no state emitted during the run is missed by the
			// event stream.
			this.Disposable.Add(observableEvents.Subscribe(x => this.RaiseEvent(target, x)));
			this.Disposable.Add(interopChecker.Connect());
		}

		void ProcessState(ICommandTarget target, ICheckInteropState state)
		{
			this.RaiseLogEvent
			(
				target,
				state.Request.ToString()
			);

			if (state.Response != null)
			{
				this.RaiseLogEvent
				(
					target,
					state.Response.ToString()
				);
			}

			this.RaiseLogError(target, state.Exception);
		}

		private IEngineCheckInteropOptions CommandOptions
		{
			get
			{
				return this.Options as IEngineCheckInteropOptions;
			}
		}

		/// <summary>
		/// This only validates the version against the configuration and returns the engine
		/// unchanged.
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
