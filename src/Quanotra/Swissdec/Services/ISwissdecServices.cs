using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;

namespace Quanotra.Swissdec.Services
{

	/// <summary>
	/// Provides high level services that access Swissdec services.
	/// </summary>
	public interface ISwissdecServices :
		IEnumerable<object>,
		IDisposable
	{
		/// <summary>
		/// Scheduler shared by the services.
		/// </summary>
		IScheduler Scheduler { get; }

		CaseSettings DefaultCaseSettings { get; }

		Configuration DefaultConfiguration { get; }

		IConsumerService ConsumerService { get; }

		/// <summary>
		/// Returns the PIV service for the given configuration.
		/// </summary>
		IPivService2 GetPivService(ConfigurationId id);
	}
}
