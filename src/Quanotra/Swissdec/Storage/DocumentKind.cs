namespace Quanotra.Swissdec.Storage
{
	/// <summary>
	/// The <c>DocumentKind</c> specifies the kind of a <c>Document</c>.
	/// </summary>
	public enum DocumentKind
	{
		/// <summary>
		/// Plain XML document (<c>.xml</c>).
		/// </summary>
		[Alririo.ComponentModel.RTag (".xml")]
		Xml,

		/// <summary>
		/// SOAP XML document (<c>.soap.xml</c>).
		/// </summary>
		[Alririo.ComponentModel.RTag (".soap.xml")]
		Soap
	}
}
