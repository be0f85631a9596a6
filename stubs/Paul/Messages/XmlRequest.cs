// Stand-in for the outside KLE payroll engine (the Paul payroll SDK), which can't be had; written
// from the project's calls (006 PaulService.HandleRequests).

namespace Paul.Messages
{
	/// <summary>
	/// A request the engine wants sent to the KLE service: the request object to send.
	/// </summary>
	public sealed class XmlRequest
	{
		public XmlRequest(object request)
		{
			this.Request = request;
		}

		public object Request { get; }

		public override string ToString()
		{
			return string.Format ("{0}[{1}]", nameof (XmlRequest), this.Request?.GetType ().Name);
		}
	}
}
