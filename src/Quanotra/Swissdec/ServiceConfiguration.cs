/*
 * Two service configurations; Debug comes first, so it is value 0 and the default.
 */
namespace Quanotra.Swissdec
{
	public enum ServiceConfiguration
	{
		Debug,
		Release,
	}

}
