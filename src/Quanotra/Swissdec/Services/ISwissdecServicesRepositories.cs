/*
 * Extends the store repositories with one repository per service type: gRPC channels, consumer,
 * completion, result integration, Eiv, Piv, Paul and Sua services, so a host reaches all of them
 * through one object.
 */
using Sua.Services;

namespace Quanotra.Swissdec.Services
{
	public interface ISwissdecServicesRepositories : IStoreServicesRepositories
	{
		Alririo.Grpc.Client.IGrpcClientChannelRepository GrpcChannelRepository { get; }

		IConsumerServiceRepository ConsumerServiceRepository { get; }

		ICompletionServiceRepository CompletionServiceRepository { get; }

		IResultIntegrationServiceRepository ResultIntegrationServiceRepository { get; }

		IEivServiceRepository EivServiceRepository { get; }

		IPivService2Repository PivService2Repository { get; }

		IPaulServiceRepository PaulServiceRepository { get; }

		ISuaServiceRepository SuaServiceRepository { get; }
	}
}
