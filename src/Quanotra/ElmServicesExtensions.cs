namespace Quanotra
{
	using Quanotra.Swissdec;
	using Quanotra.Swissdec.Services;

	public static class ElmServicesExtensions
	{
		/// <summary>
		/// Unlike the repository helpers, the defaults here are Debug and V4.
		/// </summary>
		public static IEivService GetEivService(this IElmServices self, Configuration configuration = Configuration.Debug, ElmVersion version = ElmVersion.V4)
		{
			return self.GetEivService (new ConfigurationId (configuration, version.ToDecimal ()));
		}
	}
}
