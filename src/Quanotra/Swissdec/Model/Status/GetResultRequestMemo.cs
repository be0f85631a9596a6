/*
 * Records one get-result request: its request id and transmission date from the request context,
 * and the name of the XML document stored for the request message.
 */
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Storage;
using Newtonsoft.Json;
using System;

namespace Quanotra.Swissdec.Model.Status
{
    [JsonObject (MemberSerialization.OptIn)]
    public class GetResultRequestMemo
    {
        [JsonConstructor]
        public GetResultRequestMemo()
        {
        }

        public GetResultRequestMemo(IStoreBundle dataBundle, IBundle bundle)
        {
            // The bundle's request must be a GetResultRequest; otherwise the as-cast gives null
            // and reading RequestContext throws.
            var requestContext = (bundle.Request as GetResultRequest).RequestContext;
            this.RequestId = requestContext.RequestId;
            this.RequestDate = requestContext.TransmissionDate;

            var document = dataBundle.GetMessage (MessageKind.Request).GetDocument (DocumentKind.Xml);
            this.FileName = document.Id.Name;
        }

        [JsonProperty]
        public string FileName { get; private set; }

        [JsonProperty]
        public string RequestId { get; private set; }

        [JsonProperty]
        public DateTimeOffset RequestDate { get; private set; }
    }
}
