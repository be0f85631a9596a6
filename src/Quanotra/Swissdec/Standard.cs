/*
 * Three standards numbered by position, Elm 0, Kle 1 and Sua 2, so Elm is the default.
 */
namespace Quanotra.Swissdec
{
	public enum Standard
	{
		Elm,
		Kle,
		Sua,
	}

}
