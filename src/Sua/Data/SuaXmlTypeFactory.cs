/*
 * Builds SUA Ping and CheckInteroperability requests with the shared SUA converter, so callers
 * supply only the configuration and consumer info.
 */
using Quanotra.Swissdec;
using Quanotra.Swissdec.Services.Common;

namespace Sua.Data
{
    public class SuaXmlTypeFactory : ControlTypeFactory
    {
        public SuaXmlTypeFactory(ConfigurationId configurationId, ConsumerInfo consumerInfo)
            : base (configurationId, consumerInfo, SuaXmlTypeConverter.Instance)
        {
        }
    }
}
