using Quanotra.Swissdec.Services.Common;

namespace Kle.Data
{
    /// <summary>
    /// The Ping and CheckInteroperability messages of the KLE (IncidentDeclaration 20180901) service types.
    /// </summary>
    public class KleXmlTypeConverter : ControlXmlTypeConverter
    {
        public const string ServiceNamespace = "http://www.swissdec.ch/schema/id/20180901/IncidentDeclarationServiceTypes";

        public static readonly KleXmlTypeConverter Instance = new KleXmlTypeConverter ();

        public KleXmlTypeConverter()
            : base (ServiceNamespace)
        {
        }
    }
}
