/*
 * Wraps one tax salary entry in the Tax domain. Its reference name is the residence canton of the
 * person element found two levels above the entry.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	/// <summary>
	/// Salary entry in tax office salary groups
	/// </summary>
	public class TaxSalary : CustomerSalary, IOfficeSalary
	{
		public TaxSalary(XElement element)
			: base(element)
		{
		}

		public TaxSalary(XElement element, ElmVersion version)
			: base(element, version)
		{
		}

		public override DomainId DomainId
		{
			get { return DomainId.Tax; }
		}

		protected override string ReferenceName
		{
			get { return ResidenceCanton; }
		}

		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.TaxSalary;
			}
		}

		string ResidenceCanton
		{
			get
			{
				// Climbs two ancestors from this salary element to reach the person; throws
				// NullReferenceException if either parent is missing.
				var person = new Person(Root.Parent.Parent, Version);
				return person.Particulars.ResidenceCanton;
			}
		}
	}
}
