/*
 * Loads a case's bundle frames from the store and completes them through the ELM services, each
 * time through a BundleMonitor that producers push frames into. Load and the internal completion
 * each wrap their monitor in Publish and RefCount. The producer therefore runs once for concurrent
 * subscribers and restarts after all have unsubscribed.
 */
using Alririo.Reactive;
using Quanotra.Swissdec.Data;
using Quanotra.Swissdec.Services;
using Quanotra.Swissdec.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Security.Cryptography.X509Certificates;
using Alririo.Xml.Security;
using Alririo.Net.Soap;
using Alririo.Core;
using Alririo.Reactive.Linq;



namespace Quanotra.Swissdec.Model
{
	public static class Bundles
	{
		public static IObservable<IEnumerable<IBundle>> Load(IStoreService storeService, CaseId caseId)
		{
			return new BundleMonitor
				(
					monitor => storeService.LoadCase (monitor, caseId).Do (frame => monitor.OnNext (frame)).Flatten (),
					storeService.TaskPoolCompletionMonitor
				)
				.Publish ()
				.RefCount ();
		}


		public static IObservable<IResponseBundle> Complete(this IObservable<IEnumerable<IBundle>> caseBundles, IElmServices services)
		{
			return caseBundles.SelectMany
			(
				existingBundles => existingBundles.Complete (services)
			);
		}


		internal static IObservable<IResponseBundle> Complete
		(
			this IEnumerable<IBundle> bundleFrame,
			IElmServices services,
			IEnumerable<ReceiverTransmissionStep> currentSteps
		)
		{
			return new BundleMonitor
				(
					monitor => bundleFrame.Complete (services, monitor, currentSteps),
					services.TaskPoolCompletionMonitor
				)
				.Flatten ()
				.Cast<IResponseBundle> ()
				.Publish ()
				.RefCount ();
		}


		private static IObservable<IResponseBundle> Complete
		(
			this IEnumerable<IBundle> existingBundles,
			IElmServices services
		)
		{
			try
			{
				// Already answered bundles are emitted again alongside the newly completed ones. A
				// throw while deriving the steps or selecting bundles becomes an error
				// notification instead of escaping the call.
				var existingResponseBundles = existingBundles.OfType<IResponseBundle> ().ToObservable ();
				var currentSteps = existingBundles.ToTransmissionSteps ();
				var tobeCompleted = existingBundles.ToBeCompleted (currentSteps);
				var bundleComletion = tobeCompleted.Complete (services, currentSteps);

				return Observable.Merge (existingResponseBundles, bundleComletion);
			}
			catch (Exception e)
			{
				return Observable.Throw<IResponseBundle> (e);
			}
		}
	}
}
