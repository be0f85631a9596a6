using Quanotra.Swissdec.Data;

using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Memos
{
    /// <summary>
    /// Encapsulates the information form a FaultContext
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class FaultContextMemo
    {
        /// <summary>
        /// Json.NET calls this parameterless constructor when it reads the memo back from JSON.
        /// </summary>
        [JsonConstructor]
        public FaultContextMemo()
        {
        }

        public FaultContextMemo(FaultContext faultContext)
        {

        }
    }
}
