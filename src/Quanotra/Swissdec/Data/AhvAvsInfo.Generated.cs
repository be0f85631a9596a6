/*
 * Wraps an XML element that holds three AkCc numbers (branch, customer and sub) and exposes each
 * as a string property backed by its own child element. The values can only be set at
 * construction. One constructor copies another instance's three values into a new element under
 * the given tag, and the other wraps XML that already exists. The ordered tag list puts the three
 * numbers before Comment.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public abstract class AhvAvsInfo : ReceiverInfo, IAhvAvsInfo
	{
		public AhvAvsInfo(SdTag tag, AhvAvsInfo info)
			: base(info.Version, tag)
		{
			AkCcBranchNumber = info.AkCcBranchNumber;
			AkCcCustomerNumber = info.AkCcCustomerNumber;
			AkCcSubNumber = info.AkCcSubNumber;
		}

		public AhvAvsInfo(XElement element, ElmVersion version)
			: base(element, version)
		{
		}


		public override DomainId DomainId
		{
			get
			{
				return Quanotra.Swissdec.DomainId.AhvAvs;
			}
		}

		public string AkCcBranchNumber
		{
			get
			{
				return (string) Element(SdTag.AkCcBranchNumber);
			}
			private set
			{
				SetValue(SdTag.AkCcBranchNumber, value);
			}
		}

		public string AkCcCustomerNumber
		{
			get
			{
				return (string) Element(SdTag.AkCcCustomerNumber);
			}
			private set
			{
				SetValue(SdTag.AkCcCustomerNumber, value);
			}
		}

		public string AkCcSubNumber
		{
			get
			{
				return (string) Element(SdTag.AkCcSubNumber);
			}
			private set
			{
				SetValue(SdTag.AkCcSubNumber, value);
			}
		}


		/// <summary>
		/// The sub number is left out of the name atoms, so two instances that differ only in
		/// AkCcSubNumber get the same canonical instance name and therefore the same ReceiverId
		/// name part.
		/// </summary>
		protected override IEnumerable<string> InstanceNameAtoms
		{
			get
			{
				yield return AkCcBranchNumber;
				yield return AkCcCustomerNumber;
			}
		}

		protected override IEnumerable<SdTag> OrderedSdTags
		{
			get
			{
				yield return SdTag.AkCcBranchNumber;
				yield return SdTag.AkCcCustomerNumber;
				yield return SdTag.AkCcSubNumber;
				yield return SdTag.Comment;
			}
		}
	}
}
