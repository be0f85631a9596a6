/*
 * Wraps one UVGZ/LAAC salary entry that reports the UvgzLaac domain and accepts only the
 * UvgzLaacSalary root tag. All other behavior comes from InstitutionSalary.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	/// <summary>
	/// Salary entry in insurance company salary groups
	/// </summary>
	public class UvgzLaacSalary : InstitutionSalary, IInsuranceSalary
	{
		public UvgzLaacSalary(XElement element)
			: base(element)
		{
		}

		public UvgzLaacSalary(XElement element, ElmVersion version)
			: base(element, version)
		{
		}

		public override DomainId DomainId
		{
			get { return DomainId.UvgzLaac; }
		}

		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.UvgzLaacSalary;
			}
		}
	}
}
