/*
 * Base for result requests, which carry a request context and a domain element in that order. The
 * domain is either set when the request is built or read from the XML on first use. It also names
 * the receiver institution and picks the matching receiver instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
	public abstract class GetResultRequest : ServiceRequest
	{
		/// <summary>
		/// Holds the domain, either as a fixed value or as a deferred read of the document.
		/// </summary>
		private Lazy<DomainIdentification> domain;

		public GetResultRequest(RequestContext requestContext, DomainIdentification domain, SdstTag tag)
			: base(requestContext, tag)
		{
			Domain = domain;
		}

		public GetResultRequest(System.Xml.Linq.XDocument document)
			: base(document)
		{
			// Parsed requests read the domain only on first access to Domain, not during
			// construction.
			domain = new Lazy<DomainIdentification>(() => ReadDomain());
		}

		public GetResultRequest(System.Xml.Linq.XDocument document, ElmVersion version)
			: base(document, version)
		{
			domain = new Lazy<DomainIdentification>(() => ReadDomain());
		}

		public DomainIdentification Domain
		{
			get
			{
				return domain.Value;
			}
			// Writes the element and replaces the lazy with the given value, so later reads never
			// go back to the XML.
			private set
			{
				SetElement(SdcTag.Domain, value);
				domain = new Lazy<DomainIdentification>(() => value);
			}
		}

		public override RequestKind GetRequestKind(Configuration? configuration = null) => RequestKind.GetResult;

		/// <summary>
		/// Domain.Single must hold one institution; the receiver is taken from it.
		/// </summary>
		public override IReceiverConsumer SpecificReceiver => Domain.Single.Institution;

		/// <summary>
		/// Matches by InstanceId equality against this request's receiver id. It returns null when
		/// nothing matches, and SingleOrDefault throws when more than one instance matches.
		/// </summary>
		public IReceiverInstance GetSpecificReceiverInstance(IEnumerable<IReceiverInstance> sendRequestInstances)
		{
			var instanceId = SpecificReceiverInstanceId;

			return sendRequestInstances.SingleOrDefault(i => i.InstanceId == instanceId);
		}

		/// <summary>
		/// Elements are written in this order: request context first, then domain.
		/// </summary>
		protected override IEnumerable<SdcTag> OrderedSdcTags
		{
			get
			{
				yield return SdcTag.RequestContext;
				yield return SdcTag.Domain;
			}
		}

		private DomainIdentification ReadDomain()
		{
			var element = Element(SdcTag.Domain);

			// A missing domain element yields null rather than an empty identification.
			return element == null ? null : new DomainIdentification(element, this.Version);
		}
	}
}
