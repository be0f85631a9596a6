/*
 * Wraps one UVG/LAA salary entry that reports the UvgLaa domain and accepts only the UvgLaaSalary
 * root tag. All other behavior comes from InstitutionSalary.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	/// <summary>
	/// Salary entry in insurance company salary groups
	/// </summary>
	public class UvgLaaSalary : InstitutionSalary, IInsuranceSalary
	{
		public UvgLaaSalary(XElement element)
			: base(element)
		{
		}

		public UvgLaaSalary(XElement element, ElmVersion version)
			: base(element, version)
		{
		}

		public override DomainId DomainId
		{
			get { return DomainId.UvgLaa; }
		}

		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.UvgLaaSalary;
			}
		}
	}
}
