/*
 * The kinds of result integration service: automatic or manual.
 */
namespace Elm.Services
{
	public enum ResultIntegrationServiceKind
	{
		Auto,
		Manual
	}
}
