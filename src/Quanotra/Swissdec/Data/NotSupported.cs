/*
 * Status marker with no data that, as a True, converts to true.
 */
namespace Quanotra.Swissdec.Data
{
    public class NotSupported : True, INotSupported
    {
    }
}
