/*
 * Runs the store's Complete operation on the target cabinet, after default options are processed,
 * and hands the resulting case frames to the shared base DoExecute for reporting.
 */
using Quanotra.Swissdec.Model;
using System;

namespace Quanotra.Swissdec.Transmitter
{
	public class CabinetCompleteCommand : CabinetCommand
	{
		public CabinetCompleteCommand(ICabinetCompleteOptions options, object context, Guid cabinetEntityId) : base(options, context, cabinetEntityId)
		{ }

		protected override void DoExecute(ICommandTarget target)
		{
			this.ProcessDefaultOptions(target);

			var cabinet = target as Cabinet;

			var getCaseFrames = cabinet.Store.Complete();

			this.DoExecute(cabinet, getCaseFrames);
		}

		private ICabinetCompleteOptions CommandOptions
		{
			get
			{
				return this.Options as ICabinetCompleteOptions;
			}
		}
	}
}
