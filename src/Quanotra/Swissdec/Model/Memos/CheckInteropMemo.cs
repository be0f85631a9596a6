/*
 * Captures one interop check as JSON: the configuration, the protocol version, the request, the
 * response if one arrived, and the flattened exception messages if the check failed. The public
 * constructor copies all of this out of an ICheckInteropState into child memos, and Save writes
 * the result to disk. Because serialization is opt-in, Json.NET only writes members marked with
 * JsonProperty, and it uses the private constructor when reading. Response and Errors stay null
 * when the state lacks them, and are then left out of the JSON.
 */
using System;
using System.IO;
using System.Linq;

using Alririo;
using Alririo.Diagnostics;
using Alririo.IO;
using Alririo.Linq;
using Alririo.Net;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Quanotra.Swissdec.Model.Memos
{
    /// <summary>
    /// Encapsulates the information data of an ping check interop
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class CheckInteropMemo
    {
        public CheckInteropMemo(Configuration configuration, decimal version, ICheckInteropState state)
        {
            this.Configuration = configuration;
            // The cast truncates the decimal toward zero, so a version of 2.9 is stored as 2 and
            // any fractional part is lost.
            this.ProtocolVersion = (int)version;
            this.Request = new CheckInteropRequestMemo(state.Request);

            if (state.Response != null)
            {
                this.Response = new CheckInteropResponseMemo(state.Response);
            }

            if (state.Exception != null)
            {
                // Each exception in the flattened chain becomes one formatted message, kept in the
                // order FlattenEx yields them.
                this.Errors = state.Exception
                            .FlattenEx()
                            .Select(inner => inner.FormatMessage())
                            .ToArray();
            }
        }

        [JsonProperty(PropertyName = "Configuration")]
        [JsonConverter(typeof(StringEnumConverter))]
        public Configuration Configuration { get; private set; }

        [JsonProperty(PropertyName = "ProtocolVersion")]
        public int ProtocolVersion { get; private set; }

        [JsonProperty(PropertyName = "Request")]
        public CheckInteropRequestMemo Request { get; private set; }

        [JsonProperty(PropertyName = "Response", NullValueHandling = NullValueHandling.Ignore)]
        public CheckInteropResponseMemo Response { get; private set; }

        [JsonProperty(PropertyName = "Errors", NullValueHandling = NullValueHandling.Ignore)]
        public string[] Errors { get; private set; }

        public void Save(FileInfo fileInfo)
        {
            TraceMT.WriteLine($">>>> CheckInteropMemo.Save({fileInfo.FullName})");

            // Save writes the same indented JSON that Json.NET produces for the JsonProperty
            // members, with null Response and Errors omitted.
            var json = JsonConvert.SerializeObject(this, Formatting.Indented);

            // The parent directory is passed to EnsureExists before the write. File.WriteAllText
            // then creates the file, or overwrites an existing one, with the JSON text.
            fileInfo.Parent().EnsureExists();
            File.WriteAllText(fileInfo.FullName, json);

            TraceMT.WriteLine($"<<<< CheckInteropMemo.Save({fileInfo.FullName})");
        }

        /// <summary>
        /// Do not use: this constructor is required for Json.NET to work.
        /// </summary>
        [JsonConstructor]
        private CheckInteropMemo()
        {
        }
    }
}
