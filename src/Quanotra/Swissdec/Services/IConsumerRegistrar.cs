/*
 * A disposable holder that exposes one consumer service.
 */
using System;
using Alririo.Grpc.Client;
using Quanotra.Swissdec;

namespace Quanotra.Swissdec.Services
{
	public interface IConsumerRegistrar : IDisposable
	{
		IConsumerService ConsumerService { get; }
	}
}
