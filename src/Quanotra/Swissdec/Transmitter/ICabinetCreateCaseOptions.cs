/*
 * Options for creating a case in a cabinet: case settings, receiver specs, an optional spec of a
 * case to substitute, and a nullable test-case flag.
 */
using System.Collections.Generic;

using Quanotra.Swissdec.Model;

namespace Quanotra.Swissdec.Transmitter
{
	public interface ICabinetCreateCaseOptions
		: ICabinetCommandOptions, IStatusCommandOptions
	{
		CaseSettings CaseSettings
		{
			get;
		}

		IEnumerable<string> ReceiverSpecs
		{
			get;
		}
				
		string CaseToSubstituteSpec
		{
			get;
		}

		bool? TestCase
		{
			get;
		}
	}
}
