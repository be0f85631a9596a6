/*
 * Builds the ConfigurationId from the given configuration, Development by default, and the version
 * of the default case settings.
 */
using Quanotra.Swissdec;

namespace Elm.Services
{
	public static class ElmServicesExtensions
	{
		public static IEivService GetEivService(this IElmServices self, Configuration configuration = Configuration.Development)
		{
			return self.GetEivService(new ConfigurationId(configuration, self.DefaultCaseSettings.Version));
		}
	}
}
