/*
 * Wraps a TaxAtSource Processing status element and exposes when its result is expected to become
 * available.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class TaxAtSourceProcessing : TaxAtSourceMinimalResultStatus, IResultProcessing
	{
		public TaxAtSourceProcessing(XElement element) : base(element)
		{
		}

		public TaxAtSourceProcessing(XElement element, ElmVersion version) : base(element, version)
		{
		}

		/// <summary>
		/// Null when the child is absent; date text that cannot be parsed throws a FormatException.
		/// </summary>
		public DateTime? ExpectedAvailability => (DateTime?)Element(SdcTag.ExpectedAvailability);

		protected override IEnumerable<SdcTag> AllowedSdcRootTags { get { yield return SdcTag.Processing; } }
	}
}
