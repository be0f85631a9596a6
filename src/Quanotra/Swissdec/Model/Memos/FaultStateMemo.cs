/*
 * Converts a FaultState into JSON. The fault code is written as its enum name, and the error,
 * warning and info notifications each become an array of NotificationMemo. A category with no
 * notifications leaves its array null rather than empty.
 */
using System.Linq;

using Alririo.Linq;
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Quanotra.Swissdec.Model.Memos
{
    /// <summary>
    /// Encapsulates the information form a FaultState
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class FaultStateMemo
    {
        [JsonConstructor]
        public FaultStateMemo()
        {
        }

        public FaultStateMemo(FaultState faultState)
        {
            this.Code = faultState.Code;

            var errorNotifications = faultState.Error;

            // Any is called on Error, Warning and Info directly, so all three must be non-null; a
            // null sequence makes Any throw ArgumentNullException.
            if (errorNotifications.Any())
            {
                this.Errors = errorNotifications
                            .Select(
                                notification => new NotificationMemo(notification)
                            )
                            .ToArray();
            }

            var warningNotifications = faultState.Warning;

            if (warningNotifications.Any())
            {
                this.Warnings = warningNotifications
                            .Select(notification => new NotificationMemo(notification))
                            .ToArray();
            }

            var infoNotifications = faultState.Info;
            
            if (infoNotifications.Any())
            {
                this.Infos = infoNotifications
                            .Select(notification => new NotificationMemo(notification))
                            .ToArray();
            }
        }

        [JsonProperty(PropertyName = "Code")]
        [JsonConverter(typeof(StringEnumConverter))]
        public FaultCode Code { get; private set; }

        /// <summary>
        /// Unlike the nullable members of the other memos, these arrays lack
        /// NullValueHandling.Ignore. An empty category is therefore written as null, not omitted.
        /// </summary>
        [JsonProperty(PropertyName = "Errors")]
        public NotificationMemo[] Errors { get; private set; }

        [JsonProperty(PropertyName = "Warnings")]
        public NotificationMemo[] Warnings { get; private set; }

        [JsonProperty(PropertyName = "Infos")]
        public NotificationMemo[] Infos { get; private set; }




    }
}
