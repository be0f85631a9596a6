/*
 * Deletes the case whose Guid is the single argument, waits for the deletion to finish, and then
 * reports the store's current case frames through the shared base DoExecute.
 */
using System;
using System.Collections.Immutable;
using System.Linq;
using System.Monads;
using System.Reactive.Linq;

using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Model;

namespace Quanotra.Swissdec.Transmitter
{
	public class CabinetDeleteCaseCommand : CabinetCommand
	{
		public CabinetDeleteCaseCommand(ICabinetDeleteCaseOptions options, object context, Guid cabinetEntityId) : base(options, context, cabinetEntityId)
		{}

		protected override void DoExecute(ICommandTarget target)
		{
			this.ProcessDefaultOptions(target);

			var options = this.CommandOptions;
			if (options.Arguments.Count() != 1)
			{
				throw new CommandLineException(this.Options, "Invalid number of arguments");
			}

			// Guid.Parse throws FormatException when the argument is not a Guid.
			var caseId = Guid.Parse(options.Arguments.Single());

			var cabinet = target as Cabinet;
			// LastOrDefaultAsync emits once DeleteCase completes, even with no values, so the
			// store's current frames are read only after the deletion is done.
			var getCaseFrames = cabinet.Store.DeleteCase(caseId)
				.LastOrDefaultAsync()
				.SelectMany(_ => cabinet.Store.CurrentCaseFrame());
			
			this.DoExecute(cabinet, getCaseFrames);
		}

		private ICabinetDeleteCaseOptions CommandOptions
		{
			get
			{
				return this.Options as ICabinetDeleteCaseOptions;
			}
		}
	}
}
