/*
 * Read-only view of a Suva customer number and sub number inside an XML element, reported under
 * the UvgLaa domain. Its copy constructor sets only the version and tag.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public abstract class SuvaInfo : ReceiverInfo, ISuvaInfo
	{
		public SuvaInfo(SdTag tag, SuvaInfo info)
			: base(info.Version, tag)
		{
		}

		public SuvaInfo(XElement element, ElmVersion version)
			: base(element, version)
		{
		}


		public override DomainId DomainId
		{
			get
			{
				return Quanotra.Swissdec.DomainId.UvgLaa;
			}
		}


		public string SuvaCustomerNumber
		{
			get
			{
				return (string)Element(SdTag.SuvaCustomerNumber);
			}
		}

		public string SuvaSubNumber
		{
			get
			{
				return (string)Element(SdTag.SuvaSubNumber);
			}
		}


		/// <summary>
		/// A fixed "Suva" atom comes before the customer number, and the sub number is left out of
		/// the name.
		/// </summary>
		protected override IEnumerable<string> InstanceNameAtoms
		{
			get
			{
				yield return "Suva";
				yield return SuvaCustomerNumber;
			}
		}
	}
}
