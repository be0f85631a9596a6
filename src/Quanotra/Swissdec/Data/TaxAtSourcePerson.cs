/*
 * Wraps one Person element of a tax-at-source staff list and exposes the person's identity, civil
 * status and tax-at-source salaries. Each value is read from the XML when it is accessed.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class TaxAtSourcePerson : SdNotificationsGroup
	{
		public TaxAtSourcePerson(XElement element) : base(element)
		{
		}

		public TaxAtSourcePerson(XElement element, ElmVersion version) : base(element, version)
		{
		}

		public SocialInsuranceIdentification SocialInsuranceIdentification =>
			Element(SdTag.SocialInsuranceIdentification) is XElement e ? new SocialInsuranceIdentification(e, Version) :
			null;

		/// <summary>
		/// Null when the element is absent; the string casts for LastName and FirstName give the
		/// same result.
		/// </summary>
		public string EmployeeNumber => Element(SdTag.EmployeeNumber) is XElement e ? (string)e : null;
		public string LastName => (string)Element(SdTag.LastName);
		public string FirstName => (string)Element(SdTag.FirstName);
		/// <summary>
		/// Enum.Parse matches member names case-sensitively and throws ArgumentException for text
		/// that names no Sex member.
		/// </summary>
		public Sex? Sex => Element(SdTag.Sex) is XElement e ? (Sex?)System.Enum.Parse(typeof(Sex), (string)e) : null;
		public System.DateTime? DateOfBirth => (System.DateTime?)Element(SdTag.DateOfBirth);

		// CivilStatus and CivilStatusDate mayb not appear in the list depending on the version
		public ICivilStatusAndDate CivilStatus =>
			(Version < ElmVersion.V4) ? new CivilStatusAndDateV3(this) :
			Element(SdTag.CivilStatus) is XElement e ? new CivilStatusAndDateV4(e, Version) :
			null;

		/// <summary>
		/// Null when the TaxAtSourceSalaries child is missing.
		/// </summary>
		public TaxAtSourceSalaryGroup TaxAtSourceSalaryGroup =>
			Element(SdTag.TaxAtSourceSalaries) is XElement e ? new TaxAtSourceSalaryGroup(e, Version) :
			null;

		protected override IEnumerable<SdTag> AllowedSdRootTags { get { yield return SdTag.Person; } }
	}
}
