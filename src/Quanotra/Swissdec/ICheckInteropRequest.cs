/*
 * Read-only view of an interoperability check request, carrying a test string, two decimal
 * operands and a timestamp, that can render itself as an XmlDocument or an XDocument.
 */
using System;
using System.Xml;
using System.Xml.Linq;


namespace Quanotra.Swissdec
{
	public interface ICheckInteropRequest
	{
		IUserAgent						UserAgent
		{
			get;
		}

		string							UmlautString
		{
			get;
		}

		decimal							FirstOperand
		{
			get;
		}

		decimal							SecondOperand
		{
			get;
		}

		DateTime						SystemDateTime
		{
			get;
		}

		string							MonitoringId
		{
			get;
		}

		XmlDocument						ToXmlDocument();

		XDocument						ToXDocument();
	}

}
