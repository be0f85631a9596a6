/*
 * Exposes consumer info and a gRPC client channel, creates a dispatcher for a transmitter port,
 * and exchanges messages either as a duplex stream through a message adapter or by running a
 * producer epic on an optional scheduler.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Alririo;
using Alririo.Epics;
using Alririo.Grpc.Client;
using Alririo.Reactive.Linq;
using Quanotra.Swissdec;
using Quanotra.Swissdec.Messages;

namespace Quanotra.Swissdec.Services
{
	public interface IConsumerService :
		IDisposable
	{
		ConsumerInfo ConsumerInfo { get; }

		IGrpcClientChannel Channel { get; }

		void CreateDispatcher(int transmitterPort);

		IObservable<IMessage> DuplexChannel(IObservable<IMessage> requestS, IMessageAdapter messageAdapter);

		IObservable<IMessage> Run
		 (
			Epic<Bundle<IMessage, IMessage>, IMessage> producer,
			IMessageAdapter messageAdapter,
			IScheduler scheduler = null
		 );
	}
}
