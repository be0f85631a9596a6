/*
 * A ControlTypeFactory for the given configuration and consumer that always converts with the
 * shared KleXmlTypeConverter instance.
 */
using Quanotra.Swissdec;
using Quanotra.Swissdec.Services.Common;

namespace Kle.Data
{
    public class KleXmlTypeFactory : ControlTypeFactory
    {
        public KleXmlTypeFactory(ConfigurationId configurationId, ConsumerInfo consumerInfo)
            : base (configurationId, consumerInfo, KleXmlTypeConverter.Instance)
        {
        }
    }
}
