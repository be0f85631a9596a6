/*
 * Options for cabinet notifications, adding four lists of spec strings: result integrated,
 * completion started, completion completed and resume polling.
 */
using System.Collections.Generic;

using Alririo;

using Quanotra.Swissdec.Model;
using Quanotra.Swissdec.Model.Status;

namespace Quanotra.Swissdec.Transmitter
{
	public interface ICabinetNotifyOptions
		: ICabinetCommandOptions, IStatusCommandOptions
	{
		IEnumerable<string> ResultIntegratedSpecs
		{
			get;
		}

		IEnumerable<string> CompletionStartedSpecs
		{
			get;
		}

		IEnumerable<string> CompletionCompletedSpecs
		{
			get;
		}

		IEnumerable<string> ResumePollingSpecs
		{
			get;
		}
	}
}
