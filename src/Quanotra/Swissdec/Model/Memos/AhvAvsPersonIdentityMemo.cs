/*
 * Copies a person's identity into a snapshot for JSON, including the two numbers held under its
 * social insurance identification. The public constructor copies each value once. The private
 * setters stop callers from changing the copy, but Newtonsoft.Json can still fill them during
 * deserialization because each one carries JsonProperty.
 */
using Quanotra.Json;
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace Quanotra.Swissdec.Model.Memos
{
    [JsonObject (MemberSerialization.OptIn)]
    public class AhvAvsPersonIdentityMemo
    {
        [JsonConstructor] // Needed for round-trip serialization.
        public AhvAvsPersonIdentityMemo()
        {
        }

        public AhvAvsPersonIdentityMemo(AhvAvsPerson person)
        {
            // SocialInsuranceIdentification is read without a null check, so the source person
            // must have one.
            var socialInsuranceIdentification = person.SocialInsuranceIdentification;
            this.AhvAvsNumber = socialInsuranceIdentification.AhvAvsNumber;
            this.SvAsNumber = socialInsuranceIdentification.SvAsNumber;
            this.LastName = person.LastName;
            this.FirstName = person.FirstName;
            this.Sex = person.Sex;
            this.Nationality = person.Nationality;
            this.DateOfBirth = person.DateOfBirth;
        }

        /// <summary>
        /// Only this property is dropped from the JSON when null, whatever the serializer settings
        /// are. The other properties follow the serializer's own null handling.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public string AhvAvsNumber { get; private set; }
        [JsonProperty]
        public string SvAsNumber { get; private set; }
        [JsonProperty]
        public string LastName { get; private set; }
        [JsonProperty]
        public string FirstName { get; private set; }
        /// <summary>
        /// The value is nullable and is written as the enum member name, not its number.
        /// </summary>
        [JsonProperty]
        [JsonConverter (typeof (StringEnumConverter))]
        public Sex? Sex { get; private set; }
        [JsonProperty]
        public string Nationality { get; private set; }
        /// <summary>
        /// The date goes through DateConverter from Quanotra.Json, and null is allowed.
        /// </summary>
        [JsonProperty]
        [JsonConverter (typeof (DateConverter))]
        public DateTime? DateOfBirth { get; private set; }
    }
}
