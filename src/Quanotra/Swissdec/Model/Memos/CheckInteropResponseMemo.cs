/*
 * Snapshot of an ICheckInteropResponse for JSON. It holds the two correctness flags, the returned
 * umlaut string, the addition and subtraction results as strings, the system time and, when
 * present, the responder's user agent. CheckInteropMemo builds one only when the check state holds
 * a response.
 */
using System;

using Alririo.Net;

using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Memos
{
    /// <summary>
    /// Encapsulates the response of an interop check
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class CheckInteropResponseMemo
    {
        public CheckInteropResponseMemo(ICheckInteropResponse response)
        {
            // A missing user agent leaves UserAgent null, and because its property has no
            // NullValueHandling.Ignore it is written as null.
            if (response.UserAgent != null)
            {
                this.UserAgent = new UserAgentMemo(response.UserAgent);
            }

            // The flags are copied as the response reports them; this memo compares nothing
            // itself.
            this.UmlautStringIsCorrect = response.UmlautStringIsCorrect;
            this.FirstOperandIsCorrect = response.FirstOperandIsCorrect;
            this.UmlautString = response.UmlautString;
            // The results are stored as the text of their ToString, so the JSON carries strings,
            // not numbers.
            this.AdditionResult = response.AdditionResult.ToString();
            this.SubtractionResult = response.SubtractionResult.ToString();
            // The response's system time is copied unchanged; nothing converts it to local or
            // universal time.
            this.SystemDateTime = response.SystemDateTime;
        }


        [JsonProperty(PropertyName = "UserAgent")]
        public UserAgentMemo UserAgent { get; private set; }

        [JsonProperty(PropertyName = "UmlautStringIsCorrect")]
        public Boolean UmlautStringIsCorrect { get; private set; }

        [JsonProperty(PropertyName = "FirstOperandIsCorrect")]
        public Boolean FirstOperandIsCorrect { get; private set; }

        [JsonProperty(PropertyName = "UmlautString")]
        public string UmlautString { get; private set; }

        [JsonProperty(PropertyName = "AdditionResult")]
        public String AdditionResult { get; private set; }

        [JsonProperty(PropertyName = "SubtractionResult")]
        public String SubtractionResult { get; private set; }


        [JsonProperty(PropertyName = "SystemDateTime")]
        public DateTime SystemDateTime { get; private set; }


        /// <summary>
        /// Do not use: this constructor is required for Json.NET to work.
        /// </summary>
        [JsonConstructor]
        private CheckInteropResponseMemo()
        {
        }
    }
}
