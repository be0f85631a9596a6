/*
 * Exposes an employee's particulars element as typed properties with private setters. Each getter
 * reads one child by tag and either converts its text to a string, enum, date or number, or wraps
 * a nested element in its own data class with this instance's Version. Version decides which civil
 * status wrapper is returned. It also decides which tags OrderedSdTags lists: V4 adds email,
 * phone, municipality and language entries.
 */
#pragma warning disable 1591

using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class Particulars : SwissdecData
    {
        public Particulars(XElement element) : base(element) { }

        public Particulars(XElement element, ElmVersion version) : base(element, version) { }

        /// <summary>
        /// Returns null when the child is absent, as Address does; each read creates a new wrapper.
        /// </summary>
        public SocialInsuranceIdentification SocialInsuranceIdentification
        {
            get { var element = Element(SdTag.SocialInsuranceIdentification);
                  if(element != null) return new SocialInsuranceIdentification(element, Version); else return null; }
            private set { SetElement(SdTag.SocialInsuranceIdentification, value); }
        }

        public string EmployeeNumber
        {
            get { return (string)Element(SdTag.EmployeeNumber); }
            private set { SetValue(SdTag.EmployeeNumber, value); }
        }

        public string Lastname
        {
            get { return (string)Element(SdTag.LastName); }
            private set { SetValue(SdTag.LastName, value); }
        }

        public string Firstname
        {
            get { return (string)Element(SdTag.FirstName); }
            private set { SetValue(SdTag.FirstName, value); }
        }

        public Sex Sex
        {
            get
            {
                var value = (string)Element(SdTag.Sex);
                // Unlike the civil status parse, this one is case-sensitive. A missing Sex element
                // gives null text, and Enum.Parse then throws ArgumentNullException.
                return (Sex) System.Enum.Parse(typeof(Sex), value);
            }
            private set
            {
                SetValue(SdTag.Sex, value.ToString());
            }
        }

        public System.DateTime DateOfBirth
        {
            // The explicit DateTime conversion of XElement throws ArgumentNullException when
            // DateOfBirth is missing, so this getter requires the element to be present.
            get { return (System.DateTime)Element(SdTag.DateOfBirth); }
            private set { SetValue(SdTag.DateOfBirth, value); }
        }

        public string Nationality
        {
            get { return (string)Element(SdTag.Nationality); }
            private set { SetValue(SdTag.Nationality, value); }
        }

        public ICivilStatusAndDate CivilStatus
        {
            get
            {
                // Before V4 the status is a direct child of this element, so the V3 wrapper is
                // built over this object and is never null. From V4 on, a nested CivilStatus
                // element is wrapped instead, and its absence gives null.
                if(Version < ElmVersion.V4)
                    return new CivilStatusAndDateV3(this);
                var element = Element(SdTag.CivilStatus);
                if(element != null) return new CivilStatusAndDateV4(element, Version); else return null;
            }
            // A null value leaves any existing element in place instead of removing it; otherwise
            // the given status's root is stored under the CivilStatus tag.
            private set { if(value != null) SetElement(SdTag.CivilStatus, value.Root); }
        }

        public bool SingleParent
        {
            // A flag element: its presence means true, whatever its content; the setter adds or
            // removes it through ToggleElement.
            get { return Element(SdTag.SingleParent) != null; }
            private set { ToggleElement(SdTag.SingleParent, value); }
        }

        public Address Address
        {
            get { var element = Element(SdTag.Address);
                  if(element != null) return new Address(element, Version); else return null; }
            private set { SetElement(SdTag.Address, value); }
        }

        public string EmailAddress
        {
            get { return (string)Element(SdTag.EmailAddress); }
            private set { SetValue(SdTag.EmailAddress, value); }
        }

        public string PhoneNumber
        {
            get { return (string)Element(SdTag.PhoneNumber); }
            private set { SetValue(SdTag.PhoneNumber, value); }
        }

        public string ResidenceCanton
        {
            get { return (string)Element(SdTag.ResidenceCanton); }
            private set { SetValue(SdTag.ResidenceCanton, value); }
        }

        public int? MunicipalityId
        {
            // The nullable int conversion gives null when MunicipalityId is absent, but text that
            // is not an integer throws FormatException.
            get { return (int?)Element(SdTag.MunicipalityId); }
            private set { SetValue(SdTag.MunicipalityId, value); }
        }

        public string ResidenceCategory
        {
            get { return (string)Element(SdTag.ResidenceCategory); }
            private set { SetValue(SdTag.ResidenceCategory, value); }
        }

        public string DegreeOfRelationship
        {
            get { return (string)Element(SdTag.DegreeOfRelationship); }
            private set { SetValue(SdTag.DegreeOfRelationship, value); }
        }

        public string LanguageCode
        {
            get { return (string)Element(SdTag.LanguageCode); }
            private set { SetValue(SdTag.LanguageCode, value); }
        }

        public override void AssertValid()
        {
            ElmVersion version = Version;
        }

        protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get { yield return SdTag.Particulars; }
        }

        protected override IEnumerable<SdTag> OrderedSdTags
        {
            get
            {
                yield return SdTag.SocialInsuranceIdentification;
                yield return SdTag.EmployeeNumber;
                yield return SdTag.LastName;
                yield return SdTag.FirstName;
                yield return SdTag.Sex;
                yield return SdTag.DateOfBirth;
                yield return SdTag.Nationality;
                yield return SdTag.CivilStatus;
                yield return SdTag.SingleParent;
                yield return SdTag.Address;
                // V4 inserts EmailAddress and PhoneNumber after Address, MunicipalityId after
                // ResidenceCanton, and LanguageCode at the end. A V3 instance lists 13 tags, a V4
                // instance 17.
                if(Version >= ElmVersion.V4)
                {
                    yield return SdTag.EmailAddress;
                    yield return SdTag.PhoneNumber;
                }
                yield return SdTag.ResidenceCanton;
                if(Version >= ElmVersion.V4)
                    yield return SdTag.MunicipalityId;
                yield return SdTag.ResidenceCategory;
                yield return SdTag.DegreeOfRelationship;
                if(Version >= ElmVersion.V4)
                    yield return SdTag.LanguageCode;
            }
        }
    }
}

#pragma warning restore 1591
