/*
 * Flattens the data of a get-result reply into JSON memo types: AhvAvs success results with
 * per-person entries, totals and a summary, and BvgLpp contribution and person-identity data. Each
 * type copies fields from its data object in its constructor and has a parameterless constructor
 * for deserialization. Optional parts are left null and, through NullValueHandling.Ignore, dropped
 * from the output. Enums are written as names via StringEnumConverter, and dates go through
 * DateConverter. AhvAvsSuccessMemo is made through its Create factory, which builds the staff list
 * with ToOrderedMemos.
 */
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Model.Memos;
using Quanotra.Swissdec.Storage;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace Quanotra.Swissdec.Model.Status
{
    /// <summary>
    /// Identity part of an AhvAvs person. SocialInsuranceIdentification is dereferenced without a
    /// null check, so the person must carry one; either number may be null and is then omitted.
    /// </summary>
    [JsonObject (MemberSerialization.OptIn)]
    public class AhvAvsPersonIdentityMemo
    {
        [JsonConstructor]
        public AhvAvsPersonIdentityMemo()
        {
        }

        public AhvAvsPersonIdentityMemo(AhvAvsPerson person)
        {
            var identifier = person.SocialInsuranceIdentification;
            this.AhvAvsNumber = identifier.AhvAvsNumber;
            this.SvAsNumber = identifier.SvAsNumber;
            this.LastName = person.LastName;
            this.FirstName = person.FirstName;
            this.Sex = person.Sex;
            this.Nationality = person.Nationality;
            this.DateOfBirth = person.DateOfBirth;
        }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public string AhvAvsNumber { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public string SvAsNumber { get; private set; }

        [JsonProperty]
        public string LastName { get; private set; }

        [JsonProperty]
        public string FirstName { get; private set; }

        /// <summary>
        /// Nullable and omitted when absent; the BvgLpp identity below uses a non-nullable Sex that
        /// is always written.
        /// </summary>
        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter (typeof (Newtonsoft.Json.Converters.StringEnumConverter))]
        public Sex? Sex { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public string Nationality { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(Quanotra.Json.DateConverter))]
        public DateTime? DateOfBirth { get; private set; }
    }

    /// <summary>
    /// One staff entry: process state, employee number and identity, plus an optional category,
    /// proof of insurance and notifications.
    /// </summary>
    [JsonObject (MemberSerialization.OptIn)]
    public class AhvAvsPersonMemo
    {
        [JsonConstructor]
        public AhvAvsPersonMemo()
        {
        }

        public AhvAvsPersonMemo(AhvAvsPerson person)
        {
            // Process is non-nullable, so it is always written, by name.
            this.Process = person.Process;
            this.EmployeeNumber = person.EmployeeNumber;
            this.Identity = new AhvAvsPersonIdentityMemo (person);
            var declarationCategory = person.DeclarationCategory;
            // Optional children are wrapped only when present, so their keys are missing from the
            // JSON rather than holding empty objects.
            if (declarationCategory != null)
            {
                this.DeclarationCategory = new DeclarationCategoryMemo(declarationCategory);
            }
            var proofOfInsurance = person.ProofOfInsurance;
            if (proofOfInsurance != null)
            {
                this.ProofOfInsurance = new ProofOfInsuranceMemo(proofOfInsurance);
            }
            var warnings = person.Warning;
            // Notification arrays are built only for non-empty lists; an empty list leaves null,
            // so no empty array is ever written.
            if (warnings.Any ())
            {
                this.Warnings = warnings.Select (notification => new NotificationMemo(notification)).ToArray ();
            }
            var infos = person.Info;
            if (infos.Any ())
            {
                this.Infos = infos.Select (notification => new NotificationMemo(notification)).ToArray ();
            }
        }

        [JsonProperty]
        [JsonConverter (typeof (Newtonsoft.Json.Converters.StringEnumConverter))]
        public AhvAvsProcessState Process { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public string EmployeeNumber { get; private set; }

        [JsonProperty]
        public AhvAvsPersonIdentityMemo Identity { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public DeclarationCategoryMemo DeclarationCategory { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public ProofOfInsuranceMemo ProofOfInsurance { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public NotificationMemo[] Warnings { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public NotificationMemo[] Infos { get; private set; }
    }

    /// <summary>
    /// Success part of an AhvAvs get-result reply, derived from ReceiverGetResultSuccessMemo.
    /// </summary>
    [JsonObject (MemberSerialization.OptIn)]
    public class AhvAvsSuccessMemo : ReceiverGetResultSuccessMemo
    {
        /// <summary>
        /// Returns null when the reply has neither a quittance without completion nor a result, so
        /// callers get no memo instead of an empty one. Example: a quittance with a null result
        /// gives a memo with only QuittanceWithoutCompletion; the other three properties stay null
        /// and are omitted.
        /// </summary>
        public static AhvAvsSuccessMemo Create(AhvAvsSuccess success)
        {
            var quittance = success.QuittanceWithoutCompletion;
            var result = success.Result;
            return quittance == null && result == null ? null : new AhvAvsSuccessMemo(quittance, result);
        }

        [JsonConstructor]
        public AhvAvsSuccessMemo()
        {
        }

        /// <summary>
        /// Private, so code outside builds instances only through Create or the serializer. Each
        /// argument may be null independently of the other.
        /// </summary>
        private AhvAvsSuccessMemo(AhvAvsTotalsConsumer quittanceWithoutCompletion, AhvAvsSuccess.ResultType result)
        {
            if (quittanceWithoutCompletion != null)
            {
                this.QuittanceWithoutCompletion = new AhvAvsTotalsMemo(quittanceWithoutCompletion);
            }
            if (result != null)
            {
                // Staff and Summary are set together, and only when a result exists.
                this.ChangesConsideredUpTo = result.ChangesConsideredUpTo;
                // Staff memos come back sorted by last and then first name; see ToOrderedMemos.
                this.Staff = result.Staff.ToOrderedMemos ();
                this.Summary = new AhvAvsSummaryMemo(result.Summary);
            }
        }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public AhvAvsTotalsMemo QuittanceWithoutCompletion { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter (typeof (Quanotra.Json.DateConverter))]
        public DateTime? ChangesConsideredUpTo { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public AhvAvsPersonMemo[] Staff { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public AhvAvsSummaryMemo Summary { get; private set; }
    }

    /// <summary>
    /// A top-level class with no access modifier, so it is internal to its assembly.
    /// </summary>
    static class AhvAvsPersonsMixins
    {
        /// <summary>
        /// Builds a memo per person, then sorts by Identity.LastName and then Identity.FirstName
        /// with the default string comparer, which is culture-sensitive. OrderBy is stable, so
        /// people with equal names keep their input order. Example: (Z, b), (A, c), (Z, a) become
        /// (A, c), (Z, a), (Z, b).
        /// </summary>
        public static AhvAvsPersonMemo[] ToOrderedMemos(this AhvAvsPersons persons)
        {
            return persons
                .Select (person => new AhvAvsPersonMemo (person))
                .OrderBy (personMemo => personMemo.Identity.LastName)
                .ThenBy (personMemo => personMemo.Identity.FirstName)
                .ToArray ();
        }
    }

    /// <summary>
    /// Keeps only the number of person tags from the summary.
    /// </summary>
    [JsonObject (MemberSerialization.OptIn)]
    public class AhvAvsSummaryMemo
    {
        [JsonConstructor]
        public AhvAvsSummaryMemo()
        {
        }

        public AhvAvsSummaryMemo(AhvAvsSummary summary)
        {
            this.NumberOfPersonTags = summary.NumberOfPersonTags;
        }

        [JsonProperty]
        public int NumberOfPersonTags { get; private set; }
    }

    /// <summary>
    /// Copies the AhvAvs totals. The five non-nullable amounts are always written, zero included,
    /// while TotalFlgLfaIncomes is omitted when null.
    /// </summary>
    [JsonObject (MemberSerialization.OptIn)]
    public class AhvAvsTotalsMemo
    {
        [JsonConstructor]
        public AhvAvsTotalsMemo()
        {
        }

        public AhvAvsTotalsMemo(AhvAvsTotalsConsumer totals)
        {
            this.TotalAhvAvsIncomes = totals.TotalAhvAvsIncomes;
            this.TotalAhvAvsOpen = totals.TotalAhvAvsOpen;
            this.TotalAlvAcIncomes = totals.TotalAlvAcIncomes;
            this.TotalAlvzAcsIncomes = totals.TotalAlvzAcsIncomes;
            this.TotalAlvAcOpen = totals.TotalAlvAcOpen;
            this.TotalFlgLfaIncomes = totals.TotalFlgLfaIncomes;
        }

        [JsonProperty]
        public decimal TotalAhvAvsIncomes { get; private set; }

        [JsonProperty]
        public decimal TotalAhvAvsOpen { get; private set; }

        [JsonProperty]
        public decimal TotalAlvAcIncomes { get; private set; }

        [JsonProperty]
        public decimal TotalAlvzAcsIncomes { get; private set; }

        [JsonProperty]
        public decimal TotalAlvAcOpen { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public decimal? TotalFlgLfaIncomes { get; private set; }
    }

    /// <summary>
    /// Plain code and description pair; both keys are written even when their values are null.
    /// </summary>
    [JsonObject (MemberSerialization.OptIn)]
    public class BvgLppCodeDescriptionMemo
    {
        [JsonConstructor]
        public BvgLppCodeDescriptionMemo()
        {
        }

        public BvgLppCodeDescriptionMemo(BvgLppCodeDescription codeDescription)
        {
            this.Code = codeDescription.Code;
            this.Description = codeDescription.Description;
        }

        [JsonProperty]
        public string Code { get; private set; }

        [JsonProperty]
        public string Description { get; private set; }
    }

    /// <summary>
    /// Copies a BvgLpp code diff. Value is always written; each of the four From fields is written
    /// only when set.
    /// </summary>
    [JsonObject (MemberSerialization.OptIn)]
    public class BvgLppContributionCodeMemo
    {
        [JsonConstructor]
        public BvgLppContributionCodeMemo()
        {
        }

        public BvgLppContributionCodeMemo(BvgLppAssuranceCategoryCodeDiff code)
        {
            this.Value = code.Value;
            this.MappingFrom = code.MappingFrom;
            this.ManualMutationRequiredFrom = code.ManualMutationRequiredFrom;
            this.AutomaticMutationPossibleFrom = code.AutomaticMutationPossibleFrom;
            this.AutomaticMutationProcessedFrom = code.AutomaticMutationProcessedFrom;
        }

        [JsonProperty]
        public string Value { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public string MappingFrom { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public string ManualMutationRequiredFrom { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public string AutomaticMutationPossibleFrom { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public string AutomaticMutationProcessedFrom { get; private set; }
    }

    /// <summary>
    /// One BvgLpp contribution; its code is wrapped only when present.
    /// </summary>
    [JsonObject (MemberSerialization.OptIn)]
    public class BvgLppContributionMemo
    {
        [JsonConstructor]
        public BvgLppContributionMemo()
        {
        }

        public BvgLppContributionMemo(BvgLppContribution contribution)
        {
            var code = contribution.BvgLppCode;
            if (code != null)
            {
                this.Code = new BvgLppContributionCodeMemo (code);
            }
            // Copied even when null; as a nullable enum it is then left out of the JSON.
            this.Kind = contribution.Kind;
            var valid = contribution.Valid;
            // The validity date and the three contribution amounts all come from Valid; without it
            // all four stay null and are omitted.
            if (valid != null)
            {
                this.ValidAsOf = valid.ValidAsOf;
                this.EmployeeContribution = valid.EmployeeContribution;
                this.EmployerContribution = valid.EmployerContribution;
                this.ThirdPartyContribution = valid.ThirdPartyContribution;
            }
        }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public BvgLppContributionCodeMemo Code { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof (Newtonsoft.Json.Converters.StringEnumConverter))]
        public BvgLppContributionKind? Kind { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof (Quanotra.Json.DateConverter))]
        public DateTime? ValidAsOf { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public decimal? EmployeeContribution { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public decimal? EmployerContribution { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public decimal? ThirdPartyContribution { get; private set; }
    }

    /// <summary>
    /// Identity of a BvgLpp contributions person. SocialInsuranceIdentification is dereferenced
    /// directly, so it must be present. Unlike the AhvAvs identity, Sex and DateOfBirth are
    /// non-nullable here, so they are always written. The civil status is always wrapped in a
    /// CivilStatusMemo.
    /// </summary>
    [JsonObject (MemberSerialization.OptIn)]
    public class BvgLppPersonIdentityMemo
    {
        [JsonConstructor]
        public BvgLppPersonIdentityMemo()
        {
        }

        public BvgLppPersonIdentityMemo(ContributionsPerson person)
        {
            var identifier = person.SocialInsuranceIdentification;
            this.AhvAvsNumber = identifier.AhvAvsNumber;
            this.SvAsNumber = identifier.SvAsNumber;
            this.LastName = person.LastName;
            this.FirstName = person.FirstName;
            this.Sex = person.Sex;
            this.CivilStatus = new CivilStatusMemo (person.CivilStatus);
            this.DateOfBirth = person.DateOfBirth;
        }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public string AhvAvsNumber { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public string SvAsNumber { get; private set; }

        [JsonProperty]
        public string LastName { get; private set; }

        [JsonProperty]
        public string FirstName { get; private set; }

        [JsonProperty]
        [JsonConverter (typeof (Newtonsoft.Json.Converters.StringEnumConverter))]
        public Sex Sex { get; private set; }

        [JsonProperty]
        public CivilStatusMemo CivilStatus { get; private set; }

        /// <summary>
        /// DateConverter formats a non-nullable date here, so this key is always present.
        /// </summary>
        [JsonProperty]
        [JsonConverter (typeof(Quanotra.Json.DateConverter))]
        public DateTime DateOfBirth { get; private set; }
    }
}
