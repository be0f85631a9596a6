/*
 * Builds a JSON snapshot of one declaration's status from a CaseStatus whose entries are
 * per-receiver statuses. The send request is reached through the first receiver's bundle and its
 * initial bundle. Its request context fills kind, version, language, test flag, monitoring id,
 * company and transmitter. The distributor memo is built from the store case and that same
 * receiver bundle. Job key and declaration id are then copied from it, so the distributor memo
 * must exist first. The parameterless constructor serves deserialization.
 */
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Storage;
using Alririo;
using Alririo.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Quanotra.Swissdec.Model.Status
{
    [JsonObject (MemberSerialization.OptIn)]
    public class DeclarationMemo
    {
        [JsonConstructor]
        public DeclarationMemo()
        {
        }

        public DeclarationMemo(CaseStatus caseStatus)
        {
            // The first receiver status is taken; its bundle also feeds the distributor memo
            // below.
            var anyReceiverBundle = caseStatus.First ().Receiver.Bundle;
            var initialBundle = anyReceiverBundle.GetInitialBundle ();
            // The as-cast yields null when the initial request is not a SendRequest, and the next
            // line then throws, so only cases that start with a send request can become this memo.
            var sendRequest = initialBundle.Request as SendRequest;
            this.Kind = sendRequest.RootSdstTag;
            this.Version = (SwissdecVersion) sendRequest.Version;
            var requestContext = sendRequest.RequestContext;
            this.Language = requestContext.LanguageCode;
            // A missing test-case flag is stored as false.
            this.TestCase = requestContext.TestCase ?? false;
            this.MonitoringId = requestContext.MonitoringId;
            this.Company = new CompanyMemo(requestContext.CompanyName);
            this.Transmitter = new UserAgentMemo(requestContext.UserAgent);
            this.Distributor = new DistributorMemo(caseStatus.StoreCase, anyReceiverBundle);
            var receivers = caseStatus.Select(receiverStatus => receiverStatus.ToMemo ()).NonNull ().ToArraySlim ();
            // Receivers are keyed by identity id; two memos with the same id make ToDictionary
            // throw.
            this.Receivers = receivers.ToDictionary (x => x.Identity.Id);
            this.JobKey = this.Distributor.JobKey;
            this.DeclarationId = this.Distributor.DeclarationId;
            var substitution = sendRequest.Substitution;
            // Only a substitution sets a predecessor id; otherwise it stays null and is omitted
            // from the JSON.
            if (substitution != null)
            {
                this.PredecessorDeclarationId = substitution.PredecessorIdWithAcceptedState;
            }
        }

        [JsonProperty]
        [JsonConverter (typeof (StringEnumConverter))]
        public SdstTag Kind { get; private set; }

        [JsonProperty]
        public SwissdecVersion Version { get; private set; }

        [JsonProperty]
        public string Language { get; private set; }

        [JsonProperty]
        public bool TestCase { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public string MonitoringId { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public string DeclarationId { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public string JobKey { get; private set; }

        [JsonProperty (NullValueHandling = NullValueHandling.Ignore)]
        public string PredecessorDeclarationId { get; private set; }

        [JsonProperty]
        public CompanyMemo Company { get; private set; }

        [JsonProperty]
        public UserAgentMemo Transmitter { get; private set; }

        [JsonProperty]
        public DistributorMemo Distributor { get; private set; }

        [JsonProperty]
        public Dictionary<string, ReceiverMemo> Receivers { get; private set; }
    }
}
