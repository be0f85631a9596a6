/*
 * Wraps an XML element that holds FakCaf branch, customer and sub numbers as string children. The
 * values are fixed at construction through private setters. The copy constructor reproduces
 * another instance's three numbers under a new tag, and the XML constructor wraps existing data.
 * The ordered tag list places Comment after the numbers.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public abstract class FakCafInfo : ReceiverInfo, IFakCafInfo
	{
		public FakCafInfo(SdTag tag, FakCafInfo info)
			: base(info.Version, tag)
		{
			FakCafBranchNumber = info.FakCafBranchNumber;
			FakCafCustomerNumber = info.FakCafCustomerNumber;
			FakCafSubNumber = info.FakCafSubNumber;
		}

		public FakCafInfo(XElement element, ElmVersion version)
			: base(element, version)
		{
		}


		public override DomainId DomainId
		{
			get
			{
				return Quanotra.Swissdec.DomainId.FakCaf;
			}
		}

		public string FakCafBranchNumber
		{
			get
			{
				return (string) Element(SdTag.FakCafBranchNumber);
			}
			private set
			{
				SetValue(SdTag.FakCafBranchNumber, value);
			}
		}

		public string FakCafCustomerNumber
		{
			get
			{
				return (string) Element(SdTag.FakCafCustomerNumber);
			}
			private set
			{
				SetValue(SdTag.FakCafCustomerNumber, value);
			}
		}

		public string FakCafSubNumber
		{
			get
			{
				return (string) Element(SdTag.FakCafSubNumber);
			}
			private set
			{
				SetValue(SdTag.FakCafSubNumber, value);
			}
		}


		/// <summary>
		/// The sub number is excluded, so instances that differ only in FakCafSubNumber share one
		/// instance name and one ReceiverId name part.
		/// </summary>
		protected override IEnumerable<string> InstanceNameAtoms
		{
			get
			{
				yield return FakCafBranchNumber;
				yield return FakCafCustomerNumber;
			}
		}

		protected override IEnumerable<SdTag> OrderedSdTags
		{
			get
			{
				yield return SdTag.FakCafBranchNumber;
				yield return SdTag.FakCafCustomerNumber;
				yield return SdTag.FakCafSubNumber;
				yield return SdTag.Comment;
			}
		}
	}
}
