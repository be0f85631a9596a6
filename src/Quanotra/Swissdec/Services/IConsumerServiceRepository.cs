/*
 * Gets a consumer service for a gRPC client channel, given a factory that builds a service from a
 * channel, and releases it afterwards.
 */
using System;
using System.Collections.Generic;
using Alririo.Grpc.Client;

namespace Quanotra.Swissdec.Services
{
	public interface IConsumerServiceRepository : IEnumerable<IConsumerService>, IDisposable
	{
		IConsumerService Get(IGrpcClientChannel clientChannel, Func<IGrpcClientChannel, IConsumerService> serviceFactory);

		void Release(IConsumerService service);
	}
}
