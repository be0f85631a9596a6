/*
 * Builds ELM request objects for one configuration and consumer. Ping and check-interoperability
 * requests carry the configuration's ElmVersion and DateTime.MinValue. The check request also gets
 * a fixed accented text, a fixed large amount, a second operand and a monitoring ID taken from the
 * consumer info for this configuration. The To* methods only cast objects to the request and
 * response interfaces.
 */
using System;
using Alririo;

namespace Quanotra.Swissdec.Data
{
    public class ElmXmlTypeFactory : ISwissdecTypeFactory
    {
        /// <summary>
        /// Shared instance built on the Debug configuration and the default consumer info.
        /// </summary>
        public static readonly ElmXmlTypeFactory Default =
            new ElmXmlTypeFactory(new ConfigurationId(Configuration.Debug),
                                  ConsumerInfo.Default);

        public ElmXmlTypeFactory(ConfigurationId configurationId, ConsumerInfo consumerInfo)
        {
            ConsumerInfo = consumerInfo;
            ConfigurationId = configurationId;
        }

        public ConsumerInfo ConsumerInfo { get; }
        public ConfigurationId ConfigurationId { get; }
        public Configuration Configuration => ConfigurationId.Configuration;

        public object CreatePingRequest()
        {
            return PingRequest.Create(ConfigurationId.ElmVersion, DateTime.MinValue);
        }

        public object CreateCheckInteropRequest(decimal? secondOperand = null)
        {
            var normalText = "ÄËÖÜÁÉÓÚÀÈÒÙÂÊÔÛ";
            var normalNumber = 999000000000.00m;
            // A null operand becomes 1.00. Either value then goes through Ensure2Decimals before
            // it is placed in the request.
            var secondOperand2 = secondOperand ?? 1.00m;
            var monitoringId = ConsumerInfo.GetMonitoringId(Configuration);

            return new CheckInteropRequest(ConfigurationId.ElmVersion, normalText, normalNumber, secondOperand2.Ensure2Decimals(), DateTime.MinValue, monitoringId);
        }

        public ICheckInteropRequest ToCheckInteropRequest(object request)
        {
            // This is a direct cast, so an object that does not implement the interface throws
            // InvalidCastException instead of giving null.
            return ((ICheckInteropRequest) request);
        }

        public ICheckInteropResponse ToCheckInteropResponse(object response)
        {
            return ((ICheckInteropResponse) response);
        }
    }
}
