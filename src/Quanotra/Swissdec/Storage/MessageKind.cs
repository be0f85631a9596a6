namespace Quanotra.Swissdec.Storage
{
	/// <summary>
	/// The type of message (request or response).
	/// </summary>
	public enum MessageKind
	{
		/// <summary>
		/// The message contains a <b>Request</b> (tagged as <c>q</c>).
		/// </summary>
		[Alririo.ComponentModel.RTag ("..2:request")]
		[Alririo.ComponentModel.RTag ("2..:q")]
		Request,

		/// <summary>
		/// The message contains a <b>Response</b> (tagged as <c>r</c>).
		/// </summary>
		[Alririo.ComponentModel.RTag ("..2:response")]
		[Alririo.ComponentModel.RTag ("2..:r")]
		Response
	}
}
