/*
 * Builds JSON memos of a send exchange. The request part comes from the request context and from
 * the name of the XML document in the stored request message. The response part comes from the
 * stored response message and the parsed SendResponse. SendBundleMemo adds a response memo only
 * when the bundle has a response. SendSyncBundleMemo records the request alone and exposes null
 * for its response and derived values. Both implement ISendBundleMemo.
 */
namespace Quanotra.Swissdec.Model.Memos
{
    using Quanotra.Swissdec.Data;
    using Quanotra.Swissdec.Storage;
    using Newtonsoft.Json;

    [JsonObject(MemberSerialization.OptIn)]
    public class SendBundleMemo : ISendBundleMemo
    {
        /// <summary>
        /// The response is read only when the bundle is an IResponseBundle. Otherwise Response
        /// stays null, and UserAgent, DeclarationId and JobKey return null through the
        /// null-conditional operator.
        /// </summary>
        public SendBundleMemo(IStoreBundle dataBundle, IBundle bundle)
        {
            this.Request
                = new SendRequestMemo(dataBundle, bundle);
            
            if (bundle is IResponseBundle sendBundle)
            {
                this.Response
                    = new SendResponseMemo(dataBundle, sendBundle);
            }
        }

        [JsonProperty]
        public SendRequestMemo Request
        {
            get;
            private set;
        }

        [JsonProperty]
        public SendResponseMemo Response
        {
            get;
            private set;
        }

        /// <summary>
        /// These three values are not marked JsonProperty and are not written. They are read live
        /// from the response memo.
        /// </summary>
        public UserAgent UserAgent => this.Response?.UserAgent;

        public string DeclarationId => this.Response?.DeclarationId;

        public string JobKey => this.Response?.JobKey;

        [JsonConstructor]
        private SendBundleMemo()
        {
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class SendRequestMemo
    {
        [JsonConstructor]
        public SendRequestMemo()
        {
        }

        public SendRequestMemo(IStoreBundle dataBundle, IBundle bundle)
        {
            // Needs bundle.Request to be a SendRequest. RequestDate is the transmission date from
            // its context.
            var requestContext
                = (bundle.Request as SendRequest).RequestContext;

            this.RequestId
                = requestContext.RequestId;
            this.RequestDate
                = requestContext.TransmissionDate;

            // FileName is the name of the XML document inside the stored request message.
            var sendMessage
                = dataBundle.GetMessage(MessageKind.Request);

            var sendDoc
                = sendMessage.GetDocument(DocumentKind.Xml);

            this.FileName
                = sendDoc.Id.Name;
        }
        [JsonProperty]
        public string FileName
        {
            get;
            private set;
        }

        [JsonProperty]
        public string RequestId
        {
            get;
            private set;
        }

        [JsonProperty]
        public System.DateTimeOffset RequestDate
        {
            get;
            private set;
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class SendResponseMemo
    {
        /// <summary>
        /// This field is not serialized, and only the bundle constructor sets it. On a deserialized
        /// memo it is null, so UserAgent, DeclarationId and JobKey return null even when the
        /// original response had them.
        /// </summary>
        private readonly SendResponse response;

        [JsonConstructor]
        public SendResponseMemo()
        {
        }

        public SendResponseMemo(IStoreBundle dataBundle, IResponseBundle sendBundle)
        {
            var responseMessage
                = dataBundle.GetMessage(MessageKind.Response);

            // The received document is looked up with DocumentKind.Xml inside the response
            // message.
            var responseDoc
                = responseMessage.GetDocument(DocumentKind.Xml);

            this.FileName
                = responseDoc.Id.Name;

            this.response
                = sendBundle.Response as SendResponse;

            this.ResponseId
                = this.response.ResponseContext.ResponseId;
            this.ResponseDate
                = this.response.ResponseContext.TransmissionDate;
        }
        [JsonProperty]
        public string FileName
        {
            get;
            private set;
        }

        [JsonProperty]
        public string ResponseId
        {
            get;
            private set;
        }

        [JsonProperty]
        public System.DateTimeOffset ResponseDate
        {
            get;
            private set;
        }

        public UserAgent UserAgent => this.response?.ResponseContext?.UserAgent;

        public string DeclarationId => this.response?.ResponseContext?.DeclarationId;

        public string JobKey => this.response?.JobKey;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class SendSyncBundleMemo : ISendBundleMemo
    {
        public SendSyncBundleMemo(IStoreBundle dataBundle, IBundle bundle)
        {
            this.Request
                = new SendRequestMemo(dataBundle, bundle);
        }

        [JsonProperty]
        public SendRequestMemo Request
        {
            get;
            private set;
        }

        /// <summary>
        /// Always null, and it is still written to the JSON. The three get-only properties below
        /// are never assigned in the constructors shown, so they keep their default null.
        /// </summary>
        [JsonProperty]
        public GetStatusResponseMemo Response => null;

        [JsonProperty]
        public UserAgent UserAgent { get; }

        [JsonProperty]
        public string DeclarationId { get; }

        [JsonProperty]
        public string JobKey { get; }

        [JsonConstructor]
        private SendSyncBundleMemo()
        {
        }
    }
}
