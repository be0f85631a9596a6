using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	#region BvgLppSalaryResult Class
	/// <summary>XJD "SdcRoot_BvgLpp_1" 2014-01-08:&lt;p/&gt;The SDC root element for receivers.</summary>
	public class BvgLppSalaryResult : ReceiverSalaryResult, IInsuranceSalaryResult
	{
		/// <param name="element">The XML representation of this instance.</param>
		public BvgLppSalaryResult(XElement element)
			: base(element) { }


		/// <param name="element">The XML representation of this instance.</param>
		/// <param name="version">The version of the data format to be enforced.</param>
		public BvgLppSalaryResult(XElement element, ElmVersion version)
			: base(element, version) { }


		#region IInsuranceSalaryResult Members
		public override DomainId DomainId
		{
			get
			{
				return DomainId.BvgLpp;
			}
		}


		/// <summary>
		/// This root has no NotSupported status, so the getter always returns null.
		/// </summary>
		public override IResultNotSupported NotSupported
		{
			get
			{
				//
				// L'élément SdcRoot_BvgLpp_1 ne supporte pas l'élément group='NotSupported'
				//
				return null;
			}
		}


		public override ICompletionReleaseIsMissing CompletionReleaseIsMissing
		{
			get
			{
				XElement e = Element(SdcTag.CompletionReleaseIsMissing);
				return e == null ? null : new BvgLppCompletionReleaseIsMissing(e, Version);
			}
		}


		public override IResultProcessing Processing
		{
			get
			{
				XElement e = Element(SdcTag.Processing);
				return e == null ? null : new BvgLppProcessing(e, Version);
			}
		}


		public override IResultSuccess Success
		{
			get
			{
				XElement e = Element(SdcTag.Success);
				return e == null ? null : new BvgLppSuccess(e, Version);
			}
		}
		#endregion


		/// <summary>
		/// Accepts only the pension salary result tag as the root element.
		/// </summary>
		protected override IEnumerable<SdcTag> AllowedSdcRootTags
		{
			get
			{
				yield return SdcTag.BvgLpp;
			}
		}
	}
	#endregion
}
