/*
 * Holds the From and Until dates of a TimePeriod for JSON. Both dates are written through
 * DateConverter.
 */
using System;

using Quanotra.Json;
using Quanotra.Swissdec.Data;

using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Memos
{
    /// <summary>
    /// Encapsulates the a time period
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TimePeriodMemo
    {
        [JsonConstructor]
        public TimePeriodMemo()
        {
        }

        public TimePeriodMemo(TimePeriod period)
        {
            // Both dates are copied as given; nothing checks that From comes before Until.
            this.From = period.From;
            this.Until = period.Until;
        }

        [JsonProperty(PropertyName = "From")]
        [JsonConverter(typeof(DateConverter))]
        public DateTime From { get; private set; }

        [JsonProperty(PropertyName = "Until")]
        [JsonConverter(typeof(DateConverter))]
        public DateTime Until { get; private set; }
    }
}
