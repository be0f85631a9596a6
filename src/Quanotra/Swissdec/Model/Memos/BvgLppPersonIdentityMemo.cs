/*
 * Copies a ContributionsPerson's identity into a memo for JSON. Both numbers come from its social
 * insurance identification, and the civil status is wrapped in a CivilStatusMemo. Unlike
 * AhvAvsPersonIdentityMemo, Sex and DateOfBirth are non-nullable here. JSON without them therefore
 * deserializes to the enum's zero value and DateTime.MinValue.
 */
using Quanotra.Json;
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace Quanotra.Swissdec.Model.Memos
{
    [JsonObject (MemberSerialization.OptIn)]
    public class BvgLppPersonIdentityMemo
    {
        [JsonConstructor] // Needed for round-trip serialization.
        public BvgLppPersonIdentityMemo()
        {
        }

        public BvgLppPersonIdentityMemo(ContributionsPerson person)
        {
            // SocialInsuranceIdentification is read without a null check and must be present.
            var socialInsuranceIdentification = person.SocialInsuranceIdentification;
            this.AhvAvsNumber = socialInsuranceIdentification.AhvAvsNumber;
            this.SvAsNumber = socialInsuranceIdentification.SvAsNumber;
            this.LastName = person.LastName;
            this.FirstName = person.FirstName;
            this.Sex = person.Sex;
            this.CivilStatus = new CivilStatusMemo(person.CivilStatus);
            this.DateOfBirth = person.DateOfBirth;
        }

        /// <summary>
        /// Left out of the JSON when null, whatever the serializer settings are.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public string AhvAvsNumber { get; private set; }
        [JsonProperty]
        public string SvAsNumber { get; private set; }
        [JsonProperty]
        public string LastName { get; private set; }
        [JsonProperty]
        public string FirstName { get; private set; }
        [JsonProperty]
        [JsonConverter (typeof (StringEnumConverter))]
        public Sex Sex { get; private set; }
        [JsonProperty]
        public CivilStatusMemo CivilStatus { get; private set; }
        [JsonProperty]
        [JsonConverter (typeof (DateConverter))]
        public DateTime DateOfBirth { get; private set; }
    }
}
