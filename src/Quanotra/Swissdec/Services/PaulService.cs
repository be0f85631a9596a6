/*
 * Runs one Paul engine for a store location, backed by an APICommunication on a SQLite store.
 * Consumer channels plugged into a hot-plug hub feed an engine made of the Paul state service and
 * a debug pass-through. Messages whose payload is a CompanySummary become save actions, and the
 * resulting notifications return as KleMessages that are published to subscribers. In parallel,
 * requests produced by the API are sent over SOAP to the PIV service, and the answers are handed
 * back to the API. One CompositeDisposable owns everything the constructor creates.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

using Quanotra.Swissdec.Consumer;
using Quanotra.Swissdec.Storage;

using Alririo;
using Alririo.Diagnostics;
using Alririo.Epics;
using Alririo.Reactive.Linq;

using Paul.Actions;
using Paul.Api;
using Paul.Messages;
using Paul.Storage;
using Paul.Domains.Salaires;

namespace Quanotra.Swissdec.Services
{
    public partial class PaulService : IPaulService
    {
        public static IEnumerable<string> GetSubcommands()
        {
            return APICommunication.GetCommands();
        }
        public static IEnumerable<string> GetQueries()
        {
            return APICommunication.GetQueries();
        }

        /// <summary>
        /// Id must be assigned first, because Scheduler and SourceId both read it and the state
        /// service, the loop and the request handler below use them.
        /// </summary>
        public PaulService(PaulServiceId id)
        {
            this.Id = id;

            this.subcommands = PaulService.GetSubcommands ();
            this.queries     = PaulService.GetQueries ();
            // The store path comes from the location's FullName.
            this.api         = new APICommunication (StorageType.SQLite, this.Id.Location.FullName, "quanotra", true, false);

            var paulStateService = new PaulStateService (this.api, this.Scheduler);

            // On the input side, only messages that ToAction can turn into an action are kept, so
            // payloads other than CompanySummary never reach the state service. On the output
            // side, each notification is wrapped into a KleMessage from SourceId.
            var enhancedEpic = paulStateService.Epic.EnhanceIO<IConsumerMessage, IPaulStateAction, INotification, IConsumerMessage> (
                messageS => messageS
                    .Select (message => this.ToAction (message.Payload))
                    .NonNull (),
                notificationS => notificationS
                    .Select (notification => KleMessage.Create<INotification> (this.SourceId, null, notification)),
                "ENH");

            // Every selector is the identity, so messages, errors, completion and subscription
            // events are handed on unchanged.
            var debugEpic = new Epic<IConsumerMessage, IConsumerMessage> (
                messageS => messageS.Debug (
                    message => message,
                    exception => exception,
                    complete => complete,
                    subscribe => subscribe,
                    unsubscribe => unsubscribe));

            var engineEpic = EpicBuilder.Merge<IConsumerMessage, IConsumerMessage> (enhancedEpic, debugEpic);

            // The consumer channels are traced, their input is shared, and they are looped with
            // the traced engine on the service scheduler. The result is then published. Connect is
            // called while the composite below is being built.
            var paulActionChannel = this.consumers.Epic
                .TraceIO ("Paul.channels", true)
                .ShareInput ("SHR")
                .FeedbackLoop (engineEpic.TraceIO ("Paul.engine", true), this.Scheduler)
                .Publish ("PUB");

            // Arguments are evaluated in order, so request handling starts before the channel is
            // connected. CompositeDisposable disposes in this same order: the request handler
            // first and the consumer hub last.
            this.disposable = new CompositeDisposable (
                this.RunRequestsHandler (),
                paulStateService,
                this.api,
                paulActionChannel.Connect (),
                paulActionChannel,
                this.consumers);
        }

        public PaulServiceId Id
        {
            get;
        }

        #region IDisposable Members

        public void Dispose()
        {
            TraceMT.WriteLine (">> PaulService[{0}].Dispose()", this.Id);
            this.disposable.Dispose ();
            TraceMT.WriteLine ("<< PaulService[{0}].Dispose()", this.Id);

        }

        #endregion

        #region IPaulService Members

        /// <summary>
        /// A ConsumerClientStarted message, addressed with the owner kind as text, is merged into
        /// the channel's input. Observable.Return emits it once on the service scheduler and then
        /// completes.
        /// </summary>
        public IDisposable Plug(ConsumerKind channelOwner, Epic<IConsumerMessage, IConsumerMessage> channel)
        {
            /* The channel must be signaled that this service is up and running,
             * otherwise the service may miss queued errors, warnings and informations
             * which got posted while this service was down. */

            IConsumerMessage clientStartedMessage = KleMessage.Create (this.SourceId, channelOwner.ToString (), Consumer.ConsumerClientStarted.Default);
            var clientStartedS = Observable.Return (clientStartedMessage, this.Scheduler);

            return this.consumers.Plug (
                channel.EnhanceInput<IConsumerMessage, IConsumerMessage, IConsumerMessage> (
                    inputS => inputS
                        .Merge (clientStartedS),
                    "ENH"));
        }
        /// <summary>
        /// Only names from APICommunication.GetCommands, read at construction, are accepted. Any
        /// other name throws ArgumentException before the API is called.
        /// </summary>
        public void RunCommand(string command, string args)
        {
            if (!this.subcommands.Contains (command))
            {
                var exception = new ArgumentException (string.Format ("Subcommand {0} is unsupported", command));
                throw exception;
            }
            else
            {
                this.api.RunCommand (command, args);
            }
        }
        #endregion

        #region IObservable<IConsumerMessage> Members

        public IDisposable Subscribe(IObserver<IConsumerMessage> observer)
        {
            return this.consumers.Subscribe (observer);
        }

        #endregion

        public override string ToString()
        {
            // Example output: the full type name, a dot, then the Id, which prints its Location.
            return string.Format ("{0}.{1}", base.ToString (), this.Id);
        }

        #region Private properties

        private string SourceId
        {
            get
            {
                return this.Id.CabReferenceId;
            }
        }


        private IScheduler Scheduler
        {
            get
            {
                return this.Id.Services.Scheduler;
            }
        }

        #endregion

        #region Private methods

        private IPaulStateAction ToAction(object message)
        {
            if (message is CompanySummary companySummary)
            {
                return PaulStateActionBuilder.CreateSaveAction (
                    this.api,
                    companySummary);
            }

            return null;
        }

        /// <summary>
        /// Doing the check inside Observable.Create defers it to subscription. An unknown query
        /// name then reaches that subscriber as OnError instead of throwing at the call.
        /// </summary>
        private IObservable<object> RunQuery(Paul.Messages.Query query)
        {
            return Observable.Create<object> (
                observer =>
                {
                    if (!this.queries.Contains (query.Name))
                    {
                        observer.OnError (new ArgumentException (string.Format ("Query {0} is unsupported", query.Name)));
                        return Disposable.Empty;
                    }
                    else
                    {
                        return this.api.RunQuery (query.Name, query.Args).Subscribe (observer);
                    }
                });
        }
        /// <summary>
        /// After a first failure the handler is restarted once; a failure of the restarted sequence
        /// is traced and ends the handler.
        /// </summary>
        private IDisposable RunRequestsHandler()
        {
            // Built once from the default configuration, so every request, including those after
            // the restart, targets the same configuration.
            var confId = new ConfigurationId (this.Id.Services.DefaultConfiguration);

            // SubscribeOn starts the subscription on the task pool, so the constructor does not
            // wait on GetRequests. Responses are ignored here because HandleRequests has already
            // passed them to the API.
            var disposable =
                this
                    .HandleRequests (confId, TaskPoolScheduler.Default)
                    .Catch<XmlResponse, Exception> (e =>
                    {
                        TraceMT.WriteLine (e.FormatTree ());
                        return this.HandleRequests (confId, TaskPoolScheduler.Default);
                    })
                    .SubscribeOn (TaskPoolScheduler.Default)
                    .Subscribe (_ => { }, e => TraceMT.WriteLine (e.FormatTree ()));
            return disposable;
        }
        /// <summary>
        /// Sends the engine's requests, one at a time, to the PIV service of the configuration
        /// (taken when a request comes) and hands each answer back to the engine.
        /// </summary>
        private IObservable<XmlResponse> HandleRequests(ConfigurationId configurationId, IScheduler scheduler)
        {
            // Concat subscribes to each SOAP send only after the previous one completes. A send
            // error, or a failure reported by EnsureSuccess, ends the whole sequence, and that is
            // what triggers the restart in RunRequestsHandler. SetResponse runs for each answer
            // before it is passed downstream.
            return this.api.GetRequests (scheduler)
                .Select (request => this.Id.Services.GetPivService (configurationId).SoapService
                    .Send (request.Request)
                    .Select (soapResponse => new XmlResponse (request, soapResponse.EnsureSuccess ().Response)))
                .Concat ()
                .Do (response => this.api.SetResponse (response));
        }
     
        #endregion

        #region Private fields

        private readonly CompositeDisposable disposable;
        private readonly APICommunication api;
        private readonly IEnumerable<string> subcommands;
        private readonly IEnumerable<string> queries;

        private readonly HotPlugEpic<IConsumerMessage, IConsumerMessage> consumers = new HotPlugEpic<IConsumerMessage, IConsumerMessage> ();

        #endregion
    }
}
