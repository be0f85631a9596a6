/*
 * Options for releasing a completion, adding only the list of case receiver specs.
 */
using System.Collections.Generic;

using Quanotra.Swissdec.Model;

namespace Quanotra.Swissdec.Transmitter
{
	public interface ICabinetReleaseCompletionOptions
		: ICabinetCommandOptions, IStatusCommandOptions
	{
		IEnumerable<string> CaseReceiverSpecs
		{
			get;
		}
	}
}
