using System.Collections.Generic;

using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	#region FakCafNotSupported Class
	/// <summary>XJD "NotSupported_Fak.Caf" 2009-11-04:&lt;p/&gt;Contains information about the refusal of a reque...</summary>
	public class FakCafNotSupported : FakCafMinimalResultStatus, IResultNotSupported
	{
		/// <param name="element">The XML representation of this instance.</param>
		public FakCafNotSupported(XElement element)
			: base(element) { }


		/// <param name="element">The XML representation of this instance.</param>
		/// <param name="version">The version of the data format to be enforced.</param>
		public FakCafNotSupported(XElement element, ElmVersion version)
			: base(element, version) { }


		/// <summary>
		/// Narrows the base status tags to the NotSupported tag only.
		/// </summary>
		protected override IEnumerable<SdcTag> AllowedSdcRootTags
		{
			get
			{
				yield return SdcTag.NotSupported;
			}
		}
	}
	#endregion
}
