/*
 * Captures an exception and its chain of inner exceptions as a JSON-serializable record. Only
 * members marked JsonProperty are serialized and null ones are left out, so a plain memo holds
 * just Type and perhaps Message. ToString renders each level as Type: Message and joins the levels
 * with arrows.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Quanotra.Swissdec.Storage
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ExceptionMemo
    {
        /// <summary>
        /// Json.NET uses this constructor when reading a memo back and then fills the private
        /// setters from the JSON properties.
        /// </summary>
        [JsonConstructor]
        public ExceptionMemo()
        {
            
        }

        public ExceptionMemo(Exception e, bool detailed)
        {
            Type = e.GetType().Name;

            // A null, empty or whitespace-only message is not stored, so Message stays null and is
            // omitted from JSON.
            if (!string.IsNullOrWhiteSpace(e.Message))
            {
                Message = e.Message;
            }

            // Stack trace, help link and source are kept only in detailed mode, and the same flag
            // is passed down to every inner level.
            if (detailed)
            {
                StackTrace = e.StackTrace;
                HelpLink = e.HelpLink;
                Source = e.Source;
            }

            // Only the single InnerException is followed, so for an AggregateException just its
            // first inner exception is recorded.
            var inner = e.InnerException;
            if (inner != null)
            {
                InnerException = new ExceptionMemo(inner, detailed);
            }
        }

        [JsonProperty]
        public string Type { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Message { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string StackTrace { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string HelpLink { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Source { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public ExceptionMemo InnerException { get; private set; }

        public override string ToString()
        {
            // E.g. an InvalidOperationException with message Bad wrapping an exception of type X
            // with a blank message prints InvalidOperationException: Bad -> X.
            return string.Join(" -> ", ToStringAtoms);
        }

        private string Header => string.Join(": ", HeaderAtoms);

        private IEnumerable<string> HeaderAtoms
        {
            get
            {
                yield return Type;

                if (!string.IsNullOrWhiteSpace(Message))
                {
                    yield return Message;
                }
            }
        }

        private IEnumerable<string> ToStringAtoms
        {
            get
            {
                yield return Header;

                if (InnerException != null)
                {
                    yield return InnerException.ToString();
                }
            }
        }
    }
}
