/*
 * Closes the cabinet named by the options' reference id on an Engine target, then lets the engine
 * exit when no cabinet remains.
 */
using System;

namespace Quanotra.Swissdec.Transmitter
{
	public class EngineCloseCabinetCommand
		: CabinetCommand
	{
        public EngineCloseCabinetCommand(IEngineCloseCabinetOptions options, object context, Guid engineEntityId)
			: 
				base (options, context, engineEntityId)
		{
		}


        public Guid CabinetEntityId
		{
			get;
			private set;
		}
		
		protected override void DoExecute(ICommandTarget target)
		{
			this.ProcessDefaultOptions (target);

            IEngineCloseCabinetOptions commandOptions = this.Options as IEngineCloseCabinetOptions;
			Engine engine  = target as Engine;
			try
			{
				engine.CloseCabinet (commandOptions.CabinetReferenceId);
			}
			catch (Exception x)
			{
				// Wrapping the exception in CommandLineException lets CommandErrorEvent show its
				// message instead of the raw exception.
				throw new CommandLineException (this.Options, x);
			}
			finally
			{
				// This also runs on failure, and the ApplicationExitingEvent comes before the
				// completion events.
				engine.ExitIfEmpty (() => this.RaiseEvent (target, new ApplicationExitingEvent (this)));
			}
			this.RaiseCompleted (target);
		}
	}
}
