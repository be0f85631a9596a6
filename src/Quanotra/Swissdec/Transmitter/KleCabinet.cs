using Alririo;
using Alririo.Diagnostics;
using Alririo.Epics;
using Alririo.Reactive.Linq;
using Quanotra.Swissdec.Messages;
using Quanotra.Swissdec.Services;
using Grpc.Core;
using Quanotra.Swissdec.Services;
using Paul.Messages;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Quanotra.Swissdec.Transmitter
{
    /// <summary>
    /// The <c>KleCabinet</c> class provides the implementation for the <c>Cabinet</c> class
    /// when KLE is involved.
    /// </summary>
    public class KleCabinet : CommandTarget, ICabinet
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KleCabinet"/> class.
        /// </summary>
        /// <param name="id">The cabinet ID.</param>
        /// <param name="serviceRepositories">The Swissdec services repositories.</param>
        /// <param name="commandBus">The command bus (or <c>null</c> if it does not exist).</param>
        /// <param name="command">The command or <c>null</c>.</param>
        /// <param name="closeCabinet">A function that is invoked when the cabinet should be closed.</param>
        /// <param name="scheduler">The event scheduler.</param>
        public KleCabinet(KleCabinetId id, ISwissdecServicesRepositories serviceRepositories, ICommandBus commandBus = null, ICommand command = null, Action closeCabinet = null, IScheduler scheduler = null)
            : this(id, id.CreateServices(serviceRepositories, scheduler), commandBus, command, closeCabinet, scheduler)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KleCabinet"/> class.
        /// </summary>
        /// <param name="id">The cabinet ID.</param>
        /// <param name="services">The KLE services.</param>
        /// <param name="commandBus">The command bus (or <c>null</c> if it does not exist).</param>
        /// <param name="command">The command or <c>null</c>.</param>
        /// <param name="closeCabinet">A function that is invoked when the cabinet should be closed.</param>
        /// <param name="scheduler">The event scheduler.</param>
        public KleCabinet(KleCabinetId id, IKleServices services, ICommandBus commandBus = null, ICommand command = null, Action closeCabinet = null, IScheduler scheduler = null)
            : base(commandBus, scheduler)
        {
            {
                this.Id = id;
                this.Services = services;

                // Unlike ElmCabinet, this constructor always takes ownership of the services and
                // disposes them with the cabinet.
                this.disposable = new CompositeDisposable(this.Services);

                var consumerService = this.Services.ConsumerService;

                // Without a consumer service nothing is plugged and closeCabinet is never invoked.
                if (consumerService != null)
                {
                    // Plug the consumer channel if a consumer service is present

                    var consumerChannel = new Epic<IMessage, IMessage>(
                            inputS => consumerService.DuplexChannel(inputS, KleMessageAdapter.Default))
                        .EnhanceIO(
                            new Epic<IMessage, IMessage>(inputS => inputS.Where(message => this.IsChannelMessage(message))),
                            new Epic<IMessage, IMessage>(outputS => outputS
                                .Catch<IMessage, Exception>(e => this.ProcessConsumerError(command, e))
                                .Finally(() => closeCabinet?.Invoke())
                                .SubscribeOn(scheduler)),
                            "ENH");

                    // Unplugged when the cabinet is disposed.
                    this.disposable.Add(
                        this.Services.PaulService.Plug(ConsumerKind.Elm, consumerChannel));
                }
            }
        }

        /// <summary>
        /// Gets the ID.
        /// </summary>
        public KleCabinetId Id { get; }

        /// <summary>
        /// Gets the services.
        /// </summary>
        public IKleServices Services { get; }

        CabinetId ICabinet.Id => this.Id;

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return $"{nameof(KleCabinet)}[{this.Id}]";
        }

        public override void Dispose()
        {
            this.disposable.Dispose();
            base.Dispose();
        }

        #region Private Members

        /// <summary>
        /// The ELM consumer kind name serves as a target ID for messages meant for this channel.
        /// </summary>
        private string ConsumerId => ConsumerKind.Elm.ToString();

        private string ReferenceId => this.Id.ReferenceId;

        /// <summary>
        /// A message with no target, or a target equal to the consumer ID or reference ID ignoring
        /// case, counts as addressed to this cabinet.
        /// </summary>
        private bool IsChannelMessage(IMessage message)
        {
            return message.TargetId == null
                || string.Equals(message.TargetId, this.ConsumerId, StringComparison.OrdinalIgnoreCase)
                || string.Equals(message.TargetId, this.ReferenceId, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Only RPC and cancellation errors are silent; other errors are reported to the command
        /// when there is one.
        /// </summary>
        private IObservable<IMessage> ProcessConsumerError(ICommand command, Exception e)
        {
            if (e is RpcException || e is OperationCanceledException)
            {
                // Expected error. Do not report it.
            }
            else if (command != null)
            {
                command.RaiseError(this, e);
            }

            return Observable.Empty<IMessage>();
        }

        #endregion

        private readonly CompositeDisposable disposable;
    }
}
