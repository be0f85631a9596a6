/*
 * Base record of a get-result response: the XML file name of the stored response message, plus the
 * response id and transmission date. Both constructors are protected, so only derived types, or
 * the serializer through the attributed one, create instances.
 */
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Storage;
using Newtonsoft.Json;
using System;

namespace Quanotra.Swissdec.Model.Status
{
    [JsonObject (MemberSerialization.OptIn)]
    public class GetResultResponseMemo
    {
        [JsonConstructor]
        protected GetResultResponseMemo()
        {
        }

        protected GetResultResponseMemo(IStoreBundle dataBundle, IResponseBundle responseBundle)
        {
            var document = dataBundle.GetMessage (MessageKind.Response).GetDocument (DocumentKind.Xml);
            this.FileName = document.Id.Name;

            // The response must be a GetResultResponse; otherwise the as-cast gives null and this
            // line throws.
            var responseContext = (responseBundle.Response as GetResultResponse).ResponseContext;
            this.ResponseId = responseContext.ResponseId;
            this.ResponseDate = responseContext.TransmissionDate;
        }

        [JsonProperty]
        public string FileName { get; private set; }

        [JsonProperty]
        public string ResponseId { get; private set; }

        [JsonProperty]
        public DateTimeOffset ResponseDate { get; private set; }
    }
}
