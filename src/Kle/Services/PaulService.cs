/*
 * Wraps a folder-backed Paul API as a reactive message service. The constructor builds the API and
 * a state service. Incoming message payloads become state actions, and state notifications come
 * back as messages. That engine runs in a feedback loop with every consumer channel plugged into
 * the hot-plug hub, and the loop is published and connected at once. Plug, Subscribe and
 * RunCommand all act on the one API and hub, and Dispose releases everything the constructor
 * created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;

using Alririo;
using Alririo.Collections;
using Alririo.Data;
using Alririo.Diagnostics;
using Alririo.Epics;
using Alririo.Reactive;
using Alririo.Reactive.Linq;

using Quanotra.Swissdec;
using Quanotra.Swissdec.Messages;
using Quanotra.Swissdec.Services;

using Kle.Data;

using Paul.Actions;
using Paul.Api;
using Paul.Data;
using Paul.Domains.Salaires;
using Paul.Messages;
using Paul.Storage;


namespace Kle.Services
{
	public class PaulService
		: IPaulService
	{
		/// <summary>
		/// Holds each resource the constructor creates, so the single Dispose call releases them
		/// all.
		/// </summary>
		private readonly CompositeDisposable                               disposable;
		private readonly APICommunication                                  api;
		/// <summary>
		/// The command and query names are read once, at construction; RunCommand and RunQuery
		/// check requested names against these snapshots.
		/// </summary>
		private readonly IEnumerable<string>                               subcommands;
		private readonly IEnumerable<string>                               queries;

        public static IEnumerable<string> GetSubcommands() => APICommunication.GetCommands();
        public static IEnumerable<string> GetQueries() => APICommunication.GetQueries();

		/// <summary>
		/// Hub for consumer channels: channels plugged in after construction join the same running
		/// loop, and Subscribe observes the same hub.
		/// </summary>
		private readonly HotPlugEpic<IMessage, IMessage>                   consumers = new HotPlugEpic<IMessage, IMessage>();

		public PaulService(PaulServiceId id)
		{
			this.Id = id;

			this.subcommands = PaulService.GetSubcommands();
			this.queries = PaulService.GetQueries();
			// Storage is a folder at the id's location path; the remaining arguments are passed to
			// the API as given.
			this.api = new Paul.Api.APICommunication(Paul.Storage.StorageType.Folder, this.Id.Location.FullName, "quanotra", true, false);

			var paulStateService = new PaulStateService(this.api, this.Scheduler);

			// Inputs are mapped by ToAction on their payload, and those that give null are
			// dropped. Notifications from the state service are wrapped as messages carrying
			// SourceId.
			var enhancedPaulStateService = paulStateService.Epic.EnhanceIO<IMessage, IPaulStateAction, INotification, IMessage>(
								messageS => messageS.Select(message => ToAction(message.Payload)).NonNull(),
								notificationS => notificationS.Select(notification => KleMessage.Create(SourceId, null, notification)), "ENH");

			Epic<IMessage, IMessage> debug = messageS => messageS.Debug(x => x, e => e, c => c, s => s, u => u);

			var paul = EpicBuilder.Merge(enhancedPaulStateService, debug);

			// Channel output is shared into the merged engine, and engine output goes back to the
			// channels on Scheduler. Publish makes the loop hot, and it only starts running once
			// Connect is called below.
			var publisher = this.consumers.Epic.TraceIO("Paul.channels").ShareInput("SHR").FeedbackLoop(paul.TraceIO("Paul.engine"), Scheduler).Publish("PUB");

			this.disposable = new CompositeDisposable
			(
				RunRequestsHandler(),
				paulStateService,
				this.api,
				publisher.Connect(),
				publisher,
				this.consumers
			);
		}



		public PaulServiceId       Id { get; }

		public void Dispose()
		{
			this.disposable.Dispose();
		}


		/// <summary>
		/// Every plugged channel gets a ConsumerClientStarted message tagged with the owner's name,
		/// merged into its input on Scheduler. The caller receives the hub's handle for this plug.
		/// </summary>
		public IDisposable Plug(ConsumerKind channelOwner, Epic<IMessage, IMessage> channel)
		{
			var clientStartedMessage = KleMessage.Create(SourceId, channelOwner.ToString(), ConsumerClientStarted.Default);
			var clientStartedS       = Observable.Return<IMessage>(clientStartedMessage, this.Scheduler);

			return this.consumers.Plug(channel.EnhanceInput(inputS => inputS.Merge(clientStartedS), "ENH"));
		}


		/// <summary>
		/// Unknown names throw ArgumentException before the API is called.
		/// </summary>
		public void RunCommand(string command, string args)
		{
			if (!this.subcommands.Contains(command))
				throw new ArgumentException($"Subcommand {command} is unsupported");
            this.api.RunCommand(command, args);
		}


		public IDisposable Subscribe(IObserver<IMessage> observer)
		{
			return this.consumers.Subscribe(observer);
		}


		public override string ToString() => $"{base.ToString()}.{this.Id}";



		private string SourceId                        => this.Id.CabReferenceId;
		private IScheduler Scheduler                   => this.Id.Services.Scheduler;



		/// <summary>
		/// Only CompanySummary payloads become save actions. Any other payload returns null, which
		/// the NonNull step in the constructor drops.
		/// </summary>
		private IPaulStateAction ToAction(object message)
		{
			switch (message)
			{
				case CompanySummary vm:
					return PaulStateActionBuilder.CreateSaveAction(api, vm);

				default:
					return null;
			}
		}


		/// <summary>
		/// Deferred: the name check runs at subscription, and an unsupported query is reported
		/// through OnError rather than thrown.
		/// </summary>
		private IObservable<object> RunQuery(Query query)
		{
			return Observable.Create<object>(
				observer =>
				{
					if (!this.queries.Contains(query.Name))
					{
						observer.OnError(new ArgumentException($"Query {query.Name} is unsupported"));
						return Disposable.Empty;
					}

					return this.api.RunQuery(query.Name, query.Args).Subscribe(observer);
				});
		}


		/// <summary>
		/// On the first error the Catch logs the exception tree and subscribes to a fresh request
		/// stream once. A second error is only logged by the final subscriber, and its values are
		/// ignored. Subscription happens on the task pool.
		/// </summary>
		private IDisposable RunRequestsHandler()
		{
			var configurationId = new ConfigurationId(this.Id.Services.DefaultConfiguration);

			return
				HandleRequests(configurationId, TaskPoolScheduler.Default)
					.Catch<XmlResponse, Exception>
					(
						e =>
						{
							TraceMT.WriteLine(e.FormatTree());
							return HandleRequests(configurationId, TaskPoolScheduler.Default);
						}
					)
					.SubscribeOn(TaskPoolScheduler.Default)
					.Subscribe(_ => { }, e => TraceMT.WriteLine(e.FormatTree()));
		}


		private IObservable<XmlResponse> HandleRequests(ConfigurationId configurationId, IScheduler scheduler)
		{
			throw new NotImplementedException("TODO: redesign with IPivService2");
		}
	}
}
