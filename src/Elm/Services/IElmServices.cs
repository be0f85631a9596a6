/*
 * Extends the Swissdec and store service sets with consumer info, a cantons-of-taxation flag, the
 * polling, completion and result integration services, and Eiv lookup.
 */
using Elm.Storage;
using Quanotra.Swissdec;
using Quanotra.Swissdec.Services;

namespace Elm.Services
{
	public interface IElmServices : ISwissdecServices, IStoreServices
	{
		ConsumerInfo ConsumerInfo { get; }

		bool InstantiateCantonsOfTaxation { get; }

		IPollingService PollingService { get; }

		ICompletionService CompletionService { get; }

		IResultIntegrationService ResultIntegrationService { get; }

		IEivService GetEivService(ConfigurationId id);
	}
}
