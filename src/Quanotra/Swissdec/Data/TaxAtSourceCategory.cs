/*
 * Reads a tax at source category: a code, a predefined category and an open category. All three
 * are strings that are null when their element is missing.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class TaxAtSourceCategory
		: SwissdecData
	{
		public TaxAtSourceCategory(XElement element)
            : base(element)
		{
		}

		public TaxAtSourceCategory(XElement element, ElmVersion version)
			: base (element, version)
		{
		}


        public string TaxAtSourceCode => (string)this.Element (SdTag.TaxAtSourceCode);


        public string CategoryPredefined => (string)this.Element (SdTag.CategoryPredefined);


        public string CategoryOpen => (string)this.Element (SdTag.CategoryOpen);


		protected override IEnumerable<SdTag> AllowedSdRootTags
        {
            get
            {
                yield return SdTag.TaxAtSourceCategory;
            }
        }
	}
}
