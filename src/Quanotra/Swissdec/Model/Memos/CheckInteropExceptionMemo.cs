using System;
using System.Linq;

using Alririo;
using Alririo.Linq;
using Quanotra.Swissdec.Storage;

using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Memos
{
    /// <summary>
    /// Encapsulates the information data of an ping check interop exception
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class CheckInteropExceptionMemo
    {
        /// <summary>
        /// The formatted messages of the exception and its inner exceptions
        /// </summary>
        [JsonProperty]
        public string[] Messages { get; private set; }

        public CheckInteropExceptionMemo(Exception exception)
        {
            Messages = exception
                .FlattenEx()
                .Select(inner => inner.FormatMessage())
                .ToArray();
        }

        /// <summary>
        /// Do not use: this constructor is required for Json.NET to work.
        /// </summary>
        [JsonConstructor]
        private CheckInteropExceptionMemo()
        {
        }
    }
}
