using Quanotra.Swissdec.Data;

using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Memos
{
    /// <summary>
    /// Encapsulates the information which is later saved to disk if a salary
    /// declaration is invalid (i.e. a fault exists).
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class FaultInformationMemo
    {
        /// <summary>
        /// Json.NET calls this parameterless constructor when it reads a saved memo back from disk.
        /// </summary>
        [JsonConstructor]
        public FaultInformationMemo()
        {
        }

        /// <summary>
        /// Only the fault state is copied; the fault passed in must not be null.
        /// </summary>
        public FaultInformationMemo(SalaryDeclarationFault fault)
        {
            this.FaultState = new FaultStateMemo(fault.FaultState);
        }

        [JsonProperty(PropertyName = "FaultState")]
        public FaultStateMemo FaultState
        {
            get;
            private set;
        }
    }
}
