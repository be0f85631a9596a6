/*
 * Wraps an XML element that carries an insurance receiver's id, company name, customer identity
 * and contract identity as string child elements. One constructor copies all four values from
 * another instance into a new element under the given tag, and the other wraps XML that already
 * exists. The setters are private, so values are fixed once the object is built. Subclasses supply
 * the DomainId.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public abstract class CommonInsuranceInfo : ReceiverInfo, ICommonInsuranceInfo
	{
		public CommonInsuranceInfo(SdTag tag, CommonInsuranceInfo info)
			: base(info.Version, tag)
		{
			InsuranceId = info.InsuranceId;
			InsuranceCompanyName = info.InsuranceCompanyName;
			CustomerIdentity = info.CustomerIdentity;
			ContractIdentity = info.ContractIdentity;
		}

		public CommonInsuranceInfo(XElement element, ElmVersion version)
			: base(element, version)
		{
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
				return (string) Element(SdTag.InsuranceCompanyName);
			}
			private set
			{
				SetValue(SdTag.InsuranceCompanyName, value);
			}
		}

		public string CustomerIdentity
		{
			get
			{
				return (string) Element(SdTag.CustomerIdentity);
			}
			private set
			{
				SetValue(SdTag.CustomerIdentity, value);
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


		/// <summary>
		/// Only InsuranceId and ContractIdentity feed the instance name, so the company name and
		/// customer identity never affect the resulting ReceiverId.
		/// </summary>
		protected override IEnumerable<string> InstanceNameAtoms
		{
			get
			{
				yield return InsuranceId;
				yield return ContractIdentity;
			}
		}

		protected override IEnumerable<SdTag> OrderedSdTags
		{
			get
			{
				yield return SdTag.InsuranceId;
				yield return SdTag.InsuranceCompanyName;
				yield return SdTag.CustomerIdentity;
				yield return SdTag.ContractIdentity;
				yield return SdTag.Comment;
			}
		}
	}
}
