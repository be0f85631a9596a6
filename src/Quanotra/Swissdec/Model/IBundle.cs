/*
 * Declares the contracts for the request bundles of a case: identifiers, the request and initial
 * response, the message history, the chain of earlier response bundles, state flags and
 * per-receiver state queries. CompleteBundle takes services, a monitor and the current
 * transmission steps, and returns an observable of IResponseBundle. A response bundle adds its
 * response, Verify and ScheduleNextRequests, which takes a scheduler. IBundleMonitor is a subject
 * over sequences of bundles that also accepts single bundles and exposes a task pool completion
 * monitor. IStoreRepository enumerates stores and pairs Get with Release.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Alririo.Reactive;
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Storage;


namespace Quanotra.Swissdec.Model
{
	public interface IBundle
	{
		CaseId CaseId { get; }


		BundleId Id { get; }


		ReceiverId SpecificReceiverInstanceId { get; }


		ReceiverId SpecificReceiverReferenceId { get; }


		ConfigurationId ConfigurationId { get; }


		RequestKind RequestKind { get; }


		ServiceRequest Request { get; }


		SendRequest InitialRequest { get; }


		ServiceResponse InitialResponse { get; }


		IEnumerable<Message> Messages { get; }


		IEnumerable<Message> SelfAndPreviousMessages { get; }

		
		IResponseBundle PreviousResponseBundle { get; }


		IEnumerable<IResponseBundle> PreviousResponseBundles { get; }


		IEnumerable<IBundle> SelfAndPreviousBundles { get; }


		ICaseManifestData ManifestData { get; }


		bool IsLoaded { get; }


		bool IsCreated { get; }


		bool IsCanceled { get; }


		bool IsSubstituted { get; }


		bool IsFaulted { get; }


		bool IsStartOfStep { get; }


		ICompletionLoginInfo SpecificCompletionLoginInfo { get; }


		/// <summary>
		/// The receiver reference id is optional and defaults to null; the three receiver state
		/// queries share this form.
		/// </summary>
		ReceiverStateKind GetReceiverStateKind(ReceiverId referenceId = null);


		ReceiverStepKind GetReceiverStepKind(ReceiverId referenceId = null);


		PollingStateKind GetPollingStateKind(ReceiverId referenceId = null);


		bool ToBeCompleted(IEnumerable<ReceiverTransmissionStep> currentSteps);


		IObservable<IResponseBundle> CompleteBundle(IElmServices services, IBundleMonitor monitor, IEnumerable<ReceiverTransmissionStep> currentSteps);


		IBundle SetManifestData(ICaseManifestData manifestData);
	}


	public interface IBundleMonitor : ISubject<IEnumerable<IBundle>>
	{
		ITaskPoolCompletionMonitor TaskPoolCompletionMonitor { get; }
		

		void OnNext(IBundle value);
	}


	public interface IResponseBundle : IBundle
	{
		ServiceResponse Response { get; }


		IEnumerable<IResponseBundle> SelfAndPreviousResponseBundles { get; }


		IResponseBundle Verify();


		IObservable<IEnumerable<IRequestBundle>> ScheduleNextRequests(IEnumerable<ReceiverTransmissionStep> currentSteps, IScheduler scheduler);
	}


	public interface IStoreRepository : IEnumerable<Store>, IDisposable
	{
		Store Get(IElmServices services);
		void Release(Store store);
	}
}
