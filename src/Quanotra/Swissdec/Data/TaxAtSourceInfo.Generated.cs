/*
 * Wraps an XML element that carries a canton, a customer identity and a payroll unit. The canton
 * is stored as the Canton enum's ToString text and parsed back when read. The instance name
 * consists of the canton alone, so two entries for the same canton share one name.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public abstract class TaxAtSourceInfo : ReceiverInfo, ITaxAtSourceInfo
	{
		public TaxAtSourceInfo(SdTag tag, TaxAtSourceInfo info)
			: base(info.Version, tag)
		{
			CantonId = info.CantonId;
			CustomerIdentity = info.CustomerIdentity;
			PayrollUnit = info.PayrollUnit;
		}

		public TaxAtSourceInfo(XElement element, ElmVersion version)
			: base(element, version)
		{
		}


		public override DomainId DomainId
		{
			get
			{
				return Quanotra.Swissdec.DomainId.TaxAtSource;
			}
		}

		/// <summary>
		/// The Canton element must be present and must parse as a Canton; if it is missing, null
		/// reaches Enum.Parse, which throws ArgumentNullException.
		/// </summary>
		public Canton CantonId
		{
			get
			{
				string s = (string) Element(SdTag.Canton);
				return (Canton)System.Enum.Parse(typeof(Canton), s);
			}
			private set
			{
				SetValue(SdTag.Canton, value.ToString());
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

		public string PayrollUnit
		{
			get
			{
				return (string) Element(SdTag.PayrollUnit);
			}
			private set
			{
				SetValue(SdTag.PayrollUnit, value);
			}
		}


		protected override IEnumerable<string> InstanceNameAtoms
		{
			get
			{
				yield return CantonId.ToString();
			}
		}

		/// <summary>
		/// Unlike the other info classes, no Comment tag is listed here.
		/// </summary>
		protected override IEnumerable<SdTag> OrderedSdTags
		{
			get
			{
				yield return SdTag.Canton;
				yield return SdTag.CustomerIdentity;
				yield return SdTag.PayrollUnit;
			}
		}
	}
}
