/*
 * Identifies a KtgAmc receiver by credentials plus an Institution child that holds a
 * KtgAmcConsumer built from a CommonInsuranceInfo. The XML constructor wraps an existing element
 * whose only allowed root tag is KtgAmc.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class KtgAmcIdentification : InstitutionIdentification, IInsuranceIdentification, IInstitutionIdentification
	{
		public KtgAmcIdentification(Credentials credentials, IInstitutionInstance institutionInstance)
			: base(institutionInstance.Version, SdcTag.KtgAmcIdentification, credentials)
		{
			// institutionInstance must be a CommonInsuranceInfo, or the cast throws
			// InvalidCastException.
			SetElement(SdTag.Institution, new KtgAmcConsumer(SdTag.Institution, (CommonInsuranceInfo) institutionInstance));
		}

		public KtgAmcIdentification(XElement element, ElmVersion version)
			: base(element, version)
		{
		}


		public override Quanotra.Swissdec.DomainId DomainId
		{
			get
			{
				return DomainId.KtgAmc;
			}
		}

		/// <summary>
		/// Taken from the Institution child, so that element must exist when this is read.
		/// </summary>
		public override ReceiverId InstanceId
		{
			get
			{
				return Institution.InstanceId;
			}
		}


		public override IReceiverConsumer Institution
		{
			get
			{
				var element = Element(SdTag.Institution);
				if (element == null)
				{
					return null;
				}
				return new KtgAmcConsumer(element, Version);
			}
		}

		protected override IEnumerable<SdcTag> AllowedSdcRootTags
		{
			get
			{
				yield return SdcTag.KtgAmc;
			}
		}
	}
}
