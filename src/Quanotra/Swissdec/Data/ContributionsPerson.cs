/*
 * Reads one person entry of a BVG/LPP contribution report: the social insurance identification,
 * names, sex, birth date, civil status and the person's contributions. Each getter reads its child
 * element on every call, and the source of the civil status depends on the data-format version.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	#region ContributionsPerson Class
	/// <summary>XJD "MeldPerson_BvgLpp" 2014-01-08:&lt;p/&gt;Contains a set of BVG/LPP key figures for a person.</summary>
	public class ContributionsPerson : SdNotificationsGroup
	{
		/// <param name="element">The XML representation of this instance.</param>
		public ContributionsPerson(XElement element)
			: base(element) { }


		/// <param name="element">The XML representation of this instance.</param>
		/// <param name="version">The version of the data format to be enforced.</param>
		public ContributionsPerson(XElement element, ElmVersion version)
			: base(element, version) { }


		public SocialInsuranceIdentification SocialInsuranceIdentification
		{
			get
			{
				XElement e = Element(SdTag.SocialInsuranceIdentification);
				return e == null ? null : new SocialInsuranceIdentification(e, Version);
			}
		}


		public string LastName
		{
			get
			{
				return (string)Element(SdTag.LastName);
			}
		}


		public string FirstName
		{
			get
			{
				return (string)Element(SdTag.FirstName);
			}
		}


		public Sex Sex
		{
			get
			{
				string e = (string)Element(SdTag.Sex);
				// Enum.Parse throws ArgumentNullException when Sex is missing and
				// ArgumentException when its text matches no Sex member; the match is
				// case-sensitive.
				return (Sex)System.Enum.Parse(typeof(Sex), e);
			}
		}


		public DateTime DateOfBirth
		{
			get
			{
				// The cast is to non-nullable DateTime, so it throws when DateOfBirth is absent.
				return (DateTime)Element(SdTag.DateOfBirth);
			}
		}


		public ICivilStatusAndDate CivilStatus
		{
			get
			{
				// Before V4, the civil status is a CivilStatusAndDateV3 wrapped around this person
				// and is never null. From V4 on it comes from a CivilStatus child element and is
				// null when that child is missing.
				if (Version < ElmVersion.V4)
				{
					return new CivilStatusAndDateV3(this);
				}
				else
				{
					XElement e = Element(SdTag.CivilStatus);
					return e == null ? null : new CivilStatusAndDateV4(e, Version);
				}
			}
		}


		public BvgLppContributions Contributions
		{
			get
			{
				XElement e = Element(SdTag.Contributions);
				return e == null ? null : new BvgLppContributions(e, Version);
			}
		}


		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.Person;
			}
		}
	}
	#endregion
}
