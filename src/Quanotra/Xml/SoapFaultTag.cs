/*
 * Lists SOAP fault tags, marking the enum and each member with an RTag string.
 */
using Quanotra.ComponentModel;

namespace Quanotra.Xml
{
	[RTag("http:://schemas.xmlsoap.org/soap/envelope/")]
	public enum SoapFaultTag
	{
		[RTag("Fault")]
		Fault,
	}
}
