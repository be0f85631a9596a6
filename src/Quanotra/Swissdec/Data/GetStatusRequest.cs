/*
 * Base for status polls, which carry a request context followed by a job key. Derived classes
 * supply the root tag and the request construction.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public abstract class GetStatusRequest : ServiceRequest
	{
		public GetStatusRequest(SdstTag tag, RequestContext requestContext, string jobKey)
			: base(requestContext, tag)
		{
			// The job key is stored as an XML element, not in a field, so parsed and built
			// requests read it the same way.
			JobKey = jobKey;
		}

		public GetStatusRequest(XDocument document)
			: base(document)
		{
		}

		public GetStatusRequest(XDocument document, ElmVersion version)
			: base(document, version)
		{
		}

		public string JobKey
		{
			// Reads the element as a string through its explicit conversion.
			get { return (string)Element(SdcTag.JobKey); }
			private set { SetValue(SdcTag.JobKey, value); }
		}

		public override RequestKind GetRequestKind(Configuration? configuration = null) => RequestKind.GetStatus;

		/// <summary>
		/// Elements are written in this order: context, then job key.
		/// </summary>
		protected override IEnumerable<SdcTag> OrderedSdcTags
		{
			get
			{
				yield return SdcTag.RequestContext;
				yield return SdcTag.JobKey;
			}
		}
	}
}
