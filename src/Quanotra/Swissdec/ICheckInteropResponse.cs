/*
 * Read-only view of an interoperability check reply, with correctness flags for the umlaut string
 * and the first operand plus the addition and subtraction results.
 */
using System;


namespace Quanotra.Swissdec
{
	public interface ICheckInteropResponse
	{
		IUserAgent						UserAgent
		{
			get;
		}

		bool							UmlautStringIsCorrect
		{
			get;
		}

		bool							FirstOperandIsCorrect
		{
			get;
		}

		string							UmlautString
		{
			get;
		}

		decimal							AdditionResult
		{
			get;
		}

		decimal							SubtractionResult
		{
			get;
		}

		DateTime						SystemDateTime
		{
			get;
		}



	}

	
}
