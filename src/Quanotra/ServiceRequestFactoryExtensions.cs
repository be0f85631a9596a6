/*
 * Indexes service request factories by their specific receiver reference id, so the factory for a
 * receiver can be looked up directly.
 */
using Quanotra.Swissdec;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Data = Quanotra.Swissdec.Data;

namespace Quanotra
{
	public static class ServiceRequestFactoryExtensions
	{
		public static ImmutableDictionary<ReceiverId, Data.ServiceRequestFactory> GroupByReceiverIds
		(
			this IEnumerable<Data.ServiceRequestFactory> self
		)
		{
			// CreateRange throws if two different factories share a receiver id, rather than
			// letting one replace the other.
			return
				ImmutableDictionary.CreateRange
				(
					self.Select
					(
						requestFactory => CreateGroupItem(requestFactory)
					)
				);
		}


		private static KeyValuePair<ReceiverId, Data.ServiceRequestFactory> CreateGroupItem(Data.ServiceRequestFactory requestFactory)
		{
			return new KeyValuePair<ReceiverId, Data.ServiceRequestFactory>
			(
				requestFactory.SpecificReceiverReferenceId.EnsureNonNull(),
				requestFactory
			);
		}

	}
}
