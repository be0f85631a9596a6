/*
 * Summarizes a get-result exchange: a request memo always, and a response memo only when the
 * bundle is a response bundle. Each side records the name of its stored XML document, plus the id
 * and transmission date from its message context.
 */
using System;

using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Storage;

using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Memos
{
	[JsonObject(MemberSerialization.OptIn)]
	public class GetResultBundleMemo
	{
		[JsonConstructor]
		public GetResultBundleMemo() { }

		public GetResultBundleMemo(IStoreBundle dataBundle, IBundle bundle)
		{
			this.Request = new GetResultRequestMemo(dataBundle, bundle);
			// For a bundle that is not an IResponseBundle, Response stays null. Its property has
			// no NullValueHandling.Ignore, so it is then written as null.
			var responseBundle = bundle as IResponseBundle;

			if (responseBundle != null)
			{
				// GetResultResponseMemo only has protected constructors, so the response side is
				// built through the derived ReceiverGetResultMemo.
				this.Response = new ReceiverGetResultMemo(dataBundle, responseBundle);
			}
		}

		[JsonProperty(PropertyName = "Request")]
		public GetResultRequestMemo Request
		{
			get;
			private set;
		}

		[JsonProperty(PropertyName = "Response")]
		public GetResultResponseMemo Response
		{
			get;
			private set;
		}
	}

	[JsonObject(MemberSerialization.OptIn)]
	public class GetResultRequestMemo
	{
		[JsonConstructor]
		public GetResultRequestMemo() { }

		public GetResultRequestMemo(IStoreBundle dataBundle, IBundle bundle)
		{
			// The bundle's request must be a GetResultRequest; otherwise the as cast gives null
			// and reading RequestContext throws NullReferenceException.
			var requestContext = (bundle.Request as GetResultRequest).RequestContext;
			this.RequestId = requestContext.RequestId;
			this.RequestDate = requestContext.TransmissionDate;

			// FileName is the name of the stored XML document of the request.
			var document = dataBundle.GetMessage(MessageKind.Request).GetDocument(DocumentKind.Xml);
			// Only the document's name is kept, not its content.
			this.FileName = document.Id.Name;
		}

		[JsonProperty(PropertyName = "FileName")]
		public string FileName { get; private set; }

		[JsonProperty(PropertyName = "RequestId")]
		public string RequestId { get; private set; }

		[JsonProperty(PropertyName = "RequestDate")]
		public DateTimeOffset RequestDate { get; private set; }
	}

	[JsonObject(MemberSerialization.OptIn)]
	public class GetResultResponseMemo
	{
		/// <summary>
		/// Json.NET can call this protected constructor because it carries JsonConstructor. Other
		/// code has to go through a derived class.
		/// </summary>
		[JsonConstructor]
		protected GetResultResponseMemo() { }

		protected GetResultResponseMemo(IStoreBundle dataBundle, IResponseBundle responseBundle)
		{
			// The response side keeps the name of the stored response XML document, just as the
			// request side keeps the request document's name.
			var document = dataBundle.GetMessage(MessageKind.Response).GetDocument(DocumentKind.Xml);
			this.FileName = document.Id.Name;

			// The bundle's response must be a GetResultResponse; otherwise the cast yields null
			// and reading ResponseContext throws.
			var responseContext = (responseBundle.Response as GetResultResponse).ResponseContext;

			this.ResponseId = responseContext.ResponseId;
			this.ResponseDate = responseContext.TransmissionDate;
		}

		[JsonProperty(PropertyName = "FileName")]
		public string FileName { get; private set; }

		[JsonProperty(PropertyName = "ResponseId")]
		public string ResponseId { get; private set; }

		[JsonProperty(PropertyName = "ResponseDate")]
		public DateTimeOffset ResponseDate { get; private set; }
	}
}
