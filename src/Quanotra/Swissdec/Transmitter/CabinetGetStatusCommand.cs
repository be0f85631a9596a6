/*
 * Reports the cabinet store's current case frames through the shared base DoExecute, after
 * processing the default options.
 */
using System;
using System.Collections.Immutable;
using System.Monads;
using System.Reactive.Linq;

using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Model;

namespace Quanotra.Swissdec.Transmitter
{
	public class CabinetGetStatusCommand : CabinetCommand
	{
		public CabinetGetStatusCommand(ICabinetGetStatusOptions options, object context, Guid cabinetEntityId) : base(options, context, cabinetEntityId)
		{ }

		protected override void DoExecute(ICommandTarget target)
		{
			this.ProcessDefaultOptions(target);
			
			var cabinet = target as Cabinet;
			var getCaseFrames = cabinet.Store.CurrentCaseFrame();

			this.DoExecute(cabinet, getCaseFrames);
		}
	}
}
