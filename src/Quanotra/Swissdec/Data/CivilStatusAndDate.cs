/*
 * Wraps an employee's civil status in two XML layouts, chosen by version. CivilStatusAndDate
 * defines the ICivilStatusAndDate contract. CivilStatusAndDateV3 reads a flat CivilStatus child of
 * a particulars or person element and has no validity date. CivilStatusAndDateV4 wraps a dedicated
 * CivilStatus element with Status and ValidAsOf children. Particulars.CivilStatus decides from its
 * Version which of the two to build.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public abstract class CivilStatusAndDate : SwissdecData, ICivilStatusAndDate
    {
        public abstract CivilStatus Status { get; protected set; }
        public abstract DateTime? ValidAsOf { get; protected set; }

        public CivilStatusAndDate(XElement element) : base(element) { }

        public CivilStatusAndDate(XElement element, ElmVersion version) : base(element, version) { }
    }

    public sealed class CivilStatusAndDateV3 : CivilStatusAndDate
    {
        /// <summary>
        /// Wraps the particulars element itself rather than a child, because in this layout the
        /// civil status is a direct child of Particulars; the root and version are copied from the
        /// given object.
        /// </summary>
        public CivilStatusAndDateV3(Particulars particulars)
            : base(particulars.Root, particulars.Version) { }

        public CivilStatusAndDateV3(ContributionsPerson person)
            : base(person.Root, person.Version) { }

        public CivilStatusAndDateV3(TaxAtSourcePerson person)
            : base(person.Root, person.Version) { }

        public override CivilStatus Status
        {
            get
            {
                // Casting a missing element to string gives null, and Enum.Parse then throws
                // ArgumentNullException. The parse ignores case, so text that differs only in
                // letter case maps to the same member.
                var value = (string)Element(SdTag.CivilStatus);
                return (CivilStatus) Enum.Parse(typeof(CivilStatus), value, true);
            }
            protected set { SetValue(SdTag.CivilStatus, value.ToString()); }
        }

        public override DateTime? ValidAsOf
        {
            // This layout carries no validity date: the getter always returns null, and the setter
            // always throws the exception built by PropertyNotAvailableException.
            get { return null; }
            protected set { throw PropertyNotAvailableException(SdTag.ValidAsOf); }
        }

        protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get
            {
                yield return SdTag.Particulars;
                yield return SdTag.Person;
            }
        }

        /// <summary>
        /// Matches the sequence Particulars.OrderedSdTags gives when Version is below V4, with
        /// CivilStatus between Nationality and SingleParent.
        /// </summary>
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
                yield return SdTag.ResidenceCanton;
                yield return SdTag.ResidenceCategory;
                yield return SdTag.DegreeOfRelationship;
            }
        }
    }

    public sealed class CivilStatusAndDateV4 : CivilStatusAndDate
    {
        public CivilStatusAndDateV4(XElement element) : base(element) { }

        public CivilStatusAndDateV4(XElement element, ElmVersion version) : base(element, version) { }

        public override CivilStatus Status
        {
            get
            {
                // Reads the Status child of the wrapped CivilStatus element, not a child named
                // CivilStatus as V3 does; a missing Status makes Enum.Parse throw.
                var value = (string)Element(SdTag.Status);
                return (CivilStatus) Enum.Parse(typeof(CivilStatus), value, true);
            }
            protected set { SetValue(SdTag.Status, value.ToString()); }
        }

        public override DateTime? ValidAsOf
        {
            // The nullable DateTime conversion of XElement returns null when ValidAsOf is absent,
            // so a status without a date reads as null instead of throwing.
            get { return (DateTime?)Element(SdTag.ValidAsOf); }
            protected set { SetValue(SdTag.ValidAsOf, value); }
        }

        public override void AssertValid() { }
        
        protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            // Only a CivilStatus root is listed, because Particulars hands this class its
            // CivilStatus child rather than itself.
            get { yield return SdTag.CivilStatus; }
        }

        protected override IEnumerable<SdTag> OrderedSdTags
        {
            get
            {
                yield return SdTag.Status;
                yield return SdTag.ValidAsOf;
            }
        }
    }
}

#pragma warning restore 1591
