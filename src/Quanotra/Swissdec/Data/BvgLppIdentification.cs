/*
 * Chooses between two identification layouts for a BVG/LPP instance by ELM version. Both Create
 * overloads return V4 for version V4 or later and V3 for anything lower. V3 keeps the insurance
 * fields on the identification element itself, so its consumer wraps that same element and is
 * built once in the constructor. V4 nests a BvgLppConsumer under the Institution tag and re-reads
 * it on each access.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	/// <summary>
	/// Identifies a BVG/LPP instance.
	/// </summary>
	public static class BvgLppIdentification
	{
		public static IBvgLppIdentification Create(Credentials credentials, IInstitutionInstance institutionInstance)
		{
			// The cast throws InvalidCastException when the instance is not a CommonInsuranceInfo.
			var info = (CommonInsuranceInfo) institutionInstance;
			if (info.Version >= ElmVersion.V4)
			{
				return new V4(credentials, info);
			}
			else
			{
				return new V3(credentials, info);
			}
		}

		public static IBvgLppIdentification Create(XElement element, ElmVersion version)
		{
			if (version >= ElmVersion.V4)
			{
				return new V4(element, version);
			}
			else
			{
				return new V3(element, version);
			}
		}

		private class V3 : InstitutionIdentification, IBvgLppIdentification
		{
			private readonly IBvgLppConsumer institution;

			public V3(Credentials credentials, CommonInsuranceInfo info)
				: base(info.Version, SdcTag.BvgLppIdentification, credentials)
			{
				// Root is this identification's own element, so the consumer writes InsuranceId
				// and ContractIdentity straight into it.
				this.institution = new BvgLppConsumerV3(Root, info);
			}

			public V3(XElement element, ElmVersion version)
				: base(element, version)
			{
				// Wraps the same element handed to the base, so reads see the identification's own
				// children.
				this.institution = new BvgLppConsumerV3(element, version);
			}

			public override DomainId DomainId
			{
				get { return DomainId.BvgLpp; }
			}

			public override ReceiverId InstanceId
			{
				get
				{
					return institution.InstanceId;
				}
			}

			public override IReceiverConsumer Institution
			{
				get
				{
					return institution;
				}
			}
			
			protected override IEnumerable<SdcTag> AllowedSdcRootTags
			{
				get
				{
					yield return SdcTag.BvgLppIdentification;
				}
			}
		}

		private class V4 : InstitutionIdentification, IBvgLppIdentification
		{
			public V4(Credentials credentials, CommonInsuranceInfo info)
				: base(info.Version, SdcTag.BvgLppIdentification, credentials)
			{
				SetElement(SdTag.Institution, new BvgLppConsumer(SdTag.Institution, info));
			}

			public V4(XElement element, ElmVersion version)
				: base(element, version)
			{
			}

			public override DomainId DomainId
			{
				get { return DomainId.BvgLpp; }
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
					XElement element = Element(SdTag.Institution);
					// Null when no Institution child exists; InstanceId then throws
					// NullReferenceException.
					return element != null ? new BvgLppConsumer(element, Version) : null;
				}
			}

			protected override IEnumerable<SdcTag> AllowedSdcRootTags
			{
				get
				{
					yield return SdcTag.BvgLppIdentification;
				}
			}
		}
	}
}
