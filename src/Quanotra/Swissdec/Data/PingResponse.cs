/*
 * Represents the answer to a ping, holding the receiver's system time in the XML. It can be built
 * directly or parsed from a SOAP message through the shared ELM deserializer.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Alririo;
using Alririo.Xml;
using Alririo.Xml.Security;

namespace Quanotra.Swissdec.Data
{
	public class PingResponse : ControlResponse
	{
		/// <summary>
		/// Returns null when the input is null or the SOAP message has no body. Otherwise the body
		/// is converted to an XDocument and deserialized as a PingResponse.
		/// </summary>
		public static PingResponse ParseSoap(string soapData)
		{
			if (soapData == null)
			{
				return null;
			}

			var soap = new SoapData(soapData, false);
			var body = soap.GetBodyDocument();

			if (body != null)
			{
				var xml = body.ToXDocument();

				return ElmXmlTypeConverter.Instance.Deserialize<PingResponse>(xml);
			}

			return null;
		}

		/// <summary>
		/// The system time is written as an element, which SystemDateTime reads back.
		/// </summary>
		public PingResponse(ElmVersion version, DateTime systemDateTime)
			: base(version, SdstTag.PingResponse)
		{
			SetValue(SdstTag.SystemDateTime, systemDateTime);
		}

		public PingResponse(System.Xml.Linq.XDocument document)
			: base(document)
		{
		}

		/// <summary>
		/// Only the PingResponse root tag is accepted.
		/// </summary>
		protected override IEnumerable<SdstTag> AllowedSdstRootTags
		{
			get
			{
				yield return SdstTag.PingResponse;
			}
		}

		/// <summary>
		/// Converts the element to DateTime through its explicit conversion on every access.
		/// </summary>
		public DateTime SystemDateTime => (DateTime)Element(SdstTag.SystemDateTime);
	}
}
