/*
 * Wraps an AHV/AVS receiver result root element and turns each of its optional status children
 * into an AHV/AVS-specific typed object. Each status getter looks up its child by tag on every
 * call and returns null when that child is absent, so callers test the four status properties to
 * learn which one the receiver sent. Every wrapper built here gets this instance's Version.
 */
using System.Collections.Generic;

using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	#region AhvAvsSalaryResult Class
	/// <summary>XJD "SdcRoot_2" 2008-05-28:&lt;p/&gt;The SDC root element for receivers.</summary>
	public class AhvAvsSalaryResult : ReceiverSalaryResult, IInsuranceSalaryResult
	{
		/// <param name="element">The XML representation of this instance.</param>
		public AhvAvsSalaryResult(XElement element)
			: base(element) { }


		/// <param name="element">The XML representation of this instance.</param>
		/// <param name="version">The version of the data format to be enforced.</param>
		public AhvAvsSalaryResult(XElement element, ElmVersion version)
			: base(element, version) { }


		#region IInsuranceSalaryResult Members
		/// <summary>
		/// A fixed domain marker; unlike the other members it never reads the XML.
		/// </summary>
		public override DomainId DomainId
		{
			get
			{
				return DomainId.AhvAvs;
			}
		}


		public override IResultNotSupported NotSupported
		{
			get
			{
				XElement e = Element(SdcTag.NotSupported);
				return e == null ? null : new AhvAvsNotSupported(e, Version);
			}
		}


		public override ICompletionReleaseIsMissing CompletionReleaseIsMissing
		{
			get
			{
				XElement e = Element(SdcTag.CompletionReleaseIsMissing);
				return e == null ? null : new AhvAvsCompletionReleaseIsMissing(e, Version);
			}
		}


		public override IResultProcessing Processing
		{
			get
			{
				XElement e = Element(SdcTag.Processing);
				return e == null ? null : new AhvAvsProcessing(e, Version);
			}
		}


		public override IResultSuccess Success
		{
			get
			{
				XElement e = Element(SdcTag.Success);
				return e == null ? null : new AhvAvsSuccess(e, Version);
			}
		}
		#endregion


		/// <summary>
		/// AhvAvs is the only root tag listed for this class's element.
		/// </summary>
		protected override IEnumerable<SdcTag> AllowedSdcRootTags
		{
			get
			{
				yield return SdcTag.AhvAvs;
			}
		}
	}
	#endregion
}
