/*
 * Releases pending completions for the cabinet and reports the affected cases through the shared
 * base DoExecute. This is allowed only when the cabinet's completion service is synchronous.
 */
using Quanotra.Swissdec.Model;
using Quanotra.Swissdec.Model.Mixins;
using Quanotra.Swissdec.Services;
using System;

namespace Quanotra.Swissdec.Transmitter
{
	public partial class CabinetReleaseCompletionCommand : CabinetCommand
	{
		public CabinetReleaseCompletionCommand(ICabinetReleaseCompletionOptions options, object context, Guid cabinetEntityId) : base(options, context, cabinetEntityId)
		{ }

		protected override void DoExecute(ICommandTarget target)
		{
			this.ProcessDefaultOptions(target);

			var options = this.CommandOptions;

			var cabinet = target as Cabinet;
			// Any other completion kind throws CommandLineException before any release work is
			// built.
			if (cabinet.Services.CompletionService.Kind != CompletionKind.Synchronous)
			{
				throw new CommandLineException(options, "Invalid completion release service type");
			}

			this.DoExecute(cabinet, this.GetReleaseCompletionCases(cabinet, options));
		}

		private ICabinetReleaseCompletionOptions CommandOptions
		{
			get
			{
				return this.Options as ICabinetReleaseCompletionOptions;
			}
		}
	}
}
