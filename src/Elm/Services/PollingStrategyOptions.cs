using System;

namespace Elm.Services
{
	/// <summary>
	/// The two flags choose which kind of overflow makes the strategy fail.
	/// </summary>
	[Flags]
	public enum PollingStrategyOptions
	{
		/// <summary>
		/// With None, neither overflow kind is selected.
		/// </summary>
		None						= 0,

		/// <summary>
		/// Indicates that the strategy fails when a count overflow, rather than a time overflow, occurs.
		/// </summary>
		ThrowOnCountOverflow		= 1 << 0,

		/// <summary>
		/// Indicates that the strategy fails when a time overflow, rather than a count overflow, occurs.
		/// </summary>
		ThrowOnDurationOverflow		= 1 << 1
	}
}
