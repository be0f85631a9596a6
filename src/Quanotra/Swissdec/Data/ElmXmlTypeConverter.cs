/*
 * Hands the ELM serializer and resolver singletons to the base anonymous converter, together with
 * null and false as its last two arguments.
 */
using Alririo.Xml;
using System.Xml.Serialization;

namespace Quanotra.Swissdec.Data
{
    public class ElmXmlTypeConverter : XmlTypeAnonymousConverter
    {
        public static readonly ElmXmlTypeConverter Instance = new ElmXmlTypeConverter();

        public ElmXmlTypeConverter()
            : base(ElmXmlTypeSerializer.Instance, ElmXmlTypeResolver.Instance, null, false)
        {
        }
    }
}
