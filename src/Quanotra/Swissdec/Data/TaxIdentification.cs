/*
 * Identifies the Tax office by credentials plus an Institution child that holds a TaxConsumer for
 * an optional canton. The XML constructor wraps an existing element whose only allowed root tag is
 * Tax. InstanceId comes from the Institution child, so that element must exist when InstanceId is
 * read.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class TaxIdentification : ReceiverIdentification, IOfficeIdentification
	{
		public TaxIdentification(Credentials credentials, Canton? cantonId)
			: base(credentials.Version, SdcTag.TaxIdentification, credentials)
		{
			// cantonId may be null and is handed to TaxConsumer unchanged.
			SetElement(SdTag.Institution, new TaxConsumer(Version, SdTag.Institution, cantonId));
		}

		public TaxIdentification(XElement element, ElmVersion version)
			: base(element, version)
		{
		}


		public override Quanotra.Swissdec.DomainId DomainId
		{
			get
			{
				return Quanotra.Swissdec.DomainId.Tax;
			}
		}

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
				return new TaxConsumer(element, Version);
			}
		}

		protected override System.Collections.Generic.IEnumerable<SdcTag> AllowedSdcRootTags
		{
			get
			{
				yield return SdcTag.Tax;
			}
		}
	}
}
