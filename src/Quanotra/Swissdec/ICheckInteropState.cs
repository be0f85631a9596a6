/*
 * Outcome of an interoperability check, holding its request, its response and a
 * CheckInteropException.
 */
using System;


namespace Quanotra.Swissdec
{
	public interface ICheckInteropState
	{
		ICheckInteropRequest			Request
		{
			get;
		}

		ICheckInteropResponse			Response
		{
			get;
		}

		CheckInteropException			Exception
		{
			get;
		}
	}

	
}
