/*
 * Holds a static PaulService reference and adds routing services to the service collection it is
 * given.
 */
namespace Quanotra.Swissdec.Services.Paul
{
    using Microsoft.Extensions.DependencyInjection;

    class BackendConfiguration
    {
        public static PaulService Service;

        public void ConfigureServices(IServiceCollection services)
        {
            services.AddRouting();
        }
    }
}
