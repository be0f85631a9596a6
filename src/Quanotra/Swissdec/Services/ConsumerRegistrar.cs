/*
 * Registers a consumer description and, when a service address is given, borrows a consumer
 * service and its gRPC channel from the shared repositories, giving both back on Dispose.
 */
using System;
using System.Reactive.Disposables;
using Alririo.Collections;
using Alririo.Grpc.Client;

namespace Quanotra.Swissdec.Services
{
	public class ConsumerRegistrar : IConsumerRegistrar
	{

		public ConsumerRegistrar(ISwissdecServicesRepositories repositories, ConsumerInfo consumerInfo, Uri consumerServiceUri)
		{
			// Continues with the instance that Register returns, so the factory below builds the
			// service from the registered value rather than from the argument.
			consumerInfo = ConsumerInfo.Register(consumerInfo);
			if (consumerServiceUri != null)
			{
				var consumerChannel = repositories.GrpcChannelRepository.GetConsumerChannel(consumerServiceUri);
				this.ConsumerService = repositories.ConsumerServiceRepository.Get(consumerChannel, channel => new ConsumerService(channel, consumerInfo));
				// Service release is added before channel release, so the service is handed back
				// before the channel it uses; without an address ConsumerService stays null and
				// Dispose has nothing to release.
				this.disposable.Add(Disposable.Create(() => repositories.ConsumerServiceRepository.Release(this.ConsumerService)));
				this.disposable.Add(Disposable.Create(() => repositories.GrpcChannelRepository.Release(consumerChannel)));
			}
		}

		public IConsumerService ConsumerService { get; }

		public void Dispose()
		{
			this.disposable.Dispose();
		}

		readonly CompositeDisposable disposable = new CompositeDisposable();
	}
}
