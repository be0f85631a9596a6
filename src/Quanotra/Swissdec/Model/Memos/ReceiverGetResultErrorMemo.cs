/*
 * Holds a receiver error as two text fields and an optional fault memo.
 */
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Memos
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ReceiverGetResultErrorMemo : ReceiverGetResultDataMemo
    {


        [JsonConstructor]
        public ReceiverGetResultErrorMemo()
        {

        }


        public ReceiverGetResultErrorMemo(IResultError error)
        {
            this.EndUserInformation = error.EndUserInformation;
            this.DetailInformation = error.DetailInformation;
            // The fault is wrapped only when present; otherwise FaultInformation stays null.
            // Unlike the other members, it has a public setter.
            if (error.FaultInformation != null)
            {
                this.FaultInformation = new FaultInformationMemo(error.FaultInformation);
            }
        }


        [JsonProperty]
        public string EndUserInformation { get; private set; }


        [JsonProperty]
        public string DetailInformation { get; private set; }


        [JsonProperty]
        public FaultInformationMemo FaultInformation { get; set; }
    }



}
