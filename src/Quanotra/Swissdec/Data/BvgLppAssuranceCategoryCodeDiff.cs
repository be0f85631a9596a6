using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	#region BvgLppAssuranceCategoryCodeDiff Class
	/// <summary>XJD "BvgLppAssuranceCategoryCodeDiff" 2014-01-08:&lt;p/&gt;Compares the BVG/LPP assurance categ...</summary>
	public class BvgLppAssuranceCategoryCodeDiff : SwissdecData
	{
		/// <param name="element">The XML representation of this instance.</param>
		public BvgLppAssuranceCategoryCodeDiff(XElement element)
			: base(element) { }


		/// <param name="element">The XML representation of this instance.</param>
		/// <param name="version">The version of the data format to be enforced.</param>
		public BvgLppAssuranceCategoryCodeDiff(XElement element, ElmVersion version)
			: base(element, version) { }


		/// <summary>
		/// The four attribute getters return null when an attribute is absent, since a string cast
		/// on a null attribute gives null.
		/// </summary>
		public string MappingFrom
		{
			get
			{
				return (string)this.Attribute(SdAttribute.MappingFrom);
			}
		}


		public string ManualMutationRequiredFrom
		{
			get
			{
				return (string)this.Attribute(SdAttribute.ManualMutationRequiredFrom);
			}
		}


		public string AutomaticMutationPossibleFrom
		{
			get
			{
				return (string)this.Attribute(SdAttribute.AutomaticMutationPossibleFrom);
			}
		}


		public string AutomaticMutationProcessedFrom
		{
			get
			{
				return (string)this.Attribute(SdAttribute.AutomaticMutationProcessedFrom);
			}
		}


		/// <summary>
		/// The code itself is the text content of the element, while the diff details live in its
		/// attributes.
		/// </summary>
		public string Value
		{ 
			get
			{ 
				return this.Root.Value; 
			}
		}


		/// <summary>
		/// Accepts only the code tag as root, which is the same tag the contribution element looks
		/// up.
		/// </summary>
		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.BvgLppCode;
			}
		}
	}
	#endregion
}
