/*
 * Holds fixed request values (two decimal operands and an uppercase accented-letter string) and a
 * response string of the same letters in lowercase.
 */
using System.Collections.Immutable;

namespace Quanotra.Swissdec
{
	public static class CheckInterop
	{
		
		public static class Constants
		{
			public static class Request
			{
				public static readonly decimal FirstOperand = 23259.98M;
				public static readonly decimal SecondOperand = 1.00M;

				public const string UmlautString = "ÄËÖÜÁÉÓÚÀÈÒÙÂÊÔÛ";
			}

			public static class Response
			{
				public const string UmlautString = "äëöüáéóúàèòùâêôû";
			}
		}
	}
}
