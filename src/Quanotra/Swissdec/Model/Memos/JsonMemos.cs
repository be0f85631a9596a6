/*
 * Turns case status and declaration category data into memo objects that Json.NET can write and
 * read back. Each memo class serializes only members marked [JsonProperty]. Each has a
 * parameterless [JsonConstructor] for reading JSON and a second constructor that copies values
 * from the domain objects. CaseMemo nests a DeclarationMemo or an ExceptionMemo.
 * DeclarationCategoryMemo nests entry, mutation and withdrawal memos. Enums are written as their
 * names and dates go through DateConverter. CaseMemo.Save writes the indented JSON of a case to a
 * store location.
 */
using Quanotra.Json;
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Storage;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.IO;
using System.Linq;
using Alririo.Linq;
using Newtonsoft.Json.Linq;

namespace Quanotra.Swissdec.Model.Memos
{
    using Status;

    /// <summary>
    /// With MemberSerialization.OptIn, any property added without [JsonProperty] is left out of the
    /// JSON and is not restored when the JSON is read.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class CaseMemo
    {
        /// <summary>
        /// Json.NET builds the object through this constructor and then fills the private setters
        /// of the [JsonProperty] members.
        /// </summary>
        [JsonConstructor]
        public CaseMemo()
        { }
        /// <summary>
        /// Copies the case identity from CaseId, then the store case details, then a fault or a
        /// declaration from the first receiver status.
        /// </summary>
        public CaseMemo(CaseStatus status)
        {
            var caseId = status.CaseId;
            this.CurrentDrawer = caseId.DrawerId.Kind;
            this.Guid = caseId.Guid;
            this.RelativePath = (string)caseId.RelativePath;
            this.Configuration = caseId.Configuration;

            var storeCase = status.StoreCase;
            ICaseManifest caseManifest = null;
            // When there is no store case, StowingDrawer and State keep their enum defaults and
            // CreationDate stays default(DateTimeOffset).
            if (storeCase != null)
            {
                caseManifest = storeCase.Manifest;
                this.StowingDrawer = storeCase.StowingDrawerKind();
                this.State = caseManifest.CaseStateKind();
                this.CreationDate = caseManifest.CreationDate();
            }
            // Only the first receiver status in the enumerable status is looked at, so the memo
            // never holds more than one declaration or receiver fault.
            var receiverStatus = status.FirstOrDefault();
            if (receiverStatus != null)
            {
                var receiver = receiverStatus.Receiver;
                // An unknown receiver records the fault from its manifest. A known receiver
                // instead gets a DeclarationMemo built from the whole status, not only from this
                // receiver.
                if (receiver.IsUnknown)
                {
                    this.Fault = receiver.Manifest.Data.Fault;
                }
                else
                {
                    this.Declaration = new DeclarationMemo(status);
                }
            }
            // The case fault is the fallback when no receiver supplied a fault or declaration;
            // without a store case there is no manifest, so the fault stays null.
            if (this.Fault == null && this.Declaration == null)
            {
                this.Fault = caseManifest?.Data.Fault;
            }
        }

        [JsonProperty]
        public Guid Guid { get; private set; }

        [JsonProperty]
        [JsonConverter(typeof(StringEnumConverter))]
        public DrawerKind CurrentDrawer { get; private set; }

        [JsonProperty]
        [JsonConverter(typeof(StringEnumConverter))]
        public DrawerKind StowingDrawer { get; private set; }

        [JsonProperty]
        public string RelativePath { get; private set; }

        [JsonProperty]
        public DateTimeOffset CreationDate { get; private set; }

        [JsonProperty]
        [JsonConverter(typeof(StringEnumConverter))]
        public Configuration Configuration { get; private set; }

        [JsonProperty]
        [JsonConverter(typeof(StringEnumConverter))]
        public CaseStateKind State { get; private set; }

        [JsonProperty]
        public DeclarationMemo Declaration { get; private set; }

        [JsonProperty]
        public ExceptionMemo Fault { get; private set; }

        /// <summary>
        /// Serializes this memo as indented JSON and writes it to the full path of the location.
        /// </summary>
        public void Save(IStoreLeafLocation location)
        {
            var json = JsonConvert.SerializeObject(this, Formatting.Indented);
            location.Parent.EnsureExists(); //It should be anyway, because it must exist as the location is available.
            // File.WriteAllText replaces any existing file, so saving again overwrites the earlier
            // memo at this location.
            File.WriteAllText(location.FullName, json);
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class CategoryTotalMemo
    {
        [JsonConstructor]
        public CategoryTotalMemo()
        { }

        /// <summary>
        /// Copies the category code and the female and male totals of one category.
        /// </summary>
        public CategoryTotalMemo(GenericCategoryTotal total)
        {
            this.CategoryCode = total.CategoryCode;
            this.FemaleTotal = total.FemaleTotal;
            this.MaleTotal = total.MaleTotal;

        }

        [JsonProperty]
        public string CategoryCode { get; private set; }

        [JsonProperty]
        public decimal FemaleTotal { get; private set; }

        [JsonProperty]
        public decimal MaleTotal { get; private set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class CivilStatusMemo
    {
        /// <summary>
        /// The blank line does not matter; the attribute still applies to the constructor below it.
        /// </summary>
        [JsonConstructor]

        public CivilStatusMemo()
        { }

        public CivilStatusMemo(ICivilStatusAndDate status)
        {
            this.Status = status.Status;
            this.ValidAsOf = status.ValidAsOf;
        }

        [JsonProperty]
        [JsonConverter(typeof(StringEnumConverter))]
        public CivilStatus Status { get; private set; }

        /// <summary>
        /// Stays null when the source status has no date. DateConverter handles the nullable value
        /// when reading and writing.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(DateConverter))]
        public DateTime? ValidAsOf { get; private set; }

    }

    [JsonObject(MemberSerialization.OptIn)]
    public class DeclarationCategoryEntryMemo
    {
        [JsonConstructor]
        public DeclarationCategoryEntryMemo()
        { }

        /// <summary>
        /// Reason is only assigned when the entry has one, so an entry without a reason keeps a
        /// null Reason.
        /// </summary>
        public DeclarationCategoryEntryMemo(DeclarationCategoryDetailEntry entry)
        {
            this.ValidAsOf = entry.ValidAsOf;
            var reason = entry.Reason;
            if (reason.HasValue)
            {
                this.Reason = reason;
            }
        }

        [JsonProperty]
        [JsonConverter(typeof(DateConverter))]
        public DateTime ValidAsOf { get; private set; }

        [JsonProperty]
        [JsonConverter(typeof(StringEnumConverter))]
        public DeclarationCategoryReasonEntry? Reason { get; private set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class DeclarationCategoryMemo
    {
        [JsonConstructor]
        public DeclarationCategoryMemo()
        { }

        /// <summary>
        /// Each section is filled only when the category has it. A missing entry or withdrawal, or
        /// an empty mutation sequence, leaves that property null, and null is what the JSON holds
        /// for it.
        /// </summary>
        public DeclarationCategoryMemo(DeclarationCategory category)
        {
            var entry = category.Entry;
            if (entry != null)
            {
                this.Entry = new DeclarationCategoryEntryMemo(entry);
            }
            // The mutations are read once into a local array, which is then tested with Any and
            // projected with Select.
            var mutations = category.Mutation.ToArraySlim();
            if (mutations.Any())
            {
                // Each mutation becomes its own memo, keeping the order of the source sequence.
                this.Mutations = mutations.Select(
                    mutation => new DeclarationCategoryMutationMemo(mutation))
                .ToArray();
            }
            var withdrawal = category.Withdrawal;
            if (withdrawal != null)
            {
                this.Withdrawal = new DeclarationCategoryWithdrawalMemo(withdrawal);
            }
        }

        [JsonProperty]
        public DeclarationCategoryEntryMemo Entry { get; private set; }

        [JsonProperty]
        public DeclarationCategoryMutationMemo[] Mutations { get; private set; }

        [JsonProperty]
        public DeclarationCategoryWithdrawalMemo Withdrawal { get; private set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class DeclarationCategoryMutationMemo
    {
        [JsonConstructor]
        public DeclarationCategoryMutationMemo()
        { }

        /// <summary>
        /// Same pattern as the entry memo: a mutation with no reason leaves Reason null.
        /// </summary>
        public DeclarationCategoryMutationMemo(DeclarationCategoryDetailMutation entry)
        {
            this.ValidAsOf = entry.ValidAsOf;
            var reason = entry.Reason;
            if (reason.HasValue)
            {
                this.Reason = reason;
            }
        }

        [JsonProperty]
        [JsonConverter(typeof(DateConverter))]
        public DateTime ValidAsOf { get; private set; }

        [JsonProperty]
        [JsonConverter(typeof(StringEnumConverter))]
        public DeclarationCategoryReasonMutation? Reason { get; private set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class DeclarationCategoryWithdrawalMemo
    {
        [JsonConstructor]
        public DeclarationCategoryWithdrawalMemo()
        { }

        /// <summary>
        /// Same pattern again: ValidAsOf is always copied and Reason is only set when the
        /// withdrawal has a reason.
        /// </summary>
        public DeclarationCategoryWithdrawalMemo(DeclarationCategoryDetailWithdrawal entry)
        {
            this.ValidAsOf = entry.ValidAsOf;
            var reason = entry.Reason;
            if (reason.HasValue)
            {
                this.Reason = reason;
            }
        }

        [JsonProperty]
        [JsonConverter(typeof(DateConverter))]
        public DateTime ValidAsOf { get; private set; }

        [JsonProperty]
        [JsonConverter(typeof(StringEnumConverter))]
        public DeclarationCategoryReasonWithdrawal? Reason { get; private set; }
    }
}
