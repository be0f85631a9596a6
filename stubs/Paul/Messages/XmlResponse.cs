// Stand-in for the outside KLE payroll engine (the Paul payroll SDK), which can't be had; written
// from the project's calls (006 PaulService.HandleRequests / RunRequestsHandler).

namespace Paul.Messages
{
	/// <summary>
	/// The KLE service's answer to a request of the engine.
	/// </summary>
	public sealed class XmlResponse
	{
		public XmlResponse(XmlRequest request, object response)
		{
			this.Request = request;
			this.Response = response;
		}

		public XmlRequest Request { get; }

		public object Response { get; }

		public override string ToString()
		{
			return string.Format ("{0}[{1} -> {2}]", nameof (XmlResponse), this.Request, this.Response?.GetType ().Name);
		}
	}
}
