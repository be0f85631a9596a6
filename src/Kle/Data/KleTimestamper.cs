/*
 * Adds no members to ControlTimestamper; Instance is a shared ready-made object.
 */
using Quanotra.Swissdec.Services.Common;

namespace Kle.Data
{
    public class KleTimestamper : ControlTimestamper
    {
        public static readonly KleTimestamper Instance = new KleTimestamper ();
    }
}
