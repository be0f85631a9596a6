/*
 * Exposes the store naming service by returning StoreNamingService.Instance on each read.
 */
using Quanotra.Swissdec.Storage.Files;

namespace Quanotra.Swissdec.Storage
{
    public static class StoreNamingServiceRepository
    {
        public static IStoreNamingService NamingService
        {
            get
            {
                return StoreNamingService.Instance;
            }
        }
    }
}
