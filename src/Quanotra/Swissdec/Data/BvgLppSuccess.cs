using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	#region BvgLppSuccess Class
	/// <summary>XJD "Success" 2014-01-08:&lt;p/&gt;Contains a successful response to an insurance salary request.</summary>
	public class BvgLppSuccess : BvgLppMinimalResultStatus, IResultSuccess
	{
		/// <param name="element">The XML representation of this instance.</param>
		public BvgLppSuccess(XElement element)
			: base(element) { }


		/// <param name="element">The XML representation of this instance.</param>
		/// <param name="version">The version of the data format to be enforced.</param>
		public BvgLppSuccess(XElement element, ElmVersion version)
			: base(element, version) { }


		public BvgLppCodeDescriptions CodeDescriptions
		{
			get
			{
				XElement e = Element(SdcTag.CodeDescriptions);
				return e == null ? null : new BvgLppCodeDescriptions(e, Version);
			}
		}


		public DateTime ChangesConsideredUpTo
		{
			get
			{
				// A non-nullable cast throws when the date element is missing.
				return (DateTime)this.Element(SdcTag.ChangesConsideredUpTo);
			}
		}


		/// <summary>
		/// Unlike the old-age insurance success, staff and summary here are exposed directly and
		/// are null when absent.
		/// </summary>
		public ContributionsStaff Staff
		{
			get
			{
				XElement e = Element(SdcTag.Staff);
				return e == null ? null : new ContributionsStaff(e, Version);
			}
		}


		public Summary Summary
		{
			get
			{
				XElement e = Element(SdcTag.Summary);
				return e == null ? null : new Summary(e, Version);
			}
		}


		protected override IEnumerable<SdcTag> AllowedSdcRootTags
		{
			get
			{
				yield return SdcTag.Success;
			}
		}
	}
	#endregion
}
