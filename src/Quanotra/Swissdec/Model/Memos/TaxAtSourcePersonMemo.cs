/*
 * Converts a tax-at-source person from the data model into JSON memos. TaxAtSourcePersonMemo holds
 * the employee number, an identity memo, one salary memo per salary entry, and optional warnings
 * and infos. Each TaxAtSourceSalaryMemo in turn carries its corrections as CorrectionResultMemo
 * objects. Optional parts such as civil status, notifications and corrections are left null when
 * missing or empty, rather than written as empty values.
 */
using Alririo.Linq;
using Quanotra.Json;
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;
using System.Linq;

namespace Quanotra.Swissdec.Model.Memos
{


    /// <summary>
    /// Identity fields of a person, flattened from the person and its social insurance
    /// identification.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TaxAtSourcePersonIdentityMemo
    {


        [JsonConstructor]
        public TaxAtSourcePersonIdentityMemo()
        {

        }


        public TaxAtSourcePersonIdentityMemo(TaxAtSourcePerson person)
        {
            // The identification is read without a null check, so a person passed here must have
            // one.
            var socialInsuranceIdentification = person.SocialInsuranceIdentification;
            this.AhvAvsNumber = socialInsuranceIdentification.AhvAvsNumber;
            this.SvAsNumber = socialInsuranceIdentification.SvAsNumber;
            this.LastName = person.LastName;
            this.FirstName = person.FirstName;
            this.Sex = person.Sex;
            this.DateOfBirth = person.DateOfBirth;
            // Civil status is wrapped only when present.
            if (person.CivilStatus != null)
            {
                this.CivilStatus = new CivilStatusMemo(person.CivilStatus);
            }
        }


        /// <summary>
        /// Only AhvAvsNumber is left out of the JSON when null; SvAsNumber and the other members
        /// follow the serializer's null handling.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string AhvAvsNumber { get; private set; }


        [JsonProperty]
        public string SvAsNumber { get; private set; }


        [JsonProperty]
        public string LastName { get; private set; }


        [JsonProperty]
        public string FirstName { get; private set; }


        /// <summary>
        /// Sex is nullable and written by enum name, while DateOfBirth below is written through
        /// DateConverter.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public Sex? Sex { get; private set; }


        [JsonProperty]
        [JsonConverter(typeof(DateConverter))]
        public System.DateTime? DateOfBirth { get; private set; }


        [JsonProperty]
        public CivilStatusMemo CivilStatus { get; private set; }


    }

    
    [JsonObject(MemberSerialization.OptIn)]
    public class TaxAtSourcePersonMemo
    {


        [JsonConstructor]
        public TaxAtSourcePersonMemo()
        {

        }


        public TaxAtSourcePersonMemo(TaxAtSourcePerson person)
        {
            this.EmployeeNumber = person.EmployeeNumber;
            this.Identity = new TaxAtSourcePersonIdentityMemo(person);
            // Salaries are always set, even for an empty group, and each group element is cast to
            // TaxAtSourceSalary before it is wrapped.
            this.TaxAtSourceSalaries = person
                .TaxAtSourceSalaryGroup
                .Select(salary => new TaxAtSourceSalaryMemo(salary as TaxAtSourceSalary))
                .ToArraySlim();


            var warnings = person.Warning;
            // No warnings or no infos leaves the matching array null; for example, one warning and
            // no infos give a one-entry Warnings and a null Infos.
            if (warnings.Any())
            {
                this.Warnings = warnings.Select(notification => new NotificationMemo(notification)).ToArray();
            }

            var infos = person.Info;
            if (infos.Any())
            {
                this.Infos = infos.Select(notification => new NotificationMemo(notification)).ToArray();
            }
        }


        [JsonProperty]
        public string EmployeeNumber { get; private set; }


        [JsonProperty]
        public TaxAtSourcePersonIdentityMemo Identity { get; private set; }


        [JsonProperty]
        public TaxAtSourceSalaryMemo[] TaxAtSourceSalaries { get; private set; }


        [JsonProperty]
        public NotificationMemo[] Warnings { get; private set; }


        [JsonProperty]
        public NotificationMemo[] Infos { get; private set; }


    }


    /// <summary>
    /// One tax-at-source salary entry: its canton and municipality, the current month and its
    /// confirmation flag, plus any corrections.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TaxAtSourceSalaryMemo
    {

        [JsonConstructor]
        public TaxAtSourceSalaryMemo()
        {

        }


        public TaxAtSourceSalaryMemo(TaxAtSourceSalary salary)
        {
            this.TaxAtSourceCanton = salary.TaxAtSourceCanton;
            this.TaxAtSourceMunicipalityId = salary.TaxAtSourceMunicipalityId;
            // CurrentMonth is stored as its ToString() text rather than through a converter, so
            // its JSON form depends on that type's ToString.
            this.CurrentMonth = salary.CurrentMonth.ToString();
            this.CurrentConfirmed = salary.CurrentConfirmed;
            
            var corrections = salary.Correction.ToArraySlim();
            // With no corrections, Corrections stays null; each correction becomes one
            // CorrectionResultMemo that holds its reversal, its awaited company correction, or
            // both.
            if (corrections.Any())
            {
                this.Corrections = corrections.Select(correction => new CorrectionResultMemo(correction)).ToArray();
            }
            
        }


        /// <summary>
        /// The canton is written by enum name.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public Canton TaxAtSourceCanton { get; private set; }


        [JsonProperty]
        public int TaxAtSourceMunicipalityId { get; private set; }


        [JsonProperty]
        public string CurrentMonth { get; private set; }


        [JsonProperty]
        public bool CurrentConfirmed { get; private set; }


        [JsonProperty]
        public CorrectionResultMemo[] Corrections { get; private set; }

    }


    
}
