/*
 * Copies an INotification into JSON: the quality level as its enum name, the description code as
 * an int, and the description text.
 */
using System;

using Quanotra.Swissdec.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Quanotra.Swissdec.Model.Memos
{
    /// <summary>
    /// Encapsulates the information for a Notification
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class NotificationMemo
    {
        [JsonConstructor]
        public NotificationMemo()
        {
        }

        public NotificationMemo(INotification notification)
        {
            this.QualityLevel = notification.QualityLevel;
            // Convert.ToInt32 turns the code into an int. A null code gives 0, and a value outside
            // the Int32 range raises OverflowException.
            this.DescriptionCode = Convert.ToInt32(notification.DescriptionCode);
            this.Description = notification.Description;
        }

        [JsonProperty(PropertyName = "QualityLevel")]
        [JsonConverter(typeof(StringEnumConverter))]
        public QualityLevel QualityLevel { get; private set; }

        [JsonProperty(PropertyName = "DescriptionCode")]
        public int DescriptionCode { get; private set; }

        [JsonProperty(PropertyName = "Description")]
        public string Description { get; private set; }
    }
}
