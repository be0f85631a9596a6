/*
 * Consumer identity and kind, a user agent and monitoring ID per configuration, and a source of
 * request IDs.
 */
using Alririo.Xml.Security;
using Quanotra.Swissdec.Services;

namespace Quanotra.Swissdec.Services
{
	public interface IConsumerSettings
	{
		ConsumerInfo ConsumerInfo { get; }

		ConsumerKind ConsumerKind { get; }

		IUserAgent GetUserAgent(Configuration configuration);

		string GetMonitoringId(Configuration configuration);

		string NextRequestId();
	}
}
