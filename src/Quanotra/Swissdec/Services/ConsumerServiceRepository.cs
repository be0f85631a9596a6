/*
 * Shares one consumer service per service address, creating it through the caller's factory when
 * an address has no entry yet and handing the address back to the underlying repository on
 * Release.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Alririo.Collections;
using Alririo.Grpc;
using Alririo.Grpc.Client;

namespace Quanotra.Swissdec.Services
{
	public class ConsumerServiceRepository : IConsumerServiceRepository
	{
		public IConsumerService Get(IGrpcClientChannel clientChannel, Func<IGrpcClientChannel, IConsumerService> serviceFactory)
		{
			// A missing channel or factory gives null instead of an entry, so callers must expect
			// a null service.
			if (clientChannel == null || serviceFactory == null)
			{
				return null;
			}

			var result = this.repo.GetOrAdd(clientChannel.ServiceUri, _ => serviceFactory(clientChannel));
			return result;
		}

		public void Release(IConsumerService service)
		{
			if (service != null)
			{
				this.repo.Release(service.Channel.ServiceUri);
			}
		}

		public void Dispose()
		{
			this.repo.Dispose();
		}

		public IEnumerator<IConsumerService> GetEnumerator()
		{
			return this.repo.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		readonly Repository<Uri, IConsumerService> repo = new Repository<Uri, IConsumerService>();
	}


}
