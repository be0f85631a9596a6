/*
 * Runs the store's Stow operation on the target cabinet, after default options are processed, and
 * passes the resulting case frames to the shared base DoExecute for reporting.
 */
using Quanotra.Swissdec.Model;
using System;

namespace Quanotra.Swissdec.Transmitter
{
	public class CabinetStowCommand : CabinetCommand
	{
		public CabinetStowCommand(ICabinetStowOptions options, object context, Guid cabinetEntityId) : base(options, context, cabinetEntityId)
		{ }

		protected override void DoExecute(ICommandTarget target)
		{
			this.ProcessDefaultOptions(target);

			var cabinet = target as Cabinet;

			var getCaseFrames = cabinet.Store.Stow();

			this.DoExecute(cabinet, getCaseFrames);
		}

		private ICabinetStowOptions CommandOptions
		{
			get
			{
				return this.Options as ICabinetStowOptions;
			}
		}
	}
}
