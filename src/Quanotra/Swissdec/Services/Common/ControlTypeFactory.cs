using System;
using Alririo;
using Alririo.Xml;

namespace Quanotra.Swissdec.Services.Common
{
    /// <summary>
    /// Ping and CheckInteroperability requests of a standard with the common 20180901 types; the
    /// user agent and monitoring id come from the consumer info for the configuration, the time
    /// is stamped when the request is sent.
    /// </summary>
    public class ControlTypeFactory : ISwissdecTypeFactory
    {
        public ControlTypeFactory(ConfigurationId configurationId, ConsumerInfo consumerInfo, IXmlTypeConverter converter)
        {
            ConfigurationId = configurationId;
            ConsumerInfo = consumerInfo;
            Converter = converter;
        }

        public ConfigurationId ConfigurationId { get; }
        public ConsumerInfo ConsumerInfo { get; }
        public IXmlTypeConverter Converter { get; }
        public Configuration Configuration => ConfigurationId.Configuration;

        public object CreatePingRequest()
        {
            return new PingType
            {
                UserAgent = UserAgentType.Convert (ConsumerInfo.GetUserAgent (Configuration)),
                SystemDateTime = DateTime.MinValue,
                MonitoringID = ConsumerInfo.GetMonitoringId (Configuration),
            };
        }

        /// <summary>
        /// The same probes as for ELM: accented capitals and a twelve-digit amount; the second
        /// operand defaults to 1.00.
        /// </summary>
        public object CreateCheckInteropRequest(decimal? secondOperand = null)
        {
            return new CheckInteroperabilityType
            {
                UserAgent = UserAgentType.Convert (ConsumerInfo.GetUserAgent (Configuration)),
                UmlautString = "ÄËÖÜÁÉÓÚÀÈÒÙÂÊÔÛ",
                FirstOperand = 999000000000.00m,
                SecondOperand = (secondOperand ?? 1.00m).Ensure2Decimals (),
                SystemDateTime = DateTime.MinValue,
                MonitoringID = ConsumerInfo.GetMonitoringId (Configuration),
            };
        }

        public ICheckInteropRequest ToCheckInteropRequest(object request)
        {
            return new ControlCheckInteropRequest ((CheckInteroperabilityType) request, Converter);
        }

        public ICheckInteropResponse ToCheckInteropResponse(object response)
        {
            return new ControlCheckInteropResponse ((CheckInteroperabilityResponseType) response);
        }
    }
}
