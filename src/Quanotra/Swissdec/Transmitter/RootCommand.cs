/*
 * When the LaunchDebugger option is set and no debugger is already attached, requests a debugger
 * launch, then raises completion.
 */
using System;
using System.Diagnostics;
using Quanotra.Swissdec.Commands;

namespace Quanotra.Swissdec.Transmitter
{
    public class RootCommand : Command
    {
        public RootCommand(ICommandOptions options, Guid applicationId)
            : base(options, applicationId)
        {
            ;
        }

        protected override void DoExecute(ICommandTarget target)
        {
			if (this.Options.LaunchDebugger)
			{
				if (! Debugger.IsAttached)
				{
					Debugger.Launch();
				}
			}
			
			this.RaiseCompleted (target);
        }
    }
}
