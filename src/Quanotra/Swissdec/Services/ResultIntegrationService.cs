/*
 * Chooses how finished case results get marked as completed in the store. The automatic variant
 * completes a case as soon as integration begins. The manual variant gives out one replaying
 * observable per case receiver on BeginIntegrate. It completes the case only when NotifyIntegrated
 * is called, after which that receiver's instance is removed and disposed.
 */
using Alririo.Reactive;
using Alririo.Reactive.Linq;
using System;
using System.Collections.Immutable;
using System.Linq;
using System.Threading;
using System.Reactive.Subjects;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Quanotra.Swissdec.Storage;
using Alririo.Diagnostics;

namespace Quanotra.Swissdec.Services
{
	public partial class ResultIntegrationService
	{
		public static IResultIntegrationService			Create(ResultIntegrationServiceKind kind)
		{
			// None shares the automatic behaviour; any other kind throws NotImplementedException.
			switch (kind)
			{
				case ResultIntegrationServiceKind.Manual:
					return new Manual ();
				case ResultIntegrationServiceKind.Auto:
				case ResultIntegrationServiceKind.None:
					return new Auto (kind);
			}

			throw new NotImplementedException ();
		}

		public class Auto : IResultIntegrationService, IDisposable
		{
			/// <summary>
			/// The kind is the one asked for (Auto or None), so a repository releases it by the
			/// key it was got with.
			/// </summary>
			public Auto(ResultIntegrationServiceKind kind = ResultIntegrationServiceKind.Auto)
			{
				this.Kind = kind;
			}

			public ResultIntegrationServiceKind				Kind
			{
				get;
			}

			public IObservable<ICaseManifest>				BeginIntegrate(IStoreService storeService, CaseReceiverId caseReceiverId)
			{
				// Completion is requested right away, so NotifyIntegrated has nothing left to do.
				return storeService.SetCompleted (caseReceiverId).Trace ("ResultIntegrationService[Auto].Integrate");
			}

			public void										NotifyIntegrated(IStoreService storeService, CaseReceiverId caseReceiverId)
			{
			}

			public void										Dispose()
			{
				TraceMT.WriteLine ("<< ResultIntegrationService[{0}].Dispose()", this.Kind);
			}
		}

		public partial class Manual : IResultIntegrationService, IDisposable
		{
			public ResultIntegrationServiceKind				Kind
			{
				get
				{
					return ResultIntegrationServiceKind.Manual;
				}
			}

			public IObservable<ICaseManifest>				BeginIntegrate(IStoreService storeService, CaseReceiverId caseReceiverId)
			{
				// Repeated calls with one id return the same instance until it is removed, so
				// every caller observes the same manifests.
				return ImmutableInterlocked
					.GetOrAdd (ref this.instances, caseReceiverId, id => new Instance (id));
			}

			public void										NotifyIntegrated(IStoreService storeService, CaseReceiverId caseReceiverId)
			{
				// Without an earlier BeginIntegrate for this id, the call does nothing.
				if (this.instances.TryGetValue (caseReceiverId, out var instance))
				{
					instance.NotifyIntegrated (storeService, () => Dispose (instance.Id));
				}
			}

			public void										Dispose()
			{
				TraceMT.WriteLine (">> ResultIntegrationService[{0}].Dispose()", this.Kind);
				
				// Swapping in an empty map first means later Dispose(id) calls find nothing, so
				// each instance is disposed once by whichever path removes it.
				Interlocked.Exchange (ref this.instances, ImmutableDictionary<CaseReceiverId, Instance>.Empty).Values.ForEach (x => x.Dispose ());
				
				TraceMT.WriteLine ("<< ResultIntegrationService[{0}].Dispose()", this.Kind);
			}

			private void									Dispose(CaseReceiverId instanceId)
			{
				// Only the caller that actually removes the entry disposes it.
				if (ImmutableInterlocked.TryRemove (ref this.instances, instanceId, out var instance))
				{
					instance.Dispose ();
				}
			}

			private ImmutableDictionary<CaseReceiverId, Instance>	instances = ImmutableDictionary<CaseReceiverId, Instance>.Empty;
		
			public sealed partial class Instance : IObservable<ICaseManifest>, IDisposable
			{
				public CaseReceiverId						Id
				{
					get;
					private set;

				}

				public void										NotifyIntegrated(IStoreService storeService, Action whenDone)
				{
					// whenDone is passed to both the error and the completion hooks. The store's
					// results go into the replay subject, so observers that subscribed before or
					// after this call receive them.
					var disposable = storeService.SetCompleted (this.Id)
						.OnError (whenDone)
						.OnCompleted (whenDone)
						.Trace ("ResultIntegrationService[Manual].NotifyIntegrated")
						.Subscribe (this.subject);

					// Kept so that disposing the instance also drops a store subscription that is
					// still active.
					this.disposable.Add (disposable);
				}


				public IDisposable								Subscribe(IObserver<ICaseManifest> observer)
				{
					return this.subject.Subscribe (observer);
				}

				public void										Dispose()
				{
					TraceMT.WriteLine (">> ResultIntegrationService[Manual].Instance[{0}].Dispose()", this.Id);

					this.disposable.Dispose ();

					TraceMT.WriteLine ("<< ResultIntegrationService[Manual].Instance[{0}].Dispose()", this.Id);
				}

				/// <summary>
				/// Unbounded replay: every manifest is kept and repeated to each new subscriber.
				/// </summary>
				private readonly ReplaySubject<ICaseManifest>			subject		= new ReplaySubject<ICaseManifest> ();
				private readonly CompositeDisposable					disposable	= new CompositeDisposable ();
			}
		}
	}
}
