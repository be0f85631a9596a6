using Quanotra.Swissdec.Services.Common;

namespace Sua.Data
{
    /// <summary>
    /// The Ping and CheckInteroperability messages of the SUA (OrganizationAuthentication 20190301) service types.
    /// </summary>
    public class SuaXmlTypeConverter : ControlXmlTypeConverter
    {
        public const string ServiceNamespace = "http://www.swissdec.ch/schema/oa/20190301/OrganizationAuthenticationServiceTypes";

        public static readonly SuaXmlTypeConverter Instance = new SuaXmlTypeConverter ();

        public SuaXmlTypeConverter()
            : base (ServiceNamespace)
        {
        }
    }
}
