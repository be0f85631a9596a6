/*
 * Stores the state of one receiver within a case manifest: its step, its polling state, four links
 * to other cases by Guid, and an optional fault and error, serialized to JSON with Json.NET.
 * Instances cannot be changed from outside; every Set method returns either this instance or a
 * changed copy. Most setters go through the With extension, so the step never regresses and no-op
 * updates return the same object, while SetFault and SetError build their copies themselves to
 * allow clearing a fault and to keep the first error.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using Quanotra.Swissdec;

namespace Quanotra.Swissdec.Storage
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ReceiverManifestData : IReceiverManifestData
    {
        /// <summary>
        /// A new entry starts with all four case links set to CaseGuid.NotInitialized, no fault or
        /// error, and a polling state derived from the step by GuessPollingState.
        /// </summary>
        public ReceiverManifestData
        (
            ReceiverId receiverId,
            ReceiverStepKind stepKind
        )
            : this
            (
                receiverId,
                stepKind,
                previousCaseGuid: CaseGuid.NotInitialized,
                nextCaseGuid: CaseGuid.NotInitialized,
                predecessorCaseGuid: CaseGuid.NotInitialized,
                successorCaseGuid: CaseGuid.NotInitialized,
                fault: null,
                error: null,
                pollingStateKind: stepKind.GuessPollingState()
            )
        {
        }

        /// <summary>
        /// Json.NET uses this constructor and then fills the properties through their private
        /// setters, including Id by way of IdName.
        /// </summary>
        [JsonConstructor]
        private ReceiverManifestData()
        {
        }

        /// <summary>
        /// The With extension calls this constructor to build copies with every field given
        /// explicitly, which is possible only from inside the assembly.
        /// </summary>
        internal ReceiverManifestData
        (
            ReceiverId receiverId,
            ReceiverStepKind stepKind,
            Guid? previousCaseGuid,
            Guid? nextCaseGuid,
            Guid? predecessorCaseGuid,
            Guid? successorCaseGuid,
            ExceptionMemo fault,
            ExceptionMemo error,
            PollingStateKind pollingStateKind
        )
        {
            this.Id = receiverId;
            this.StepKind = stepKind;
            this.PreviousCaseGuid = previousCaseGuid;
            this.NextCaseGuid = nextCaseGuid;
            this.PredecessorCaseGuid = predecessorCaseGuid;
            this.SuccessorCaseGuid = successorCaseGuid;
            this.Fault = fault;
            this.Error = error;
            this.PollingState = pollingStateKind;

        }

        /// <summary>
        /// Not serialized itself; it is written as its display name under the JSON key Id.
        /// </summary>
        [JsonIgnore]
        public ReceiverId Id { get; private set; }

        [JsonProperty("Id")]
        private string IdName
        {
            get { return this.Id.DisplayName; }
            // Reading JSON turns the stored display name back into a ReceiverId with
            // ReceiverId.Parse, so DisplayName and Parse must round-trip.
            set { this.Id = ReceiverId.Parse(value); }
        }

        /// <summary>
        /// Enums are written as member names rather than numbers, so renaming a PollingStateKind or
        /// ReceiverStepKind member stops existing JSON from being read.
        /// </summary>
        [JsonProperty("Polling")]
        [JsonConverter(typeof(StringEnumConverter))]
        public PollingStateKind PollingState { get; private set; }

        [JsonProperty("Step")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ReceiverStepKind StepKind { get; private set; }

        /// <summary>
        /// Null links are omitted from JSON and come back as null when read.
        /// </summary>
        [JsonProperty("Previous", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? PreviousCaseGuid { get; private set; }

        [JsonProperty("Next", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? NextCaseGuid { get; private set; }

        [JsonProperty("Predecessor", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? PredecessorCaseGuid { get; private set; }

        [JsonProperty("Successor", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? SuccessorCaseGuid { get; private set; }

        /// <summary>
        /// DefaultValueHandling.Ignore leaves out a null memo, null being the default for a
        /// reference type.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public ExceptionMemo Fault { get; private set; }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public ExceptionMemo Error { get; private set; }

        public IReceiverManifestData SetStepKind(ReceiverStepKind stepKind)
        {
            // Routes through With, so a step earlier than the current one is ignored and an
            // unchanged step returns this.
            return this.With(stepKind);
        }

        public IReceiverManifestData SetPollingStateKind(PollingStateKind pollingStateKind)
        {
            return this.With(pollingStateKind: pollingStateKind);
        }

        public IReceiverManifestData SetPreviousCaseGuid(Guid previousCaseGuid)
        {
            return this.With(previousCaseGuid: previousCaseGuid);
        }

        public IReceiverManifestData SetNextCaseGuid(Guid nextCaseGuid)
        {
            return this.With(nextCaseGuid: nextCaseGuid);
        }

        public IReceiverManifestData SetPredecessorCaseGuid(Guid predecessorCaseGuid)
        {
            return this.With(predecessorCaseGuid: predecessorCaseGuid);
        }

        public IReceiverManifestData SetSuccessorCaseGuid(Guid successorCaseGuid)
        {
            return this.With(successorCaseGuid: successorCaseGuid);
        }

        public IReceiverManifestData SetFault(Exception e)
        {
            // Nothing changes when there is no fault and none is given; otherwise the fault is
            // replaced, and a null exception clears an existing one.
            if (this.Fault == null && e == null)
            {
                return this;
            }

            // Faults keep the detailed memo with stack trace, help link and source.
            var fault = e == null ? null : new ExceptionMemo(e, detailed: true);

            return new ReceiverManifestData(
                this.Id,
                this.StepKind,
                this.PreviousCaseGuid,
                this.NextCaseGuid,
                this.PredecessorCaseGuid,
                this.SuccessorCaseGuid,
                fault,
                this.Error,
                this.PollingState);
        }

        public IReceiverManifestData SetError(Exception e)
        {
            // The first recorded error wins: later errors and null are ignored, so an error cannot
            // be cleared here, and the memo is not detailed.
            if (this.Error != null || e == null)
            {
                return this;
            }

            return new ReceiverManifestData(
                this.Id,
                this.StepKind,
                this.PreviousCaseGuid,
                this.NextCaseGuid,
                this.PredecessorCaseGuid,
                this.SuccessorCaseGuid,
                this.Fault,
                new ExceptionMemo(e, detailed: false),
                this.PollingState);
        }

        /// <summary>
        /// Since With never moves the step backwards, this has no effect on a receiver already past
        /// Ready.
        /// </summary>
        public IReceiverManifestData Reset()
        {
            return this.With(stepKind: ReceiverStepKind.Ready);
        }

        public override string ToString()
        {
            // E.g. display name, step, optional Fault(...) and Error(...) parts, then polling
            // state, all joined by dots.
            return string.Join(".", ToStringAtoms);
        }

        private IEnumerable<string> ToStringAtoms
        {
            get
            {
                yield return this.IdName;
                yield return this.StepKind.ToString();
                if (this.Fault != null)
                {
                    yield return $"Fault({this.Fault})";
                }
                if (this.Error != null)
                {
                    yield return $"Error({this.Error})";
                }
                yield return this.PollingState.ToString();
            }
        }
    }
}
