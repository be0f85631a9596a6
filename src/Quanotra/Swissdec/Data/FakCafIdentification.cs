/*
 * Identifies a FakCaf receiver by credentials plus an Institution child that holds a
 * FakCafConsumer. The credentials constructor builds that consumer from a FakCafInfo. The XML
 * constructor wraps an existing element whose only allowed root tag is FakCaf.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class FakCafIdentification : InstitutionIdentification, IInsuranceIdentification, IInstitutionIdentification
	{
		public FakCafIdentification(Credentials credentials, IInstitutionInstance institutionInstance)
			: base(institutionInstance.Version, SdcTag.FakCafIdentification, credentials)
		{
			// institutionInstance must be a FakCafInfo, or the cast throws InvalidCastException.
			SetElement(SdTag.Institution, new FakCafConsumer(SdTag.Institution, (FakCafInfo) institutionInstance));
		}

		public FakCafIdentification(XElement element, ElmVersion version)
			: base(element, version)
		{
		}


		public override Quanotra.Swissdec.DomainId DomainId
		{
			get
			{
				return DomainId.FakCaf;
			}
		}

		/// <summary>
		/// Delegates to the Institution child, so that element must be present when this is read.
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
				return new FakCafConsumer(element, Version);
			}
		}

		protected override IEnumerable<SdcTag> AllowedSdcRootTags
		{
			get
			{
				yield return SdcTag.FakCaf;
			}
		}
	}
}
