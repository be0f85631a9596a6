namespace Quanotra
{
	using Quanotra.Swissdec;
	using Quanotra.Swissdec.Services;

	public static class ElmServicesExtensions
	{
		/// <summary>
		/// Unlike the repository helpers, the defaults here are Dev and V40.
		/// </summary>
		public static IEivService GetEivService(this IElmServices self, Configuration configuration = Configuration.Dev, ElmVersion version = ElmVersion.V40)
		{
			return self.GetEivService (new ConfigurationId (configuration, version.ToDecimal ()));
		}
	}
}
