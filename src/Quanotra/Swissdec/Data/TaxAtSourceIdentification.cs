/*
 * Identifies a TaxAtSource receiver by credentials plus an Institution child that holds a
 * TaxAtSourceConsumer built from a TaxAtSourceInfo. It counts as an institution but does not
 * implement IInsuranceIdentification. Its only allowed root tag is TaxAtSource.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class TaxAtSourceIdentification : InstitutionIdentification, IInstitutionIdentification
	{
		public TaxAtSourceIdentification(Credentials credentials, IInstitutionInstance institutionInstance)
			: base(institutionInstance.Version, SdcTag.TaxAtSourceIdentification, credentials)
		{
			// institutionInstance must be a TaxAtSourceInfo, or the cast throws
			// InvalidCastException.
			SetElement(SdTag.Institution, new TaxAtSourceConsumer(SdTag.Institution, (TaxAtSourceInfo) institutionInstance));
		}

		public TaxAtSourceIdentification(XElement element, ElmVersion version)
			: base(element, version)
		{
		}


		public override Quanotra.Swissdec.DomainId DomainId
		{
			get
			{
				return DomainId.TaxAtSource;
			}
		}

		/// <summary>
		/// Read from the Institution child, so that element must exist when this is read.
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
				return new TaxAtSourceConsumer(element, Version);
			}
		}

		protected override IEnumerable<SdcTag> AllowedSdcRootTags
		{
			get
			{
				yield return SdcTag.TaxAtSource;
			}
		}
	}
}
