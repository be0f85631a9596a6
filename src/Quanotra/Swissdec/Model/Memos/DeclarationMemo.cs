/*
 * Builds a JSON summary of a salary declaration from a CaseStatus. From the initial send request
 * it takes the kind, version, language, test flag and monitoring id, plus the company and the
 * transmitter. A DistributorMemo covers the distributor-side exchange, and each receiver gets one
 * ReceiverMemo keyed by its identity id. JobKey and DeclarationId are copied from the distributor
 * memo, and PredecessorDeclarationId from the request's substitution if there is one.
 */
using System.Collections.Generic;
using System.Linq;

using Alririo.Linq;

using Alririo.Data;
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Model.Status;
using Quanotra.Swissdec.Storage;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Quanotra.Swissdec.Model.Memos
{
	/// <summary>
	/// Encapsulates the information data of a salary declaration.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class DeclarationMemo
	{
		[JsonConstructor]
		public DeclarationMemo() { }

		public DeclarationMemo(CaseStatus caseStatus)
		{
			// The bundle comes from the first receiver status. The CaseStatus therefore needs at
			// least one entry, otherwise First throws InvalidOperationException.
			var bundle = caseStatus.First().Receiver.Bundle;

			// The initial bundle's request must be a SendRequest. Otherwise the as cast yields
			// null, and reading RootSdstTag on the next line throws NullReferenceException.
			var request = bundle
				.GetInitialBundle()
				.Request as SendRequest;

			this.Kind = request.RootSdstTag;
			this.Version = request.Version;

			var requestContext = request.RequestContext;
			this.Language = requestContext.LanguageCode;
			// A request context without a TestCase value counts as not a test case.
			this.TestCase = requestContext.TestCase ?? false;
			this.MonitoringId = requestContext.MonitoringId;
			this.Company = new CompanyMemo(requestContext.CompanyName);
			this.Transmitter = new UserAgentMemo(requestContext.UserAgent);
			// The distributor memo has to exist before JobKey and DeclarationId are read from it
			// further down.
			this.Distributor = new DistributorMemo(caseStatus.StoreCase, bundle);

			// Receivers whose memo is null are dropped.
			var receivers = caseStatus
				.Select(receiverStatus => ReceiverMemo.Create(receiverStatus))
				.NonNull()
				.ToArraySlim();

			// Receivers are keyed by identity id. ToDictionary throws ArgumentException if two
			// receivers share an id, and it also throws if an id is null.
			this.Receivers = receivers.ToDictionary(x => x.Identity.Id);
			this.JobKey = this.Distributor.JobKey;
			this.DeclarationId = this.Distributor.DeclarationId;

			var substitution = request.Substitution;

			if (substitution != null)
			{
				// The predecessor id is only set when the request carries a substitution;
				// otherwise it stays null and is omitted from the JSON.
				this.PredecessorDeclarationId = substitution.PredecessorIdWithAcceptedState;
			}
		}

		[JsonProperty(PropertyName = "Kind")]
		[JsonConverter(typeof(StringEnumConverter))]
		public SdstTag Kind
		{
			get;
			private set;
		}

		[JsonProperty(PropertyName = "Version")]
		public ElmVersion Version
		{
			get;
			private set;
		}

		[JsonProperty(PropertyName = "Language")]
		public string Language
		{
			get;
			private set;
		}

		[JsonProperty(PropertyName = "TestCase")]
		public bool TestCase
		{
			get;
			private set;
		}

		[JsonProperty(PropertyName = "MonitoringId", NullValueHandling = NullValueHandling.Ignore)]
		public string MonitoringId
		{
			get;
			private set;
		}

		[JsonProperty(PropertyName = "DeclarationId", NullValueHandling = NullValueHandling.Ignore)]
		public string DeclarationId
		{
			get;
			private set;
		}

		[JsonProperty(PropertyName = "JobKey", NullValueHandling = NullValueHandling.Ignore)]
		public string JobKey
		{
			get;
			private set;
		}

		[JsonProperty(PropertyName = "PredecessorDeclarationId", NullValueHandling = NullValueHandling.Ignore)]
		public string PredecessorDeclarationId
		{
			get;
			private set;
		}

		[JsonProperty(PropertyName = "Company")]
		public CompanyMemo Company
		{
			get;
			private set;
		}

		[JsonProperty(PropertyName = "Transmitter")]
		public UserAgentMemo Transmitter
		{
			get;
			private set;
		}

		[JsonProperty(PropertyName = "Distributor")]
		public DistributorMemo Distributor
		{
			get;
			private set;
		}

		[JsonProperty(PropertyName = "Receivers")]
		public Dictionary<string, ReceiverMemo> Receivers
		{
			get;
			private set;
		}
	}
}
