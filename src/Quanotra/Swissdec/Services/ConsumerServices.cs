/*
 * Holds one consumer service and its teardown. The service is either supplied directly and
 * disposed here, or taken from a repository over a gRPC client channel for the given URI and
 * released back to that repository on Dispose.
 */
using Alririo.Grpc;
using Alririo.Grpc.Client;
using Alririo.Reactive;
using Quanotra.Swissdec;
using System;
using System.Reactive.Disposables;

namespace Quanotra.Swissdec.Services
{
    public class ConsumerServices
        : IConsumerServices
    {
        public ConsumerServices(IConsumerService consumerService)
        {
            ConsumerService = consumerService;

            // A directly supplied service is owned here, and a null one is skipped.
            disposable = Disposable.Create
            (
                () =>
                {
                    ConsumerService?.Dispose();
                }
            );
        }

        public ConsumerServices(ISwissdecServicesRepositories repositories, ConsumerKind consumerKind, Uri consumerServiceUri)
        {
            // Without a URI, or when the repository of consumer services is null, ConsumerService
            // stays null.
            if (consumerServiceUri != null)
            {
                var consumerChannel  = repositories.GrpcChannelRepository.GetClientChannel(consumerServiceUri, default(IGrpcChannelFactory));

                ConsumerService = repositories.ConsumerServiceRepository?.Get(consumerChannel, channel => new ConsumerService(channel, consumerKind));
            }

            disposable = Disposable.Create
            (
                () =>
                {
                    repositories.ConsumerServiceRepository.Release(ConsumerService);
                }
            );
        }

        public IConsumerService ConsumerService { get; }

        public void Dispose()
        {
            disposable.Dispose();
        }

        private readonly IDisposable disposable;
    }
}
