/*
 * Fetches an IPivService2 from ISwissdecServices using a configuration, Prod by default, and a
 * nullable decimal version that goes into the ConfigurationId as given, null when omitted.
 */
namespace Quanotra
{
	using Quanotra.Swissdec;
	using Quanotra.Swissdec.Services;

	public static class SwissdecServicesExtensions
	{
		public static IPivService2 GetPivService(this ISwissdecServices self, Configuration configuration = Configuration.Prod, decimal? version = null)
		{
			return self.GetPivService (new ConfigurationId (configuration, version));
		}
	}
}
