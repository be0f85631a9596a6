/*
 * Copies the fields of an ICheckInteropRequest into a snapshot that can be written as JSON. The
 * operands are turned into strings, and the user agent is wrapped in a UserAgentMemo. Json.NET
 * only serializes the JsonProperty members and uses the private constructor when deserializing.
 */
using System;

using Alririo.Net;

using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Memos
{
    /// <summary>
    /// Encapsulates the request of an interop check
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class CheckInteropRequestMemo
    {
        public CheckInteropRequestMemo(ICheckInteropRequest request)
        {
            // UserAgent stays null when the request has none. Its property has no
            // NullValueHandling.Ignore, so it is then written to the JSON as null rather than left
            // out.
            if (request.UserAgent != null)
            {
                this.UserAgent = new UserAgentMemo(request.UserAgent);
            }

            this.UmlautString = request.UmlautString;
            // Both operands are stored as the text their ToString gives, so the JSON holds strings
            // whatever the operand type is.
            this.FirstOperand = request.FirstOperand.ToString();
            this.SecondOperand = request.SecondOperand.ToString();
            this.SystemDateTime = request.SystemDateTime;
        }


        [JsonProperty(PropertyName = "UserAgent")]
        public UserAgentMemo UserAgent { get; private set; }

        [JsonProperty(PropertyName = "UmlautString")]
        public string UmlautString { get; private set; }

        [JsonProperty(PropertyName = "FirstOperand")]
        public string FirstOperand { get; private set; }

        [JsonProperty(PropertyName = "SecondOperand")]
        public string SecondOperand { get; private set; }


        [JsonProperty(PropertyName = "SystemDateTime")]
        public DateTime SystemDateTime { get; private set; }


        /// <summary>
        /// Do not use: this constructor is required for Json.NET to work.
        /// </summary>
        [JsonConstructor]
        private CheckInteropRequestMemo()
        {
        }
    }
}
