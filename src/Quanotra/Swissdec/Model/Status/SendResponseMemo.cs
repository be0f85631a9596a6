/*
 * Captures the response side of a send exchange. The id, transmission date, user agent and
 * declaration id come from the response context, the job key comes from the response itself, and
 * the file name comes from the stored XML response document. SendBundleMemo reads UserAgent,
 * DeclarationId and JobKey from here.
 */
using System;

using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Storage;

using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Status
{
	[JsonObject (MemberSerialization.OptOut)]
	public class SendResponseMemo
	{
		/// <summary>
		/// Not serialized; the values read from it are kept in the properties below.
		/// </summary>
		private readonly SendResponse response;

		[JsonConstructor]
		public SendResponseMemo()
		{
		}

		public SendResponseMemo(IStoreBundle dataBundle, IResponseBundle sendBundle)
		{
			// The response held by the bundle is expected to be a SendResponse, since its context
			// and job key are read next.
			this.response = sendBundle.Response as SendResponse;

			var responseContext = this.response.ResponseContext;

			this.ResponseId = responseContext.ResponseId;
			this.ResponseDate = responseContext.TransmissionDate;
			this.UserAgent = responseContext.UserAgent;
			this.DeclarationId = responseContext.DeclarationId;
			// The job key is read from the response itself, while the other values come from its
			// response context.
			this.JobKey = this.response.JobKey;

			var responseMessage = dataBundle.GetMessage (MessageKind.Response);
			var responseDocument = responseMessage.GetDocument (DocumentKind.Xml);

			this.FileName = responseDocument.Id.Name;
		}

		[JsonProperty]
		public string			FileName     { get; private set; }

		[JsonProperty]
		public string			ResponseId   { get; private set; }

		[JsonProperty]
		public DateTimeOffset	ResponseDate { get; private set; }

		/// <summary>
		/// UserAgent is not written to JSON, so after reading a memo back it is null, and so is
		/// SendBundleMemo.UserAgent.
		/// </summary>
		[JsonIgnore]
		public UserAgent UserAgent { get; private set; }

		[JsonProperty]
		public string DeclarationId { get; private set; }

		[JsonProperty]
		public string JobKey { get; private set; }
	}
}
