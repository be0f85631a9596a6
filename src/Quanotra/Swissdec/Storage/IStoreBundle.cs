/*
 * Declares a bundle, which holds a Request and a Response message under a case and drawer.
 * LoadRequest and LoadResponse read these messages into ServiceRequest and ServiceResponse
 * objects.
 */
using Quanotra.Swissdec.Data;
using System.Collections.Generic;

namespace Quanotra.Swissdec.Storage
{
	public interface IStoreBundle : IStoreItem, IEnumerable<IMessage>
	{
		IDrawer Drawer
		{
			get;
		}

		IStoreCase Case
		{
			get;
		}

		BundleId Id
		{
			get;
		}

		IMessage Request
		{
			get;
		}

		IMessage Response
		{
			get;
		}

		IEnumerable<IMessage> Messages
		{
			get;
		}

		IMessage GetMessage(MessageKind messageKind);
		IMessage GetMessage(MessageId messageId);

		ServiceRequest LoadRequest();

		ServiceResponse LoadResponse();
	}
}
