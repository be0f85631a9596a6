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
		/// Not serialized, so the accessors below fail on a memo loaded from JSON.
		/// </summary>
		private readonly SendResponse response;

		[JsonConstructor]
		public SendResponseMemo()
		{
		}

		/// <summary>
		/// Expects a SendResponse with an XML response document in the stored bundle.
		/// </summary>
		public SendResponseMemo(IStoreBundle dataBundle, IResponseBundle sendBundle)
		{
			this.response = sendBundle.Response as SendResponse;

			var responseContext = this.response.ResponseContext;

			this.ResponseId = responseContext.ResponseId;
			this.ResponseDate = responseContext.TransmissionDate;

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

		[JsonIgnore]
		public UserAgent UserAgent
		{
			get
			{
				return this.response.ResponseContext.UserAgent;
			}
		}

		public string DeclarationId
		{
			get
			{
				return this.response.ResponseContext.DeclarationId;
			}
		}

		public string JobKey
		{
			get
			{
				return this.response.JobKey;
			}
		}
	}
}
