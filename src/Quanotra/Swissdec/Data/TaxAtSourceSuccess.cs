/*
 * Wraps a tax-at-source Success status, which may carry a staff list, a summary and a
 * changes-considered date. ResultType is a view over its owner that forwards to the private
 * readers, so each of its properties re-reads the XML. Result exposes that view only when a Staff
 * child is present.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public class TaxAtSourceSuccess : TaxAtSourceMinimalResultStatus, IResultSuccess
	{
		public class ResultType
		{
			readonly TaxAtSourceSuccess owner;
			internal ResultType(TaxAtSourceSuccess owner) { this.owner = owner; }

			public TaxAtSourceSuccess Owner => owner;

			public DateTime ChangesConsideredUpTo => owner.ChangesConsideredUpTo;
			public TaxAtSourcePersons Staff => owner.Staff;
			public TaxAtSourceSummary Summary => owner.Summary;
		}
		public TaxAtSourceSuccess(XElement element) : base(element)
		{
		}

		public TaxAtSourceSuccess(XElement element, ElmVersion version) : base(element, version)
		{
		}

		public TaxAtSourceTotalsConsumer QuittanceWithoutCompletion =>
			Element(SdcTag.TaxAtSourceQuittanceWithoutCompletion) is XElement e ? new TaxAtSourceTotalsConsumer(e, Version) :
			null;

		/// <summary>
		/// Only the Staff child is tested here; ChangesConsideredUpTo and Summary are read
		/// separately when requested.
		/// </summary>
		public bool HasResult => Element(SdcTag.Staff) != null;
		public TaxAtSourceSuccess.ResultType Result => HasResult == false ? null : new TaxAtSourceSuccess.ResultType(this);

		protected override IEnumerable<SdcTag> AllowedSdcRootTags { get { yield return SdcTag.Success; } }

		/// <summary>
		/// The non-nullable cast throws when the element is missing or its text is not a date.
		/// </summary>
		private DateTime ChangesConsideredUpTo => (DateTime)Element(SdcTag.ChangesConsideredUpTo);
		private TaxAtSourcePersons Staff => new TaxAtSourcePersons(Element(SdcTag.Staff), Version);
		private TaxAtSourceSummary Summary => new TaxAtSourceSummary(Element(SdcTag.Summary), Version);
	}
}
