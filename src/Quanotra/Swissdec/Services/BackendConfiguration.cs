using Microsoft.Extensions.DependencyInjection;

namespace Quanotra.Swissdec.Services
{
    class BackendConfiguration
    {
        /// <summary>
        /// Static, so every instance shares one value.
        /// </summary>
        public static PaulService Service;

        public void ConfigureServices(IServiceCollection services)
        {
            // Registers only the services that ASP.NET Core routing needs.
            services.AddRouting();
        }
    }
}
