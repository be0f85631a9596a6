/*
 * Reads an addressee context element. It gives the institution name and response id as text. For
 * messages below ELM version 5 it also gives the optional partial declaration response,
 * credentials and completion access info, each wrapped with the context's version. From version 5
 * on, reading any of those three throws instead of returning null. AccessInfo wraps the completion
 * element and exposes its URL and expiry date.
 */
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data {
	public class AccessInfo : SwissdecData {
		public AccessInfo(XElement element) : base(element) {
		}
		public AccessInfo(XElement element, ElmVersion version) : base(element, version) {
		}
		public string Url => (string) Element(SdcTag.Url);
		public System.DateTime ExpiryDate => (System.DateTime) Element(SdcTag.ExpiryDate);
		protected override System.Collections.Generic.IEnumerable<SdcTag> AllowedSdcRootTags {
			get {
				yield return SdcTag.Url;
				yield return SdcTag.Completion;
			}
		}
	}

	public class AddresseeContext : MessageContext<AddresseeContext> {
		public AddresseeContext(XElement element) : base(element) {
		}
		public AddresseeContext(XElement element, ElmVersion version) : base(element, version) {
		}
		public string InstitutionName => (string) Element(SdcTag.InstitutionName);
		public string ResponseId => (string) Element(SdcTag.ResponseId);
		/// <summary>
		/// The check runs on each read, not at construction. An absent child gives null. A present
		/// child keeps this context's Version, so its own reads follow the same rules.
		/// </summary>
		public PartialDeclaration PartialDeclarationResponse
			=> Version >= ElmVersion.V5
			? throw PropertyNotAvailableException(SdcTag.PartialDeclarationResponse)
			: (XElement) Element(SdcTag.PartialDeclarationResponse) is XElement e
			? new PartialDeclaration(e, Version)
			: null;
		internal Credentials Credentials
			=> Version >= ElmVersion.V5
			? throw PropertyNotAvailableException(SdcTag.Credentials)
			: (XElement) Element(SdcTag.Credentials) is XElement e
			? new Credentials(e, Version)
			: null;
		internal AccessInfo Completion
			=> Version >= ElmVersion.V5
			? throw PropertyNotAvailableException(SdcTag.Completion)
			: (XElement) Element(SdcTag.Completion) is XElement e
			? new AccessInfo(e, Version)
			: null;
		protected override System.Collections.Generic.IEnumerable<SdcTag> AllowedSdcRootTags {
			get {
				yield return SdcTag.AddresseeContext;
			}
		}
	}
}
