/*
 * Runs a subcommand on a Kle cabinet's PaulService, with optional arguments given either as inline
 * JSON or as a JSON file. Service failures are not thrown. They arrive as an error event, and
 * success arrives as a completed event, both raised on the cabinet.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Quanotra.Swissdec.Commands;
using Alririo;

namespace Quanotra.Swissdec.Transmitter
{
	public class PaulCommand :
		CabinetCommand
	{
		public PaulCommand(IKleOptions options, Guid engineId) :
			base(options, engineId)
		{
			;
		}

		protected override void DoExecute(ICommandTarget target)
		{
			this.ProcessDefaultOptions(target);

			var options = this.CommandOptions;
			// The cast throws if the target is not a KleCabinet.
			var cabinet = (KleCabinet) target;

			if(options.Arguments.Count () < 1 || options.Arguments.Count () > 2)
			{
				throw new CommandLineException(this.Options, "Invalid number of arguments");
			}

			var argsFileContent = "";
			var commandToRun = options.Arguments.First();
			// With one argument, the subcommand runs with no args. With two, the second is either
			// the JSON text itself when Json is set, or a path resolved with a .json extension and
			// read whole.
			var argsFilePath = options.Arguments.Count() == 2 ? options.Arguments.Last() : null;
			
			if (options.Json == true)
			{
				argsFileContent = argsFilePath;
			}
			else
			{
				var givenFilePath = !String.IsNullOrWhiteSpace(argsFilePath) ? options.GetFilePath(argsFilePath, null, null, ".json") : null;
				
				if (!String.IsNullOrWhiteSpace(givenFilePath) && !File.Exists(givenFilePath))
				{
					throw new CommandLineException(this.Options, "Args file not found");
				}

				argsFileContent = !String.IsNullOrWhiteSpace(givenFilePath) ? File.ReadAllText(givenFilePath) : null;
			}
			
			var observableEvents = this.ExecuteCommand (cabinet, commandToRun, argsFileContent);
			this.Disposable.Add (observableEvents.Subscribe (x => this.RaiseEvent (cabinet, x)));
		}

		IObservable<ICommandEvent> ExecuteCommand(KleCabinet cabinet, string subcommand, string argsFileContent)
		{
			// Runs synchronously on each subscription, emits a completed or error event, then
			// completes. An ArgumentException becomes a CommandLineException so that it is
			// reported as an argument error.
			return Observable.Create<ICommandEvent> (observer =>
			{
				try
				{
					cabinet.Services.PaulService.RunCommand (subcommand, argsFileContent);
					observer.OnNext (new CommandCompletedEvent (this));
				}
				catch (ArgumentException e)
				{
					observer.OnNext (new CommandErrorEvent (this, new CommandLineException(this.Options, e)));
				}
				catch (Exception e)
				{
					observer.OnNext (new CommandErrorEvent (this, e));
				}
				finally
				{
					observer.OnCompleted ();
				}

				return System.Reactive.Disposables.Disposable.Empty;
			});
		}

		private IKleOptions CommandOptions
		{
			get
			{
				return this.Options as IKleOptions;
			}
		}
	}
}
