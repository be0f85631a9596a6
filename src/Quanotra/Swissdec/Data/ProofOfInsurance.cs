/*
 * Exposes the parts of a proof-of-insurance letter: a link, two address blocks, the date, subject,
 * salutations and body text. Multi-line parts are wrapped in row types, and single-line parts are
 * read as plain strings. Each getter returns null when its child element is absent, because the
 * string cast of a missing element yields null.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	#region ProofOfInsurance Class
	/// <summary>XJD "SdProofOfInsurance" 2008-01-21:&lt;p/&gt;Contains the text of a proof of insurance.</summary>
	public class ProofOfInsurance : SwissdecData
	{
		/// <param name="element">The XML representation of this instance.</param>
		public ProofOfInsurance(XElement element)
			: base(element) { }


		/// <param name="element">The XML representation of this instance.</param>
		/// <param name="version">The version of the data format to be enforced.</param>
		public ProofOfInsurance(XElement element, ElmVersion version)
			: base(element, version) { }


		/// <summary>
		/// LinkRows accepts only a Link root, which matches the element looked up here.
		/// </summary>
		public LinkRows Link
		{
			get
			{
				XElement e = Element(SdTag.Link);
				return e == null ? null : new LinkRows(e, Version);
			}
		}


		public AddressRows CompensationOffice
		{
			get
			{
				XElement e = Element(SdTag.CompensationOffice);
				return e == null ? null : new AddressRows(e, Version);
			}
		}


		public AddressRows Company
		{
			get
			{
				XElement e = Element(SdTag.Company);
				return e == null ? null : new AddressRows(e, Version);
			}
		}


		/// <summary>
		/// The date is returned as raw element text rather than parsed, so its format reaches the
		/// caller unchanged and no exception is thrown for unusual content.
		/// </summary>
		public string Date
		{
			get
			{
				return (string)Element(SdTag.Date);
			}
		}


		public string Subject
		{
			get
			{
				return (string)Element(SdTag.Subject);
			}
		}


		public string StartingSalutation
		{
			get
			{
				return (string)Element(SdTag.StartingSalutation);
			}
		}


		public TextRows Text
		{
			get
			{
				XElement e = Element(SdTag.Text);
				return e == null ? null : new TextRows(e, Version);
			}
		}


		/// <summary>
		/// EndingSalutation is a multi-line block, unlike StartingSalutation, which is read as a
		/// single string.
		/// </summary>
		public EndingSalutationRows EndingSalutation
		{
			get
			{
				XElement e = Element(SdTag.EndingSalutation);
				return e == null ? null : new EndingSalutationRows(e, Version);
			}
		}


		protected override IEnumerable<SdTag> AllowedSdRootTags
		{
			get
			{
				yield return SdTag.ProofOfInsurance;
			}
		}
	}
	#endregion
}
