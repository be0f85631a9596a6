using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	#region BvgLppProcessing Class
	/// <summary>XJD "Processing" 2014-01-08:&lt;p/&gt;Contains information about data that is being processed.</summary>
	public class BvgLppProcessing : BvgLppMinimalResultStatus, IResultProcessing
	{
		/// <param name="element">The XML representation of this instance.</param>
		public BvgLppProcessing(XElement element)
			: base(element) { }


		/// <param name="element">The XML representation of this instance.</param>
		/// <param name="version">The version of the data format to be enforced.</param>
		public BvgLppProcessing(XElement element, ElmVersion version)
			: base(element, version) { }


		public DateTime? ExpectedAvailability
		{
			get
			{
				// A nullable cast gives null when no expected date is supplied.
				return (DateTime?)this.Element(SdcTag.ExpectedAvailability);
			}
		}


		protected override IEnumerable<SdcTag> AllowedSdcRootTags
		{
			get
			{
				yield return SdcTag.Processing;
			}
		}
	}
	#endregion
}
