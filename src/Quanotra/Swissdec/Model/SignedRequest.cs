/*
 * Ties SignedMessage to service requests, so a request travels with its signed XML document.
 */
using Quanotra.Swissdec.Data;
using System.Xml;

namespace Quanotra.Swissdec.Model
{
  public class SignedRequest : SignedMessage<ServiceRequest>
  {
    public SignedRequest(ServiceRequest message, XmlDocument signedMessage)
      : base(message, signedMessage)
    {
    }
  }
}
