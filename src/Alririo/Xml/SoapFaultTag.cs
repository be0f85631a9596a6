/*
 * Marks the enum with a namespace tag and its Fault member with a name tag.
 */
using Alririo.ComponentModel;

namespace Alririo.Xml
{
    [RTag("http:://schemas.xmlsoap.org/soap/envelope/")]
    public enum SoapFaultTag
    {
        [RTag("Fault")]
        Fault,
    }
}
