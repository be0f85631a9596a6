/*
 * Bit flags choosing whether a polling strategy throws on count or duration overflow; set
 * together, they give 0x3.
 */
using System;

namespace Quanotra.Swissdec.Services
{
	[Flags]
	public enum PollingStrategyOptions
	{
		None					= 0x00000000,
		ThrowOnCountOverflow	= 0x00000001,
		ThrowOnDurationOverflow	= 0x00000002,
	}
}
