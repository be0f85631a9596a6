/*
 * Four service kinds with implicit values 0 to 3, so ElmEiv is the default.
 */
namespace Quanotra.Swissdec
{
	public enum ServiceKind
	{
		ElmEiv,
		ElmPiv,
		KlePiv,
		SuaPiv,
	}

}
