/*
 * Copies the correction data of a tax-at-source salary into JSON-serializable memo objects.
 * CorrectionResultMemo is the entry point and wraps whichever of a reversal or an awaited company
 * correction is present. ReversalMemo pairs an old and a new TaxAtSourceCorrectionMemo for one
 * month, and both kinds of correction use TaxAtSourceCategoryMemo for category codes. Every class
 * opts in to serialization, so only [JsonProperty] members are written. Each class has a
 * parameterless [JsonConstructor] for deserialization and a second constructor that copies from
 * the data model.
 */
using Alririo.Linq;
using Quanotra.Json;
using Quanotra.Swissdec.Data;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace Quanotra.Swissdec.Model.Memos
{
    /// <summary>
    /// Records that a correction is expected from the company, with its ValidAsOf month, the
    /// category involved and any attached comments.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class AwaitCorrectionFromCompanyMemo
    {


        /// <summary>
        /// The serializer creates the object through this constructor and then fills the private
        /// setters of the [JsonProperty] members.
        /// </summary>
        [JsonConstructor]
        public AwaitCorrectionFromCompanyMemo()
        {

        }


        public AwaitCorrectionFromCompanyMemo(AwaitCorrectionFromCompany correction)
        {
            this.ValidAsOf = correction.ValidAsOf;
            this.TaxAtSourceCategory = new TaxAtSourceCategoryMemo(correction.TaxAtSourceCategory);
            // With zero comments, Comments stays null rather than becoming an empty array; two
            // comments give two NotificationMemo entries in the same order.
            var comments = correction.Comment.ToArraySlim();
            if (comments.Any())
            {
                this.Comments = comments.Select(comment => new NotificationMemo(comment)).ToArray();
            }
        }


        /// <summary>
        /// Written through YearMonthConverter instead of the default date-time format.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(YearMonthConverter))]
        public DateTime ValidAsOf { get; private set; }


        [JsonProperty]
        public TaxAtSourceCategoryMemo TaxAtSourceCategory { get; private set; }


        [JsonProperty]
        public NotificationMemo[] Comments { get; private set; }


    }


    [JsonObject(MemberSerialization.OptIn)]
    public class CorrectionResultMemo
    {


        [JsonConstructor]
        public CorrectionResultMemo()
        {

        }


        /// <summary>
        /// Each part is wrapped only when present, so a result that carries only a reversal leaves
        /// AwaitCorrectionFromCompany null.
        /// </summary>
        public CorrectionResultMemo(CorrectionResult correction)
        {
            var reversalResult = correction.Reversal;
            if (reversalResult != null)
            {
                this.Reversal = new ReversalMemo(reversalResult);
            }

            var awaitCorrectionFromCompany = correction.AwaitCorrectionFromCompany;
            if (awaitCorrectionFromCompany != null)
            {
                this.AwaitCorrectionFromCompany = new AwaitCorrectionFromCompanyMemo(awaitCorrectionFromCompany);
            }
        }


        /// <summary>
        /// Ignore drops the key when there is no reversal; AwaitCorrectionFromCompany below has no
        /// such setting, so when it is null it follows the serializer's own null handling.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public ReversalMemo Reversal { get; private set; }


        [JsonProperty]
        public AwaitCorrectionFromCompanyMemo AwaitCorrectionFromCompany { get; private set; }


    }


    /// <summary>
    /// Describes a reversal for one month as a before/after pair of tax-at-source figures, plus
    /// optional comments.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ReversalMemo
    {


        [JsonConstructor]
        public ReversalMemo()
        {

        }


        public ReversalMemo(ReversalResult correction)
        {
            this.Month = correction.Month;
            this.Old = new TaxAtSourceCorrectionMemo(correction.Old);
            this.New = new TaxAtSourceCorrectionMemo(correction.New);
            // Same rule as for awaited corrections: no comments leaves Comments null.
            var comments = correction.Comment.ToArraySlim();
            if (comments.Any())
            {
                this.Comments = comments.Select(comment => new NotificationMemo(comment)).ToArray();
            }
        }


        [JsonProperty]
        [JsonConverter(typeof(YearMonthConverter))]
        public DateTime Month { get; private set; }


        [JsonProperty]
        public TaxAtSourceCorrectionMemo Old { get; private set; }


        [JsonProperty]
        public TaxAtSourceCorrectionMemo New { get; private set; }


        [JsonProperty]
        public NotificationMemo[] Comments { get; private set; }


    }


    /// <summary>
    /// Copies the three category strings as they are, with no validation or mapping.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TaxAtSourceCategoryMemo
	{


		[JsonConstructor]
		public TaxAtSourceCategoryMemo()
		{

        }


        public TaxAtSourceCategoryMemo(TaxAtSourceCategory category)
        {
            this.TaxAtSourceCode = category.TaxAtSourceCode;
            this.CategoryPredefined = category.CategoryPredefined;
            this.CategoryOpen = category.CategoryOpen;
        }


        /// <summary>
        /// Only TaxAtSourceCode is left out of the JSON when null; the two category strings follow
        /// the serializer's null handling.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string TaxAtSourceCode { get; private set; }


        [JsonProperty]
        public string CategoryPredefined { get; private set; }


        [JsonProperty]
        public string CategoryOpen { get; private set; }


    }


    /// <summary>
    /// Holds one side, old or new, of a reversal; any member can be absent, because both categories
    /// are wrapped only when present and the amounts are nullable decimals.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TaxAtSourceCorrectionMemo
    {


        [JsonConstructor]
        public TaxAtSourceCorrectionMemo()
        {

        }


        public TaxAtSourceCorrectionMemo(TaxAtSourceCorrectionBase correction)
        {
            var declarationCategory = correction.DeclarationCategory;
            if (declarationCategory != null)
            {
                this.DeclarationCategory = new DeclarationCategoryMemo(declarationCategory);
            }

            var taxAtSourceCategory = correction.TaxAtSourceCategory;
            if (taxAtSourceCategory != null)
            {
                this.TaxAtSourceCategory = new TaxAtSourceCategoryMemo(taxAtSourceCategory);
            }

            this.TaxableEarning = correction.TaxableEarning;
            this.AscertainedTaxableEarning = correction.AscertainedTaxableEarning;
            this.TaxAtSource = correction.TaxAtSource;
        }


        [JsonProperty]
        public DeclarationCategoryMemo DeclarationCategory { get; private set; }


        [JsonProperty]
        public TaxAtSourceCategoryMemo TaxAtSourceCategory { get; private set; }


        [JsonProperty]
        public decimal? TaxableEarning { get; private set; }


        [JsonProperty]
        public decimal? AscertainedTaxableEarning { get; private set; }


        [JsonProperty]
        public decimal? TaxAtSource { get; private set; }


    }




}
