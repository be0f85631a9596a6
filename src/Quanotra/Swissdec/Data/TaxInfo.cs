/*
 * Wraps an element whose only accepted root tag is Institution and whose only child is an optional
 * Canton. With no canton the element is never written, CantonId reads back null, and the single
 * instance name atom is the empty string.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class TaxInfo : ReceiverInfo, ITaxInfo
	{
		public TaxInfo(ElmVersion version, SdTag tag, Canton? cantonId)
			: base(version, tag)
		{
			CantonId = cantonId;
		}

		public TaxInfo(System.Xml.Linq.XElement element, ElmVersion version)
			: base(element, version)
		{
		}


		public override DomainId DomainId
		{
			get
			{
				return Quanotra.Swissdec.DomainId.Tax;
			}
		}

		public Canton? CantonId
		{
			get
			{
				string s = (string) Element(SdTag.Canton);
				if (s == null)
				{
					return null;
				}
				// A stored value must be a Canton member name or number, or Enum.Parse throws
				// ArgumentException.
				return (Canton)System.Enum.Parse(typeof (Canton), s);
			}
			private set
			{
				if (value.HasValue)
				{
					SetValue(SdTag.Canton, value.Value.ToString());
				}
			}
		}


		protected override IEnumerable<string> InstanceNameAtoms
		{
			get
			{
				yield return CantonId.HasValue ? CantonId.Value.ToString() : string.Empty;
			}
		}


		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.Institution;
			}
		}

		protected override IEnumerable<SdTag> OrderedSdTags
		{
			get
			{
				yield return SdTag.Canton;
			}
		}
	}
}
