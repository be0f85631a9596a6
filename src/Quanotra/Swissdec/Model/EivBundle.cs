/*
 * Represents an EIV response bundle that carries no reply. It reports an undefined receiver state
 * and a completed step for every receiver, is never to be completed, and schedules no follow-up
 * requests. Completing it only calls Monitor and emits the bundle itself once on the services
 * scheduler.
 */
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Storage;
using System;
using System.Collections.Generic;
using Quanotra.Swissdec.Data;
using System.Reactive.Concurrency;
using System.Reactive.Linq;



namespace Quanotra.Swissdec.Model
{
	public class EivBundle :
		Bundle,
		IResponseBundle
	{
		internal EivBundle
		(
			BundleId bundleId,
			ICaseManifestData manifestData,
			ServiceRequest request,
			IResponseBundle previousBundle,
			bool loaded
		)
			: base (bundleId, manifestData, request, previousBundle, loaded)
		{
		}


		private EivBundle(EivBundle template, ICaseManifestData manifestData)
			: base (template, manifestData)
		{
		}


		public override ServiceResponse InitialResponse
		{
			get
			{ return null; }
		}


		public ServiceResponse Response
		{
			get
			{ return null; }
		}


		/// <summary>
		/// Lists only this bundle, even when a previous bundle was passed to the constructor.
		/// </summary>
		public IEnumerable<IResponseBundle> SelfAndPreviousResponseBundles
		{
			get
			{ return new[] { this }; }
		}


		public override ReceiverStateKind GetReceiverStateKind(ReceiverId referenceId)
		{
			return ReceiverStateKind.Undefined;
		}


		public override ReceiverStepKind GetReceiverStepKind(ReceiverId referenceId)
		{
			return ReceiverStepKind.Completed;
		}


		public override bool ToBeCompleted(IEnumerable<ReceiverTransmissionStep> currentSteps)
		{
			return false;
		}


		public override IObservable<IResponseBundle> CompleteBundle
		(
			IElmServices services,
			IBundleMonitor monitor,
			IEnumerable<ReceiverTransmissionStep> currentSteps
		)
		{
			this.Monitor (monitor);

			return Observable.Return (this, services.Scheduler);
		}


		
		public override IBundle SetManifestData(ICaseManifestData manifestData)
		{
			// Uses reference comparison: the same manifest object returns this instance unchanged,
			// and any other builds a copy through the template constructor, leaving this bundle
			// untouched.
			if (manifestData == this.ManifestData)
			{
				return this;
			}

			return new EivBundle (this, manifestData);
		}


		public IResponseBundle Verify()
		{
			return this;
		}


		public IObservable<IEnumerable<IRequestBundle>> ScheduleNextRequests(IEnumerable<ReceiverTransmissionStep> currentSteps, IScheduler scheduler)
		{
			// Never emits or completes, so a consumer waiting for next requests stays subscribed
			// indefinitely.
			return Observable.Never<IEnumerable<IRequestBundle>> ();
		}
	}
}
