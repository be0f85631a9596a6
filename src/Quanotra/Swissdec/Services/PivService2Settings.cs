/*
 * Immutable bundle of id, middleware and type factory that PivService2 reads.
 */
namespace Quanotra.Swissdec.Services
{
    public record PivService2Settings(ConfigurationId ConfigurationId, PivMiddleware Middleware, ISwissdecTypeFactory TypeFactory)
    {
    }
}
