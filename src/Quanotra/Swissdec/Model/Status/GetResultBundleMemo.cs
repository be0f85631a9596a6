/*
 * Pairs a get-result request with its response for status output. The request memo is always
 * built; the response memo is built only when the bundle already holds a response.
 */
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Model.Memos;
using Quanotra.Swissdec.Storage;
using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Status
{
    [JsonObject (MemberSerialization.OptIn)]
    public class GetResultBundleMemo
    {
        [JsonConstructor]
        public GetResultBundleMemo()
        {
        }

        public GetResultBundleMemo(IStoreBundle dataBundle, IBundle bundle)
        {
            this.Request = new GetResultRequestMemo (dataBundle, bundle);
            var responseBundle = bundle as IResponseBundle;
            if (responseBundle != null)
            {
                this.Response = new ReceiverGetResultMemo (dataBundle, responseBundle);
            }
        }

        [JsonProperty]
        public GetResultRequestMemo Request { get; private set; }

        /// <summary>
        /// Qualified with Memos, so this names the type in Model.Memos rather than the same-named
        /// class in this namespace. It is null when there is no response and is then omitted.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public Memos.GetResultResponseMemo Response { get; private set; }
    }
}
