/*
 * Presents a tax-at-source Staff element as an enumerable of persons, wrapping each Person child
 * in a TaxAtSourcePerson with the same version.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class TaxAtSourcePersons : SwissdecData, IEnumerable<TaxAtSourcePerson>
	{
		public TaxAtSourcePersons(XElement element) : base(element)
		{
		}

		public TaxAtSourcePersons(XElement element, ElmVersion version) : base(element, version)
		{
		}

		public IEnumerator<TaxAtSourcePerson> GetEnumerator() => Person.GetEnumerator();
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

		protected override IEnumerable<SdcTag> AllowedSdcRootTags { get { yield return SdcTag.Staff; } }

		/// <summary>
		/// Evaluated lazily: each enumeration re-reads the Person children and builds fresh
		/// wrappers. An empty Staff element yields an empty sequence.
		/// </summary>
		private IEnumerable<TaxAtSourcePerson> Person => Elements(SdTag.Person).Select(e => new TaxAtSourcePerson(e, Version));
	}
}
