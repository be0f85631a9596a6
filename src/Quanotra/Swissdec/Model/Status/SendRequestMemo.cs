/*
 * Captures the request side of a send exchange: the request id and transmission date from the
 * request context, and the file name of the stored XML request document.
 */
using System;

using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Storage;

using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Status
{
	[JsonObject (MemberSerialization.OptOut)]
	public class SendRequestMemo
	{
		[JsonConstructor]
		public SendRequestMemo()
		{
		}

		public SendRequestMemo(IStoreBundle dataBundle, IBundle bundle)
		{
			// The bundle's request is expected to be a SendRequest, because its request context
			// supplies the id and date.
			var sendRequest = bundle.Request as SendRequest;
			var requestContext = sendRequest.RequestContext;

			this.RequestId = requestContext.RequestId;
			this.RequestDate = requestContext.TransmissionDate;

			// FileName is the name of the XML document stored with the request message in the
			// store bundle, not a path built here.
			var message = dataBundle.GetMessage (MessageKind.Request);
			var document = message.GetDocument (DocumentKind.Xml);

			this.FileName = document.Id.Name;
		}

		[JsonProperty]
		public string			FileName    { get; private set; }

		[JsonProperty]
		public string			RequestId   { get; private set; }

		[JsonProperty]
		public DateTimeOffset	RequestDate { get; private set; }
	}
}
