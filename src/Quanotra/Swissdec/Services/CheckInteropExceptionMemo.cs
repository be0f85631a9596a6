/*
 * Turns an exception into a JSON-serializable list of strings. There is one formatted message for
 * each exception that FlattenEx yields, so the failure can be stored without keeping the exception
 * object.
 */
namespace Quanotra.Swissdec.Services
{
    using System;
    using System.Linq;
    using Alririo;
    using Newtonsoft.Json;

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
        /// Json.NET uses this constructor when deserializing. With opt-in serialization, only
        /// Messages is written out and read back.
        /// </summary>
        [JsonConstructor]
        private CheckInteropExceptionMemo() { }
    }
}
