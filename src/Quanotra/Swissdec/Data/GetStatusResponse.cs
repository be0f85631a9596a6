/*
 * Reads a status response to learn whether the job is finished, whether the data is still being
 * checked for validity and plausibility, and, once plausible, each receiver's state. From these it
 * maps receivers to state kinds or progress steps, compares polls by overall state, rejects a
 * finished job that still has pending receivers, and plans follow-ups: a single further status
 * poll while anything is outstanding, and a result request per successful receiver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alririo;
using Quanotra.Swissdec.Data.SdcTags;

namespace Quanotra.Swissdec.Data
{
	/// <summary>
	/// Base class for "GetStatusResponse".
	/// </summary>
	public abstract class GetStatusResponse : ServiceResponse, IEnumerable<IReceiverState>
	{
		public GetStatusResponse(System.Xml.Linq.XDocument document)
			: base(document)
		{
		}
		public GetStatusResponse(System.Xml.Linq.XDocument document, ElmVersion version)
			: base(document, version)
		{
		}

		/// <summary>
		/// A finished job reports JobFinished whatever its plausibility state; otherwise Pending
		/// means checking is over but the job has not finished.
		/// </summary>
		public override RequestStateKind StateKind
		{
			get
			{
				if (JobFinished)
				{
					return RequestStateKind.JobFinished;
				}
				else if (!this.PlausibilityState.ValidityPlausibilityChecking)
				{
					return RequestStateKind.Pending;
				}
				else
				{
					return RequestStateKind.ValidityPlausibilityChecking;
				}
			}
		}


		#region Properties

		public PlausibilityState PlausibilityState
		{
			get
			{
				// An absent PlausibilityState element yields null rather than an empty wrapper.
				var element = this.Element(SdcTagsHelper.PlausibilityState);
				if (element != null)
				{
					return new PlausibilityState(element, this.Version);
				}
				else
				{
					return null;
				}
			}
		}

		#endregion


		#region IEnumerable<IReceiverState> Members

		public IEnumerable<IReceiverState> ReceiverStates
		{
			get
			{
				// JobState is null when there is no plausible section, so this falls back to an
				// empty sequence instead of null.
				var states = this.JobState;
				return states ?? Enumerable.Empty<IReceiverState>();
			}
		}

		#endregion


		#region ServiceResponse Members

		public bool JobFinished
		{
			// The JobFinished element must be present, because the explicit XElement-to-bool cast
			// throws on a missing element; its text is parsed as an XML boolean.
			get { return (bool)this.Element(SdcTagsHelper.JobFinished); }
		}

		public JobState JobState
		{
			get { return this.PlausibilityState.Plausible?.JobState; }
		}

		/// <summary>
		/// Null when there is no job state or when the job state has no entry for the receiver.
		/// </summary>
		public IReceiverState GetReceiverState(ReceiverId referenceId)
		{
			return this.JobState?[referenceId];
		}

		public ICompletionLoginInfo GetReceiverCompletionLoginInfo(ReceiverId referenceId)
		{
			return this.GetReceiverState(referenceId)?.CompletionLoginInfo;
		}

		/// <summary>
		/// While checking is in progress, every receiver is reported as checking; afterwards, a
		/// receiver missing from the job state counts as Error.
		/// </summary>
		public override ReceiverStateKind GetReceiverStateKind(ReceiverId referenceId)
		{
			var plausibilityState = this.PlausibilityState;
			if (plausibilityState.ValidityPlausibilityChecking)
			{
				return ReceiverStateKind.ValidityPlausibilityChecking;
			}
			else
			{
				var receiverState = plausibilityState.Plausible.JobState[referenceId];
				if (receiverState != null)
				{
					return receiverState.Kind;
				}
				else
				{
					return ReceiverStateKind.Error;
				}
			}
		}

		public override ReceiverStepKind? GetReceiverStepKind(Configuration configuration, ReceiverId referenceId, ICompletionLoginInfo loginInfo)
		{
			var plausibilityState = this.PlausibilityState;
			if (plausibilityState.ValidityPlausibilityChecking)
			{
				return ReceiverStepKind.ValidatingData;
			}
			else
			{
				var receiverState = plausibilityState.Plausible.JobState[referenceId];
				if (receiverState == null)
				{
					return ReceiverStepKind.Error;
				}
				var state = receiverState.Kind;
				switch (state)
				{
					case ReceiverStateKind.Delayed:
						return ReceiverStepKind.ValidatingData;
					case ReceiverStateKind.Error:
						return ReceiverStepKind.Error;
					case ReceiverStateKind.Processing:
						return ReceiverStepKind.ProcessingData;
					case ReceiverStateKind.Ignored:
						return ReceiverStepKind.Completed;
					case ReceiverStateKind.Success:
						//	Special case for the transitional 3.2 protocol where the BVGLPP receiver
						//	returns the status "SentWithoutAnswer", which must be verified with the
						//	direct identification, although the access to the BVGLPP receiver is
						//	not supposed to use the direct identification any more in version 4...
						if (this.Version < ElmVersion.V4)
						{
							if (referenceId.DomainId == DomainId.BvgLpp)
							{
								return ReceiverStepKind.ProcessingData;
							}
						}
						else
						{
							if (referenceId.DomainId != DomainId.Tax)
							{
								return ReceiverStepKind.ProcessingData;
							}
						}
						return ReceiverStepKind.Error;
					default:
						// Any kind not handled above throws, with the kind's name as the message.
						throw new NotImplementedException(receiverState.Kind.ToString());
				}
			}
		}

		/// <summary>
		/// Only the instance factory is used; it is invoked at once, and its reference ids are
		/// projected lazily.
		/// </summary>
		public override IEnumerable<ReceiverId> GetReceiverReferenceIds(Func<IEnumerable<IReceiverInstance>> sendRequestInstancesFactory, Func<ServiceRequest> getAssociatedRequest)
		{
			return sendRequestInstancesFactory()
				.Select(i => i.ReferenceId);
		}

		#endregion


		#region ServiceResponse Members

		/// <summary>
		/// Compares only the overall StateKind, so polls that differ per receiver still count as
		/// the same status; a response of another type never matches.
		/// </summary>
		public override bool HasSameStatus(ServiceResponse otherServiceResponse)
		{
			if (otherServiceResponse is GetStatusResponse otherGetStatusResponse)
			{
				return this.StateKind == otherGetStatusResponse.StateKind;
			}
			else
			{
				return false;
			}
		}

		#endregion


		#region ServiceResponse Members

		public override void Verify(IEnumerable<ServiceBundle> currentAndPreviousServiceBundles)
		{
			base.Verify(currentAndPreviousServiceBundles);

			// A finished job must not list receivers whose status is still pending; such a
			// response throws with those states in the message.
			if (this.JobFinished)
			{
				var faultyReceiverStates = this.ReceiverStates
					.Where(state => state.Status.Pending())
					;

				if (faultyReceiverStates.Any())
				{
					var message = "The final receiver returned an inconsistent status:\n"
						+ "  {JobFinished: true}\n  "
						+ faultyReceiverStates.ToStringInline()
						;
					throw new Exception(message);
				}
			}
		}

		#endregion


		#region IEnumerable<IReceiverState> Members

		public IEnumerator<IReceiverState> GetEnumerator()
		{
			return this.ReceiverStates.GetEnumerator();
		}

		#endregion
		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion


		/// <summary>
		/// Runs lazily as an iterator. For example, receiver A with an error, B and C without a
		/// success result, and D with a success and an identification yield one status-poll factory
		/// at B and a GetResult factory for D, while A and C add nothing.
		/// </summary>
		protected IEnumerable<ServiceRequestFactory> NextRequestFactories(
			IEnumerable<ServiceBundle> currentAndPreviousServiceBundles,
			IEnumerable<ReceiverTransmissionStep> currentSteps,
			Func<RequestContext, string, GetStatusRequest> getStatusRequestFactory,
			Func<SendRequest, DomainIdentification, GetResultRequest> getResultRequestFactory
			)
		{
			// The first bundle is taken as the one this response belongs to, and its request must
			// be the status request that produced it.
			var associatedBundle = currentAndPreviousServiceBundles.First();

			if (this.PlausibilityState.ValidityPlausibilityChecking)
			{
				yield return this.CreateGetStatusRequestFactory(associatedBundle, getStatusRequestFactory);
			}
			else
			{
				// Keeps the output to at most one status-poll factory, however many receivers
				// still lack a success result.
				var yieldGetStatus = true;
				foreach (var state in this.ReceiverStates)
				{
					if (state.Error == null)
					{
						var step = currentSteps
							.Single(s => s.ReceiverId == state.ReferenceId);
						// Only steps whose request kind orders at or below Any get follow-ups, and
						// Single throws unless exactly one step matches the receiver.
						if (step.RequestKind <= ReceiverTransmissionStepRequestKind.Any)
						{
							if (state.Success == null)
							{
								if (yieldGetStatus)
								{
									yieldGetStatus = false;
									yield return this.CreateGetStatusRequestFactory(associatedBundle, getStatusRequestFactory);
								}
							}
							else
							{
								//	Compute the domain identification from the already existing response for
								//	the specified receiver. As not all receivers necessarily respond with the
								//	identfication in the returned XML, we might need to use the 'instanceId' to
								//	determine the identification.

								var sendRequest = currentAndPreviousServiceBundles.SendRequest();
								var identification = state.CreateIdentification(sendRequest);	// may be null if state.Success == false
								// Without an identification, the factory carries an instance id
								// derived from the reference id and the send request, and no
								// request builder.
								if (identification == null)
								{
									var referenceId = state.ReferenceId;
									var instanceId = referenceId.ToInstanceId(sendRequest);
									yield return new ServiceRequestFactory(
										associatedBundle.Request.GetRequestKind(),
										RequestKind.GetResult,
										instanceId,
										referenceId,
										null
										);
								}
								else
								{
									// With an identification, its instance id is used, and the
									// builder creates the result request from the send request and
									// domain only when invoked.
									var domain = new DomainIdentification(identification);
									var associatedInstanceId = identification.InstanceId;
									var associatedReferenceId = state.ReferenceId;
									yield return new ServiceRequestFactory(
										associatedBundle.Request.GetRequestKind(),
										RequestKind.GetResult,
										associatedInstanceId,
										associatedReferenceId,
										() => getResultRequestFactory(sendRequest, domain)
										);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Expects the bundle's request to be a GetStatusRequest; the new status request reuses its
		/// request context and job key, which are captured for a deferred build.
		/// </summary>
		private ServiceRequestFactory CreateGetStatusRequestFactory(ServiceBundle associatedBundle, Func<RequestContext, string, GetStatusRequest> getStatusRequestFactory)
		{
			var associatedRequest = associatedBundle.Request as GetStatusRequest;
			return new ServiceRequestFactory(
				associatedRequest.GetRequestKind(),
				RequestKind.GetStatus,
				null,
				null,
				() => getStatusRequestFactory(associatedRequest.RequestContext, associatedRequest.JobKey)
				);
		}
	}
}
