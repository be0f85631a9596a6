/*
 * Wraps a BvgLppSalary element as an institution salary in the BvgLpp domain. It adds two values
 * read from child elements: a code string and an annual basis amount.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class BvgLppSalary
		: InstitutionSalary, IInsuranceSalary
	{
		public BvgLppSalary(XElement element)
			: base (element)
		{
		}

		public BvgLppSalary(XElement element, ElmVersion version)
			: base (element, version)
		{
		}


		public override DomainId DomainId => DomainId.BvgLpp;


		public string BvgLppCode
		{
			get => (string) this.Element (SdTag.BvgLppCode);
			private set => this.SetValue (SdTag.BvgLppCode, value);
		}


		/// <summary>
		/// The nullable decimal cast gives null when the child element is missing instead of
		/// throwing, but text that is not a decimal throws.
		/// </summary>
		public decimal? BvgLppAnnualBasis
		{
			get => (decimal?) this.Element (SdTag.BvgLppAnnualBasis);
			private set => this.SetValue (SdTag.BvgLppAnnualBasis, value);
		}


		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.BvgLppSalary;
			}
		}
	}
}
