/*
 * Presents a BVG/LPP identification element as a consumer by reading the insurance fields directly
 * from that element, not from a nested Institution child. The info constructor copies InsuranceId
 * and ContractIdentity into the given element, while the XML constructor only wraps it. InstanceId
 * joins the BvgLpp domain with a canonical name built from those two values, in that order.
 * Company name and customer identity are unavailable and throw when read.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	internal class BvgLppConsumerV3 : SwissdecData, IBvgLppConsumer
	{
		public BvgLppConsumerV3(XElement element, CommonInsuranceInfo info)
			: base(element, info.Version)
		{
			InsuranceId = info.InsuranceId;
			ContractIdentity = info.ContractIdentity;
		}

		public BvgLppConsumerV3(XElement element, ElmVersion version)
			: base(element, version)
		{ }

		public DomainId DomainId
		{
			get { return DomainId.BvgLpp; }
		}

		public ReceiverId InstanceId
		{
			get { return new ReceiverId(DomainId, InstanceName); }
		}

		public string InstanceName
		{
			get
			{
				return ReceiverId.CanonicalizeInstanceName(InstanceNameAtoms);
			}
		}

		public string InsuranceId
		{
			get
			{
				return (string) Element(SdTag.InsuranceId);
			}
			private set
			{
				SetValue(SdTag.InsuranceId, value);
			}
		}

		public string InsuranceCompanyName
		{
			get
			{
				throw PropertyNotAvailableException(SdTag.InsuranceCompanyName);
			}
		}

		public string CustomerIdentity
		{
			get
			{
				throw PropertyNotAvailableException(SdTag.CustomerIdentity);
			}
		}

		public string ContractIdentity
		{
			get
			{
				return (string) Element(SdTag.ContractIdentity);
			}
			private set
			{
				SetValue(SdTag.ContractIdentity, value);
			}
		}

		public string Comments
		{
			get
			{
				return (string) Element(SdTag.Comment);
			}
		}

		public INotifications Comment
		{
			get
			{
				// Never carries notifications; it returns the shared empty instance.
				return Notifications.Empty;
			}
		}

		protected IEnumerable<string> InstanceNameAtoms
		{
			get
			{
				yield return InsuranceId;
				yield return ContractIdentity;
			}
		}

		protected override IEnumerable<SdcTag> AllowedSdcRootTags
		{
			get
			{
				yield return SdcTag.BvgLppIdentification;
			}
		}

		/// <summary>
		/// Child order for this element: the two credential tags first, then the two insurance
		/// fields.
		/// </summary>
		protected override IEnumerable<SdTag> OrderedSdTags
		{
			get
			{
				yield return SdTag.Key;
				yield return SdTag.Password;
				yield return SdTag.InsuranceId;
				yield return SdTag.ContractIdentity;
			}
		}
	}
}
