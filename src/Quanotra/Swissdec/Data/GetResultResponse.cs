/*
 * Base for responses to result requests, built around the SalaryResult element. It maps the
 * receiver state into request state and workflow step, decides whether a usable result payload
 * arrived and finds the receiver instance it belongs to. While the status is still pending, it
 * emits a factory for the next poll; the derived class decides which request type that factory
 * builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quanotra.Swissdec.Data
{
	public abstract class GetResultResponse : ServiceResponse
	{
		public GetResultResponse(System.Xml.Linq.XDocument document)
			: base(document)
		{
		}

		public GetResultResponse(System.Xml.Linq.XDocument document, ElmVersion version)
			: base(document, version)
		{
		}

		/// <summary>
		/// Maps each receiver state one to one onto the request state of the same name; any other
		/// value throws NotImplementedException.
		/// </summary>
		public override RequestStateKind StateKind
		{
			get
			{
				switch (this.SalaryResult.ReceiverStateKind)
				{
					case ReceiverStateKind.CompletionReleaseIsMissing:
						return RequestStateKind.CompletionReleaseIsMissing;

					case ReceiverStateKind.NotSupported:
						return RequestStateKind.NotSupported;

					case ReceiverStateKind.Error:
						return RequestStateKind.Error;

					case ReceiverStateKind.Success:
						return RequestStateKind.Success;

					case ReceiverStateKind.Processing:
						return RequestStateKind.Processing;					

					default:
						throw new NotImplementedException(this.SalaryResult.ReceiverStateKind.ToString());
				}
			}
		}

		public override IReceiverConsumer SpecificReceiver => this.SalaryResult.Value.Status.Institution;

		/// <summary>
		/// Prefers the institution's instance id and falls back to the result's own InstanceId when
		/// the status has no institution.
		/// </summary>
		public override ReceiverId SpecificReceiverInstanceId
		{
			get
			{
				var result = this.SalaryResult.Value;
				var institution = result.Status.Institution;

				return institution == null ? result.InstanceId : institution.InstanceId;
			}
		}

		/// <summary>
		/// Builds a new SalaryResult from the XML on every access; when the element is missing, the
		/// result is null.
		/// </summary>
		public SalaryResult SalaryResult
		{
			get
			{
				var element = Element(SdcTag.SalaryResult);

				return element == null ? null : new SalaryResult(element, this.Version);
			}
		}

		/// <summary>
		/// Only AhvAvs and TaxAtSource successes are asked about their payload; a BvgLpp success
		/// always counts as a result. Any other success type, or no success, gives false.
		/// </summary>
		public bool HasResult
		{
			get
			{
				var success = this.SalaryResult.Success;
				if (success != null)
				{
					if (success is AhvAvsSuccess)
					{
						return (success as AhvAvsSuccess).HasResult;
					}

					if (success is BvgLppSuccess)
					{
						return true;
					}

					if (success is TaxAtSourceSuccess)
					{
						return (success as TaxAtSourceSuccess).HasResult;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Yields zero or one reference id, depending on whether a matching send-request instance
		/// is found.
		/// </summary>
		public override IEnumerable<ReceiverId> GetReceiverReferenceIds(Func<IEnumerable<IReceiverInstance>> sendRequestInstancesFactory, Func<ServiceRequest> getAssociatedRequest)
		{
			var instance = this.GetSpecificReceiverInstance(sendRequestInstancesFactory(), getAssociatedRequest);

			return instance == null ? Enumerable.Empty<ReceiverId>() : EnumerableEx.Return(instance.ReferenceId);
		}

		/// <summary>
		/// The state comes only from the salary result; referenceId is not used.
		/// </summary>
		public override ReceiverStateKind GetReceiverStateKind(ReceiverId referenceId) => this.SalaryResult.ReceiverStateKind;

		public override ReceiverStepKind? GetReceiverStepKind(Configuration configuration, ReceiverId referenceId, ICompletionLoginInfo loginInfo)
		{
			var salaryResult = this.SalaryResult;

			switch (salaryResult.ReceiverStateKind)
			{
				case ReceiverStateKind.CompletionReleaseIsMissing:
					// With login info the step waits for the completion release; without login
					// info it waits for a manual release.
					return loginInfo == null ? ReceiverStepKind.WaitingForManualCompletionRelease : ReceiverStepKind.WaitingForCompletionRelease;

				// NotSupported is treated like Processing and reported as processing data.
				case ReceiverStateKind.NotSupported:
					return ReceiverStepKind.ProcessingData;

				case ReceiverStateKind.Error:
					return ReceiverStepKind.Error;

				case ReceiverStateKind.Success:
					// A result waits for its integration; a success without a usable payload waits
					// for the manual completion release.
					return HasResult ? ReceiverStepKind.WaitingForResultIntegration : ReceiverStepKind.WaitingForManualCompletionRelease;

				case ReceiverStateKind.Processing:
					return ReceiverStepKind.ProcessingData;

				default:
					throw new NotImplementedException(salaryResult.ReceiverStateKind.ToString());
			}
		}

		/// <summary>
		/// When the response names no instance, it falls back to the associated request's receiver
		/// id. Example: an empty InstanceName skips the direct match and uses the associated
		/// request's id; a named id with no matching instance also uses that fallback.
		/// SingleOrDefault throws if two instances match.
		/// </summary>
		public IReceiverInstance GetSpecificReceiverInstance(IEnumerable<IReceiverInstance> sendRequestInstances, Func<ServiceRequest> getAssociatedRequest)
		{
			var specificInstanceId = SpecificReceiverInstanceId;

			if (string.IsNullOrEmpty(specificInstanceId.InstanceName))
			{
				var associatedRequestInstanceId = getAssociatedRequest?.Invoke()?.SpecificReceiverInstanceId;

				return sendRequestInstances
					.SingleOrDefault(i => ReceiverIdComparer.Strict.Equals(i.InstanceId, associatedRequestInstanceId));
			}
			else
			{
				var instance = sendRequestInstances
					.SingleOrDefault(i => ReceiverIdComparer.Strict.Equals(i.InstanceId, specificInstanceId));

				if (instance == null)
				{
					var associatedRequestInstanceId = getAssociatedRequest?.Invoke()?.SpecificReceiverInstanceId;

					return sendRequestInstances
						.SingleOrDefault(i => ReceiverIdComparer.Strict.Equals(i.InstanceId, associatedRequestInstanceId));
				}

				return instance;
			}
		}

		/// <summary>
		/// Two responses count as equal in status only when the other one is also a result response
		/// with the same receiver state; the payload is not compared.
		/// </summary>
		public override bool HasSameStatus(ServiceResponse otherServiceResponse)
		{
			var getResult = otherServiceResponse as GetResultResponse;

			return getResult != null && this.SalaryResult.ReceiverStateKind == getResult.SalaryResult.ReceiverStateKind;
		}

		/// <summary>
		/// Emits one factory only while the status is delayed, processing or waiting for completion
		/// release; any final status yields nothing, which ends polling.
		/// </summary>
		protected IEnumerable<ServiceRequestFactory> NextRequestFactories(IEnumerable<ServiceBundle> currentAndPreviousServiceBundles, IEnumerable<ReceiverTransmissionStep> currentSteps, Func<GetResultRequest, ServiceRequest> getResultRequestFactory)
		{
			var status = this.SalaryResult.Status;

			if (status is IDelayed || status is IProcessing || status is ICompletionReleaseIsMissing)
			{
				// The first bundle is taken as the associated one, and First throws on an empty
				// sequence.
				var associatedServiceBundle = currentAndPreviousServiceBundles.First();

				var associatedRequest = associatedServiceBundle.Request as GetResultRequest;

				var sendRequest = currentAndPreviousServiceBundles.SendRequest();

				var specificInstanceId = associatedRequest.SpecificReceiverInstanceId;

				// The reference id is derived from the instance id together with the send request
				// found among the bundles.
				var specificReferenceId = specificInstanceId.ToReferenceId(sendRequest);

				// The factory defers building the request until it is invoked, and passes the
				// associated request to the derived class's factory.
				yield return new ServiceRequestFactory(
					associatedRequest.GetRequestKind(),
					RequestKind.GetResult,
					specificInstanceId,
					specificReferenceId,
					() => getResultRequestFactory(associatedRequest));
			}
		}
	}
}
