/*
 * Wraps one person element of a staff list and gathers its salary groups. Each group getter wraps
 * one optional child element and returns null when that child is absent. Private helper sequences
 * list those getters in a fixed order, and the public group views drop the nulls. The salary views
 * then flatten the remaining groups into single salaries, and the name and number shortcuts read
 * through Particulars.
 */
#pragma warning disable 1591

using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class Person : SwissdecData
    {
        public Person(XElement element) : base(element) { }

        public Person(XElement element, ElmVersion version) : base(element, version) { }

        /// <summary>
        /// These shortcuts require a Particulars child: without one, Particulars returns null and
        /// reading them throws NullReferenceException.
        /// </summary>
        public string EmployeeNumber => Particulars.EmployeeNumber;

        public string Firstname => Particulars.Firstname;

        public string Lastname => Particulars.Lastname;
        
        /// <summary>
        /// Builds a new wrapper on every read, so each of the shortcuts above creates its own
        /// Particulars instance.
        /// </summary>
        public Particulars Particulars
        {
            get { var element = Element(SdTag.Particulars);
                  if(element != null) return new Particulars(element, Version); else return null; }
        }

        public Work Work
        {
            get { var element = Element(SdTag.Work);
                  if(element != null) return new Work(element, Version); else return null; }
        }

        public AhvAvsSalaryGroup AhvAvsSalaryGroup
        {
            get { var element = Element(SdTag.AhvAvsSalaries);
                  if(element != null) return new AhvAvsSalaryGroup(element, Version); else return null; }
        }

        public UvgLaaSalaryGroup UvgLaaSalaryGroup
        {
            get { var element = Element(SdTag.UvgLaaSalaries);
                  if(element != null) return new UvgLaaSalaryGroup(element, Version); else return null; }
        }

        public UvgzLaacSalaryGroup UvgzLaacSalaryGroup
        {
            get { var element = Element(SdTag.UvgzLaacSalaries);
                  if(element != null) return new UvgzLaacSalaryGroup(element, Version); else return null; }
        }

        public KtgAmcSalaryGroup KtgAmcSalaryGroup
        {
            get { var element = Element(SdTag.KtgAmcSalaries);
                  if(element != null) return new KtgAmcSalaryGroup(element, Version); else return null; }
        }

        public BvgLppSalaryGroup BvgLppSalaryGroup
        {
            get { var element = Element(SdTag.BvgLppSalaries);
                  if(element != null) return new BvgLppSalaryGroup(element, Version); else return null; }
        }

        public FakCafSalaryGroup FakCafSalaryGroup
        {
            get { var element = Element(SdTag.FakCafSalaries);
                  if(element != null) return new FakCafSalaryGroup(element, Version); else return null; }
        }

        public TaxSalaryGroup TaxSalaryGroup
        {
            get { var element = Element(SdTag.TaxSalaries);
                  if(element != null) return new TaxSalaryGroup(element, Version); else return null; }
        }

        public StatisticSalaryGroup StatisticSalaryGroup
        {
            get { var element = Element(SdTag.StatisticSalaries);
                  if(element != null) return new StatisticSalaryGroup(element, Version); else return null; }
        }

        public TaxAtSourceSalaryGroup TaxAtSourceSalaryGroup
        {
            get { var element = Element(SdTag.TaxAtSourceSalaries);
                  if(element != null) return new TaxAtSourceSalaryGroup(element, Version); else return null; }
        }

        /// <summary>
        /// Nulls from absent groups are filtered out here, so a person with only an AhvAvsSalaries
        /// child yields exactly one group.
        /// </summary>
        public IEnumerable<IInsuranceSalaryGroup> InsuranceSalaryGroups =>
            InsuranceSalaryGroupsHelper.Where(x => x != null);

        public IEnumerable<IInstitutionSalaryGroup> InstitutionSalaryGroups =>
            InstitutionSalaryGroupsHelper.Where(x => x != null);

        public IEnumerable<IOfficeSalaryGroup> OfficeSalaryGroups =>
            OfficeSalaryGroupsHelper.Where(x => x != null);

        /// <summary>
        /// Institution groups come first, then TaxSalaryGroup and StatisticSalaryGroup if present.
        /// </summary>
        public IEnumerable<ISalaryGroup> AllSalaryGroups =>
            InstitutionSalaryGroups.AsEnumerable<ISalaryGroup>()
                .Concat(OfficeSalaryGroups);

        /// <summary>
        /// Cast does not filter: an item of a group that does not implement IInsuranceSalary throws
        /// InvalidCastException during enumeration.
        /// </summary>
        public IEnumerable<IInsuranceSalary> InsuranceSalaries =>
            InsuranceSalaryGroups
                .SelectMany(x => x.Cast<IInsuranceSalary>());

        public IEnumerable<IInstitutionSalary> InstitutionSalaries =>
            InstitutionSalaryGroups.SelectMany(x => x.Cast<IInstitutionSalary>());

        public IEnumerable<IOfficeSalary> OfficeSalaries =>
            OfficeSalaryGroups.SelectMany(x => x.Cast<IOfficeSalary>());

        public IEnumerable<ISalary> AllSalaries =>
            AllSalaryGroups.SelectMany(x => x);

        /// <summary>
        /// Yields the BvgLppCode of each BvgLpp salary in order and skips null or empty codes;
        /// codes "A", "" and null give just "A". It yields nothing when the group is absent. The
        /// group getter runs twice, building two wrappers.
        /// </summary>
        public IEnumerable<string> LppCodes
        {
            get
            {
                if(BvgLppSalaryGroup != null)
                {
                    foreach(var salary in BvgLppSalaryGroup.BvgLppSalary)
                    {
                        string code = salary.BvgLppCode;
                        if(!string.IsNullOrEmpty(code))
                            yield return code;
                    }
                }
            }
        }

        public override void AssertValid() { }

        protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get
            {
                yield return SdTag.Person;
            }
        }

        private IEnumerable<IInsuranceSalaryGroup> InsuranceSalaryGroupsHelper
        {
            get
            {
                yield return AhvAvsSalaryGroup;
                yield return UvgLaaSalaryGroup;
                yield return UvgzLaacSalaryGroup;
                yield return KtgAmcSalaryGroup;
                // BvgLpp is listed here for every version, while SalaryTotals includes BvgLpp
                // totals only from V4 on.
                yield return BvgLppSalaryGroup;
                yield return FakCafSalaryGroup;
            }
        }

        private IEnumerable<IInstitutionSalaryGroup> InstitutionSalaryGroupsHelper
        {
            get
            {
                foreach(var x in InsuranceSalaryGroupsHelper)
                    yield return x;
                // Tax-at-source groups join the institution groups only from V4 on; the
                // TaxAtSourceSalaryGroup property itself returns a wrapper at any version.
                if(Version >= ElmVersion.V4)
                    yield return TaxAtSourceSalaryGroup;
            }
        }

        private IEnumerable<IOfficeSalaryGroup> OfficeSalaryGroupsHelper
        {
            get
            {
                // Tax and statistic groups form the office views and stay out of the insurance and
                // institution views.
                yield return TaxSalaryGroup;
                yield return StatisticSalaryGroup;
            }
        }
    }
}

#pragma warning restore 1591
