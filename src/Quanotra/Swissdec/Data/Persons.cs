/*
 * Wraps the staff element as an enumerable of Person wrappers, one per Person child, each carrying
 * this instance's Version. It also gathers tax-at-source salaries across all persons.
 */
#pragma warning disable 1591

using Alririo.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public class Persons : SwissdecData, IEnumerable<Person>
    {
        public Persons(XElement element) : base(element) { }

        public Persons(XElement element, ElmVersion version) : base(element, version) { }

        /// <summary>
        /// Takes each person's TaxAtSourceSalaryGroup, passes the groups through NonNull and
        /// Flatten, and casts every resulting item to TaxAtSourceSalary.
        /// </summary>
        public IEnumerable<TaxAtSourceSalary> TaxAtSourceSalaries =>
                Person.Select(x => x.TaxAtSourceSalaryGroup)
                      .NonNull()
                      .Select(x => x.AsEnumerable())
                      .Flatten()
                      .Cast<TaxAtSourceSalary>();

        /// <summary>
        /// Counts Person elements directly, without building wrappers.
        /// </summary>
        public int Count => Elements(SdTag.Person).Count();

        public override void AssertValid() { }

        public IEnumerator<Person> GetEnumerator() => Person.GetEnumerator();

        System.Collections.IEnumerator
            System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get { yield return SdTag.Staff; }
        }

        private IEnumerable<Person> Person =>
            Elements(SdTag.Person)
                .Select(e => new Person(e, Version));
    }
}

#pragma warning restore 1591
