/*
 * Builds a person memo from a ContributionsPerson. It holds an identity memo and one memo per
 * contribution, and it converts warning and info notifications only when there are some.
 * ContributionsPersonsMixins.ToOrderedMemos creates these and sorts them by the Identity names.
 */
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;
using System.Linq;

namespace Quanotra.Swissdec.Model.Memos
{
    [JsonObject (MemberSerialization.OptIn)]
    public class BvgLppPersonMemo
    {
        [JsonConstructor] // Needed for round-trip serialization.
        public BvgLppPersonMemo()
        {
        }

        public BvgLppPersonMemo(ContributionsPerson person)
        {
            this.Identity = new BvgLppPersonIdentityMemo(person);
            // Contributions is always an array, empty when the person has none, but the source
            // list must not be null.
            this.Contributions = person.Contributions
                .Select(contribution => new BvgLppContributionMemo(contribution))
                .ToArray();

            // With no entries, Warnings stays null rather than becoming an empty array. Infos
            // below works the same way.
            INotifications warnings = person.Warning;
            if (warnings.Any())
            {
                this.Warnings = warnings
                    .Select(notification => new NotificationMemo(notification))
                    .ToArray();
            }

            var infos = person.Info;
            if (infos.Any())
            {
                this.Infos = infos
                    .Select(notification => new NotificationMemo(notification))
                    .ToArray();
            }
        }

        [JsonProperty]
        public BvgLppPersonIdentityMemo Identity { get; private set; }
        [JsonProperty]
        public BvgLppContributionMemo[] Contributions { get; private set; }
        [JsonProperty]
        public NotificationMemo[] Warnings { get; private set; }
        [JsonProperty]
        public NotificationMemo[] Infos { get; private set; }
    }
}
