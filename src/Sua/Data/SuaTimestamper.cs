/*
 * A shared stamper for SUA Ping and CheckInteroperability messages that uses the common control
 * behaviour unchanged.
 */
using Quanotra.Swissdec.Services.Common;

namespace Sua.Data
{
    public class SuaTimestamper : ControlTimestamper
    {
        public static readonly SuaTimestamper Instance = new SuaTimestamper ();
    }
}
