/*
 * Writes and reads a JSON snapshot of a store's cases. A full snapshot holds every case status,
 * while a delta holds the added, removed and updated case guids plus the changed cases. Both
 * Create overloads return null when the status has no store id. Save and Load round-trip the
 * indented JSON through a file at a store location.
 */
using System;
using System.IO;
using System.Linq;

using Alririo;
using Alririo.Linq;

using Quanotra.Swissdec.Storage;

using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Status
{
	/// <summary>
	/// Full marks a snapshot of the whole store; Delta marks a snapshot of only the changes since
	/// an earlier state.
	/// </summary>
	public enum StatusKind
	{
		Full					= 0,
		Delta					= 1,
	}

	[JsonObject (MemberSerialization.OptOut)]
	public class StoreMemo
	{
		public static StoreMemo Create(StoreStatus status)
		{
			if (status.StoreId != null)
			{
				return new StoreMemo (status);
			}
			return null;
		}

		public static StoreMemo Create(StoreStatusChanges statusChanges)
		{
			if (statusChanges.StoreId != null)
			{
				return new StoreMemo (statusChanges);
			}
			return null;
		}

		/// <summary>
		/// A missing file yields null rather than an exception. An existing file is read in full
		/// and deserialized through the private JSON constructor.
		/// </summary>
		public static StoreMemo Load(IStoreLeafLocation location)
		{
			if (!location.Exists)
			{
				return null;
			}
			return JsonConvert.DeserializeObject<StoreMemo> (File.ReadAllText (location.FullName));
		}

		[JsonConstructor]
		private StoreMemo()
		{
		}

		private StoreMemo(StoreStatus storeStatus)
		{
			this.Location = storeStatus.StoreId.Location.FullName;
			this.Kind = StatusKind.Full;

			// Each case status in the store is turned into a memo. An empty store leaves Cases
			// null, so the property is omitted from the JSON rather than written as an empty
			// array.
			var cases = storeStatus
				.Select (caseStatuses => caseStatuses.ToMemo ())
				.ToArraySlim ();
			if (cases.Length > 0)
			{
				this.Cases = cases;
			}
		}

		private StoreMemo(StoreStatusChanges storeStatusChanges)
		{
			this.Location = storeStatusChanges.StoreId.Location.FullName;
			this.Kind = StatusKind.Delta;

			// The guids are joined into one text, so two added cases give "guidA, guidB". With no
			// added cases the join yields an empty string, the property stays null, and it is left
			// out of the JSON.
			var addedCaseGuids = string.Join (", ", storeStatusChanges.AddedCases
				.Select (c => c.CaseId.Guid));
			if (!string.IsNullOrEmpty (addedCaseGuids))
			{
				this.AddedCaseGuids = addedCaseGuids;
			}
			var removedCaseGuids = string.Join (", ", storeStatusChanges.RemovedCases
				.Select (c => c.CaseId.Guid));
			if (!string.IsNullOrEmpty (removedCaseGuids))
			{
				this.RemovedCaseGuids = removedCaseGuids;
			}
			// Updated cases are identified by the new status of each change, and the guids are
			// joined and omitted in the same way as the added ones.
			var updatedCaseCuids = string.Join (", ", storeStatusChanges.CaseChanges
				.Select (c => c.NewStatus.CaseId.Guid));
			if (!string.IsNullOrEmpty (updatedCaseCuids))
			{
				this.UpdatedCaseCuids = updatedCaseCuids;
			}
			var cases = storeStatusChanges
				.Select (caseStatuses => caseStatuses.ToMemo ())
				.ToArraySlim ();
			if (cases.Length > 0)
			{
				this.Cases = cases;
			}
		}

		[JsonProperty]
		public string Location { get; private set; }

		[JsonProperty]
		[JsonConverter (typeof (Newtonsoft.Json.Converters.StringEnumConverter))]
		public StatusKind Kind { get; private set; }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string AddedCaseGuids { get; private set; }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string UpdatedCaseCuids { get; private set; }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string RemovedCaseGuids { get; private set; }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public CaseMemo[] Cases { get; private set; }

		public void Save(IStoreLeafLocation location)
		{
			// The parent folder is created first so the write cannot fail on a missing directory;
			// an existing file is overwritten.
			location.Parent.EnsureExists ();
			File.WriteAllText (location.FullName, this.Serialize ());
		}

		public string Serialize()
		{
			return JsonConvert.SerializeObject (this, Formatting.Indented);
		}
	}
}
