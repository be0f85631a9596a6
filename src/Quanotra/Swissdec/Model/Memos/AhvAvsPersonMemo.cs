/*
 * Builds a per-person snapshot for JSON. It copies the process state and employee number and wraps
 * nested parts in their own memo types: the identity always, and the declaration category and
 * proof of insurance only when they are present. Warning and info notifications become
 * NotificationMemo arrays only when there are some. AhvAvsPersonsMixins.ToOrderedMemos calls this
 * constructor for each person and then sorts the results by the Identity names.
 */
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Linq;

namespace Quanotra.Swissdec.Model.Memos
{
    [JsonObject (MemberSerialization.OptIn)]
    public class AhvAvsPersonMemo
    {
        [JsonConstructor] // Needed for round-trip serialization.
        public AhvAvsPersonMemo()
        {
        }

        public AhvAvsPersonMemo(Data.AhvAvsPerson person)
        {
            this.Process = person.Process;
            this.EmployeeNumber = person.EmployeeNumber;
            this.Identity = new AhvAvsPersonIdentityMemo(person);
            var declarationCategory = person.DeclarationCategory;
            // A missing optional part leaves its property null. DeclarationCategory is then left
            // out of the JSON, while ProofOfInsurance follows the serializer's null handling.
            if (declarationCategory != null)
            {
                this.DeclarationCategory = new DeclarationCategoryMemo(declarationCategory);
            }
            var proofOfInsurance = person.ProofOfInsurance;
            if (proofOfInsurance != null)
            {
                this.ProofOfInsurance = new ProofOfInsuranceMemo(proofOfInsurance);
            }

            // Warning is read through the INotifications interface. With no entries, Warnings
            // stays null instead of becoming an empty array. For example, zero warnings and two
            // infos give Warnings null and Infos of length two.
            INotifications warnings = person.Warning;
            if (warnings.Any ())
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

        /// <summary>
        /// Written as the enum member name.
        /// </summary>
        [JsonProperty]
        [JsonConverter (typeof(StringEnumConverter))]
        public Data.AhvAvsProcessState Process { get; private set; }
        [JsonProperty]
        public string EmployeeNumber { get; private set; }
        /// <summary>
        /// The converting constructor always sets this. The sort in ToOrderedMemos reads its
        /// LastName and FirstName.
        /// </summary>
        [JsonProperty]
        public AhvAvsPersonIdentityMemo Identity { get; private set; }
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public DeclarationCategoryMemo DeclarationCategory { get; private set; }
        [JsonProperty]
        public ProofOfInsuranceMemo ProofOfInsurance { get; private set; }
        [JsonProperty]
        public NotificationMemo[] Warnings { get; private set; }
        [JsonProperty]
        public NotificationMemo[] Infos { get; private set; }
    }
}
