/*
 * Base for identifications whose Institution child is a consumer object. Two constructors take
 * credentials or a raw key and password and store the consumer under SdTag.Institution, and one
 * wraps XML. The credentials-only constructor leaves the Institution child for the derived
 * constructor to set.
 */
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public abstract class InstitutionIdentification : ReceiverIdentification, IInstitutionIdentification
	{
		protected InstitutionIdentification(ElmVersion version, SdcTag tag, Credentials credentials, IInstitutionConsumer institutionConsumer)
			: base(version, tag, credentials)
		{
			// The consumer must also derive from SwissdecData, or this cast throws
			// InvalidCastException.
			SetElement(SdTag.Institution, (SwissdecData) institutionConsumer);
		}

		protected InstitutionIdentification(ElmVersion version, SdcTag tag, string key, string password, IInstitutionConsumer institutionConsumer)
			: base(version, tag, key, password)
		{
			SetElement(SdTag.Institution, (SwissdecData) institutionConsumer);
		}

		protected InstitutionIdentification(XElement element, ElmVersion version)
			: base(element, version)
		{
		}


		protected InstitutionIdentification(ElmVersion version, SdcTag tag, Credentials credentials)
			: base(version, tag, credentials)
		{
		}
	}
}
