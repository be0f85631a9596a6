/*
 * Builds a JSON snapshot of a store's status and writes it to, or reads it from, a file at a store
 * leaf location. A StoreStatus gives a Full memo with a memo for each case. A StoreStatusChanges
 * gives a Delta memo with comma-joined added, removed and updated case guids plus case memos. Both
 * Create overloads return null when StoreId is null. Empty lists and empty joins leave their
 * properties null instead of writing empty values.
 */
namespace Quanotra.Swissdec.Model.Memos
{
    using Alririo.Linq;
    using Quanotra.Swissdec.Model.Status;
    using Quanotra.Swissdec.Storage;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using System;
    using System.Linq;

    [JsonObject(MemberSerialization.OptIn)]
    public class StoreMemo
    {
        public static StoreMemo Create(StoreStatus status)
        {
            if (status.StoreId != null)
            {
                return new StoreMemo(status);
            }
            return null;
        }

        public static StoreMemo Create(StoreStatusChanges statusChanges)
        {
            if (statusChanges.StoreId != null)
            {
                return new StoreMemo(statusChanges);
            }
            return null;
        }

        /// <summary>
        /// A missing file returns null rather than throwing. Otherwise the whole file is read and
        /// deserialized through the private JsonConstructor.
        /// </summary>
        public static StoreMemo Load(IStoreLeafLocation location)
        {
            if (!location.Exists)
            {
                return null;
            }
            return JsonConvert.DeserializeObject<StoreMemo>(System.IO.File.ReadAllText(location.FullName));
        }

        [JsonProperty]
        public string Location
        {
            get;
            private set;
        }

        [JsonProperty]
        [JsonConverter (typeof(StringEnumConverter))]
        public StatusKind Kind
        {
            get;
            private set;
        }

        [JsonProperty]
        public string AddedCaseGuids
        {
            get;
            private set;
        }

        [JsonProperty]
        public string UpdatedCaseCuids
        {
            get;
            private set;
        }

        [JsonProperty]
        public string RemovedCaseGuids
        {
            get;
            private set;
        }

        [JsonProperty]
        public CaseMemo[] Cases
        {
            get;
            private set;
        }

        /// <summary>
        /// The parent folder is created first so that the write does not fail on a missing
        /// directory. Any existing file is overwritten with indented JSON.
        /// </summary>
        public void Save(IStoreLeafLocation location)
        {
            location.Parent.EnsureExists();
            System.IO.File.WriteAllText(location.FullName, this.Serialize());
        }


        public string Serialize()
        {
            return JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        [JsonConstructor]
        private StoreMemo()
        {
        }

        private StoreMemo(StoreStatus storeStatus)
        {
            this.Location
                = storeStatus.StoreId.Location.FullName;
            // The store status is enumerated as a sequence of case statuses, with one CaseMemo
            // each.
            this.Kind = StatusKind.Full;

            var cases = storeStatus
                .Select(caseStatuses => new CaseMemo(caseStatuses))
                .ToArraySlim();

            if (cases.Length != 0)
            {
                this.Cases = cases;
            }
        }

        private StoreMemo(StoreStatusChanges storeStatusChanges)
        {
            this.Location
                = storeStatusChanges.StoreId.Location.FullName;
            this.Kind = StatusKind.Delta;

            // Guids are joined with a comma and a space, so two added cases give "guidA, guidB".
            // An empty sequence joins to an empty string, which leaves the property null.
            var addedCaseGuids = string.Join(", ", storeStatusChanges.AddedCases.Select(c => c.CaseId.Guid));
            if (!string.IsNullOrEmpty(addedCaseGuids))
            {
                this.AddedCaseGuids = addedCaseGuids;
            }

            var removedCaseGuids = string.Join(", ", storeStatusChanges.RemovedCases.Select(c => c.CaseId.Guid));
            if (!string.IsNullOrEmpty(removedCaseGuids))
            {
                this.RemovedCaseGuids = removedCaseGuids;
            }

            // Updated cases are identified by the CaseId of each change's NewStatus.
            var updatedCaseIds = string.Join(", ", storeStatusChanges.CaseChanges.Select(c => c.NewStatus.CaseId.Guid));
            if (!string.IsNullOrEmpty(updatedCaseIds))
            {
                this.UpdatedCaseCuids = updatedCaseIds;
            }

            // The change set itself is enumerated for case memos. When it yields none, Cases stays
            // null.
            var cases = storeStatusChanges
                .Select(caseStatuses => new CaseMemo(caseStatuses))
                .ToArraySlim();

            if (cases.Length != 0)
            {
                this.Cases = cases;
            }
        }
    }
}
