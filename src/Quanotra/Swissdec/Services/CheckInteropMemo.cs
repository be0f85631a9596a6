/*
 * Builds a JSON snapshot of one check-interop exchange from an ICheckInteropState.
 * CheckInteropMemo copies the configuration, the protocol version and the request, and adds the
 * response and the flattened error messages when they are present. Save writes the result as
 * indented JSON. The request and response memos store operands and results as their ToString text,
 * so the stored values keep their display form. Because of MemberSerialization.OptIn, only members
 * marked JsonProperty are serialized.
 */
namespace Quanotra.Swissdec.Services
{
    using Quanotra.Swissdec.Data;
    using Newtonsoft.Json;
    using System;
    using System.Linq;
    using Alririo;
    using Alririo.IO;

    [JsonObject(MemberSerialization.OptIn)]
    public class CheckInteropMemo
    {
        public CheckInteropMemo(Configuration configuration, SwissdecVersion version, ICheckInteropState state)
        {
            this.Configuration = configuration;
            // The SwissdecVersion enum is stored by its numeric value, not by its name.
            this.ProtocolVersion = (int)version;
            this.Request = new CheckInteropRequestMemo(state.Request);

            // When the state has no response or no exception, Response or Errors stays null.
            // NullValueHandling.Ignore then drops it from the JSON, so a success state writes no
            // Errors key and an error state can still include a response.
            if (state.Response != null) this.Response = new CheckInteropResponseMemo(state.Response);
            if (state.Exception != null) this.Errors = state.Exception.FlattenEx().Select(inner => inner.FormatMessage()).ToArray();
        }

        /// <summary>
        /// Configuration is written as its enum name, not as a number.
        /// </summary>
        [JsonProperty, JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public Configuration Configuration { get; private set; }

        [JsonProperty]
        public int ProtocolVersion { get; private set; }

        [JsonProperty]
        public CheckInteropRequestMemo Request { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public CheckInteropResponseMemo Response { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string[] Errors { get; private set; }

        public void Save(System.IO.FileInfo fileInfo)
        {
            var json = JsonConvert.SerializeObject(this, Formatting.Indented);
            // Calls Parent().EnsureExists() on the target before WriteAllText runs, and
            // WriteAllText replaces any existing file content.
            fileInfo.Parent().EnsureExists();
            System.IO.File.WriteAllText(fileInfo.FullName, json);
        }

        [JsonConstructor]
        private CheckInteropMemo() { }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class CheckInteropRequestMemo
    {
        public CheckInteropRequestMemo(ICheckInteropRequest request)
        {
            this.UmlautString = request.UmlautString;
            // Operands are kept as their ToString text, so the JSON holds strings rather than
            // number types.
            this.FirstOperand = request.FirstOperand.ToString();
            this.SecondOperand = request.SecondOperand.ToString();
            this.SystemDateTime = request.SystemDateTime;
        }

        [JsonProperty] 
        public string UmlautString { get; private set; }

        [JsonProperty]
        public string FirstOperand { get; private set; }

        [JsonProperty]
        public string SecondOperand { get; private set; }
        
        [JsonProperty]
        public DateTime SystemDateTime { get; private set; }

        [JsonConstructor]
        private CheckInteropRequestMemo() { }
    }
    [JsonObject(MemberSerialization.OptIn)]
    public class CheckInteropResponseMemo
    {
        public CheckInteropResponseMemo(ICheckInteropResponse response)
        {
            this.UmlautStringIsCorrect = response.UmlautStringIsCorrect;
            this.FirstOperandIsCorrect = response.FirstOperandIsCorrect;
            this.UmlautString = response.UmlautString;
            // Results are stored as text, the same way the request operands are.
            this.AdditionResult = response.AdditionResult.ToString();
            this.SubtractionResult = response.SubtractionResult.ToString();

            this.SystemDateTime = response.SystemDateTime;
        }

        [JsonProperty]
        public bool UmlautStringIsCorrect { get; private set; }

        [JsonProperty]
        public bool FirstOperandIsCorrect { get; private set; }

        [JsonProperty]
        public string UmlautString { get; private set; }

        [JsonProperty]
        public string AdditionResult { get; private set; }
        
        [JsonProperty]
        public string SubtractionResult { get; private set; }

        [JsonProperty]
        public DateTime SystemDateTime { get; private set; }

        [JsonConstructor]
        private CheckInteropResponseMemo() { }
    }
}
