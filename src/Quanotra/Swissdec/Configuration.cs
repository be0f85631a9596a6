/*
 * Lists configurations without explicit values, so each number is its position: ElmMock is 0,
 * SuaRenewNext is 25, and inserting a member shifts every later one.
 */
namespace Quanotra.Swissdec
{
	public enum Configuration
	{
		ElmMock,
		Eiv,
		EivPlain,

		Release,
		Debug,
		Stable,
		DebugNext,
		Next,

		ShowCase,
		QualityTool,
		QualityToolNext,

		KleRelease,
		KleDebug,
		KleStable,
		KleDebugNext,
		KleNext,

		SuaRelease,
		SuaDebug,
		SuaStable,
		SuaDebugNext,
		SuaNext,

		SuaRenewRelease,
		SuaRenewDebug,
		SuaRenewStable,
		SuaRenewDebugNext,
		SuaRenewNext,
	}
}
