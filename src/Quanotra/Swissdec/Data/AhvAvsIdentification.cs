/*
 * Builds and reads the identification element for one AHV/AVS institution instance. The
 * credentials constructor starts a new element and nests a consumer under the Institution tag,
 * while the XML constructor adopts an existing element as is. Institution re-reads that child on
 * every access, and InstanceId delegates to it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	/// <summary>
	/// Identifies an AHV/AVS instance.
	/// </summary>
	public sealed class AhvAvsIdentification : InstitutionIdentification, IInsuranceIdentification
	{
		public AhvAvsIdentification(Credentials credentials, IInstitutionInstance institutionInstance)
			: base(institutionInstance.Version, SdcTag.AhvAvsIdentification, credentials)
		{
			// The cast throws InvalidCastException when the instance is not an AhvAvsInfo.
			SetElement(SdTag.Institution, new AhvAvsConsumer(SdTag.Institution, (AhvAvsInfo) institutionInstance));
		}

		public AhvAvsIdentification(XElement element, ElmVersion version)
			: base(element, version)
		{
		}

		public override DomainId DomainId
		{
			get { return DomainId.AhvAvs; }
		}

		public override ReceiverId InstanceId
		{
			get { return Institution.InstanceId; }
		}

		public override IReceiverConsumer Institution
		{
			get
			{
				XElement element = Element(SdTag.Institution);
				// Null when the Institution child is absent, in which case InstanceId throws
				// NullReferenceException.
				return element != null ? new AhvAvsConsumer(element, Version) : null;
			}
		}

		protected override IEnumerable<SdcTag> AllowedSdcRootTags
		{
			get
			{
				yield return SdcTag.AhvAvsIdentification;
			}
		}
	}
}
