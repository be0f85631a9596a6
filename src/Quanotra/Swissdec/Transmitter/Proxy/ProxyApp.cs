/*
 * Runs one command on a remote application from the console and blocks until that command's
 * outcome arrives. Run gets the remote application from the binder and subscribes to its event
 * bus, filtered to this call's context. It then starts the command, plus a ping every three
 * seconds. Log events are printed as they arrive; completion, error, release and
 * application-exiting events set the process exit code, record the first exit message and signal a
 * shared reset event. Leaving the subscription's using block waits on that event, prints the kept
 * message and unsubscribes.
 */
using Alririo;
using Alririo.ConsoleUI;
using Alririo.Diagnostics;
using Alririo.Linq;
using Alririo.Runtime.Remoting;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;

namespace Quanotra.Swissdec.Transmitter.Proxy
{
    public class ProxyApp : IDisposable
    {
        /// <summary>
        /// Without a caller context, a fresh Guid is used, so only events carrying that Guid or no
        /// context at all get through the filter in Subscribe.
        /// </summary>
        public void Run(ServerProxyBinder binder, object context, params string[] args)
        {
            RunCommand(application: binder.Consume<IRemoteApplication>(),
                       context: context ?? Guid.NewGuid(),
                       args: args);
        }

        public void Dispose()
        {
            disposable.Dispose();
        }

        void RunCommand(IRemoteApplication application, object context, IEnumerable<string> args)
        {
            // The inner using is disposed first, and its Dispose blocks on released, so RunCommand
            // returns only after a terminal event or error, while the reset event is still alive.
            using (var released = new ManualResetEvent(initialState: false))
            using (Subscribe(application.EventBus, context, released))
            {
                // The merged stream never completes, because the interval never ends; it stops by
                // error, such as a failed ping, or by disposing this object.
                // SingleAssignmentDisposable throws on a second assignment, so one instance runs
                // one command. The command gets the working directory prepended, e.g. ["send"]
                // becomes ["--cwd=C:\work", "send"].
                disposable.Disposable =
                    Observable.Merge
                    (
                        Observable.Return(Unit.Default).Do(_ => application
                            .ExecuteCommand(context: context, args: args.StartWith($"--cwd={Directory.GetCurrentDirectory()}").ToArraySlim()))
                            .Trace($"Client.Proxy.RunCommand({args.ToStringInline()})"),

                        Observable.Interval(TimeSpan.FromSeconds(3)).Do(_ => application.Ping<IRemoteApplication>()).ToVoid()
                            .Trace($"Client.Proxy.PingApp()")
                    )
                    .Subscribe(Actions.Nop, e => OnError(e, released), () => released.Set());
            }
        }

        /// <summary>
        /// The returned disposable blocks in Dispose until released is set, then shows the exit
        /// message and drops both subscriptions.
        /// </summary>
        IDisposable Subscribe(IEventBus eventBus, object context, ManualResetEvent released)
        {
            IDisposable remoteEventsSubscription;
            IObservable<IEvent> remoteEvents;

            // On Mono, events go to a local MarshalByRefObject subject registered with the bus and
            // removed by its id. Elsewhere, the bus's RemoteEvents observable is subscribed
            // directly and needs no extra teardown.
            if (Platform.Mono)
            {
                var proxy = new RemoteEventsProxy();
                var proxyId = eventBus.SubscribeEx(proxy);
                remoteEventsSubscription = Disposable.Create(() => eventBus.Unsubscribe(proxyId));
                remoteEvents = proxy;
            }
            else
            {
                remoteEventsSubscription = Disposable.Empty;
                remoteEvents = eventBus.RemoteEvents;
            }

            var subscription =
                remoteEvents
                    .Where(e => e.CommandContext == null || Object.Equals(context, e.CommandContext))
                    .Trace($"Client.Proxy.remoteEvent")
                    .Subscribe(x => OnNext(x, released),
                               e => OnError(e, released),
                               () => released.Set());

            return Disposable.Create(() =>
            {
                released.WaitOne();

                DisplayExitMessage();

                // Remoting failures while unsubscribing are ignored; any other exception
                // propagates out of Dispose.
                try
                {
                    subscription.Dispose();
                    remoteEventsSubscription.Dispose();
                }
                catch (Exception e) when (e.IsRemotingException())
                {
                }
            });
        }

        void SetExitMessage(ExitMessage exitMessage)
        {
            // Only the first non-null message is kept; later outcomes cannot overwrite it.
            if (exitMessage != null)
                Interlocked.CompareExchange(ref this.exitMessage, exitMessage, null);
        }

        void DisplayExitMessage()
        {
            // Taking the message and clearing the field in one step prints it at most once.
            var exitMessage = Interlocked.Exchange(ref this.exitMessage, null);

            if (exitMessage != null)
            {
                TraceMT.WriteLine($"#### ExitMessage = {exitMessage.Message}");
                Con.WriteLine(exitMessage.MessageKind.ToConsoleColor(), exitMessage.Message);
            }
        }

        /// <summary>
        /// Events that match none of these interfaces are ignored. An event implementing several is
        /// handled by the first match in this order. Any exception from a handler becomes an error
        /// outcome.
        /// </summary>
        void OnNext(IEvent self, ManualResetEvent released)
        {
            try
            {
                if (self is ICommandLogEvent)
                    Process(self as ICommandLogEvent);

                else if (self is IClientReleasedEvent)
                    Process(self as IClientReleasedEvent, released);

                else if (self is ICommandCompletedEvent)
                    Process(self as ICommandCompletedEvent, released);

                else if (self is ICommandErrorEvent)
                    Process(self as ICommandErrorEvent, released);

                else if (self is IApplicationExitingEvent)
                    Process(self as IApplicationExitingEvent, released);
            }
            catch (Exception e)
            {
                OnError(e, released);
            }
        }

        /// <summary>
        /// A remoting exception only releases the waiter, leaving exit code and message untouched.
        /// Any other exception sets -1 and records its text prefixed with "sd -- ERROR:". The
        /// finally block releases the waiter even if recording fails.
        /// </summary>
        void OnError(Exception self, ManualResetEvent released)
        {
            try
            {
                if (!self.IsRemotingException())
                {
                    Environment.ExitCode = -1;
                    SetExitMessage(self.ToExitMessage());
                }
            }
            finally
            {
                released.Set();
            }
        }

        void Process(ICommandLogEvent self)
        {
            Con.WriteLine(self.MessageKind.ToConsoleColor(), $"{self}");
        }

        void Process(ICommandCompletedEvent self, ManualResetEvent released)
        {
            try
            {
                // A completed or released command exits with 0; error and application-exiting
                // events exit with -1. The first of them decides.
                if (this.exitMessage == null)
                    Environment.ExitCode = 0;
                SetExitMessage(self.ToExitMessage());
            }
            finally
            {
                released.Set();
            }
        }

        void Process(ICommandErrorEvent self, ManualResetEvent released)
        {
            try
            {
                // This always overrides a previous 0. For example, completion followed by error
                // exits with -1, yet the completion's message stays the one displayed.
                Environment.ExitCode = -1;
                SetExitMessage(self.ToExitMessage());
            }
            finally
            {
                released.Set();
            }
        }

        void Process(IClientReleasedEvent self, ManualResetEvent released)
        {
            try
            {
                // The release that follows an error keeps the error's exit code.
                if (this.exitMessage == null)
                    Environment.ExitCode = 0;
                SetExitMessage(self.ToExitMessage());
            }
            finally
            {
                released.Set();
            }
        }

        void Process(IApplicationExitingEvent self, ManualResetEvent released)
        {
            try
            {
                Environment.ExitCode = -1;
                SetExitMessage(self.ToExitMessage());
            }
            finally
            {
                released.Set();
            }
        }

        readonly SingleAssignmentDisposable disposable = new SingleAssignmentDisposable();
        /// <summary>
        /// Holds the first recorded outcome. It is written through Interlocked from event and error
        /// callbacks and cleared when displayed.
        /// </summary>
        ExitMessage exitMessage;
    }

    public class ExitMessage
    {
        public string Message;
        public EventMessageKind MessageKind;
    }

    public static class Mixins
    {
        /// <summary>
        /// The message is the event's ToString, the same text that log events print.
        /// </summary>
        public static ExitMessage ToExitMessage(this IEvent self)
        {
            return new ExitMessage
            {
                Message     = self.ToString(),
                MessageKind = self.MessageKind
            };
        }

        public static ExitMessage ToExitMessage(this Exception self)
        {
            return new ExitMessage
            {
                Message     = string.Format("sd -- ERROR: {0}", self.ToString()),
                MessageKind = EventMessageKind.Error
            };
        }
    }

    /// <summary>
    /// Being MarshalByRefObject, it is passed to the remote bus by reference, so the bus's calls
    /// run here and are relayed to local subscribers.
    /// </summary>
    public class RemoteEventsProxy : MarshalByRefObject, ISubject<IEvent>
    {
        public override object InitializeLifetimeService()
        {
            // By returning null, the lease never expires which is what we need for our proxy.
            return null;
        }

        public void OnNext(IEvent e)
        {
            this.subject.OnNext(e);
        }

        public void OnError(Exception e)
        {
            this.subject.OnError(e);
        }

        public void OnCompleted()
        {
            this.subject.OnCompleted();
        }

        public IDisposable Subscribe(IObserver<IEvent> observer)
        {
            return this.subject.Subscribe(observer);
        }

        /// <summary>
        /// A plain Subject forwards each call only to observers subscribed at that moment and
        /// buffers nothing.
        /// </summary>
        readonly Subject<IEvent> subject = new Subject<IEvent>();
    }
}
