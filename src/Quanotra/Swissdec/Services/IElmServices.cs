/*
 * Combines the Swissdec and store service sets with polling, completion and result-integration
 * services, a cantons-of-taxation switch, and IEivService lookup by ConfigurationId.
 */
using System.Reactive;
using System.Reactive.Linq;

namespace Quanotra.Swissdec.Services
{
	public interface IElmServices : ISwissdecServices, IStoreServices
	{
		bool					InstantiateCantonsOfTaxation { get; }
		IPollingService			PollingService { get; }
		ICompletionService		CompletionService { get; }
		IResultIntegrationService	ResultIntegrationService { get; }

		IEivService				GetEivService(ConfigurationId id);
	}
}
