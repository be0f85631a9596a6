/*
 * Turns one receiver of a case into a JSON-ready status snapshot. It collects the accounting
 * period, the case links and step from the receiver manifest, the latest status answer, the
 * receiver identity and the latest result. It ends with polling state and failures. Every part
 * comes from the receiver's stored bundles and manifest at the moment of construction.
 */
using System;

using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Storage;

using Newtonsoft.Json;

namespace Quanotra.Swissdec.Model.Status
{
	[JsonObject (MemberSerialization.OptOut)]
	public class ReceiverMemo
	{
		/// <summary>
		/// Any exception thrown while reading the receiver, such as a missing manifest or bundle
		/// data, is swallowed, and the caller gets null instead of a partial memo.
		/// </summary>
		public static ReceiverMemo Create(CaseReceiverStatus status)
		{
			try
			{
				return new ReceiverMemo (status);
			}
			catch
			{
				return null;
			}
		}

		[JsonConstructor]
		protected ReceiverMemo()
		{
		}

		protected ReceiverMemo(CaseReceiverStatus status)
		{
			var receiver = status.Receiver;

			this.AccountingPeriod = receiver.AccountingPeriod.ToString();

			var manifest = receiver.ReceiverManifest;
			this.Previous = manifest.PreviousCaseGuid;
			this.Next = manifest.NextCaseGuid;
			this.Predecessor = manifest.PredecessorCaseGuid;
			this.Successor = manifest.SuccessorCaseGuid;
			this.State = manifest.StepKind;

			// Sync salary declarations store their status answers as sync-status bundles, so the
			// lookup must match the kind of the initial request. Otherwise the status would always
			// be missing for one of the two kinds.
			var status1Bundle = receiver.InitialRequest is DeclareSalarySyncRequest
				? receiver.Bundle.GetLatestSyncStatusResponseBundle ()
				: receiver.Bundle.GetLatestStatusResponseBundle ();

			IReceiverState receiverState = null;
			if (status1Bundle != null)
			{
				// A response that is not a GetStatusResponse makes this line throw, and Create
				// then returns null for the whole receiver.
				var success = (status1Bundle.Response as GetStatusResponse).PlausibilityState.Plausible;
				if (success != null)
				{
					// Only the job state filed under this receiver's own reference id is used.
					// When there is none, Status stays null and is omitted from the JSON.
					receiverState = success.JobState[receiver.ReferenceId];
					if (receiverState != null)
					{
						this.Status = ReceiverGetStatusMemo.Create (receiverState);
					}
				}
			}
			// Identity is built even without a status answer; in that case the addressee context
			// is null and a tax identity carries no institution name.
			this.Identity = ReceiverIdentityMemo.Create (receiver.Instance, receiverState?.Success?.AddresseeContext);
			var result2Bundle = receiver.Bundle.GetLatestResultBundle ();
			if (result2Bundle != null)
			{
				// The result bundle's id is used to fetch its stored data from the case store.
				// Result is set only when both the bundle and its stored data exist.
				var status2 = receiver.StoreCase.GetBundle (result2Bundle.Id);
				if (status2 != null)
				{
					this.Result = new GetResultBundleMemo (status2, result2Bundle);
				}
			}
			var manifest2 = status.Receiver.ReceiverManifest;
			this.Polling = manifest2.PollingState;
			this.Fault = manifest2.Fault;
			this.Error = manifest2.Error;
		}

		[JsonProperty]
		public string AccountingPeriod { get; private set; }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public Guid? Previous { get; private set; }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public Guid? Next { get; private set; }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public Guid? Predecessor { get; private set; }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public Guid? Successor { get; private set; }

		[JsonProperty]
		[JsonConverter (typeof (Newtonsoft.Json.Converters.StringEnumConverter))]
		public ReceiverStepKind State { get; private set; }

		[JsonProperty]
		[JsonConverter (typeof (Newtonsoft.Json.Converters.StringEnumConverter))]
		public PollingStateKind Polling { get; private set; }

		[JsonProperty]
		public ReceiverIdentityMemo Identity { get; private set; }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public ReceiverGetStatusMemo Status { get; private set; }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public GetResultBundleMemo Result { get; private set; }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public ExceptionMemo Fault { get; private set; }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public ExceptionMemo Error { get; private set; }
	}
}
