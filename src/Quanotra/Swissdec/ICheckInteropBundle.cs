/*
 * Pairs an interoperability check request with its response and offers a conversion to
 * ICheckInteropState.
 */
namespace Quanotra.Swissdec
{
	public interface ICheckInteropBundle
	{
		ICheckInteropRequest			Request
		{
			get;
		}

		ICheckInteropResponse			Response
		{
			get;
		}

		ICheckInteropState				ToCheckInteropState();
	}

	
}
