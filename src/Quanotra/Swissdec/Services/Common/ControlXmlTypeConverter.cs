using Alririo.Xml;

namespace Quanotra.Swissdec.Services.Common
{
    /// <summary>
    /// Converter of the Ping and CheckInteroperability messages of one service-types namespace.
    /// </summary>
    public class ControlXmlTypeConverter : XmlTypeAnonymousConverter
    {
        public ControlXmlTypeConverter(string serviceNamespace)
            : this (new ControlXmlTypes (serviceNamespace))
        {
        }

        private ControlXmlTypeConverter(ControlXmlTypes types)
            : base (types, types, null, true)
        {
        }
    }
}
