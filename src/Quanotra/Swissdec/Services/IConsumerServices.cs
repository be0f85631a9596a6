/*
 * Disposable holder exposing a single consumer service.
 */
using System;
using Quanotra.Swissdec.Services;

namespace Quanotra.Swissdec.Services
{
	public interface IConsumerServices : IDisposable
	{
		IConsumerService ConsumerService { get; }
	}
}
