/*
 * Binds a cabinet id to its services, its store (obtained from the store repository) and a store
 * status generator, and streams the store's status changes as memo packets to the Wipc service.
 * The first constructor builds the services from the id and the service repositories, then hands
 * over to the second. The second constructor gathers every owned resource into one
 * CompositeDisposable, including the running Wipc pipeline. Dispose releases that group before the
 * base CommandTarget.
 */
using System;
using System.Collections.Immutable;
using System.Linq;
using Quanotra.Swissdec.Storage;

using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;

using Alririo;
using Alririo.Diagnostics;
using Alririo.Runtime.Remoting.Channels.Wipc;
using Alririo.Runtime.Remoting.Services.Wipc;

using Quanotra.Swissdec.Model;
using Quanotra.Swissdec.Model.Status;
using Quanotra.Swissdec.Model.Wipc;
using Quanotra.Swissdec.Services;

namespace Quanotra.Swissdec.Transmitter
{
	public class Cabinet
		: CommandTarget
	{
		public Cabinet
		(
			CabinetId id,
			ISwissdecServicesRepositories serviceRepositories,
			IStoreRepository storeRepository,
			ICommandBus commandBus = null,
			IScheduler scheduler = null
		)
			: this (id, id.CreateServices (serviceRepositories, scheduler), storeRepository, commandBus, scheduler)
		{
		}

		public Cabinet
		(
			CabinetId id,
			ISwissdecServices services,
			IStoreRepository storeRepository,
			ICommandBus commandBus = null,
			IScheduler scheduler = null
		)
			: base (commandBus, scheduler)
		{
			this.Id = id;
			this.Services = services;
			// The store is keyed by the services and must be given back through
			// storeRepository.Release, which the disposable group below does.
			this.Store = storeRepository.Get (this.Services);

			this.StatusGenerator = new StoreStatusGenerator (this.Store.Id);
			
			// RunWipc is the last argument because it reads this.Store, which has to be assigned
			// before the call.
			this.disposable = new CompositeDisposable
			(
				this.StatusGenerator,
				Disposable.Create
				(
					() =>
					{
						storeRepository.Release (this.Store);
					}
				),
				this.Services,
				this.RunWipc (this.Services.WipcService)
			);
		}


		public CabinetId Id
		{
			get;
			private set;
		}

		public ISwissdecServices Services
		{
			get;
			private set;
		}

		public IStoreService StoreService
		{
			get
			{
				return this.Services.StoreService;
			}
		}

		public Store Store
		{
			get;
			private set;
		}

		public StoreStatusGenerator StatusGenerator
		{
			get;
			private set;
		}
		

		public override string ToString()
		{
			return this.Id.ToString ();
		}

		/// <summary>
		/// Trace lines mark entry and exit, and owned resources are disposed before the base
		/// command target.
		/// </summary>
		public override void Dispose()
		{
			TraceMT.WriteLine (string.Format (">> Cabinet[{0}].Dispose()", this));
			
			this.disposable.Dispose ();
			
			base.Dispose ();
			
			TraceMT.WriteLine (string.Format ("<< Cabinet[{0}].Dispose()", this));
		}


		private IDisposable RunWipc(IWipcService wipcService)
		{
			// Publish shares one subscription to the store frames among the branches below, and
			// nothing flows until Connect is called.
			var statusChanges = this.Store
				.ToFrames ()
				.Throttle (WipcSettings.WipcStoreStatusThrottlingTime)
				.GetStoreStatus ()
				.ToChanges (this.Store.Id)
				.Publish ();

			// The first change is always sent, even if empty, and after that only non-empty ones:
			// changes [empty, {a}, empty, {b}] give three memos.
			var memos = statusChanges.FirstAsync ().Merge
			(
				statusChanges.Skip (1).Where (statusChange => statusChange.Any ())
			)
			.Select (change => change.ToMemo ());

			// Tracing is on only when SD_TRACE_WIPC parses as true (case-insensitive), and an
			// unset or unparseable value leaves it off.
			if (bool.TryParse (Environment.GetEnvironmentVariable ("SD_TRACE_WIPC"), out var condition) && condition)
			{
				memos = memos.Trace ("Cabinet.Wipc.Send.storeStatus", null, 360,
					memo => memo.Serialize ());
			}
			
			// Without a Wipc service the memos are still subscribed, so the pipeline runs but
			// sends nothing.
			if (wipcService == null)
			{
				// Arguments are evaluated left to right, so the subscription exists before Connect
				// starts the flow and the first change is not missed.
				return new CompositeDisposable
				(
					memos.Subscribe (),
					statusChanges.Connect ()
				);
			}

			var packets = memos.Select
			(
				payload => Packet.Create (PayloadKind.StoreMemo, payload)
			);

			// Each memo goes out as a StoreMemo packet, and WipcAcknowledgeTimeout is handed to
			// the service with the sequence.
			var responses = wipcService.Concat
			(
				packets,
				WipcSettings.WipcAcknowledgeTimeout
			);

			return new CompositeDisposable
			(
				responses.Subscribe (),
				statusChanges.Connect ()
			);
		}


		private readonly CompositeDisposable disposable;
	}
}
