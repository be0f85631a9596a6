/*
 * Builds untyped ping and check requests, where the second operand is optional, and wraps untyped
 * requests and responses as the check-interop interfaces.
 */
namespace Quanotra.Swissdec
{
	public interface ISwissdecTypeFactory
	{
		object							CreatePingRequest();

		object							CreateCheckInteropRequest(decimal? secondOperand = null);

		ICheckInteropRequest			ToCheckInteropRequest(object request);

		ICheckInteropResponse			ToCheckInteropResponse(object response);
	}
}
