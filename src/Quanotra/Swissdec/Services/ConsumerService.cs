/*
 * Talks to a remote consumer endpoint over gRPC: a unary call asks the server to create a
 * dispatcher, and a duplex call streams messages both ways. DuplexChannel converts outgoing
 * messages to the wire form, and incoming ones back, through the message adapter. Run wires that
 * duplex stream into a loop with a producer epic, so server messages reach the producer and its
 * output goes back to the server. The gRPC channel is supplied by the caller and is not closed
 * here.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Alririo.Epics;
using Alririo.Grpc;
using Alririo.Grpc.Client;
using Alririo.Reactive.Linq;
using Quanotra.Swissdec.Consumer.Proto;
using Quanotra.Swissdec.Messages;
using Grpc.Core;
using ConsumerServiceClient = Quanotra.Swissdec.Consumer.Proto.ConsumerService.ConsumerServiceClient;

namespace Quanotra.Swissdec.Services
{
	public class ConsumerService : IConsumerService
	{
		public ConsumerService(IGrpcClientChannel channel, ConsumerKind consumerKind) : this(channel, ConsumerInfo.Get(consumerKind))
		{
		}

        public ConsumerService(IGrpcClientChannel channel, ConsumerInfo consumerInfo)
        {
			this.Channel = channel;
            this.ConsumerInfo = consumerInfo;
            this.consumerServiceClient = new ConsumerServiceClient(channel.GrpcChannel);
        }

		public IGrpcClientChannel Channel { get; }

        public ConsumerInfo ConsumerInfo { get; }

		public System.Threading.CancellationToken ShutdownToken => this.Channel.GrpcChannel.ShutdownToken;

		public void CreateDispatcher(int transmitterPort)
		{
			using (var trace = Alririo.Diagnostics.TraceMT.Method($"{this}.CreateDispatcher({transmitterPort})"))
			{
				var request = new CreateDispatcherRequest() { TransmitterPort = transmitterPort };

				// Blocking unary call whose reply is not used; a failed call surfaces as an
				// exception from the generated client.
				this.consumerServiceClient.CreateDispatcher(request);
			}
		}

        public IObservable<IMessage> Run(Epic<Bundle<IMessage, IMessage>, IMessage> producer, IMessageAdapter messageAdapter, IScheduler scheduler)
        {
            scheduler = scheduler ?? TaskPoolScheduler.Default;
            // Nothing is built until subscription, and each subscription builds its own loop;
            // disposing it disposes both the output subscription and the shared server epic.
            return Observable.Create<IMessage>(o =>
            {
                var partner = new Epic<IMessage, IMessage>(responseS => responseS.BundleIO(producer.ToFunc(), messageAdapter));
                var sharedServer = new Epic<IMessage, IMessage>(inputS => this.DuplexChannel(inputS, messageAdapter))
                    .ShareInput()
                    .FeedbackLoop(partner.TraceIO($"{this}", detailedGreetings: true), scheduler);

                return new CompositeDisposable(
                    sharedServer.Epic(Observable.Never<IMessage>()).Subscribe(o),
                    sharedServer
                );
            });
        }

        public IObservable<IMessage> DuplexChannel(IObservable<IMessage> requestS, IMessageAdapter messageAdapter)
        {
            var shutdownToken = this.Channel.GrpcChannel.ShutdownToken;
            // The call is opened as soon as this method runs and is cancelled when the channel
            // shuts down; each response is converted before it is emitted.
            return (from response in this.consumerServiceClient.CreateConsumer(cancellationToken: shutdownToken).Duplex(shutdownToken).Invoke(requestS.Select(messageAdapter.Convert))
                    select messageAdapter.Convert(response));
        }

		public override string ToString()
		{
			return $"{nameof(ConsumerService)}[{this.ConsumerInfo.ConsumerKind}]";
		}

		/// <summary>
		/// Holds nothing to release; the channel belongs to whoever passed it in.
		/// </summary>
		public void Dispose()
		{
		}

		private readonly ConsumerServiceClient consumerServiceClient;
    }
}
