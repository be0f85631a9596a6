/*
 * Sends command lines to a remote command dispatcher over gRPC and streams back the events they
 * raise. The constructor opens one server-streamed event bus, converts each message to an
 * ICommandEvent, and shares it as a single hot stream that is already connected. External
 * subscribers and every dispatched command all read from that stream. Each dispatch tags its
 * request with a fresh command id, subscribes to events before sending the request, and prints
 * matching events to the console. It completes when a chosen event or an application-exiting event
 * arrives. Disposing the client ends the shared connection.
 */
using Alririo;
using Alririo.ConsoleUI;
using Alririo.Diagnostics;
using Alririo.Grpc;
using Alririo.Grpc.Client;
using Alririo.Grpc.Reactive;
using Alririo.Logging;
using Alririo.Reactive;
using Alririo.Reactive.Linq;
using Quanotra.Swissdec.Transmitter.Proto;
using Grpc.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using CommandDispatcherClient = Quanotra.Swissdec.Transmitter.Proto.CommandDispatcher.CommandDispatcherClient;

namespace Quanotra.Swissdec.Transmitter
{
    public class GrpcCommandDispatcherClient : Entity, IObservable<ICommandEvent>, IDisposable
    {
        public GrpcCommandDispatcherClient(IGrpcClientChannel channel)
        {
            this.commandDispatcherClient = new CommandDispatcherClient(channel.GrpcChannel);
            this.Channel = channel;

            // Publish followed by an immediate Connect starts reading the bus at construction, so
            // events that arrive before anyone subscribes are seen by no subscriber.
            this.hotCommandEventS =
                this.Listen()
                .Publish();
            this.disposable = this.hotCommandEventS.Connect();
        }

        /// <summary>
        /// Completes on a client-exit event and sets the process exit code to -1 whenever a command
        /// error event or a stream error is reported.
        /// </summary>
        public IObservable<ICommandEvent> Run(params string[] args)
        {
            return this.Dispatch(
                e => Environment.ExitCode = -1,
                e => (e is IClientExitEvent),
                args
            );
        }
        
        /// <summary>
        /// Completes once a command-done event arrives; errors trigger no extra handler here.
        /// </summary>
        public IObservable<ICommandEvent> Dispatch(params string[] args)
        {
            return this.Dispatch(
                e => { },
                e => (e is ICommandDoneEvent),
                args
            );
        }

        public IDisposable Subscribe(IObserver<ICommandEvent> observer)
        {
            return this.hotCommandEventS.Subscribe(observer);
        }

        public void Dispose()
        {
            this.disposable.Dispose();
        }

        public override string ToString()
        {
            return $"Dispatcher[{ConsumerKind.Process}]";
        }

        private IGrpcClientChannel Channel { get; }
        /// <summary>
        /// The entity id as 32 hex digits without hyphens, sent in both the event-bus request and
        /// every command request.
        /// </summary>
        private string SourceId => this.EntityId.ToString("N");
        private CancellationToken ShutdownToken => this.Channel.GrpcChannel.ShutdownToken;

        private IObservable<ICommandEvent> Dispatch(Action<Exception> onError,
                                                    Func<ICommandEvent, bool> completionPredicate,
                                                    params string[] args)
        {
            // The id lets the filter below keep only this command's non-deferred events, plus
            // broadcast events from any source.
            var commandId = Guid.NewGuid().ToString("N");

            // 1. Printing events (except command results)

            var printing =
                this.hotCommandEventS
                    .Where(e => e.IsBroadcasted() || (e.IsRaisedByCommand(commandId) && !e.IsCommandDeferred()))
                    .Do(e => Con.WriteLine(e.MessageKind.ToConsoleColor(), e.ToString()))
                    .DoIfType<ICommandEvent, ICommandErrorEvent>(
                        e => onError(e.Exception))
                    .CompleteWhenAny(
                        e => (e is IApplicationExitingEvent) || completionPredicate(e));

            // 2. Receiving command results

            var requesting =
                this.ExecuteCommand(commandId, args)
                .TraceO($"{this}", true, _ => string.Join(" ", args))
                ;  

            // Run publisher after subscribing to events published:

            return printing
                .BindSubscriptionBefore(requesting)  
                .OnError(onError)
                .TraceI($"{this}");
        }

        /// <summary>
        /// Cold stream: each subscription opens its own event-bus call, and it completes when an
        /// application-exiting event arrives.
        /// </summary>
        private IObservable<ICommandEvent> Listen()
        {
            return Observable.Create<ICommandEvent>(o =>
            {
                var sourceDisposable = new CancellationDisposable();
                // Linking the tokens lets either channel shutdown or disposal of the subscription
                // cancel both the call and the read.
                var cts = CancellationTokenSource.CreateLinkedTokenSource(ShutdownToken, sourceDisposable.Token);
                var createEventBusRequest = new CreateEventBusRequest
                {
                    SourceId = this.SourceId,
                    ConsumerKind = Proto.ConsumerKind.Process
                };
                var responseStream = this.commandDispatcherClient.CreateEventBus(createEventBusRequest, cancellationToken: cts.Token);
                var observer =
                    responseStream
                    .ResponseStream
                    .Read(cts.Token)
                    .Select(proto => GrpcServerApplicationMessageAdapter.Convert(proto))
                    .CompleteWhen(
                        evt => evt is IApplicationExitingEvent);

                // Disposing this cancels the token, then unsubscribes, then disposes the streaming
                // call.
                return new CompositeDisposable(
                    sourceDisposable,
                    observer.Subscribe(o),
                    responseStream);
            });
        }

        private IObservable<CommandResponse> ExecuteCommand(string commandId, IEnumerable<string> args)
        {
            return Observable.FromAsync(
            async ct =>
            {
                var cts = CancellationTokenSource.CreateLinkedTokenSource(ShutdownToken, ct);
                // If shutdown or unsubscription has already happened, a cancelled status is
                // returned and the server is never contacted.
                if (cts.Token.IsCancellationRequested)
                {
                    return new CommandResponse
                    {
                        CommandStatus = EventType.EtCancelled
                    };
                }
                return await this.ExecuteCommandAsync(commandId, args, cts.Token);
            });
        }
        
        private async Task<CommandResponse> ExecuteCommandAsync(string commandId, IEnumerable<string> args, CancellationToken cancellationToken)
        {
            var commandRequest = new CommandRequest
            {
                SourceId = this.SourceId,
                CommandId = commandId
            };
            // The client's working directory goes in as the first argument, ahead of the caller's
            // arguments; for args "build x", the server receives "--cwd=<dir> build x".
            commandRequest.Args.Add("--cwd=" + Directory.GetCurrentDirectory());
            commandRequest.Args.AddRange(args);

            return await this.commandDispatcherClient.ExecuteCommandAsync(commandRequest, cancellationToken: cancellationToken);
        }

        private readonly CommandDispatcherClient commandDispatcherClient;
        /// <summary>
        /// Shared hot event stream, fed by the single connection that the constructor opens.
        /// </summary>
        private readonly System.Reactive.Subjects.IConnectableObservable<ICommandEvent> hotCommandEventS;
        /// <summary>
        /// Holds the Connect handle; disposing it stops the event-bus subscription.
        /// </summary>
        private readonly IDisposable disposable;
    }
}
