/*
 * Closes an Elm cabinet by reference id and reports any failure as a command-line error. The
 * engine's exit check sits in finally, so it runs whether or not closing succeeded. Completion is
 * raised only on success.
 */
using System;
using Quanotra.Swissdec.Commands;

namespace Quanotra.Swissdec.Transmitter
{
    public class EngineCloseElmCabinetCommand : CabinetCommand
    {
        public EngineCloseElmCabinetCommand(IEngineCloseCabinetOptions options, Guid engineId)
            : base(options, engineId)
        {
            ;
        }
        
		protected override void DoExecute(ICommandTarget target)
        {
			this.ProcessDefaultOptions(target);
            
            var options = this.Options as IEngineCloseCabinetOptions;
			var engine = target as Engine;

			try
			{
				engine.CloseElmCabinet(options.CabinetReferenceId);
			}
			catch (Exception e)
			{
				throw new CommandLineException(this.Options, e);
			}
			finally
			{
				engine.ExitIfEmpty(() => this.RaiseEvent(target, new ApplicationExitingEvent(this)));
			}

			this.RaiseCompleted(target);
        }
    }
}
