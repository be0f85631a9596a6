/*
 * Runs a SUA message hub. Consumer channels plug into a hot-plug hub. Their combined output feeds
 * an engine that bundles messages with always-matching options and traces them, and the engine's
 * output is fed back to the channels on the service scheduler. The loop is published and connected
 * in the constructor, and disposing the service releases the connection, the publisher and the hub
 * together.
 */
using System;
using System.Diagnostics;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;

using Alririo;
using Alririo.Collections;
using Alririo.Diagnostics;
using Alririo.Epics;
using Alririo.Linq;
using Alririo.Reactive.Linq;

using Quanotra.Swissdec;
using Quanotra.Swissdec.Messages;

using Quanotra.Swissdec.Consumer;



namespace Sua.Services
{
	public class SuaService
		: ISuaService
	{
		public SuaService(SuaServiceId id)
		{
			// Bundler predicates: any input matches any output and any completion, and no message
			// is ever treated as a standalone input or output event.
			bool Match(IMessage inputMessage, IMessage outputMessage)           => true;
			bool MatchCompletion(IMessage inputMessage, IMessage outputMessage) => true;
			bool IsInputEvent(IMessage inputMessage)                            => false;
			bool IsOutputEvent(IMessage outputMessage)                          => false;

			this.Id = id;

			IBundlerOptions<IMessage, IMessage> bundlerOptions = new BundlerOptions<IMessage, IMessage>(Match, MatchCompletion, IsInputEvent, IsOutputEvent);
			Epic<IMessage, IMessage>            engine         = responseS => responseS.BundleIO(HandleBundles, bundlerOptions).Debug(x => x, e => e, c => c, s => s, u => u);

			// Channel output is shared into the engine, and engine output goes back to the
			// channels on Scheduler. Publish makes the loop hot, and Connect below starts it.
			var publisher = this.consumers.Epic.TraceIO("Sua.channels").ShareInput("SHR").FeedbackLoop(engine.TraceIO("Sua.engine"), this.Scheduler).Publish("PUB");

			this.disposable = new CompositeDisposable
			(
				publisher.Connect(),
				publisher,
				this.consumers
			);
		}



		public SuaServiceId       Id { get; }

		public void Dispose()
		{
			// The trace lines bracket disposal, so the log shows when teardown of the loop starts
			// and ends.
			TraceMT.WriteLine(">> SuaService[{0}].Dispose()", this.Id);
			this.disposable.Dispose();
			TraceMT.WriteLine("<< SuaService[{0}].Dispose()", this.Id);
		}


		public IDisposable Plug(ConsumerKind channelOwner, Epic<IMessage, IMessage> channel)
		{
			// Each plugged channel first receives a ConsumerClientStarted message tagged with
			// CabRefId, merged into its input on Scheduler.
			var clientStartedMessage = SuaMessage.ForSalaires(this.CabRefId, ConsumerClientStarted.Default);
			var clientStartedS       = Observable.Return<IMessage>(clientStartedMessage, this.Scheduler);

			return this.consumers.Plug(channel.EnhanceInput(inputS => inputS.Merge(clientStartedS), "ENH"));
		}


		public void RunCommand(string command, string args)
		{
			throw new NotImplementedException();
		}


		public IDisposable Subscribe(IObserver<IMessage> observer)
		{
			return this.consumers.Subscribe(observer);
		}


		public override string ToString() => $"{base.ToString()}.{this.Id}";



		private string CabRefId       => this.Id.CabReferenceId;
		private IScheduler Scheduler  => this.Id.Services.Scheduler;



		/// <summary>
		/// Output comes from Observable.Empty, with the traced bundle stream attached through
		/// BindSubscription. Bundles are not mapped to messages here.
		/// </summary>
		internal static IObservable<IMessage> HandleBundles(IObservable<Bundle<IMessage, IMessage>> bundleS)
		{
			return
				Observable.Empty<IMessage>().BindSubscription
				(
					bundleS.Debug(x => x, e => e, c => c, s => s, u => u)
				);
		}


		private readonly CompositeDisposable                         disposable;

		private readonly HotPlugEpic<IMessage, IMessage>             consumers              = new HotPlugEpic<IMessage, IMessage>();
	}
}
